/*
 * Singleton component on the main canvas that owns screen and dialog navigation. On first Awake it
 * sets up the pools, collects objects placed in the scene for ScreenHunter reuse, and runs the
 * splash sequence, which registers the screens and dialogs from SceneSetting and starts the first
 * screen. StartScreen either swaps screens directly, running the old screen's outro in coroutines
 * that keep ActiveDismissingTask above zero, or goes through a loading screen shown over both.
 * Dialogs are looked up by name, loaded on demand and shown on the current screen; dismissing
 * waits for the outro before the dialog's callback and the caller's callback run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace garlavio
{
    public class SceneManager : MonoBehaviour, ISceneManager
    {
        public static SceneManager Instance {
            get { return _Instance; }
        }
        private static SceneManager _Instance = null;

        public const string TestWorldContainer = "Worlds - Drag here to test";
        /// <summary>
        /// Filled only when ScreenHunter is on: it maps object names to scene objects that the Load
        /// methods reuse instead of instantiating, and an AutoDestroy dismissal removes the entry
        /// it destroys.
        /// </summary>
        public Dictionary<string, GameObject> ExistedGameObjectDict;

        private readonly Dictionary<string, GameScreen> ScreenDict = new Dictionary<string, GameScreen>();
        private readonly Dictionary<string, GameDialog> DialogDict = new Dictionary<string, GameDialog>();
        private GameScreen CurrentScreen;
        private GameScreen LastScreen;
        /// <summary>
        /// Number of EndSceneTask coroutines running; while it is above zero, new screens are
        /// refused.
        /// </summary>
        private int ActiveDismissingTask;

        private void Awake()
        {
            // Only the first instance initializes; a later one neither replaces it nor sets
            // anything up.
            if (_Instance == null)
            {
                _Instance = this;
                OnInitialize();
            }
        }

        public Canvas Canvas { get; private set; }
        public RectTransform UIPool { get; private set; }

        private void OnInitialize()
        {
            Canvas = GetComponent<Canvas>();
            if (Canvas == null)
                CLog.Err(this, "Please attack me into a Canvas");
            // The pools are set up after the Canvas lookup because they are created as children of
            // that canvas.
            ObjPoolManager.Instance.Initialize();
            UIPool = ObjPoolManager.Instance.UIPool;
            DoScreenHunter();
            StartCoroutine(DoSplash());
        }

        private void DoScreenHunter()
        {
            // Scans the direct children of the canvas and of the test world container, hides those
            // that carry a controller and stores them by name; Dictionary.Add throws if two
            // children share a name.
            if (SceneSetting.Instance.ScreenHunter)
            {
                this.ExistedGameObjectDict = new Dictionary<string, GameObject>();
                for (int i = 0; i < Canvas.transform.childCount; i++)
                {
                    var child = Canvas.transform.GetChild(i);
                    if (child.GetComponent<ScreenController>() != null
                        || child.GetComponent<DialogController>() != null)
                    {
                        child.gameObject.SetActive(false);
                        this.ExistedGameObjectDict.Add(child.name, child.gameObject);
                    }
                }

                var worldDragContainer = GameObject.Find(TestWorldContainer);
                for (int i = 0; i < worldDragContainer.transform.childCount; i++)
                {
                    var world = worldDragContainer.transform.GetChild(i);
                    if (world.GetComponent<ScreenController>() != null)
                    {
                        world.gameObject.SetActive(false);
                        this.ExistedGameObjectDict.Add(world.name, world.gameObject);
                    }
                }
                Destroy(worldDragContainer);                
            }            
        }

        /// <summary>
        /// Runs once from initialization: it waits for the splash intro in scaled time, registers
        /// and preloads screens and dialogs, starts the first screen, then lays the splash over it
        /// for the outro and destroys it.
        /// </summary>
        private IEnumerator DoSplash()
        {
            var splashScreen = FindObjectOfType<garlavio.SplashScreen>();
            
            float duration = splashScreen.OnAnimationIn();
            yield return new WaitForSeconds(duration);
            
            OnLoadingScreens();
            splashScreen.OnLoading();
            StartScreen(ScreenParams.Build(SceneSetting.Instance.FirstScreen));

            // The splash is moved into the screen container at index 1, just above the first
            // screen at index 0, so it covers that screen while fading out.
            ObjPoolManager.Instance.ActiveScreen(splashScreen.gameObject);
            splashScreen.transform.SetSiblingIndex(1);
            duration = splashScreen.OnAnimationOut();
            yield return new WaitForSeconds(duration);
            Destroy(splashScreen.gameObject);
        }

        private void OnLoadingScreens()
        {
            // Register all screens and do preload if needed
            foreach (var screen in SceneSetting.Instance.Screens)
            {
                // A screen with neither prefab is skipped with a warning and is never registered,
                // so it cannot be started later.
                if (screen.UIPrefab == null && screen.WorldPrefab == null)
                {
                    CLog.Warn(this, "Can't not add empty screen - " + screen.Name);
                    continue;
                }

                // Duplicate screen names make Dictionary.Add throw.
                ScreenDict.Add(screen.Name, screen);
                if (screen.IsPreLoad && !screen.IsLoaded)
                {
                    screen.Load();
                }
            }

            // Do the same with dialogs
            foreach (var dialog in SceneSetting.Instance.Dialogs)
            {
                this.DialogDict.Add(dialog.Name, dialog);
                if (dialog.IsPreLoad)
                {
                    dialog.Load();
                }
            }
        }

        /// <summary>
        /// Rejects the screen that is already current, and any start while an old screen is still
        /// being dismissed.
        /// </summary>
        private bool IsValidToStart(string name)
        {
            if (CurrentScreen != null && CurrentScreen.Name.Equals(name))
            {
                CLog.Warn(this, name + "has been already shown");
                return false;
            }

            if (ActiveDismissingTask > 0)
            {
                CLog.Warn(this, "Could not start screen while dismissing");
                return false;
            }
            
            return true;
        }

        [Obsolete("This is deprecated, please use StartScreen with ScreenParams instead.")]
        public void StartScreen(string screen, string loadingScreen)
        {
            StartScreen(ScreenParams.Build(screen).SetLoading(loadingScreen));
        }

        [Obsolete("This is deprecated, please use StartScreen with ScreenParams instead.")]
        public void StartScreen(string screen, bool overlay = true)
        {
            StartScreen(ScreenParams.Build(screen).SetOverlay(overlay));
        }

        /// <summary>
        /// A loading screen in the params selects the coroutine path; otherwise the switch happens
        /// at once.
        /// </summary>
        public void StartScreen(ScreenParams data)
        {
            if (!IsValidToStart(data.TargetScreen))
            {
                return;
            }

            if (data.LoadingScreen != null)
            {
                StartCoroutine(StartHeavyScreenTask(data));
            }
            else
            {
                StartSingleScreen(data);
            }
        }

        /// <summary>
        /// Steps in order: show the loading screen over the current one, drop the current screen
        /// without its outro, show the target beneath the loading screen, then run the loading
        /// screen's outro and dismiss it. CurrentScreen changes only at the end, so until then the
        /// old screen is still reported as current.
        /// </summary>
        private IEnumerator StartHeavyScreenTask(ScreenParams data)
        {
            // Start loading screen
            var loadingScreen = FindScreen(data.LoadingScreen);
            if (!loadingScreen.IsLoaded) loadingScreen.Load();
            // SetOverlay changes the caller's params object, so the same object carries Overlay
            // true here and false for the target below.
            var duration = loadingScreen.StartShowing(CurrentScreen, data.SetOverlay(true));
            yield return new WaitForSecondsRealtime(duration);

            // Wait and dismiss Last Screen
            CurrentScreen.Dismiss(isUI: true);
            // Both halves are dismissed at once without waiting for an outro; Dismiss skips any
            // half the screen lacks.
            CurrentScreen.Dismiss(isUI: false);

            // Load new screen
            var heavyScreen = FindScreen(data.TargetScreen);
            if (!heavyScreen.IsLoaded) heavyScreen.Load();
            // Not an overlay, so the target goes to index 0 and stays behind the loading screen
            // until that is dismissed.
            duration = heavyScreen.StartShowing(CurrentScreen, data.SetOverlay(false));
            yield return new WaitForSecondsRealtime(duration);

            // Wait and dismiss loading screen
            float uiDuration = 0, worldDuration = 0;
            if (loadingScreen.HasUI)
                uiDuration = loadingScreen.OnDismissing(null, isUI: true);
            if (loadingScreen.HasWorld)
                worldDuration = loadingScreen.OnDismissing(null, isUI: false);
            // Waits for whichever of the loading screen's two outros is longer.
            yield return new WaitForSecondsRealtime(Mathf.Max(uiDuration, worldDuration));
            loadingScreen.Dismiss(isUI: true);
            loadingScreen.Dismiss(isUI: false);

            LastScreen = CurrentScreen;
            CurrentScreen = heavyScreen;
        }

        /// <summary>
        /// Here CurrentScreen and LastScreen change before the animations, and the new screen's
        /// intro duration is not waited for.
        /// </summary>
        private void StartSingleScreen(ScreenParams data)
        {
            var newScreen = FindScreen(data.TargetScreen);
            if (!newScreen.IsLoaded) newScreen.Load();
            LastScreen = CurrentScreen;
            CurrentScreen = newScreen;

            CurrentScreen.StartShowing(LastScreen, data);
            // The first screen has no predecessor, so nothing is dismissed.
            if (LastScreen != null)
            {
                // Each half of the old screen is ended by its own coroutine, so the two run in
                // parallel.
                if (LastScreen.HasUI)
                    StartCoroutine(EndSceneTask(LastScreen, CurrentScreen, true));
                if (LastScreen.HasWorld)
                    StartCoroutine(EndSceneTask(LastScreen, CurrentScreen, false));
            }
        }

        private IEnumerator EndSceneTask(GameScreen lastScene, GameScreen currScene, bool isUI)
        {
            // Raised before the first yield, so IsValidToStart already blocks new starts during
            // the outro.
            ActiveDismissingTask++;

            var delay = lastScene.OnDismissing(currScene, isUI);
            yield return new WaitForSecondsRealtime(delay);
            lastScene.Dismiss(isUI);

            ActiveDismissingTask--;
        }

        /// <summary>
        /// Logs an error and returns null for an unknown name.
        /// </summary>
        private GameScreen FindScreen(string name)
        {
            GameScreen screen = null;
            var founded = ScreenDict.TryGetValue(name, out screen);
            if (!founded) CLog.Err(this, name + " screen hasn't been defined");
            return screen;
        }

        public void ShowDialog(DialogParams data)
        {
            if (CurrentScreen == null)
            {
                CLog.Err(this, "Can't show dialog out of a scene");
            }
            var dialog = FindDialog(data.Name);
            // A dialog that was not preloaded is built the first time it is shown.
            if (!dialog.IsLoaded) dialog.Load();
            dialog.Show(CurrentScreen, options: data);
        }

        private GameDialog FindDialog(string name)
        {
            GameDialog dialog = null;
            var founded = this.DialogDict.TryGetValue(name, out dialog);
            if (!founded) CLog.Err(this, name + " dialog hasn't been defined");
            return dialog;
        }

        /// <summary>
        /// Hides the object and parents it to the pool root.
        /// </summary>
        public void AddToUIPool(GameObject obj)
        {
            obj.SetActive(false);
            obj.transform.SetParent(UIPool.transform, false);
        }

        /// <summary>
        /// The optional callback runs after the callback given in the dialog's own params.
        /// </summary>
        public void DismissDialog(string name, object result = null, Action callback = null)
        {
            if (CurrentScreen == null)
            {
                CLog.Err(this, "Can't show dialog out of a scene");
            }
            var dialog = FindDialog(name);
            StartCoroutine(DismissDialogTask(dialog, result, callback));
        }

        private IEnumerator DismissDialogTask(GameDialog dialog, object result, Action callback = null)
        {
            // OnDismissing and OnDismissed each receive the screen that is current at that moment.
            var duration = dialog.OnDismissing(CurrentScreen);
            yield return new WaitForSecondsRealtime(duration);
            dialog.OnDismissed(CurrentScreen, result);
            if (callback != null)
            {
                callback.Invoke();
            }
        }
    }
}
