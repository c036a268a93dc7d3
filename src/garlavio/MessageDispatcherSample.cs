/*
 * Demo listener: it subscribes to NewScoreMessage on Start and unsubscribes in OnDestroy. Pressing
 * S sends a random score at once, and pressing D sends one after three seconds.
 */
using UnityEngine;

namespace garlavio
{
    public class MessageDispatcherSample : MonoBehaviour
    {
        void Start()
        {
            this.AddListener<NewScoreMessage>(handleMyMessage);
        }

        void handleMyMessage(NewScoreMessage message)
        {
            CLog.Log(this, "handled new score " + message.Score);
        }

        void OnDestroy()
        {
            this.RemoveListener<NewScoreMessage>(handleMyMessage);
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.S))
            {
                // The int overload of Random.Range excludes its maximum, so scores run from 0 to
                // 9.
                this.SendMessage<NewScoreMessage>(new NewScoreMessage(Random.Range(0, 10)));
            }
            else
                if (Input.GetKeyDown(KeyCode.D))
            {
                this.SendMessage<NewScoreMessage>(new NewScoreMessage(Random.Range(0, 10)), 3);
            }
        }

    }
}
