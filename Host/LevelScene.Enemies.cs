// More of a level scene, which is not written: the field's border (layer 17) in every level, and the other enemy
// prefabs (shooter, boss, dog) for the rounds that need them.
using System.Collections.Generic;
using UnityEngine;

public static partial class LevelScene
{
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

	/// <summary>The shooter (EnemyTwo, type 2): keeps its distance and fires an EnemyBullet from its shooting point.</summary>
	public static GameObject MakeShooter()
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

	/// <summary>A knife enemy of script T (EnemyThree the boss, type 3; EnemyFour the dog, type 4), with its hand.</summary>
	public static GameObject MakeFighter<T>(string name, int type) where T : EnemyOne
	{
		GameObject go = MakeEnemy<T>(name, type);
		go.GetComponent<T>().hand = Child("Hand", go.transform, true, new Vector3(0.4f, 1f, 0.3f)).transform;
		return go;
	}
}
