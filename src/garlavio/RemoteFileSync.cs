using System.Collections;
using Newtonsoft.Json;
using UnityEngine;

namespace garlavio
{
    /// <summary>
    /// Downloads JSON files, keeps the last good text of each type in PlayerPrefs and hands the
    /// parsed data on.
    /// </summary>
    public class RemoteFileSync : MonoBehaviour
    {
        private static RemoteFileSync _Instance;
        public static RemoteFileSync Instance
        {
            get
            {
                if (_Instance == null)
                {
                    var go = new GameObject();
                    go.name = "RemoteFileSync";
                    _Instance = go.AddComponent<RemoteFileSync>();
                    DontDestroyOnLoad(_Instance);
                }
                return _Instance;
            }
        }

        private static string CacheKey<T>()
        {
            return "RemoteFileSync_" + typeof(T).Name;
        }

        /// <summary>
        /// Gives up after timeout seconds; the callback runs only for data that arrived and parsed.
        /// </summary>
        public void FetchData<T>(string url, OnDataFetched<T> callback, float timeout) where T : class
        {
            StartCoroutine(Fetch(url, callback, timeout));
        }

        private IEnumerator Fetch<T>(string url, OnDataFetched<T> callback, float timeout) where T : class
        {
            using var www = new WWW(url);
            var startTime = Time.realtimeSinceStartup;
            while (!www.isDone)
            {
                if (Time.realtimeSinceStartup - startTime >= timeout)
                {
                    CLog.Warn(this, "Timed out fetching " + url);
                    yield break;
                }
                yield return null;
            }
            if (www.error != null)
            {
                CLog.Warn(this, "Could not fetch " + url + ": " + www.error);
                yield break;
            }
            T data = null;
            try
            {
                data = JsonConvert.DeserializeObject<T>(www.text);
            }
            catch (JsonException e)
            {
                CLog.Warn(this, "Could not read " + url + ": " + e.Message);
            }
            if (data != null)
            {
                PlayerPrefs.SetString(CacheKey<T>(), www.text);
                callback(data);
            }
        }

        /// <summary>
        /// The last data fetched for this type, or null.
        /// </summary>
        public T GetData<T>() where T : class
        {
            var text = PlayerPrefs.GetString(CacheKey<T>(), null);
            return string.IsNullOrEmpty(text) ? null : JsonConvert.DeserializeObject<T>(text);
        }
    }

    public static class NetworkUtil
    {
        public static bool HasNetworkConnection()
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }
    }
}
