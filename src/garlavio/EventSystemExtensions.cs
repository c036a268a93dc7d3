/*
 * Extension methods that let any MonoBehaviour or GameObject add or remove listeners and send
 * messages with this-style calls. The target is never used: each call forwards to the single
 * MessageDispatcher.Instance, so listeners are shared and removal matches by callback alone.
 */
using UnityEngine;

namespace garlavio
{
    public static class EventSystemExtensions
    {
        public static void AddListener<T>(this MonoBehaviour target, OnHandledMessage<T> listener, int priority = 0) where T : Message
        {
            MessageDispatcher.Instance.AddListener<T>(listener, priority);
        }

        public static void AddListener<T>(this GameObject target, OnHandledMessage<T> listener, int priority = 0) where T : Message
        {
            MessageDispatcher.Instance.AddListener<T>(listener, priority);
        }

        public static void RemoveListener<T>(this MonoBehaviour target, OnHandledMessage<T> listener) where T : Message
        {
            MessageDispatcher.Instance.RemoveListener<T>(listener);
        }

        public static void RemoveListener<T>(this GameObject target, OnHandledMessage<T> listener) where T : Message
        {
            MessageDispatcher.Instance.RemoveListener<T>(listener);
        }

        /// <summary>
        /// Component.SendMessage takes a method-name string, so a call with a Message argument
        /// resolves to this extension instead.
        /// </summary>
        public static void SendMessage<T>(this MonoBehaviour target, T msg) where T : Message
        {
            MessageDispatcher.Instance.SendMessage(msg);
        }

        public static void SendMessage<T>(this GameObject target, T msg) where T : Message
        {
            MessageDispatcher.Instance.SendMessage(msg);
        }

        /// <summary>
        /// The delay runs as a coroutine on the dispatcher, so delivery happens later, from
        /// MessageDispatcher itself.
        /// </summary>
        public static void SendMessage<T>(this MonoBehaviour target, T msg, float delaySeconds) where T : Message
        {
            MessageDispatcher.Instance.SendMessage(msg, delaySeconds);
        }

        public static void SendMessage<T>(this GameObject target, T msg, float delaySeconds) where T : Message
        {
            MessageDispatcher.Instance.SendMessage(msg, delaySeconds);
        }
    }

}
