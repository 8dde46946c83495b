/*
 * Base for pooled projectiles. Awake caches the transform and one reusable BulletParams, then
 * starts disabled. Init runs each time a bullet is fired: it copies damage and caches the
 * direction vectors that subclasses use in Update.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
	public float moveSpeed = 0f;
	[HideInInspector]
	public int damage;
	
	protected Transform thisTransform;
	protected BulletParams param;

	[HideInInspector]
	public Vector3 forward;
	[HideInInspector]
	public Vector3 halfForward;

	protected Vector3 moveForward;

	void Awake()
	{
		gameObject.AddComponent<MeshRenderer>();

		thisTransform = transform;

		param = new BulletParams { damage = this.damage };

		enabled = false;
	}

	public void Init()
	{
		enabled = true;

		param.damage = this.damage;

		forward = thisTransform.forward;
		halfForward = forward * 0.5f;

		moveForward = forward * moveSpeed;
	}
}
