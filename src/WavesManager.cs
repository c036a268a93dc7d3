/*
 * Runs enemy waves. StartSpawningMsg force-kills listed enemies and starts a coroutine that walks
 * the WaveSetting waves in order, spawning EnemySetting prefabs at the left or right point.
 * aliveEnemies is the shared state: SpawnEnemy adds to it, KilledEnemyMsg removes from it and
 * BackToHomeMsg empties it. The coroutine waits for it to empty before each next wave, and
 * GameOverMsg stops the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using garlavio;
using UnityEngine;

public class WavesManager : MonoBehaviour
{
    /// <summary>
    /// Enemies spawned and not yet reported killed. The next wave starts only once this list is
    /// empty.
    /// </summary>
    private readonly List<EnemyController> aliveEnemies = new List<EnemyController>();
    [SerializeField] private Transform leftSpawnPoint;
    [SerializeField] private Transform enemyContainer;
    [SerializeField] private Transform rightSpawnPoint;

    private void Start()
    {
        this.AddListener<StartSpawningMsg>(HandleStartSpawningMsg);
        this.AddListener<BackToHomeMsg>(HandleBackToHomeMsg);
        this.AddListener<GameOverMsg>(HandleGameOverMsg);
        this.AddListener<KilledEnemyMsg>(HandleKilledEnemyMsg);
    }

    private void HandleStartSpawningMsg(StartSpawningMsg msg)
    {
        // Walking from the end keeps the remaining indices valid as each entry is removed.
        for (var i = aliveEnemies.Count - 1; i >= 0; i--)
        {
            var enemyController = aliveEnemies[i];
            enemyController.ForceKill();
            aliveEnemies.Remove(enemyController);
        }

        StartCoroutine(SpawningWaves());
    }

    private void HandleBackToHomeMsg(BackToHomeMsg msg)
    {
        for (var i = aliveEnemies.Count - 1; i >= 0; i--)
        {
            var enemyController = aliveEnemies[i];
            enemyController.ForceKill();
            aliveEnemies.Remove(enemyController);
        }
    }

    private void HandleGameOverMsg(GameOverMsg msg)
    {
        // Stops spawning, but enemies already listed stay in aliveEnemies.
        StopAllCoroutines();
    }

    private void HandleKilledEnemyMsg(KilledEnemyMsg msg)
    {
        aliveEnemies.Remove(msg.enemyController);
    }

    private void OnDestroy()
    {
        this.RemoveListener<StartSpawningMsg>(HandleStartSpawningMsg);
        this.RemoveListener<GameOverMsg>(HandleGameOverMsg);
        this.RemoveListener<KilledEnemyMsg>(HandleKilledEnemyMsg);
        this.RemoveListener<BackToHomeMsg>(HandleBackToHomeMsg);
    }

    private IEnumerator SpawningWaves()
    {
        // Waves needs at least one entry, since the first is read before the loop condition is
        // checked. With two waves: wave 0 spawns, the index becomes 1 and the field clears, and 2
        // > 1 repeats the loop for wave 1. Then the index becomes 2, and 2 > 2 ends the loop.
        var waveIndex = 0;
        do
        {
            Wave wave = WaveSetting.Instance.Waves[waveIndex];
            yield return new WaitForSeconds(wave.RestTime);

            foreach (var spawnPoint in wave.SpawnPoints)
            {
                for (var i = 0; i < spawnPoint.enemyNumber; i++)
                {
                    SpawnEnemy(spawnPoint);
                    // FIXED and Random wait after every enemy, the last included. Any other delay
                    // type spawns the rest in the same frame.
                    if (spawnPoint.spawnDelay == SpawnDelayType.FIXED)
                    {
                        yield return new WaitForSeconds(spawnPoint.spawnDelayFixed);
                    }
                    else if(spawnPoint.spawnDelay == SpawnDelayType.Random)
                    {
                        yield return new WaitForSeconds(Random.Range(spawnPoint.spawnDelayRandomX, spawnPoint.spawnDelayRandomY));
                    }
                }
            }

            waveIndex++;
            // Polls every half second until KilledEnemyMsg or a reset has emptied the list.
            while (aliveEnemies.Count > 0)
            {
                yield return new WaitForSeconds(0.5f);
            }
        } while (WaveSetting.Instance.Waves.Count > waveIndex);
    }

    private void SpawnEnemy(SpawnPoint spawnPoint)
    {
        // The enemy type's integer value must be a valid index into EnemyPrefabs.
        var enemyTypeIndex = (int) spawnPoint.enemyType;
        GameObject enemyPrefab = EnemySetting.Instance.EnemyPrefabs[enemyTypeIndex];
        GameObject enemyObject =
            enemyPrefab.Spawn(enemyContainer, true);
        var enemyController = enemyObject.GetComponent<EnemyController>();

        aliveEnemies.Add(enemyController);

        enemyController.checkSpawn = true;
        enemyController.SetMoveSpeed(spawnPoint.speedType);

        // Left entries get the negated default destination and identity rotation. Right entries
        // keep destinationDefault with the other rotation.
        if (spawnPoint.directionType == DirectionType.LEFT)
        {
            enemyObject.transform.position = leftSpawnPoint.transform.position;
            enemyController.destination = -enemyController.destinationDefault;
            enemyObject.transform.rotation = Quaternion.identity;
        }
        else if (spawnPoint.directionType == DirectionType.Right)
        {
            enemyController.destination = enemyController.destinationDefault;
            enemyObject.transform.position = rightSpawnPoint.transform.position;
            enemyObject.transform.rotation = new Quaternion(0, 180f, 0, 0);
        }
        else if (spawnPoint.directionType == DirectionType.Random)
        {
            // Random.Range(0, 2) returns 0 or 1, so each side is equally likely.
            var ran = Random.Range(0, 2);
            if (ran == 0)
            {
                enemyObject.transform.position = leftSpawnPoint.transform.position;
                enemyController.destination = -enemyController.destinationDefault;
                enemyObject.transform.rotation = Quaternion.identity;
            }
            else
            {
                enemyController.destination = enemyController.destinationDefault;
                enemyObject.transform.position = rightSpawnPoint.transform.position;
                enemyObject.transform.rotation = new Quaternion(0, 180f, 0, 0);
            }
        }

        // Called last, after speed, side and destination are set.
        enemyController.OnInitialized();
    }
}
