/*
 * ScriptableObject holding pool configuration, reached through a lazily cached static Instance.
 */
using UnityEngine;
using System.Collections.Generic;

namespace garlavio
{
    public class PoolingMasterSetting : ScriptableObject
    {

        private static PoolingMasterSetting instance = null;

        /// <summary>
        /// PoolSession reads this on every create, spawn and despawn, so a change affects later
        /// calls.
        /// </summary>
        public bool hideInHierarchy;
        /// <summary>
        /// Read once, when PoolingMaster initializes.
        /// </summary>
        public List<PrefabProfile> PrefabProfiles = new List<PrefabProfile>();

        /// <summary>
        /// An singleton to hold the instance of PoolingMasterSetting
        /// </summary>
        /// <value>The instance.</value>
        public static PoolingMasterSetting Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = Utility.CreateInstanceForSetting<PoolingMasterSetting>();

                }
                return instance;
            }
        }
    }
}
