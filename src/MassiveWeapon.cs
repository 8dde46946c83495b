/*
 * Area-damage base for extra weapons. OnTriggerEnter spawns the explosion effect at ground height
 * and sends Damage, with a fresh BulletParams, to every collider within damageRadius in the layer
 * mask. It then cancels any repeating invokes and returns the object to the pool.
 */
using UnityEngine;

public class MassiveWeapon : ExtraWeapon
{
    public float damageRadius;
    public GameObject explosionPrefab;

    public void OnTriggerEnter()
    {
        if (explosionPrefab)
        {
            Vector3 pos = new Vector3(transform.position.x, 0.05f, transform.position.z);
            Instantiate(explosionPrefab, pos, Quaternion.identity);
        }

        DamageAround();
        CancelInvoke();
        ObjectPoolManager.DestroyPooled(gameObject);
    }

    private void DamageAround()
    {
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, damageRadius, 1024);
        foreach (Collider col in hitColliders)
        {
            BulletParams param = new BulletParams();
            param.damage = this.damage;
            param.from = transform.position;

            col.transform.SendMessage("Damage", param, SendMessageOptions.DontRequireReceiver);
            Debug.Log("DamageAround + name " + weaponID);
            // The sound plays once for each collider hit: several times for several targets, and
            // not at all when nothing is in range.
            if (weaponID == "Sentrygun")
            {
				MusicPlay.getInstance().setAudioSourceVol("ManyShots", 0, 1);
            }
            else if (weaponID == "Mines")
            {
				MusicPlay.getInstance().setAudioSourceVol("Boom2", 0, 1);
            }
        }
    }

}
