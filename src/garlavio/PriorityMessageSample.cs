/*
 * Shows listener priority: two handlers subscribe to SampleMessage, and pressing Q sends one so
 * that both log. The dispatcher sorts higher priority first, so listener 2 (priority 1000) logs
 * before listener 1 (priority 0).
 */
using UnityEngine;

namespace garlavio
{
    public class SampleMessage : Message
    {

    }

    public class PriorityMessageSample : MonoBehaviour
    {
        void Start()
        {
            this.AddListener<SampleMessage>(HandleMessageByListener1, 0);
            this.AddListener<SampleMessage>(HandleMessageByListener2, 1000);
        }

        void HandleMessageByListener2(SampleMessage msg)
        {
            CLog.Log("I'm listener 2");
        }

        void HandleMessageByListener1(SampleMessage msg)
        {
            CLog.Log("I'm listener 1");
        }

        void OnDestroy()
        {
            // Each handler is removed separately, matched by delegate equality against the method
            // group added in Start.
            this.RemoveListener<SampleMessage>(this.HandleMessageByListener1);
            this.RemoveListener<SampleMessage>(this.HandleMessageByListener2);
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Q))
            {
                this.SendMessage<SampleMessage>(new SampleMessage());
            }

        }
    }
}
