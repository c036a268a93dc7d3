/*
 * Persistent singleton component that routes typed messages to callbacks. Each message type keeps
 * a list of listeners sorted so that higher priority runs first. SendMessage looks the list up by
 * the compile-time type T and calls each callback on a copy of the list, and the delayed overload
 * waits in a coroutine before doing the same. Only listeners added for exactly T are called, not
 * those for its base types.
 */
using UnityEngine;
using System.Collections.Generic;

namespace garlavio
{
    public class MessageDispatcher : BaseMessageDispatcher
    {
        /// <summary>
        /// Set when a dispatcher is destroyed; after that, Instance never searches for or creates
        /// one, so it returns null once the stored one is gone.
        /// </summary>
        private static bool HasDestroyed = false;

        private static MessageDispatcher _Instance;
        public static MessageDispatcher Instance
        {
            get
            {
                if (_Instance == null && !HasDestroyed)
                {
                    _Instance = FindObjectOfType<MessageDispatcher>();
                    if (_Instance == null)
                    {
                        var go = new GameObject();
                        go.name = "MessageDispatcher";
                        _Instance = go.AddComponent<MessageDispatcher>();
                        DontDestroyOnLoad(_Instance);
                    }
                }
                return _Instance;
            }
        }

        /// <summary>
        /// Values are boxed List&lt;Listener&lt;T&gt;&gt; because each T needs its own list type;
        /// every access casts back through the same typeof(T) key.
        /// </summary>
        private Dictionary<System.Type, object> dict;

        private MessageDispatcher()
        {
            dict = new Dictionary<System.Type, object>();
        }

        private void Awake()
        {
            // The first dispatcher to wake is kept across scene loads; any later one destroys its
            // whole GameObject, so only one set of listeners exists.
            if (_Instance == null)
            {
                _Instance = this;
                DontDestroyOnLoad(_Instance);
            }
            else
            {
                if (_Instance != this)
                {
                    DestroyImmediate(this.gameObject);
                }
            }

        }

        private void OnDestroy()
        {
            HasDestroyed = true;
        }

        private class Listener<T> : System.IComparable<Listener<T>> where T : Message
        {
            public int priority;
            public OnHandledMessage<T> callback;

            public int CompareTo(Listener<T> another)
            {
                if (another == null)
                {
                    return 1;
                }
                // Reversed subtraction sorts in descending order: comparing priority 0 with
                // priority 1000 gives 1000 - 0 = 1000, so the 0 listener goes after.
                return another.priority - this.priority;
            }
        }


        /// <summary>
        /// Adds the listener.
        /// </summary>
        /// <param name="callback">Callback.</param>
        /// <param name="priority">Priority. The higher, the earlier</param>
        public void AddListener<T>(OnHandledMessage<T> callback, int priority = 0) where T : Message
        {
            List<Listener<T>> listenerList = null;

            //check if this message has added
            object result = null;
            if (!dict.TryGetValue(typeof(T), out result))
            {
                listenerList = new List<Listener<T>>();
                dict.Add(typeof(T), listenerList);
            }
            else
            {
                listenerList = (List<Listener<T>>)result;
            }

            Listener<T> listener = new Listener<T>();
            listener.callback = callback;
            listener.priority = priority;
            listenerList.Add(listener);
            // Re-sorting after each add keeps SendMessage in priority order; List.Sort is
            // unstable, so listeners with equal priority may not keep their insertion order.
            listenerList.Sort();
        }

        /// <summary>
        /// Remove the specified callBack.
        /// </summary>
        /// <param name="callBack">Call back.</param>
        public void RemoveListener<T>(OnHandledMessage<T> callBack) where T : Message
        {
            List<Listener<T>> listenerList = null;

            //check if this message has added
            object result = null;
            // An unknown type logs an error; a known type whose list lacks this callback returns
            // silently.
            if (!dict.TryGetValue(typeof(T), out result))
            {
                CLog.Err(this, "Haven't add that" + typeof(T) + " listener before!");
                return;
            }

            listenerList = (List<Listener<T>>)result;
            // Delegate equality compares target and method, so a method group passed again matches
            // the one that was added. Only the last match is removed, so a callback added twice
            // needs two calls.
            for (int i = listenerList.Count - 1; i >= 0; i--)
            {
                Listener<T> l = listenerList[i];
                if (l.callback == callBack)
                {
                    listenerList.Remove(l);
                    return;
                }
            }
        }

        /// <summary>
        /// Sends the message.
        /// </summary>
        /// <param name="msg">Message.</param>
        public void SendMessage<T>(T msg) where T : Message
        {
            List<Listener<T>> listenerList = null;
            object result = null;
            if (!dict.TryGetValue(typeof(T), out result))
            {
                return;
            }
            if (result != null)
            {
                // A copy, so a listener removed inside a callback does not make the loop skip the
                // next one.
                listenerList = new List<Listener<T>>((List<Listener<T>>)result);
                for (int i = 0; i < listenerList.Count; i++)
                {
                    Listener<T> l = listenerList[i];
                    l.callback(msg);
                }
            }
        }

        /// <summary>
        /// Sends the message with the delay seconds.
        /// </summary>
        /// <param name="msg">Message.</param>
        /// <param name="delay">Delay seconds.</param>
        public void SendMessage<T>(T msg, float delaySeconds) where T : Message
        {
            // The coroutine runs on this component, so it is cancelled if the dispatcher's
            // GameObject is deactivated or destroyed before the delay ends.
            StartCoroutine(SendMessageWithDelay<T>(msg, delaySeconds));
        }

        /// <summary>
        /// Sends the message with delay.
        /// </summary>
        /// <returns>The message with delay.</returns>
        /// <param name="msg">Message.</param>
        /// <param name="delaySeconds">Delay seconds.</param>
        private System.Collections.IEnumerator SendMessageWithDelay<T>(T msg, float delaySeconds) where T : Message
        {
            // WaitForSeconds counts scaled time, and listeners are looked up only after the wait,
            // so listeners added or removed during the wait are taken into account.
            yield return new WaitForSeconds(delaySeconds);
            this.SendMessage<T>(msg);
        }

    }
}
