/*
 * Automatic weapon that fires pooled bullets from a coroutine at the weapon's rate until
 * StopShoot, the player's death or empty ammo. Start scales rate and damage through GameCalculator
 * and builds a pool of six bullets. Each shot takes the oldest bullet, places it at the fire
 * point, aims it with a sphere-cast auto-aim and returns it to the back of the queue.
 */
using UnityEngine;
using System.Collections;

public class TommyGun : Weapon{
	
	/// <summary>
	/// Bit mask selecting layers 15 and 10 for the auto-aim sphere cast.
	/// </summary>
	protected const int castLayer = 1 << 15 | 1 << 10;
	protected float halfRandomRange;
	protected Vector3 vhalfRandomRange;
	protected Vector3 rnd;
	private bool istommygun = false;
	
	protected static readonly WaitForEndOfFrame _wfeof = new WaitForEndOfFrame();

	protected static RaycastHit hit;
	public float autoAimRange = 0.8f;
	
	void Start(){
		// Weapon.Start runs first and sets the prefab bullet's damage from the unscaled value; the
		// pool below receives the scaled value.
		base.Start();
		istommygun = (weaponName == "TommyGun");
		bullets = new System.Collections.Generic.Queue<Bullet>();
		shootsPerSeconds = GameCalculator.PlayerFireRate(shootsPerSeconds);
		damage = GameCalculator.PlayerDamage(damage);
		for(int i = 0; i < 6; i++){
			// Pool bullets are spawned far away at (200,200,200) and only moved to the fire point
			// when fired.
			GameObject damageBulletObj = Instantiate(bullet, new Vector3(200, 200, 200), bullet.transform.rotation) as GameObject;
			Bullet newBullet = damageBulletObj.GetComponent<Bullet>();
			newBullet.damage = damage;
			bullets.Enqueue(newBullet);
		}
		
		vhalfRandomRange = new Vector3(halfRandomRange, 0, halfRandomRange);
	}
	
	
	public override void Shoot(){
		// isShooting keeps a second Shooting coroutine from starting while one is running.
		if(isShooting || Game.instance.playerIsDead || Game.justExitedFromPause || ammo == 0){
			if(ammo == 0 && weaponID != "Revolver"){
				Game.instance.showVipBuy(3);
			}
            
			return;
		}
		
		stopShooting = false;
		base.Shoot(); 
		// The interval is seconds per shot: for example, 4 shots per second gives 0.25 s.
		StartCoroutine(Shooting(1f / shootsPerSeconds));
	}
	
	public override void StopShoot(){
		// While paused, this returns before any flag changes, so a running Shooting loop is not
		// told to stop.
		if(Game.instance.pause)
			return;
		
		Game.justExitedFromPause = false;
		
		base.StopShoot();
		stopShooting = true;
		
	}
	
	protected virtual IEnumerator Shooting(float interval){
		pause = new WaitForSeconds(interval);
        isShooting = true;
       
        
		while(true){
			float r = Random.value * randomRange;
			rnd = new Vector3(r, 0, r) - vhalfRandomRange;
			Bullet b = bullets.Dequeue();
			b.transform.position = firePointTransform.position;
			b.transform.LookAt(AutoAim());
			b.Init();
			EventManager.Invoke("Shoot");
            playShootMusic();
			bullets.Enqueue(b);
			DecAmmo();
			PlayerWeaponController.instance.ShowSplash();
			// The muzzle splash stays visible for one frame and is hidden after the end of that
			// frame.
			yield return _wfeof;
			PlayerWeaponController.instance.HideSplash();
			yield return pause;
			// The stop check comes after the wait, so every accepted Shoot fires at least one
			// bullet.
			if(stopShooting || Game.instance.playerIsDead){
                break;
			}
		}
		isShooting = false;
	}
	
	protected Vector3 AutoAim(){
		Vector3 dir = thisTransform.forward;
		// The cast starts 5 units behind the weapon along its forward axis and sweeps 10 units in
		// the reverse direction. A hit returns the hit object's x and z at the aim height;
		// otherwise the aim point itself is returned.
		if(Physics.SphereCast(thisTransform.position - dir * 5, autoAimRange, -dir, out hit, 10, castLayer)){
			return new Vector3(hit.transform.position.x, aim.position.y, hit.transform.position.z);
		}else
			return aim.position;
	}
	
}
