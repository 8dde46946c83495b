/*
 * Base behaviour for a pooled enemy. Awake caches components and stores the inspector stats as
 * defaults. Start resets per-spawn state so a pooled instance can be reused, and Damage lowers
 * health until Dead runs the death sequence and DestroyThis returns the objects to the pool.
 * Several fields are static and so are shared by every enemy: the player transform, the last
 * raycast hit, the speed values mspeed and rspeed, and the blocked flags written by
 * ObstacleAvoidance. The freeze event zeroes speeds through OnFreez and later restores them from
 * the base speeds captured in Awake or Init.
 */
using UnityEngine;

public class Enemy : GetDamage 
{
    protected Collider thisCollider;
    public int type = 1;

    public float moveSpeed;
    public float slowMoveSpeed;
    /// <summary>
    /// Base speeds restored after a freeze or a hit slowdown; Init refreshes them after a spawner
    /// has overwritten moveSpeed and slowMoveSpeed.
    /// </summary>
    private float _slowMoveSpeed, _movespeed;
    public float rotationSpeed = 4f;
    public int maxHealth;
    [HideInInspector]
    public int health;
    public int damage;
    public int score;

    public Transform body;
    public Transform raycastPoint;
    [HideInInspector]
    public Transform shadow;
    public SkinnedMeshRenderer srenderer;
    public RadarObject radarScript;
    protected Transform thisTransform;
    protected Animation animator;
    /// <summary>
    /// Static, so it is looked up once and then shared by every enemy instance.
    /// </summary>
    protected static Transform player;

    public GameObject loot;
    public int lootDropRate;
    public Material redMaterial;
    protected Transform target;
    protected Material mat;

    /// <summary>
    /// Shared by all enemies: ObstacleAvoidance sets rspeed to 2 and scales mspeed down, and a
    /// freeze zeroes mspeed.
    /// </summary>
    protected static float mspeed, rspeed;
    public Vector3 shadowScale = new Vector3(2, 2, 1);
    public float distanceToFollow;
    protected float poweddistanceToFollow;
    protected static bool obstackled, touched;
    public float hitDistance = 1.8f;

    [HideInInspector]
    public DieTowards towardsCorpse;
    [HideInInspector]
    public bool isImmortal, inited;
    protected bool isCaringTheBag;
    protected bool isFighting;
    protected bool isChangingPlace;
    protected bool isGoToStartPos;
    protected bool lookToTarget;
    
    protected MoneyBag moneyBag;
    protected Vector3 startPos;
    public bool onlyForwardCorpse;
    protected bool dontSlideShadow;
    protected SlideShadow shadowSlider;
    
    protected Vector3 targetDirection;
    protected Quaternion targetRotation;
    protected Color curentColor;

    protected Vector3 forward;
    protected float dieBackLength, dieForwardLength;
    protected int obstacleLayers = 1 << 18;
    protected static int lookForwardLayers = 1 << 12 | 1 << 13;
    public static string sec = "YOUR_SECRET_KEY";
    
    protected static RaycastHit hit;
    protected float castDist = 1.6f;
    protected float acastDist = 1.4f;

    #region defaultValues
    [HideInInspector]
    public int defaultHealth;
    [HideInInspector]
    public int defaultDamage;
    [HideInInspector]
    public float defaultSpeed;
    [HideInInspector]
    public float defaultSlowSpeed;
    protected float defRotSpeed;
    #endregion

    /// <summary>
    /// Scratch results of the most recent ObstacleAvoidance call, shared by all enemies and reset
    /// at the start of each call.
    /// </summary>
    protected static bool blockedAhead = false;
    protected static bool blockedLeft = false;
    protected static bool blockedRight = false;

    protected static bool blockedLeftSide = false;
    protected static bool blockedRightSide = false;
    
    protected static readonly Quaternion toaLeft = Quaternion.Euler(0, -90f, 0);
    protected static readonly Quaternion toaRight = Quaternion.Euler(0, 90f, 0);
    protected static readonly Quaternion toLeft = Quaternion.Euler(0, -45, 0);
    protected static readonly Quaternion toRight = Quaternion.Euler(0, 45, 0);

    protected static Vector3 dirL, dirR, adirL, adirR, stepRight, rdirL, rdirR, hrdirL, hrdirR;

    /// <summary>
    /// Runs once per instance, before any spawner overrides, so the default* fields keep the
    /// prefab's own stats for later scaling.
    /// </summary>
    protected void Awake()
    {
        rotationSpeed = 4f;
        defaultHealth = maxHealth;
        defaultDamage = damage;
        defaultSlowSpeed = slowMoveSpeed;
        defaultSpeed = moveSpeed;

        _slowMoveSpeed = slowMoveSpeed;
        _movespeed = moveSpeed;

        thisCollider = GetComponent<Collider>();
        thisTransform = transform;
        animator = GetComponent<Animation>();

        // Not every enemy has a dieBack clip, so its length is read only when the clip exists;
        // dieForward and walk are required.
        if (animator["dieBack"] != null)
            dieBackLength = animator["dieBack"].length;

        dieForwardLength = animator["dieForward"].length;
        mat = srenderer.sharedMaterial;

        // The first enemy to wake caches the player for all of them.
        if (player == null)
            player = PlayerController.instance.transform;

        // The walk clip plays at half the move speed, e.g. moveSpeed 4 gives animation speed 2.
        animator["walk"].speed = moveSpeed * .5f;
        // Stored squared, e.g. distanceToFollow 5 gives 25.
        poweddistanceToFollow = distanceToFollow * distanceToFollow;
    }

    public void Init()
    {
        _slowMoveSpeed = slowMoveSpeed;
        _movespeed = moveSpeed;
    }

    /// <summary>
    /// Freezing zeroes this enemy's speeds and the shared mspeed. Unfreezing restores the cached
    /// base speeds, but sets rotation speed to 2 rather than the 4 set in Awake.
    /// </summary>
    private void OnFreez(object isfreez)
    {
        if ((bool)isfreez)
        {
            moveSpeed = 0;
            mspeed = 0;
            slowMoveSpeed = 0;
            rotationSpeed = 0;
        }
        else
        {
            moveSpeed = _movespeed;
            rotationSpeed = 2;
            slowMoveSpeed = _slowMoveSpeed;
        }
    }

    /// <summary>
    /// Resets every per-spawn flag, the health, the target and the colour, so an instance reused
    /// from the pool starts clean; the spawner calls this again on reused instances.
    /// </summary>
    public virtual void Start()
    {
        moveSpeed = _movespeed;
        inited = true;
        if (lootDropRate > 0)
        {
            // A positive drop rate is kept only in Survival and otherwise becomes 5; Endless then
            // forces 10 even when the prefab rate was 0.
            lootDropRate = Game.gameMode == GameMode.Survival ? lootDropRate : 5;
        }

        if (Game.gameMode == GameMode.Endless)
        {
            lootDropRate = 10;
        }

        enabled = true;
        radarScript.enabled = true;
        forward = thisTransform.forward;
        gameObject.layer = 10;
        isImmortal = false;
        isFighting = false;
        lookToTarget = false;

        thisCollider.isTrigger = false;
        isCaringTheBag = false;
        moneyBag = null;
        startPos = thisTransform.position;
        health = maxHealth;
        target = player;
        curentColor = Color.white;

        animator.Play("walk");
        // Removing before adding keeps a restarted instance from registering OnFreez a second
        // time, and an already frozen game is applied at once.
        EventManager.RemoveListener("FreezGame", OnFreez);
        EventManager.AddListener("FreezGame", OnFreez);
        if(Game.gameFreezed)
            OnFreez(true);

        CreateShadow();
    }

    /// <summary>
    /// Returns any previous shadow to the pool and attaches a fresh one as a child lying flat just
    /// above the ground; its slider stays off until death.
    /// </summary>
    private void CreateShadow()
    {
        if (shadow)
        {
            ObjectPoolManager.DestroyPooled(shadow.gameObject);
        }

        shadow = ObjectPoolManager.CreatePooled(Game.instance.enemyShadowPrefab, true).transform;
        shadow.parent = thisTransform;
        shadow.localScale = shadowScale;
        shadow.localPosition = new Vector3(0, 0.02f, 0);
        shadow.eulerAngles = new Vector3(270, 0, 0);
        shadowSlider = shadow.GetComponent<SlideShadow>();
        shadowSlider.enabled = false;
    }

    /// <summary>
    /// Casts five rays from rayCastFromPos: straight ahead, 45 degrees to each side, and 90 degrees
    /// to each side from points offset 0.25 units sideways. Any hit sets rspeed to 2. A hit on one
    /// side steers 45 degrees toward the other side, with left taking priority; with nothing hit
    /// the given direction is returned unchanged.
    /// </summary>
    protected static Vector3 ObstacleAvoidance(Transform transform, Vector3 direction, Vector3 rayCastFromPos, int obstacleLayers, float castDist, float acastDist)
    {   
        blockedAhead = false;
        blockedLeft = false;
        blockedRight = false;

        blockedLeftSide = false;
        blockedRightSide = false;

        RaycastHit ahit, bhit, chit, dhit;

        Vector3 forward = transform.forward;

        // The ahead ray always uses a length of 1.6 rather than castDist.
        if (Physics.Raycast(rayCastFromPos, forward ,out hit ,1.6f, obstacleLayers)) 
        {
            blockedAhead = true;

            rspeed = 2f;

            float hitDistanceClampValue = Mathf.Clamp(hit.distance, 0, 2);
            // Slows in proportion to the gap, e.g. a hit at 1.0 halves mspeed; since the ray
            // reaches only 1.6, the factor stays between 0 and 0.8.
            mspeed = mspeed * (hitDistanceClampValue / 2);
        }
        
        dirL = toLeft * forward;
        dirR = toRight * forward;

        adirL = toaLeft * forward;
        adirR = toaRight * forward;

        stepRight = (transform.right * 0.25f);

        if (Physics.Raycast(rayCastFromPos, dirL, out ahit, castDist, obstacleLayers))
        {
            rspeed = 2f;
            blockedLeft = true;
        }

        if (Physics.Raycast(rayCastFromPos, dirR, out bhit, castDist, obstacleLayers))
        {
            rspeed = 2f;
            blockedRight = true;
        }

        if (Physics.Raycast(rayCastFromPos - stepRight, adirL, out chit, acastDist, obstacleLayers))
        {
            rspeed = 2f;
            blockedLeftSide = true;
        }

        if (Physics.Raycast(rayCastFromPos + stepRight, adirR, out dhit, acastDist, obstacleLayers))
        {
            rspeed = 2f;
            blockedRightSide = true;
        }

        // When blocked ahead, a blocked left side turns right by 45 degrees and a blocked right
        // side turns left. If neither rule applies, the result is built from the hit normal's z
        // component.
        if (blockedAhead) 
        {
            if (!blockedRight && (blockedLeft || blockedLeftSide))
                return Quaternion.Euler(0, 45, 0) * forward;
            else if (!blockedRightSide && (blockedLeft || blockedLeftSide))
                return Quaternion.Euler(0, 45, 0) * forward;

            if (!blockedLeft && (blockedRight || blockedRightSide))
                return Quaternion.Euler(0, -45, 0) * forward;
            else if (!blockedLeftSide && (blockedRight || blockedRightSide))
                return Quaternion.Euler(0, -45, 0) * forward;

            return new Vector3(0, 0, hit.normal.z + 0.001f);
        }

        if (blockedLeft)
            return Quaternion.Euler(0, 45, 0) * forward;
        else if (blockedLeftSide)
            return Quaternion.Euler(0, 45, 0) * forward;

        else if (blockedRight)
            return Quaternion.Euler(0, -45, 0) * forward;
        else if (blockedRightSide)
            return Quaternion.Euler(0, -45, 0) * forward;

        return direction;
    }

    private void OnParticleCollision(GameObject other)
    {
        Damage(new BulletParams
        {
            damage = Flamethrower.flameDamage,
            from = -other.transform.forward
        });
    }

    /// <summary>
    /// The red flash and slowdown to 75% of base speed apply even to an immortal enemy; the two
    /// Invokes undo them after 0.1 and 0.25 seconds.
    /// </summary>
    public override void Damage(BulletParams param)
    {
        srenderer.material = redMaterial;
        moveSpeed = _movespeed * 0.75f;
        Invoke("ResetColor", 0.1f);
        Invoke("ResetSpeed", 0.25f);
        if (isImmortal)
            return;

        health -= param.damage;
        Game.instance.showHpEffect(-param.damage, gameObject.transform.position, gameObject.transform.rotation, gameObject);
        if (health <= 0)
        {
            // The corpse falls Forward when the hit direction is more than 90 degrees from the
            // facing, e.g. a direction exactly opposite the forward vector (180 degrees);
            // otherwise it falls Backward.
            towardsCorpse = Vector3.Angle(thisTransform.forward, param.from) > 90 ? DieTowards.Forward : DieTowards.Backward;
            
            Dead();
        }else
        {
            switch (type)
            {
                case 1:
                    MusicPlay.getInstance().setAudioSourceVol("EnemyHurt", 0, 1f);
                    break;
                case 2:
                    MusicPlay.getInstance().setAudioSourceVol("EnemyHurt", 0, 1f);
                    break;
                case 3:
                    MusicPlay.getInstance().setAudioSourceVol("GiantEnemyHurt", 0, 1f);
                    break;
                case 4:
                    MusicPlay.getInstance().setAudioSourceVol("DogAngry", 0, 1f);
                    break;
                default:
                    break;
            }
            
        }
    }

    protected void ResetColor()
    {
        srenderer.material = mat;
    }

    /// <summary>
    /// An enemy carrying a bag returns to its slow speed instead of its full base speed.
    /// </summary>
    protected void ResetSpeed()
    {
        moveSpeed = isCaringTheBag ? slowMoveSpeed : _movespeed;
    }

    protected virtual void PlayDieSound()
    {
        switch (type)
        {
            case 1:
                MusicPlay.getInstance().setAudioSourceVol("EnemyDead", 0, 1f);
                break;
            case 2:
                MusicPlay.getInstance().setAudioSourceVol("EnemyDead", 0, 1f);
                break;
            case 3:
                MusicPlay.getInstance().setAudioSourceVol("GiantEnemyDead", 0, 1f);
                break;
            case 4:
                MusicPlay.getInstance().setAudioSourceVol("DogDead", 0, 1f);
                break;
            default:
                break;
        }
    }

    protected virtual void MakeLoot()
    {
        // Random.Range with ints yields 0 to 99, so lootDropRate works as a percentage, e.g. 10
        // gives a 10% chance. The loot keeps its prefab height and lies rotated 270 degrees on x.
        if (Random.Range(0, 100) < lootDropRate)
        {
            ObjectPoolManager.CreatePooled(loot,
                                   new Vector3(thisTransform.position.x,
                                   loot.transform.position.y,
                                   thisTransform.position.z),
                                 Quaternion.Euler(270, 0, 0));
        }
    }

    /// <summary>
    /// The enabled check makes this run once per life: the first call disables the component, and
    /// the layer moves to 2 so later casts stop treating it as a live enemy.
    /// </summary>
    protected virtual void Dead()
    {
        if (!enabled)
            return;

        enabled = false;
        isImmortal = true;
        gameObject.layer = 2;

        switch (type)
        {
            case 1:
                break;
            case 3:
                RewardsController.killedBoses++;
                break;
            case 2:
                RewardsController.killedSnipers++;
                break;
            case 4:
                RewardsController.killedDogs++;
                break;
            default:
                break;
        }

        EventManager.Invoke("EnemyKilled", type);
        EventManager.Invoke("EarnedScore", score);
        EventManager.RemoveListener("FreezGame", OnFreez);
        Game.instance.AddScores(score);
        EnemiesManager.instance.DelEnemy(type);
        // Cancels pending ResetSpeed and similar calls, then re-queues ResetColor so the red hit
        // flash still clears.
        CancelInvoke();
        Invoke("ResetColor", 0.1f);
        StopAllCoroutines();

        MakeLoot();

        // The bag drops at its own position flattened to y 0, unless that spot overlaps the
        // checked layer within 0.4 units, in which case it drops at the enemy's position.
        if (isCaringTheBag)
        {
            Vector3 newPos = moneyBag.bag.position;
            newPos = new Vector3(newPos.x, 0, newPos.z);

            if (Physics.CheckSphere(newPos , 0.4f, 1<<22))
            {
                newPos = thisTransform.position;
            }

            moneyBag.Drop(newPos, new Quaternion(0, thisTransform.rotation.y, 0, 0)); 
            moneyBag = null;
        }

        thisCollider.isTrigger = true;
        // Enemies marked onlyForwardCorpse ignore the direction computed in Damage.
        towardsCorpse = onlyForwardCorpse ? DieTowards.Forward : towardsCorpse;

        if (!dontSlideShadow)
        {
            string animName = "dieBack";
            switch (towardsCorpse)// 0 - forward, 1 - backward
            {
                // A type 4 enemy dying backward still plays dieForward with a forward-sliding
                // shadow. Other types play dieBack with the shadow speed made negative.
                case DieTowards.Backward:
                    if (type == 4)
                    {
                        animName = "dieForward";
                        shadowSlider.speed = Mathf.Abs(shadowSlider.speed);
                    }
                    else
                    {
                        animName = "dieBack";
                        shadowSlider.speed = -Mathf.Abs(shadowSlider.speed);
                    }
                    break;
                case DieTowards.Forward:
                    animName = "dieForward";
                    shadowSlider.speed = Mathf.Abs(shadowSlider.speed);
                    break;
            }

            animator.Play(animName);
            shadowSlider.StartSlide();
        }
        else
        {
            // Enemies that do not slide their shadow always fall forward and slide the shadow
            // sideways instead.
            animator.Play("dieForward");
            shadowSlider.speed = Mathf.Abs(shadowSlider.speed);
            shadowSlider.StartSlideSideways();
        }

        PlayDieSound();
        HideRadarIcon();
        // The two-second delay gives the death animation and shadow slide time to play before
        // pooling.
        Invoke("DestroyThis", 2f);
    }

    protected virtual void DestroyThis()
    {
        StopAllCoroutines();
        CancelInvoke();

        // A target named "_" is a pooled helper object that goes back to the pool together with
        // this enemy.
        if (target.name == "_")
        {
            ObjectPoolManager.DestroyPooled(target.gameObject);
        }

        ObjectPoolManager.DestroyPooled(gameObject);
        ObjectPoolManager.DestroyPooled(shadow.gameObject);
        shadow = null;

        // Dead leaves enabled false, so this bag cleanup is reached only on paths that skip Dead,
        // such as SetImmMortal.
        if (enabled == true && isCaringTheBag && moneyBag != null)
        {
            isCaringTheBag = false;
            Destroy(moneyBag.gameObject);
        }
    }

    /// <summary>
    /// Removes the enemy from the manager count and pools it after two seconds, without score, loot
    /// or death animation.
    /// </summary>
    public void SetImmMortal()
    {
        HideRadarIcon();
        isImmortal = true;
        EnemiesManager.instance.DelEnemy(type);
        Invoke("DestroyThis", 2f);
    }

    /// <summary>
    /// Calls the radar's OnBecameVisible before disabling the component.
    /// </summary>
    private void HideRadarIcon()
    {
        radarScript.OnBecameVisible();
        radarScript.enabled = false;
    }

    public enum DieTowards
    {
        Forward = 0,
        Backward = 1
    }
}
