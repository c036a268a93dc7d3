using System;
using System.Collections.Generic;
using UnityEngine;

namespace garlavio
{
    public static class Utility
    {
        /// <summary>
        /// The settings asset saved under Resources/GARLAVIO with the type's name, or a new instance
        /// when there is none.
        /// </summary>
        public static T CreateInstanceForSetting<T>() where T : ScriptableObject
        {
            var setting = Resources.Load<T>(CMConstant.GARLAVIO_RESOURCES_FOLDER + "/" + typeof(T).Name);
            if (setting == null)
            {
                setting = ScriptableObject.CreateInstance<T>();
            }
            return setting;
        }

        public static double SecondsFrom(DateTime time)
        {
            return (DateTime.Now - time).TotalSeconds;
        }

        /// <summary>
        /// Removes and returns the last item.
        /// </summary>
        public static T Pop<T>(this List<T> list)
        {
            var item = list[list.Count - 1];
            list.RemoveAt(list.Count - 1);
            return item;
        }
    }
}
