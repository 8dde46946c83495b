/*
 * Serializable pairing of a weapon with its GUI textures and upgrade state; weaponID and price
 * read from weapon, isBought reads and writes upgradeStats, so both must be set first.
 */
using System;using UnityEngine;

/// <summary>
/// Object to store upgrade info of a weapon
/// </summary>
[System.Serializable]
public class WeaponIcon
{
	public bool primary;
	public IWeapon weapon;
	public string weaponID { get { return weapon.weaponID; } }
	public int price { get { return weapon.price; } }
	public bool isBought
	{
		get { return upgradeStats.isBought; }
		set { upgradeStats.isBought = value; }
	}
	public WeaponParams upgradeStats;
	public GUITexture guiTexture;
	public GUITexture lockIcon;
    public static string sec = "YOUR_SECRET_HERE";
	[System.NonSerialized]
	public Transform _transform;
}
