/*
 * Counts per-run and lifetime combat stats in static fields fed by EventManager events, and
 * unlocks Android achievements at exact kill thresholds. Awake registers nine handlers and resets
 * the run counters, reloading the dog, sniper and boss totals from EncryptedPlayerPrefs. OnDestroy
 * writes those three totals back and removes the handlers. Because all the state is static, it
 * outlives the component and is shared by every instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RewardsController : MonoBehaviour {
	
	static float timeFromStartGame = 0;
	static int returnedBags = 0;
	/// <summary>
	/// Kill counts indexed by enemy type. killedEnemies keeps its values across InitSomeParams and
	/// is only seeded with one zero when empty, while killedEnemiesInGame is cleared and reseeded
	/// on every Awake.
	/// </summary>
	static List<int> killedEnemies = new List<int>();
	static List<int> killedEnemiesInGame = new List<int>();
	static int curentScores = 0;
	public	static int totalKilledEnemies = 0;
	public static int totalLivedWaves = 0;
	public static int collectedLoots = 0;
	public static int moneyFromTruck = 0;
	public static bool isTruckDestroyed = false;
	public static int killedDogs = 0;
	public static int killedSnipers = 0;
	public static int killedBoses = 0;
	//achievements
	static List<string> richedAchievements = new List<string>();
	static int totalShoots = 0;
	static int totalAimHits = 0;
	public static int totalDamageGot = 0;
	
	
	void Awake(){
		EventManager.AddListener("ScoreUpdate",new EventHandlerArg(OnUpdateScores));
		EventManager.AddListener("Shoot",new EventHandler(OnShoot));
		EventManager.AddListener("EarnedScore",new EventHandlerArg(OnAddScore));
		EventManager.AddListener("EnemyKilled",new EventHandlerArg(OnEnemyKilled));
		EventManager.AddListener("BulletHit",new EventHandler(OnHitBullet));
		EventManager.AddListener("GameStarted",new EventHandler(OnGameStart));
		EventManager.AddListener("PlayerAttacked",new EventHandlerArg(OnDamage));
		EventManager.AddListener("BagReturned",new EventHandler(OnBagReturned));
		EventManager.AddListener("BagStolen",new EventHandler(OnBagStolen));
		InitSomeParams();
	}
	
	static void InitSomeParams (){
		killedDogs = EncryptedPlayerPrefs.GetInt("Dogs",0);
		killedSnipers = EncryptedPlayerPrefs.GetInt("Snipers",0);
		killedBoses = EncryptedPlayerPrefs.GetInt("Boses",0);
		returnedBags = 0;
		totalDamageGot = 0;
		totalKilledEnemies = 0;
		totalLivedWaves = 0;
		moneyFromTruck = 0;
		collectedLoots = 0;
		isTruckDestroyed = false;
		if (killedEnemies.Count==0){
			killedEnemies.Add(0);
		}
		killedEnemiesInGame.Clear();
		killedEnemiesInGame.Add(0);
	}
	
	static void OnUpdateScores(object scores){
		// Replaces the running score, whereas EarnedScore adds to it; a payload that is not a
		// boxed int throws on the cast.
		curentScores = (int)scores;
	}
	
	static void OnAddScore(object score){
		curentScores +=(int)score;
	}
	
	static void OnBagStolen(){
	}
	
	static void OnGameStart(){
		// Uses realtimeSinceStartup, so the recorded start time is not affected by timeScale or
		// pauses.
		timeFromStartGame = Time.realtimeSinceStartup;
	}
	
	static void OnShoot(){
		totalShoots++;
	}
	
	static void OnDamage(object damage){
		totalDamageGot +=(int)damage;
	}
	
	static void OnBagReturned(){
		returnedBags ++;
	}
	
	static void OnHitBullet(){
		totalAimHits++;
	}
	
	static void OnEnemyKilled(object type){		
		int enemytype=(int)type;
		int curCount=killedEnemies.Count;
		// Pads the list with zeros so that index enemytype exists: with Count 1 and type 3, 1+3-1
		// = 3 zeros are added, which gives Count 4.
		if (killedEnemies.Count< enemytype+1){
			for (int i = 0;i < 1+ enemytype-curCount;i++){
				killedEnemies.Add(0);
			}
		}
		killedEnemies[enemytype]++;
		totalKilledEnemies ++;
		//ACHIEVEMENTS
		if (totalKilledEnemies==25 && totalDamageGot ==0 && Application.platform==RuntimePlatform.Android){			
			AchievementController.UnlockAchievement(AchievementController.desperate);
		}
		
		// Each threshold is an exact match; after it fires, the counter is raised by one so the
		// check cannot match again, and OnDestroy saves that raised value.
		if (killedDogs==100){
			if (Application.platform==RuntimePlatform.Android){
				AchievementController.UnlockAchievement(AchievementController.wild);
			}
			killedDogs++;
		}
		if (killedSnipers== 50){
			if (Application.platform==RuntimePlatform.Android){
				AchievementController.UnlockAchievement(AchievementController.sniperKiller);
			}
			killedSnipers++;
		}
		if (killedBoses==15){
			if (Application.platform==RuntimePlatform.Android){
				AchievementController.UnlockAchievement(AchievementController.adrenaline);
			}
			killedBoses++;
		}
		
		curCount=killedEnemiesInGame.Count;
		if (killedEnemiesInGame.Count< enemytype+1){
			for (int i = 0;i < 1+ enemytype-curCount;i++){
				killedEnemiesInGame.Add(0);
			}
		}
		killedEnemiesInGame[enemytype]++;
	}
	
	void OnDestroy(){
		// Only these three lifetime totals are saved; every other counter is lost when the
		// component goes away.
		EncryptedPlayerPrefs.SetInt("Dogs",killedDogs);
		EncryptedPlayerPrefs.SetInt("Snipers",killedSnipers);
		EncryptedPlayerPrefs.SetInt("Boses",killedBoses);
		EventManager.RemoveListener("ScoreUpdate",new EventHandlerArg(OnUpdateScores));
		EventManager.RemoveListener("Shoot",new EventHandler(OnShoot));
		EventManager.RemoveListener("EnemyKilled",new EventHandlerArg(OnEnemyKilled));
		EventManager.RemoveListener("BulletHit",new EventHandler(OnHitBullet));
		EventManager.RemoveListener("GameStarted",new EventHandler(OnGameStart));
		EventManager.RemoveListener("PlayerAttacked",new EventHandlerArg(OnDamage));
		EventManager.RemoveListener("EarnedScore",new EventHandlerArg(OnAddScore));
		EventManager.RemoveListener("BagReturned",new EventHandler(OnBagReturned));
		EventManager.RemoveListener("BagStolen",new EventHandler(OnBagStolen));
	}
	
}
