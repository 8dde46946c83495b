/*
 * Thrown grenade. Shoot places the pooled object at the throw point, clears any leftover velocity
 * and applies one impulse of throwPower along the direction. Its OnTriggerEnter detaches the
 * trail, plays a sound and explodes through MassiveWeapon.
 */
using UnityEngine;

public class Grenade : MassiveWeapon
{
    public float throwPower;

    public Transform trail;

    private float step;
    private float posy;

    // Use this for initialization
    void Start()
    {
    }

    public void OnTriggerEnter()
    {
        trail.parent = null;

		MusicPlay.getInstance().setAudioSourceVol("Boom1", 0, 1);

        base.OnTriggerEnter();
    }

    public override void Shoot(Vector3 fromPosition, Vector3 direction)
    {
        thisTransform.position = fromPosition;
        thisTransform.forward = direction;

        Rigidbody rigi = GetComponent<Rigidbody>();
        rigi.velocity = Vector3.zero;

        rigi.AddForce(thisTransform.forward * throwPower, ForceMode.Impulse);
    }
}
