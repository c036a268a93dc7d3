/*
 * Pooled bullet demo: each frame it moves forward 70 units per second and shrinks toward zero
 * scale. OnSpawn resets the scale to 5, so a reused bullet starts at full size.
 */
using UnityEngine;
using garlavio;

namespace garlavio.pooling
{
    public class MyBullet : MonoBehaviour, ISpawnHandler, IDespawnHandler
    {
        float Speed = 70;

        void Update()
        {
            transform.Translate(Vector3.forward * Time.deltaTime * Speed);

            transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, Time.deltaTime);
        }


        public void OnSpawn()
        {
            transform.localScale = new Vector3(5, 5, 5);
        }

        public void OnDespawn()
        {

        }
    }

}
