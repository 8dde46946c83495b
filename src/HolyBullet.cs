/*
 * Adds zombieSpecialDamage when the hit GetDamage component is a Zombie. The raised value lasts
 * until Init copies damage back on the next firing.
 */
using UnityEngine;

public class HolyBullet : SimpleBullet
{
    public int zombieSpecialDamage;


    protected override void HitTarget()
    {
        GetDamage hitMeat = hitTransform.GetComponent<GetDamage>();
        if (hitMeat != null)
        {
            if (hitMeat is Zombie)
            {
                this.param.damage += zombieSpecialDamage;
            }

            hitMeat.Damage(this.param);
        }
    }
}
