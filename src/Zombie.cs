/*
 * EnemyOne variant that can be drawn to a crystal. OnCrystal fixes the target to the sender and
 * suspends the target search. OnCrystalEnd resumes the search only if the ending crystal is still
 * the target. The death sound and fight effects do nothing.
 */
using UnityEngine;

public class Zombie : EnemyOne
{
    private bool oncrystal;
    void Start()
    {
        base.Start();
    }
    protected override void LookForTarget()
    {
        if (oncrystal)
        {
            return;
        }
        base.LookForTarget();
    }
    private void OnCrystal(object sender)
    {
        oncrystal = true;
        target = (Transform)sender;
    }
    private void OnCrystalEnd( object sender )
    {
        if (target.Equals(sender))
        {
            oncrystal = false;
            LookForTarget();
        }
    }
    protected override void PlayDieSound()
    {
    }

    protected override void PlayFightFX()
    {
    }
    static void PlayRandomSound(AudioClip[] clips)
    {
    }


}
