/*
 * Singleton component that owns every PoolSession and is the entry point for spawning and
 * despawning. Initialization builds and preloads a session for each profile in
 * PoolingMasterSetting, indexed by prefab and, if the profile is named, by name. A prefab spawned
 * without a profile gets a default unnamed session on first use. Despawn runs the object's
 * IDespawnHandler components, then pools the object, or destroys it when its session is full or it
 * carries no prefab reference.
 */
using UnityEngine;
using System.Collections.Generic;

namespace garlavio
{
    public class PoolingMaster : MonoBehaviour
    {
        private static PoolingMaster _Instance = null;
        public static PoolingMaster Instance
        {
            get
            {
                // Created and initialised lazily: a new component initialises in its Awake, and an
                // existing instance found before its Awake is initialised here.
                if (_Instance == null)
                {
                    _Instance = FindObjectOfType<PoolingMaster>();
                    if (_Instance == null)
                    {
                        var go = new GameObject();
                        go.name = "PoolingMaster";
                        _Instance = go.AddComponent<PoolingMaster>();
                    }
                    else
                        _Instance.Initialize();
                }

                return _Instance;
            }
        }



        /// <summary>
        /// Every session, keyed by prefab asset, including the ones created on first Spawn.
        /// </summary>
        public Dictionary<GameObject, PoolSession> sessionDict;
        /// <summary>
        /// Only sessions whose profile has a non-empty name; this is the sole lookup for
        /// Spawn(string).
        /// </summary>
        public Dictionary<string, PoolSession> nameSessionDict;

        private void Initialize()
        {
            DontDestroyOnLoad(_Instance);
            OnInitialized();
        }

        void Awake()
        {
            if (_Instance == null)
            {
                // _Instance is assigned before Initialize because Preload, through PoolSession,
                // reads PoolingMaster.Instance; with _Instance already set, that read returns this
                // object instead of searching again.
                _Instance = this;
                _Instance.Initialize();
            }
            else
            {
                if (_Instance != this)
                {
                    DestroyImmediate(this.gameObject);
                }
            }

        }

        private void OnInitialized()
        {
            sessionDict = new Dictionary<GameObject, PoolSession>();
            nameSessionDict = new Dictionary<string, PoolSession>();
            if (PoolingMasterSetting.Instance != null)
            {
                for (int i = 0; i < PoolingMasterSetting.Instance.PrefabProfiles.Count; i++)
                {
                    PrefabProfile profile = PoolingMasterSetting.Instance.PrefabProfiles[i];
                    PoolSession session = new PoolSession(profile);
                    // Dictionary.Add throws on a repeated key, so each profile needs a distinct,
                    // non-null Prefab and each non-empty name must be unique.
                    sessionDict.Add(profile.Prefab, session);
                    if (!string.IsNullOrEmpty(profile.name))
                    {
                        nameSessionDict.Add(profile.name, session);
                    }
                    session.Preload();
                }
            }
        }

        #region Depsawn and Spawn
        public void AddProfile(GameObject prefab, PrefabProfile profile = null)
        {
            if (profile == null)
            {
                profile = PrefabProfile.Build(prefab);

            }

            PoolSession session = null;
            // A prefab that already has a session keeps it; the given profile is then ignored,
            // including its name.
            if (!sessionDict.TryGetValue(prefab, out session))
            {
                session = new PoolSession(profile);
                session.Preload();
                sessionDict.Add(prefab, session);
                if (!string.IsNullOrEmpty(profile.name))
                {
                    nameSessionDict.Add(profile.name, session);
                }
            }
        }

        public GameObject Spawn(GameObject prefab, Transform parent = null, bool worldPositionStays = false)
        {


            PoolSession session = null;

            if (!sessionDict.TryGetValue(prefab, out session))
            {
                // Default profile: PreloadQty 0, so nothing is preloaded; AllowGrow true, so every
                // despawned instance is kept; and no name, so Spawn(string) cannot find it.
                session = new PoolSession(PrefabProfile.Build(prefab));
                session.Preload();
                sessionDict.Add(prefab, session);
            }

            return session.Spawn(parent, worldPositionStays);
        }

        public GameObject Spawn(string name, Transform parent = null, bool worldPositionStays = false)
        {
            PoolSession session = null;

            // Logs and returns null when no named profile matches, so callers must check the
            // result.
            if (!nameSessionDict.TryGetValue(name, out session))
            {
                CLog.Err(this, "Could not found profile by " + name);
                return null;
            }

            return session.Spawn(parent, worldPositionStays);
        }

        public void Despawn(GameObject gameObject)
        {
            // Handlers run first, before the object is pooled or destroyed; PrefabHandler's own
            // OnDespawn stops its coroutines, so a pending delayed despawn cannot fire later.
            IDespawnHandler[] handlers = gameObject.GetComponents<IDespawnHandler>();
            if (handlers != null)
            {
                for (int i = 0; i < handlers.Length; i++)
                {
                    handlers[i].OnDespawn();
                }
            }

            PrefabHandler prefabHandler = gameObject.GetComponent<PrefabHandler>();
            if ((prefabHandler != null) && (prefabHandler.Prefab != null))
            {

                PoolSession session = null;
                if (sessionDict.TryGetValue(prefabHandler.Prefab, out session))
                {

                    // IsAvailable is true when AllowGrow is set or fewer than PoolSize instances
                    // are waiting; with PoolSize 1 and one instance already pooled, 1 < 1 fails
                    // and this instance is destroyed.
                    if (session.IsAvailable())
                    {
                        session.Despawn(gameObject);
                    }
                    else
                    {
                        prefabHandler.DestroyByPoolingMaster();
                    }
                }
                else
                {
                    CLog.Err(this, "Could not found session for instance of " + prefabHandler.Prefab + " prefab!");
                }
            }
            else
            {
                // Destroy takes effect at the end of the frame, so gameObject.name can still be
                // read for the warning.
                Destroy(gameObject);
                CLog.Warn(this, "Destroyed gameobject " + gameObject.name + " because of missing original prefab");
            }
        }
        #endregion


    }
}
