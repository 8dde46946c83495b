/*
 * Manages the player's primary weapon as a singleton. Start instantiates each purchased weapon and
 * the default weapon once, storing them by weaponID under weaponPoint, then equips the saved
 * weapon last so it ends up active. SetWeapon deactivates the current weapon, reuses or creates
 * the new one, activates it, picks green or white effects, and updates the HUD. Update fires while
 * the right stick is touched and otherwise stops firing; it also handles pause and requested
 * weapon changes. NextWeapon rotates the WeaponController.purchasedPrimaryWeapons queue, saving
 * the old weapon's ammo and restoring the new one's.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerWeaponController : MonoBehaviour {

	public static PlayerWeaponController instance;
	/// <summary>
	/// Static request flag: when set, the next Update switches weapons instead of firing.
	/// </summary>
	public static bool needtochangeweapon;
	public Weapon primaryWeapon;

	public GameObject weaponPoint;
	public Rect extraButtonRect;
	public Transform aim;
	public GameObject halo;
	public GameObject haloGreen;
	public GameObject gunsplash;
	public GameObject gunsplashGreen;
	public GameObject splashLight;

	Joystick rjoystick;

	Game game;
	
	Weapon defaultWeapon;

	bool isZero;
	/// <summary>
	/// Keyed by weaponID, so each prefab is instantiated at most once and later calls reuse it.
	/// </summary>
	Dictionary<string, GameObject> initedWeapons;
	GameObject weapon;
	bool changingWeapon;
	bool isGreen;
	


	void Awake(){
		instance = this;
		EventManager.AddListener("FreezGame", Freez);
	}
	// Use this for initialization
	void Start () {
		instance = this;
		
		string weaponPrefsName = EncryptedPlayerPrefs.GetString("Primary");
		initedWeapons = new Dictionary<string, GameObject>();

		splashLight.active = false;	
		gunsplash.active = false;
		gunsplashGreen.active = false;
		halo.active = false;
		haloGreen.active = false;
		splashLight.active = false;
		needtochangeweapon = false;

		// Every SetWeapon call activates its weapon, so the order matters: the saved Primary
		// weapon is set last and ends up equipped.
		foreach(string weaponId in WeaponController.purchasedPrimaryWeapons){
			SetWeapon(WeaponController.allPrefabs[weaponId]);
		}

		defaultWeapon = SetWeapon(WeaponController.instance.defaultWeapon);
		SetWeapon(WeaponController.allPrefabs[weaponPrefsName]);

		if(primaryWeapon.ammoAmount == 0) {
			NextWeaponWithAmmo();
		}
		changingWeapon = false;
		needtochangeweapon = false;
		Game.instance.pause = false;


		game = Game.instance;
		rjoystick = GameObject.Find("RightStick").GetComponent<Joystick>();
		isZero = true;

		
	}

	public void SetDefaultWeapon(){
		primaryWeapon.StopShoot();
		primaryWeapon.Deactivate();
		defaultWeapon.Activate();
		defaultWeapon.StopShoot();
		primaryWeapon = defaultWeapon;
	}

	protected Weapon SetWeapon(GameObject weaponprefab){
		if(primaryWeapon) primaryWeapon.Deactivate();
		string id = weaponprefab.GetComponent<Weapon>().weaponID;
		Debug.Log("SetWeapon wenpon id = " + id);
		if(!(initedWeapons.ContainsKey(id))){
			weapon = Instantiate(weaponprefab) as GameObject;
			initedWeapons.Add(id, weapon);
			if(weapon != null){
				weapon.transform.parent = weaponPoint.transform;
				weapon.transform.localPosition = Vector3.zero;
				// Fixed local rotation that aligns the model to the weapon point.
				weapon.transform.localRotation = Quaternion.Euler(new Vector3(0, 160, 98f));
			}
		} else 
			weapon = initedWeapons[id];

		Game.instance.hideTip1();

		primaryWeapon = weapon.GetComponent<Weapon>();
		primaryWeapon.Activate();
		// An id containing "Holy" switches to the green effect set; both tints use alpha 100/255.
		if(primaryWeapon.weaponID.Contains("Holy")){
			isGreen = true;
			splashLight.GetComponent<Renderer>().material.color = new Color(0, 1, 0, 100f/255f);
		} else {
			isGreen = false;
			splashLight.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 100f/255f);
		}
		WeaponController.EquipPrimary(primaryWeapon.weaponID);
		HUDController.instance.primaryWeaponIcon.texture = primaryWeapon.weaponIcon;
		// The fire and splash points are moved under this controller, so they follow the player
		// rather than the weapon model.
		primaryWeapon.firePoint.transform.parent = transform;
		if(primaryWeapon.splashPoint != null) {
			primaryWeapon.splashPoint.transform.parent = transform;
			if(!isGreen)
				halo.transform.position = primaryWeapon.splashPoint.transform.position;
			else
				haloGreen.transform.position = primaryWeapon.splashPoint.transform.position;
		}
		return primaryWeapon;
	}


	public void Freez(object isFreez){
		enabled = !((bool)isFreez);
		if(primaryWeapon)primaryWeapon.StopShoot();

	}

	public void Update(){
		
		// changingWeapon, set by NextWeapon, skips exactly one Update and is then cleared.
		if(Game.instance.pause || changingWeapon || Game.instance.levelIsDone) {
			changingWeapon = false;
			return;
		}
		if(needtochangeweapon){
			NextWeaponWithAmmo();
			needtochangeweapon = false;
			return;
		}
		if(rjoystick.isTouched){
			int isBought = WeaponController.GetWeaponIsBaght(primaryWeapon.weaponID);
			// A result of 0 means the weapon is not bought, so a purchase prompt replaces the
			// shot.
			if(isBought == 0){
				Debug.Log("isBought = 0");
				Game.instance.showVipBuy(2);
				return;
			} 
			primaryWeapon.Shoot();
		} else {
			primaryWeapon.StopShoot();
		}
	}

	public void changeWeapon(){
		primaryWeapon.changeNextWeapon();
	}

	public void NextWeapon(){
		if(GameManager.m_isGuideScene){
			Debug.Log ("NextWeapon");
			return;
		}
		WeaponController.SetWeaponAmmo(primaryWeapon.weaponID, primaryWeapon.ammo);
		// With a single weapon, the ammo is saved but no switch happens.
		if(WeaponController.purchasedPrimaryWeapons.Count == 1) return;
		string weaponId;
		// Moves entries from front to back until one differs from the current weapon. For example,
		// with [A,B,C] and A current, the queue becomes [C,A,B] and B is chosen; if the current
		// weapon is absent, the first entry is taken.
		do {
			changingWeapon = true;
			weaponId = WeaponController.purchasedPrimaryWeapons.Dequeue();
			
			WeaponController.purchasedPrimaryWeapons.Enqueue(weaponId);
		} while(WeaponController.purchasedPrimaryWeapons.Count > 1 && weaponId == primaryWeapon.weaponID);
		primaryWeapon.StopShoot();
		primaryWeapon.isShooting = false;
		SetWeapon(WeaponController.allPrefabs[weaponId]);
		primaryWeapon.ammo = WeaponController.GetWeaponAmmo(primaryWeapon.weaponID);
		HUDController.instance.SetAmmoAmount(primaryWeapon.ammo);
	}

	public void resetPrimaryWeaponAmount(){
		primaryWeapon.ammo = primaryWeapon.maximumAmmo;
		HUDController.instance.SetAmmoAmount(primaryWeapon.maximumAmmo);
	}

	public void NextWeaponWithAmmo(){
		NextWeapon();
	}


	public void hasBulletWeapon(){
		WeaponController.SetWeaponAmmo(primaryWeapon.weaponID, primaryWeapon.ammo);
		// At most Count switches are tried while the ammo is zero, so the loop ends even when
		// every weapon is empty.
		for(int i = WeaponController.purchasedPrimaryWeapons.Count; primaryWeapon.ammo == 0 && i > 0; i--){
			Debug.Log(primaryWeapon.weaponID + " " + primaryWeapon.ammo);
			NextWeapon();
		}
	}

	public void ShowSplash(){
		// isGreen, set in SetWeapon, picks which halo and splash to show; the light is shared.
		if(!isGreen){
			gunsplash.active = true;
			halo.active = true;
			splashLight.active = true;
		} else {
			haloGreen.active = true;
			gunsplashGreen.active = true;
			splashLight.active = true;
		}
	}

	public void HideSplash(){
		if(!isGreen){
		halo.active = false;
		gunsplash.active = false;
		splashLight.active = false;
		} else {			
			haloGreen.active = false;
			gunsplashGreen.active = false;
			splashLight.active = false;
		}
	}

	void OnDestroy(){
		EventManager.RemoveListener("AmmoEnded", SetDefaultWeapon);
		EventManager.RemoveListener("FreezGame", Freez);
	}
}
