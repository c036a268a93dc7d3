/*
 * Describes one screen made of an optional UI prefab and an optional world prefab, and manages
 * both halves through load, show and dismiss. Load builds a full-rect UI root that holds the UI
 * instance plus a dialog container, and sets the world instance aside; both are parked in
 * ObjPoolManager's hidden pools. StartShowing moves them into the active containers and runs the
 * controllers' intros. OnDismissing runs an outro, and Dismiss, called once per half, returns that
 * half to its pool or destroys it. The Dialogs list tracks dialogs attached to the container so
 * they can be moved out before the screen leaves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace garlavio
{
    [Serializable]
    public class GameScreen
    {        
        public string Name = "New Screen";
        [Tooltip("Sử dụng prefab để giảm thiểu tối đa thời gian load scene đầu tiên")]
        public GameObject UIPrefab;
        [Tooltip("Sử dụng prefab để giảm thiểu tối đa thời gian load scene đầu tiên")]
        public GameObject WorldPrefab;
        public bool IsPreLoad = false;
        public bool AutoDestroy = false;

        /// <summary>
        /// Root of the UI half; IsLoaded checks only this, so a world-only screen never counts as
        /// loaded.
        /// </summary>
        private GameObject ParentUI;

        /// <summary>
        /// Exists only for screens with a UI prefab; dialogs are parented under it while they are
        /// shown.
        /// </summary>
        private GameObject DialogContainer;
        private readonly List<GameDialog> Dialogs = new List<GameDialog>();

        private GameObject UIGameObj;
        private ScreenController UIController;

        private GameObject WorldGameObj;
        private ScreenController WorldController;

        public bool IsLoaded {
            get { return ParentUI != null; }
        }

        public bool HasUI
        {
            get { return UIPrefab != null; }
        }

        public bool HasWorld
        {
            get { return WorldPrefab != null; }
        }

        public void Load()
        {            
            if (UIPrefab != null)
            {
                ParentUI = SceneUtil.CreateFullRectTransform(Name).gameObject;

                // With ScreenHunter on, an instance already placed in the canvas and named after
                // the screen is reused.
                if (SceneSetting.Instance.ScreenHunter)
                    SceneManager.Instance.ExistedGameObjectDict.TryGetValue(Name, out UIGameObj);
                if (UIGameObj == null)
                    UIGameObj = GameObject.Instantiate<GameObject>(UIPrefab);
                UIGameObj.SetActive(true);

                UIGameObj.transform.SetParent(ParentUI.transform, false);
                UIController = UIGameObj.GetComponent<ScreenController>();
                if (UIController == null)
                {
                    CLog.Err(this, "Please add controller to UI screen " + this.Name);
                }

                // Created after the UI instance, so dialogs draw above the screen's UI.
                DialogContainer = SceneUtil.CreateFullRectTransform("DialogContainer").gameObject;
                DialogContainer.transform.SetParent(ParentUI.transform, false);

                ObjPoolManager.Instance.AddUIObject(ParentUI);
            }            

            if (WorldPrefab != null)
            {
                // Scene copies of the world half are keyed by the screen name plus "World", so
                // test objects must carry that name.
                if (SceneSetting.Instance.ScreenHunter)
                    SceneManager.Instance.ExistedGameObjectDict.TryGetValue(Name + "World", out WorldGameObj);
                if (WorldGameObj == null)
                    WorldGameObj = GameObject.Instantiate<GameObject>(WorldPrefab);                
                WorldGameObj.SetActive(true);

                WorldController = WorldGameObj.GetComponent<ScreenController>();
                if (WorldController == null)
                {
                    CLog.Err(this, "Please add controller to world screen " + this.Name);
                }
                ObjPoolManager.Instance.AddWorldObject(WorldGameObj);
            }
        }

        /// <summary>
        /// Returns the longer of the two intro durations so a caller can wait for both halves: for
        /// example, UI 0.3 s and world 0.5 s give 0.5 s.
        /// </summary>
        public float StartShowing(GameScreen lastScene, ScreenParams data)
        {
            float uiDuration = 0;
            float worldDuration = 0;
            if (UIGameObj != null)
            {
                // Moved into the screen container, the root becomes the last child and draws on
                // top; without Overlay it is pushed to index 0, behind the screens already there.
                ObjPoolManager.Instance.ActiveScreen(ParentUI);
                if(!data.Overlay)
                    ParentUI.transform.SetSiblingIndex(0);
                UIController.Arg = data.Arg;
                uiDuration = UIController.OnStartScreen(lastScene);
            }

            if (WorldGameObj != null)
            {
                ObjPoolManager.Instance.ActiveWorld(WorldGameObj);

                // The world half is reordered only when another screen was showing before.
                if(lastScene != null && !data.Overlay)
                    WorldGameObj.transform.SetSiblingIndex(0);
                WorldController.Arg = data.Arg;
                worldDuration = WorldController.OnStartScreen(lastScene);
            }

            return Mathf.Max(uiDuration, worldDuration);
        }

        /// <summary>
        /// Called once for the UI half and once for the world half.
        /// </summary>
        public void Dismiss(bool isUI)
        {
            // Dialogs are moved back to the UI pool first so that destroying ParentUI does not
            // destroy them too; their callbacks and dismiss animations do not run here.
            DetachAllDialogs();

            if (AutoDestroy)
            {
                if (isUI)
                {
                    if (HasUI)
                    {
                        if (SceneSetting.Instance.ScreenHunter)
                            SceneManager.Instance.ExistedGameObjectDict.Remove(Name);
                        // Destroying the root also destroys the UI instance and the dialog
                        // container beneath it.
                        GameObject.Destroy(ParentUI);
                        UIController.Arg = null;
                        UIController = null;
                        UIGameObj = null;
                    }
                }
                else
                {
                    if (HasWorld)
                    {
                        if (SceneSetting.Instance.ScreenHunter)
                            SceneManager.Instance.ExistedGameObjectDict.Remove(Name + "World");
                        GameObject.Destroy(WorldGameObj);
                        WorldController.Arg = null;
                        WorldController = null;
                        WorldGameObj = null;
                    }
                }
            }
            else
            {
                if (isUI)
                {
                    if (HasUI)
                    {
                        // Without AutoDestroy, the half stays loaded and is only hidden in its
                        // pool until the next show.
                        ObjPoolManager.Instance.AddUIObject(ParentUI);
                    }
                } else
                {
                    if (HasWorld)
                    {
                        ObjPoolManager.Instance.AddWorldObject(WorldGameObj);
                    }
                }                                
            }
        }

        /// <summary>
        /// Returns the outro duration of the chosen half, or 0 when that half has no controller.
        /// </summary>
        public float OnDismissing(GameScreen currScene, bool isUI)
        {
            float duration = 0;
            if(isUI && UIController != null)
            {
                duration = UIController.OnEndScreen(currScene);
            } else if(!isUI && WorldController != null)
            {
                duration = WorldController.OnEndScreen(currScene);
            }
            return duration;
        }

        /// <summary>
        /// Dialogs can stack: each new one is parented last and so draws above the earlier ones.
        /// </summary>
        public void AttachDialog(GameDialog gameDialog)
        {
            Dialogs.Add(gameDialog);
            // Always true right after an add; the container is hidden again only when the last
            // dialog is detached.
            DialogContainer.SetActive(Dialogs.Count > 0);
            ObjPoolManager.Instance.ActiveDialog(gameDialog.ParentObj, DialogContainer.transform);
        }

        public void DetachDialog(GameDialog gameDialog)
        {
            Dialogs.Remove(gameDialog);
            DialogContainer.SetActive(Dialogs.Count > 0);
            ObjPoolManager.Instance.AddUIObject(gameDialog.ParentObj);
        }

        /// <summary>
        /// Walks backwards because DetachDialog removes each entry from the list.
        /// </summary>
        private void DetachAllDialogs()
        {
            for (int i = Dialogs.Count - 1; i >= 0; i--)
            {
                var dialog = Dialogs[i];
                DetachDialog(dialog);
            }
        }

        /// <summary>
        /// An overload that takes a name rather than an override of object.Equals; the comparison
        /// is ordinal and case-sensitive.
        /// </summary>
        public bool Equals(string name)
        {
            return this.Name.Equals(name);
        }
    }
}
