/*
 * Pool for one prefab, driven by PoolingMaster. Idle instances wait inactive in PooledObjects
 * under the PoolingMaster's transform. Spawn reuses one or instantiates another, reparents it and
 * calls its ISpawnHandler components; Despawn deactivates an instance and adds it back.
 */
using UnityEngine;
using System.Collections.Generic;

namespace garlavio
{
    /// <summary>
    /// Class represent for a prefab
    /// </summary>
    public class PoolSession
    {
        public readonly PrefabProfile Profile;
        public List<GameObject> PooledObjects;

        public PoolSession(PrefabProfile profile)
        {
            Profile = profile;
            PooledObjects = new List<GameObject>();
        }

        public void Preload()
        {
            // Tops the pool up to PreloadQty; if the pool already holds that many, nothing is
            // created.
            while (PooledObjects.Count < Profile.PreloadQty)
            {
                GameObject go = Instantiate(Profile.Prefab);
                go.SetActive(false);
                PooledObjects.Add(go);
            }
        }

       

        GameObject Instantiate(GameObject prefab)
        {
            GameObject go = GameObject.Instantiate(Profile.Prefab);
            go.transform.SetParent(PoolingMaster.Instance.transform, false);
            if (PoolingMasterSetting.Instance.hideInHierarchy)
            {
                go.hideFlags = HideFlags.HideInHierarchy;
            }
            // PoolingMaster.Despawn reads this prefab reference to pick the session; an instance
            // without it is destroyed instead of pooled.
            PrefabHandler handler = go.AddComponent<PrefabHandler>();
            handler.Prefab = prefab;
            return go;
        }

        public GameObject Spawn(Transform parent, bool worldPositionStays)
        {
            GameObject go = null;
            if (PooledObjects.Count > 0)
            {
                // Pop is the List extension in Utility.
                go = PooledObjects.Pop();
                go.SetActive(true);
            }
            else
            {

                // Spawning never checks PoolSize: an empty pool always instantiates, so the size
                // only limits how many instances are kept on despawn.
                go = Instantiate(Profile.Prefab);
            }
            if (PoolingMasterSetting.Instance.hideInHierarchy)
            {
                go.hideFlags = HideFlags.None;
            }
            
            go.transform.SetParent(parent, worldPositionStays);
            // OnSpawn runs after the object is active and reparented, so handlers can start
            // coroutines and read their new parent.
            ISpawnHandler[] handlers = go.GetComponents<ISpawnHandler>();
            if (handlers != null)
            {
                for (int i = 0; i < handlers.Length; i++)
                {
                    handlers[i].OnSpawn();
                }
            }
            return go;
        }

        public void Despawn(GameObject gameObject)
        {
            if (PoolingMasterSetting.Instance.hideInHierarchy)
            {
                gameObject.hideFlags = HideFlags.HideInHierarchy;
            }
            // Parenting under PoolingMaster, which is kept across scene loads, keeps idle
            // instances alive when scenes change.
            gameObject.transform.SetParent(PoolingMaster.Instance.transform, false);
            gameObject.SetActive(false);
            PooledObjects.Add(gameObject);
        }

        public bool IsAvailable()
        {
            return ( Profile.AllowGrow || PooledObjects.Count < Profile.PoolSize);
        }
    }
}
