/*
 * What a hit carries to Damage: the damage dealt and where it came from.
 */
using UnityEngine;

public class BulletParams
{
	public int damage;
	public Vector3 from;
}
