/*
 * Contract with a single parameterless OnSpawn method, the same shape as IDespawnHandler.
 */
using UnityEngine;

namespace garlavio
{
    public interface ISpawnHandler
    {
        void OnSpawn();
    }
}
