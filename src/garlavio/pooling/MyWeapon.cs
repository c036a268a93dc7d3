/*
 * Pooling demo: Space fires BulletPrefab1, and F or H fires BulletPrefab2. Each bullet is spawned
 * under this transform at its position and returned one second later.
 */
using UnityEngine;
using garlavio;

namespace garlavio.pooling
{
    public class MyWeapon : MonoBehaviour
    {
        public GameObject BulletPrefab1;
        public GameObject BulletPrefab2;

        void Awake()
        {
            // SetPoolSize(1) also turns AllowGrow off, so at most one BulletPrefab2 is kept.
            // Firing two within a second gets the second despawned bullet destroyed, since 1 < 1
            // fails.
            BulletPrefab2.AddProfile(PrefabProfile.Build(BulletPrefab2).SetPoolSize(1));
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                GameObject bullet1 = PoolingMaster.Instance.Spawn(BulletPrefab1, this.transform);
                // Spawn keeps the local transform under the new parent, so the world position is
                // set here afterwards.
                bullet1.transform.position = this.transform.position;
                // Despawn with a delay is the extension in PoolingMasterExtensions.
                PoolingMaster.Instance.Despawn(bullet1, 1f);
            }
            else
                if (Input.GetKeyDown(KeyCode.F))
            {
                GameObject bullet2 = PoolingMaster.Instance.Spawn(BulletPrefab2, this.transform);
                bullet2.transform.position = this.transform.position;
                PoolingMaster.Instance.Despawn(bullet2, 1f);
            }
            else
                    if (Input.GetKeyDown(KeyCode.H))
            {
                GameObject bullet2 = PoolingMaster.Instance.Spawn(BulletPrefab2, this.transform);
                bullet2.transform.position = this.transform.position;
                PoolingMaster.Instance.Despawn(bullet2, 1f);
            }
        }

    }
}
