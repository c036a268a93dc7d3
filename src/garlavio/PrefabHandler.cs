using UnityEngine;
using System.Collections;

namespace garlavio
{
    public class PrefabHandler : MonoBehaviour, IDespawnHandler
    {
        /// <summary>
        /// Set by PoolSession when the instance is created.
        /// </summary>
        [ReadOnly]
        public GameObject Prefab;

        /// <summary>
        /// Instead of call PoolingMaster.Instance.Despawn(gameObject);
        /// PrefabHandler wrapps this function by name DespawnSelf 
        /// and use Coroutine to delay despawn action. because in this way, 
        /// we can handle an event to reset value when despawn
        /// </summary>
        /// <param name="delaySeconds">Delay seconds.</param>
        public void DespawnSelf(float delaySeconds)
        {
            // Runs on this object, so the timer stops if the object is deactivated or despawned
            // earlier.
            StartCoroutine(DelayDespawn(delaySeconds));
        }

        /// <summary>
        /// Delay Despawn.
        /// Why we use coroutine here.
        /// Because we can stop or pause when we want to.
        /// The other reasons is when we spawn an object, we can know when that object has despawned on the same time.
        /// </summary>
        /// <returns>The despawn.</returns>
        /// <param name="delaySeconds">Delay seconds.</param>
        IEnumerator DelayDespawn(float delaySeconds)
        {
            yield return new WaitForSeconds(delaySeconds);
            garlavio.PoolingMaster.Instance.Despawn(this.gameObject);
        }

        //When an object is despawned, we will stop all running coroutine.
        public void OnDespawn()
        {
            // Cancels pending delayed despawns so a reused instance is not despawned by an old
            // timer.
            StopAllCoroutines();
        }

        //When PoolingMaster can not despawn, it just destroy the gameobject.
        //That means the limit of pool is over.
        public void DestroyByPoolingMaster()
        {
            Destroy(gameObject);
        }
    }
}
