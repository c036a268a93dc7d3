/*
 * Tweens the orthographic camera size when a SkillDelayMsg arrives: DelayTrend 0 eases to 3 and 1
 * eases to 6.12, each over 0.2 seconds. Any other value changes nothing.
 */
using DG.Tweening;
using UnityEngine;
using garlavio;
public class CameraZoom : MonoBehaviour
{
    private Camera cameraZoom;

    private void Start()
    {
        this.AddListener<SkillDelayMsg>(HandleDecreaseZoomCamera);
        cameraZoom = GetComponent<Camera>();
    }

    private void HandleDecreaseZoomCamera(SkillDelayMsg msg)
    {
        if (msg.DelayTrend == 0)
        {
            // A smaller orthographic size shows less of the scene, so this zooms in.
            DOTween.To(() => cameraZoom.orthographicSize, x => cameraZoom.orthographicSize = x, 3f, 0.2f)
                .SetEase(Ease.InQuint);
        }

        if (msg.DelayTrend == 1)
        {
            DOTween.To(() => cameraZoom.orthographicSize, x => cameraZoom.orthographicSize = x, 6.12f, 0.2f)
                .SetEase(Ease.InQuint);
        }
    }

    private void OnDestroy()
    {
        this.RemoveListener<SkillDelayMsg>(HandleDecreaseZoomCamera);
    }
}
