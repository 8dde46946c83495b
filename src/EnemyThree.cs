/*
 * EnemyOne variant with its own obstacle mask and shorter forward probe and cast distances.
 */
using UnityEngine;


public class EnemyThree : EnemyOne
{

	
	void Start () 
    {
        base.Start();
        Invoking();
		obstacleLayers = 2392064;
        lookForward = 0.8f;
        castDist = 1.6f;
        acastDist = 1.4f;
	}
}
