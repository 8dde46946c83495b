/*
 * Zombie with EnemyThree's obstacle mask and its shorter probe and cast distances.
 */
using UnityEngine;

public class Zombie4 : Zombie
{

    void Start()
    {
        base.Start();
        Invoking();
        obstacleLayers = 2392064;
        lookForward = 0.8f;
        castDist = 1.6f;
        acastDist = 1.4f;
    }
}
