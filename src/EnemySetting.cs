/*
 * Stores enemy prefabs in a lazily created ScriptableObject. WavesManager indexes the array by the
 * integer value of a spawn point's enemy type.
 */
using garlavio;
using UnityEngine;

public class EnemySetting : ScriptableObject
{
    private static EnemySetting instance;
    public GameObject[] EnemyPrefabs;

    public static EnemySetting Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Utility.CreateInstanceForSetting<EnemySetting>();   
            }
            return instance;
        }
    }
}
