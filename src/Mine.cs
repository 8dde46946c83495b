/*
 * Placed mine. Shoot moves it to the player's x and z while keeping its own height. Once started,
 * it blinks its red light every beepTime seconds and checks every 0.4 seconds for a collider
 * within checkRadius. It explodes through MassiveWeapon on the first one found. OnDisable cancels
 * both repeating calls.
 */
using UnityEngine;

public class Mine : MassiveWeapon
{

    public GameObject redlight;

    public float beepTime;

    public float checkRadius;

    private bool lightOnOff = false;

    public override void Shoot(Vector3 fromPosition, Vector3 direction)
    {
        transform.position = new Vector3(fromPosition.x, transform.position.y, fromPosition.z);
    }
    void Start()
    {
        enabled = true;
        InvokeRepeating("SwitchLight", beepTime, beepTime);
        InvokeRepeating("CheckAround", 0.4f, 0.4f);
    }

    private void SwitchLight()
    {
        lightOnOff = !lightOnOff;

        redlight.active = lightOnOff;
    }

    void OnDisable()
    {
        CancelInvoke();
    }

    private void CheckAround()
    {
		if (Physics.CheckSphere(thisTransform.position, checkRadius, 1024))
        {
            OnTriggerEnter();
        }
    }
}
