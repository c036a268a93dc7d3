/*
 * Keeps four parent objects that decide whether UI and world objects are visible: the inactive
 * pools hide whatever is parented to them, and the active containers show it. Every method only
 * reparents, so an object's own active flag is left unchanged. Initialize must run before any
 * other call, and only after SceneManager has its Canvas, because the UI pool and screen container
 * are created under that canvas.
 */
using UnityEngine;

namespace garlavio
{
    public class ObjPoolManager
    {
        public static ObjPoolManager Instance {
            get { return _Instance; }
        }
        private static ObjPoolManager _Instance = new ObjPoolManager();
        
        public RectTransform UIPool { get; private set; }

        /// <summary>
        /// Screen & Dialog container
        /// </summary>
        private RectTransform ScreenContainer;

        private Transform WorldPool;

        private Transform WorldContainer;

        public void AddUIObject(GameObject uiObj)
        {
            uiObj.transform.SetParent(UIPool, false);
        }

        public void ActiveScreen(GameObject screenObj)
        {
            // SetParent appends the object as the last child, so it draws above the screens
            // already in the container.
            screenObj.transform.SetParent(ScreenContainer, false);
        }

        public void ActiveDialog(GameObject dialogObj, Transform dialogContainer)
        {
            dialogObj.transform.SetParent(dialogContainer, false);
        }

        public void AddWorldObject(GameObject worldObj)
        {
            worldObj.transform.SetParent(WorldPool, false);
        }

        public void ActiveWorld(GameObject worldObj)
        {
            worldObj.transform.SetParent(WorldContainer, false);
        }

        public void Initialize()
        {
            UIPool = SceneUtil.CreateFullRectTransform("UIPool");
            UIPool.gameObject.SetActive(false);
            WorldPool = new GameObject() { name = "WorldPool" }.transform;
            WorldPool.gameObject.SetActive(false);

            ScreenContainer = SceneUtil.CreateFullRectTransform("ScreenContainer");
            ScreenContainer.gameObject.SetActive(true);
            WorldContainer = new GameObject() { name = "WorldContainer" }.transform;
            WorldContainer.gameObject.SetActive(true);
        }
    }
}
