/*
 * Rocket bullet. On a hit it raises the BulletHit event, spawns the explosion effect at ground
 * height, sends Damage to every collider within damageRadius and plays the blast sound. Stop
 * disables the rocket and moves it 200 units along its local up axis instead of destroying it.
 */
using UnityEngine;

public class Rocket : SimpleBullet
{
    public float damageRadius;
    public GameObject explosionPrefab;

    protected override void HitTarget()
    {
        EventManager.Invoke("BulletHit");

        Explode();
        DamageAround();

		MusicPlay.getInstance().setAudioSourceVol("Rocket1Boom2", 0, 1);
    }

    private void Explode()
    {
        if (explosionPrefab)
        {
            Vector3 pos = new Vector3(transform.position.x, 0.05f, transform.position.z);
            Instantiate(explosionPrefab, pos, Quaternion.identity);
        }
    }

    private void DamageAround()
    {
		// Because HitTarget is overridden, the object hit directly takes damage only if it lies
		// within this radius and layer mask.
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, damageRadius, 1024);

        foreach (Collider col in hitColliders)
        {
            BulletParams param = new BulletParams();
            param.damage = this.damage;
            param.from = transform.position;

            col.transform.SendMessage("Damage", param, SendMessageOptions.DontRequireReceiver);

        }
    }

    public override void Stop()
    {
        enabled = false;

        thisTransform.Translate(new Vector3(0, 200, 0));
    }
}
