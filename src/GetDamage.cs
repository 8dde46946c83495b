/*
 * Base of everything bullets can hurt (enemies, bonus boxes).
 */
using UnityEngine;

public abstract class GetDamage : MonoBehaviour
{
	public abstract void Damage(BulletParams param);
}
