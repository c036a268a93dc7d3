/*
 * Describes enemy waves as a ScriptableObject. Each wave has a rest time and spawn points giving
 * the enemy type, count, delay between spawns, speed and entry side.
 */
using System.Collections.Generic;
using garlavio;
using UnityEngine;

[System.Serializable]
public class SpawnPoint {
	public Enemy enemyType;
	public SpawnDelayType spawnDelay;
	public float spawnDelayFixed;
	/// <summary>
	/// Lower and upper bounds passed to Random.Range when spawnDelay is Random.
	/// </summary>
	public float spawnDelayRandomX;
	public float spawnDelayRandomY;
	public SpeedType speedType;
	public DirectionType directionType;
	public int enemyNumber;
}

[System.Serializable]
public class Wave
{
    public List<SpawnPoint> SpawnPoints;
    public float RestTime;

    public Wave()
    {
        // Starts each wave with an empty, non-null list.
        SpawnPoints = new List<SpawnPoint>();
    }
}

public class WaveSetting : ScriptableObject
{
    private static WaveSetting instance;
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
