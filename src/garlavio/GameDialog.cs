/*
 * Wraps one dialog prefab in a full-screen root that holds a black backdrop and the dialog
 * content, and drives its show and dismiss cycle. Load builds that root and parks it in the hidden
 * UI pool. Show attaches it to a screen's dialog container and fades the backdrop in over the
 * controller's start duration. OnDismissing fades it out and returns the time to wait, after which
 * OnDismissed runs the caller's callback and returns the root to the pool or destroys it. Options
 * holds the current show's parameters between Show and OnDismissed and decides how backdrop clicks
 * are handled.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace garlavio
{
    [Serializable]
    public class GameDialog
    {
        public string Name = "New Dialog";

        [Tooltip("Sử dụng prefab để giảm thiểu tối đa thời gian load scene đầu tiên")]
        public GameObject Prefab;
        public bool IsPreLoad = false;
        public bool AutoDestroy = false;

        /// <summary>
        /// True from Load until an AutoDestroy dismissal nulls ParentObj; callers use it to load
        /// lazily before showing.
        /// </summary>
        public bool IsLoaded {
            get {
                return ParentObj != null;
            }
        }

        public GameObject ParentObj { get; private set; }

        /// <summary>
        /// Canvas group of the background
        /// </summary>
        private CanvasGroup MyCanvasGroup;

        private DialogController Controller;
        private DialogParams Options;

        /// <summary>
        /// Requires Load to have run, since it uses ParentObj, the backdrop group and the
        /// controller; the screen must have a UI prefab, because only then does it create the
        /// dialog container this attaches to.
        /// </summary>
        public void Show(GameScreen currentScene, DialogParams options = null)
        {
            Options = options;
            currentScene.AttachDialog(this);

            ParentObj.SetActive(true);
            // Starting from 0 makes the fade below run from fully clear up to the shadow alpha.
            MyCanvasGroup.alpha = 0;

            // A per-dialog AlphaShadow wins; with no options or no value, the setting's default
            // (0.4 unless changed) is used.
            var AlphaShadow = Options == null || !Options.AlphaShadow.HasValue  ? SceneSetting.Instance.DefaultAlphaShadow : Options.AlphaShadow.Value;

            // In Clickable mode the backdrop stops catching clicks, so taps reach whatever lies
            // behind the dialog; other modes catch them again.
            if (Options != null && options.ClickOutsideMode == ClickOutsideMode.Clickable)
            {
                MyCanvasGroup.blocksRaycasts = false;
                MyCanvasGroup.interactable = false;
            }
            else
            {
                MyCanvasGroup.blocksRaycasts = true;
                MyCanvasGroup.interactable = true;
            }

            var duration = Controller.OnStartDialog(currentScene, (Options != null) ? Options.Arg : null);
            // The backdrop fade lasts as long as the controller's intro, and independent update
            // keeps it running when Time.timeScale is 0.
            MyCanvasGroup.DOFade(AlphaShadow, duration).SetUpdate(isIndependentUpdate: true);
        }

        /// <summary>
        /// Only starts the exit: it fades the backdrop out over the controller's end duration and
        /// returns that duration, so the caller waits before calling OnDismissed.
        /// </summary>
        public float OnDismissing(GameScreen currentScene)
        {
            var duration = Controller.OnEndDialog(currentScene);
            MyCanvasGroup.DOFade(0, duration).SetUpdate(isIndependentUpdate: true);
            return duration;
        }

        public void OnDismissed(GameScreen currentScene, object result)
        {
            // The callback sees the result while the dialog is still attached to the screen.
            if (Options != null && Options.Callback != null)
            {
                this.Options.Callback(result);
            }

            currentScene.DetachDialog(this);

            // Destroying clears ParentObj, so IsLoaded turns false and the next ShowDialog
            // rebuilds the dialog through Load; the scene copy is also dropped from the hunter
            // dictionary, so that rebuild instantiates the prefab.
            if (AutoDestroy)
            {
                Controller = null;
                if (SceneSetting.Instance.ScreenHunter)
                    SceneManager.Instance.ExistedGameObjectDict.Remove(Name);
                GameObject.Destroy(ParentObj);
                ParentObj = null;
            }

            // Cleared last, so backdrop clicks between shows do nothing.
            Options = null;
        }

        /// <summary>
        /// Child order matters: the backdrop is added before the content, so the content draws on
        /// top and the backdrop's CanvasGroup fades only the backdrop.
        /// </summary>
        public void Load()
        {
            this.ParentObj = SceneUtil.CreateFullRectTransform(Name).gameObject;
            var background = SceneUtil.CreateFullRectTransform("Background").gameObject;
            var backgroundImg = background.AddComponent<Image>();

            backgroundImg.color = Color.black;
            background.transform.SetParent(ParentObj.transform, false);

            MyCanvasGroup = background.AddComponent<CanvasGroup>();
            var bgBtn = background.AddComponent<Button>();
            bgBtn.transition = Selectable.Transition.None;
            bgBtn.onClick.AddListener(this.handleOnClickOutSide);

            GameObject dialogContainer = null;
            // With ScreenHunter on, a copy already placed in the canvas under this dialog's name
            // is reused instead of making a new instance.
            if (SceneSetting.Instance.ScreenHunter)
                SceneManager.Instance.ExistedGameObjectDict.TryGetValue(Name, out dialogContainer);
            if (dialogContainer == null)
                dialogContainer = GameObject.Instantiate<GameObject>(Prefab);
            dialogContainer.transform.SetParent(ParentObj.transform, false);
            dialogContainer.SetActive(true);
            
            // The root stays hidden until Show reactivates it.
            ParentObj.SetActive(false);
            // The DialogController must sit on the content's root object.
            Controller = dialogContainer.GetComponent<DialogController>();
            Controller.DialogName = Name;

            ObjPoolManager.Instance.AddUIObject(ParentObj);
        }

        /// <summary>
        /// A dialog shown without options ignores clicks on the backdrop.
        /// </summary>
        private void handleOnClickOutSide()
        {
            if(Options != null && Options.ClickOutsideMode == ClickOutsideMode.ClickToDismiss)
            {
                Controller.Dismiss();
            }
        }
    }
}
