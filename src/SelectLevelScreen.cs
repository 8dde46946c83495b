/*
 * Drives the level-select map and the mode-select card screen, reading player progress from
 * EncryptedPlayerPrefs. Start computes layout, totals the cards earned across levels and fills the
 * money, lives and experience displays. OnGUI draws either the map of level icons or, once a level
 * is picked, five mode cards. A card tap fades out and calls StartLevel, which reports the level
 * and mode to an Android Java helper and starts the game. The selected level is the shared state:
 * it decides what OnGUI draws, how Escape behaves and which level StartLevel loads. An
 * exchange-code panel sends input to the same Java helper and applies the reward when GetCode is
 * called back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine.UI;

public class SelectLevelScreen : BaseGUI
{
    /// <summary>
    /// Equals the number of card columns CalcRects lays out: four modes plus endless.
    /// </summary>
    private const int cardsCount = 5;

    public Text m_tipText;
    public Text m_levelText;

    public GameObject setobj;
    public Transform target;
    public float speed;
    
    public GameObject liveWindow;
    public GameObject image;

    /// <summary>
    /// Static copy of the chosen level's name, set when a level icon is tapped.
    /// </summary>
    public static string selectedLevelName;
    public LevelIconButton[] levels;
    public Texture[] cardsIcons;
    public Text m_moneyText;
    public Text m_heartText;
    public Image m_levelImage;

    public Texture clubs;
    public Texture diamonds;
    public Texture spades;
    public Texture hearts;
    public Texture jocker;
    public Texture cardback;

    public Texture mapbutIcon;

    static public SelectLevelScreen m_selectScreen =null;
    private LevelIconButton _selectedlevel;
    /// <summary>
    /// Null means the map is shown; non-null means the mode cards for that level are shown. The
    /// setter shows or hides the mode labels to match.
    /// </summary>
    private LevelIconButton selectedlevel
    {
        get {
            return _selectedlevel;
        }
        set
        {
            ToggleTexts(value != null);
            _selectedlevel = value;
        }
    }

    private Vector2 resolution;
    private Vector2 percent;

    private Darkness darkness;
    private int quoteNumber;

    public Vector2 shopIconPosition;
    public GUITexture exitButton, cardsIcon, heartIcon;

    public Image exchange;
    /// <summary>
    /// While false, OnGUI draws neither the map nor the cards, so the exchange panel is the only
    /// thing on screen.
    /// </summary>
    private bool is_show_exchange = true;

    private MyRect clubsRect;
    private MyRect diamondsRect;
    private MyRect spadesRect;
    private MyRect heartsRect;
    private MyRect endlessRect;
    private Rect clubsTextRect;
    private Rect diamondsTextRect;
    private Rect spadesTextRect;
    private Rect heartsTextRect;
    private Rect endlessTextRect;

    private Rect cardNumRect;

    private MyRect mapbutRect;

    private int playerHasCards;
    /// <summary>
    /// Filled per selected level with the stored value for each mode; a value of 1 shows the mode's
    /// face texture instead of the card back.
    /// </summary>
    private Dictionary<GameMode, int> enabledModes = new Dictionary<GameMode, int>(4);


    private void OnApplicationPause(bool paused)
    {
        // Lives may have regenerated while the app was paused, so they are recomputed on resume.
        if (!paused)
        {
            RefreshLives();
        }
    }
    void Awake()
    {
        m_selectScreen = this;
    }
    void Update()
    {
        Vector2 touchPosition = Vector2.zero;

        // Escape first backs out of the mode cards to the map, and only on the map fades to the
        // main menu. It is ignored while the lives window is open.
        if (Input.GetKeyDown(KeyCode.Escape) && !LivesEndWindow.isActive)
        {
            if (selectedlevel != null)
            {
                selectedlevel = null;
                setobj.SetActive(true);
            }
            else
            {
                darkness.FadeOut(GameManager.MainMenu, 1.5f);
            }
        }

        // Refreshes only in frames falling in the last 0.02 s of each second, so it runs about
        // once a second rather than every frame.
        if (Time.realtimeSinceStartup % 1f > 0.98f)
        {
            RefreshLives();
        }

        int touchCount = Input.touchCount;
        // Keeps the position of the last touch that began this frame; with none it stays at zero.
        for (int i = 0; i < touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            if (touch.phase == TouchPhase.Began)
            {
                touchPosition = touch.position;
            }
        }

        if (darkness.isFaded && CheckButtonTouch(exitButton, touchPosition))
        {
            Darkness.instance.FadeOut(GameManager.MainMenu, 0.0f);
        }
    }
    private bool CheckButtonTouch(GUITexture button, Vector3 touchPos)
    {
        // backButtonDown latches after a hit so repeated touches don't start more zoom animations.
        // OnTouched clears it when TapZoomIN finishes.
        if (!backButtonDown)
        {
            backButtonDown = button.HitTest(touchPos);
            if (backButtonDown)
            {
                StartCoroutine(MainMenu.TapZoomIN(button, 30.0f, OnTouched));
                return true;
            }
        }
        return false;
    }
    private void OnTouched()
    {
        backButtonDown = false;
    }
    public void RefreshLives()
    {
        // CheckLifes runs before the read so the stored lives count includes any regeneration; 5
        // is the default when nothing is stored.
        LifeTimeController.CheckLifes();
        int lives = EncryptedPlayerPrefs.GetInt("PlayerLives", 5);
        heartCount.Text = lives.ToString();


        int m = EncryptedPlayerPrefs.GetInt("playerMoney", 0);
        string m_str = string.Empty + m;
        this.m_moneyText.text = m_str;

        string h_str = string.Empty + lives;
        this.m_heartText.text = h_str;
    }
    public void MainBack()
    {
    	Application.LoadLevel("MainMenu");
    }

    void Start()
    {
        MusicPlay.getInstance().setAudioSourceVol("Main Camera", 1, 0);

        RefreshLives();

        CalcLevelButtonRects();

        // A positive resetLevels flag zeroes every level's stored card count once and then clears
        // itself.
        if (EncryptedPlayerPrefs.GetInt("resetLevels", 0) > 0)
        {
            Debug.Log("reset cards");
            foreach (LevelIconButton l in levels)
            {
                EncryptedPlayerPrefs.SetInt(l.levelName, 0);
            }
            EncryptedPlayerPrefs.SetInt("resetLevels", 0);
        }

        // playerHasCards is the sum of the card counts stored under each level name. It is saved
        // so other screens can read the total.
        foreach (LevelIconButton l in levels)
        {
            playerHasCards += EncryptedPlayerPrefs.GetInt(l.levelName, 0);
        }
        EncryptedPlayerPrefs.SetInt("playerHasCards", playerHasCards);

        resolution = new Vector2(Screen.width, Screen.height);
        // Scale against an 800x480 reference: 400x240 gives 0.5 on both axes. Any height above 480
        // forces 1, so 1280x720 also gives 1.
        percent = new Vector2(resolution.x / 800, resolution.y / 480);
        if (resolution.y > 480)
        {
            percent.x = 1;
            percent.y = 1;
        }
        darkness = Darkness.instance;
        if (darkness != null)
        {
            Darkness.instance.FadeIn(null, 0.0f);
        }

        // Goes through the setter so the mode labels start hidden.
        selectedlevel = null;

        CalcRects();

        useGUILayout = false;

        playerHasCards = EncryptedPlayerPrefs.GetInt("playerHasCards");
        totalCards.Text = "x " + playerHasCards;
        robberyText.Text = Localizer.Instance.Robbery();
        defendText.Text = Localizer.Instance.Defend();
        survText.Text = Localizer.Instance.Survival();
        atackText.Text = Localizer.Instance.Attack();
        endleText.Text = Localizer.Instance.Endless();

        ToggleTexts(false);
        // Width scale against 480; used by CalcTopButtons and AdjustResolution. It must be set
        // before CalcTopButtons runs.
        _percent = Screen.width / 480f;

        CalcTopButtons();
        CalcBackgroundRect();
        // Delayed three seconds so the achievement checks run after the screen has faded in.
        Invoke("CheckForAchievement", 3);

        int m = EncryptedPlayerPrefs.GetInt("playerMoney", 0);
        string m_str = string.Empty + m;
        this.m_moneyText.text = m_str;

        int lives = EncryptedPlayerPrefs.GetInt("PlayerLives", 5);
        string l_str = string.Empty + lives;
        this.m_heartText.text = l_str;

        int exp = EncryptedPlayerPrefs.GetInt("playerExp", 0);
        string exp_str = string.Empty + exp;

        int lvl = EncryptedPlayerPrefs.GetInt("playerLevel");

        // Levels beyond the last entry of GameCalculator.level are clamped and shown with a full
        // bar.
        if (lvl > GameCalculator.level.Length-1)
        {
            lvl = GameCalculator.level.Length - 1;
            this.m_levelImage.fillAmount = 1;
        }
        else
        {
            int total_exp = GameCalculator.level[lvl];
            // Fill is experience over the current level's threshold: 150 of 300 gives 0.5.
            float fillAmount = ((float)exp) / ((float)total_exp);

            this.m_levelImage.fillAmount = fillAmount;
        }

        m_levelText.text = string.Empty + lvl;

        ShowAD();
    }

    private void OnDestroy()
    {
    }
	private void ShowAD()
	{
	}
	private void ToggleTexts(bool flag)
    {
        robberyText.gameObject.SetActive(flag);
        defendText.gameObject.SetActive(flag);
        survText.gameObject.SetActive(flag);
        atackText.gameObject.SetActive(flag);
        endleText.gameObject.SetActive(flag);
    }
    private void CalcRects()
    {
        // The screen is split into five equal columns, and each card is centred in its column with
        // the clubs texture's aspect ratio. For 1000x500 and a 100x150 texture: height 175, width
        // about 116.7, column 200, first x about 41.7. Cards sit at y 125 and labels at y 310, 55
        // high.
        var xOffset = Screen.width / 5f;
        var height = Screen.height * 0.35f;
        var width = clubs.width * (height / clubs.height);
        var textHeight = Screen.height * 0.11f;
        var textWidth = width;

        var r = new Rect((xOffset - width) / 2f, Screen.height * 0.25f, width, height);
        var t = new Rect((xOffset - textWidth) / 2f, Screen.height * 0.62f, textWidth, textHeight);

        clubsRect = new MyRect() { rect = r };
        clubsTextRect = new Rect(t);
        r.x += xOffset;
        t.x += xOffset;

        diamondsRect = new MyRect() { rect = r };
        diamondsTextRect = new Rect(t);
        r.x += xOffset;
        t.x += xOffset;

        spadesRect = new MyRect() { rect = r };
        spadesTextRect = new Rect(t);
        r.x += xOffset;
        t.x += xOffset;

        heartsRect = new MyRect() { rect = r };
        heartsTextRect = new Rect(t);
        r.x += xOffset;
        t.x += xOffset;

        endlessRect = new MyRect() { rect = r };
        endlessTextRect = new Rect(t);

        var mapHeight = Screen.height * 0.21f;
        // The map button keeps its icon's aspect ratio, is centred horizontally and sits at 75% of
        // the screen height.
        var mapWidth = mapbutIcon.width * (mapHeight / mapbutIcon.height);
        var r3 = new Rect((Screen.width - mapWidth) / 2f, Screen.height * 0.75f, mapWidth, mapHeight);
        mapbutRect = new MyRect() { rect = r3 };
    }
    private float _percent;
    private void AdjustResolution(GUITexture obj)
    {
        // Scales every component of the inset by _percent, so on a 960-wide screen a 40x40 inset
        // becomes 80x80.
        obj.pixelInset = new Rect(obj.pixelInset.x * _percent, obj.pixelInset.y * _percent, obj.pixelInset.width * _percent, obj.pixelInset.height * _percent);
    }
    private void CheckForAchievement()
    {
        // The city achievement needs as many cards as the last level requires. The level-15
        // achievement is checked only inside this condition.
        if (levels[levels.Length - 1].needCards <= playerHasCards)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                AchievementController.UnlockAchievement(AchievementController.cityIsYours);
            }


            if (EncryptedPlayerPrefs.GetInt("playerLevel") == 15 && Application.platform == RuntimePlatform.Android)
            {
                AchievementController.UnlockAchievement(AchievementController.godFather);
            }
        }

        int levelComplete = 0;
        // Adds the stored per-level value for the mode; with five levels each storing 1 the sum is
        // 5, which equals levels.Length.
        foreach (LevelIconButton l in levels)
        {
            levelComplete += EncryptedPlayerPrefs.GetInt(l.levelName + GameMode.Attack);
        }
        if (levelComplete == levels.Length)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                AchievementController.UnlockAchievement(AchievementController.bomberMan);
            }
        }

        levelComplete = 0;
        foreach (LevelIconButton l in levels)
        {
            levelComplete += EncryptedPlayerPrefs.GetInt(l.levelName + GameMode.Robbery);
        }
        if (levelComplete == levels.Length)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                AchievementController.UnlockAchievement(AchievementController.rich);
            }
        }
        levelComplete = 0;
        foreach (LevelIconButton l in levels)
        {
            levelComplete += EncryptedPlayerPrefs.GetInt(l.levelName + GameMode.Survival);
        }
        if (levelComplete == levels.Length)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                AchievementController.UnlockAchievement(AchievementController.killingMachine);
            }
        }
    }
    bool backButtonDown;
    void OnGUI()
    {
        float x = Screen.width / 480f;
        float y = Screen.height / 480f;
        // Font size is 5% of the screen height plus 2, rounded: 720 gives 38, and the Japanese
        // scale of 0.7 makes that 27.
        var fontSize = Mathf.RoundToInt(Screen.height * 0.05f+2);

        // This is the skin's shared Label style, so the alignment and font set here also apply to
        // later GUI calls.
        GUIStyle sty = GUI.skin.GetStyle("Label");

        sty.alignment = TextAnchor.UpperLeft;

        GUI.skin.font = fonts[0];
        if (Localizer.Instance.isjp)
        {
            fontSize = Mathf.RoundToInt(fontSize * 0.7f);
        }

        if (Localizer.Instance.isko)
        {  
        }

        if (Localizer.Instance.istw)
        {
        }

        sty.font = GUI.skin.font;

        sty.fontSize = fontSize;
 
        if (is_show_exchange)
        {
            if (selectedlevel == null)
            {
                DrawLevelIcons();
            }
            else
            {
                ShowSelectMode();
            }       
        }

        // Darkens the screen behind the mode cards while a level is selected.
        if (selectedlevel != null)
        {
            Darkness.instance.DrawDarkness();
        }

    }
    float scaleCoeff;
    private void DrawLevelIcons()
    {
        if (LivesEndWindow.isActive) return;
        int length = levels.Length;
        for (int i = 0; i < length; i++)
        {

            LevelIconButton shown = levels[i];

            float x = shown.coords.x;
            float y = shown.coords.y;

            // Positions come from CalcLevelButtonRects; icon sizes use the same background scale
            // so icons stay aligned with the map.
            Rect rect = new Rect(x, y, shown.icon.width * scaleCoeff, shown.icon.height * scaleCoeff);

            // A level is unlocked when the total card count reaches its needCards; locked levels
            // draw blockedIcon.
            bool hasEnough = playerHasCards >= levels[i].needCards;
            Debug.Log("playerHasCards = " + playerHasCards + "levels[i].needCards = " + levels[i].needCards);
            if (MainMenu.Button(rect, hasEnough ? levels[i].icon : levels[i].blockedIcon, hasEnough) && darkness.isFaded)
            {
                if (!hasEnough)
                {
                    // Tapping a locked level pulses the cards counter and ends drawing for this
                    // frame.
                    StartCoroutine(MainMenu.TapZoomIN(cardsIcon, 20.0f, null));
                    return;
                }
                
                selectedlevel = shown;
                selectedLevelName = selectedlevel.levelName;
                enabledModes.Clear();
                // Keys are the level name followed by the GameMode name.
                enabledModes.Add(GameMode.Robbery, EncryptedPlayerPrefs.GetInt(selectedLevelName + GameMode.Robbery));
                enabledModes.Add(GameMode.Defend, EncryptedPlayerPrefs.GetInt(selectedLevelName + GameMode.Defend));
                enabledModes.Add(GameMode.Attack, EncryptedPlayerPrefs.GetInt(selectedLevelName + GameMode.Attack));
                enabledModes.Add(GameMode.Survival, EncryptedPlayerPrefs.GetInt(selectedLevelName + GameMode.Survival));
                // The non-short-circuit & still needs all four modes to equal 1 before the endless
                // card unlocks.
                alldone = ((enabledModes[GameMode.Robbery] == 1) & (enabledModes[GameMode.Defend] == 1) & (enabledModes[GameMode.Attack] == 1) & (enabledModes[GameMode.Survival] == 1));

                CalcRects();

                // Hides the settings object and stops it moving while the cards are shown.
                setobj.SetActive(false);
                var set = setobj.GetComponent<Setting>();
                set.canMove = false;
                Level.curentLevelNumber = selectedlevel.levelNumber;

             }

            int cardNum = EncryptedPlayerPrefs.GetInt(levels[i].levelName);

            // Stored card counts index cardsIcons from 1, so a count of 2 draws cardsIcons[1]. The
            // badge is shifted right by 5*percent.x and down by a third of its height.
            if (cardNum > 0)
            {
                rect.width = cardsIcons[cardNum - 1].width * scaleCoeff;
                rect.height = cardsIcons[cardNum - 1].height * scaleCoeff;
                rect.x += 5 * percent.x;
                rect.y += (rect.height*percent.y / (3 * percent.y));
                GUI.DrawTexture(rect, cardsIcons[cardNum-1]);
            }

        }


    }
    
    public void ShowSelectMode() {
        // While the endless tip is showing, no cards are drawn and the labels stay hidden until
        // disTip runs.
        if (LivesEndWindow.isActive || m_tipText.gameObject.active)
        {
            ToggleTexts(false);
            return;
        }

        GUIStyle sty = GUI.skin.GetStyle("Label");

        sty.alignment = TextAnchor.UpperCenter;


        bool b = false;

        b = enabledModes[GameMode.Robbery] == 1;
        GUI.depth = -1;
        // A tap needs the fade to be finished and lives to be available. The fade then calls
        // StartLevel, which still needs selectedlevel to be non-null.
        if (MainMenu.Button(this, clubsRect, b ? clubs : cardback, null, false) && darkness.isFaded)
        {
            if (LifeTimeController.IsAllowToPlay(true))
            {
                MakeSound();
                Game.gameMode = GameMode.Robbery;
                Darkness.instance.FadeOut(StartLevel, 0.5f);
            }
            else
            {
                showByLives();
                // showByLives clears the selection, so drawing stops for this frame.
                return;
            }

        }

        b = enabledModes[GameMode.Defend] == 1;
        if (MainMenu.Button(this, diamondsRect, b ? diamonds : cardback, null, false) && darkness.isFaded)
        {
            if (LifeTimeController.IsAllowToPlay(true))
            {
                MakeSound();
                Game.gameMode = GameMode.Defend;
                Darkness.instance.FadeOut(StartLevel, 0.5f);
            } else
            {
                HideCards();
                showByLives();
                return;
            }

        }

        b = enabledModes[GameMode.Attack] == 1;
        if (MainMenu.Button(this, spadesRect, b ? spades : cardback, null, false) && darkness.isFaded)
        {
            if (LifeTimeController.IsAllowToPlay(true))
            {
                MakeSound();
                Game.gameMode = GameMode.Attack;
                Darkness.instance.FadeOut(StartLevel, 0.5f);
            } else
            {
                showByLives();
                return;
            }
        }

        b = enabledModes[GameMode.Survival] == 1;
        if (MainMenu.Button(this, heartsRect, b ? hearts : cardback, null, false) && darkness.isFaded)
        {
            if (LifeTimeController.IsAllowToPlay(true))
            {
                MakeSound();
                Game.gameMode = GameMode.Survival;
                Darkness.instance.FadeOut(StartLevel, 0.5f);
            } else
            {
                showByLives();
                return;
            }
        }


        // Until all four modes are done, the endless slot is a grey card back whose tap shows a
        // tip for two seconds.
        if (!alldone)
        {

            endleText.FontColor = Color.gray;

            GUI.color = Color.gray;
            if (MainMenu.Button(this, endlessRect, cardback, null, false))
            {
                m_tipText.gameObject.SetActive(true);
                this.Invoke("disTip", 2);
            }
        } else
        {
            if (MainMenu.Button(this, endlessRect, jocker, null, false) && darkness.isFaded)
            {
               
                if (LifeTimeController.IsAllowToPlay(true))
                {
                    MakeSound();
                    Game.gameMode = GameMode.Endless;
                    Darkness.instance.FadeOut(StartLevel, 0.5f);
                } else
                {
                    showByLives();
                    return;
                }
            }

        }


        // Resets the grey tint from the locked endless card so it doesn't carry into later GUI
        // drawing.
        GUI.color = Color.white;

        sty.alignment = TextAnchor.UpperLeft;

        // The map button returns to the level map and restores the settings object.
        if (MainMenu.Button(this, mapbutRect, mapbutIcon, HideCards, true))
        {
            HideCards();
            setobj.SetActive(true);
        }

    }
	public void disTip()
    {
        m_tipText.gameObject.SetActive(false);
        // Labels come back only if a level is still selected.
        ToggleTexts(selectedlevel != null);
    }
	public void showByLives(){
        HideCards();
        // Clears the selection first so the map, not the cards, is behind the lives window.
        LivesEndWindow win = liveWindow.GetComponent<LivesEndWindow>();
        win.Show();

	}
    public void MainBack1()
    {
        MusicPlay.getInstance().setAudioSourceVol("exchange", 0, 1);
        Application.LoadLevel("MainMenu");
    }
	private bool alldone = false;
    

    private void HideCards()
    {

        selectedlevel = null;
        Debug.Log("HideCards()");
    }
    private void MakeSound()
    {
    }
    void StartLevel()
    {
        // Runs as the FadeOut callback after a mode card is tapped.
        Game.SelectedLevelName = selectedlevel.levelName;
        
        setLevelState(0, Game.SelectedLevelName);

        GameManager.StartNewGame(selectedlevel.levelName);
    }
    public void setLevelState(int begin,String curentScene) {
        String se = curentScene;
        // Names "Location1" to "Location5" map to their digit, and any other scene name is used
        // unchanged.
        if (curentScene == "Location1")
        {
            se ="1";
        }
        else if (curentScene == "Location2")
        {
            se = "2";
        }
        else if (curentScene == "Location3")
        {
            se = "3";
        }
        else if (curentScene == "Location4")
        {
            se = "4";
        }
        else if (curentScene == "Location5")
        {
            se = "5";
        }
        
        // Defaults to "Robbery" when the mode matches none of the branches.
        string modes = "Robbery";
        if (Game.gameMode == GameMode.Robbery)
        {
            modes = "Robbery";
        }
        else if (Game.gameMode == GameMode.Defend)
        {
            modes = "Defend";
        }
        else if (Game.gameMode == GameMode.Survival)
        {
            modes = "Survival";
        }
        else if (Game.gameMode == GameMode.Attack)
        {
            modes = "Attack";
        }
        else if (Game.gameMode == GameMode.Endless)
        {
            modes = "Endless";
        }
       
        // For scene "Location2" in Defend mode this builds "level2_Defend".
        string leves = "level" + se+"_"+modes;
        string className = "com.csharp.message.MUtils";
        string getInstance = "getInstance";
        string methodName = "setLevelState";
        // Gets the Java MUtils singleton through getInstance and calls setLevelState with begin
        // and the built string.
        using (AndroidJavaClass _mNatvieActivity = new AndroidJavaClass(className))
        using (AndroidJavaObject _mUtilsClass = _mNatvieActivity.CallStatic<AndroidJavaObject>(getInstance))
        {
        _mUtilsClass.Call(methodName,new System.Object[]{begin,leves});
        }
    }

    void OnTimeout()
    {
        RefreshLives();
        HideCards();
    }


    void CalcLevelButtonRects()
    {
        // Scales the background so it covers the screen and crops the overflow equally on both
        // sides. For a 1024x512 background on a 1600x1000 screen, the scale is about 1.953, the
        // scaled width is 2000 and delta.x is -200.
        var aspectRatio = (float)background.texture.width / (float)background.texture.height;

        var screenAspectRatio = (float)Screen.width / (float)Screen.height;

        var scaleSize = new Vector2();

        var delta = new Vector2();

        if (screenAspectRatio < aspectRatio)
        {
            scaleCoeff = Screen.height / (float)background.texture.height;

            delta = new Vector2(-(background.texture.width * scaleCoeff - Screen.width) / 2f, 0f);
            scaleSize = new Vector2(background.texture.width * scaleCoeff, Screen.height);
        }
        else
        {
            scaleCoeff = Screen.width / (float)background.texture.width;

            delta = new Vector2(0f, -(background.texture.height * scaleCoeff - Screen.height) / 2f);
            scaleSize = new Vector2(Screen.width, background.texture.width * scaleCoeff);
        }

        // Level positions are hard-coded in background pixels, so levels needs at least five
        // entries. In the example above, levels[1] lands at about (444.5, 332.0).
        levels[0].coords = new Vector2(90, 170) * scaleCoeff + delta;
        levels[1].coords = new Vector2(330, 170) * scaleCoeff + delta;
        levels[2].coords = new Vector2(150, 360) * scaleCoeff + delta;
        levels[3].coords = new Vector2(780, 340) * scaleCoeff + delta;

        levels[4].coords = new Vector2(680, 200) * scaleCoeff + delta;
        shopCoords = new Vector2(330, 340) * scaleCoeff + delta;
    }

    void CalcTopButtons()
    {
        // GUITexture insets measure from the bottom-left, so this puts the cards icon 1% from the
        // left with its top edge at 99% of the screen height.
        cardsIcon.pixelInset = new Rect(Screen.width * 0.01f, Screen.height * 0.99f - cardsIcon.pixelInset.height * _percent, cardsIcon.pixelInset.width * _percent, cardsIcon.pixelInset.height * _percent);
    }
    public void showExchange(bool normal)
    {
        MusicPlay.getInstance().setAudioSourceVol( "exchange", 0, 1);
        setobj.SetActive(false);
        is_show_exchange = false;
        exchange.gameObject.SetActive(true);
        Transform tt = exchange.transform.FindChild("title");
        Transform input = exchange.transform.FindChild("InputField");
        Transform text = input.transform.FindChild("Text");

        text.GetComponent<Text>().text = string.Empty;

        // normal selects the prompt sprite and title; false selects the error sprite and title.
        // Both paths also clear the input text.
        if (normal)
        {
            exchange.sprite = (UnityEngine.Sprite)Resources.Load("tallaza/img/pop-duihuanma0",typeof(UnityEngine.Sprite));
            tt.GetComponent<Text>().text = "输  入  兑  换  码";

        }
        else
        {
            exchange.sprite = (UnityEngine.Sprite)Resources.Load("tallaza/img/pop-duihuanma1", typeof(UnityEngine.Sprite));
            tt.GetComponent<Text>().text = "兑  换  码  错  误  !";
        }

    }
    public void HideExchange()
    {
        setobj.SetActive(true);
        MusicPlay.getInstance().setAudioSourceVol("exchange", 0, 1);

        is_show_exchange = true;
        exchange.gameObject.SetActive(false);
    }
    public void ExchangeSubmit()
    {
        MusicPlay.getInstance().setAudioSourceVol("exchange", 0, 1);
        Transform input = exchange.transform.FindChild("InputField");
        Transform text = input.transform.FindChild("Text");

        string s = text.GetComponent<Text>().text;

        string test = this.gameObject.name;


        // Empty input never reaches the Java side and reopens the panel in its error state.
        if (s.Length <= 0)
        {
            showExchange(false);
            return;
        }
        String className = "com.csharp.message.MUtils";
        String getInstance = "getInstance";
        using (AndroidJavaClass _mNatvieActivity = new AndroidJavaClass(className))
        using (AndroidJavaObject _mUtilsClass = _mNatvieActivity.CallStatic<AndroidJavaObject>(getInstance))
        {

        // Passes this object's name and "GetCode", the method below that forwards the result to
        // ShowCodeInfo, along with the entered code.
        _mUtilsClass.Call("NewRequestExchangeCode", new object[] { test, "GetCode", s });
        }
    }
    public void GetCode(string code)
    {
        ShowCodeInfo(code);
    }
    public void ShowCodeInfo(string type)
    {
        codeMessageBox.SetActive(true);
        Transform resultText = codeMessageBox.transform.FindChild("info");

        string info = "输入成功\n\n获得 ";
        // Codes "1", "2" and "4" add 18000, 36000 and 90000 to playerMoney. Code "3" adds 20000
        // and sets lives to 5 rather than adding to them. Anything else only shows the error text.
        if ("1".Equals(type))
        {
            info += "金币 X 18000";
            int m = EncryptedPlayerPrefs.GetInt("playerMoney");
            EncryptedPlayerPrefs.SetInt("playerMoney", m + 18000);
        }
        else if ("2".Equals(type))
        {
            info += "金币 X 36000";
            int m = EncryptedPlayerPrefs.GetInt("playerMoney");
            EncryptedPlayerPrefs.SetInt("playerMoney", m + 36000);
        }
        else if ("3".Equals(type))
        {
            info += "金币 X 20000，体力x5";
            int m = EncryptedPlayerPrefs.GetInt("playerMoney");
            EncryptedPlayerPrefs.SetInt("playerMoney", m + 20000);
            EncryptedPlayerPrefs.SetInt("PlayerLives", 5);
        }
        else if ("4".Equals(type))
        {
            int m = EncryptedPlayerPrefs.GetInt("playerMoney");
            EncryptedPlayerPrefs.SetInt("playerMoney", m + 90000);
            info += "金币 X 90000";
        }
        else
        {
            info = "兑换码错误，或者已兑换奖励";
        }

        // Updates the money and lives labels after any reward.
        RefreshLives();
        resultText.GetComponent<Text>().text = info;
    }
    public void HideCodeInfo()
    {
        MusicPlay.getInstance().setAudioSourceVol("exchange", 0, 1);
        codeMessageBox.SetActive(false);
        this.is_show_exchange = true;

        this.HideExchange();
        
    }

    public void LoadShop()
    {
        MusicPlay.getInstance().setAudioSourceVol("exchange", 0, 1);
        GameManager.Shop();
    }
    public void LoadGetmore()
    {
        MusicPlay.getInstance().setAudioSourceVol("exchange", 0, 1);
        // Clears the money tip flag before fading to the in-app purchase screen.
        GetMoreScreen.m_showMoneyTip = false;
        Darkness.instance.FadeOut(GameManager.InAPScreen, 0.0f);
        Debug.Log(" LoadGetmore()");
    }
    public Texture2D shopiconjp,shopiconko,shopicontw,shopiconru;
    public SysFontText totalCards;
    public SysFontText robberyText;
    public SysFontText defendText;
    public SysFontText atackText;
    public SysFontText survText;

    public SysFontText endleText;
    public SysFontText heartCount;

    public GameObject codeMessageBox;
    private Vector2 shopCoords;
}
