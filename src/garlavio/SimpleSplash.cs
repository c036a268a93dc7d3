/*
 * Splash with no intro animation but a 2-second wait; its outro fades the image out between 1.5
 * and 2 seconds, ending when the returned 2 seconds run out.
 */
using DG.Tweening;
using UnityEngine.UI;

namespace garlavio
{
    public class SimpleSplash : SplashScreen
    {
        private Image Background;

        void Start()
        {
            Background = GetComponent<Image>();
        }

        public override float OnAnimationIn()
        {
            return 2;
        }

        public override float OnAnimationOut()
        {
            Background.DOFade(0, 0.5f).SetDelay(1.5f);
            return 2;
        }
    }
}
