/*
 * Placed sentry turret. After one second, and then every half second, it scans lookradius for a
 * non-trigger sphere collider and keeps the last one found as its target. Update turns the head
 * toward the target on the horizontal plane. Once aimed within 10 degrees, it starts a firing
 * coroutine that reuses ten bullets in turn. Each shot lowers the count shown on the status bar.
 * At zero the turret stops scanning and returns to the pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Senturygun : ExtraWeapon
{
    public GameObject bullet;
    public Transform firePoint;

    public Transform head;
    public HealthBar statusBar;
    public float rotateSpeed;
    public float lookradius;
    public int totalBullets;

    public ParticleEmitter shells;
    public Transform target;

    private WaitForSeconds pause;
    /// <summary>
    /// The ten instances are cycled head to tail, so the eleventh shot reuses the first bullet
    /// wherever it is.
    /// </summary>
    private Queue<Bullet> bullets;

    private int curentBullets;
    private bool stopShooting;
    private bool isShooting;

    protected static readonly WaitForEndOfFrame _wfeof = new WaitForEndOfFrame();

    protected static RaycastHit hit;

    // Use this for initialization
    void Start()
    {
        InvokeRepeating("CheckAround", 1f, 0.5f);

        statusBar.UpdateHealthShow(1f);

        statusBar.bar.rotation = Quaternion.Euler(0f, 180f, 180f);
       
        shells.emit = false;

        curentBullets = totalBullets;

        // Writing damage on the bullet template before cloning makes every queued bullet carry the
        // turret's damage.
        bullet.GetComponent<Bullet>().damage = this.damage;

        isShooting = false;
        stopShooting = false;

        // Only the first Start builds the queue; later Starts on the same object reuse it.
        if (bullets == null)
        {
            bullets = new Queue<Bullet>();

            for (int i = 0; i < 10; i++)
            {
                GameObject bulletObject = Instantiate(bullet, new Vector3(200, 200, 200), bullet.transform.rotation) as GameObject;
                Bullet newBullet = bulletObject.GetComponent<Bullet>();

                bullets.Enqueue(newBullet);
            }
        }

        shells.maxEmission = shells.minEmission = this.firerate;
    }

    // Update is called once per frame
    void Update()
    {
        if (target)
        {
            Vector3 rotTarget = target.position - head.position;
            rotTarget.y = 0f;

            head.rotation = Quaternion.Lerp(head.rotation, Quaternion.LookRotation(rotTarget), rotateSpeed * Time.deltaTime);

            // The angle is measured on the horizontal plane the head turns in. isShooting
            // prevents a second coroutine from starting.
            if (!isShooting && Vector3.Angle(head.forward, rotTarget) < 10f)
            {
                shells.emit = true;

                StartCoroutine(Shooting(1f / firerate));
            }
        }
        else
        {
            // Losing the target lets the running coroutine end after its current pause.
            stopShooting = true;
            shells.emit = false;
        }
    }

    protected virtual IEnumerator Shooting(float interval)
    {
        pause = new WaitForSeconds(interval);
        isShooting = true;

        while (true)
        {

            Bullet tempBullet = bullets.Dequeue();
            tempBullet.transform.position = firePoint.position;
            tempBullet.transform.forward = head.forward;
            tempBullet.Init();
            bullets.Enqueue(tempBullet);

            curentBullets--;

            if (weaponID == "Sentrygun")
            {
				MusicPlay.getInstance().setAudioSourceVol("ManyShots", 0, 1);
			}
			else if (weaponID == "Mines")
			{
				MusicPlay.getInstance().setAudioSourceVol("Boom2", 0, 1);
			}
			else if (weaponID == "Grenades")
			{
				MusicPlay.getInstance().setAudioSourceVol("Boom1", 0, 1);
			}

            // For example, 30 of 40 bullets left shows the bar at 0.75.
            statusBar.UpdateHealthShow((float)curentBullets / totalBullets);

            // With firerate 4, each loop waits for the end of the frame plus 0.25 s, so it fires
            // slightly under four shots a second.
            yield return _wfeof;
            yield return pause;

            // DestroyIt also sets stopShooting, so the loop breaks right after.
            if (curentBullets == 0)
            {
                stopShooting = true;
                DestroyIt();
            }

            if (stopShooting)
            {
                break;
            }
        }

        isShooting = false;
    }

    private void CheckAround()
    {
        // Clearing first drops a target that has left the radius. With several colliders in range,
        // the last one returned wins.
        target = null;

        foreach (Collider col in Physics.OverlapSphere(transform.position, lookradius, 1024))
        {
            if (col.GetComponent<SphereCollider>())
            {
                if (!col.GetComponent<SphereCollider>().isTrigger)
                {
                    target = col.transform;
                }
            }
            else
            {
                Debug.Log("CheckAround name = " + col.gameObject.name);
            }
           
        }
    }

    private void DestroyIt()
    {
        CancelInvoke();
        stopShooting = true;
        shells.emit = false;
        target = null;

        ObjectPoolManager.DestroyPooled(gameObject);
    }

    void OnDrawGizmos()
    {

        Physics.SphereCast(thisTransform.position, lookradius, thisTransform.forward, out hit, 0.2f);
    }
}
