/*
 * Runs the weapon shop screen. It builds a vertical carousel of icons for each weapon prefab
 * except the default weapon, and lets a finger drag inside tapRect scroll it. When no finger is
 * down, the carousel snaps to the nearest icon, and the screen shows that weapon's name, stats,
 * ammo and cost. Start scales the layout by screen width over 480, swaps in localized textures,
 * creates the icons and runs Update once; each later Update handles the buttons, then scrolling,
 * then icon placement and selection. Cash lives in playerHasMoney, reloaded from
 * EncryptedPlayerPrefs every 0.5 s and written back after each purchase.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopScreen_ML : BaseWithBottomBarGUI
{
	private const float scalestep = 0.025f;

	/// <summary>
	/// Scroll units between neighbouring icons. Icon i sits at distance * i, so scrollValue 0.17
	/// with distance 0.085 centres the third icon (index 2).
	/// </summary>
	public float distance = 0.085f;

	/// <summary>
	/// Update uses this as the bound on each icon's offset from the current scroll position and as
	/// the PingPong length for its scale.
	/// </summary>
	public float scrollLenght;

	/// <summary>
	/// Current carousel position. Start loads it from prefs, TapControll changes it, and Update
	/// clamps it to [0, (weapons.Count - 1) * distance].
	/// </summary>
	public float scrollValue;

	/// <summary>
	/// Multiplier applied to a touch's vertical pixel delta; Start halves it when ratio is above
	/// 1.4.
	/// </summary>
	public float scrollSpeed;

	/// <summary>
	/// Vertical spread of the carousel: an icon's height is center.y minus its offset times this
	/// value.
	/// </summary>
	public float caruselSize;

	/// <summary>
	/// Icon size in pixels; Start multiplies it by ratio before GenerateIcons reads it.
	/// </summary>
	public Vector2 gunIconSize;

	/// <summary>
	/// Screen-pixel area where drags scroll the carousel; it is scaled by ratio only when ratio
	/// exceeds 1.4.
	/// </summary>
	public Rect tapRect;

	/// <summary>
	/// Gives the x position and the base y and z of every icon.
	/// </summary>
	public Transform center;

	public GUIText ammo;

	public GUIText accuracy;

	public GUITexture buyButton;

	public GUITexture ramka2;

	public GUITexture characterbut;

	public GUITexture toinapp;

	public GUITexture preview;

	public GUITexture back1;

	public GUITexture back2;

	public GUITexture toshop;

	public GUITexture bar1;

	public GUITexture bar2;

	public GUITexture fog;

	public GUITexture fog2;

	public GUITexture customize;

	public GUITexture onebuyButton;

	public GUITexture fill1;

	public GUITexture fill2;

	public GUITexture bars;

	public GUITexture xpfill;

	public GUIText damageText;

	public GUIText firerateText;

	public GUIText rateNum;

	public GUIText damageNum;

	public GUIText accuracyNum;

	public GUIText purchaseText;

	public SysFontText nameText;

	public SysFontText firerateTextS;

	public SysFontText damageTextS;

	public SysFontText ammoS;

	public SysFontText ammoNum;

	public SysFontText costText;

	public SysFontText costDig;

	public SysFontText moneyText;

	/// <summary>
	/// Shown in place of both buy buttons once the selected weapon's stored ammo reaches its
	/// maximum.
	/// </summary>
	public Image m_toMaxTip;

	/// <summary>
	/// Cached in Start from Darkness.instance; every screen change here goes through its FadeOut.
	/// </summary>
	private Darkness darkness;

	/// <summary>
	/// Start may replace these with localized textures; Buttons then chooses lockbuybutTexture for
	/// an unowned weapon and buyAmmoTexture for an owned one.
	/// </summary>
	public Texture buybutTexture;

	public Texture lockbuybutTexture;

	public Texture buyAmmoTexture;

	public Texture lockTexture;

	public Texture maxTexture;

	public Material bigtextmatRed;

	public Material bigtextmatBlue;

	public Material bigtextmatWhite;

	public Material bigsmalltextmatRed;

	public Material bigsmalltextmatBlue;

	public Material bigsmalltextmatWhite;

	private Vector2 resolution;

	private Vector2 percent;

	/// <summary>
	/// Filled once by GenerateIcons in prefab order, skipping the default weapon; list index equals
	/// carousel slot.
	/// </summary>
	private List<WeaponIcon> weapons;

	/// <summary>
	/// Set by Update from the scroll position. It is still null during the Update call made from
	/// Start, so Buttons returns early on that call.
	/// </summary>
	private WeaponIcon selectedWeapon;

	/// <summary>
	/// Local copy of the stored "playerMoney". Purchases lower it and save it, and UpdateMoney
	/// overwrites it from storage.
	/// </summary>
	private int playerHasMoney;

	/// <summary>
	/// Screen width divided by 480, e.g. 2 on a 960-pixel-wide screen; it multiplies authored pixel
	/// sizes.
	/// </summary>
	private float ratio;

	/// <summary>
	/// Full-width sizes of the two stat fills and the XP fill, captured after layout so SetFillBar
	/// can treat them as 100%.
	/// </summary>
	private float defsizebar1;

	private float defsizebar2;

	private float defxpfillsize;

	public Color blueColor;

	public Font jpfont;

	public Font kofont;

	public Font twfont;

	public Texture2D status_jp;

	public Texture2D status_ko;

	public Texture2D status_ru;

	public Texture2D status_tw;

	public Texture2D buyjp;

	public Texture2D buyko;

	public Texture2D buytw;

	public Texture2D buyru;

	public Texture2D buylockedjp;

	public Texture2D buylockedko;

	public Texture2D buylockedtw;

	public Texture2D buylockedru;

	public Texture2D buyjpAmmo;

	public Texture2D buykoAmmo;

	public Texture2D buytwAmmo;

	public Texture2D buyruAmmo;

	public Texture2D buylockedjpAmmo;

	public Texture2D buylockedkoAmmo;

	public Texture2D buylockedtwAmmo;

	public Texture2D buylockedruAmmo;

	private float a;

	/// <summary>
	/// Previous frame's selection, so nameText is only re-localized when the selection changes.
	/// </summary>
	private WeaponIcon lastWeapon;

	/// <summary>
	/// Latch shared by CheckButtonTouch and OnTouched. While it is set, no checked button reacts.
	/// </summary>
	private bool backButtonDown;

	private Vector2 lastPosition;

	private void Start()
	{
		MusicPlay.getInstance().setAudioSourceVol("Main Camera", 1, 0);
		// Update saves index * distance - distance / 2 here, so the restored position sits half a
		// step below the selected icon until Update's easing pulls it onto the icon.
		scrollValue = EncryptedPlayerPrefs.GetFloat("scrollValue", 0f);
		resolution = new Vector2(Screen.width, Screen.height);
		percent = new Vector2(resolution.x / 960f, resolution.y / 640f);
		// Clears the tap latch so the first touch on this screen is accepted.
		OnTouched();
		ratio = Screen.width / 480f;
		// Scales text with screen height, e.g. 640 pixels gives round(32 + 2) = 34.
		int fontSize = Mathf.RoundToInt(Screen.height * 0.05f + 2f);
		// These checks are independent, so when several flags are set the last match wins; with
		// none set, the assigned default textures stay.
		if (Localizer.Instance.isjp)
		{
			statusForm.texture = status_jp;
			buybutTexture = buyjp;
			lockbuybutTexture = buylockedjp;
			buyAmmoTexture = buyjpAmmo;
		}
		if (Localizer.Instance.isko)
		{
			statusForm.texture = status_ko;
			buybutTexture = buyko;
			lockbuybutTexture = buylockedko;
			buyAmmoTexture = buykoAmmo;
		}
		if (Localizer.Instance.istw)
		{
			statusForm.texture = status_tw;
			buybutTexture = buytw;
			lockbuybutTexture = buylockedtw;
			buyAmmoTexture = buytwAmmo;
		}
		if (Localizer.Instance.isrus)
		{
			statusForm.texture = status_ru;
			buybutTexture = buyru;
			lockbuybutTexture = buylockedru;
			buyAmmoTexture = buyruAmmo;
		}
		ammo.font = jpfont;
		ammo.material.color = blueColor;
		accuracy.font = jpfont;
		accuracy.material.color = blueColor;
		rateNum.font = jpfont;
		damageNum.font = jpfont;
		accuracyNum.font = jpfont;
		damageText.font = jpfont;
		damageText.material.color = blueColor;
		ammo.fontSize = fontSize;
		accuracy.fontSize = fontSize;
		rateNum.fontSize = fontSize;
		damageNum.fontSize = fontSize;
		accuracyNum.fontSize = fontSize;
		damageText.fontSize = fontSize;
		damageTextS.Text = Localizer.Instance.Damage();
		firerateTextS.Text = Localizer.Instance.FireRate();
		ammoS.Text = Localizer.Instance.Ammo();
		// Wider screens scroll at half speed and get a scaled tapRect. Screens exactly 768 pixels
		// high also get small nudges to the frame, preview and buttons.
		if (ratio > 1.4f)
		{
			scrollSpeed *= 0.5f;
			tapRect = new Rect(tapRect.left * ratio, tapRect.top * ratio, tapRect.width * ratio, tapRect.height * ratio);
			if (Screen.height == 768)
			{
				ramka2.pixelInset = new Rect(ramka2.pixelInset.x, ramka2.pixelInset.y, ramka2.pixelInset.width + 12f, ramka2.pixelInset.height + 12f);
				ramka2.transform.Translate(new Vector2(-15f * 0.001f, 0f));
				preview.transform.Translate(new Vector2(-10f * 0.001f, 0f));
				firerateText.transform.Translate(new Vector2(0f, -15f * 0.001f));
				buyButton.transform.Translate(new Vector2(5f * 0.001f, 5f * 0.001f));
				onebuyButton.transform.Translate(new Vector2(5f * 0.001f, 5f * 0.001f));
				toinapp.transform.Translate(new Vector2(0f, 17f * 0.001f));
			}
		}
		// Scales the authored insets before CalcWeaponInfoRect reads the bar and preview sizes.
		// Calling this twice on one object would scale it twice.
		AdjustResolution(ramka2);
		AdjustResolution(preview);
		AdjustResolution(fill1);
		AdjustResolution(fill2);
		AdjustResolution(bars);
		AdjustResolution(bar1);
		AdjustResolution(bar2);
		AdjustResolution(buyButton);
		AdjustResolution(onebuyButton);
		AdjustResolution(toinapp);
		AdjustResolution(characterbut);
		CalcBackgroundRect();
		CalcBottomMenuRect();
		CalcBottomMenuFogs();
		CalcStatusFormRect();
		CalcWeaponInfoRect();
		// Must come before GenerateIcons, which sizes each icon from this vector.
		gunIconSize *= ratio;
		GenerateIcons();
		darkness = Darkness.instance;
		if (darkness != null)
		{
			Darkness.instance.FadeIn();
		}
		useGUILayout = false;
		// Captured after CalcWeaponInfoRect has set the fill widths, so later bars are fractions
		// of the laid-out width.
		defsizebar1 = fill1.pixelInset.width;
		defsizebar2 = fill2.pixelInset.width;
		defxpfillsize = xpfill.pixelInset.width;
		// XP progress is playerExp minus playerGotExp, over the next level's requirement. For
		// example, 250 out of 1000 gives a quarter-width bar. At the last level, level equals the
		// table length and the bar is left untouched.
		int gotExp = EncryptedPlayerPrefs.GetInt("playerGotExp", 0);
		int level = EncryptedPlayerPrefs.GetInt("playerLevel", 1);
		int exp = EncryptedPlayerPrefs.GetInt("playerExp", 0) - gotExp;
		if (level != GameCalculator.level.Length)
		{
			int needExp = GameCalculator.level[level];
			SetFillBar((float)exp / needExp, xpfill, defxpfillsize);
		}
		// Refreshes cash immediately and then every half second.
		InvokeRepeating("UpdateMoney", 0f, 0.5f);
		// One manual frame, so icons and stats are placed before the first rendered frame.
		Update();
	}

	/// <summary>
	/// Multiplies all four inset values by ratio; with ratio 2, (10, 20, 50, 30) becomes (20, 40,
	/// 100, 60).
	/// </summary>
	private void AdjustResolution(GUITexture obj)
	{
		obj.pixelInset = new Rect(obj.pixelInset.x * ratio, obj.pixelInset.y * ratio, obj.pixelInset.width * ratio, obj.pixelInset.height * ratio);
	}

	/// <summary>
	/// Creates, for each non-default weapon, a GameObject with a GUITexture icon and a second one
	/// with a lock overlay of the same inset. The counter i advances only for icons that are
	/// actually added, so it matches list indices.
	/// </summary>
	private void GenerateIcons()
	{
		int i = 0;
		weapons = new List<WeaponIcon>();
		foreach (GameObject weaponPrefab in WeaponController.instance.weaponPrefabs)
		{
			// The weapon interface is taken from the prefab's first MonoBehaviour.
			IWeapon weapon = weaponPrefab.GetComponent(typeof(MonoBehaviour)) as IWeapon;
			if (weapon.weaponID != WeaponController.instance.defaultWeapon.GetComponent<Weapon>().weaponID)
			{
				GameObject iconObject = new GameObject(weapon.weaponID);
				WeaponIcon weaponIcon = new WeaponIcon();
				weaponIcon.upgradeStats = WeaponController.LoadWeaponSettingsFor(weapon.weaponID);
				weaponIcon.weapon = weapon;
				weaponIcon._transform = iconObject.transform;
				float scale = scrollValue - i * scalestep;
				Vector3 scaleVector = new Vector3(scale, scale, 0f);
				weaponIcon._transform.localScale = scaleVector;
				// Icons start at zero scale; Update gives them their real position and scale.
				weaponIcon._transform.localScale = Vector3.zero;
				GUITexture iconTexture = iconObject.AddComponent<GUITexture>();
				weaponIcon.guiTexture = iconTexture;
				iconTexture.pixelInset = new Rect(-gunIconSize.x / 2f, -gunIconSize.y / 2f, gunIconSize.x, gunIconSize.y);
				iconTexture.texture = weapon.icon;
				weapons.Add(weaponIcon);
				GameObject lockObject = new GameObject(weapon.weaponID + "lock");
				weaponIcon.lockIcon = lockObject.AddComponent<GUITexture>();
				weaponIcon.lockIcon.texture = lockTexture;
				weaponIcon.lockIcon.pixelInset = weaponIcon.guiTexture.pixelInset;
				// Owned weapons hide the lock here; Update also hides it once the weapon becomes
				// owned.
				if (weaponIcon.isBought)
				{
					weaponIcon.lockIcon.enabled = false;
				}
				i++;
			}
		}
	}

	/// <summary>
	/// Clamps the fraction to 0..1 and changes only the width. With defsize 120, 0.5 gives 60, and
	/// 1.3 gives 120.
	/// </summary>
	public void SetFillBar(float perc, GUITexture bar, float defsize)
	{
		perc = Mathf.Clamp01(perc);
		bar.pixelInset = new Rect(bar.pixelInset.x, bar.pixelInset.y, defsize * perc, bar.pixelInset.height);
	}

	private void Buttons()
	{
		// Holds the last touch that began this frame; with none, it stays at Vector2.zero.
		Vector2 touchPos = Vector2.zero;
		int touchCount = Input.touchCount;
		for (int i = 0; i < touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			if (touch.phase == TouchPhase.Began)
			{
				touchPos = touch.position;
			}
		}
		if (selectedWeapon == null)
		{
			return;
		}
		bool flag = !selectedWeapon.isBought;
		// Compares stored ammo with the maximum. When full, both buy buttons are hidden and the
		// tip is shown.
		bool weaponFull = WeaponController.GetWeaponAmmo(selectedWeapon.weaponID) >= selectedWeapon.weapon.maxAmmoAmount;
		buyButton.texture = ((!flag) ? buyAmmoTexture : lockbuybutTexture);
		if (weaponFull)
		{
			m_toMaxTip.gameObject.SetActive(true);
			onebuyButton.gameObject.SetActive(false);
			buyButton.gameObject.SetActive(false);
		}
		else
		{
			m_toMaxTip.gameObject.SetActive(false);
			onebuyButton.gameObject.SetActive(true);
			buyButton.gameObject.SetActive(true);
		}
		// Buy button outcomes: nothing when ammo is full; owned and affordable buys one ammo pack;
		// unowned and affordable buys the weapon. Anything else opens the in-app screen with the
		// money tip. That includes an owned weapon whose ammoAmount is negative.
		if (CheckButtonTouch(buyButton, touchPos))
		{
			MusicPlay.getInstance().setAudioSourceVol("_Customize", 0, 1);
			if (weaponFull)
			{
				return;
			}
			if (selectedWeapon.isBought && selectedWeapon.weapon.ammoAmount >= 0 && playerHasMoney >= selectedWeapon.weapon.getAmmoPackPrice && !weaponFull)
			{
				playerHasMoney -= selectedWeapon.weapon.getAmmoPackPrice;
				moneyText.Text = Mathfx.ConvertMoney(playerHasMoney.ToString());
				EncryptedPlayerPrefs.SetInt("playerMoney", playerHasMoney);
				int ammoInWeapon = WeaponController.GetWeaponAmmo(selectedWeapon.weaponID);
				ammoInWeapon += selectedWeapon.weapon.getAmmoPack;
				// Caps ammo at the maximum; for example, 90 stored plus a 30 pack with max 100
				// stores 100.
				ammoInWeapon = Mathf.Clamp(ammoInWeapon, 0, selectedWeapon.weapon.maxAmmoAmount);
				WeaponController.SetWeaponAmmo(selectedWeapon.weaponID, ammoInWeapon);
				Debug.Log("weaponId = " + selectedWeapon.weaponID);
				string paramName = "itemName";
				string paramValue = "ammo_for_" + selectedWeapon.weaponID;
				LogFlurryEventWithParam("gameShopPurchase", paramName, paramValue);
			}
			else if (!selectedWeapon.isBought && playerHasMoney >= selectedWeapon.price)
			{
				Umeng.GA.Buy("WEAPON-" + selectedWeapon.weaponID, 1, selectedWeapon.price);
				selectedWeapon.isBought = true;
				WeaponController.SetWeaponIsBaught(selectedWeapon.weaponID);
				playerHasMoney -= selectedWeapon.price;
				moneyText.Text = Mathfx.ConvertMoney(playerHasMoney.ToString());
				EncryptedPlayerPrefs.SetInt("playerMoney", playerHasMoney);
				// The purchase is equipped straight into the primary or secondary slot, then gets
				// one free ammo pack clamped the same way.
				if (selectedWeapon.weapon.isPrimary)
				{
					WeaponController.EquipPrimary(selectedWeapon.weaponID);
				}
				else
				{
					WeaponController.EquipSecondary(selectedWeapon.weaponID);
				}
				Debug.Log("weaponId = " + selectedWeapon.weaponID);
				int ammoInWeapon = WeaponController.GetWeaponAmmo(selectedWeapon.weaponID);
				ammoInWeapon += selectedWeapon.weapon.getAmmoPack;
				ammoInWeapon = Mathf.Clamp(ammoInWeapon, 0, selectedWeapon.weapon.maxAmmoAmount);
				WeaponController.SetWeaponAmmo(selectedWeapon.weaponID, ammoInWeapon);
				// This event is only sent the first time, because the flag is set to 1 right
				// after.
				if (EncryptedPlayerPrefs.GetInt("uniqueBoughtWeapon", 0) == 0)
				{
					LogFlurryEvent("uniqueBoughtWeapon");
				}
				EncryptedPlayerPrefs.SetInt("uniqueBoughtWeapon", 1);
				string paramName = "itemName";
				string paramValue = selectedWeapon.weaponID;
				LogFlurryEventWithParam("gameShopPurchase", paramName, paramValue);
				int level = EncryptedPlayerPrefs.GetInt("playerLevel");
				int money = EncryptedPlayerPrefs.GetInt("playerMoney");
				int cards = EncryptedPlayerPrefs.GetInt("playerHasCards");
				paramName = "playerLevel, playerCash, numAces";
				paramValue = level + ", " + money + ", " + cards;
				if (selectedWeapon.weaponID == "Magnum")
				{
					LogFlurryEventWithParam("statsBought.Magnum", paramName, paramValue);
				}
				if (selectedWeapon.weaponID == "Shotgun")
				{
					LogFlurryEventWithParam("statsBought.Shotgun", paramName, paramValue);
				}
				if (selectedWeapon.weaponID == "TommyGun")
				{
					LogFlurryEventWithParam("statsBought.TommyGun", paramName, paramValue);
				}
				if (selectedWeapon.weaponID == "RocketLauncher")
				{
					LogFlurryEventWithParam("statsBought.RocketLauncher", paramName, paramValue);
				}
				if (selectedWeapon.weaponID == "Flamethrower")
				{
					LogFlurryEventWithParam("statsBought.Flamethrower", paramName, paramValue);
				}
			}
			else
			{
				darkness.FadeOut(GameManager.InAPScreen);
				GetMoreScreen.m_showMoneyTip = true;
			}
		}
		// Buys ammo packs repeatedly until the weapon is full, unowned or unaffordable; weaponFull
		// is recomputed each pass so the loop ends. For example, with 100 cash, packs of 50 at 30
		// and ammo 0/200, it buys three packs and leaves 10. The in-app screen opens only when it
		// stopped for lack of money.
		if (CheckButtonTouch(onebuyButton, touchPos))
		{
			MusicPlay.getInstance().setAudioSourceVol("_Customize", 0, 1);
			bool keepBuying = true;
			while (keepBuying)
			{
				if (selectedWeapon.isBought && selectedWeapon.weapon.ammoAmount >= 0 && playerHasMoney >= selectedWeapon.weapon.getAmmoPackPrice && !weaponFull)
				{
					playerHasMoney -= selectedWeapon.weapon.getAmmoPackPrice;
					moneyText.Text = Mathfx.ConvertMoney(playerHasMoney.ToString());
					EncryptedPlayerPrefs.SetInt("playerMoney", playerHasMoney);
					int ammoInWeapon = WeaponController.GetWeaponAmmo(selectedWeapon.weaponID);
					ammoInWeapon += selectedWeapon.weapon.getAmmoPack;
					ammoInWeapon = Mathf.Clamp(ammoInWeapon, 0, selectedWeapon.weapon.maxAmmoAmount);
					WeaponController.SetWeaponAmmo(selectedWeapon.weaponID, ammoInWeapon);
					Debug.Log("weaponId = " + selectedWeapon.weaponID);
					weaponFull = WeaponController.GetWeaponAmmo(selectedWeapon.weaponID) >= selectedWeapon.weapon.maxAmmoAmount;
					keepBuying = true;
					string paramName = "itemName";
					string paramValue = "ammo_for_" + selectedWeapon.weaponID;
					LogFlurryEventWithParam("gameShopPurchase", paramName, paramValue);
				}
				else
				{
					keepBuying = false;
					if (playerHasMoney < selectedWeapon.weapon.getAmmoPackPrice)
					{
						GetMoreScreen.m_showMoneyTip = true;
						darkness.FadeOut(GameManager.InAPScreen);
					}
				}
			}
		}
		if (CheckButtonTouch(characterbut, touchPos))
		{
			MusicPlay.getInstance().setAudioSourceVol("_Customize", 0, 1);
			darkness.FadeOut(GameManager.Levelling);
		}
		if (CheckButtonTouch(customize, touchPos))
		{
			MusicPlay.getInstance().setAudioSourceVol("_Customize", 0, 1);
			darkness.FadeOut(GameManager.Customize);
		}
		// Tested with HitTest directly, so unlike the other buttons it skips the latch and the
		// zoom animation.
		if (toinapp.HitTest(touchPos))
		{
			MusicPlay.getInstance().setAudioSourceVol("_Customize", 0, 1);
			GetMoreScreen.m_showMoneyTip = false;
			darkness.FadeOut(GameManager.InAPScreen);
		}
		if (CheckButtonTouch(mapButton, touchPos))
		{
			MusicPlay.getInstance().setAudioSourceVol("_Customize", 0, 1);
			darkness.FadeOut(GameManager.SelectLevel);
		}
	}

	/// <summary>
	/// Shows the raw number, unlike the purchase paths, which format it with ConvertMoney.
	/// </summary>
	private void UpdateMoney()
	{
		playerHasMoney = EncryptedPlayerPrefs.GetInt("playerMoney");
		moneyText.Text = playerHasMoney.ToString();
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			darkness.FadeOut(GameManager.SelectLevel, 1.5f);
		}
		Buttons();
		TapControll();
		// Halving then doubling leaves clamp equal to scrollLenght.
		float clamp = scrollLenght * 0.5f;
		clamp *= 2f;
		scrollValue = Mathf.Clamp(scrollValue, 0f, (weapons.Count - 1) * distance);
		int i = 0;
		foreach (WeaponIcon wIcon in weapons)
		{
			// Offset of icon i from the current position. For example, i = 3, distance 0.085 and
			// scrollValue 0.17 give 0.085, so that icon sits below center by 0.085 * caruselSize.
			float x = Mathf.Clamp(distance * i - scrollValue, -clamp, clamp);
			float height = center.position.y - x * caruselSize;
			// Icons more than 0.05 ahead take depth -i and the others +i. Then one of three fixed
			// offsets is added, depending on whether i is above, below or equal to 5.
			int zOrder = (x > 0.05f) ? -i : i;
			float z = center.position.z + zOrder - 10f;
			z = ((i > 5) ? (z + 10f) : ((i < 5) ? (z + 5f) : (z + 7f)));
			Vector3 position = new Vector3(center.position.x, height, z);
			wIcon._transform.position = position;
			// SmoothStep clamps its t to 0..1, so scale runs from 0 at zero offset toward -1. The
			// cap below keeps it within [-0.1, 0].
			float scale = Mathf.SmoothStep(0f, -1f, Mathf.PingPong(x, clamp));
			if (scale < -0.1f)
			{
				scale = -0.1f;
			}
			Vector3 scaleVector = new Vector3(scale, scale, 0f);
			wIcon._transform.localScale = scaleVector;
			wIcon.guiTexture.texture = wIcon.weapon.icon;
			// Puts the lock slightly in front of its icon at the same scale.
			position.z += 0.02f;
			wIcon.lockIcon.transform.position = position;
			wIcon.lockIcon.transform.localScale = scaleVector;
			if (wIcon.isBought)
			{
				wIcon.lockIcon.enabled = false;
			}
			i++;
		}
		// Rounds to the nearest slot; for example, (0.2 + 0.0425) / 0.085 = 2.85 truncates to
		// index 2.
		int indexOfSelectedWeapon = (int)((scrollValue + distance * 0.5f) / distance);
		indexOfSelectedWeapon = Mathf.Clamp(indexOfSelectedWeapon, 0, weapons.Count - 1);
		IWeapon valuesOfSelectedWeapon = weapons[indexOfSelectedWeapon].weapon;
		EncryptedPlayerPrefs.SetFloat("scrollValue", indexOfSelectedWeapon * distance - distance * 0.5f);
		selectedWeapon = weapons[indexOfSelectedWeapon];
		if (lastWeapon != selectedWeapon)
		{
			nameText.Text = Localizer.Instance.WeaponName(valuesOfSelectedWeapon.weaponID);
		}
		lastWeapon = selectedWeapon;
		rateNum.text = valuesOfSelectedWeapon.fireRate.ToString();
		damageNum.text = valuesOfSelectedWeapon.weaponDamage.ToString();
		// A negative ammoAmount is shown as "---"; otherwise the text is stored ammo over maximum.
		ammoNum.Text = ((valuesOfSelectedWeapon.ammoAmount < 0) ? "---" : (WeaponController.GetWeaponAmmo(valuesOfSelectedWeapon.weaponID) + "/" + valuesOfSelectedWeapon.maxAmmoAmount));
		// Three cost states: an unowned weapon shows its price; an owned weapon with negative
		// ammoAmount shows purchaseText; any other owned weapon shows the ammo pack price. White
		// means affordable and red means not.
		if (!selectedWeapon.isBought)
		{
			costDig.Text = "$" + Mathfx.ConvertMoney(selectedWeapon.price.ToString());
			if (playerHasMoney >= selectedWeapon.price)
			{
				costDig.FontColor = new Color(1f, 1f, 1f, 1f);
			}
			else
			{
				costDig.FontColor = new Color(1f, 0f, 0f, 1f);
			}
			costText.Text = Localizer.Instance.Cost();
			costDig.enabled = costText.enabled = true;
			purchaseText.enabled = false;
		}
		else if (selectedWeapon.weapon.ammoAmount < 0)
		{
			costDig.enabled = costText.enabled = false;
			purchaseText.enabled = true;
			if (playerHasMoney >= selectedWeapon.weapon.getAmmoPackPrice)
			{
				purchaseText.color = new Color(1f, 1f, 1f, 1f);
			}
			else
			{
				purchaseText.color = new Color(1f, 0f, 0f, 1f);
			}
		}
		else
		{
			costDig.enabled = costText.enabled = true;
			purchaseText.enabled = false;
			costDig.Text = "$" + selectedWeapon.weapon.getAmmoPackPrice;
			costText.Text = "+" + selectedWeapon.weapon.getAmmoPack + " " + Localizer.Instance.Ammo();
			if (playerHasMoney >= selectedWeapon.weapon.getAmmoPackPrice)
			{
				costDig.FontColor = new Color(1f, 1f, 1f, 1f);
			}
			else
			{
				costDig.FontColor = new Color(1f, 0f, 0f, 1f);
			}
		}
		preview.texture = selectedWeapon.guiTexture.texture;
		// Fire rate is scaled against 8 and damage against 75; for example, damage 30 fills 0.4 of
		// the bar.
		float per = Mathf.Clamp01(selectedWeapon.weapon.fireRate / 8f);
		SetFillBar(per, fill1, defsizebar1);
		per = Mathf.Clamp01(selectedWeapon.weapon.weaponDamage / 75f);
		SetFillBar(per, fill2, defsizebar2);
		// With no finger down, each frame closes a deltaTime * 4 share of the gap to the selected
		// slot, about 6.7% at 60 fps.
		if (Input.touchCount == 0)
		{
			scrollValue = Mathf.Lerp(scrollValue, indexOfSelectedWeapon * distance, Time.deltaTime * 4f);
		}
	}

	/// <summary>
	/// Reports a hit only while unlatched. The first hit latches, schedules OnTouched after 0.3 s
	/// and plays the tap zoom, so buttons checked later that frame return false.
	/// </summary>
	private bool CheckButtonTouch(GUITexture button, Vector3 touchPos)
	{
		if (!backButtonDown)
		{
			backButtonDown = button.HitTest(touchPos);
			if (backButtonDown)
			{
				Invoke("OnTouched", 0.3f);
				StartCoroutine(MainMenu.TapZoomIN(button));
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Reopens the latch and also clears MainMenu.hudTouched.
	/// </summary>
	private void OnTouched()
	{
		backButtonDown = false;
		MainMenu.hudTouched = false;
	}

	/// <summary>
	/// Only the first touch scrolls, and only while it is inside tapRect; Update clamps the result.
	/// </summary>
	private void TapControll()
	{
		Debug.Log("shopscreen_ml TapControll");
		if (Input.touchCount != 0)
		{
			Touch touch = Input.GetTouch(0);
			if (tapRect.Contains(touch.position))
			{
				scrollValue += touch.deltaPosition.y * scrollSpeed;
			}
		}
	}

	/// <summary>
	/// The frame is half the screen height and 63.5% of its width, centred in the space above
	/// changer. For example, with height 640 and changer's top at 100, y = 100 + (540 / 2 - 160) =
	/// 210.
	/// </summary>
	private void CalcWeaponInfoRect()
	{
		ramka2.transform.position = new Vector3(0f, 0f, -2f);
		float frameHeight = Screen.height * 0.5f;
		float frameWidth = Screen.width * 0.635f;
		float y = changer.pixelInset.y + changer.pixelInset.height + ((Screen.height - (changer.pixelInset.y + changer.pixelInset.height)) / 2f - frameHeight / 2f);
		ramka2.pixelInset = new Rect(Screen.width * 0.045f, y, frameWidth, frameHeight);
		Debug.Log("name = " + ramka2.gameObject.name);
		// Each of the three text rows is 0.8 * 0.28 of the frame height, stacked upward from 20%
		// of the frame.
		float rowHeight = ramka2.pixelInset.height * 0.8f * 0.28f;
		ammo.transform.position = new Vector3(0f, 0f, 4f);
		damageText.transform.position = new Vector3(0f, 0f, 4f);
		firerateText.transform.position = new Vector3(0f, 0f, 4f);
		ammo.pixelOffset = new Vector2(ramka2.pixelInset.x + ramka2.pixelInset.width / 2f, ramka2.pixelInset.y + ramka2.pixelInset.height * 0.2f + rowHeight * 0.8f);
		damageText.pixelOffset = new Vector2(ramka2.pixelInset.x + ramka2.pixelInset.width / 2f, ammo.pixelOffset.y + rowHeight);
		firerateText.pixelOffset = new Vector2(ramka2.pixelInset.x + ramka2.pixelInset.width / 2f, damageText.pixelOffset.y + rowHeight);
		bar1.transform.localPosition = new Vector3(0f, 0f, 2f);
		// Bars start two thirds of the way across the frame and their numbers start at five
		// sixths. The z values layer bars (2), fills (3), labels (4) and numbers (5).
		bar1.pixelInset = new Rect(ramka2.pixelInset.x + ramka2.pixelInset.width * 2f / 3f, firerateText.pixelOffset.y - bar1.pixelInset.height / 2f, bar1.pixelInset.width, bar1.pixelInset.height);
		fill1.transform.localPosition = new Vector3(0f, 0f, 3f);
		fill1.pixelInset = bar1.pixelInset;
		rateNum.transform.localPosition = new Vector3(0f, 0f, 5f);
		rateNum.pixelOffset = new Vector2(ramka2.pixelInset.x + ramka2.pixelInset.width * 5f / 6f, firerateText.pixelOffset.y);
		bar2.transform.localPosition = new Vector3(0f, 0f, 2f);
		bar2.pixelInset = new Rect(ramka2.pixelInset.x + ramka2.pixelInset.width * 2f / 3f, damageText.pixelOffset.y - bar2.pixelInset.height / 2f, bar2.pixelInset.width, bar2.pixelInset.height);
		fill2.transform.localPosition = new Vector3(0f, 0f, 3f);
		fill2.pixelInset = bar2.pixelInset;
		damageNum.transform.localPosition = new Vector3(0f, 0f, 5f);
		damageNum.pixelOffset = new Vector2(ramka2.pixelInset.x + ramka2.pixelInset.width * 5f / 6f, damageText.pixelOffset.y * 0.99f);
		bars.transform.position = new Vector3(0f, 0f, 4f);
		// The backing spans both bars plus one bar height, enlarged by 10%.
		float height = (bar1.pixelInset.y - bar2.pixelInset.y + bar1.pixelInset.height) * 1.1f;
		bars.pixelInset = new Rect(ramka2.pixelInset.x + ramka2.pixelInset.width * 2f / 3f, (firerateText.pixelOffset.y + damageText.pixelOffset.y) * 0.5f - height * 0.52f, ramka2.pixelInset.width / 3f * 0.91f, height);
		SetFonts(jpfont);
		preview.transform.position = new Vector3(0f, 0f, 4f);
		float previewX = ramka2.pixelInset.x + 0.004f * Screen.width;
		// Centres the preview vertically within the upper 80% of the frame, just inside its left
		// edge.
		float previewY = ramka2.pixelInset.y + ramka2.pixelInset.height * 0.2f + ramka2.pixelInset.height * 0.8f * 0.5f - preview.pixelInset.height * 0.5f;
		preview.pixelInset = new Rect(previewX, previewY, preview.pixelInset.width, preview.pixelInset.height);
		Debug.Log("name = " + preview.gameObject.name);
	}

	private void SetFonts(Font _font)
	{
		ammo.font = _font;
		accuracy.font = _font;
		rateNum.font = _font;
		damageNum.font = _font;
		accuracyNum.font = _font;
		purchaseText.font = _font;
		damageText.font = _font;
		firerateText.font = _font;
	}

	/// <summary>
	/// Tints the four label materials with blueColor.
	/// </summary>
	private void SetFontMaterials(Material blueMaterial, Material redMaterial)
	{
		ammo.material.color = blueColor;
		accuracy.material.color = blueColor;
		damageText.material.color = blueColor;
		firerateText.material.color = blueColor;
	}

	private void LogFlurryEvent(string eventId)
	{
	}

	private void LogFlurryEventWithParam(string eventId, string key, string val)
	{
	}
}
