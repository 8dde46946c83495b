// More of a level scene, which is not written: the other enemy prefabs (shooter, boss, dog) and the field's border
// (layer 17), for the rounds that need them.
using UnityEngine;

public static partial class LevelScene
{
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

	/// <summary>The field's border: a trigger box (layer 17) around the field that a stolen bag leaves.</summary>
	public static GameObject MakeBorder(Vector3 size)
	{
		GameObject go = new GameObject("Border");
		go.layer = 17;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = true;
		return go;
	}
}
