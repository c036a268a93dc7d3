/*
 * Spawns the selected character prefab under CharacterTransform, replaces it when the character is
 * switched, and reacts to end-of-game messages. DataManager's PlayGame and InforReplay events both
 * create the character. Game-over and surrender messages from the garlavio listener system freeze
 * time with Time.timeScale 0 and open a dialog. Every subscription made in Awake and Start is
 * undone in OnDestroy.
 */
using garlavio;
using UnityEngine;

public class GameManager : ScreenController {
  public Transform CharacterTransform;
  /// <summary>
  /// Current character instance; each spawn overwrites it, and switchCharacter destroys it first.
  /// </summary>
  private GameObject characterObj;

	private void Awake () {
    DataManager.Instance.InforReplay += Replay;
	}

	// Use this for initialization
  void Start () {
    DataManager.Instance.PlayGame += OnStartGame;
    this.AddListener<SwitchedCharacterMsg>(switchCharacter);
    this.AddListener<GameOverMsg>(HandleGameOverMsg);
    this.AddListener<SurrenderMsg>(HandleSurrenderMsg);
  }

  private void HandleSurrenderMsg(SurrenderMsg msg) {
    Time.timeScale = 0f;

    SceneManager.Instance.ShowDialog(DialogParams.Build(UiIdentifiers.ScreenIds.SurrenderDialog)
      .SetAlphaShadow(0.7f)
    );
  }

  private void HandleGameOverMsg(GameOverMsg message)
  {
    var gameScore = GameScore.Build("KvM");
    Time.timeScale = 0f;

    // Submits the running total kept by DispatcherEvent, then passes the same GameScore to the
    // dialog as its argument.
    gameScore.Submit(DispatcherEvent.Instance.Score);

    SceneManager.Instance.ShowDialog(DialogParams.Build(UiIdentifiers.ScreenIds.GameOverDialog)
    .SetArg(gameScore)
    .SetAlphaShadow(0.7f)
    );
  }

  private void switchCharacter (SwitchedCharacterMsg message) {
    Destroy (characterObj);
    characterObj = Instantiate(CharacterSetting.Instance.Character [DataManager.Instance.SelectedCharacterIndex + 1].CharacterPrefab);
  }

  void OnDestroy () {
    DataManager.Instance.PlayGame -= OnStartGame;
    DataManager.Instance.InforReplay -= Replay;
    this.RemoveListener<SwitchedCharacterMsg>(switchCharacter);
    this.RemoveListener<GameOverMsg>(HandleGameOverMsg);
    this.RemoveListener<SurrenderMsg>(HandleSurrenderMsg);
  }

  void OnStartGame () {
    characterObj = Instantiate (CharacterSetting.Instance.Character [DataManager.Instance.SelectedCharacterIndex].CharacterPrefab);
    characterObj.GetComponent<Transform>().transform.SetParent (this.CharacterTransform, false);
  }

  void Replay () {
    characterObj = Instantiate (CharacterSetting.Instance.Character [DataManager.Instance.SelectedCharacterIndex].CharacterPrefab);
    characterObj.GetComponent<Transform>().transform.SetParent (this.CharacterTransform, false);
  }   
}
