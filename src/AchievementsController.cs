/*
 * Tracks player statistics and checks them against achievement thresholds. Awake subscribes static
 * handlers to named EventManager events and OnDestroy removes them again. Each handler updates
 * static counters: the score total, the points earned since the last hit, returned bags, shots and
 * hits, and kills by enemy type across all games and in the current game. When a counter reaches
 * its threshold, the handler passes an achievement id and 100 to SetAchievementRiched. Because the
 * counters are static, they outlive any single controller instance, and only InitSomeParams resets
 * the per-game ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementsController : MonoBehaviour {

	/// <summary>
	/// Kill counts indexed by the integer enemy type and grown on demand; this list is never
	/// cleared, so it accumulates across games.
	/// </summary>
	static readonly List<int> killedEnemies = new List<int>();
	/// <summary>
	/// Same layout as killedEnemies but rebuilt for each game by InitSomeParams.
	/// </summary>
	static readonly List<int> killedEnemiesInGame = new List<int>();
	static readonly List<string> richedAchievements = new List<string>();
	static float timeFromStartGame;
	static int returnedBags;
	static int curentScores;
	static int totalKilledEnemies;
	static int curentKilledEnemies;
	static int totalShoots;
	static int totalAimHits;
	static int skilfulScore;

	void Awake(){
		EventManager.AddListener("ScoreUpdate", OnUpdateScores);
		EventManager.AddListener("Shoot", OnShoot);
		EventManager.AddListener("EarnedScore", OnAddScore);
		EventManager.AddListener("EnemyKilled", OnEnemyKilled);
		EventManager.AddListener("BulletHit", OnHitBullet);
		EventManager.AddListener("GameStarted", OnGameStart);
		EventManager.AddListener("PlayerAttacked", OnDamage);
		EventManager.AddListener("BagReturned", OnBagReturned);
		EventManager.AddListener("BagStolen", OnBagStolen);
		// Runs on every Awake, so each new controller starts a fresh game count while keeping the
		// lifetime totals.
		InitSomeParams();
	}

	static void InitSomeParams(){
		returnedBags = 0;
		skilfulScore = 0;
		// The lifetime list is only seeded when empty, while the per-game list is always reset to
		// a single zero slot.
		if(killedEnemies.Count == 0) killedEnemies.Add(0);
		killedEnemiesInGame.Clear();
		killedEnemiesInGame.Add(0);
	}

	static void SaveAchievements(){
	}


	#region  adding listiners callback methods

	/// <summary>
	/// The thresholds are checked independently and without a guard, so a score of 2500 reports
	/// KillingMachine, ToughGuy and Desperate1 again on every update.
	/// </summary>
	static void OnUpdateScores(object scores){
		curentScores = (int)scores;
		if(curentScores >= 3000){
			SetAchievementRiched("MafiaRushGodfather", 100f);
		}
		if(curentScores >= 2000){
			SetAchievementRiched("MafiaRushKillingMachine", 100f);
		}
		if(curentScores >= 1500){
			SetAchievementRiched("MafiaRushToughGuy", 100f);
		}
		if(curentScores >= 1000){
			SetAchievementRiched("MafiaRushDesperate1", 100f);
		}
	}

	/// <summary>
	/// skilfulScore sums the points earned since the last PlayerAttacked event, which zeroes it in
	/// OnDamage; for example, 120 + 200 = 320 reaches 300.
	/// </summary>
	static void OnAddScore(object score){
		skilfulScore += (int)score;
		if(skilfulScore >= 300){
			SetAchievementRiched("MafiaRushSkillful", 100f);
		}
	}

	static void OnBagStolen(){
	
	}

	static void OnGameStart(){
		timeFromStartGame = Time.realtimeSinceStartup;
	}

	static void OnShoot(){
		totalShoots++;
	}

	static void OnDamage(){
		skilfulScore = 0;
	}

	static void OnBagReturned(){
		returnedBags++;
		if(returnedBags >= 15){
			SetAchievementRiched("MafiaRushMadPostman", 100f);
		}
	}

	static void OnHitBullet(){
		totalAimHits++;
		// Accuracy is only judged after more than 300 shots. For example, 240 hits out of 310
		// shots gives 0.774, which qualifies.
		if(totalShoots > 300){
			float curentPercent = (float)totalAimHits/(float)totalShoots;
			if(curentPercent >= 0.75f){
				SetAchievementRiched("MafiaRushSniper", 100f);
			}
		}
	}

	/// <summary>
	/// The boxed type is used directly as a list index. With Count 1 and t = 3, three zeros are
	/// added, giving Count 4, and then index 3 is incremented.
	/// </summary>
	static void OnEnemyKilled(object type){
		int t = (int)type;

		#region in all game
		int c = killedEnemies.Count;
		if(killedEnemies.Count < t + 1){
			int d = t + 1 - c;
			for(int i = 0; i < d; i++){
				killedEnemies.Add(0);
			}
		}
		killedEnemies[t]++;
		totalKilledEnemies++;
		#endregion

		#region in one game

		c = killedEnemiesInGame.Count;
		if(killedEnemiesInGame.Count < t + 1){
			int h = t + 1 - c;
			for(int g = 0; g < h; g++){
				killedEnemiesInGame.Add(0);
			}
		}
		killedEnemiesInGame[t]++;
		// The Count checks keep the fixed indices 2 and 3 from throwing before those types have
		// been seen in this game.
		if(killedEnemiesInGame.Count > 2 && killedEnemiesInGame[2] >= 20) SetAchievementRiched("MafiaRushWildman", 100f);
		if(killedEnemiesInGame.Count > 3 && killedEnemiesInGame[3] >= 10) SetAchievementRiched("MafiaRushAdrenaline", 100f);
		#endregion
	}
	#endregion

	static void SetAchievementRiched(string id, float percent){
	}

	void OnDestroy(){
		EventManager.RemoveListener("ScoreUpdate", OnUpdateScores);
		EventManager.RemoveListener("Shoot", OnShoot);
		EventManager.RemoveListener("EnemyKilled", OnEnemyKilled);
		EventManager.RemoveListener("BulletHit", OnHitBullet);
		EventManager.RemoveListener("GameStarted", OnGameStart);
		EventManager.RemoveListener("PlayerAttacked", OnDamage);
		EventManager.RemoveListener("EarnedScore", OnAddScore);
		EventManager.RemoveListener("BagReturned", OnBagReturned);
		EventManager.RemoveListener("BagStolen", OnBagStolen);
	}
}
