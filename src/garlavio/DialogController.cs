/*
 * Base component for dialogs: subclasses override the start and end hooks and CalculateResult, and
 * Dismiss hands the dialog's name and its computed result to SceneManager.Instance.DismissDialog.
 */
using UnityEngine;

namespace garlavio
{
    public class DialogController : MonoBehaviour
    {
        /// <summary>
        /// Hidden in the Inspector, so code must set it before Dismiss passes it on.
        /// </summary>
        [HideInInspector]
        public string DialogName;

        public virtual float OnStartDialog(GameScreen currentScreen, object arg = null)
        {
            return 0;
        }

        public virtual float OnEndDialog(GameScreen currentScreen)
        {
            return 0;
        }

        public void Dismiss()
        {
            SceneManager.Instance.DismissDialog(DialogName, this.CalculateResult(), null);
        }

        public void Dismiss(System.Action callback)
        {
            SceneManager.Instance.DismissDialog(DialogName, this.CalculateResult(), callback);
        }

        public virtual object CalculateResult()
        {
            return null;
        }
    }
}
