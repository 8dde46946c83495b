/*
 * Defines purchasable suits with per-locale icons and stats, and on Awake marks a suit as
 * purchased only when its stored flag equals 1.
 */
using UnityEngine;

[System.Serializable]
public class Suit{
	public string id;
	public Texture2D icon;
	public Texture2D iconjp;
	public Texture2D iconko;
	public Texture2D icontw;
	[HideInInspector]	public bool purchased;
	public Texture2D Icon{
		get{
			// Checks the locales in the order jp, ko, tw; the first one that is set wins,
			// otherwise the default icon is returned.
			if (Localizer.Instance.isjp) 
				return iconjp;
			else if (Localizer.Instance.isko)
				return iconko;
			else if (Localizer.Instance.istw)
				return icontw;
			else 
				return icon;
		}
	}
	public int price;
	public int shot_speed;
	public int hurt;
	public int health;
	public int run;
}

public class SuitsController : MonoBehaviour {
	public Suit[] suits;
	public static SuitsController instance;
	public bool reset = false;
	void Awake () {
		instance = this;
		foreach(Suit s in suits){
			// With reset on, every suit's flag and the stored Suit choice are cleared before being
			// read, so all suits load as unpurchased.
			if (reset){
				EncryptedPlayerPrefs.SetInt(s.id,0);
				EncryptedPlayerPrefs.SetString("Suit",string.Empty);
			}
			s.purchased=(EncryptedPlayerPrefs.GetInt(s.id,0)==1);
		}
	}
	
}
