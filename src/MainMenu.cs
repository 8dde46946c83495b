/*
 * Builds the main menu. Start picks localized button textures, scales the background to cover the
 * screen, lays out button rectangles against a 960x640 reference, loads the stored volumes, seeds
 * lives and the daily gift, fades in and calls into a native Android plugin. Drawing is
 * immediate-mode: OnGUI_nouse draws inside areaRect, and the static Button overloads both draw and
 * report a mouse-down inside their rect while Darkness is faded. A press can start TapZoomIN, a
 * short shrink-back pulse guarded by the static hudTouched lock. Its callback may start
 * AutoSlideMenu, which moves pos.y and rebuilds the rects each frame while inaction blocks further
 * presses.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// A class rather than a struct, so a coroutine can change rect in place and the drawing code sees
/// the change; isZooming is read by one Button overload and cleared when TapZoomIN ends.
/// </summary>
public class MyRect
{
	public Rect rect;
	public bool isZooming = false;
}

public class MainMenu : MonoBehaviour
{
	private const float kBgTextureWidth = 1024f;
	private const float kBgTextureHeight = 600f;
	/// <summary>
	/// Sets both the height of areaRect and where the options block starts, as a share of screen
	/// height.
	/// </summary>
	private const float kPercentOfScreenHeight = 0.6f;
	private const float kHorizontalMarginPercent = 0.04f;           //4%
	public GUITexture background;
	public Texture logo;
	public Texture newgame;
	public Texture newgameko;
	public Texture newgametw;
	public Texture newgameru;
	public Texture crystal;
	
	public Texture resume;
	public Texture resumeko;
	public Texture resumetw;
	public Texture resumeru;
	
	public Texture options;
	public Texture optionsko;
	public Texture optionstw;
	public Texture optionsru;
	
	public Texture credits;
	public Texture backToMenu;
	public Texture backToMenuko;
	public Texture backToMenutw;
	public Texture backToMenuru;
	
	public Texture resetgame;
	public Texture resetgameo;
	public Texture resetgametw;
	public Texture resetgameru;
	
	public Texture musicTexture;
	public Texture musicTextureko;
	public Texture musicTexturetw;
	public Texture musicTextureru;
	
	public Texture soundTexture;
	public Texture soundTextureko;
	public Texture soundTexturetw;
	public Texture soundTextureru;
	
	public Texture minusTexture;
	public Texture plusTexture;
	
	/// <summary>
	/// Indexed directly by a volume from 0 to 5, so at least six entries are needed.
	/// </summary>
	public Texture[] volumeShapes;
	
	
	public Vector2 pos = Vector2.zero;
	public Texture creditsText;
	
	private Rect areaRect;
	private MyRect ngame;
	private MyRect res;
	private MyRect opt;
	private MyRect crystalRect;
	private MyRect cred;
	private MyRect reset;
	
	private Vector2 resolution;
	private Vector2 percent;
	
	private Darkness darkness;
	
	private float mainMenuScaleCoeff;
	private float optionsYOffset;
	private bool showCredits = false;
	private bool showOptions = false;
	
	public delegate void CallBack();
	public static CallBack MenuCallBack;
	
	public static bool newGame = true;
	/// <summary>
	/// True while AutoSlideMenu runs; the main buttons and the back buttons ignore presses
	/// meanwhile.
	/// </summary>
	private bool inaction = false;
	private bool isNewGame;
	private Rect logoRect;
	public static string          m_packageName    = "com.csharp.message.MUtils";
	public static string m_getObjFunname = "getInstance";
	private static int sndVol = 5;
	private static int musVol = 5;
	
	private float bgScaleCoeff;
	public static bool greeLoggedIn;
	public GameObject messageBox;	
	public GameObject m_moreGameBut;
	public GameObject m_aboutGameBut;
	
	public bool showTutorial;
	private float toposY;
	/// <summary>
	/// A lock shared by both TapZoomIN overloads: while one pulse runs, any other exits at once and
	/// its callback never runs.
	/// </summary>
	public static bool hudTouched;
	
	public void ResetParams()
	{
		EncryptedPlayerPrefs.SetInt("resetLevels", 1);
		EncryptedPlayerPrefs.SetInt("resetWeapons", 1);
		EncryptedPlayerPrefs.SetInt("playerSpeed", 0);
		EncryptedPlayerPrefs.SetInt("playerHealth", 0);
		EncryptedPlayerPrefs.SetInt("playerUron", 0);
		EncryptedPlayerPrefs.SetInt("playerPower", 0);
		EncryptedPlayerPrefs.SetInt("playerMoney", 0);
		EncryptedPlayerPrefs.SetInt("playerExp", 0);
		EncryptedPlayerPrefs.SetInt("playerExpPoints", 0);
		EncryptedPlayerPrefs.SetInt("soundVolume", 5);
		EncryptedPlayerPrefs.SetInt("musicVolume", 5);
		EncryptedPlayerPrefs.SetInt("playerLevel", 1);
		EncryptedPlayerPrefs.SetInt("playerHasCards", 0);
		EncryptedPlayerPrefs.SetInt("TheGameWasInited", 0);
		EncryptedPlayerPrefs.SetInt("unlockLevels", 0);
		EncryptedPlayerPrefs.SetInt("Dogs", 0);
		EncryptedPlayerPrefs.SetInt("Snipers", 0);
		EncryptedPlayerPrefs.SetInt("fbPosted", 0);
		EncryptedPlayerPrefs.SetInt("tweetPosted", 0);
		EncryptedPlayerPrefs.SetInt("ExtraUsed", 0);
		EncryptedPlayerPrefs.SetInt("PlayerLives", 5);
		EncryptedPlayerPrefs.SetInt("LivesInited", 1);
		EncryptedPlayerPrefs.SetInt("WasQuit", 0);
		
		
		
		// Each texture under Resources/Suits has a key named after it, cleared here; "Default" is
		// set again after the loop, so it stays owned even if a texture of that name was cleared.
		Object[] suits = Resources.LoadAll("Suits", typeof(Texture));
		foreach (Object o in suits)
		{
			EncryptedPlayerPrefs.SetInt(o.name, 0);
		}
		EncryptedPlayerPrefs.SetString("Suit", "Default");
		EncryptedPlayerPrefs.SetInt("Default", 1);
		
		// Clears progress for locations 1 to 5 in each of four modes; each key joins "Location",
		// the index and the mode's string form.
		for (int i =1; i < 6; i++)
		{
			EncryptedPlayerPrefs.SetInt("Location" + i + GameMode.Robbery, 0);
			EncryptedPlayerPrefs.SetInt("Location" + i + GameMode.Defend, 0);
			EncryptedPlayerPrefs.SetInt("Location" + i + GameMode.Attack, 0);
			EncryptedPlayerPrefs.SetInt("Location" + i + GameMode.Survival, 0);
		}
		
		Debug.Log("All Stats Was Reseted");
			
		// Makes the first main button draw the new-game texture instead of resume.
		isNewGame = true;
	}
	
	public void OnDestroy()
	{
		EventManager.RemoveListener("ShowPlayService",  AchievementController.ShowAchievementsUI);
	}
	
	/// <summary>
	/// Reply from the native ask popup, which calls this method by name on this object; any reply
	/// containing "NO" cancels, and every other reply, an empty one included, resets.
	/// </summary>
	public void OnResetGame(string msg)
	{	
		if(msg.Contains("NO"))
		{
			return;
		}
		else
		{
			ResetParams();
		}
	}
	
	/// <summary>
	/// Only a reply containing "YES" quits; anything else leaves the menu running.
	/// </summary>
	public void OnGameExit(string msg)
	{
		if(msg.Contains("YES"))
		{
			Application.Quit();
		}
	}
	
	void Update()
	{
		if(Input.GetKeyDown (KeyCode.Escape))
		{
			showExitGame();
		}
	}
	
	void Start()
	{
		Debug.Log("Main Menu start");
		MusicPlay.getInstance().setAudioSourceVol("Main Camera", 1, 0);

		Time.timeScale = 1;
		Application.targetFrameRate = 45;

		if(Localizer.Instance.isko)
		{
		}
		// The localized swaps must happen before CalcRects, because rect sizes come from the
		// chosen textures; if both flags are set, the isrus set wins because it is applied last.
		if(Localizer.Instance.istw)
		{
			newgame = newgametw;
			resetgame = resetgametw;
			options = optionstw;
			resume = resumetw;
			backToMenu = backToMenutw;
			musicTexture = musicTexturetw;
			soundTexture = soundTexturetw;
		}
		
		if(Localizer.Instance.isrus)
		{
			newgame = newgameru;
			resetgame = resetgameru;
			options = optionsru;
			resume = resumeru;
			backToMenu = backToMenuru;
			musicTexture = musicTextureru;
			soundTexture = soundTextureru;
		}
		
		// Must run before logoRect is built, since it sets bgScaleCoeff.
		CalcBackgroundRect();
		Screen.sleepTimeout = 0;
		newGame = true;
		
		sndVol = EncryptedPlayerPrefs.GetInt("soundVolume");
		musVol = EncryptedPlayerPrefs.GetInt("musicVolume");
		// Runs on first launch only: grants five lives and marks them initialized, so later starts
		// keep the stored count.
		if(EncryptedPlayerPrefs.GetInt("LivesInited") == 0)
		{
			EncryptedPlayerPrefs.SetInt("PlayerLives", 5);
			EncryptedPlayerPrefs.SetInt("LivesInited", 1);
		}
		
		SetVolume();
		
		resolution = new Vector2(Screen.width, Screen.height);
		percent = new Vector2(resolution.x / 960, resolution.y / 640);
		
		optionsYOffset = kPercentOfScreenHeight * resolution.y;

		// Scales every button by screen height over 640, e.g. a 1280-high screen doubles each
		// texture.
		mainMenuScaleCoeff = resolution.y / 640;
		
		// Right-hand panel starting at 54% of the width and 35% of the height; on a 960x640 screen
		// it is x 518.4, y 224, width 403.2, height 384.
		areaRect = new Rect(0.54f * resolution.x, 0.35f * resolution.y, 0.42f * resolution.x,  kPercentOfScreenHeight * resolution.y);
		// Centres the logo horizontally in the right half of the screen and lifts it so that only
		// its bottom 15% overlaps the top of areaRect.
		logoRect = new Rect(resolution.x / 2 + (resolution.x / 2 - logo.width * bgScaleCoeff) / 2, 0.35f * resolution.y - logo.height * bgScaleCoeff * 0.85f, logo.width * bgScaleCoeff, logo.height * bgScaleCoeff);
		
		pos.x = 0;
		pos.y = resolution.y * 0.1f;
		CalcRects();
		
		// The tutorial shows when the stored flag is 1 or missing.
		showTutorial = EncryptedPlayerPrefs.GetInt("showTutorial", 1) == 1;
		
		darkness = Darkness.instance;
		if (darkness != null)
		{
			Darkness.instance.FadeIn(null, 0f);
		}
		
		useGUILayout = false;
		
		SocialController.initAndroidPlugin();
		EventManager.AddListener("ShowPlayService", AchievementController.ShowAchievementsUI);
		
		bool moreGameEnable = enableMoreGame();
		PurchaseAndroid.getInstance().getVipState();
		bool moreGame = PurchaseAndroid.m_showVipState;

		initDailyBuy();
	}
	
	public static void AddLv()
	{
		int myLevel = EncryptedPlayerPrefs.GetInt("playerLevel");
		myLevel += 1;
		// The level is kept within 1..16, so adding at 16 leaves 16.
		myLevel = Mathf.Clamp(myLevel, 1, 16);
		EncryptedPlayerPrefs.SetInt("playerLevel", myLevel);
		MusicPlay.getInstance().setAudioSourceVol("close", 0, 1);
	}
	
	public static void SubLv()
	{
		int myLevel = EncryptedPlayerPrefs.GetInt("playerLevel");
		myLevel -= 1;
		myLevel = Mathf.Clamp(myLevel, 1, 16);
		EncryptedPlayerPrefs.SetInt("playerLevel", myLevel);
	}
	
	void OnGUI_nouse()
	{
		// Blocks presses during multi-touch or while the menu slides.
		bool guitouch = Input.touchCount > 1 | inaction;
		
		GUI.DrawTexture(logoRect, logo);
		
		GUI.BeginGroup(areaRect);
		// Button is evaluated first in each condition, so the texture is drawn every frame even
		// when the other checks fail; the rects are relative to areaRect because of BeginGroup.
		if (Button(ngame.rect, isNewGame ? newgame : resume) && darkness.isFaded && guitouch == false)
		{
			// The scene change happens in LoadGame once the 1.5-second fade ends, while the pulse
			// plays in parallel.
			darkness.FadeOut(LoadGame, 1.5f);
			StartCoroutine(MainMenu.TapZoomIN(ngame, 60));
		}
		
		if (Button(opt.rect, options) && darkness.isFaded && guitouch == false)
		{
			// Target offset that pushes the main buttons up and out of view; the options, drawn at
			// 0.6 of the height plus pos.y, end up at 0.05 of the height. The slide starts only
			// after the pulse ends, through its callback.
			toposY = - 0.55f * resolution.y;
			showOptions = true;
			showCredits = false;
			StartCoroutine(MainMenu.TapZoomIN(opt, 60, SlideMenu));
			
		}
		
		if (Button(reset.rect, resetgame) && darkness.isFaded && guitouch == false)
		{
			StartCoroutine(MainMenu.TapZoomIN(reset, 60));
			
			SocialController.ShowAskPopup("Reset Game", Localizer.Instance.ResetGame(), gameObject.name, "OnResetGame");
		}
		
		if (showCredits)
		{
			ShowCredits();
		}
		if (showOptions)
		{
			ShowOptions();
		}
		
		GUI.EndGroup();
		Darkness.instance.DrawDarkness();
	}
	
	/// <summary>
	/// Scales the background to cover the screen and centres the overflow. On 960x640 the aspect of
	/// 1.5 is below 1024/600, so the scale is 640/600 (about 1.067), the width is about 1092 and x
	/// is about -66, cropping equal strips on the left and right. Wider screens fit the width and
	/// crop the top and bottom instead.
	/// </summary>
	private void CalcBackgroundRect()
	{
		float backgroundAspect = kBgTextureWidth / kBgTextureHeight;
		float screenAspect = (float)Screen.width / Screen.height;
		Rect bgRect = new Rect(0, 0, 0, 0);
		if (screenAspect < backgroundAspect)
		{
			bgScaleCoeff = ((float)Screen.height / kBgTextureHeight);
			float move = (bgScaleCoeff * kBgTextureWidth - Screen.width) / 2;
			bgRect = new Rect(-move, 0, bgScaleCoeff * kBgTextureWidth, Screen.height);
		}
		else
		{
			bgScaleCoeff = ((float)Screen.width / kBgTextureWidth);
			float move = (bgScaleCoeff * kBgTextureHeight - Screen.height) / 2;
			bgRect = new Rect(0, -move, Screen.width, bgScaleCoeff * kBgTextureHeight);
		}
		background.pixelInset = bgRect;
	}
	
	/// <summary>
	/// Rebuilds every MyRect from pos.y, and AutoSlideMenu calls this each frame; because new
	/// objects replace the old ones, a TapZoomIN still running on an old MyRect no longer changes
	/// what is drawn.
	/// </summary>
	private void CalcRects()
	{
		ngame = new MyRect() {rect = new Rect(GetLeftOfCentralTexture(newgame), pos.y, newgame.width * mainMenuScaleCoeff, newgame.height * mainMenuScaleCoeff)};
		opt = new MyRect(){rect = new Rect(GetLeftOfCentralTexture(options), pos.y + resolution.y * 0.12f, options.width * mainMenuScaleCoeff, options.height * mainMenuScaleCoeff)};
		
		cred = new MyRect(){rect = new Rect(GetLeftOfCentralTexture(credits), pos.y + resolution.y * 0.25f, credits.width * mainMenuScaleCoeff, credits.height * mainMenuScaleCoeff)};
		reset = new MyRect(){rect = new Rect(GetLeftOfCentralTexture(resetgame), pos.y + resolution.y * 0.25f, resetgame.width * mainMenuScaleCoeff, resetgame.height * mainMenuScaleCoeff)};
		crystalRect = new MyRect(){rect = new Rect(resolution.x * 0.000f, resolution.y * 0.000f, resetgame.width * mainMenuScaleCoeff, resetgame.height * mainMenuScaleCoeff)};
	}
	
	void ShowCredits()
	{
		// Placed about 400 scaled units plus pos.y down, so the credits sit below the main column
		// and slide into view with it.
		Rect creditsTextRect = new Rect(pos.x + resolution.x * 0.039f, 400 * mainMenuScaleCoeff + pos.y - resolution.y * 0.1f, creditsText.width * mainMenuScaleCoeff, creditsText.height * mainMenuScaleCoeff);
		Rect backToMenuRect = new Rect(pos.x + resolution.x * 0.056f, 400 * mainMenuScaleCoeff + pos.y + resolution.y * 0.425f, backToMenu.width * mainMenuScaleCoeff, backToMenu.height * mainMenuScaleCoeff);
		
		GUI.DrawTexture(creditsTextRect, creditsText);
		if (Button(backToMenuRect, backToMenu, true))
		{
			if (inaction)
			{
				return;
			}
			// 0.1 of the screen height is where Start put pos.y, so this slides back to the main
			// buttons.
			toposY = resolution.y * 0.1f;
			SlideMenu();
		}
	}
	
	/// <summary>
	/// Every y here is optionsYOffset plus pos.y plus a share of the screen height, so the whole
	/// block moves with the slide; the bar texture chosen by the volume index also sets where the
	/// minus and plus buttons go.
	/// </summary>
	void ShowOptions()
	{
		//music
		
		float offset = resolution.y * 0.06f;
		
		// Music buttons
		Rect musicRect = new Rect(GetLeftOfCentralTexture(musicTexture), optionsYOffset + pos.y, musicTexture.width * mainMenuScaleCoeff, musicTexture.height * mainMenuScaleCoeff);
		GUI.DrawTexture(musicRect, musicTexture);
		
		Rect musicVolumeRect = new Rect(GetLeftOfCentralTexture(volumeShapes[musVol]), optionsYOffset + pos.y + offset, volumeShapes[musVol].width * mainMenuScaleCoeff, volumeShapes[musVol].height * mainMenuScaleCoeff);
		GUI.DrawTexture(musicVolumeRect, volumeShapes[musVol]);
		
		Rect musMinusRect = new Rect(GetLeftOfMinusButton(minusTexture, volumeShapes[musVol]), optionsYOffset + pos.y + resolution.y * 0.08f, minusTexture.width * mainMenuScaleCoeff, minusTexture.height * mainMenuScaleCoeff);
		if (Button(musMinusRect, minusTexture, true))
		{
			// Clamped to 0..5, so pressing minus at 0 stays at 0 but still rewrites the stored
			// value.
			musVol--; musVol = Mathf.Clamp(musVol, 0, 5);
			EncryptedPlayerPrefs.SetInt("musicVolume", musVol);
			SetVolume();
		}
		
		Rect musPlusRect = new Rect(GetLeftOfPlusButton(plusTexture, volumeShapes[musVol]), optionsYOffset + pos.y +resolution.y * 0.08f, plusTexture.width * mainMenuScaleCoeff, plusTexture.height * mainMenuScaleCoeff);
		if (Button(musPlusRect, plusTexture, true))
		{
			musVol++; musVol = Mathf.Clamp(musVol, 0, 5);
			EncryptedPlayerPrefs.SetInt("musicVolume", musVol);
			SetVolume();
		}
		
		//sound
		
		//  Sound Buttons
		Rect soundRect = new Rect(GetLeftOfCentralTexture(soundTexture), optionsYOffset + pos.y + resolution.y * 0.24f, soundTexture.width * mainMenuScaleCoeff, soundTexture.height * mainMenuScaleCoeff);
		GUI.DrawTexture(soundRect, soundTexture);
		Rect soundVolumeRect = new Rect(GetLeftOfCentralTexture(volumeShapes[sndVol]), optionsYOffset + pos.y + resolution.y * 0.3f, volumeShapes[sndVol].width * mainMenuScaleCoeff, volumeShapes[sndVol].height * mainMenuScaleCoeff);
		GUI.DrawTexture(soundVolumeRect, volumeShapes[sndVol]);
		
		Rect sndMinusRect = new Rect(GetLeftOfMinusButton(minusTexture, volumeShapes[sndVol]), optionsYOffset + pos.y + resolution.y * 0.32f, minusTexture.width * mainMenuScaleCoeff, minusTexture.height * mainMenuScaleCoeff);
		if (Button(sndMinusRect, minusTexture, true))
		{
			sndVol -=1; sndVol = Mathf.Clamp(sndVol, 0, 5);
			EncryptedPlayerPrefs.SetInt("soundVolume", sndVol);
			SetVolume();
		}
		
		Rect sndPlusRect = new Rect(GetLeftOfPlusButton(plusTexture, volumeShapes[sndVol]), optionsYOffset + pos.y + resolution.y * 0.32f, plusTexture.width * mainMenuScaleCoeff, plusTexture.height * mainMenuScaleCoeff);
		if (Button(sndPlusRect, plusTexture, true))
		{
			sndVol += 1; sndVol = Mathf.Clamp(sndVol, 0, 5);
			EncryptedPlayerPrefs.SetInt("soundVolume", sndVol);
			SetVolume();
		}
		
		Rect backToMenuRect = new Rect(GetLeftOfCentralTexture(backToMenu), optionsYOffset + pos.y + resolution.y * 0.45f, backToMenu.width * mainMenuScaleCoeff, backToMenu.height * mainMenuScaleCoeff);
		if (Button(backToMenuRect, backToMenu, true))
		{
			if (inaction)
			{
				return;
			}
			toposY = resolution.y * 0.1f;
			SlideMenu();

		}
		
	}
	
	
	private void SetVolume()
	{
	}
	
	/// <summary>
	/// Fade-out callback that starts the tutorial or goes to level selection.
	/// </summary>
	private void LoadGame()
	{
		if (showTutorial)
		{
			GameManager.StartTutorial();
		}
		else
		{
			Debug.Log("new guide SelectLevel ");
			GameManager.SelectLevel();
		}
	}
	
	/// <summary>
	/// Plays a press pulse: the rect starts larger by length (scaled by screen width over 960) and
	/// shrinks back to its start size over about a quarter second, keeping its centre in place.
	/// E.g. length 60 on a 1920-wide screen becomes 120, so the first frame is 120 wider and
	/// shifted 60 left.
	/// </summary>
	public static IEnumerator TapZoomIN(MyRect curentRect, float length = 60, CallBack callBack = null)
	{
		if (hudTouched)
		{
			yield break;
		}
		length *= (Screen.width / 960.0f);
		hudTouched = true;
		Rect startRect = curentRect.rect;
		float val = 0;
		while (val <= 1)
		{
			
			curentRect.rect.width = startRect.width + Mathf.Lerp(length, 0, val);
			curentRect.rect.height = startRect.height + Mathf.Lerp(length, 0, val);
			curentRect.rect.x = startRect.x - (curentRect.rect.width - startRect.width) * 0.5f;
			curentRect.rect.y = startRect.y - (curentRect.rect.height - startRect.height) * 0.5f;
			val += Time.deltaTime * 4;
			
			yield return null;
		}
		// Restores the exact start rect, since the last loop step can stop short of val 1. The
		// lock is released before the callback, so the callback can start another pulse.
		curentRect.rect = startRect;
		hudTouched = false;
		curentRect.isZooming = false;
		if (callBack != null)
		{
			callBack();
		}
	}
	
	/// <summary>
	/// Compares the stored day-of-year string with today's; on any difference, including the empty
	/// default on first run, it stores today and re-arms buyDailyGift.
	/// </summary>
	public void initDailyBuy()
	{
		string today = System.DateTime.Now.DayOfYear.ToString();
		string lastGiftDay = EncryptedPlayerPrefs.GetString("dailyGiftTime", "");
		if(lastGiftDay != today)
		{
			EncryptedPlayerPrefs.SetString("dailyGiftTime", today);
			EncryptedPlayerPrefs.SetInt("buyDailyGift", 1);
		}
	}
	
	public static IEnumerator TapZoomIN(GUITexture curentRect, float length = 60, CallBack callBack = null)
	{
		if (hudTouched)
		{
			yield break;
		}
		length *= (Screen.width / 960.0f);
		hudTouched = true;
		
		Rect startRect = curentRect.pixelInset;
		float val = 0;
		
		while (val <= 1)
		{
			// pixelInset is a struct, so it is copied, changed and assigned back each frame.
			Rect r = curentRect.pixelInset;
			
			r.width = startRect.width + Mathf.Lerp(length, 0, val);
			r.height = startRect.height + Mathf.Lerp(length, 0, val);
			r.x = startRect.x - (r.width - startRect.width) * 0.5f;
			r.y = startRect.y - (r.height - startRect.height) * 0.5f;
			curentRect.pixelInset = r;
			val += Time.deltaTime * 4;
			yield return null;
		}
		curentRect.pixelInset = startRect;
		hudTouched = false;
		if (callBack != null)
		{
			callBack();
		}
	}
	
	void SlideMenu()
	{
		StartCoroutine(AutoSlideMenu());
	}
	
	/// <summary>
	/// Eases pos.y from its current value to toposY over about half a second with SmoothStep,
	/// rebuilding the rects each frame; the final assignment snaps it exactly to the target.
	/// </summary>
	IEnumerator AutoSlideMenu()
	{
		float val = 0;
		float startp = pos.y;
		inaction = true;

		while (val <= 1)
		{
			pos.y = Mathf.SmoothStep(startp, toposY, val);
			val += Time.deltaTime * 2;
			CalcRects();
			yield return null;
		}
		inaction = false;
		pos.y = toposY;
		
	}
	
	public static bool Button(Rect position, Texture content, bool playsound = true)
	{
		GUI.DrawTexture(position, content);
		
		// Reports a press only on the mouse-down event inside the rect and only while Darkness is
		// faded, so one click counts once.
		if (Darkness.instance.isFaded && Event.current.type == EventType.mouseDown && position.Contains(Event.current.mousePosition))
		{
			return true;
		}
		return false;
	}
	
	public static bool Button(MonoBehaviour behavior, MyRect position, Texture content, CallBack callback = null, bool playsound = true)
	{
		GUI.DrawTexture(position.rect, content);
		if (Darkness.instance.isFaded && !position.isZooming && Event.current.type == EventType.mouseDown && position.rect.Contains(Event.current.mousePosition))
		{
			// Returns true even if the pulse exits early because another is running, in which case
			// the callback never runs.
			behavior.StartCoroutine(TapZoomIN(position, 30, callback));
			
			return true;
		}
		return false;
	}
	
	public static bool Button(MonoBehaviour behavior, Rect touchPos, GUITexture guiTexture, CallBack callback = null)
	{
		// Draws nothing; the hit area touchPos is separate from the GUITexture that pulses.
		GUI.depth = -1;
		if (Darkness.instance.isFaded && Event.current.type == EventType.mouseDown && touchPos.Contains(Event.current.mousePosition))
		{
			
			
			behavior.StartCoroutine(TapZoomIN(guiTexture, 30, callback));
			return true;
		}
		return false;
	}
	
	
	public static bool Button(Rect position, string text)
	{
		GUI.Label(position, text);
		if (Darkness.instance.isFaded && Event.current.type == EventType.mouseDown && position.Contains(Event.current.mousePosition))
		{
			return true;
		}
		return false;
	}
	
	private float GetLeftOfCentralTexture(Texture texture)
	{
		// Centres a scaled texture in areaRect in group coordinates, e.g. a panel width of 403.2
		// and a 200-wide texture at scale 1 give 101.6.
		return (areaRect.width - texture.width * mainMenuScaleCoeff) / 2;
	}
	
	private float GetLeftOfMinusButton(Texture texture, Texture centralTexture)
	{
		// Centres the minus button in the gap left of the bar: with the bar at 101.6 and a 40-wide
		// button this gives 30.8.
		return (GetLeftOfCentralTexture(centralTexture) - texture.width * mainMenuScaleCoeff) / 2;
	}
	
	private float GetLeftOfPlusButton(Texture texture, Texture centralTexture)
	{
		// Mirrors the minus position on the right: 101.6 + 200 + 30.8 = 332.4, which leaves the
		// same 30.8 gap to the panel edge at 403.2.
		float leftX = GetLeftOfCentralTexture(centralTexture) + centralTexture.width * mainMenuScaleCoeff;
		leftX += (GetLeftOfCentralTexture(centralTexture) - texture.width * mainMenuScaleCoeff) / 2;
		return leftX;
	}
	
	#region MessageBox
	public void BeginGame()
	{
		MusicPlay.getInstance().setAudioSourceVol("close", 0, 1);
		
		darkness.FadeOut(LoadGame, 0.5f);
	}

	/// <summary>
	/// The Escape key leads here; the confirmation dialog is shown natively.
	/// </summary>
	public void showExitGame()
	{
		MusicPlay.getInstance().setAudioSourceVol("close", 0, 1);
		exitGame();
	}
	
	public void HideExitGame()
	{
		MusicPlay.getInstance().setAudioSourceVol("close", 0, 1);
		messageBox.SetActive(false);
	}
	
	public void ShowMoreGame()
	{
		MusicPlay.getInstance().setAudioSourceVol("close", 0, 1);
		moreGame();
	}
	public void moreGame()
	{
		// Gets the plugin singleton through the static method named by m_getObjFunname; the using
		// blocks release the Java references.
		using (AndroidJavaClass player = new AndroidJavaClass(m_packageName))
		using (AndroidJavaObject jo = player.CallStatic<AndroidJavaObject>(m_getObjFunname))
		{
		jo.Call("moreGame");
		}
	}
	
	public bool getMusicEnable()
	{
		AndroidJavaClass player = new AndroidJavaClass(m_packageName);
		AndroidJavaObject jo = player.CallStatic<AndroidJavaObject>(m_getObjFunname);
		string ret = jo.Call<string>("getMusicState");
		Debug.LogError("music state=" + ret);
		// Only the string "1" counts as enabled.
		if("1".Equals(ret))return true;
		else return false;
	}
	
	public bool enableMoreGame()
	{
		Debug.Log("enableMoreGame");
		using (AndroidJavaClass player = new AndroidJavaClass(m_packageName))
		using (AndroidJavaObject jo = player.CallStatic<AndroidJavaObject>(m_getObjFunname))
		{
		int ret = jo.Call<int>("showMoreGame");
		Debug.LogError("music state=" + ret);
		if(ret == 1)return true;
		else return false;
		}
	}
	
	public void exitGame()
	{
		using (AndroidJavaClass player = new AndroidJavaClass(m_packageName))
		using (AndroidJavaObject jo = player.CallStatic<AndroidJavaObject>(m_getObjFunname))
		{
		jo.Call("exitGame");
		}
	}
	#endregion
}
