/*
 * Runs waves of enemies, each a WaveSO made of mini-waves. Picking up the first PickableItem found
 * starts wave 0; SpawnWaves spawns one mini-wave at random spawn points, and each enemy death
 * counts EnemiesLeft down. At zero the next mini-wave starts, or after the last one a reward
 * spawns whose pickup calls NextWave; without a reward NextWave runs directly, and passing the
 * last wave calls Win.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WavesManager : MonoBehaviour
{
    private int EnemiesLeft;
    private int currentWave;

    private int currentMiniWave;
    [SerializeField]
    private List<WaveSO> waves;

    [SerializeField]
    private List<Transform> spawnPoints;

    [SerializeField]
    private Transform rewardSpawn;

    private Coroutine currentCoroutine;

    [SerializeField]
    private AudioClip clearWaveSound;
    void Awake()
    {
        FindAnyObjectByType<PickableItem>().OnPickUp += StartWave;
    }

    public void NextWave()
    {
        currentWave++;
        currentMiniWave = 0;

        if (currentWave >= waves.Count)
        {
            GameManager.instance.Win();
            return;
        }
        StartWave();
    }

    public void StartWave()
    {
        currentCoroutine = StartCoroutine(SpawnWaves());
    }

    IEnumerator SpawnWaves()
    {
        yield return new WaitForSeconds(1);
        // Set before spawning, so deaths during the spawn loop count against the whole mini-wave.
        EnemiesLeft = waves[currentWave].wavesToSpawn[currentMiniWave].indexEnemies.Count;

        for(int i = 0; i < waves[currentWave].wavesToSpawn[currentMiniWave].indexEnemies.Count; i++)
        {
            // indexEnemies holds indexes into the wave's enemiesPrefab list; for example,
            // indexEnemies [0, 0, 1] spawns two of prefab 0 and one of prefab 1.
            EnemyHealth enemy = Instantiate(waves[currentWave].enemiesPrefab[waves[currentWave].wavesToSpawn[currentMiniWave].indexEnemies[i]], spawnPoints[Random.Range(0, spawnPoints.Count)].position, Quaternion.identity).GetComponent<EnemyHealth>();
            enemy.OnEnemyDeath += KilledEnemy;
            yield return new WaitForSeconds(waves[currentWave].wavesToSpawn[currentMiniWave].timeBetweenEnemy);
        }
    }

    public void KilledEnemy()
    {
        EnemiesLeft--;
        if(EnemiesLeft <= 0)
        {
            // The coroutine may still be in its final wait after the last spawn.
            StopCoroutine(currentCoroutine);
            if (currentMiniWave < waves[currentWave].wavesToSpawn.Count -1)
            {
                currentMiniWave++;
                StartWave();
                return;
            }
            Invoke("SpawnReward", 1);
        }
    }

    public void SpawnReward()
    {
        SoundManager.instance.PlaySound(clearWaveSound);
        if(waves[currentWave].waveReward)
        {
            Instantiate(waves[currentWave].waveReward, rewardSpawn).GetComponent<PickableItem>().OnPickUp += NextWave;
        }
        else
        {
            NextWave();
        }
    }
}
