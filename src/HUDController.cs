/*
 * Runs the GUITexture/GUIText HUD. Awake clears the event listeners, becomes the static instance
 * and shows or hides bag and wave widgets by game mode. Init then rescales every element to the
 * screen, with a separate layout for 768-pixel-high screens. Gameplay code calls the public
 * setters to update texts, the health bar and bag progress. Update turns newly begun touches into
 * weapon switching and firing through CheckButtonTouch, whose latch lets only one button respond
 * until OnTouched clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HUDController : MonoBehaviour 
{
	public GUIText bagScoreText, scoreText, ammoCount, wave, timerText, extraAmmo, hpText;
	
	public GUITexture healthBar, healthBorder, avatar, extraWeapon, extraWeaponGlow, pause, clock, bagicon, xicon, larea, rarea, ljoy, rjoy, primaryWeaponIcon, secondWeaponIcon, pammoback, sammoback;
	public Texture ava1, ava2, ava3;
	private float healthBarWidth;
	public Font normalFont;
	public Font bigFont;
	public Font font24;
	
	private readonly Color blueBar = new Color(0,0.3f,0.5f,0.5f);
	private readonly Color yellowBar = new Color(1,0.5f,0f,0.5f);
	private readonly Color redBar = new Color(0.5f,0,0,0.5f);
	
	private Rect primaryRect;
	private Rect secondRect;
	public static HUDController instance;

    private float percent;
    /// <summary>
    /// Touch latch. While true, CheckButtonTouch rejects every button, so one touch triggers at
    /// most one button.
    /// </summary>
    private bool backButtonDown = false;
    /// <summary>
    /// True while the bag icon zoom runs, so bag updates arriving meanwhile don't stack zooms.
    /// </summary>
    private bool iszooming = false;

    void Awake()
	{
		// Clears listeners left from before, ahead of anything registering on this scene.
		EventManager.ClearManager();
		
		instance = this;

		if(Game.gameMode == GameMode.Attack)
		{
			bagicon.enabled = false;
			bagScoreText.enabled = false;
			xicon.enabled = false;
		}

        // Wave text is hidden by default and shown only in Survival and Endless, which also hide
        // the bag widgets. Attack mode hides the bag widgets but leaves the wave hidden.
        wave.enabled = false;
			
		if(	Game.gameMode == GameMode.Survival || 
				Game.gameMode == GameMode.Endless)
		{
			bagicon.enabled = false;
			xicon.enabled = false;
			bagScoreText.enabled = false;
			wave.enabled = true;
		}

        Init();
	}

    void Init()
    {
        // Scale against a 480-pixel-wide reference, so a 960-wide screen gives 2.0.
        percent = Screen.width / 480f;

        // Resets the touch latch and MainMenu.hudTouched so that no press carries over into the
        // scene.
        OnTouched();

        // CalcFonts runs at the end of Init and reassigns the upper fonts in every case. The
        // choice made here therefore stays only for ammoCount and extraAmmo, and only when the
        // height is exactly 320.
        if (percent > 1.4f)
        {
            bagScoreText.font = bigFont;
            scoreText.font = bigFont;
            timerText.font = bigFont;
            wave.font = bigFont;
            ammoCount.font = font24;
            extraAmmo.font = font24;
        }
        
        AdjustResolution(avatar);
        AdjustResolution(healthBar);
        AdjustResolution(healthBorder);
        AdjustResolution(pause);
        AdjustResolution(bagicon);
        AdjustResolution(xicon);
        // On 768-high screens the lower controls are skipped here and scaled further down, after
        // percent has been reduced.
        if(Screen.height != 768)
        {
            AdjustResolution(larea);
            AdjustResolution(rarea);
            AdjustResolution(ljoy);
            AdjustResolution(rjoy);
            AdjustResolution(primaryWeaponIcon);
            AdjustResolution(secondWeaponIcon);
            AdjustResolution(pammoback);
            AdjustResolution(sammoback);
        }

        AdjustResolution(extraWeapon);
        AdjustResolution(extraWeaponGlow);
        AdjustResolution(clock);
        
        // Read after healthBar has been scaled, so SetHealth works from the on-screen full width.
        healthBarWidth = healthBar.pixelInset.width;

        Vector2 scrSize = new Vector2(Screen.width, Screen.height);
        // Ratio of the screen to a 960x640 reference, per axis.
        Vector2 rscale = new Vector2(scrSize.x / 960f, scrSize.y / 640f);
        primaryRect = Mathfx.GetRect(primaryWeaponIcon, scrSize, rscale);
        secondRect = Mathfx.GetRect(secondWeaponIcon, scrSize, rscale);

        primaryWeaponIcon.enabled = secondWeaponIcon.enabled = true;

        if (Screen.height == 768)
        {
            extraAmmo.transform.Translate(new Vector3(0, -0.005f, 2));
            ammoCount.transform.Translate(new Vector3(0, -0.005f, 0));

            // For 1024x768, percent goes from about 2.13 to 1.6. The reduced value stays in
            // effect, so CalcFonts later scales bagScoreText with it too.
            percent *= 0.75f;

            AdjustResolution(larea);
            AdjustResolution(rarea);
            AdjustResolution(ljoy);
            AdjustResolution(rjoy);
            AdjustResolution(primaryWeaponIcon);
            AdjustResolution(secondWeaponIcon);
            AdjustResolution(pammoback);
            AdjustResolution(sammoback);

            ammoCount.font = normalFont;
            extraAmmo.font = normalFont;

            rjoy.transform.Translate(new Vector2(0.025f, -0.06f));
            rarea.transform.Translate(new Vector2(0.025f, -0.06f));
            ljoy.transform.Translate(new Vector2(-0.025f, -0.06f));
            larea.transform.Translate(new Vector2(-0.025f, -0.06f));
            primaryWeaponIcon.transform.Translate(new Vector2(0.115f, -0f));
            pammoback.transform.Translate(new Vector2(0.085f, -0.04f));
            ammoCount.transform.Translate(new Vector2(0.078f, -0.046f));
            secondWeaponIcon.transform.Translate(new Vector2(-0.1f, -0f));
            sammoback.transform.Translate(new Vector2(-0.128f, -0.04f));
            extraAmmo.transform.Translate(new Vector3(-0.138f, -0.046f));
            extraWeapon.transform.Translate(new Vector2(0, -0.12f));
            extraWeaponGlow.transform.Translate(new Vector2(0, -0.12f));
        }

        CalcFonts();
        CalcTopBar();
    }

    void AdjustResolution(GUITexture obj)
    {
        // Scales position as well as size, so the element keeps its proportional place. Calling it
        // twice on one element compounds the scale.
        obj.pixelInset = new Rect(obj.pixelInset.x * percent, obj.pixelInset.y * percent, obj.pixelInset.width * percent, obj.pixelInset.height * percent);
    }

    void AdjustResolution(GUIText obj)
    {
        obj.pixelOffset = new Vector2(obj.pixelOffset.x * percent, obj.pixelOffset.y * percent);
    }
	
	public void SetScore(int score)
	{
		scoreText.text = "SCORE: " + score;
	}
	
	public void SetTime(int secs, int microsecs)
	{
        // Pads the second field to two digits, so (5, 7) shows as "5:07".
        if (microsecs < 10)
            timerText.text = secs + ":0" + microsecs;
        else
            timerText.text = secs + ":" + microsecs;
    }

    public void SetHpNumber(int curHp, int maxHp)
    {
        // Negative HP is shown as zero: (-5, 100) gives "0/100".
        if(curHp <= 0)
            curHp = 0;

        hpText.text = curHp + "/" + maxHp;
    }

    /// <summary>
    /// Never ends on its own: every speed seconds it starts another clock zoom. The caller has to
    /// stop it. The same WaitForSeconds object is reused on each loop.
    /// </summary>
    public IEnumerator PulseTimer(float speed)
    {
        WaitForSeconds pause = new WaitForSeconds(speed);

        while(true)
        {
            StartCoroutine(MainMenu.TapZoomIN(clock, 20, null));
            yield return pause;
        }
    }
	
	public void SetHealth(float percent)
	{
		percent = Mathf.Clamp01(percent);
        healthBar.pixelInset = new Rect(healthBar.pixelInset.x, healthBar.pixelInset.y, healthBarWidth * percent, healthBar.pixelInset.height);
		
		// Below 0.34 the low-HP effect is shown. Any higher value removes it again, so each call
		// sets the effect to match the current health.
		if(percent < 0.34f)
		{
			healthBar.color = redBar;
			avatar.texture = ava3;
			Game.instance.showLowHpEffect();
		}
		else
		{
			Game.instance.removeLowHpEffect();
			
			if(percent < 0.68f)
			{
				healthBar.color = yellowBar;
				avatar.texture = ava2;	
			}
			else
			{
				healthBar.color = blueBar;
				avatar.texture = ava1;
			}
		}
	}
	
	public void SetBagCount(int number)
    {
        // Endless mode has no bag target, so the text is left as it is and the icon does not zoom.
        if (Game.gameMode == GameMode.Endless)
            return;

        // Level numbers start at 1, so level 1 reads entry 0 of the current mode's parameter list.
        int bags = GameCalculator.levels_params[Game.gameMode][Level.curentLevelNumber-1].bags;

        bagScoreText.text = number + "/" + bags;

		// In Safelanding, reaching the bag target finishes the level.
		if(Game.gameMode == GameMode.Safelanding && number >= bags)
			Game.instance.levelIsDone = true;

        OnBagAction();
	}

    public void SetWaveCount(int number, int total)
    {
        wave.text = "Wave " + number;
    }

	public void SetAmmoAmount(int ammo)
    {
        // A negative ammo count shows "---".
        ammoCount.text = ammo < 0 ? "---" : ammo.ToString();
    }
	
	//Pulse SECONDARY WEAPON
	public IEnumerator PulsarExtraGlow()
	{
		// Blinks the glow three times with half-second steps, about 2.5 s in all, and ends with
		// the glow off and the icon grey.
		Color pulse = Color.white * 0.75f;

        extraWeaponGlow.enabled = true;
        extraWeapon.color = pulse;

        yield return new WaitForSeconds(0.5f);

        extraWeaponGlow.enabled = false;
        extraWeapon.color = Color.gray;

        yield return new WaitForSeconds(0.5f);

        extraWeaponGlow.enabled = true;
        extraWeapon.color = pulse;

        yield return new WaitForSeconds(0.5f);

        extraWeaponGlow.enabled = false;
        extraWeapon.color = Color.gray;

        yield return new WaitForSeconds(0.5f);

        extraWeaponGlow.enabled = true;
        extraWeapon.color = pulse;

        yield return new WaitForSeconds(0.5f);

        extraWeaponGlow.enabled = false;
        extraWeapon.color = Color.gray;
	}
	
	private void Update()
	{
		// Escape is checked before the pause test, so it works while the game is paused.
		if(Input.GetKeyDown(KeyCode.Escape))
			Game.instance.PauseGame();
		
		if(Game.instance.pause)
			return;
		
		Vector2 touchPos = Vector2.zero;
		int fingerCount = Input.touchCount;
		for(int i = 0; i < fingerCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			// Only touches that have just begun are used, so holding a finger does not repeat a
			// press.
			if(touch.phase == TouchPhase.Began)
			{
				touchPos = touch.position;
				CheckButtons(touchPos);
			}		
		}
	}
	
	private void CheckButtons(Vector2 pos)
	{
		// The latch means that after the first hit, the later buttons return false for the same
		// touch.
		if(primaryWeaponIcon.enabled)
            if (CheckButtonTouch(primaryWeaponIcon, pos))
            {
                PlayerWeaponController.instance.NextWeaponWithAmmo();
                Game.instance.hideTip1();
            }
				

		if(secondWeaponIcon.enabled)
        {
            // While the game is frozen, the secondary controls only dismiss tip 0 and neither
            // switch weapons nor shoot. The fire button is only checked while secondWeaponIcon is
            // enabled.
            if(!Game.gameFreezed)
            {
                if (CheckButtonTouch(secondWeaponIcon, pos))
                    ExtraWeaponsController.instance.NextWeaponWithAmmo();

                if (CheckButtonTouch(extraWeapon, pos))
                    ExtraWeaponsController.instance.Shoot();
            }
            else
            {
                 if (CheckButtonTouch(secondWeaponIcon, pos))
                    Game.instance.hideTip0();

                if (CheckButtonTouch(extraWeapon, pos))
                    Game.instance.hideTip0();
            }
        }		
	}

    bool CheckButtonTouch(GUITexture button, Vector3 touchPos)
    {
        if (!backButtonDown)
        {
            // HitTest takes a screen position; the Vector2 touch widens to Vector3 with z of 0.
            backButtonDown = button.HitTest(touchPos);

            if (backButtonDown)
            {
                // Schedules the latch reset only if one isn't already pending, so repeated hits
                // can't push it back. The latch is released about 0.3 s after the first hit.
                if (!IsInvoking("OnTouched"))
                    Invoke("OnTouched", 0.3f);

                StartCoroutine(MainMenu.TapZoomIN(button, 30, null));
                return true;
            }
        }

        return false;
    }
	
	void OnTouched()
	{
        //Touch Button reset
        backButtonDown = false;
		//Touch MainMenu reset
		MainMenu.hudTouched = false;
	}

    void OnBagAction()
    {
        if (iszooming)
        {
            return;
        }

        iszooming = true;
        // The callback clears iszooming, which lets the next bag update zoom again.
        StartCoroutine(MainMenu.TapZoomIN(bagicon, 20, delegate() {  iszooming = false;}));
    }
	
	public void HidePrimary(bool hide)
	{
        primaryWeaponIcon.enabled = !hide;
        pammoback.enabled = !hide;
        ammoCount.enabled = !hide;
    }
	
	public void HideExtra(bool hide)
	{
        extraWeaponGlow.enabled = !hide;
        secondWeaponIcon.enabled = !hide;
        sammoback.enabled = !hide;
        extraWeapon.enabled = !hide;
        extraAmmo.enabled = !hide;
	}

    public void HideBags(bool hide)
    {
        bagicon.enabled = !hide;
        // The bag text and the x icon follow the icon's new state.
        bagScoreText.enabled = bagicon.enabled;
        xicon.enabled = bagicon.enabled;
    }

    public void HideHealth(bool hide)
    {
        avatar.enabled = !hide;
        healthBar.enabled = avatar.enabled;
        healthBorder.enabled = avatar.enabled;
        hpText.enabled = !hide;
    }

    public void HideTimer(bool hide)
    {
        timerText.enabled = !hide;
        clock.enabled = !hide;
    }

    void CalcTopBar()
    {
        // Pixels left above the avatar's top edge. At 640 high, with position y 0.95 and inset
        // height 50, it is 640 − 608 − 50 = −18.
        float workDif = Screen.height - avatar.transform.position.y * Screen.height - avatar.pixelInset.height;

        if (workDif < 0)
        {
            // The top-bar elements' y insets and offsets are replaced by workDif rather than
            // shifted by it. healthBar alone keeps its own y added on.
            SetYOffset(avatar, workDif);
            SetYOffset(bagicon, workDif);
            SetYOffset(bagScoreText, workDif);
            SetYOffset(xicon, workDif);
            SetYOffset(wave, workDif);
            SetYOffset(timerText, workDif);
            SetYOffset(pause, workDif);
            SetYOffset(healthBar, workDif + healthBar.pixelInset.y);
            SetYOffset(healthBorder, workDif);
        }
    }

    void CalcFonts()
    {
        // 320 gives 1, which sets only the upper fonts. Up to 480 uses font24 over normalFont.
        // Taller screens use bigFont over font24.
        float height = Screen.height / 320.0f;

        if (height == 1)
            SetUpperFonts(normalFont);
        else if(height <= 1.5)
        {
            SetUpperFonts(font24);
            SetLowerFonts(normalFont);
        }
        else
        {
            SetUpperFonts(bigFont);
            SetLowerFonts(font24);
        }

        AdjustResolution(bagScoreText);

        // Ammo texts are placed on their backing textures with z 4 and offset to 47% by 57% of the
        // backing size. A 100x60 backing gives an offset of (47, 34.2).
        Vector2 off = new Vector2(sammoback.pixelInset.width * 0.47f, sammoback.pixelInset.height * 0.57f);
        Vector3 pos = sammoback.gameObject.transform.position;
        pos.z = 4;

        extraAmmo.transform.position = pos;
        extraAmmo.pixelOffset = off;

        off = new Vector2(pammoback.pixelInset.width * 0.47f, pammoback.pixelInset.height * 0.57f);
        pos = pammoback.gameObject.transform.position;
        pos.z = 4;

        ammoCount.transform.position = pos;
        ammoCount.pixelOffset = off;
    }

    void SetUpperFonts(Font _font)
    {
        bagScoreText.font = _font;
        scoreText.font = _font;
        timerText.font = _font;
        wave.font = _font;
    }

    void SetLowerFonts(Font _font)
    {
        ammoCount.font = _font;
        extraAmmo.font = _font;
        hpText.font = _font;
    }

    void SetYOffset(GUITexture _texture, float yOffset)
    {
        // Replaces only the y of the inset and keeps x, width and height.
        _texture.pixelInset = new Rect(_texture.pixelInset.x, yOffset, _texture.pixelInset.width, _texture.pixelInset.height);
    }
    void SetYOffset(GUIText _text, float yOffset)
    {
        _text.pixelOffset = new Vector2(_text.pixelOffset.x, yOffset);
    }
}
