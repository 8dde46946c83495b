/*
 * Drives the player avatar as a singleton. Start finds the joysticks, scales health and speed with
 * GameCalculator, builds layered animation clips, and applies a saved suit texture. Each Update
 * moves the player by the left stick, turns by the right stick with a spherecast target lock, and
 * then updates the animations. Trigger contacts pick up money bags, plant the C4 when
 * PlayerBonusController.hasC4 is set, and hand bags in at the base. Damage lowers health, drops
 * any carried bag and calls Dead at zero or below. The static isImmortal and isSpeedBoost flags
 * are set by PlayerBonusController.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {

	public static PlayerController instance;

	public Transform shadow;
	public Transform hand;
	public Transform shootBone;
	public Transform bagBone;
	public Transform foot1;
	public Transform foot2;
	public Transform shoot3;
	public Transform c4model;
	public Transform crossfire;
	public float moveSpeed = 8.0f;
	public float slowMoveSpeed = 8.0f;
	public float rotateSpeed = 22.0f;
	public float boostedSpeed = 8.0f;
	int health;
	public int maxHealth = 100;
	static public bool isImmortal;
	static public bool isSpeedBoost;
	static int c4counter = 0;
	public SkinnedMeshRenderer render;
	readonly Color defColor = Color.white;
	readonly Color damageColor = new Color(0.53f, 0, 0, 255);
	float lastRjoyTouchTime;
	Transform thisTransform;
	Vector3 moveDirection;
	RaycastHit hit;

	Joystick ljoystick;
	Joystick rjoystick;

	public float bagDropDistace;

	MoneyBag moneyBag;
	Animation animator;

	bool inBase = false;
	bool isCarryingBag;
	float curentSpeed;

	AnimationState walk;
	AnimationState Idle;
	AnimationState shoot;
	AnimationState bag;
	AnimationState foots;
	AnimationState shootonrun;

	enum State{
		walk,
		Idle,
		shoot,
		bag,
	}
	public Renderer reticle;
	float speedStat;
	State state;
	bool isShooting;
	State curentState;

	Game game;
	Base _base;
	Material mat;



	// Use this for initialization
	void Awake () {
		// Set in Awake so that other scripts' Start methods, such as the one in
		// PlayerBonusController, can read the instance.
		instance = this;
		Debug.Log("Awaked");
	}

	void Start () {
		thisTransform = transform;
		EventManager.AddListener("FreezGame", Freez);
		EventManager.AddListener("Quit", OnQuit);

		ljoystick = GameObject.Find("LeftStick").GetComponent<Joystick>();
		rjoystick = GameObject.Find("RightStick").GetComponent<Joystick>();

		c4counter = 0;

		GetComponent<Animation>().Play("Shoot");

		Debug.Log("player inited");
		game = Game.instance;
		_base = Base.instance;
		// Maximum health is scaled by GameCalculator first, so the player starts at the scaled
		// full value.
		maxHealth = GameCalculator.PlayerHealth(maxHealth);
		health = maxHealth;
		HUDController.instance.SetHpNumber(health, maxHealth);
		useGUILayout = false;
		animator = GetComponent<Animation>();
		mat = render.material;

		isSpeedBoost = false;
		isImmortal = false;
		Idle = animator["Idle"];
		walk = animator["Walk"];
		shoot = animator["Shoot"];
		if(c4model) c4model.gameObject.active = false;

		// speedStat ends up holding only the bonus GameCalculator adds; for example, 8 scaled to
		// 9.5 gives 1.5, which Update adds to the slow and boosted speeds too.
		speedStat = moveSpeed;

		moveSpeed = GameCalculator.PlayerSpeed(moveSpeed);
		speedStat = moveSpeed - speedStat;
		// A copy of WalkWithBag on layer 2, limited to the bagBone hierarchy, lets the carrying
		// pose override the upper body while the walk plays underneath.
		GetComponent<Animation>().AddClip(GetComponent<Animation>()["WalkWithBag"].clip, "carebag");
		animator["carebag"].layer = 2;
		GetComponent<Animation>()["carebag"].AddMixingTransform(bagBone);
		bag = animator["carebag"];

		
		// A copy of Walk on layer 0, limited to the two foot bones.
		GetComponent<Animation>().AddClip(GetComponent<Animation>()["Walk"].clip, "foots");
		animator["foots"].layer = 0;
		GetComponent<Animation>()["foots"].AddMixingTransform(foot1);
		GetComponent<Animation>()["foots"].AddMixingTransform(foot2);
		foots = animator["foots"];

		string suit = EncryptedPlayerPrefs.GetString("Suit");
		// An empty saved value means no suit was chosen, so the default texture stays.
		if(suit != string.Empty){
			Texture tex = Resources.Load("Suits/"+suit, typeof(Texture)) as Texture;
			mat.mainTexture = tex;
		}

	}

	void Update () {
		// Once the level is done, the player only idles and input is ignored.
		if(Game.instance.levelIsDone){animator.CrossFade("Idle"); return;}
		// Both stick vectors are normalised, so any tilt gives full speed and the stick only
		// chooses the direction.
		moveDirection = new Vector3(ljoystick.position.x, 0, ljoystick.position.y);
		moveDirection.Normalize();

		Vector3 lookDirection = new Vector3(rjoystick.position.x, 0, rjoystick.position.y);
		lookDirection.Normalize();

		// The player first turns to the stick direction, because LookFortarget casts along the new
		// forward; a hit then snaps the view to the target's x and z at height 0.
		if(lookDirection != Vector3.zero){
			lastRjoyTouchTime = Time.realtimeSinceStartup;
			thisTransform.rotation = Quaternion.LookRotation(lookDirection);
			Transform target = LookFortarget();
			if(target != null){
				lookDirection = new Vector3(target.position.x, 0, target.position.z);
				thisTransform.LookAt(lookDirection);
			}
		}

		

		if(moveDirection != Vector3.zero){
			// With a bag and no boost, the speed is slow + bonus; any boost gives boosted + bonus,
			// even with a bag; otherwise moveSpeed already includes the bonus. For example, slow 5
			// with a 1.5 bonus gives 6.5.
			curentSpeed = isCarryingBag && !isSpeedBoost? slowMoveSpeed + speedStat : isSpeedBoost ? boostedSpeed + speedStat : moveSpeed;
			
			moveDirection *= curentSpeed;
			thisTransform.position +=  moveDirection * Time.deltaTime;
		}
		
		AnimationController();
	}

	Transform LookFortarget(){
		RaycastHit hit;
		int mask = 1 << 10;
		// Sphere of radius 1.5 cast up to 8 units on layer 10 only.
		if(Physics.SphereCast(crossfire.position, 1.5f, transform.forward, out hit, 8f, mask)){
			return hit.transform;
		}
		return null;
	}
	
	void AnimationController(){
		// curentSpeed is only updated while moving, so the last moving speed stays when idle.
		// Animation speed is 0.325 × speed, so 8 gives 2.6.
		state = moveDirection.magnitude == 0 ? State.Idle : State.walk;
		foots.speed = curentSpeed * 0.325f;
		walk.speed = curentSpeed * 0.325f;
		bag.speed = curentSpeed * 0.325f;
		shoot.speed = curentSpeed * 0.325f;

		animator.CrossFade(state == State.Idle ? "Idle" : "Walk");

		// The full-body Shoot clip only plays when standing; isShooting remembers that firing
		// occurred so the clip is stopped once when firing ends.
		if(PlayerWeaponController.instance.primaryWeapon.isShooting){
			if(state == State.Idle)
				animator.Play("Shoot");
			isShooting = true;
		}
		if (!PlayerWeaponController.instance.primaryWeapon.isShooting && isShooting){
			animator.Stop("Shoot");
			isShooting = false;
		}
		// The carry layer is also used while holding the C4.
		if(isCarryingBag || PlayerBonusController.hasC4) 
			animator.CrossFade("carebag");
		else animator.Stop("carebag");

	}


	public void Freez(object isFreez){
		// The event payload is a bool; true disables Update and hides the reticle.
		enabled = !((bool)isFreez);
		reticle.enabled = enabled;
		GetComponent<Animation>().Stop("Shoot");
		GetComponent<Animation>().CrossFade("Idle");
	
	}

	void OnQuit(){
		speedStat = 0;
		rotateSpeed = 0;
		boostedSpeed = 0;
		moveSpeed = 0;
		// The listener is removed here because Dead, which also removes it, may never run.
		EventManager.RemoveListener("Quit", OnQuit);
	}

	public bool IsMaximumHealth(){
		return health >= maxHealth;
	}

	
	public void AddHealth(int addhealth){
		Vector3 pos = gameObject.transform.position;
		Game.instance.showHpEffect(addhealth, pos, gameObject.transform.rotation, gameObject);
		// Health is clamped to 0..maxHealth, so 90 + 25 gives 100.
		health = Mathf.Clamp(health + addhealth, 0, maxHealth);
		HUDController.instance.SetHealth((float)health/maxHealth);
		HUDController.instance.SetHpNumber(health, maxHealth);
	}

	public void Damage(BulletParams param){
		Damage(param.damage);
	}

	public void Damage(int damage){
		// While immortal, no effect, event or bag drop happens. Otherwise health is not clamped
		// and may go below zero, which triggers Dead.
		if(isImmortal)return;
		health -= damage;
		Vector3 pos = gameObject.transform.position;
		Game.instance.showHpEffect(-damage, pos, gameObject.transform.rotation, gameObject);
		EventManager.Invoke("PlayerAttacked", damage);
		MusicPlay.getInstance().setAudioSourceVol("PlayerHurt");
		HUDController.instance.SetHealth((float)health/maxHealth);
		HUDController.instance.SetHpNumber(health, maxHealth);
		StartCoroutine(Mathfx.LerpColor(damageColor,defColor , 1.2f, mat, defColor));
		if(moneyBag != null) DropMoneyBag();
		if(health <=0) Dead();
	}


	public void Dead(){
		// The bag is freed at ground height where it is instead of being thrown as in
		// DropMoneyBag.
		if(moneyBag != null) {
			moneyBag.bag.parent = null;
			moneyBag.isBusy = false;
			moneyBag.bag.position = new Vector3(moneyBag.transform.position.x, 0, moneyBag.transform.position.z);
		}
		EventManager.RemoveListener("FreezGame", Freez);
		EventManager.RemoveListener("Quit", OnQuit);
		animator.Stop("shootUpperBody");
		animator.Stop("Shoot");
		// Removing the rigidbody and collider stops further triggers. The colour fade is restarted
		// after StopAllCoroutines cancels any running one.
		Destroy(GetComponent<Rigidbody>());
		Destroy(GetComponent<Collider>());
		StopAllCoroutines();
		CancelInvoke();
		StartCoroutine(Mathfx.LerpColor(damageColor,defColor , 1.2f, mat, defColor));
		MusicPlay.getInstance().setAudioSourceVol("PlayerDead");
		game.playerIsDead = true;
		animator.CrossFade("Death");
		// The shadow is detached and slides for half the length of the Death clip.
		shadow.parent = null;
		SlideShadow slide = shadow.gameObject.AddComponent<SlideShadow>();
		slide.speed *= 0.22f;
		slide.stopAfter = animator["Death"].length * 0.5f;
		slide.StartSlide();
		enabled = false;
	}

	void OnTriggerEnter(Collider trigger){
		GameObject trg = trigger.gameObject;
		// Layer 13 bags are only taken with empty hands. The sound plays even when the bag already
		// has a parent and is then ignored, and the return skips the base check for this contact.
		if(moneyBag == null && trg.layer == 13){
			MusicPlay.getInstance().setAudioSourceVol("CashRegister");
			if(trg.transform.parent != null) return;
			GetMoneyBag(trg.GetComponent<MoneyBag>());
			return;
		} else if(!Game.c4planted && PlayerBonusController.hasC4 && trigger.gameObject.layer == 25){
			C4.instance.gameObject.SetActiveRecursively(true);
			C4.instance.StartIt();
			MusicPlay.getInstance().setAudioSourceVol("BoomAttach");
			PlayerBonusController.hasC4 = false;
			Game.c4planted = true;
			c4counter ++;
			c4model.gameObject.active = false;
			EventManager.Invoke("ChangeArrow");
		}
		if(moneyBag != null && trg.name == "Base"){
			MusicPlay.getInstance().setAudioSourceVol("CashRegister");
			ReturnBagToBase();
		}
	}


	void GetMoneyBag(MoneyBag bag){
		// Bags already in the base or mid-drop are ignored; a bag that is not yet in play raises
		// BagStolen first.
		if(bag.isInBase || bag.isDroped) return;
		if(!bag.isInGame) {
			EventManager.Invoke("BagStolen");
		}
		moneyBag = bag;
		moneyBag.PickUp(moneyBag.bag, hand);
		moneyBag.bag.parent = hand;
		moneyBag.bag.GetComponent<Collider>().isTrigger = true; 
		moneyBag.isBusy = false;
		moneyBag.shadow.gameObject.active = false;

		isCarryingBag = true;
	}

	void ReturnBagToBase(){
		moneyBag.bag.parent = null;
		if(moneyBag.isInGame) EventManager.Invoke("ShowMessage", (int)MessageType.MoneyBack);
		// A bag from outside play is registered with the base before BagReturned and the drop, and
		// the event fires last.
		if(!moneyBag.isInGame) {
			Base.instance.AddBag(moneyBag);
		}
		Base.instance.BagReturned();
		thisTransform.LookAt(new Vector3(3.6f, 0, 0));
		moneyBag.StopAllCoroutines();
		DropMoneyBagToBase();
		EventManager.Invoke("BagReturned");
	}

	void DropMoneyBag(){
		moneyBag.fromPlayer = true;
		if(!moneyBag.isInGame) {
			Base.instance.AddBag(moneyBag);
		}
		// The ray starts one unit up and ahead and points back along layers 11, 18 and 21. A hit
		// closer than 2.25 gives -0.5; otherwise the distance is capped at bagDropDistace minus
		// 0.5, so a cap of 3 with a hit at 5 gives 2.5. No hit throws the full bagDropDistace.
		if(Physics.Raycast(thisTransform.position + Vector3.up + thisTransform.forward, -thisTransform.forward, out hit, bagDropDistace * 4f, 2048 | 262144 | 2097152)){
				moneyBag.WasDroped(-thisTransform.forward, (hit.distance < 2.25f) ? -0.5f : Mathf.Clamp(hit.distance, 0, bagDropDistace) - 0.5f);
				
		} else moneyBag.WasDroped(-thisTransform.forward, bagDropDistace);
		isCarryingBag = false;
		moneyBag = null;
	}

	void DropMoneyBagToBase(){
		Vector3 direct = Base.instance.center - thisTransform.position;
		direct.Normalize();
		moneyBag.isBusy = false;
		// The bag is thrown toward the base centre a random 1.8 to 2.4 units.
		moneyBag.DropedToTruck(thisTransform.position, direct, 1.8f + Random.Range(0f,0.6f));
		isCarryingBag = false;
		moneyBag = null;
	}
}
