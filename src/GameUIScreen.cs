/*
 * Drives the in-game HUD: buttons send PlayerAttackMsg, score and hit events update the text and
 * slider, and Initialized resets the whole HUD for both the Play button and DataManager's replay
 * event. The replay subscription lasts only from OnStartScreen to OnEndScreen, while score and
 * message listeners last from Start to OnDestroy. Shared AppSetting flags gate surrender
 * (checkSurrender) and damage (checkImmortal).
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using garlavio;
using System.Collections;
using DarkTonic.MasterAudio;

public class SwitchedCharacterMsg : Message {
}

public class SurrenderMsg : Message {
}

public class GameUIScreen : ScreenController {
  public Button LeftAttackBtn;
  public Button RightAttackBtn;
  public GameObject PlayBtn;
  public GameObject HUD;
  public Text Score;
  public Image SpecialAttack;
  public GameObject EffSpecialAttack1;
  public GameObject EffSpecialAttack2;
  public Slider PlayerHealth;
  /// <summary>
  /// True while a score punch tween runs, so rapid score changes do not stack tweens.
  /// </summary>
  bool checkScale;
  /// <summary>
  /// The special attack is available; this is cleared on use and restored when the cooldown fill
  /// completes.
  /// </summary>
  bool checkSpecialAttack = true;

  public override float OnStartScreen(GameScreen lastScreen)
  {
    DataManager.Instance.InforReplay += Replay;
    return base.OnStartScreen(lastScreen);
  }

  public override float OnEndScreen(GameScreen currentScreen)
  {
    PlayBtn.SetActive (true);
    HUD.SetActive (false);
    DataManager.Instance.InforReplay -= Replay;
    return base.OnEndScreen(currentScreen);
  }

  private void Update () {
    // Escape and the pause button follow the same rule: one SurrenderMsg per round, until
    // Initialized sets checkSurrender true again.
    if (Input.GetKeyDown (KeyCode.Escape)) {
      if (AppSetting.Instance.checkSurrender == true) {
        this.SendMessage (new SurrenderMsg ());  
        AppSetting.Instance.checkSurrender = false;
      }
    }
  }

  public void OnClickedPauseBtn () {
    if (AppSetting.Instance.checkSurrender == true) {
      this.SendMessage (new SurrenderMsg ());  
      AppSetting.Instance.checkSurrender = false;
    }
  }

  void Start () {
    DispatcherEvent.Instance.score += UpdateScore;
    this.AddListener<AttackDelayMsg> (delayAttack);
    this.AddListener<HitPlayerMsg> (HPController, 1000);
  }

  void OnDestroy () {
    DispatcherEvent.Instance.score -= UpdateScore;
    this.RemoveListener<HitPlayerMsg> (HPController);
    this.RemoveListener<AttackDelayMsg> (delayAttack);
  }

  void HPController (HitPlayerMsg msg) {
    // Only hits reporting Hp == 1 count, and none while the player is flashing immortal, so the
    // slider drops one step per accepted hit.
    if (msg.Hp == 1) {
      if (AppSetting.Instance.checkImmortal == false) {
        PlayerHealth.value -= 1;
      }
    }
  }

  /// <summary>
  /// Locks both attack buttons after a missed attack; continueAttack unlocks them after
  /// AppSetting.delayAttackTime.
  /// </summary>
  void delayAttack (AttackDelayMsg message) {
    LeftAttackBtn.interactable = false;
    RightAttackBtn.interactable = false;
    this.StartCoroutine (continueAttack ());
  }

  IEnumerator continueAttack () {
    yield return new WaitForSeconds (AppSetting.Instance.delayAttackTime);
    LeftAttackBtn.interactable = true;
    RightAttackBtn.interactable = true;
  }

  void UpdateScore (int value) {
    // Pads to three digits: 7 shows as 007, while 1234 stays 1234.
    Score.text = value.ToString ("000");
    if (checkScale == false) {
      checkScale = true;
      Score.transform.DOPunchScale (new Vector3(1.2f, 1.2f, 1.2f), 0.2f, 10, 1).OnComplete (()=>{
        checkScale = false;
      });
    }
  }

  void Replay () {
    Initialized ();
  }

  public void OnClickedPlay () {
    Initialized ();
    DataManager.Instance.isPlay = true;
    PlayBtn.SetActive (false);
    HUD.SetActive (true);
  }

  private void Initialized () {

    // Kills any running cooldown tween, so a replay starts with the special attack full and
    // usable.
    SpecialAttack.DOKill ();
    SpecialAttack.fillAmount = 1;
    checkSpecialAttack = true;
    AppSetting.Instance.checkSurrender = true;
    EffSpecialAttack1.SetActive (true);
    // The health range comes from the selected prefab's PlayerController.HP; for example, HP 4
    // gives a slider with max 4 and value 4.
    PlayerHealth.maxValue = CharacterSetting.Instance.Character [DataManager.Instance.SelectedCharacterIndex].CharacterPrefab.GetComponent<PlayerController> ().HP;
    PlayerHealth.value = CharacterSetting.Instance.Character [DataManager.Instance.SelectedCharacterIndex].CharacterPrefab.GetComponent<PlayerController> ().HP;
    Score.text = 0.ToString ("000");
    DispatcherEvent.Instance.Score = 0;
    this.SendMessage (new StartSpawningMsg());
    LeftAttackBtn.interactable = true;
    RightAttackBtn.interactable = true;
  }

  public void OnClickedLeftAttack () {
    if (LeftAttackBtn.interactable) {
      this.SendMessage (new PlayerAttackMsg (0));
    }
  }

  public void OnClickedRightAttack () {
    if (RightAttackBtn.interactable) {
      this.SendMessage (new PlayerAttackMsg (1));
    }
  }

  public void OnClickedSpecialAttack () {
    if (checkSpecialAttack == true) {
      checkSpecialAttack = false;
      this.SendMessage (new PlayerAttackMsg (2));
      EffSpecialAttack1.SetActive (false);
      // A zero-duration tween empties the gauge at once, then it refills linearly over
      // AppSetting.CoolDown; only at the end does the effect spawn and the flag reopen.
      SpecialAttack.DOFillAmount (0, 0).OnComplete (()=> {
        SpecialAttack.DOFillAmount (1, AppSetting.Instance.CoolDown).SetEase (Ease.Linear).OnComplete (()=>{
          GameObject eff = Instantiate (EffSpecialAttack2);
          eff.transform.SetParent (SpecialAttack.GetComponent<Transform> ().transform, false);
          EffSpecialAttack1.SetActive (true);
          checkSpecialAttack = true;
        });
      });
    }
  }

  public void OnClickedSwitchCharacter () {
    this.SendMessage (new SwitchedCharacterMsg ());
  }
}
