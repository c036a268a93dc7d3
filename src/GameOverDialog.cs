/*
 * Shows the last and best scores in a dialog that slides in from above and out below. Its Home and
 * Replay buttons both send BackToHomeMsg before leaving.
 */
using garlavio;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class GameOverDialog : DialogController
{
    [SerializeField] Text highScore;
    [SerializeField] Text score;
    [SerializeField] GameScore gameScore;
    public override float OnStartDialog(GameScreen currentScreen, object arg)
    {
        // arg must be a GameScore, or the cast or the score reads below fail.
        gameScore = (GameScore) arg;
        transform.localPosition = new Vector3(0f, 720f, 0f);
        // SetUpdate(true) runs the slide on unscaled time, so it moves even when Time.timeScale is
        // 0. The 0.5 returned matches the slide's length.
        transform.DOLocalMoveY(0f, 0.5f).SetUpdate(true).OnComplete(() =>
        {
        });
        
        score.text = gameScore.LastScore.ToString();
        highScore.text = gameScore.BestScore.ToString();
        return 0.5f;
    }

    public override float OnEndDialog(GameScreen currentScreen)
    {
        transform.DOLocalMoveY(-1200f, 0.5f).SetUpdate(true).OnComplete(() =>
        {
            // Time runs at normal speed again only once the slide-out completes.
            Time.timeScale = 1f;
        });
        return 0.5f;
    }
    
    public void OnClickHome()
    {
        this.SendMessage(new BackToHomeMsg());
        SceneManager.Instance.StartScreen(ScreenParams.Build(UiIdentifiers.ScreenIds.HomeScreen));
        Dismiss();
    }
	
	public void OnClickReplay()
    {
        this.SendMessage(new BackToHomeMsg());
        DataManager.Instance.IsReplay = true;
        SceneManager.Instance.DismissDialog(UiIdentifiers.ScreenIds.GameOverDialog, null, null);
    }
}
