/*
 * A weapon's saved state: its ammo and whether it was bought. A struct, so each holder keeps its own
 * copy of what WeaponController.LoadWeaponSettingsFor returned.
 */
public struct WeaponParams
{
	public int ammo;
	public bool isBought;
}
