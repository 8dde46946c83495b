/*
 * Ranged enemy that keeps its distance from the player. When the player is within
 * distanceToFollow, it either moves to a point from MovePoints or stops to shoot. ChangePlace runs
 * on a repeating invoke and switches the target between the player and move points. HitTarget
 * plays the attack, fires a pooled Bullet halfway through and then picks a new place.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyTwo : Enemy
{
    public float changePlaceInterval = 2f;
    public float shootInterval = 2f;
    public GameObject bullet;
    public Transform shootingPoint;

    private bool _runAway;
    private float _distanceToFollow;
    private float _distanceToPlayer;
    private float _rndDirection = 1;
    private Vector3 thisPos;
    private static WaitForSeconds _pause;
    private static WaitForSeconds _shootpause;
    private static float _l;
    private Transform lastPoint;



    void Awake()
    {
        base.Awake();
        // These waits are static, so the last enemy to wake sets them for all instances.
        _shootpause = new WaitForSeconds(GetComponent<Animation>()["attack"].length * 0.5f);
        _pause = new WaitForSeconds(shootInterval);
        // The distance is stored squared so it can be compared with sqrMagnitude. For example,
        // distanceToFollow 5 becomes 25.
        _distanceToFollow = distanceToFollow * distanceToFollow;
    }
    void Start()
    {
        base.Start();
        Invoking();
        obstacleLayers =  2401280;
        forward = thisTransform.forward;
        rspeed = rotationSpeed;
        targetDirection = Vector3.right;
        lastPoint = player;
    }

    void Update()
    {
        forward = thisTransform.forward;
        if (lookToTarget)
        {
            targetDirection = target.position - thisPos;
            targetDirection.y = 0;
            thisTransform.rotation = Quaternion.Lerp(thisTransform.rotation, Quaternion.LookRotation(targetDirection), 500f * Time.deltaTime);
        }
        if (isFighting) { return; }

        thisTransform.position += forward * moveSpeed * Time.deltaTime;
        thisPos = thisTransform.position;
        _distanceToPlayer = (player.position - thisPos).sqrMagnitude;
        if ( !isChangingPlace && _distanceToFollow > _distanceToPlayer)
        {
            StartCoroutine(HitTarget());
        }


        if (!isFighting)
        {
            targetDirection = target.position - thisPos;
            mspeed = moveSpeed;
            targetDirection = ObstacleAvoidance(thisTransform, targetDirection, raycastPoint.position, obstacleLayers, castDist, acastDist);
            targetDirection.y = 0;
            thisTransform.rotation = Quaternion.Lerp(thisTransform.rotation, Quaternion.LookRotation(targetDirection), rotationSpeed * Time.deltaTime);
        }
        else
        {
            thisTransform.rotation = Quaternion.Lerp(thisTransform.rotation, Quaternion.LookRotation(targetDirection), rotationSpeed * Time.deltaTime);
            targetDirection = target.position - thisPos;
        }
    }
    void ChangePlace()
    {
        if ( !isFighting && _distanceToFollow > _distanceToPlayer)
        {
            obstackled = false;
            target = MovePoints.GetNearestPoint(thisPos, lastPoint);
            lastPoint = target;
            isChangingPlace = true;
        }
        else
        {
            target = player;
            isChangingPlace = false;
        }

    }
    IEnumerator HitTarget()
    {
        // There is one unit of squared margin, so a player deep inside the range makes the enemy
        // relocate instead of shooting. For example, with a range of 25, a player at 20 causes a
        // relocation, while a player at 24.5 is shot.
        if ( _distanceToFollow - 1f > _distanceToPlayer)
        {
            ChangePlace();
            yield break;
        }
        // isImmortal blocks attacks until a layer-17 trigger clears it.
        if (isImmortal) { yield break; }
        isFighting = true;
        lookToTarget = true;


        animator.Play("attack");
        rspeed = 500f;
        yield return _shootpause;
        
        Shoot();
        lookToTarget = false;
        yield return _shootpause;
        animator.Play("walk");
        rspeed = 2f;
        isFighting = false;
        ChangePlace();
    }

    
    void Shoot()
    {
        // The bullet faces the current forward, which the lookToTarget turn in Update has aimed at
        // the target.
        GameObject shoot = ObjectPoolManager.CreatePooled(bullet, shootingPoint.position, Quaternion.LookRotation(forward));
        shoot.GetComponent<Bullet>().Init();
        MusicPlay.getInstance().setAudioSourceVol("OneBigShoot", 0, 1);
    }

    #region OUTER
    protected void OnTriggerEnter(Collider trigger)
    {
        if (trigger.gameObject.layer == 17)
        {
            isImmortal = false;
        }
    }
    #endregion
    

    void Invoking()
    {
        // The first ChangePlace runs after one second, then every changePlaceInterval seconds.
        InvokeRepeating("ChangePlace", 1f, changePlaceInterval);
    }
}
