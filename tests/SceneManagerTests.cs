/*
 * Builds a small UI scene by hand and checks SceneManager's screen and dialog calls on it. The
 * constructor creates a canvas with a splash and three screens whose Recorder logs each start and
 * end and returns 0.5 s. It also creates an Ask dialog that returns "yes", registers all of this
 * as the SceneSetting resource, and runs 4.1 s so the splash is over and the first screen is up.
 * Each fact then starts screens or dialogs and waits past the 0.5 s transitions before checking.
 */
using System.Collections.Generic;
using garlavio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Player.Build;

/// <summary>The screen manager's public calls on a scene of screens A, B, Loading and dialog Ask.</summary>
public class SceneManagerTests : SceneTest
{
    public class Recorder : ScreenController
    {
        public static readonly List<string> Calls = new List<string>();
        /// <summary>
        /// The 0.5 s returned acts as the transition time, which the 0.6 s waits below are chosen
        /// to pass.
        /// </summary>
        public override float OnStartScreen(GameScreen lastScreen) { Calls.Add("start " + name); return 0.5f; }
        public override float OnEndScreen(GameScreen currentScreen) { Calls.Add("end " + name); return 0.5f; }
    }

    public class Ask : DialogController
    {
        public object Arg;
        public override float OnStartDialog(GameScreen currentScreen, object arg) { Arg = arg; return 0.5f; }
        /// <summary>
        /// The value handed to the dialog's callback when the dialog is dismissed.
        /// </summary>
        public override object CalculateResult() => "yes";
    }

    readonly GameObject screenA;
    readonly Ask ask;
    readonly List<object> results = new List<object>();

    public SceneManagerTests()
    {
        // Calls is static and outlives each test instance, so it is emptied before the scene is
        // built.
        Recorder.Calls.Clear();
        Engine.BeginScene();
        var canvas = Ui("Canvas", null, true);
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<SceneManager>();
        Ui("Splash", canvas.transform, true).AddComponent<Image>().gameObject.AddComponent<SimpleSplash>();
        var setting = ScriptableObject.CreateInstance<SceneSetting>();
        setting.Screens = new List<GameScreen>();
        foreach (var name in new[] { "A", "B", "Loading" })
        {
            var ui = Ui(name, canvas.transform, true);
            ui.AddComponent<Recorder>();
            // Each screen gets a button that records its click, which shows whether a tap reaches
            // the screen under a dialog.
            Button(name + "Btn", ui.transform, () => results.Add("clicked " + name));
            setting.Screens.Add(new GameScreen { Name = name, UIPrefab = ui });
        }
        screenA = setting.Screens[0].UIPrefab;
        ask = Ui("Ask", canvas.transform, true).AddComponent<Ask>();
        // OkBtn dismisses the dialog, which passes CalculateResult to the callback.
        Button("OkBtn", ask.transform, () => ask.Dismiss());
        setting.Dialogs = new List<GameDialog> { new GameDialog { Name = "Ask", Prefab = ask.gameObject } };
        setting.FirstScreenIndex = 0;
        Engine.RegisterResource("GARLAVIO/SceneSetting", setting);
        Obj(SceneManager.TestWorldContainer);
        Engine.EndScene();
        // 4.1 s passes the splash, so screen A has started.
        Engine.RunSeconds(4.1f);
    }

    [Fact]
    public void The_first_screen_is_the_scene_object_reused_and_a_plain_start_ends_the_last_screen()
    {
        Assert.True(screenA.activeInHierarchy);
        // The scene object made for A is reused as the first screen's UI, placed under a parent
        // named A.
        Assert.Equal("A", screenA.transform.parent.name);
        SceneManager.Instance.StartScreen(ScreenParams.Build("B").SetOverlay(false));
        // Without overlay, the new screen B goes to sibling index 0, behind the others.
        Assert.Equal(0, GameObject.Find("B").transform.GetSiblingIndex());
        SceneManager.Instance.StartScreen(ScreenParams.Build("A"));
        // A second start while A is still ending is refused and logged, and adds nothing to Calls.
        Assert.True(Logged("Could not start screen while dismissing"));
        Engine.RunSeconds(0.6f);
        SceneManager.Instance.StartScreen(ScreenParams.Build("A"));
        Engine.RunSeconds(0.6f);
        // The refused start is absent: start A, start B, end A, then the accepted start A and end
        // B.
        Assert.Equal(new[] { "start A", "start B", "end A", "start A", "end B" }, Recorder.Calls);
        Assert.Null(GameObject.Find("B"));
    }

    [Fact]
    public void A_start_with_a_loading_screen_shows_it_over_both_then_ends_it()
    {
        SceneManager.Instance.StartScreen(ScreenParams.Build("B").SetLoading("Loading"));
        // After 0.55 s A has ended and Loading shows. By 1.65 s B has started and Loading has
        // ended.
        Engine.RunSeconds(0.55f);
        Assert.Null(GameObject.Find("A"));
        Assert.NotNull(GameObject.Find("Loading"));
        Engine.RunSeconds(1.1f);
        Assert.Equal(new[] { "start A", "start Loading", "start B", "end Loading" }, Recorder.Calls);
        Assert.Null(GameObject.Find("Loading"));
        Assert.NotNull(GameObject.Find("B"));
    }

    [Fact]
    public void A_dialog_gets_its_arg_and_shadow_and_its_result_reaches_the_callback()
    {
        SceneManager.Instance.ShowDialog(DialogParams.Build("Ask").SetArg(7).SetAlphaShadow(0.5f).SetCallBack(r => results.Add(r)));
        Engine.RunSeconds(0.6f);
        Assert.Equal(7, ask.Arg);
        // The alpha shadow of 0.5 becomes the alpha of the Background's CanvasGroup.
        Assert.Equal(0.5f, GameObject.Find("Background").GetComponent<CanvasGroup>().alpha, 3);
        // While the dialog is up, the tap on ABtn either fails or its click does not reach screen
        // A.
        Assert.False(Engine.Tap("ABtn") && results.Contains("clicked A"));
        Engine.Tap("OkBtn");
        Engine.RunSeconds(0.1f);
        Assert.Equal(new object[] { "yes" }, results);
        Assert.Null(GameObject.Find("OkBtn"));
    }

    [Fact]
    public void Click_outside_dismisses_in_ClickToDismiss_mode_reaches_the_screen_in_Clickable_mode_and_is_ignored_without_options()
    {
        SceneManager.Instance.ShowDialog(DialogParams.Build("Ask").SetClickOutsideMode(ClickOutsideMode.ClickToDismiss).SetCallBack(r => results.Add(r)));
        // In ClickToDismiss mode, tapping Background dismisses the dialog and delivers "yes".
        Engine.Tap("Background");
        Engine.RunSeconds(0.1f);
        Assert.Equal(new object[] { "yes" }, results);
        SceneManager.Instance.ShowDialog(DialogParams.Build("Ask").SetClickOutsideMode(ClickOutsideMode.Clickable));
        // In Clickable mode the Background tap lets ABtn be clicked while the dialog stays up.
        Engine.Tap("Background");
        Engine.Tap("ABtn");
        Engine.RunSeconds(0.1f);
        Assert.NotNull(GameObject.Find("OkBtn"));
        Assert.Equal(new object[] { "yes", "clicked A" }, results);
        Engine.Tap("OkBtn");
        Engine.RunSeconds(0.1f);
        // Shown directly with no DialogParams, the dialog has no options, and tapping Background
        // must not throw.
        SceneSetting.Instance.Dialogs[0].Show(SceneSetting.Instance.Screens[0]);
        Engine.Tap("Background");
        Engine.RunSeconds(0.1f);
        Assert.False(Logged("EXCEPTION"));
        Engine.Tap("OkBtn");
        Engine.RunSeconds(0.1f);
        // A later ClickToDismiss dialog still closes on a Background tap, so the option-less case
        // left nothing behind.
        SceneManager.Instance.ShowDialog(DialogParams.Build("Ask").SetClickOutsideMode(ClickOutsideMode.ClickToDismiss).SetCallBack(r => results.Add(r)));
        Engine.Tap("Background");
        Engine.RunSeconds(0.1f);
        Assert.Null(GameObject.Find("OkBtn"));
    }

    [Fact]
    public void AddToUIPool_parks_the_object_inactive_in_the_ui_pool()
    {
        var obj = Ui("Extra", SceneManager.Instance.transform);
        // Parks obj inactive under UIPool.
        SceneManager.Instance.AddToUIPool(obj);
        Assert.Same(SceneManager.Instance.UIPool, obj.transform.parent);
        Assert.False(obj.activeSelf);
    }
}
