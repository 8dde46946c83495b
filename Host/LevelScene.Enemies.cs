// More of a level scene, which is not written: the field's border (layer 17) in every level, and the enemy kinds
// (knife man, shooter, boss, dog) with a wave of each.
using System.Collections.Generic;
using UnityEngine;

public static partial class LevelScene
{
	// The enemy prefabs of the last level built.
	public static GameObject enemyOne, enemyTwo, enemyThree, enemyFour;

	/// <summary>The field's border in every level: a trigger strip (layer 17), 2 wide, around the 30 x 30 field, which a
	/// stolen bag crosses on its way out.</summary>
	static partial void BuildMore(string name, List<Component> made)
	{
		GameObject border = new GameObject("Border");
		border.layer = 17;
		foreach (Vector3 side in new[] { Vector3.forward, -Vector3.forward, -Vector3.right, Vector3.right })
		{
			BoxCollider box = border.AddComponent<BoxCollider>();
			box.center = side * 16f;
			box.size = side.x == 0f ? new Vector3(34f, 4f, 2f) : new Vector3(2f, 4f, 34f);
			box.isTrigger = true;
		}
	}

	/// <summary>The enemy kinds the game counts, one prefab each: the knife man (EnemyOne, type 1), the shooter
	/// (EnemyTwo, type 2), the boss (EnemyThree, type 3: slow, strong, worth more) and the dog (EnemyFour, type 4: fast).</summary>
	static void MakeEnemies()
	{
		enemyOne = MakeFighter<EnemyOne>("EnemyOne", 1);
		enemyTwo = MakeShooter();
		enemyThree = MakeFighter<EnemyThree>("EnemyThree", 3);
		Enemy boss = enemyThree.GetComponent<Enemy>();
		boss.maxHealth = 240;
		boss.damage = 20;
		boss.score = 30;
		boss.moveSpeed = 2f;
		boss.slowMoveSpeed = 1.5f;
		enemyFour = MakeFighter<EnemyFour>("EnemyFour", 4);
		Enemy dog = enemyFour.GetComponent<Enemy>();
		dog.maxHealth = 30;
		dog.moveSpeed = 5f;
		dog.slowMoveSpeed = 4f;
	}

	/// <summary>A level's waves, one a kind: knife men from the start, shooters from player level 2, dogs from level 3,
	/// bosses from the second card.</summary>
	static EnemyWave[] Waves()
	{
		return new[] { Wave(enemyOne, 3, 0, 0), Wave(enemyTwo, 2, 2, 0), Wave(enemyFour, 2, 3, 0), Wave(enemyThree, 1, 0, 2) };
	}

	static EnemyWave Wave(GameObject prefab, int maximumAtTime, int needPlayerLevel, int needCards)
	{
		return new EnemyWave { enemyPrefab = prefab, maximumAtTime = maximumAtTime, pauseBeforEmmit = 2, emmitingInterval = 4f,
			reduceStep = 0.2f, reduceEverySec = 10f, needPlayerLevel = needPlayerLevel, needCards = needCards };
	}

	/// <summary>The shooter: keeps its distance and fires an EnemyBullet from its shooting point.</summary>
	static GameObject MakeShooter()
	{
		GameObject bulletPrefab = Engine.NewPrefab("EnemyBullet");
		EnemyBullet b = bulletPrefab.AddComponent<EnemyBullet>();
		b.moveSpeed = 20f;
		b.damage = 10;
		GameObject go = MakeEnemy<EnemyTwo>("EnemyTwo", 2);
		EnemyTwo e = go.GetComponent<EnemyTwo>();
		e.bullet = bulletPrefab;
		e.shootingPoint = Child("ShootingPoint", go.transform, true, new Vector3(0f, 1f, 0.6f)).transform;
		e.distanceToFollow = 8f;
		e.shootInterval = 1f;
		e.changePlaceInterval = 2f;
		return go;
	}

	/// <summary>A knife enemy of script T, with its hand.</summary>
	static GameObject MakeFighter<T>(string name, int type) where T : EnemyOne
	{
		GameObject go = MakeEnemy<T>(name, type);
		go.GetComponent<T>().hand = Child("Hand", go.transform, true, new Vector3(0.4f, 1f, 0.3f)).transform;
		return go;
	}
}
