/*
 * Creates and releases pooled objects: one ObjectPool per prefab, made on first use in the current
 * scene, and a record of which pool made each object. A pool lives in the scene, so after a scene
 * load its object is gone and the next request for that prefab makes a new pool. DestroyPooled
 * hands an object back to the pool that made it; an object no live pool made is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ObjectPoolManager
{
	private static Dictionary<GameObject, ObjectPool> pools = new Dictionary<GameObject, ObjectPool>(ReferenceEqualityComparer.Instance);
	private static Dictionary<GameObject, ObjectPool> owners = new Dictionary<GameObject, ObjectPool>(ReferenceEqualityComparer.Instance);
	private static HashSet<GameObject> recycled = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);

	public static GameObject CreatePooled(GameObject prefab, Vector3 position, Quaternion rotation)
	{
		return Create(prefab, position, rotation, true);
	}

	public static GameObject CreatePooled(GameObject prefab, bool start)
	{
		Transform prefabTransform = prefab.transform;
		return Create(prefab, prefabTransform.position, prefabTransform.rotation, start);
	}

	public static void DestroyPooled(GameObject obj)
	{
		if (obj == null)
			return;

		ObjectPool pool;
		if (owners.TryGetValue(obj, out pool) && pool != null)
		{
			// Already back in its pool: a second release must not queue it twice.
			if (recycled.Contains(obj))
				return;
			pool.Recycle(obj);
			recycled.Add(obj);
			return;
		}

		owners.Remove(obj);
		Object.Destroy(obj);
	}

	private static GameObject Create(GameObject prefab, Vector3 position, Quaternion rotation, bool start)
	{
		ObjectPool pool = GetPool(prefab);
		GameObject obj = pool.Instanciate(position, rotation, start);
		recycled.Remove(obj);
		owners[obj] = pool;
		return obj;
	}

	private static ObjectPool GetPool(GameObject prefab)
	{
		ObjectPool pool;
		if (pools.TryGetValue(prefab, out pool) && pool != null)
			return pool;

		if (pool as object != null)
			Forget(pool);

		GameObject poolObject = new GameObject("Pool " + prefab.name);
		pool = poolObject.AddComponent<ObjectPool>();
		pool.Prefab = prefab;
		pools[prefab] = pool;
		return pool;
	}

	// Drops the records of a pool that went with its scene, with the objects it made.
	private static void Forget(ObjectPool deadPool)
	{
		List<GameObject> made = new List<GameObject>();
		foreach (KeyValuePair<GameObject, ObjectPool> pair in owners)
		{
			if (object.ReferenceEquals(pair.Value, deadPool))
				made.Add(pair.Key);
		}
		foreach (GameObject obj in made)
		{
			owners.Remove(obj);
			recycled.Remove(obj);
		}
	}
}
