/*
 * Keeps inactive copies of one prefab in a queue, so they can be reused instead of created again.
 * Instanciate takes the oldest queued copy, or creates one from Prefab when the queue is empty.
 * Recycle deactivates an object, parents it under the pool and queues it. Awake creates the queue,
 * so neither call works before Awake has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPool : MonoBehaviour {

	private GameObject prefab;

	private Queue<GameObject> pool;

	public GameObject Prefab
	{
		get
		{
			return prefab;
		}
		set
		{
			prefab = value;
		}
	}

	/// <summary>
	/// Counts only the idle objects waiting in the queue, not the ones in use.
	/// </summary>
	public int Count
	{
		get 
		{ 
			return pool.Count; 
		}
	}
	private Transform thisTransform;
	
	public void Awake()
	{
		pool = new Queue<GameObject>();
		thisTransform = transform;
	}
	
	public GameObject Instanciate( Vector3 position, Quaternion rotation, bool start = true)
	{
		GameObject obj;
		if (pool.Count < 1)
			obj = Object.Instantiate(prefab, position, rotation) as GameObject;
		else
		{
			// Use first object in pool
			obj = pool.Dequeue();
			
			// enable game object
			obj.transform.parent = null;
			obj.transform.position = position;
			obj.transform.rotation = rotation;
			obj.SetActiveRecursively(true);

			// call Start if needed
			if (start)	obj.SendMessage("Start", SendMessageOptions.DontRequireReceiver);
		}
		return obj;
	}
	
	public void Recycle(GameObject obj)
	{

		// disable all game objects in order they're set to inactive when game object is destroyed
		obj.SetActiveRecursively(false);
		obj.transform.parent = thisTransform;
		
		// put back object to pool
		pool.Enqueue(obj);
	}
}
