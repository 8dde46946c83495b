/*
 * Applies pickups when the player touches a bonus on layer 16. The handler reads the Bonus
 * component, plays a sound, broadcasts BonusTaken, and then applies the effect for that bonus
 * type, marking the bonus taken and usually showing a message. Shield and speed effects are timed
 * with Invoke, and picking up another one restarts the timer. The static hasC4 flag is shared with
 * PlayerController, which reads it for animation and clears it when the C4 is planted.
 */
using UnityEngine;

public class PlayerBonusController : MonoBehaviour {

	PlayerController player;
	/// <summary>
	/// Static, so PlayerController can read and clear it without a reference; Start resets it for
	/// each new player.
	/// </summary>
	public static bool hasC4 = false;
	int _kills = 0;
	int _curentCombo = 1;
	GameObject shield;

	public GameObject defaultGun;

	public GameObject shieldPrefab;
	public GameObject c4prefab;
	public GameObject sentryGun;
	public GameObject dynamite;
	public GameObject grenade;
	public GameObject mine;

	void Awake(){
	}
	// Use this for initialization
	void Start () {
		player = PlayerController.instance;
		_kills = 0;
		_curentCombo = 1;
		hasC4 = false;
	}

	void OnTriggerEnter(Collider trigger){
		GameObject bonusObject = trigger.gameObject;

		if(bonusObject.layer == 16){
			Bonus bonus = bonusObject.GetComponent<Bonus>();

			// While a C4 is already carried, another C4 pickup is ignored entirely: no sound, no
			// event, and the bonus stays in the scene.
			if(bonus.bonusType == BonusType.c4 && hasC4) return;
			MusicPlay.getInstance().setAudioSourceVol("GetItem");
			// The sound and BonusTaken event fire before the type checks, so they also fire when
			// full health or a maxed-out extra weapon leaves the bonus untaken.
			EventManager.Invoke("BonusTaken", bonus.bonusType);
			switch(bonus.bonusType){
				case BonusType.health:
					if(PlayerController.instance.IsMaximumHealth()) break;
					// For health bonuses, the duration field holds the amount to add; the cast
					// truncates, so 25.7 becomes 25.
					player.AddHealth((int)bonus.duration);
					bonus.SetTaken();
					EventManager.Invoke("ShowMessage", (int)MessageType.Health);
					break;
				case BonusType.invicible:
					CreateShield(bonus.duration);
					bonus.SetTaken();
					EventManager.Invoke("ShowMessage", (int)MessageType.Invincible);
					break;
				case BonusType.speed:
					SpeedUp(bonus.duration);
					bonus.SetTaken();
					EventManager.Invoke("ShowMessage", (int)MessageType.SpeedUp);
					break;
				case BonusType.ammo:
					PlayerWeaponController.instance.primaryWeapon.AddAmmo();
					bonus.SetTaken();
					EventManager.Invoke("ShowMessage", (int)MessageType.TommyGun);
					break;
				case BonusType.money:
					RewardsController.collectedLoots++;
					bonus.SetTaken();
					break;
				case BonusType.c4:
					hasC4 = true;
					PlayerController.instance.c4model.gameObject.active = true;
					bonus.SetTaken();
					break;
				case BonusType.senturygun:
					// An extra weapon already at its maximum is skipped, and the bonus stays
					// available.
					if(ExtraWeaponsController.instance.IsThisWeaponMaximum(sentryGun)) break;
					ExtraWeaponsController.instance.AddWeapon(sentryGun);
					
					bonus.SetTaken();
					break;
				case BonusType.dynamite:
					if(ExtraWeaponsController.instance.IsThisWeaponMaximum(dynamite)) break;
					ExtraWeaponsController.instance.AddWeapon(dynamite);
					bonus.SetTaken();
					break;
				case BonusType.grenade:
					if(ExtraWeaponsController.instance.IsThisWeaponMaximum(grenade)) break;
					ExtraWeaponsController.instance.AddWeapon(grenade);
					bonus.SetTaken();
					EventManager.Invoke("ShowMessage", (int)MessageType.Grenades);
					break;
				case BonusType.mine:
					if(ExtraWeaponsController.instance.IsThisWeaponMaximum(mine)) break;
					ExtraWeaponsController.instance.AddWeapon(mine);
					bonus.SetTaken();
					EventManager.Invoke("ShowMessage", (int)MessageType.Mines);
					break;
			}
		}

	}

	/// <summary>
	/// If the player is already immortal, only the timer is restarted from now and no second shield
	/// is made; for example, a 5 s shield picked up 3 s into an earlier one ends 5 s later. A new
	/// shield uses the player's x and z with the prefab's own height, is parented so it follows the
	/// player, and fades in over 0.75 s.
	/// </summary>
	void CreateShield(float duration){
		if(PlayerController.isImmortal) {
			CancelInvoke("UnImmortal");
			Invoke("UnImmortal", duration);
			return;
		}
		Vector3 shieldPosition = new Vector3(player.transform.position.x, shieldPrefab.transform.position.y, player.transform.position.z);
		shield = ObjectPoolManager.CreatePooled(shieldPrefab, shieldPosition, Quaternion.identity);
		shield.transform.parent = player.transform;
		StartCoroutine(Mathfx.FadeIn(shield.GetComponent<Renderer>().material, 0.75f));
		PlayerController.isImmortal = true;
		Invoke("UnImmortal", duration);
	}

	/// <summary>
	/// Returns the shield object stored by CreateShield to the pool.
	/// </summary>
	void UnImmortal(){
		PlayerController.isImmortal = false;
		ObjectPoolManager.DestroyPooled(shield);
	}

	void SpeedUp(float duration){
		// The same restart pattern as the shield: the pending UnSpeed is cancelled so the boost
		// lasts the full new duration. PlayerController.Update picks boostedSpeed while this flag
		// is set.
		if(PlayerController.isSpeedBoost) CancelInvoke("UnSpeed");
		PlayerController.isSpeedBoost = true;
		Invoke("UnSpeed", duration);
	}

	void UnSpeed(){
		PlayerController.isSpeedBoost = false;
	}

}
