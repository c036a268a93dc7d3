using UnityEngine;

public class LookAtCameraBehaviour : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
        // Camera.current can be null outside of rendering, so the rotation is skipped then.
        if (Camera.current == null)
            return;
        // Uses its own height so the object only turns about the vertical axis.
        transform.LookAt(new Vector3(Camera.current.transform.position.x, transform.position.y,
            Camera.current.transform.position.z));
    }
}
