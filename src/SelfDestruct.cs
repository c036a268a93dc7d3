/*
 * Returns a pooled object after selfdestruct_in seconds, or at once on BackToHomeMsg. On despawn
 * it resets position and drops the listener.
 */
using garlavio;
using UnityEngine;

public class SelfDestruct : MonoBehaviour, IDespawnHandler, ISpawnHandler
{
    public float selfdestruct_in = 0.3f;

    public void OnSpawn()
    {
        this.Despawn(gameObject, selfdestruct_in);
		this.AddListener<BackToHomeMsg>(HandleDespawn);
    }
    
    private void HandleDespawn(BackToHomeMsg msg)
    {
        gameObject.Despawn();
    }

    private void Awake()
    {
        
    }

    void IDespawnHandler.OnDespawn()
    {
        transform.position = new Vector3(0,0.438f,0);
        OnDespawn();
    }

    private void OnDespawn()
    {
        // Pairs with the AddListener in OnSpawn, so each reuse from the pool holds one handler.
        this.RemoveListener<BackToHomeMsg>(HandleDespawn);
    }
}
