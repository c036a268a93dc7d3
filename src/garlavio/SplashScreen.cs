using UnityEngine;

namespace garlavio
{
    /// <summary>
    /// Splash shown first; both animation methods return the seconds the manager waits before its
    /// next step.
    /// </summary>
    public abstract class SplashScreen : MonoBehaviour
    {
        /// <summary>
        /// return duration & play at onremoving!
        /// </summary>
        public abstract float OnAnimationIn();

        /// <summary>
        /// return duration & play at onshowed!
        /// </summary>
        public abstract float OnAnimationOut();

        /// <summary>
        /// Called after screens are registered and the first screen has been started.
        /// </summary>
        public virtual void OnLoading()
        {
            
        }
    }
}
