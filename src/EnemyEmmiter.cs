/*
 * Spawns enemies from configured waves at random points around the play field and scales their
 * stats by mode-specific multipliers. StartIt runs once on the "GameStarted" event and starts a
 * spawning coroutine and an interval-reducing coroutine for each wave the player has unlocked by
 * level and cards. A repeating Pause and UnPause timer halts spawning between waves, advances the
 * wave counter and, in Endless mode, raises the multipliers. In Survival mode, reaching the last
 * wave stops all spawning.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class EnemyWave 
{
    public GameObject enemyPrefab;
    public int maximumAtTime;               //1
    public int pauseBeforEmmit;             //2
    public float emmitingInterval;          //3
    public float reduceStep;                //4
    public float reduceEverySec;            //5
    public int maxHealth;

    public int damage;
    public float moveSpeed;

    public int needCards;
    public int needPlayerLevel;
    
    /// <summary>
    /// Lowers the spawn interval by reduceStep every reduceEverySec until it is no longer above 1.
    /// For example, 3 with step 0.5 goes 2.5, 2, 1.5, 1 and stops. This edits the wave object in
    /// place, so the reduction persists in it.
    /// </summary>
    public IEnumerator ReduceInterval()
    {
        while(emmitingInterval > 1)
        {
            yield return new WaitForSeconds(reduceEverySec);
            emmitingInterval -= reduceStep;
        }
    }
}

public class EnemyEmmiter : MonoBehaviour 
{
    private const int CastLayer = 1024;
    public static EnemyEmmiter instance;  
    
    public EnemyWave[] ewaves;
    public float pause;
    public float pauseInterval;
    public static int curentWave;
    public static int totalwaves;

    public float increaseHealth = 1f;
    public float increaseSpeed = 1f;
    public float increaseDamage = 1f;

    public float e_increaseHealth = 1f; 
    public float e_increaseSpeed = 1f;
    public float e_increaseDamage = 1f;

    public float e_increaseHealthEachwave = 1.05f;
    public float e_increaseSpeedEachwave = 1.02f;

    public Vector2 center = Vector2.zero;
    public Vector2 fieldSize = new Vector2(1, 2);

    public float abroadRange = 4f;

    private bool emmitingIsPaused;
    private bool isEndless;

    private EnemiesManager emanager;

    private Vector3 randPos;

    void Awake()
    {
        instance = this;
        EventManager.AddListener("GameStarted", StartIt);

        isEndless = Game.gameMode == GameMode.Endless;

        if (Game.gameMode == GameMode.Survival)
        {
            curentWave = 1;
            // Survival reads the wave count for the current level, whose number is one-based;
            // Endless uses 65535 as an effectively unbounded count.
            totalwaves = GameCalculator.levels_params[Game.gameMode][Level.curentLevelNumber - 1].waves;
        }
        if (isEndless)
        {
            curentWave = 1;
            totalwaves = 65535;
        }
    }

    public void StartIt()
    {
        // Returns before unsubscribing when play is false, so a later "GameStarted" event can
        // retry.
        if (!Game.instance.play)
            return;
        emanager = EnemiesManager.instance;
        
        int playerLevel = EncryptedPlayerPrefs.GetInt("playerLevel");
        int cards = EncryptedPlayerPrefs.GetInt("playerHasCards");

        foreach (EnemyWave wave in ewaves)
        {
            if (playerLevel >= wave.needPlayerLevel && cards >= wave.needCards)
            {
                StartCoroutine(EmmitEnemyWave(wave));
                StartCoroutine(wave.ReduceInterval());
            }                       
        }

        if (pauseInterval != 0)
            Invoke("Pause", pauseInterval);

        Debug.Log("EE was started");
        EventManager.RemoveListener("GameStarted", StartIt);
    }

    IEnumerator EmmitEnemyWave(EnemyWave wave)
    {
        // In Endless mode each wave allows 1.5 times its concurrent limit, e.g. maximumAtTime 4
        // allows 6 alive of that type.
        float multiplier = isEndless ? 1.5f : 1;
        int enemyType = wave.enemyPrefab.GetComponent<Enemy>().type;
        yield return new WaitForSeconds(wave.pauseBeforEmmit);

        while (true)
        {
            // While frozen the loop only waits a frame, so no time passes toward the spawn
            // interval.
            if (Game.gameFreezed)
            {
                yield return null;
                continue;
            }

            randPos = Mathfx.RandomAbroadBox(fieldSize, center, abroadRange);

            // A point within 8 units of something on CastLayer, or a pause between waves, is
            // retried next frame without waiting out the interval.
            if (IsNearAnotherEnemy(randPos) || emmitingIsPaused)
            {
                yield return new WaitForEndOfFrame();
                continue;
            }

            if (wave.maximumAtTime * multiplier > emanager.HowMuchOfType(enemyType))
            {
                Enemy enemy = ObjectPoolManager.CreatePooled(wave.enemyPrefab, false).GetComponent<Enemy>();
                enemy.enabled = true;

                // A nonzero wave value overrides the prefab stat; the mode multiplier then scales
                // it. For example, default health 100 with increaseHealth 1.2 gives 120.
                if (wave.moveSpeed != 0)
                    enemy.moveSpeed = wave.moveSpeed;
                if (wave.damage != 0)
                    enemy.damage = wave.damage;
                if (wave.maxHealth != 0)
                    enemy.maxHealth = wave.maxHealth;

                if (Game.gameMode != GameMode.Endless)
                {
                    enemy.maxHealth = (int)((wave.maxHealth != 0 ? enemy.maxHealth : enemy.defaultHealth) * increaseHealth);
                    enemy.moveSpeed = (wave.moveSpeed != 0 ? enemy.moveSpeed : enemy.defaultSpeed) * increaseSpeed;
                    enemy.slowMoveSpeed = enemy.defaultSlowSpeed * increaseSpeed;
                    enemy.damage = (int)((wave.damage != 0 ? enemy.damage : enemy.defaultDamage) * increaseDamage);
                }
                else
                {
                    enemy.maxHealth = (int)((wave.maxHealth != 0 ? enemy.maxHealth : enemy.defaultHealth) * e_increaseHealth);
                    enemy.moveSpeed = (wave.moveSpeed != 0 ? enemy.moveSpeed : enemy.defaultSpeed) * e_increaseSpeed;
                    enemy.slowMoveSpeed = enemy.defaultSlowSpeed * e_increaseSpeed;
                    enemy.damage = (int)((wave.damage != 0 ? enemy.damage : enemy.defaultDamage) * e_increaseDamage);
                }

                // Must follow the speed overrides so the enemy's restore values use the scaled
                // speeds.
                enemy.Init();
                randPos.y = 0;
                enemy.transform.position = randPos;
                enemy.transform.rotation = Quaternion.identity;
                // inited is set by Start, so only a reused pool instance is restarted here to
                // reset its state at the new position.
                if (enemy.inited)
                {
                    enemy.Start();
                }
                enemy.radarScript.OnBecameInvisible();

                emanager.AddEnemy(enemy.type);
            }
            // The loop runs until the player dies or StopCreatingEnemies stops the coroutines.
            if (Game.instance.playerIsDead)
                break;

            yield return new WaitForSeconds(wave.emmitingInterval);
        }
    }

    private void EndLevel()
    {
        Game.instance.levelIsDone = true;
    }

    private static bool IsNearAnotherEnemy(Vector3 atPoint)
    {
        if(Physics.CheckSphere(atPoint, 8f, CastLayer))
            return true;

        return false;
    }

    /// <summary>
    /// Called pauseInterval seconds after start or after each UnPause. It halts spawning for pause
    /// seconds, except on the final Survival wave, where it stops all spawning.
    /// </summary>
    void Pause()
    {
        emmitingIsPaused = true;
        if (Game.gameMode == GameMode.Survival && curentWave == totalwaves)
        {
            StopCreatingEnemies();
            return;
        }
        Invoke("UnPause", pause);
    }

    void UnPause()
    {
        emmitingIsPaused = false;
        if (Game.gameMode == GameMode.Survival || isEndless)
        {
            RewardsController.totalLivedWaves++;
            curentWave++;
            if (isEndless)
            {
                // Endless growth alternates: even wave numbers multiply health by
                // e_increaseHealthEachwave and odd ones multiply speed, e.g. wave 2 gives health
                // times 1.05.
                if (curentWave % 2 == 0)
                {
                    e_increaseHealth *= e_increaseHealthEachwave;
                }
                else
                {
                    e_increaseSpeed *= e_increaseSpeedEachwave;
                }
            }
            HUDController.instance.SetWaveCount(curentWave, totalwaves);
            StartCoroutine(Introduction.instance.ShowWaveInfo(curentWave, totalwaves));
        }

        Invoke("Pause", pauseInterval);
    }

    public void StopCreatingEnemies()
    {
        StopAllCoroutines();
        CancelInvoke();
        Debug.Log("emmiting stoped");
    }
}
