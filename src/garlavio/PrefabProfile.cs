using UnityEngine;

namespace garlavio
{
    [System.Serializable]
    public class PrefabProfile
    {
        public string name;
        public GameObject Prefab;

        /// <summary>
        /// Preload an amount of instance first.
        /// If preload > poolSize, preload = poolSize;
        /// </summary>
        public int PreloadQty;

        /// <summary>
        /// The max size of instances in pools. if not allowGrow, It just pool to PoolSize amount of instance, Other instance will be destroyed sometime.
        /// </summary>
        public int PoolSize;

        /// <summary>
        ///  if AllowGrow == true, pool size can grow limitless. 
        ///  else pools size just equals poolSize. Other instance will be destroyed sometime.
        /// </summary>
        public bool AllowGrow = true;

        /// <summary>
        /// Build the specified prefab.
        /// </summary>
        /// <param name="prefab">Prefab.</param>
        public static PrefabProfile Build(GameObject prefab)
        {
            return new PrefabProfile
            {
                Prefab = prefab
            };
        }

        /// <summary>
        /// Clamps to PoolSize, so call SetPoolSize first; with PoolSize 0, SetPreload(5) gives 0.
        /// </summary>
        public PrefabProfile SetPreload(int amount)
        {
            this.PreloadQty = amount;
            if (this.PreloadQty > this.PoolSize)
            {
                this.PreloadQty = this.PoolSize;
            }
            return this;
        }

        public PrefabProfile SetAllowGrow(bool allowGrow)
        {
            this.AllowGrow = allowGrow;
            return this;
        }

        /// <summary>
        /// Setting a size also turns growth off.
        /// </summary>
        public PrefabProfile SetPoolSize(int poolSize)
        {
            this.PoolSize = poolSize;
            this.AllowGrow = false;
            if (this.PreloadQty > this.PoolSize)
            {
                this.PreloadQty = this.PoolSize;
            }
            return this;
        }
    }
}
