/*
 * Component holding a UI Image reference; its Start method does nothing.
 */
using UnityEngine;
using garlavio;

namespace garlavio
{
    public class SampleResourceManager : MonoBehaviour
    {
        public UnityEngine.UI.Image myimage;

        // Use this for initialization
        void Start()
        {
        }
    }
}
