/*
 * A flamethrower built on Weapon. Shoot turns on the flame emitter and starts a coroutine that
 * spends one ammo every 1/shootsPerSeconds seconds. The coroutine ends on StopShoot, the player's
 * death or an empty tank. Start publishes the damage through the static flameDamage and re-parents
 * the tank to the object named Bip01.
 */
using UnityEngine;
using System.Collections;

public class Flamethrower : Weapon
{
    public GameObject tank;
    public ParticleEmitter flame;

    public static int flameDamage = 0;

    void Start()
    {
        base.Start();
        flameDamage = damage;

        tank.transform.parent = GameObject.Find("Bip01").transform;
    }

    public override void Shoot()
    {
        // isShooting blocks a second coroutine while one is running.
        if (isShooting || Game.instance.playerIsDead || Game.justExitedFromPause || ammo == 0)
        {
            if (weaponID != "Revolver" && ammo == 0)
            {
                Debug.Log("ammo = " + ammo);
    
            }
            return;
        }

        flame.emit = true;

        stopShooting = false;

        StartCoroutine(Shooting(1f / shootsPerSeconds));
    }

    public override void StopShoot()
    {

        // A release during pause is ignored, so the flame and the coroutine keep running and
        // justExitedFromPause stays set.
        if (Game.instance.pause)
        {
            return;
        }
        Game.justExitedFromPause = false;

        flame.emit = false;

        stopShooting = true;
    }

    protected virtual IEnumerator Shooting(float interval)
    {
        pause = new WaitForSeconds(interval);
        isShooting = true;

        while (true)
        {
            DecAmmo();

            if (ammo == 0)
            {
                stopShooting = true;
                StopShoot();
            }
            else
            {
                playShootMusic();
            }

            yield return pause;

            if (stopShooting || Game.instance.playerIsDead)
            {
                break;
            }
        }

        isShooting = false;
    }
}
