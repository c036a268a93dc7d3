using UnityEngine;

public class LookAtCameraBehaviour : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
        // Skipped while the scene has no main camera.
        if (Camera.main == null)
            return;
        // Uses its own height so the object only turns about the vertical axis.
        transform.LookAt(new Vector3(Camera.main.transform.position.x, transform.position.y,
            Camera.main.transform.position.z));
    }
}
