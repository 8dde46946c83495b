/*
 * Static formulas turn saved upgrade points and end-of-level counters into player stats, money and
 * experience, beside fixed per-mode level tables. GotMoney and GotExp read Game.isMissionComplited
 * and Game.playerWasDead, so Game.CalcStatistics settles the outcome before calling them, and
 * GotExp calls GotMoney itself for its bonus.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class GameCalculator
{
    /// <summary>
    /// Twenty-one ascending values starting at 0.
    /// </summary>
    public static int[] level = new int[]
  {
    0,
    100,
    200,
    350,
    500,
    700,
    900,
    1200,
    1500,
    1900,
    2300,
    2800,
    3300,
    4000,
    5000,
    6500,
    8500,
    11000,
    15000,
    25000,
    35000
  };
    /// <summary>
    /// Five entries per mode for Robbery, Defend, Attack and Survival; Endless has no key, so
    /// indexing it throws KeyNotFoundException. Fields left unset, such as bags in Attack, keep
    /// whatever LevelParams defaults to.
    /// </summary>
    public static Dictionary<GameMode, LevelParams[]>   levels_params = 
        new Dictionary<GameMode, LevelParams[]>()
        {
            {GameMode.Robbery, new LevelParams[]
            {
                new LevelParams()
                {
                    seconds = 120,
                    bags = 3        
                },
                new LevelParams()
                {
                    seconds = 180,
                    bags = 6        
                },
                new LevelParams()
                {
                    seconds = 240,
                    bags = 10        
                },
                new LevelParams()
                {
                    seconds = 300,
                    bags = 12        
                },
                new LevelParams()
                {
                    seconds = 360,
                    bags = 15         
                },
            }},
            {GameMode.Defend, new LevelParams[]
            {
                new LevelParams()
                {
                    seconds = 60,
                    bags = 3        
                },
                new LevelParams()
                {
                    seconds = 100,
                    bags = 8        
                },
                new LevelParams()
                {
                    seconds = 110,
                    bags = 10        
                },
                new LevelParams()
                {
                    seconds = 120,
                    bags = 11        
                },
                new LevelParams()
                {
                    seconds = 140,
                    bags = 12        
                },
            }},
            {GameMode.Attack, new LevelParams[]
            {
                new LevelParams()
                {
                    seconds = 180
                },
                new LevelParams()
                {
                    seconds = 180
                },
                new LevelParams()
                {
                    seconds = 180
                },
                new LevelParams()
                {
                    seconds = 180
                },
                new LevelParams()
                {
                    seconds = 180
                },
            }},
            {GameMode.Survival, new LevelParams[]
            {
                new LevelParams()
                {
                    seconds = 120,
                    waves = 3
                },
                new LevelParams()
                {
                    seconds = 180,
                    waves = 5
                },
                new LevelParams()
                {
                    seconds = 240,
                    waves = 5
                },
                new LevelParams()
                {
                    seconds = 300,
                    waves = 5
                },
                new LevelParams()
                {
                    seconds = 360,
                    waves = 5
                },
            }}
        };

  /// <summary>
  /// Adds 50 health per point, counting saved points plus suit points: 3 saved and 1 suit point on
  /// base 100 give 300.
  /// </summary>
  public static int PlayerHealth(int base_health)
  {
    int points = EncryptedPlayerPrefs.GetInt("playerHealth") + EncryptedPlayerPrefs.GetInt("Suit_playerHealth", 0);
    return base_health + points * 50;
  }

    /// <summary>
    /// Adds 0.4 per point, truncated by the cast: 7 points add 2, 1000 points add 400.
    /// </summary>
    public static int PlayerFireRate(int base_rate)
    {
      int points = EncryptedPlayerPrefs.GetInt("playerPower") + EncryptedPlayerPrefs.GetInt("Suit_playerPower", 0);
      return base_rate + (int) (points * 0.4f);
    }

  /// <summary>
  /// Adds 0.1 per point: 500 points add 50.
  /// </summary>
  public static float PlayerSpeed(float base_speed)
  {
    int points = EncryptedPlayerPrefs.GetInt("playerSpeed") + EncryptedPlayerPrefs.GetInt("Suit_playerSpeed", 0);
    return base_speed + points * 0.1f;
  }

  /// <summary>
  /// Adds 6 per point from playerUron plus Suit_playerUron: 4 points add 24.
  /// </summary>
  public static int PlayerDamage(int base_damage)
  {
    int points = EncryptedPlayerPrefs.GetInt("playerUron") + EncryptedPlayerPrefs.GetInt("Suit_playerUron", 0);
    return base_damage + (int) (points * 6.0);
  }

  public static int EnemyDamage(int base_dmage)
  {
    return base_dmage;
  }

  public static float EnemySpeed(float base_speed)
  {
    return base_speed;
  }

  public static int EnemyHealth(int base_health)
  {
    return base_health;
  }

  public static int moneyForLoot
  {
    get
    {
      return 50;
    }
  }

  public static int moneyForOneBag
  {
    get
    {
      return 70;
    }
  }

  /// <summary>
  /// A failed mission or a death pays only loot at 50 each. A success adds 70 per bag in the truck
  /// and 70 per moneyFromTruck unit: 5 bags, 3 loots and 2 units give 350 + 150 + 140 = 640.
  /// </summary>
  public static int GotMoney()
  {
    int collectedLoots = RewardsController.collectedLoots;
    if (!Game.isMissionComplited || Game.playerWasDead)
      return collectedLoots * GameCalculator.moneyForLoot;
    int bagsInTruck = Base.bagsInTruck;
    return bagsInTruck * GameCalculator.moneyForOneBag + collectedLoots * GameCalculator.moneyForLoot + RewardsController.moneyFromTruck * GameCalculator.moneyForOneBag;
  }

  public static int expFromOneEnemy
  {
    get
    {
      return 5;
    }
  }

  /// <summary>
  /// Gives 5 experience per killed enemy; a completed mission adds a tenth of GotMoney, rounded,
  /// plus 100. 10 kills and 640 money give 50 + 64 + 100 = 214.
  /// </summary>
  public static int GotExp()
  {
    int totalKilledEnemies = RewardsController.totalKilledEnemies;
    int exp = totalKilledEnemies * GameCalculator.expFromOneEnemy;
    if (Game.isMissionComplited)
    {
        exp += Mathf.RoundToInt(GameCalculator
            .GotMoney()/ 10f);
        exp += 100;
    }
    return exp;
  }
}
