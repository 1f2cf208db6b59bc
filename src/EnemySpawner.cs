/*
 * Runs waves of enemies. A coroutine waits waveDelay seconds, sets how many of each kind the wave
 * holds and turns spawning on. Update then places them one at a time at the level's start point
 * and ends the wave once none are left to spawn and the end condition holds. The shared static
 * enemyKilled event, fired by Health and EnemyMovement, keeps enemiesAlive in step as enemies die
 * or escape.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class EnemySpawner : MonoBehaviour
{
    [Header("Refrences")]
    [SerializeField] private GameObject[] enemyPrefabs;

    [Header("Attributes")]
    [SerializeField] private int baseEnemies = 10;
    [SerializeField] private int baseSpeedE = 8;
    [SerializeField] private int baseHeavyE = 5;
    [SerializeField] private float timeSinceLastSpawn;
    [SerializeField] private float spawnDelay = 5f;
    [SerializeField] private float waveDelay = 5f;
    [SerializeField] private float difficulty = 0.5f;
    [SerializeField] private int currentWave = 1;
    private int enemiesAlive;
    private int enemiesLeftToSpawn;
    private int SpeedLeftToSpawn;
    private int HeavyLeftToSpawn;
    private bool spawning = false;

    [Header("Events")]
    public static UnityEvent enemyKilled = new UnityEvent();

    private void Awake()
    {
        enemyKilled.AddListener(EnemyDestroyed);
    }

    private void Start()
    {
        StartCoroutine(StartWave());
        LevelManager.main.WaveNum.SetText(currentWave.ToString(),true);
    }

    private void Update()
    {
        if(!spawning) { return; }

        timeSinceLastSpawn += Time.deltaTime;

        // spawnDelay acts as a rate: with 5, normal and heavy enemies need 0.2 s and speed enemies
        // 0.1 s. With frames shorter than 0.1 s, speed enemies reach their threshold first, so
        // they all come out before normal ones, and heavy ones wait until no normal or speed
        // enemies remain.
        if(timeSinceLastSpawn >= (1f / spawnDelay) && enemiesLeftToSpawn > 0)
        {
            SpawnEnemy();
            enemiesLeftToSpawn--;
            enemiesAlive++;
            timeSinceLastSpawn = 0f;
        }
        else if (timeSinceLastSpawn >= (0.5f / spawnDelay) && SpeedLeftToSpawn > 0)
        {
            SpawnSpeedEnemy();
            SpeedLeftToSpawn--;
            enemiesAlive++;
            timeSinceLastSpawn = 0f;
        }
        else if (timeSinceLastSpawn >= (1f / spawnDelay) && HeavyLeftToSpawn > 0)
        {
            SpawnHeavyEnemy();
            HeavyLeftToSpawn--;
            enemiesAlive++;
            timeSinceLastSpawn = 0f;
        }
        else if(enemiesAlive == 0 || timeSinceLastSpawn > 30f || currentWave > 10)
        {
            // This is reached when no spawn fired this frame and one of three things holds: no
            // enemies are alive, 30 s have passed since the last spawn, or the wave number is past
            // 10. The wave still ends only once all three spawn counts are spent.
            if(enemiesLeftToSpawn == 0 && SpeedLeftToSpawn == 0 && HeavyLeftToSpawn == 0)
            {
                endWave();
            }
        }
    }

    private void endWave()
    {
        spawning = false;
        timeSinceLastSpawn = 0f;
        // The coroutine's first step is the wait, so the counts it sets read currentWave after the
        // increment below.
        StartCoroutine(StartWave());
        currentWave++;
        LevelManager.main.WaveNum.SetText(currentWave.ToString(), true);
    }

    private void EnemyDestroyed()
    {
        enemiesAlive--;
    }

    private IEnumerator StartWave()
    {
       yield return new WaitForSeconds(waveDelay);
       spawning = true;
       enemiesLeftToSpawn = EnemiesPerWave(baseEnemies);
       if(currentWave > 5)
        {
            SpeedLeftToSpawn = EnemiesPerWave(baseSpeedE);
        }

        if(currentWave > 10)
        {
            HeavyLeftToSpawn = EnemiesPerWave(baseHeavyE);
        }
    }

    private void SpawnEnemy()
    {
        Instantiate(enemyPrefabs[0], LevelManager.main.startPoint.position, Quaternion.identity);
    }

    private void SpawnSpeedEnemy()
    {
        Instantiate(enemyPrefabs[1], LevelManager.main.startPoint.position, Quaternion.identity);
    }

    private void SpawnHeavyEnemy()
    {
        Instantiate(enemyPrefabs[2], LevelManager.main.startPoint.position, Quaternion.identity);
    }

    private int EnemiesPerWave(int enemy)
    {
        // Scales a base count by wave^difficulty, then rounds. With difficulty 0.5, base 10 on
        // wave 4 gives 10*2 = 20, and base 8 on wave 6 gives 19.6, rounded to 20.
        return Mathf.RoundToInt(enemy * Mathf.Pow(currentWave, difficulty));
    }

}
