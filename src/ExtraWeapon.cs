/*
 * Base for thrown and placed weapons. Inspector fields back the IWeapon properties, and
 * curentAmmoAmount holds the count that ExtraWeaponsController keeps on each prefab. Shoot does
 * nothing here; subclasses override it to launch a spawned instance. Awake caches the transform
 * that they move.
 */
using UnityEngine;

public class ExtraWeapon : MonoBehaviour, IWeapon
{

    public string weaponName;

    public Texture weaponIcon;

    public int cost;
    public bool primary;

    public int damage;
    public int amount;
    public int buypack;
    public int firerate;
    public int packPrice;
    /// <summary>
    /// When true, ExtraWeaponsController.Shoot instantiates its grenade field instead of taking
    /// this prefab from the pool.
    /// </summary>
    public bool dontCacheIt = false;

    [HideInInspector]
    public int curentAmmoAmount;

    public int maximumAmmo = 99;

    protected Transform thisTransform;

    #region IWeapon implementation

    public string weaponID
    {
        get { return weaponName; }
    }

    public int fireRate
    {
        get { return firerate; }
    }

    public int weaponDamage
    {
        get { return damage; }
    }

    /// <summary>
    /// Always zero for every extra weapon.
    /// </summary>
    public float accuracy
    {
        get { return 0f; }
    }

    public int ammoAmount
    {
        get { return amount; }
    }

    public int maxAmmoAmount
    {
        get { return maximumAmmo; }
    }

    public int getAmmoPack
    {
        get { return buypack; }
    }

    public int getAmmoPackPrice
    {
        get { return packPrice; }
    }

    public int price
    {
        get { return cost; }
    }

    public bool isPrimary
    {
        get { return primary; }
    }

    public Texture icon
    {
        get { return weaponIcon; }
    }

    public virtual void Shoot()
    {
    }


    public virtual void Shoot(Vector3 fromPosition, Vector3 direction)
    {

    }

    public void StopShoot()
    {
    }



    #endregion

    public void Awake()
    {
        thisTransform = transform;
    }

}
