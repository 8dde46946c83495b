/*
 * Melee enemy that moves toward a target chosen every 0.2 seconds and probes ahead every 0.08
 * seconds. Depending on game mode the target is the player, the nearest free money bag or the
 * planted C4. Meeting a layer-12 object starts an attack that sends Damage midway through the
 * animation. Meeting a bag makes the enemy carry it toward a pooled marker far from the base.
 * cansteel is true only in Robbery, where the enemy targets the player and treats bags as
 * obstacles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class EnemyOne : Enemy
{
    public Transform hand;
    public float lookForward = 1.0f;
    protected bool cansteel;
    private static Vector3 c4position;
    private float rotSpeed;
    private static float sqrDistanceToPlayer;
    private static float sqrDistanceToBag;
    private WaitForSeconds pause;

    void Awake()
    {
        base.Awake();
        cansteel = true;
    }
	
	public override void Start () 
    {
        base.Start();
        // This direct call runs while cansteel still holds Awake's true, so it picks the player;
        // the repeating invokes choose later targets.
        LookForTarget();
            Invoking();
		obstacleLayers = 2393088;
        cansteel = Game.gameMode == GameMode.Robbery;
        if (cansteel)
        {
            obstacleLayers |= ( 1 << 13 );
        }
		targetDirection = Vector3.right;
        if (Game.gameMode == GameMode.Attack)
        {
            // The C4 position is cached in a static field shared by every instance.
            c4position = C4.instance.c4point.transform.position;
        }
	}
    void Update()
    {
        if (lookToTarget)
        {
            thisTransform.LookAt(target);
        }
        if (isFighting) {return;}
        forward = thisTransform.forward;
        targetDirection = target.position - thisTransform.position;
        mspeed = moveSpeed;
        rspeed = rotationSpeed;
        // The obstacle probe starts lookForward units ahead of the raycast point.
        targetDirection = ObstacleAvoidance(thisTransform, targetDirection, raycastPoint.position + (forward*lookForward) , obstacleLayers, castDist, acastDist);
        targetDirection.y = 0;
        thisTransform.rotation = Quaternion.Lerp (thisTransform.rotation, Quaternion.LookRotation(targetDirection), rspeed * Time.deltaTime);
        // Movement follows the current facing rather than targetDirection, so the enemy curves
        // along the lerped rotation.
        thisTransform.position += forward * mspeed * Time.deltaTime;
    }
	
	protected virtual void LookForTarget()
	{
		if (cansteel || moveSpeed == 0)
		{
			target = player;
			return;
		}
		var pos = thisTransform.position;
		if (Game.gameMode == GameMode.Robbery || Game.gameMode == GameMode.Defend)
		{
			moneyBag = Base.instance.GetNearestBag(thisTransform.position);
            // With the player dead and no free bag, the enemy walks back to its start position
            // through a pooled marker named "_". The name check stops a new marker being spawned
            // on every 0.2-second call.
            if (Game.instance.playerIsDead && moneyBag == null)
            {
                if (target != null && target.name == "_")
                    return;
                target = ObjectPoolManager.CreatePooled(Game.instance.justObjectPrefab, startPos, Quaternion.identity).transform;
                target.name = "_";
                isCaringTheBag = true;
                return;
            }
			// A bag that already has a parent is being carried, so the enemy goes for the player
			// instead.
			if ( moneyBag == null || moneyBag.bag.parent)
			{
				target = player;
				return;
			}
            // A dead or missing player counts as squared distance 200, so any bag closer than
            // about 14 units wins. For example, a bag 10 units away gives 100 < 200.
            sqrDistanceToPlayer = player != null && !Game.instance.playerIsDead ? (pos - player.position).sqrMagnitude : 200f;
            sqrDistanceToBag = (pos - moneyBag.bag.position).sqrMagnitude;
			if (sqrDistanceToBag < sqrDistanceToPlayer)
			{
				target = moneyBag.bag;
				return;
			}
			target = player;
			return;
		}
		
		if ( Game.gameMode == GameMode.Attack && Game.c4planted )
		{
            
            sqrDistanceToPlayer = player != null && !Game.instance.playerIsDead ? (pos - player.position).sqrMagnitude : 200f;
			var sqrDistanceToC4 = (pos - c4position).sqrMagnitude;
			if (sqrDistanceToC4 < sqrDistanceToPlayer)
			{
				target = C4.instance.transform;
				return;
			}
		}
        target = player;


    }

    protected void LookForward()
    {
        if (!isCaringTheBag && !isFighting)
        {
            // Sphere cast of radius 0.8 along the facing. Layer 12 starts an attack, and layer 13
            // holds a MoneyBag that is taken unless the mode is Robbery.
            if (Physics.SphereCast(raycastPoint.position, .8f, forward, out hit, lookForward, lookForwardLayers))
            {
                switch (hit.transform.gameObject.layer)
                {
                    case 12:
                        StartCoroutine(HitTarget());
                        break;
                    case 13:
                        if (!cansteel)
                        GotMoney(hit.transform.GetComponent<MoneyBag>());
                        break;
                }
            }

            if (!cansteel)
            {
                // This local direction points at the base center. A layer-22 hit within 0.75 +
                // lookForward units, while the enemy is not chasing the player, makes it grab the
                // nearest free bag.
                Vector3 forward = (Base.instance.center - raycastPoint.position);
                forward.Normalize();
                if (Physics.Raycast(raycastPoint.position, forward, out hit, 0.75f + lookForward, 1 << 22))
                {
                    if (target != player)
                    {
                        var bag = Base.instance.GetNearestBag(thisTransform.position);
                        GotMoney(bag);
                    }
                }
            }
        }
    }
    protected virtual void PlayFightFX()
    {

    }
    IEnumerator HitTarget()
    {
        switch (type)
        {
            case 1:
                MusicPlay.getInstance().setAudioSourceVol("EnemyKnife", 0, 1);
                break;
            case 2:
                MusicPlay.getInstance().setAudioSourceVol("TinyShot2", 0, 1);
                break;
            case 3:
                MusicPlay.getInstance().setAudioSourceVol("GiantEnemyAtk", 0, 1);
                break;
            case 4:
                MusicPlay.getInstance().setAudioSourceVol("DogAtk", 0, 1);
                break;
            default:
                break;
        }
        isFighting = true;
        obstackled = false;
        // CancelInvoke stops both repeating probes during the attack, and Invoking restarts them
        // at the end.
        CancelInvoke();
        
        animator.Play("attack");
        lookToTarget = true;
        // The wait is half the attack clip and is used twice: damage lands at the midpoint and
        // walking resumes at the end.
        pause = new WaitForSeconds(animator["attack"].length * 0.5f);
        ResetColor();
        yield return pause;
        lookToTarget = false;
        yield return null;
        PlayFightFX();
        // Only a layer-12 hit on this ray receives Damage. Receivers without that method are
        // ignored.
        if (Physics.Raycast(raycastPoint.position, thisTransform.forward, out hit , hitDistance))
        {
            if (hit.transform.gameObject.layer == 12)
                hit.transform.SendMessage("Damage", damage, SendMessageOptions.DontRequireReceiver);
        }


        
        yield return pause;
        animator.Play("walk");
        isFighting = false;
        LookForward();
        Invoking();
        
    }
    protected void GotMoney(MoneyBag moneyBag)
    {
        animator["bag"].speed = 0.85f;
        animator.CrossFade("bag");
        
        this.moneyBag = moneyBag;
        // A bag taken from the base lowers the HUD count through SetBagIsStolen.
        if (moneyBag.isInBase)
        {
            Base.instance.SetBagIsStolen();
        }
        moneyBag.PickUp(moneyBag.bag, hand);
        moneyBag.bag.parent = hand;
        moneyBag.isBusy = true;
        moveSpeed = slowMoveSpeed;
        isCaringTheBag = true;
        target = ObjectPoolManager.CreatePooled(Game.instance.justObjectPrefab, Vector3.zero, Quaternion.identity).transform;
        target.name = "_";
        // The marker sits 100 units from the world origin on the side away from the base. For
        // example, if the base lies toward +x from the enemy, the marker is placed at (-100,0,0).
        Vector3 delta = Base.instance.transform.position - thisTransform.position;
        target.position = delta.normalized * -100;
        isGoToStartPos = true;
        obstackled = false;
        ResetColor();
        CancelInvoke();
    }
    void OnTriggerEnter(Collider trigger)
    {
        int layer = trigger.gameObject.layer;
        // Touching layer 25 powers off the C4 for every enemy type except 4.
        if (layer == 25 && type != 4)
        {
            C4.instance.PowerOff();
        }
        if (layer == 13 && !cansteel && !isCaringTheBag)
            GotMoney(trigger.transform.GetComponent<MoneyBag>());            
    }
    protected void Invoking()
    {
        // Both repeating calls start immediately.
        InvokeRepeating("LookForTarget", 0f, 0.2f);
        InvokeRepeating("LookForward", 0f, 0.08f);
    }

    void AvoidBags()
    {
        obstacleLayers = 2393088;
        if (cansteel)
        {
            obstacleLayers |= ( 1 << 13 );
        }
    }
}
