/*
 * Contract with a single parameterless OnDespawn method for implementers to define.
 */
using UnityEngine;

namespace garlavio
{
    public interface IDespawnHandler
    {
        void OnDespawn();
    }
}
