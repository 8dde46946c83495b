/*
 * Manages the player's secondary weapons as a rotating queue of purchased IDs in
 * WeaponController.purchasedSecondaryWeapons, whose order decides which weapon comes next. Each
 * weapon's ammo lives on its prefab component in allPrefabs. ammoAmount mirrors the current
 * weapon's count and is written back when switching away. Shoot spends one unit and fires a
 * spawned copy from this transform. On GameOver the counts of bought weapons are saved.
 */
using UnityEngine;

public class ExtraWeaponsController : MonoBehaviour
{
    public GameObject grenade;
    public GameObject mine;

    public bool isInfinityAmmo;

    public static ExtraWeaponsController instance;

    private ExtraWeapon curentWeapon;

    private int ammoAmount;

    private float throwPower;

    private GameObject curentWeaponPrefab;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {

        HUDController.instance.HideExtra(true);

        // Moving the head to the tail picks a starting weapon without removing it from the queue.
        // Dequeue throws if nothing was purchased.
        string tempWeaponId = WeaponController.purchasedSecondaryWeapons.Dequeue();
        WeaponController.purchasedSecondaryWeapons.Enqueue(tempWeaponId);

        curentWeapon = WeaponController.allPrefabs[tempWeaponId].GetComponent<MonoBehaviour>() as ExtraWeapon;

        foreach (string id in WeaponController.purchasedSecondaryWeapons)
        {
            GameObject weaponGO = WeaponController.allPrefabs[id];
            ExtraWeapon weapon = weaponGO.GetComponent<MonoBehaviour>() as ExtraWeapon;

            // Loads each weapon's saved count onto its prefab. After the loop, ammoAmount holds
            // the last queued weapon's count, which the check below reads.
            weapon.curentAmmoAmount = WeaponController.GetWeaponAmmo(id);

            SetAmmoQuantity(weapon.curentAmmoAmount, weapon.maxAmmoAmount);
            ammoAmount = weapon.curentAmmoAmount;
        }

        if (!string.IsNullOrEmpty(WeaponController.secondEquiped) && WeaponController.allPrefabs.ContainsKey(WeaponController.secondEquiped))
        {
			GameObject prefab = WeaponController.allPrefabs[WeaponController.secondEquiped];
            SetWeapon(prefab);
        }

        if (ammoAmount == 0)
        {
            NextWeaponWithAmmo();
        }
        else if (curentWeapon.weaponID != WeaponController.secondEquiped) NextWeaponWithAmmo();

        // setup events
        EventManager.AddListener("GameOver", new EventHandler(EndGame));
    }

    public bool IsThisWeaponMaximum(GameObject weaponPrefab)
    {
        ExtraWeapon weapon = weaponPrefab.GetComponent<MonoBehaviour>() as ExtraWeapon;
        weapon = WeaponController.allPrefabs[weapon.weaponID].GetComponent<MonoBehaviour>() as ExtraWeapon;

        return weapon.curentAmmoAmount >= weapon.maximumAmmo;
    }

    public void AddWeapon(GameObject weaponPrefab)
    {

        ExtraWeapon weapon = weaponPrefab.GetComponent<MonoBehaviour>() as ExtraWeapon;

        // The prefab registered under the pickup's ID, not the object passed in, becomes current.
        GameObject gameWeaponPrefab = WeaponController.allPrefabs[weapon.weaponID];
        weapon = gameWeaponPrefab.GetComponent<MonoBehaviour>() as ExtraWeapon;

        StopAllCoroutines();
        StartCoroutine(HUDController.instance.PulsarExtraGlow());          

        // A weapon already owned gains one unit. A new one starts at its amount field and joins
        // the back of the queue.
        if (WeaponController.purchasedSecondaryWeapons.Contains(weapon.weaponID))
        {
            weapon.curentAmmoAmount++;
        }
        else
        {
            weapon.curentAmmoAmount = weapon.amount;

            WeaponController.purchasedSecondaryWeapons.Enqueue(weapon.weaponID);
        }

        SetWeapon(gameWeaponPrefab);
    }

    /// <summary>
    /// When player lose quest re maximizes second weapons
    /// </summary>
    public void resetSecondWeaponAmount()
    {
        foreach (string id in WeaponController.purchasedSecondaryWeapons)
        {
            GameObject weaponGO = WeaponController.allPrefabs[id];
            ExtraWeapon weapon = weaponGO.GetComponent<MonoBehaviour>() as ExtraWeapon;

            // Every queued weapon is set to maximumAmmo and the HUD shows max/max. ammoAmount then
            // takes the current weapon's maximum.
            weapon.curentAmmoAmount = weapon.maximumAmmo;
            SetAmmoQuantity(weapon.maxAmmoAmount, weapon.maxAmmoAmount);
        }

        ammoAmount = curentWeapon.maximumAmmo;
    }

    public void NextWeapon()
    {
		// With one weapon or none there is nothing to rotate to, so the current weapon and its
		// count stay as they are.
		if (WeaponController.purchasedSecondaryWeapons.Count <= 1)
		{
			return;
		}

	    // Saving ammoAmount before switching keeps spent ammo recorded, because SetWeapon reloads
	    // ammoAmount from the new weapon.
	    curentWeapon.curentAmmoAmount = ammoAmount;

        string tempWeaponId = WeaponController.purchasedSecondaryWeapons.Dequeue();
        WeaponController.purchasedSecondaryWeapons.Enqueue(tempWeaponId);

        StopAllCoroutines();
        StartCoroutine(HUDController.instance.PulsarExtraGlow());           

        SetWeapon(WeaponController.allPrefabs[tempWeaponId]);
    }

    public void NextWeaponWithAmmo()
    {
        if (WeaponController.purchasedSecondaryWeapons.Count < 1)
        {
            return;
        }
        // A single empty weapon is left in place and the glow coroutines stop.
        if (curentWeapon.curentAmmoAmount == 0 && WeaponController.purchasedSecondaryWeapons.Count <= 1)
        {
            StopAllCoroutines();
            Debug.Log("count == 0");
            return;
        }
        int rotations = 0;
        // A cap on rotations keeps an all-empty queue from spinning forever. With three weapons,
        // at most five NextWeapon calls run before the loop gives up.
        int total = WeaponController.purchasedSecondaryWeapons.Count + 1;

        NextWeapon();
        rotations++;

        while (ammoAmount == 0)
        {
            NextWeapon();

            if (rotations >= total)
            {
                StopAllCoroutines();
                Debug.Log("count == 0 end");
                break;
            }
            rotations++;
        }
    }

    public void SetWeaponByID(string id)
    {
        // Selects WeaponController.secondEquiped when it is set; otherwise nothing changes.
        if (!string.IsNullOrEmpty(WeaponController.secondEquiped))
        {
            GameObject prefab = WeaponController.allPrefabs[WeaponController.secondEquiped];
            SetWeapon(prefab);
        }
    }

    private void SetWeapon(GameObject weaponprefab)
    {
        HUDController.instance.HideExtra(false);

        curentWeaponPrefab = weaponprefab;

        // A null prefab shows zero against the previous weapon's maximum and zeroes that weapon's
        // stored count.
        if (curentWeaponPrefab != null)
        {
            curentWeapon = curentWeaponPrefab.GetComponent<MonoBehaviour>() as ExtraWeapon;

            SetAmmoQuantity(curentWeapon.curentAmmoAmount, curentWeapon.maxAmmoAmount);
            ammoAmount = curentWeapon.curentAmmoAmount;

            HUDController.instance.secondWeaponIcon.texture = curentWeapon.weaponIcon;
        }
        else
        {
 
            SetAmmoQuantity(0, curentWeapon.maxAmmoAmount);
        }

    }

    public void SetAmmoQuantity(int quantity, int maximum)
    {

        // Writes to whichever weapon is current, so callers must make the weapon current first.
        curentWeapon.curentAmmoAmount = quantity;
        HUDController.instance.extraAmmo.text = quantity + "/" + maximum;

        float textLength = HUDController.instance.extraAmmo.text.Length;

        // The backing bar widens with the text length. "3/99" has 4 characters and gives an x
        // scale of -0.02; "10/99" gives 0.005.
        HUDController.instance.sammoback.transform.localScale = new Vector3(-0.12F + ((textLength / 4) * 0.1F), 0, 0);
    }

    public void Shoot()
    {
        // With no ammo, or while the HUD button is disabled, Game.instance.showVipBuy(1) is called
        // instead.
        if (ammoAmount < 1 || !HUDController.instance.extraWeapon.enabled)
        {
            Debug.Log("shoot end");
            Game.instance.showVipBuy(1);
            return;
        }

        Game.instance.hideTip0();

        if (!isInfinityAmmo)
        {
            ammoAmount--;
            SetAmmoQuantity(ammoAmount, curentWeapon.maxAmmoAmount);
        }

        Vector3 pos = new Vector3(transform.position.x, curentWeaponPrefab.transform.position.y, transform.position.z);
        GameObject spawned = null;

        if (curentWeapon.dontCacheIt)
        {
            spawned = Instantiate(grenade, transform.position, Quaternion.identity) as GameObject;
        }
        else
        {
            spawned = ObjectPoolManager.CreatePooled(curentWeaponPrefab, pos, Quaternion.identity);
        }

        spawned.GetComponent<ExtraWeapon>().Shoot(transform.position, transform.forward);

        // Switching away after the last unit is used means the next press fires if any weapon
        // still has ammo.
        if (ammoAmount == 0)
        {
            NextWeaponWithAmmo();
        }

    }

    private void EndGame()
    {
        foreach (string id in WeaponController.purchasedSecondaryWeapons)
        {

            WeaponParams sett = WeaponController.LoadWeaponSettingsFor(id);
            // Only bought weapons are saved; counts for queued weapons that were not bought are
            // not persisted.
            if (!sett.isBought)
            {
                continue;
            }
            GameObject weaponGO = WeaponController.allPrefabs[id];
            ExtraWeapon weapon = weaponGO.GetComponent<MonoBehaviour>() as ExtraWeapon;
            WeaponController.SetWeaponAmmo(id, weapon.curentAmmoAmount);
        }
    }

    void OnDisable()
    {
        EventManager.RemoveListener("GameOver", new EventHandler(EndGame));
    }


    public void Reset()
    {
        ammoAmount = 0;
    }
}
