/*
 * Keeps the saved state of every weapon in EncryptedPlayerPrefs. Each weapon ID has a marker key
 * plus "ammo" and "buy" keys, and "Primary" and "Secondary" hold the equipped IDs. Awake seeds
 * first-run values and applies a reset when the inspector flag or the saved "resetWeapons" value
 * asks for one. PreStart then registers each prefab by weapon ID, creates missing settings and
 * fills the primary and secondary queues. The static accessors read or write single keys; weapons
 * use them for ammo, as in Weapon.Awake and its GameOver handler.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponController : MonoBehaviour {
    public GameObject defaultWeapon;
    public static WeaponController instance;
    public static string primaryEquiped;
    public static string secondEquiped;
    /// <summary>
    /// Filled from weaponPrefabs in PreStart; a duplicate weapon ID throws from Dictionary.Add.
    /// </summary>
    public static Dictionary<string, IWeapon> allWeapons;
    public static Dictionary<string, GameObject> allPrefabs;
    /// <summary>
    /// After PreStart, every primary weapon is listed here whether bought or not, and every
    /// secondary is listed in the other queue, because unbought secondaries are marked bought
    /// there.
    /// </summary>
    public static Queue<string> purchasedPrimaryWeapons;
    public static Queue<string> purchasedSecondaryWeapons;
    public bool resetWeapons;
    public GameObject[] weaponPrefabs;

    /// <summary>
    /// Shared instance returned by LoadWeaponSettingsFor.
    /// </summary>
    private static WeaponParams weaponParams = new WeaponParams();

    void Awake() {
        instance = this;
        InitWeaponState();
        // A missing "Primary" key, or any reset, equips the default weapon and clears the
        // secondary.
        if(resetWeapons || !EncryptedPlayerPrefs.HasKey("Primary") || EncryptedPlayerPrefs.GetInt("resetWeapons") == 1) {
            EncryptedPlayerPrefs.SetString("Primary", defaultWeapon.GetComponent<Weapon>().weaponID);
            EncryptedPlayerPrefs.SetString("Secondary", string.Empty);
        }
        primaryEquiped = EncryptedPlayerPrefs.GetString("Primary");
        secondEquiped = EncryptedPlayerPrefs.GetString("Secondary");

        // Only the saved "Secondary" key is cleared; secondEquiped keeps the ID read above.
        if(LoadWeaponSettingsFor(secondEquiped).isBought == false) {
            EncryptedPlayerPrefs.SetString("Secondary", string.Empty);
        }
        PreStart();
    }

    void PreStart() {
        allPrefabs = new Dictionary<string, GameObject>();
        if(allWeapons == null)
            allWeapons = new Dictionary<string, IWeapon>();
        else
            allWeapons.Clear();

        foreach(GameObject weaponPrefab in weaponPrefabs) {
            IWeapon IW = weaponPrefab.GetComponent<MonoBehaviour>() as IWeapon;
            allWeapons.Add(IW.weaponID, IW);
            allPrefabs.Add(IW.weaponID, weaponPrefab);

            // A reset deletes all three keys, so the branch below rebuilds the weapon from its
            // prefab values.
            if(resetWeapons || EncryptedPlayerPrefs.GetInt("resetWeapons") == 1) {
                EncryptedPlayerPrefs.DeleteKey(IW.weaponID);
                EncryptedPlayerPrefs.DeleteKey(IW.weaponID + "ammo");
                EncryptedPlayerPrefs.DeleteKey(IW.weaponID + "buy");
            }
            if(!EncryptedPlayerPrefs.HasKey(IW.weaponID)) {
                WeaponParams WP = new WeaponParams();
                WP.ammo = IW.ammoAmount;
                // New weapons start unbought except the default weapon, and Magnum, which also
                // gets 500 ammo.
                WP.isBought = IW.weaponID == defaultWeapon.GetComponent<Weapon>().weaponID;
                if(IW.weaponID.Equals("Magnum")) {
                    WP.ammo = 500;
                    WP.isBought = true;
                }
                SaveWeaponSettingsFor(IW.weaponID, WP);
            }
            else {
                WeaponParams WP = LoadWeaponSettingsFor(IW.weaponID);
                // Saved weapons that are not bought have their ammo reset to one ammo pack on
                // every load.
                if(!WP.isBought) {
                    WP.ammo = IW.getAmmoPack;
                    SaveWeaponSettingsFor(IW.weaponID, WP);
                }
            }
        }
        // Cleared only after the loop, because each iteration reads it.
        EncryptedPlayerPrefs.SetInt("resetWeapons", 0);
        if(purchasedPrimaryWeapons == null)
            purchasedPrimaryWeapons = new Queue<string>();
        else
            purchasedPrimaryWeapons.Clear();

        if(purchasedSecondaryWeapons == null)
            purchasedSecondaryWeapons = new Queue<string>();
        else
            purchasedSecondaryWeapons.Clear();

        foreach(KeyValuePair<string, IWeapon> curIW in allWeapons) {
            WeaponParams WP = LoadWeaponSettingsFor(curIW.Key);

            // Unbought secondaries are marked bought with zero ammo, so the check below places
            // them in the secondary queue.
            if(!curIW.Value.isPrimary && !WP.isBought)
            {
            	SetWeaponIsBaught(curIW.Value.weaponID);
            	SetWeaponAmmo(curIW.Value.weaponID, 0);
            }

            if(LoadWeaponSettingsFor(curIW.Key).isBought == true) {
                if(curIW.Value.isPrimary)
                    purchasedPrimaryWeapons.Enqueue(curIW.Key);
                else
                    purchasedSecondaryWeapons.Enqueue(curIW.Key);
            }
            else {
                // Unbought primaries are still queued, and their ammo is set to 0, overriding the
                // ammo pack stored earlier.
                if(curIW.Value.isPrimary) {
                    purchasedPrimaryWeapons.Enqueue(curIW.Key);
                }
                SetWeaponAmmo(curIW.Value.weaponID, 0);
                
            }
        }
    }

    public static void EquipPrimary(string weaponID) {
        primaryEquiped = weaponID;
        EncryptedPlayerPrefs.SetString("Primary", weaponID);
    }

    public static void EquipSecondary(string weaponID) {
        secondEquiped = weaponID;
        EncryptedPlayerPrefs.SetString("Secondary", secondEquiped);
    }

    /// <summary>
    /// Returns the shared weaponParams, so each call overwrites the values an earlier caller
    /// received. A missing marker key yields a fresh WeaponParams instead.
    /// </summary>
    public static WeaponParams LoadWeaponSettingsFor(string weaponID) {
        if(EncryptedPlayerPrefs.HasKey(weaponID)) {
            weaponParams.ammo = EncryptedPlayerPrefs.GetInt(weaponID + "ammo");
            weaponParams.isBought = EncryptedPlayerPrefs.GetInt(weaponID + "buy") > 0;
        }
        else {
            Debug.Log("The weapon" + weaponID + " is absent");
            return new WeaponParams();
        }
        return weaponParams;
    }

    public static void SaveWeaponSettingsFor(string weaponID, WeaponParams weaponParams) {
        // HasKey checks this marker in LoadWeaponSettingsFor and PreStart.
        EncryptedPlayerPrefs.SetInt(weaponID, 1);
        EncryptedPlayerPrefs.SetInt(weaponID + "ammo", weaponParams.ammo);
        EncryptedPlayerPrefs.SetInt(weaponID + "buy", weaponParams.isBought ? 1 : 0);
    }

    public static void SetWeaponIsBaught(string weaponID) {
        EncryptedPlayerPrefs.SetInt(weaponID + "buy", 1);
    }

	/// <summary>
	/// Returns 1 for bought, and 0 when not bought or never saved.
	/// </summary>
	public static int GetWeaponIsBaght (string weaponID)
	{
		int isbuy = EncryptedPlayerPrefs.GetInt (weaponID + "buy",0);
		return isbuy;
	}
	
	public static int GetWeaponAmmo (string weaponID)
	{
		return EncryptedPlayerPrefs.GetInt (weaponID + "ammo",0);
	}
	
	public static void SetWeaponAmmo(string weaponID, int amount){
		EncryptedPlayerPrefs.SetInt(weaponID + "ammo", amount);
	}
	
	public static void SetWeaponBuy(string weaponID, int buyState){
		EncryptedPlayerPrefs.SetInt(weaponID + "buy", buyState);
	}
	

    public void InitWeaponState() {
        // Guarded by the saved initEnd flag: the first run seeds Sentrygun and Mines as bought
        // with 2 ammo, and later runs skip this.
        int initend = EncryptedPlayerPrefs.GetInt("initEnd",0);
        if(initend == 0) {
            string keyStr = "Sentrygun";
            EncryptedPlayerPrefs.SetInt(keyStr, 1);
            EncryptedPlayerPrefs.SetInt(keyStr + "ammo", 2);
            EncryptedPlayerPrefs.SetInt(keyStr + "buy", 1);
            string keyStr1 = "Mines";
            EncryptedPlayerPrefs.SetInt(keyStr1, 1);
            EncryptedPlayerPrefs.SetInt(keyStr1 + "ammo", 2);
            EncryptedPlayerPrefs.SetInt(keyStr1 + "buy", 1);

            EncryptedPlayerPrefs.SetInt("initEnd",1);

        }
    }
}
