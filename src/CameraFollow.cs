/*
 * Shakes the camera around its starting position. A ShakeCameraMsg picked up by the listener from
 * Start, or a direct ShakeCamera call, sets strength and duration, and Update jitters the position
 * until the timer runs out.
 */
using System;
using UnityEngine;
using garlavio;

public class ShakeCameraMsg : Message
{
    public float shakeStreng;
    public float shakeTime;
    public ShakeCameraMsg(float shakeStreng, float shakeTime)
    {
        this.shakeStreng = shakeStreng;
        this.shakeTime = shakeTime;
    }
}
public class CameraFollow : MonoBehaviour
{
    private float shakeTimer;
    private float shakeAmount;
    /// <summary>
    /// Captured in Start. Every shaking frame rebuilds from it, so offsets never pile up and the
    /// camera returns here afterwards.
    /// </summary>
    private Vector3 posDefault;

    private void Start()
    {
        posDefault = this.transform.position;
        this.AddListener<ShakeCameraMsg>(HandleShakeCamera);
    }

    private void HandleShakeCamera(ShakeCameraMsg msg)
    {
        ShakeCamera(msg.shakeStreng, msg.shakeTime);
    }// Update is called once per frame
    void Update()
    {
        if (shakeTimer >= 0)
        {
            transform.position = posDefault;
            Vector2 shakePos = UnityEngine.Random.insideUnitCircle * shakeAmount;
            transform.position = new Vector3(transform.position.x + shakePos.x, transform.position.y + shakePos.y,
                transform.position.z);
            // Example: ShakeCamera(0.2f, 0.5f) gives about half a second of random x/y offsets up
            // to 0.2 units, with z untouched.
            shakeTimer -= Time.deltaTime;
        }
        else
        {
            transform.position = posDefault;
        }
    }

    private void OnDestroy()
    {
        this.RemoveListener<ShakeCameraMsg>(HandleShakeCamera);
        
    }

    public void ShakeCamera(float shakePwr, float shakeDur)
    {
        shakeAmount = shakePwr;
        shakeTimer = shakeDur;
    }
}
