using garlavio;

public class HomeScreen : ScreenController
{
    public void OnClickedPlay()
    {
        SceneManager.Instance.StartScreen(ScreenParams.Build(UiIdentifiers.ScreenIds.GameScreen));
    }
}
