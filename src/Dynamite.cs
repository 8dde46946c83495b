/*
 * Dynamite counts down from detonateTimer once per second on its text mesh. When the count reaches
 * zero, it shakes the camera and explodes through the inherited MassiveWeapon blast, which also
 * cancels the countdown and returns the object to the pool.
 */
using UnityEngine;

public class Dynamite : MassiveWeapon
{

    public TextMesh time;
    private int curentTime;

    public int detonateTimer = 5;

    // Use this for initialization
    void Start()
    {
        enabled = true;

        curentTime = detonateTimer;
        time.text = curentTime.ToString();

        InvokeRepeating("Count", 1f, 1f);

        MusicPlay.getInstance().setAudioSourceVol("BlastingFuse", 0, 1);
    }

    private void Count()
    {
        curentTime--;
        if (curentTime == 0)
        {
            Detonate();

			MusicPlay.getInstance().setAudioSourceVol("Explosion", 0, 1);

        }

        time.text = curentTime.ToString();
    }

    void Detonate()
    {
        CameraControll.shakeInt = 0.1f;
        OnTriggerEnter();
    }
}
