/*
 * Counts live enemies in total and per type, and marks a Survival level as done once the last wave
 * has been spawned and every enemy is gone.
 */
using UnityEngine;

public class EnemiesManager : MonoBehaviour
{
    public static EnemiesManager instance;

    public int limitEnemiesForLevel = 50;

    /// <summary>
    /// Index 0 holds the total and indices 1 to 5 hold the per-type counts. Type 0 would count the
    /// total twice, and a type above 5 throws.
    /// </summary>
    private readonly int[] _enemyCounter = new int[6];
    private int _counterType1;
    private int _counterType2;
    private int _counterType3;

    public int enemyCount
    {
        get { return _enemyCounter[0]; }
    }

    public int HowMuchOfType(int type)
    {
        return _enemyCounter[type];
    }

    void Awake()
    {
        instance = this;
        EventManager.AddListener("Day",ResetCounter);
    }
    
    public void AddEnemy(int type)
    {
        totalEnemiesWere ++;
        _enemyCounter[0]++;
        _enemyCounter[type]++;

    }

    int totalEnemiesWere;
    /// <summary>
    /// Calls must pair with AddEnemy using the same type, or the per-type counts drift.
    /// </summary>
    public void DelEnemy(int type)
    {
        _enemyCounter[0]--;
        _enemyCounter[type]--;
        if (Game.gameMode == GameMode.Survival && _enemyCounter[0] <=0 && 
            EnemyEmmiter.curentWave >= EnemyEmmiter.totalwaves)
            Game.instance.levelIsDone = true;
    }

    /// <summary>
    /// Runs only on the first Day event, because it unregisters itself.
    /// </summary>
    void ResetCounter()
    {
        totalEnemiesWere = 0 ;
        EventManager.RemoveListener("Day", ResetCounter);
    }


}
