/*
 * Turns the object each frame to face Target, doing nothing while it is unset.
 */
using UnityEngine;

public class LookAtBehaviour : MonoBehaviour
{
    public Transform Target;

    private void Start()
    {
    }

    private void Update()
    {
        if (Target != null)
            transform.LookAt(Target);
    }
}
