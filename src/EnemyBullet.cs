/*
 * Moves an enemy projectile each frame and raycasts 2 units forward, starting one unit behind it.
 * On a hit it sends Damage with the plain damage value, moves the bullet sideways and returns it
 * to the pool.
 */
using UnityEngine;

public class EnemyBullet : Bullet
{
    private const int castLayer = (1 << 12) | (1 << 18) | (1 << 21);

    private static RaycastHit hit;
    private static Transform hitTransform;

    void Update()
    {
        thisTransform.position += moveForward * Time.deltaTime;

        if (Physics.Raycast(thisTransform.position - forward, forward, out hit, 2f, castLayer))
        {
            hitTransform = hit.transform;
            param.from = -forward;

            hitTransform.SendMessage("Damage", damage, SendMessageOptions.DontRequireReceiver);

            thisTransform.Translate(new Vector3(100f, 0, 0));

            ObjectPoolManager.DestroyPooled(gameObject);
        }
    }
}
