/*
 * Creates an empty object under the main canvas with anchors spanning 0 to 1 and zero size delta,
 * so it stretches to fill the canvas; SceneManager.Instance.Canvas must already be set.
 */
using UnityEngine;

namespace garlavio
{
    public class SceneUtil
    {
        public static RectTransform CreateFullRectTransform(string name)
        {
            var rectTransform = new GameObject() { name = name }.AddComponent<RectTransform>();
            rectTransform.SetParent(SceneManager.Instance.Canvas.transform, false);

            rectTransform.anchoredPosition = Vector2.zero;
            rectTransform.anchorMin = Vector2.zero;
            rectTransform.anchorMax = Vector2.one;
            rectTransform.anchoredPosition = Vector2.zero;
            rectTransform.sizeDelta = Vector2.zero;

            return rectTransform;
        }
    }
}
