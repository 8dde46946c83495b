/*
 * Player bullet. Each frame it raycasts from one unit behind its position up to its position
 * across its layer mask, then moves on. A hit stores the target in hitTransform for HitTarget,
 * which subclasses override. Stop then disables the bullet and moves it 200 units along its local
 * up axis. Leaving the camera's view does the same.
 */
using UnityEngine;

public class SimpleBullet : Bullet
{
    private const int castLayer = (1 << 10) | (1 << 15) | (1 << 17) | (1 << 18) | (1 << 21);

    private static RaycastHit hit;
    protected static Transform hitTransform;

    void Update()
    {
        if (Physics.Raycast(thisTransform.position - forward, forward, out hit, 1f, castLayer))
        {
            hitTransform = hit.transform;
            param.from = -forward;

            HitTarget();
            Stop();
        }

        thisTransform.position += moveForward * Time.deltaTime;
    }

    protected virtual void HitTarget()
    {
        GetDamage hitMeat = hitTransform.GetComponent<GetDamage>();
        if (hitMeat != null)
        {
            hitMeat.Damage(this.param);
        }
    }

    private void OnBecameInvisible()
    {
        Stop();
    }

    public virtual void Stop()
    {
        enabled = false;

        thisTransform.Translate(new Vector3(0f, 200f, 0f));
    }
}
