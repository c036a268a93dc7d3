using garlavio;
using UnityEngine;

public class SurrenderDialog : DialogController
{
    public void OnClickContinue()
    {
        Time.timeScale = 1f;
        AppSetting.Instance.checkSurrender = true;
        Dismiss();
    }

    public void OnClickSurrender()
    {
        Dismiss();
        this.SendMessage(new SuicideMsg());
        this.SendMessage(new GameOverMsg());
    }
}
