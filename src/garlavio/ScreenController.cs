/*
 * Base controller that screens override to animate their intro and outro; each method returns how
 * long the caller should wait, and 0 means no wait. ScreenParams is a fluent builder whose setters
 * change and return the same instance, with Overlay starting as true.
 */
using UnityEngine;

namespace garlavio
{
    public class ScreenController : MonoBehaviour
    {
        public object Arg;

        /// <summary>
        /// Return duration of starting screen
        /// </summary>
        public virtual float OnStartScreen(GameScreen lastScreen)
        {
            return 0;
        }

        /// <summary>
        /// Return duration of ending screen
        /// </summary>        
        public virtual float OnEndScreen(GameScreen currentScreen)
        {
            return 0;
        }

        public T GetArg<T>()
        {
            // Throws InvalidCastException if Arg holds another type, and NullReferenceException
            // when T is a value type and Arg is null.
            return (T) Arg;
        }
    }

    public class ScreenParams
    {
        public static ScreenParams Build(string screen)
        {
            return new ScreenParams() { TargetScreen = screen };
        }

        public string TargetScreen { get; private set; }
        public string LoadingScreen { get; private set; }
        public bool Overlay { get; private set; }
        public object Arg { get; private set; }

        public ScreenParams SetArg(object Arg)
        {
            this.Arg = Arg;
            return this;
        }

        public ScreenParams SetLoading(string LoadingScreen)
        {
            this.LoadingScreen = LoadingScreen;
            return this;
        }

        public ScreenParams SetOverlay(bool Overlay)
        {
            this.Overlay = Overlay;
            return this;
        }

        private ScreenParams()
        {
            this.Overlay = true;
        }
    }
}
