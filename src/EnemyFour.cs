/*
 * Variant of the basic enemy that always targets the player and slides its shadow sideways on
 * death.
 */
using UnityEngine;

public class EnemyFour : EnemyOne 
{
    public override void Start()
    {
        base.Start();
        target = player;
        cansteel = true;
        obstacleLayers = 2401280;
        dontSlideShadow = true;
        targetDirection = Vector3.right;
    }
}
