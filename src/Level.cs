/*
 * The level being played and the mission check of each of the five levels. curentLevelNumber
 * counts from 1 and stays 1 until a level is picked, as on the tutorial path. InitCheckers builds
 * missions[n - 1], which answers for a game mode whether level n's mission is done:
 * Robbery and Defend need at least the level's bag count in the truck, Attack a destroyed money
 * truck, Survival the last wave reached with no enemy left; Endless and the others never complete.
 */
using System;

public static class Level
{
	public const int levelsCount = 5;

	public static int curentLevelNumber = 1;

	public static Func<GameMode, bool>[] missions = new Func<GameMode, bool>[levelsCount];

	public static void InitCheckers()
	{
		for (int i = 0; i < levelsCount; i++)
		{
			int levelIndex = i;
			missions[i] = delegate(GameMode mode) { return IsMissionDone(mode, levelIndex); };
		}
	}

	private static bool IsMissionDone(GameMode mode, int levelIndex)
	{
		switch (mode)
		{
			case GameMode.Robbery:
			case GameMode.Defend:
				return Base.bagsInTruck >= GameCalculator.levels_params[mode][levelIndex].bags;
			case GameMode.Attack:
				return RewardsController.isTruckDestroyed;
			case GameMode.Survival:
				return EnemyEmmiter.curentWave >= EnemyEmmiter.totalwaves && EnemiesManager.instance.enemyCount <= 0;
			default:
				return false;
		}
	}
}
