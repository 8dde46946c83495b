/*
 * Runs a weapon shop screen: Start scales the layout to the screen, builds one carousel icon per
 * purchasable weapon, and restores the experience bar, then Update runs every frame to read
 * touches, move the vertical carousel and show the stats of the weapon nearest the center. Buttons
 * buys the selected weapon or an ammo pack, stores money, ownership and ammo through
 * EncryptedPlayerPrefs and WeaponController, and fades to other screens through Darkness.
 * UpdateMoney reloads the balance every half second, replacing the local playerHasMoney.
 * CheckButtonTouch and OnTouched share the backButtonDown flag, so each press is counted once.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopScreen : BaseWithBottomBarGUI
{
    /// <summary>
    /// Scale step between consecutive icons, used only when the icons are created.
    /// </summary>
    const float scalestep = 0.025f;
    #region UnityGUI class variables
    /// <summary>
    /// Half of this value limits how far an icon's carousel offset can move from the center in
    /// either direction.
    /// </summary>
    public float scrollLenght;
	/// <summary>
	/// Carousel position in the same units as distance; Update keeps it between 0 and
	/// (weapons.Count - 1) * distance.
	/// </summary>
	public float scrollValue;
	/// <summary>
	/// Spacing between neighbouring icons in scroll units; the icon at index i is centered when
	/// scrollValue equals i * distance.
	/// </summary>
	public float distance = 0.085f;
	public float scrollSpeed;
	/// <summary>
	/// Converts an icon's carousel offset into a vertical screen offset from center.
	/// </summary>
	public float caruselSize;
	/// <summary>
	/// Icon size in pixels, multiplied by ratio in Start before any icon is built.
	/// </summary>
	public Vector2 gunIconSize;

	/// <summary>
	/// Screen area where a drag scrolls the carousel; it is scaled by ratio only when ratio is
	/// above 1.4.
	/// </summary>
	public Rect tapRect;
    /// <summary>
    /// Anchor whose position gives the x, base y and base z of every carousel icon.
    /// </summary>
    public Transform center;
	//right aside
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
    public GUITexture fill1;
    public GUITexture fill2;
    public GUITexture bars;
    public GUITexture xpfill;

    public GUIText moneyText;
    public GUIText damageText;
    public GUIText firerateText;
    public GUIText rateNum;
    public GUIText damageNum;
    public GUIText accuracyNum;
    public GUIText ammoNum;
    public GUIText costText;
    public GUIText costDig;
    public GUIText purchaseText;
    public SysFontText nameText;

    /// <summary>
    /// Cached in Start and used for every fade-out; null is checked only for the first fade-in.
    /// </summary>
    Darkness darkness;

    public Texture buybutTexture;
    public Texture lockbuybutTexture;
    public Texture buyAmmoTexture;
    public Texture lockTexture;

    public Font normalFont, normalFontSmall, bigFont, bigFontSmall;
    public Material bigtextmatRed, bigsmalltextmatRed;
    public Material bigtextmatBlue, bigsmalltextmatBlue;
    public Material bigtextmatWhite, bigsmalltextmatWhite;

    #endregion
    #region private global variables

    private Vector2 resolution;
    private Vector2 percent;
    List<WeaponIcon> weapons;
	WeaponIcon selectedWeapon;
    /// <summary>
    /// Local balance; purchases reduce it and save it at once, and UpdateMoney reloads it every
    /// half second.
    /// </summary>
    int playerHasMoney;
	/// <summary>
	/// Screen width divided by 480, e.g. 2.0 on a screen 960 pixels wide; every pixel inset and the
	/// icon size are multiplied by it.
	/// </summary>
	float ratio;
    /// <summary>
    /// Full widths of the two stat fills and the experience fill, read once so SetFillBar can scale
    /// from them.
    /// </summary>
    float defsizebar1, defsizebar2, defxpfillsize;
    float a;
    /// <summary>
    /// True from an accepted button press until OnTouched runs 0.3 seconds later; meanwhile
    /// CheckButtonTouch rejects all presses.
    /// </summary>
    bool backButtonDown;
    Vector2 lastPosition;
    #endregion
    #region UnityMonoFunctions
    /// <summary>
    /// Order matters here: ratio must be set before the insets are scaled, the layout must be
    /// computed before the default bar widths are read, and GenerateIcons must run before the call
    /// to Update at the end, which indexes the weapons list.
    /// </summary>
    void Start()
    {
        resolution = new Vector2(Screen.width, Screen.height);
        percent = new Vector2(resolution.x / 960, resolution.y / 640);
        // Clears the press guard so the first touch on this screen is accepted.
        OnTouched();
		ratio = Screen.width / 480f;

        // On wider screens the labels switch to the big fonts and the drag speed is halved, while
        // tapRect grows with the screen.
        if (ratio > 1.4f)
        {
            bigFont.material = bigtextmatWhite;
            ammo.font = bigFont;
            ammo.material = bigtextmatBlue;
            accuracy.font = bigFont;
            accuracy.material = bigtextmatBlue;

            moneyText.font = bigFontSmall;
            rateNum.font = bigFont;
            damageNum.font = bigFont;
            accuracyNum.font = bigFont;
            ammoNum.font = bigFont;
            costText.font = bigFontSmall;
            costDig.font = bigFont; costDig.material = bigtextmatRed;
            purchaseText.font = bigFontSmall;
            damageText.font = bigFont; damageText.material = bigtextmatBlue;
            firerateText.font = bigFont; firerateText.material = bigtextmatBlue;

            scrollSpeed *= 0.5f;
			tapRect = new Rect(tapRect.left*ratio, tapRect.top*ratio, tapRect.width*ratio, tapRect.height*ratio);
        }

        // Multiplies position and size of each of these textures by ratio, so a 100-pixel inset
        // becomes 200 when ratio is 2.
        AdjustResolution(ramka2);
        AdjustResolution(preview);
        AdjustResolution(fill1);
        AdjustResolution(fill2);
        AdjustResolution(bars);
        AdjustResolution(bar1);
        AdjustResolution(bar2);
        AdjustResolution(buyButton);
        AdjustResolution(toinapp);
        AdjustResolution(characterbut);

        // CalcWeaponInfoRect runs last and calls SetFonts, so for the labels it covers its font
        // choice replaces the one made in the ratio block above.
        CalcBackgroundRect();
        CalcBottomMenuRect();
        CalcBottomMenuFogs();
        CalcStatusFormRect();
        CalcWeaponInfoRect();

        gunIconSize *= ratio;
        GenerateIcons();

        darkness = Darkness.instance;
        if (darkness != null)
        {
            Darkness.instance.FadeIn();
        }


        useGUILayout = false;
        // Read after the layout is final, since SetFillBar sets widths as a fraction of these
        // values.
        defsizebar1 = fill1.pixelInset.width; defsizebar2 = fill2.pixelInset.width;
        defxpfillsize = xpfill.pixelInset.width;

        // Experience is counted from the stored gotExp mark, so the bar shows progress within the
        // current level; e.g. exp 50 with needExp 200 fills 25%.
        int gotExp = EncryptedPlayerPrefs.GetInt("playerGotExp", 0);
        int level = EncryptedPlayerPrefs.GetInt("playerLevel", 1);
        int exp = EncryptedPlayerPrefs.GetInt("playerExp", 0) - gotExp;
        // When the level equals the table length there is no next entry, so the experience bar is
        // left as it is.
        if (level != GameCalculator.level.Length)
        {
            int needExp = GameCalculator.level[level];
            float per = (float)exp / needExp;
            SetFillBar(per, xpfill, defxpfillsize);
        }

        // Shows the stored balance at once and then every 0.5 seconds.
        InvokeRepeating("UpdateMoney", 0, 0.5f);

        // Fills the carousel and the info panel before the first frame is drawn.
        Update();
    }

    void AdjustResolution(GUITexture obj)
    {
        obj.pixelInset = new Rect(obj.pixelInset.x * ratio, obj.pixelInset.y * ratio, obj.pixelInset.width * ratio, obj.pixelInset.height * ratio);
    }

    /// <summary>
    /// Builds the carousel icons in prefab order, skipping the default weapon by its weaponID, so
    /// an icon's list index is its slot in the carousel; i counts only weapons that were added.
    /// </summary>
    void GenerateIcons()
    {
        int i = 0;
        weapons = new List<WeaponIcon>();

        foreach (var weaponPrefab in WeaponController.instance.weaponPrefabs)
        {
            var tmpWeapon  = weaponPrefab.GetComponent<MonoBehaviour>() as IWeapon;

            //skip starter weapon
            if (tmpWeapon.weaponID == WeaponController.instance.defaultWeapon.GetComponent<Weapon>().weaponID)
                continue;

            // Each icon is a new GameObject named after the weapon, holding a GUITexture with an
            // inset centered on its transform.
            GameObject newObject = new GameObject(tmpWeapon.weaponID);
            WeaponIcon wIcon = new WeaponIcon();
            wIcon.upgradeStats = WeaponController.LoadWeaponSettingsFor(tmpWeapon.weaponID);
            wIcon.weapon = tmpWeapon;
            wIcon._transform = newObject.transform;
            float _s = scrollValue - i * scalestep;
            Vector3 _size2 = new Vector3(_s, _s, 0.0f);
            wIcon._transform.localScale = _size2;
            wIcon._transform.localScale = Vector3.zero;
            var temp_texture = newObject.AddComponent<GUITexture>();
            wIcon.guiTexture = temp_texture;
            temp_texture.pixelInset = new Rect(-gunIconSize.x / 2, -gunIconSize.y / 2, gunIconSize.x, gunIconSize.y);
            temp_texture.texture = tmpWeapon.icon;
            weapons.Add(wIcon);

            //lock icon
            GameObject newObjectLock = new GameObject(tmpWeapon.weaponID + "lock");
            // The lock is a separate object with the same inset; Update puts it at the icon's
            // position, slightly in front.
            wIcon.lockIcon = newObjectLock.AddComponent<GUITexture>();
            wIcon.lockIcon.texture = lockTexture;
            wIcon.lockIcon.pixelInset = wIcon.guiTexture.pixelInset;
            // Owned weapons get no lock; Update hides it as well once a weapon is bought.
            if (wIcon.isBought) { wIcon.lockIcon.enabled = false; }
            i++;
        }
    }
    /// <summary>
    /// Scales the bar to a fraction of its full width, keeping its left edge and height, e.g. perc
    /// 0.5 with defsize 120 gives width 60; values outside 0..1 are clamped.
    /// </summary>
    public void SetFillBar(float perc, GUITexture bar, float defsize)
    {
        perc = Mathf.Clamp01(perc);
        bar.pixelInset = new Rect(bar.pixelInset.x, bar.pixelInset.y, defsize * perc, bar.pixelInset.height);
    }

    void Buttons()
    {
        // Holds the position of the last touch that began this frame, or zero when none began, and
        // every button test below uses it.
        Vector2 tmpPos = Vector2.zero;

        //IF button pressed - selected weapon
        for (int i = 0, count = Input.touchCount; i < count; i++)
        {
            Touch touch1 = Input.GetTouch(i);
            if (touch1.phase == TouchPhase.Began)
            {
                tmpPos = touch1.position;
            }
        }
        // With no selected weapon the buy and navigation buttons are not tested.
        if (selectedWeapon == null)
            return;

        // An owned weapon needs money for an ammo pack and an ammoAmount above zero; an unowned
        // one needs money for its price.
        bool hasMoneyAmmoOrTotem = false;
        if (selectedWeapon.isBought)
        {
            if (playerHasMoney >= selectedWeapon.weapon.getAmmoPackPrice && selectedWeapon.weapon.ammoAmount > 0)
            {
                hasMoneyAmmoOrTotem = true;
            }
        }
        else
        {
            if (playerHasMoney >= selectedWeapon.price)
            {
                hasMoneyAmmoOrTotem = true;
            }
        }

        // Compares the stored ammo with the maximum, so a full weapon shows the locked button even
        // when money is enough.
        bool weaponFull = WeaponController.GetWeaponAmmo(selectedWeapon.weaponID) >= selectedWeapon.weapon.maxAmmoAmount;

        // Texture choice: ammo button for owned weapons, buy button for unowned ones, locked
        // button when money is short or ammo is full.
        buyButton.texture = (hasMoneyAmmoOrTotem && !weaponFull) ? ((selectedWeapon.isBought) ? buyAmmoTexture : buybutTexture) : lockbuybutTexture;

        // The press is accepted whatever texture is shown, so the money and ammo checks are
        // repeated inside.
        if (CheckButtonTouch(buyButton, tmpPos))
        {
            MusicPlay.getInstance().setAudioSourceVol("_Customize",0,1);
            if (selectedWeapon.isBought)
            {
                if (selectedWeapon.weapon.ammoAmount >= 0)
                {
                    // Money is deducted and saved before the ammo is added, and the ammo total is
                    // clamped to the maximum, e.g. 25 in the weapon with a pack of 10 and a
                    // maximum of 30 gives 30.
                    if (playerHasMoney >= selectedWeapon.weapon.getAmmoPackPrice && weaponFull == false)
                    {
                        playerHasMoney -= selectedWeapon.weapon.getAmmoPackPrice;
                        moneyText.text = Mathfx.ConvertMoney(playerHasMoney.ToString());
                        EncryptedPlayerPrefs.SetInt("playerMoney", playerHasMoney);

                        int ammoInWeapon = WeaponController.GetWeaponAmmo(selectedWeapon.weaponID);
                        ammoInWeapon += selectedWeapon.weapon.getAmmoPack; //get ammo from weapon
                        ammoInWeapon = Mathf.Clamp(ammoInWeapon, 0, selectedWeapon.weapon.maxAmmoAmount);
                        WeaponController.SetWeaponAmmo(selectedWeapon.weaponID, ammoInWeapon);

                        string flurryParamName = "itemName";
                        string flurryParamValue = "ammo_for_" + selectedWeapon.weaponID;
                        LogFlurryEventWithParam("gameShopPurchase", flurryParamName, flurryParamValue);
                    }
                }
            }
            else //else if weapon is not purchased
            {
                // Buying marks the weapon owned, deducts and saves the price, equips it in the
                // primary or secondary slot, and adds one ammo pack clamped to the maximum.
                if (playerHasMoney >= selectedWeapon.price)
                {
                    Umeng.GA.Buy("WEAPON-" + selectedWeapon.weaponID, 1, selectedWeapon.price);

                    selectedWeapon.isBought = true;
                    WeaponController.SetWeaponIsBaught(selectedWeapon.weaponID);
                    playerHasMoney -= selectedWeapon.price;
                    moneyText.text = Mathfx.ConvertMoney(playerHasMoney.ToString());
                    EncryptedPlayerPrefs.SetInt("playerMoney", playerHasMoney);

                    if (selectedWeapon.weapon.isPrimary)
                            WeaponController.EquipPrimary(selectedWeapon.weaponID);
                    else
                            WeaponController.EquipSecondary(selectedWeapon.weaponID);

                    var ammoInWeapon = WeaponController.GetWeaponAmmo(selectedWeapon.weaponID);
                    ammoInWeapon += selectedWeapon.weapon.getAmmoPack; //get ammo from weapon
                    ammoInWeapon = Mathf.Clamp(ammoInWeapon, 0, selectedWeapon.weapon.maxAmmoAmount);
                    WeaponController.SetWeaponAmmo(selectedWeapon.weaponID, ammoInWeapon);

                    // The first-purchase event is sent only while the stored flag is still 0;
                    // setting it to 1 afterwards keeps it from being sent again.
                    if (EncryptedPlayerPrefs.GetInt("uniqueBoughtWeapon", 0) == 0)
                    {
                        LogFlurryEvent("uniqueBoughtWeapon");
                    }

                    EncryptedPlayerPrefs.SetInt("uniqueBoughtWeapon", 1);

                    string flurryParamName = "itemName";
                    string flurryParamValue = selectedWeapon.weaponID;
                    LogFlurryEventWithParam("gameShopPurchase", flurryParamName, flurryParamValue);
                    // Read after the new balance is saved, so the logged money already has the
                    // price deducted.
                    int level = EncryptedPlayerPrefs.GetInt("playerLevel");
                    int money = EncryptedPlayerPrefs.GetInt("playerMoney");
                    int cards = EncryptedPlayerPrefs.GetInt("playerHasCards");
                    flurryParamName = "playerLevel, playerCash, numAces";
                    flurryParamValue = level + ", " + money + ", " + cards;
                    if (selectedWeapon.weaponID == "Magnum") LogFlurryEventWithParam("statsBought.Magnum", flurryParamName, flurryParamValue);
                    if (selectedWeapon.weaponID == "Shotgun") LogFlurryEventWithParam("statsBought.Shotgun", flurryParamName, flurryParamValue);
                    if (selectedWeapon.weaponID == "TommyGun") LogFlurryEventWithParam("statsBought.TommyGun", flurryParamName, flurryParamValue);
                    if (selectedWeapon.weaponID == "RocketLauncher") LogFlurryEventWithParam("statsBought.RocketLauncher", flurryParamName, flurryParamValue);
                    if (selectedWeapon.weaponID == "Flamethrower") LogFlurryEventWithParam("statsBought.Flamethrower", flurryParamName, flurryParamValue);
                }
            }
        }

        // The navigation buttons play the same audio call, then fade out with a callback that
        // loads the target screen.
        if (CheckButtonTouch(characterbut, tmpPos))
        {
            MusicPlay.getInstance().setAudioSourceVol("_Customize",0,1);
            darkness.FadeOut(new Callback(GameManager.Levelling));
        }

        if (CheckButtonTouch(customize, tmpPos))
        {
            MusicPlay.getInstance().setAudioSourceVol("_Customize",0,1);
            darkness.FadeOut(new Callback(GameManager.Customize));
        }

        // This button calls HitTest directly, so it skips the press guard and the zoom effect that
        // CheckButtonTouch adds.
        if (toinapp.HitTest(tmpPos))
        {
            MusicPlay.getInstance().setAudioSourceVol("_Customize",0,1);
            GetMoreScreen.m_showMoneyTip = false;
            darkness.FadeOut(new Callback(GameManager.InAPScreen));
        }
        
        if (CheckButtonTouch(mapButton, tmpPos))
        {
            MusicPlay.getInstance().setAudioSourceVol("_Customize", 0, 1);
            darkness.FadeOut(new Callback(GameManager.SelectLevel));
        }
    }

    /// <summary>
    /// Takes the balance from storage, so changes made elsewhere appear within half a second.
    /// </summary>
    void UpdateMoney()
    {
        playerHasMoney = EncryptedPlayerPrefs.GetInt("playerMoney");
        moneyText.text = Mathfx.ConvertMoney(playerHasMoney.ToString());
        return;
    }

    /// <summary>
    /// Each frame: handle Escape, handle button presses, apply any drag, place the icons, pick the
    /// icon nearest the center, fill in the info panel, and ease the carousel toward that icon when
    /// no finger is down.
    /// </summary>
    void Update()
    {
        // Escape fades out to level selection over 1.5 seconds.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            darkness.FadeOut(new Callback(GameManager.SelectLevel), 1.5f);
        }

        Buttons();

        TapControll();

        float clamp = scrollLenght * 0.5f;
        // Keeps the carousel between the first icon (0) and the last ((weapons.Count - 1) *
        // distance).
        scrollValue = Mathf.Clamp(scrollValue, 0.0f, (weapons.Count - 1) * distance);
        int i = 0;

        // For each icon, x is its offset from the current scroll position, clamped to half of
        // scrollLenght.
        foreach (var wIcon in weapons)
        {
            //x с шагом distance
            var x = Mathf.Clamp(distance * i - scrollValue, -clamp, clamp);
            // Icons with positive x sit below center and those with negative x sit above it.
            float height = center.position.y - (x * caruselSize); //вычисляем координату y
            // Icons with x at or below 0.05 get z = i and the rest get z = -i, so on each side the
            // icon closest to the center has the highest z and is drawn in front.
            int _z = (x > 0.05f) ? -i : i;
            Vector3 _position = new Vector3( center.position.x, height, center.position.z + _z);
            wIcon._transform.position = _position;
            // PingPong folds x into 0..clamp and SmoothStep maps it from 0 toward -1, so the
            // centered icon gets scale 0 and the value falls toward -1 as the offset nears 1.
            float _s = Mathf.SmoothStep(0, -1.0f, Mathf.PingPong(x, clamp));
            Vector3 _size2 = new Vector3(_s, _s, 0.0f);
            wIcon._transform.localScale = _size2;
            wIcon.guiTexture.texture = wIcon.weapon.icon;
            // Puts the lock 0.02 in front of its icon, with the same scale.
            _position.z += 0.02f;
            wIcon.lockIcon.transform.position = _position;
            wIcon.lockIcon.transform.localScale = _size2;
            if (wIcon.isBought)
            {
                wIcon.lockIcon.enabled = false;
            }
            i++;
        }

        // Adding half a step before truncating rounds to the nearest icon, e.g. scrollValue 0.2
        // with distance 0.085 gives 0.2425 / 0.085 = 2.85, so index 2.
        int indexOfSelectedWeapon = (int)((scrollValue + distance * 0.5f) / distance);
        indexOfSelectedWeapon = Mathf.Clamp(indexOfSelectedWeapon, 0, weapons.Count - 1);
        IWeapon valuesOfSelectedWeapon = weapons[indexOfSelectedWeapon].weapon;
        selectedWeapon = weapons[indexOfSelectedWeapon];
        nameText.Text = valuesOfSelectedWeapon.weaponID;
        rateNum.text = valuesOfSelectedWeapon.fireRate.ToString();
        damageNum.text = valuesOfSelectedWeapon.weaponDamage.ToString();
        // A negative ammoAmount shows dashes; otherwise the stored ammo and the maximum are shown,
        // as in 12/30.
        ammoNum.text = (valuesOfSelectedWeapon.ammoAmount < 0) ?
            "---" :
                WeaponController.GetWeaponAmmo(valuesOfSelectedWeapon.weaponID)
                    + "/"
                    + valuesOfSelectedWeapon.maxAmmoAmount;
        // Unowned weapons show their price; owned weapons with negative ammoAmount show only
        // purchaseText; other owned weapons show the ammo pack price and size.
        if (!selectedWeapon.isBought)
        {
            costDig.text = "$" + Mathfx.ConvertMoney(selectedWeapon.price.ToString());
            costText.text = "COST";
            costDig.enabled = costText.enabled = true;
            purchaseText.enabled = false;
        }
        else
        {
            if (selectedWeapon.weapon.ammoAmount < 0)
            {
                costText.enabled = costDig.enabled = false;
                purchaseText.enabled = true;
            }
            else
            {
                costDig.enabled = costText.enabled = true;
                purchaseText.enabled = false;
                costDig.text = "$" + selectedWeapon.weapon.getAmmoPackPrice;
                costText.text = "+" + selectedWeapon.weapon.getAmmoPack + " ammo";
            }
        }
        preview.texture = selectedWeapon.guiTexture.texture;

        // Fire rate is shown as a fraction of 8 and damage as a fraction of 75, both clamped to a
        // full bar.
        float _per = Mathf.Clamp01(selectedWeapon.weapon.fireRate / 8.0f);
        SetFillBar(_per, fill1, defsizebar1);
        _per = Mathf.Clamp01(selectedWeapon.weapon.weaponDamage / 75.0f);
        SetFillBar(_per, fill2, defsizebar2);

        // While no finger is down, scrollValue moves a share of deltaTime * 4 of the remaining gap
        // each frame, so the carousel settles on the chosen icon.
        if (Input.touchCount == 0)
        {
            scrollValue = Mathf.Lerp(scrollValue, indexOfSelectedWeapon * distance, Time.deltaTime * 4);
        }
    }

    /// <summary>
    /// Accepts a hit only while no press is pending; a hit sets the flag, plays the zoom effect and
    /// schedules OnTouched, so any later button tested in the same frame returns false.
    /// </summary>
    bool CheckButtonTouch(GUITexture button, Vector3 touchPos)
    {
        if (!backButtonDown)
        {
            backButtonDown = button.HitTest(touchPos);
            if (backButtonDown)
            {
                Invoke("OnTouched", .3f);
                StartCoroutine(MainMenu.TapZoomIN(button, 30f));
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Ends the 0.3-second window, so buttons respond again, and also clears MainMenu.hudTouched.
    /// </summary>
    void OnTouched()
    {
        backButtonDown = false;
        MainMenu.hudTouched = false;
    }

    #endregion

    /// <summary>
    /// Only the first touch scrolls, and only while it is inside tapRect; its vertical movement
    /// this frame times scrollSpeed is added to scrollValue.
    /// </summary>
    void TapControll()
    {
        Debug.Log("shopscreen TapControll");
        if (Input.touchCount != 0)
        {
            Touch _touch = Input.GetTouch(0);
			
            if (tapRect.Contains(_touch.position))
            {
                scrollValue += (_touch.deltaPosition.y * scrollSpeed);
            }
        }
    }

    #region RectCalcs

    /// <summary>
    /// Places the weapon info panel: the frame takes half the screen height and 0.635 of its width,
    /// its lower fifth holds the cost line, and its upper four-fifths hold three stat rows, two
    /// bars, their numbers and the preview image; z values set which GUI element is drawn in front.
    /// </summary>
    void CalcWeaponInfoRect()
    {
        ramka2.transform.position = new Vector3(0, 0, -2);
        float height = Screen.height * 0.5f;
        float width = Screen.width * 0.635f;
        // Centers the frame in the space above the top of changer, e.g. height 640 with that top
        // at 100 gives 100 + (640 - 100 - 320) / 2 = 210.
        float _y = changer.pixelInset.y + changer.pixelInset.height + ((Screen.height - (changer.pixelInset.y + changer.pixelInset.height) - height) / 2);
        ramka2.pixelInset = new Rect(Screen.width * 0.045f, _y, width, height);

        costText.transform.position = Vector3.zero;
        float _x = ramka2.pixelInset.x + ramka2.pixelInset.width * 0.5f;
        // The cost line sits halfway up the lower fifth, starting at the horizontal middle of the
        // frame, with the amount 0.3 of the frame width further right.
        float _y2 = ramka2.pixelInset.y + (ramka2.pixelInset.height * 0.2f) * 0.5f;
        costText.pixelOffset = new Vector2(_x, _y2);

        costDig.transform.position = Vector3.zero;
        float _x2 = _x + ramka2.pixelInset.width * 0.3f;
        costDig.pixelOffset = new Vector2(_x2, _y2);

        // Each stat row takes 0.28 of the upper four-fifths; the rows are stacked upward from ammo
        // to damage to fire rate.
        float _h = (ramka2.pixelInset.height * 0.8f) * 0.28f;
        ammo.transform.position = new Vector3(0, 0, 4);
        damageText.transform.position = new Vector3(0, 0, 4);
        firerateText.transform.position = new Vector3(0, 0, 4);
        ammo.pixelOffset = new Vector2(ramka2.pixelInset.x + (ramka2.pixelInset.width / 2), ramka2.pixelInset.y + ramka2.pixelInset.height * 0.2f + _h * 0.8f);
        damageText.pixelOffset = new Vector2(ramka2.pixelInset.x + (ramka2.pixelInset.width / 2), ammo.pixelOffset.y + _h);
        firerateText.pixelOffset = new Vector2(ramka2.pixelInset.x + (ramka2.pixelInset.width / 2), damageText.pixelOffset.y + _h);

        bar1.transform.localPosition = new Vector3(0, 0, 2);
        float tmpW = ((ramka2.pixelInset.width / 3f) * 0.9f);
        // Each bar starts at two thirds of the frame width, centered on its text row; its fill
        // copies the bar's rect so SetFillBar shortens it from the same left edge.
        bar1.pixelInset = new Rect(ramka2.pixelInset.x + (ramka2.pixelInset.width * (2f / 3f)),
            firerateText.pixelOffset.y - bar1.pixelInset.height / 2, bar1.pixelInset.width, bar1.pixelInset.height);
        fill1.transform.localPosition = new Vector3(0, 0, 3);
        fill1.pixelInset = bar1.pixelInset;

        rateNum.transform.localPosition = new Vector3(0, 0, 5);
        // The stat numbers sit at five sixths of the frame width, on their rows.
        rateNum.pixelOffset = new Vector2(ramka2.pixelInset.x + ramka2.pixelInset.width * (5f / 6f), firerateText.pixelOffset.y);

        bar2.transform.localPosition = new Vector3(0, 0, 2);
        float tmpW2 = ((ramka2.pixelInset.width / 3f) * 0.9f);
        bar2.pixelInset = new Rect(ramka2.pixelInset.x + (ramka2.pixelInset.width * (2f / 3f)),
            damageText.pixelOffset.y - bar2.pixelInset.height / 2, bar2.pixelInset.width, bar2.pixelInset.height);
        fill2.transform.localPosition = new Vector3(0, 0, 3);
        fill2.pixelInset = bar2.pixelInset;

        damageNum.transform.localPosition = new Vector3(0, 0, 5);
        damageNum.pixelOffset = new Vector2(ramka2.pixelInset.x + ramka2.pixelInset.width * (5f / 6f), damageText.pixelOffset.y * 0.99f);

        ammoNum.transform.localPosition = Vector3.zero;
        ammoNum.pixelOffset = new Vector2(ramka2.pixelInset.x + ramka2.pixelInset.width * (5f / 6f), ammo.pixelOffset.y);

        bars.transform.position = new Vector3(0, 0, 4);
        // The shared bar background covers both bars plus 10% and is centered between the fire
        // rate and damage rows.
        float _barh = bar1.pixelInset.y - bar2.pixelInset.y + bar1.pixelInset.height;
        _barh *= 1.1f;
        bars.pixelInset = new Rect(ramka2.pixelInset.x + ramka2.pixelInset.width * (2f / 3f),
            (firerateText.pixelOffset.y + damageText.pixelOffset.y) * 0.50f - _barh * 0.52f,
            (ramka2.pixelInset.width / 3f) * 0.91f,
            _barh);

        //выбор шрифта
        float sc = Screen.height / 320f;
        // Font choice by screen height over 320: exactly 1 uses normalFont without changing
        // materials, up to 1.5 uses the small big font, anything larger the big font.
        if (sc == 1)
        {
            SetFonts(normalFont);
        }
        else
            if (sc <= 1.5)
            {
                SetFonts(bigFontSmall);
                SetFontMaterials(bigsmalltextmatBlue, bigsmalltextmatRed);
            }
            else
            {
                SetFonts(bigFont);
                SetFontMaterials(bigtextmatBlue, bigtextmatRed);
            }

        preview.transform.position = new Vector3(0, 0, 4);
        // The preview sits near the frame's left edge, centered vertically in the upper
        // four-fifths.
        float _x3 = ramka2.pixelInset.x + 0.004f * Screen.width;
        float _y3 = ramka2.pixelInset.y + ramka2.pixelInset.height * 0.2f + (ramka2.pixelInset.height * 0.8f) * 0.5f - preview.pixelInset.height * 0.5f;
        preview.pixelInset = new Rect(_x3, _y3, preview.pixelInset.width, preview.pixelInset.height);
    }

    /// <summary>
    /// Applies one font to every panel label; moneyText, nameText and the buttons are not included.
    /// </summary>
    void SetFonts(Font _font)
    {
        ammo.font = _font;
        accuracy.font = _font;
        rateNum.font = _font;
        damageNum.font = _font;
        accuracyNum.font = _font;
        ammoNum.font = _font;
        costText.font = _font;
        costDig.font = _font;
        purchaseText.font = _font;
        damageText.font = _font;
        firerateText.font = _font;
    }

    /// <summary>
    /// Blue goes to the stat titles and red to the cost amount.
    /// </summary>
    void SetFontMaterials(Material blueMaterial, Material redMaterial)
    {
        ammo.material = blueMaterial;
        accuracy.material = blueMaterial;
        costDig.material = redMaterial;
        damageText.material = blueMaterial;
        firerateText.material = blueMaterial;
    }

    #endregion	
	
    #region Flurry-loggging

    void LogFlurryEvent(string eventId)
    {
        
    }

    void LogFlurryEventWithParam(string eventId, string key, string val)
    {
       
    }

    #endregion

}
