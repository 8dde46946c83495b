/*
 * Shotgun built on TommyGun. Start builds a queue of twice numberofdrops bullets, so two volleys
 * can be in flight before bullets are reused. Each pass of the coroutine fires numberofdrops
 * pellets toward the aim point, spends one ammo, shows the muzzle splash for one frame and then
 * waits the fire interval.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShotGun : TommyGun
{

    public int numberofdrops;

    // Use this for initialization
    void Start()
    {
        base.Start();

        bullets = new Queue<Bullet>();

        for (int i = 0; i < (numberofdrops * 2); i++)
        {
            GameObject bulletObject = Instantiate(bullet, new Vector3(200, 200, 200), bullet.transform.rotation) as GameObject;
            Bullet newBullet = bulletObject.GetComponent<Bullet>();

            bullets.Enqueue(newBullet);
        }

        vhalfRandomRange = new Vector3(halfRandomRange, 0f, halfRandomRange);
    }

    protected override IEnumerator Shooting(float interval)
    {
        pause = new WaitForSeconds(interval);
        isShooting = true;

        while (true)
        {
            EventManager.Invoke("Shoot");

            playShootMusic();

            Vector3 dir = aim.position - firePointTransform.position;
            for (int i = 0; i < numberofdrops; i++)
            {
                // rand lies between 0 and randomRange. Each pellet is pushed along its right axis
                // by rand minus halfRandomRange, then 0.25 further to the left.
                float rand = Random.value * randomRange;

                Bullet tempBullet = bullets.Dequeue();
                tempBullet.transform.position = firePointTransform.position;
                tempBullet.transform.forward = dir;
                tempBullet.transform.forward += tempBullet.transform.right * (rand - halfRandomRange) - tempBullet.transform.right * 0.25f;
                tempBullet.Init();
                bullets.Enqueue(tempBullet);
            }

            DecAmmo();

            if (ammo == 0)
            {
                stopShooting = true;
                StopShoot();
            }

            PlayerWeaponController.instance.ShowSplash();

            // The splash shows only until the end of the frame, before the fire interval starts.
            yield return _wfeof;

            PlayerWeaponController.instance.HideSplash();

            yield return pause;

            if (stopShooting || Game.instance.playerIsDead)
            {
                break;
            }
        }

        isShooting = false;
    }
}
