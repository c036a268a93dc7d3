using System.Collections.Generic;
using garlavio;
using UnityEngine;

[System.Serializable]
public class Wave
{
    /// <summary>
    /// Spawn points are processed in list order within a wave.
    /// </summary>
    public List<SpawnPoint> SpawnPoints;
    /// <summary>
    /// Seconds waited before this wave's first spawn.
    /// </summary>
    public float RestTime;

    public Wave()
    {
        SpawnPoints = new List<SpawnPoint>();
    }
}

public class WaveSetting : ScriptableObject
{
    private static WaveSetting instance;
    /// <summary>
    /// Played in list order; must contain at least one wave.
    /// </summary>
    public List<Wave> Waves;

    public static WaveSetting Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Utility.CreateInstanceForSetting<WaveSetting>();
            }
            return instance;
        }
    }
}
