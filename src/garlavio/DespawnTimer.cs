/*
 * On each pool spawn, schedules this object's return to the pool after delayForDespawn seconds.
 */
using UnityEngine;

namespace garlavio
{
    public class DespawnTimer : MonoBehaviour, ISpawnHandler
    {
        [Range(0, 10000)]
        public float delayForDespawn = 1;

        public void OnSpawn()
        {
            this.gameObject.Despawn(delayForDespawn);
        }
    }
}
