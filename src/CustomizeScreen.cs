/*
 * A screen built on the bottom-bar layout. On Start it swaps in localized textures, switches to
 * larger fonts and scales the tap area on screens wider than 680 px, lays out background, status
 * panel, bottom bar and fogs, fills the XP bar from saved progress, and refreshes the money label
 * every half second. Each frame, Update checks touches on four navigation buttons and the Escape
 * key; each one fades the Darkness overlay out and passes a GameManager target as the callback.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class CustomizeScreen : BaseWithBottomBarGUI
{
	const float scalestep = 0.025f;
	
	public float scrollLenght;
	public float scrollValue;
	public float scrollSpeed;
	public float caruselSize;

	public Vector2 gunIconSize;
	
	public Rect tapRect;
	
	public Transform center;
	
	public GUITexture buyButton;
	public GUITexture ramka2;
	public GUITexture characterbut;
	public GUITexture toinapp;
	public GUITexture toshop;
	public GUITexture bar1;
	public GUITexture bar2;
	public GUITexture fill1;
	public GUITexture fill2;
	public GUITexture bars;
	public GUITexture xpfill;

	
	public GUIText nameText;
	public GUIText damageText;
	public GUIText firerateText;
	
	public GUIText rateNum;		
	public GUIText damageNum;	 
	public GUIText accuracyNum;	 
	public GUIText ammoNum;		
	
	public GUIText costText;
	public GUIText costDig;
	public GUIText purchaseText;
	public SysFontText moneyText;
	
	Darkness darkness;
	
	public Texture buybutTexture;
	public Texture lockbuybutTexture;
	public Texture buyAmmoTexture;
	public Texture lockTexture;
	
		public Font normalFont,bigFont;
		public Font normalFontSmall,bigFontSmall;
	
	public Material bigtextmatRed;
	public Material bigtextmatBlue;
	public Material bigtextmatWhite;
	
	
	
	Vector2 resolution;
	
	List<WeaponIcon> weapons;
	WeaponIcon selectedWeapon;
	
	int playerHasMoney;
	
	float ratio;
	/// <summary>
	/// Full widths of the fill bars, captured in Start so SetFillBar can scale from them.
	/// </summary>
	float defsizebar1,defsizebar2,defxpfillsize;
	
	void Start () {
		MusicPlay.getInstance().setAudioSourceVol("Main Camera",1,0);
		resolution =  new Vector2(Screen.width,Screen.height);
		// Clears backButtonDown and MainMenu.hudTouched so that the first tap on this screen is
		// accepted.
		OnTouched();
		
		
		// Scale against an 800 px reference width; a 1280 px screen gives 1.6, which is applied to
		// tapRect and gunIconSize.
		ratio = Screen.width / 800f;
		Debug.LogError("screen width = " + Screen.width +"height = "+Screen.height + "ratio = " + ratio);
		
		
		// Each locale check overwrites the status texture, so a later check wins if several flags
		// are set; Russian also swaps the buy button textures.
		if (Localizer.Instance.isjp)
		{
			statusForm.texture = status_jp;
		}
		if (Localizer.Instance.isko)
		{
			statusForm.texture = status_ko;
		}
		if (Localizer.Instance.istw)
		{
			statusForm.texture = status_tw;
		}
		if (Localizer.Instance.isrus)
		{
			statusForm.texture = status_ru;
			buybutTexture = buyru;
			buyAmmoTexture = buyru;
			lockbuybutTexture = buylockedru;
		}
		
		if (Screen.width > 680)
		{
			bigFont.material = bigtextmatWhite;
			nameText.font = bigFont;
			rateNum.font = bigFont;
			damageNum.font = bigFont;
			accuracyNum.font = bigFont;
			ammoNum.font = bigFont;
			costText.font = bigFontSmall;
			costDig.font = bigFont;
			costDig.material = bigtextmatRed;
			
			purchaseText.font = bigFontSmall;
				damageText.font = bigFont;
				damageText.material = bigtextmatBlue;
				firerateText.font = bigFont;
				firerateText.material = bigtextmatBlue;
			
			
			scrollSpeed *= 0.5f;
			
			tapRect = new Rect(tapRect.left * ratio, tapRect.top * ratio, tapRect.width * ratio, tapRect.height * ratio );
			
			// A 768 px tall screen gets extra nudges in viewport units, since GUITexture and
			// GUIText positions run from 0 to 1.
			if (Screen.height == 768)
			{
				ramka2.pixelInset = new Rect(ramka2.pixelInset.x,ramka2.pixelInset.y,ramka2.pixelInset.width+12, ramka2.pixelInset.height+12) ;
				ramka2.transform.Translate( new Vector2(-0.015f,0)); 
				nameText.transform.Translate(new Vector2(0, -0.02f));
				firerateText.transform.Translate(new Vector2(0, -0.015f));
				toinapp.transform.Translate(new Vector2(0, 0.017f));
			}
		}

		// CalcBottomMenuFogs here resolves to this class's own version, which hides the base one.
		CalcBackgroundRect();
		CalcStatusFormRect();
		CalcBottomMenuRect();
		CalcBottomMenuFogs();

		gunIconSize *= ratio;
		
		darkness = Darkness.instance;
		if (darkness != null)
            Darkness.instance.FadeIn(null, 0);
		useGUILayout = false;
		
		// Captured after layout, so these widths are the bars' laid-out full sizes.
		defsizebar1 = fill1.pixelInset.width;
		defsizebar2 = fill2.pixelInset.width;
		defxpfillsize = xpfill.pixelInset.width;
		
		
		// Progress in the current level is saved playerExp minus playerGotExp. For example, 150 -
		// 50 = 100 against level[2] = 200 fills half the bar. At the top level no bar is set,
		// because level[Length] would be out of range.
		int gotexp = EncryptedPlayerPrefs.GetInt("playerGotExp", 0);
		int playerLevel = EncryptedPlayerPrefs.GetInt("playerLevel", 1);
		int playerExp = EncryptedPlayerPrefs.GetInt("playerExp",0) - gotexp; 
		if (playerLevel != GameCalculator.level.Length)
		{
			int levelExp = GameCalculator.level[playerLevel];
			float percentExp = (float)playerExp / (float)levelExp;
			SetFillBar(percentExp, xpfill, defxpfillsize);
		}
		
		// Money refreshes now and every 0.5 s after; Update is also run once right away so input
		// is checked during Start.
		InvokeRepeating("UpdateMoney",0f,0.5f);
		Update();

	}
	
	void AdjustResolution(GUITexture obj) {
		obj.pixelInset = new Rect (obj.pixelInset.x*ratio, obj.pixelInset.y*ratio, obj.pixelInset.width*ratio, obj.pixelInset.height*ratio);	
	}
	/// <summary>
	/// Hides the base method rather than overriding it. Here the veshalka fog is smaller and placed
	/// differently: 13% of screen height, 12.5% of screen width, 18% from the left and 4% up.
	/// </summary>
	protected void CalcBottomMenuFogs()
	{
		
		
		if (levelling_fog != null)
		{
			levelling_fog.gameObject.transform.position = new Vector3(0,0,4);
			SetBalancedPixelInsectToTexture(levelling_fog, 0.190f, 0.01f, 0.01f);
			levelling_fog.pixelInset = new Rect(levelling_fog.pixelInset.x, levelling_fog.pixelInset.y, Screen.width * 0.185f, levelling_fog.pixelInset.height);
		}
		
		if (veshalka_fog != null)
		{
			veshalka_fog.gameObject.transform.position = new Vector3(0,0,4);
			SetBalancedPixelInsectToTexture(veshalka_fog, 0.130f, 0.18f, 0.04f);
			veshalka_fog.pixelInset = new Rect(veshalka_fog.pixelInset.x, veshalka_fog.pixelInset.y, Screen.width * 0.125f, veshalka_fog.pixelInset.height);
		}
		
		if (shop_fog != null)
		{
			shop_fog.gameObject.transform.position = new Vector3(0,0,4);
			SetBalancedPixelInsectToTexture(shop_fog, 0.190f, 0.30f, 0.01f);
			shop_fog.pixelInset = new Rect(shop_fog.pixelInset.x, shop_fog.pixelInset.y, Screen.width * 0.22f, shop_fog.pixelInset.height);
		}
		
	}
	
	/// <summary>
	/// Clamps to 0..1, so 1.3 gives the full defsize width and a negative value gives zero width.
	/// </summary>
	public void SetFillBar(float perc ,GUITexture bar, float defsize) {
        perc = Mathf.Clamp01(perc);
        bar.pixelInset = new Rect(bar.pixelInset.x, bar.pixelInset.y, defsize * perc, bar.pixelInset.height);
    }
	
	
	void Buttons() {
			// pos takes the position of the last touch that began this frame; it stays (0,0) when
			// no touch began.
			Vector2 pos = Vector2.zero;
 
		    for (int i = 0, len = Input.touchCount; i < len; ++i) {
		        var touch = Input.GetTouch(i);
		        if (touch.phase == TouchPhase.Began)
					pos = touch.position;
		    }

		if (CheckButtonTouch(characterbut, pos)) {
			
			darkness.FadeOut(GameManager.Levelling);
		}
		if (CheckButtonTouch(toshop, pos)) {
			darkness.FadeOut(GameManager.Shop);
		}
        // This button uses HitTest directly, so it bypasses the backButtonDown gate and the tap
        // animation.
        if (toinapp.HitTest(pos))
        {
      	    GetMoreScreen.m_showMoneyTip = false;
      	    darkness.FadeOut(GameManager.InAPScreen);
        }
		if (CheckButtonTouch(mapButton, pos)) {
			darkness.FadeOut(GameManager.SelectLevel);
		}
	}

    private void UpdateMoney()
    {
        playerHasMoney = EncryptedPlayerPrefs.GetInt("playerMoney");
        moneyText.Text = Mathfx.ConvertMoney(playerHasMoney.ToString());
    }

	void Update() {
		
		Buttons();
		
		if (Input.GetKeyDown(KeyCode.Escape)) {
			// Darkness halves the pause argument, so this waits 0.75 s after the fade before the
			// callback.
			darkness.FadeOut(GameManager.SelectLevel,1.5f);
		}
		
	}
	
	
	private bool backButtonDown;
	
	/// <summary>
	/// After one hit, backButtonDown blocks every later check until OnTouched clears it 0.3 s
	/// later, so only one gated button fires per touch. It also starts MainMenu's zoom animation on
	/// this component.
	/// </summary>
	private bool CheckButtonTouch(GUITexture button, Vector3 touchPos) {
		
		if (!backButtonDown) {
			
			backButtonDown = button.HitTest(touchPos);
			if (backButtonDown) {
				Invoke("OnTouched",0.3f);
				StartCoroutine(MainMenu.TapZoomIN(button, 30, null));				
				return true;
			}
		}
		return false;
	}
	
	private void OnTouched() {
		backButtonDown = false;
		MainMenu.hudTouched = false;
	}
	
	Vector2 lastPosition;
	
	
	public float distance = 0.085f;
	
	void TapControll() {
		
		
		if (Input.touchCount != 0) {
			var touch = Input.GetTouch(0);
			
			
			if (tapRect.Contains(touch.position)){
				
				
				scrollValue += touch.deltaPosition.y * scrollSpeed;
				
				
			}
			
		}
	}
	
		float a = 0;
		
	
	
	public Texture2D status_jp,status_ko,status_tw,status_ru;
		public Texture2D buyjp,buyko,buytw,buyru;
		public Texture2D buylockedjp,buylockedko,buylockedtw,buylockedru;
	
	
}
