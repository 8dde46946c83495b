/*
 * What the shop, the save code and the HUD read from a primary Weapon or an ExtraWeapon prefab.
 */
using UnityEngine;

public interface IWeapon
{
	string weaponID { get; }
	int fireRate { get; }
	int weaponDamage { get; }
	int ammoAmount { get; }
	int maxAmmoAmount { get; }
	int getAmmoPack { get; }
	int getAmmoPackPrice { get; }
	int price { get; }
	bool isPrimary { get; }
	Texture icon { get; }
}
