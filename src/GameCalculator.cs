using System.Collections.Generic;
using UnityEngine;

public sealed class GameCalculator
{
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

  public static int PlayerHealth(int base_health)
  {
    int num1 = EncryptedPlayerPrefs.GetInt("playerHealth") + EncryptedPlayerPrefs.GetInt("Suit_playerHealth", 0);
    int num2 = base_health + num1 * 50;
    return num2;
  }

    public static int PlayerFireRate(int base_rate)
    {
      int num1 = EncryptedPlayerPrefs.GetInt("playerPower") + EncryptedPlayerPrefs.GetInt("Suit_playerPower", 0);
      int num2 = base_rate + (int) ((float) num1 * 0.4f);
      return num2;
    }

  public static float PlayerSpeed(float base_speed)
  {
    int num = EncryptedPlayerPrefs.GetInt("playerSpeed") + EncryptedPlayerPrefs.GetInt("Suit_playerSpeed", 0);
    float num1 = base_speed + (float) num * 0.1f;
    return num1;
  }

  public static int PlayerDamage(int base_damage)
  {
    int num1 = EncryptedPlayerPrefs.GetInt("playerUron") + EncryptedPlayerPrefs.GetInt("Suit_playerUron", 0);
    int num2 = base_damage + (int) ((double) num1 * 6.0);
    return num2;
  }

  public static int EnemyDamage(int base_dmage)
  {
    int playerLevel = Game.playerLevel;
    int num = base_dmage;
    return num;
  }

  public static float EnemySpeed(float base_speed)
  {
    int playerLevel = Game.playerLevel;
     float num = base_speed;
    return num;
  }

  public static int EnemyHealth(int base_health)
  {
    int playerLevel = Game.playerLevel;
    int num = base_health;
    return num;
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

  public static int GotMoney()
  {
    int collectedLoots = RewardsController.collectedLoots;
    if (!Game.isMissionComplited || Game.playerWasDead)
      return collectedLoots * GameCalculator.moneyForLoot;
    int bagsInTruck = Base.bagsInTruck;
    int num = bagsInTruck * GameCalculator.moneyForOneBag + collectedLoots * GameCalculator.moneyForLoot + RewardsController.moneyFromTruck * GameCalculator.moneyForOneBag;
    return num;
  }

  public static int expFromOneEnemy
  {
    get
    {
      return 5;
    }
  }

  public static int GotExp()
  {
    int totalKilledEnemies = RewardsController.totalKilledEnemies;
    int num = totalKilledEnemies * GameCalculator.expFromOneEnemy;
    if (Game.isMissionComplited)
    {
        num += UnityEngine.Mathf.RoundToInt((float) GameCalculator
            .GotMoney()/ 10f);
        num += 100;
    }
    return num;
  }
}
