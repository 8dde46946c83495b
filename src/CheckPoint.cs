/*
 * Trigger that fires a named event once. It exists only in its configured game mode and can follow
 * another transform. On contact with a collider whose layer is layerChecker, it invokes eventName
 * and destroys itself.
 */
using UnityEngine;

public class CheckPoint : MonoBehaviour
{
	public string eventName;
	public int layerChecker;
	public GameMode enableInMode;
	public Transform connectTo;
	private Transform thisTransform;
	private int layerMask;
	private float checkRadius;
	
	void Start()
	{
		if (Game.gameMode != enableInMode)
		{
			Destroy(this.gameObject);
		}
		thisTransform = transform;
		checkRadius = ((SphereCollider)GetComponent<Collider>()).radius * 0.5f;
		layerMask = (1 << layerChecker);
	}
	
	void Update()
	{
		if (connectTo)
		{
			thisTransform.position = connectTo.position;
		}
	}
	
	void OnTriggerEnter(Collider trigger)
	{
        if ((layerMask & (1 << trigger.gameObject.layer)) == 0)
            return;
        EventManager.Invoke(eventName);
        Destroy(this.gameObject);
	}
}
