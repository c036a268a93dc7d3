/*
 * Extension methods that make spawning and despawning available on any MonoBehaviour or
 * GameObject. The MonoBehaviour target is never used, so every call acts on the single
 * PoolingMaster.Instance. The delayed Despawn overloads bypass PoolingMaster and start a coroutine
 * on the object's own PrefabHandler.
 */
using UnityEngine;

namespace garlavio
{
    public static class PoolingMasterExtensions
    {
        public static GameObject Spawn(this MonoBehaviour target, GameObject prefab, Transform parent = null, bool worldPositionStays = false)
        {
            return PoolingMaster.Instance.Spawn(prefab, parent, worldPositionStays);
        }

        public static GameObject Spawn(this MonoBehaviour target, string name, Transform parent = null, bool worldPositionStays = false)
        {
            return PoolingMaster.Instance.Spawn(name, parent, worldPositionStays);
        }

        public static void Despawn(this MonoBehaviour target, GameObject gameObject, float delaySeconds)
        {
            // Only pooled instances carry a PrefabHandler, so a delay can be given only to objects
            // the pool spawned.
            gameObject.GetComponent<PrefabHandler>().DespawnSelf(delaySeconds);
        }

        public static void AddProfile(this MonoBehaviour target, GameObject prefab, PrefabProfile profile = null)
        {
            PoolingMaster.Instance.AddProfile(prefab, profile);
        }

        public static GameObject Spawn(this GameObject prefab)
        {
            // Spawns with no parent and worldPositionStays false, through the session keyed by
            // this prefab.
            return PoolingMaster.Instance.Spawn(prefab);
        }

        public static GameObject Spawn(this GameObject prefab, Transform parent, bool worldPositionStays = false)
        {
            return PoolingMaster.Instance.Spawn(prefab, parent, worldPositionStays);
        }


        public static void Despawn(this GameObject gameObject)
        {
            // Immediate despawn through PoolingMaster, which also handles objects the pool did not
            // spawn.
            PoolingMaster.Instance.Despawn(gameObject);
        }

        public static void Despawn(this GameObject gameObject, float delaySeconds)
        {
            gameObject.GetComponent<PrefabHandler>().DespawnSelf(delaySeconds);
        }

        public static void AddProfile(this GameObject prefab, PrefabProfile profile = null)
        {
            PoolingMaster.Instance.AddProfile(prefab, profile);
        }
    }
}
