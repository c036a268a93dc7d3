/*
 * A short-lived effect: when spawned it asks for its own despawn with a 2-second time, and when
 * despawned it resets its position and rotation.
 */
using garlavio;
using UnityEngine;

public class DieAnimation : MonoBehaviour, garlavio.IDespawnHandler, garlavio.ISpawnHandler {
    #region ISpawnHandler implementation

    public void OnSpawn ()
    {
        this.Despawn (gameObject, 2f);
    }

    #endregion

    #region IDespawnHandler implementation

    public void OnDespawn ()
    {
        this.transform.position = new Vector3 (0, 0.438f, 0);
        this.transform.rotation = Quaternion.identity;
    }

    #endregion
}
