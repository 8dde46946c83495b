/*
 * Base for player weapons. It holds inspector stats, ammo stored in saved settings through
 * WeaponController, shell particles and shot sounds, all exposed read-only through the IWeapon
 * properties. Awake loads saved ammo and subscribes to "GameOver", whose handler writes ammo back.
 * Start links to the player's aim, pushes the ammo count to the HUD and zeroes shell emission.
 * Subclasses drive firing and call DecAmmo once per shot, and OnDestroy removes the listener that
 * Awake added.
 */
using UnityEngine;
using System.Collections;

public class Weapon : MonoBehaviour, IWeapon{
	
	public string weaponName;
	public Texture weaponIcon;
	public int cost;
	public bool primary;
	public int damage;
	public int ammo;
	public int ammoPack;
	public int ammoPackPrice;
	public GameObject bullet;
	public GameObject firePoint;
	public GameObject splashPoint;
	public ParticleEmitter shells;
	public int shootsPerSeconds;
    public int maximumAmmo = 100;
	public float randomRange = 0.1f;
	[HideInInspector]
	public bool isShooting = false;
	
	public GameObject[] activeParts;
	
	protected System.Collections.Generic.Queue<Bullet> bullets;
	protected Transform thisTransform;
	protected Transform firePointTransform;
	protected Transform parentTransform;
	protected Transform aimTransform;
	protected WaitForSeconds pause;
	protected bool stopShooting;
	protected static AudioSource asource;
	protected Transform aim;
	
		// 播放 射击音乐
public void playShootMusic()
    {
        // Maps weaponID to the scene object holding its shot sound; IDs not listed play nothing.
        switch (weaponID)
        {
            case "Revolver":
                MusicPlay.getInstance().setAudioSourceVol("TinyShot2", 0, 1);
                break;
            case "BigGun":
                MusicPlay.getInstance().setAudioSourceVol("BigGun", 0, 1);
                break;
            case "Shotgun":
                Debug.Log("play music");
                MusicPlay.getInstance().setAudioSourceVol("GunShot5", 0, 1);
                break;
            case "TommyGun":
                MusicPlay.getInstance().setAudioSourceVol("GunShotA", 0, 1);
                break;
            case "RocketLauncher":
                MusicPlay.getInstance().setAudioSourceVol("Rocket1", 0, 1);
                break;
            case "Flamethrower":
                MusicPlay.getInstance().setAudioSourceVol("FireGun1", 0, 1);
                break;
            case "Magnum":
                MusicPlay.getInstance().setAudioSourceVol("Magnon", 0, 1);
                break;

            default:
                break;
	}
}
	
    /// <summary>
    /// Ammo count captured in Start.
    /// </summary>
    protected int _maxammo;
	/// <summary>
	/// The ID is the inspector name, so the saved-setting keys and the sound mapping both depend on
	/// weaponName.
	/// </summary>
	public string weaponID {get { return weaponName; }}
	public int fireRate {get { return shootsPerSeconds; }}
	public Texture icon { get { return weaponIcon; } }
	public int weaponDamage { get { return damage; } }
	public int price { get { return cost; } }
	public int ammoAmount { get { return ammo; } }
    public int maxAmmoAmount { get { return maximumAmmo; } }
	public int getAmmoPack { get { return ammoPack; } }
	public int getAmmoPackPrice { get { return ammoPackPrice; } }
	public bool isPrimary { get { return primary; } }

	
	void Awake(){
		thisTransform = transform;
		firePointTransform = firePoint.transform;
		parentTransform = thisTransform.parent;
		EventManager.AddListener("GameOver", OnEndGame);
		// A weapon with no saved ammo gets 0, because GetWeaponAmmo defaults to 0.
		ammo = WeaponController.GetWeaponAmmo(weaponID);
	}
	
	protected void Start(){
		_maxammo = ammo;
		aim = PlayerWeaponController.instance.aim;
		aimTransform = aim.transform;
		
		// This writes to the bullet prefab's Bullet component, before any subclass scales damage.
		bullet.GetComponent<Bullet>().damage = damage;
	
		
		HUDController.instance.SetAmmoAmount(ammo);
		// Called here so shell emission starts at zero.
		StopShoot();
		PlayerWeaponController.instance.HideSplash();
	}
	
	
	
	public virtual void Shoot(){
		if(shells){
			// Emission per second equals the shot rate, giving one shell per shot. The drop sound
			// plays one shot interval later, for example 0.2 s at 5 shots per second.
			shells.minEmission = shells.maxEmission = shootsPerSeconds;
			Invoke("playShellSound",1.0f/shootsPerSeconds);
		}
	}
	
	private void playShellSound(){
			MusicPlay.getInstance().setAudioSourceVol("bulletDrop", 0, 1); 
		}
	
	public virtual void StopShoot(){
		if(shells)
			shells.maxEmission = shells.minEmission = 0;
	}
	
	void OnEndGame(){
		WeaponController.SetWeaponAmmo(weaponID, ammo);
		StopShoot();
	}
	
	protected void DecAmmo(){
		Debug.Log("DecAmmo wenpon id = " + weaponID);
		// Negative ammo is left unchanged here and in AddAmmo.
		if(ammo < 0)
			return;
		--ammo;
		// Reaching 0 stops firing and shows the VIP offer for every weapon except the Revolver.
		if(ammo == 0){
			if(weaponID == "Revolver")
				return;
			else{
				stopShooting = true;
				StopShoot();
				Game.instance.showVipBuy(3);
				HUDController.instance.SetAmmoAmount(ammo);
				return;
			}
		}
		// This is reached only when decrementing from 0. Other weapons are reset to 0, while the
		// Revolver goes to -1 and then stays there, because the early return above skips it.
		if(weaponID != "Revolver" && ammo < 0) 
		{
			ammo = 0;	
		}
		
		HUDController.instance.SetAmmoAmount(ammo);
	}
	
	public void changeNextWeapon(){
		Debug.Log("SJFJSJFKSFS dEC Ammo");
		PlayerWeaponController.needtochangeweapon = true;
	}
	
	public void AddAmmo(){
		if(ammo < 0)
			return;
		
		ammo += ammoPack;
		// For example, 95 plus a pack of 10 with a maximum of 100 gives 100.
		ammo = Mathf.Clamp(ammo, 0, maximumAmmo);
		HUDController.instance.SetAmmoAmount(ammo);
	}

    public virtual void Activate() {
        if(shells) shells.emit = true;
        // activeParts are shown or hidden together with the shell emission.
        foreach(GameObject g in activeParts)
            g.active = true;

       
    }

    public virtual void Deactivate() {
        if(shells) shells.emit = false;
        foreach(GameObject g in activeParts)
            g.active = false;
    }
	
	void OnDestroy(){
		EventManager.RemoveListener("GameOver", OnEndGame);
	}

}
