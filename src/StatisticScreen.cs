/*
 * Runs the end-of-level statistics screen. Start stops play, localises labels, scales the
 * GUITextures to the screen width and adds the run's kills to the saved totals. It then takes one
 * of two branches. Endless mode shows a kills-times-time score and hides the reward rows. The
 * other modes fill the reward texts, may open the VIP or first-clear pop-up, and run FillTheBar to
 * animate the experience gain and save any level-ups. Update accepts the map, retry and next
 * buttons only after the fade-in, once the bar has finished and while no pop-up is open. A VIP
 * purchase is sent through an Android Java call whose result comes back in payEnd.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

class StatisticScreen : BaseGUI {
  /// <summary>
  /// These are the Java class, its static instance getter and the payment method that Billing calls
  /// through the Android bridge.
  /// </summary>
  public static string m_packageName = "com.csharp.message.MUtils";

    public static string m_getObjFunname = "getInstance";

    public static string m_funName = "pay";
    static string greeAppId = "YOUR_GREE_APP_ID";
    private void ShowAD()
    {
    }

    public Texture clubs, diamonds, hearts, spades;
    public GameObject liveWindow;
    public GUITexture replayShareButton;
    public GUITexture gameover;
    public GUITexture mapbutton, retrybutton, nextbutton, equal1, equal2, equal3;
    public GUITexture expBar;    
    public GUITexture card, expramka, levelUp;
    public GUITexture bagicon, looticon, caricon, plusicon, plus11, plus12;
    public GUITexture leaderBoardGT;
    public Texture leaderBoardEn,leaderBoardRus,leaderBoardKO,leaderBoardTW;
    public GUIText totaltxt;
    public GUIText[] texts;
    public GUIText money_xp; 
    public SysFontText lvcompleted;
    public SysFontText total;
    public SysFontText totaltxttxt;
   public SysFontText killstxt;
   public SysFontText tasktxt;
    public SysFontText loot_got;
    public SysFontText cost1;
    public SysFontText total1;
    public SysFontText total2, totalExp;
    public SysFontText l1, l2, got1, got2, txt1;
    MyRect nextRect, retrRect, quitRect;
    Rect clo;
    Vector2 resolution;
    Vector2 percent;
    Darkness darkness;
    int quoteNumber;
    /// <summary>
    /// Holds the full pixel width of the experience bar, captured in Start after CalcExpBarRect
    /// sets it; SetExpBar scales against this width.
    /// </summary>
    float healthBarWidth;
    /// <summary>
    /// FillTheBar sets this when any level-up happened; it decides whether the next button leads to
    /// the levelling screen or the shop.
    /// </summary>
    bool waslevelup;
    /// <summary>
    /// Stays true while the experience bar animates; Update ignores the buttons until it is
    /// cleared.
    /// </summary>
    bool filling;
    /// <summary>
    /// Scale factor from a 480-pixel-wide reference, used by AdjustResolution; a 960-pixel-wide
    /// screen gives 2.
    /// </summary>
    static float _percent;
    public Font jpfont;
    public Font kofont;
    public Font twfont;
    public GUIText totalText;
    public Texture2D maprus;
    public Texture2D retryrus;
    public Texture2D nextrus;
    public GameObject vipbuy;
    public GameObject FirstGet;
    public GameObject m_buyTip;
    public UnityEngine.UI.Text m_tipText;

    /// <summary>
    /// Blocks a second Billing request until payEnd clears it.
    /// </summary>
    bool m_payIng = false;
    /// <summary>
    /// Set by the first touch that begins. After that, FillTheBar stops yielding between steps, so
    /// a tap finishes the animation at once.
    /// </summary>
    bool toched;
    int totalPlayerExp;
    int needExp;

  void Start () {
    m_payIng = false;
    MusicPlay.getInstance().setAudioSourceVol("Main Camera",1,0);
    GameManager.isPlaying = false;
    LifeTimeController.FixTime();
    EventManager.ClearManager();
    Destroy(replayShareButton.gameObject);

    if(Localizer.Instance.isrus){
      mapbutton.texture = maprus;
      retrybutton.texture = retryrus;
      nextbutton.texture = nextrus;
    }
    totaltxttxt.Text = Localizer.Instance.TotalMoney();
    killstxt.Text= Localizer.Instance.Kills();
    tasktxt.Text= Localizer.Instance.Task();
    resolution = new Vector2 (Screen.width, Screen.height);
    // Scale against a 960x640 reference layout.
    percent = new Vector2(resolution.x / 960, resolution.y / 640);
    // DoneFilling writes this key back to 0 once the bar has finished, so the saved value is the
    // gain that is still to be animated.
    Game.gotExp = EncryptedPlayerPrefs.GetInt("playerGotExp",0);
    darkness = Darkness.instance;
    if( darkness != null )
      Darkness.instance.FadeIn(null, 0);
    waslevelup = false;
    toched = false;
    // Runs on every Start, so each showing of this screen adds the run's kills to the saved
    // totals.
    SendLeaderBoards();
    // Must be set before the AdjustResolution calls below, which read it.
    _percent = Screen.width / 480f;
    AdjustResolution(mapbutton);
    AdjustResolution(plus11);
    AdjustResolution(plus12);
    AdjustResolution(retrybutton);
    AdjustResolution(nextbutton);
    AdjustResolution(expramka);
    AdjustResolution(looticon);
    AdjustResolution(equal1);
    AdjustResolution(equal2);
    AdjustResolution(plusicon);
    AdjustResolution(caricon); 
    AdjustResolution(equal3); 
    AdjustResolution(bagicon); 
    AdjustResolution(levelUp); 
    AdjustResolution(expBar); 
    AdjustResolution(card); 
    // These run after the insets are scaled; CalcExpBarRect reads the already scaled retry and
    // next insets and overwrites the bar and frame insets.
    CalcBackgroundRect();
    CalcGameOverBackgroundRect();
    CalcExpBarRect();
    CalcFonts();
    
    // A failed mission swaps the normal background for the game-over image.
    if(Game.isMissionComplited == false){
      background.enabled = false;
      gameover.enabled = true;
      lvcompleted.Text = Localizer.Instance.MissionFailed();
    }

    if( Game.gameMode == GameMode.Endless ){
      EventManager.AddListener("ShowLeaders", ShowLeaders);
      lvcompleted.Text = "游戏结束";
      if(Localizer.Instance.isrus || Localizer.Instance.isko || Localizer.Instance.istw)
      {
        lvcompleted.transform.Translate(0, -0.02f, 0);
      }


      // Copies of the heading text become the score value and the score title, each moved down;
      // the original heading is then disabled.
      var scoreText = GameObject.Instantiate(lvcompleted.gameObject) as GameObject;
      scoreText.transform.Translate(0, -0.21f, 0);
      var st = scoreText.GetComponent<SysFontText>();
      // The score is kills times seconds played, truncated: 12 kills over 95.6 s gives 1147.
      // SendLeaderBoards reports the same formula.
      int score = (int)(RewardsController.totalKilledEnemies * Game.playedLevelTime);
      st.Text = score.ToString();
      var scoreTitle = GameObject.Instantiate (lvcompleted.gameObject) as GameObject;
      scoreTitle.GetComponent<SysFontText> ().Text = Localizer.Instance.Score();
      scoreTitle.transform.Translate(0, -0.12f, 0);
      lvcompleted.enabled = false;
      l1.enabled = l2.enabled = false;
      expBar.enabled = expramka.enabled = false;
      totalExp.gameObject.SetActive(false);
      bagicon.enabled = caricon.enabled = plusicon.enabled = false;
      got2.gameObject.SetActive(false);
      got1.gameObject.SetActive(false);
      plus11.enabled = plus12.enabled = money_xp.enabled = false;
      txt1.gameObject.SetActive(false);
      equal1.enabled = equal3.enabled = equal2.enabled = false;
      // All reward rows are hidden first, and then only the kills and loot rows are turned back
      // on.
      caricon.enabled = plusicon.enabled = looticon.enabled = bagicon.enabled = equal2.enabled = false;
      foreach(var t in texts) t.enabled = false;
      equal3.enabled = true;
      total.gameObject.SetActive(true);
      totaltxt.enabled = true;
      totaltxt.text = Localizer.Instance.Kills();
      looticon.enabled = true;
      equal2.enabled = true;
      loot_got.Text = "x " + RewardsController.collectedLoots;
      total2.Text = "$ " + GameCalculator.GotMoney();
      total.Text = "$" + EncryptedPlayerPrefs.GetInt("playerMoney");
      
      cost1.gameObject.SetActive(false);
      card.enabled = false;
    }
    else {
      leaderBoardGT.gameObject.SetActive(false);
      // Read after CalcExpBarRect has sized the bar and before any SetExpBar call shrinks it.
      healthBarWidth = expBar.pixelInset.width;
      Calculate();
      EncryptedPlayerPrefs.SetInt("showTutorial",0);
      Debug.Log("EncryptedPlayerPrefs.SetInt--------------------------------------------------------------(, 0)");

      if(Game.isMissionComplited == false){
        lvcompleted.Text = Localizer.Instance.MissionFailed();
      }
      else{
        lvcompleted.Text = Localizer.Instance.MisionColmpleted();
      }
      if( Game.gameMode == GameMode.Endless ) {
        lvcompleted.Text = "游戏结束";
      }
      else {
        // The card shows only when it was gained and the mission completed. Its texture follows
        // the mode, and a mode not listed keeps the current texture.
        if( Game.gainedCard && Game.isMissionComplited) {
          lvcompleted.transform.position = lvcompleted.transform.position + Vector3.up * 18;
          lvcompleted.Text = Localizer.Instance.GotAce(true);
          switch(Game.gameMode) {
            case GameMode.Survival : card.texture = spades; break;
            case GameMode.Robbery : card.texture = clubs; break;
            case GameMode.Attack : card.texture = hearts; break;
            case GameMode.Defend : card.texture = diamonds; break;
          }
        }
        else
          card.enabled = false;
      }

      // The key joins the level name and the mode, so each mode of a level counts as its own first
      // clear.
      string _levelName = Game.SelectedLevelName + Game.gameMode;
      // Counts every non-endless visit to this screen, including this one.
      int _showTimes = EncryptedPlayerPrefs.GetInt("showTimes") + 1;
      // On a loss, the VIP offer opens only when the config flag is set, VIP is not owned yet and
      // the offer state allows it.
      if( Game.playerWasDead || Timer.isTimeFinished) {
        if (Announcement.config_flag && !EncryptedPlayerPrefs.HasKey("vipbuy") && PurchaseAndroid.m_showVipState ) {
          vipbuy.SetActive(true);
          PurchaseAndroid.getInstance().sendUMEvent((int)PurchaseAndroid.EventType.lose);
        }
      } else {
        Umeng.GA.FinishLevel( _levelName );
        if (Announcement.config_flag ){
          // The first clear of this level and mode shows the first-clear reward and marks the key.
          // Later clears offer VIP on every third visit, for example visits 3, 6 and 9.
          if (!EncryptedPlayerPrefs.HasKey( _levelName ) )
          {
            FirstGet.SetActive(true);
            EncryptedPlayerPrefs.SetInt(_levelName, 1);
          }
          else
          {
            if (!EncryptedPlayerPrefs.HasKey("vipbuy") && (_showTimes % 3 == 0 && _showTimes != 0) )
            {
              vipbuy.SetActive(true);
            }
          }
        }
      }
      EncryptedPlayerPrefs.SetInt("showTimes",_showTimes);
      StartCoroutine_Auto( FillTheBar() );
    }
  }
 
  void OnGUI() {
  if( Game.gameMode != GameMode.Endless )
     return;
    // The label is anchored 365 pixels from the right edge at 18% of the screen height.
    Rect point = new Rect(Screen.width - 365, Screen.height * 0.18f, 400, 100);
    // The hex colour codes inside the string switch between red numbers and white words.
    string text = "#FF0000FF" + RewardsController.totalKilledEnemies + "#FFFFFFFF kills x #FF0000FF";
    text += " " + (int)Game.playedLevelTime +"#FFFFFFFF time";
    FancyLabelClass.FancyLabel(point, text, jpfont,jpfont,jpfont, TextAlignment.Center);
  }

  void ShowLeaders () {
    // Levels 1 to 5 map to their endless leaderboards; any other level number keeps the first one.
    string leaderboardID = LeaderboardController.gasEndlessScore;
    switch (Level.curentLevelNumber) {
      case 1:
	leaderboardID = LeaderboardController.gasEndlessScore;
        break;
      case 2:
	leaderboardID = LeaderboardController.slumsEndlessScore;
        break;
      case 3:
	leaderboardID = LeaderboardController.portEndlessScore;
        break;
      case 4:
	leaderboardID = LeaderboardController.mansionEndlessScore;
        break;
      case 5:
	leaderboardID = LeaderboardController.bankEndlessScore;
        break;
    }
    LeaderboardController.ShowLeaderBoardScores(leaderboardID);
  }
  
  /// <summary>
  /// Adds this run's kills to a per-level total and to an overall total in the encrypted prefs, and
  /// reports the overall total on Android. An endless run outside the tutorial also reports its
  /// score to that level's leaderboard.
  /// </summary>
  static void SendLeaderBoards () {
    int killed = RewardsController.totalKilledEnemies;
    
     int totalPlayerKills = EncryptedPlayerPrefs.GetInt(SelectLevelScreen.selectedLevelName + "Kills", 0);
    totalPlayerKills += killed;
    EncryptedPlayerPrefs.SetInt(SelectLevelScreen.selectedLevelName + "Kills", totalPlayerKills);

    // The same variable is reused, now for the overall total, which is what gets reported.
    totalPlayerKills = EncryptedPlayerPrefs.GetInt("TotalKills", 0);
    totalPlayerKills += killed;
    EncryptedPlayerPrefs.SetInt("TotalKills", totalPlayerKills);

    if (Application.platform == RuntimePlatform.Android)
      LeaderboardController.ReportLeaderboardScore( LeaderboardController.totalKills, totalPlayerKills );

     int score = (int)(RewardsController.totalKilledEnemies * Game.playedLevelTime);

    string leaderboardID = LeaderboardController.gasEndlessScore;
    if( !Game.wastutorial && Game.gameMode == GameMode.Endless ) {
    switch (Level.curentLevelNumber) {
      case 1:
	leaderboardID = LeaderboardController.gasEndlessScore;
        break;
      case 2:
	leaderboardID = LeaderboardController.slumsEndlessScore;
        break;
      case 3:
	leaderboardID = LeaderboardController.portEndlessScore;
        break;
      case 4:
	leaderboardID = LeaderboardController.mansionEndlessScore;
        break;
      case 5:
	leaderboardID = LeaderboardController.bankEndlessScore;
        break;
    }
        if (Application.platform == RuntimePlatform.Android)
          LeaderboardController.ReportLeaderboardScore( leaderboardID, score );
    }
  }
 
  /// <summary>
  /// Multiplies all four inset values by _percent: an inset of (10, 20, 64, 32) on a 960-pixel-wide
  /// screen becomes (20, 40, 128, 64). Each call scales again, so a texture must pass through here
  /// only once.
  /// </summary>
  static void AdjustResolution (GUITexture obj) {
    obj.pixelInset = new Rect (obj.pixelInset.x * _percent, obj.pixelInset.y * _percent, obj.pixelInset.width * _percent, obj.pixelInset.height * _percent);
  }
  /// <summary>
  /// Fills the reward row texts from this run's results. Which icons show depends on the mode and
  /// on whether the mission was completed.
  /// </summary>
  void Calculate () {
    txt1.Text = string.Empty;
	cost1.Text = "x " + RewardsController.totalKilledEnemies.ToString();
    got1.Text = RewardsController.totalKilledEnemies.ToString();
    total1.Text = GameCalculator.GotExp() + "xp";
    got1.gameObject.SetActive(false);
	plus11.enabled = plus12.enabled = money_xp.enabled = false;
    loot_got.Text = "x " + RewardsController.collectedLoots;

    if( Game.isMissionComplited ) {
      txt1.Text = Localizer.Instance.Task() + "   ";
      plus11.enabled = true;
      got1.gameObject.SetActive(true);
      // The task bonus is the money divided by 10, rounded, plus 100: 1234 money gives 123 + 100 =
      // 223.
      got1.Text = (Mathf.RoundToInt(GameCalculator.GotMoney() / 10f) + 100).ToString();
    }

    switch( Game.gameMode ) {
      case GameMode.Survival :
        bagicon.enabled = caricon.enabled = plusicon.enabled = false;
        got2.gameObject.SetActive(false);
        total2.Text = "$" + GameCalculator.GotMoney();
        break;
      case GameMode.Robbery :
        bagicon.enabled = true;
        caricon.enabled = false;
        got2.Text = "x " + Game.moneyCollected;
        total2.Text = "$" + GameCalculator.GotMoney();
        break;
      case GameMode.Attack :
        bagicon.enabled = false;
        caricon.enabled = true;
        got2.Text = "x " + (RewardsController.isTruckDestroyed ? "1" : "0");
        total2.Text = "$" + GameCalculator.GotMoney();
        break;
      // Defend leaves the car icon as it was.
      case GameMode.Defend :
        bagicon.enabled = true;
        got2.Text = "x " + Game.moneyCollected;
        total2.Text = "$" + GameCalculator.GotMoney();
	    break;
    }
    if( Game.isMissionComplited ) {
      // The mission's experience text shows the money divided by 10, rounded. On a failure, the
      // bag row and the plus icon are hidden instead.
      money_xp.text = Mathf.RoundToInt(GameCalculator.GotMoney() / 10f) + "";
    } else {
      lvcompleted.Text = Localizer.Instance.MissionFailed(); // "Mission failed";
      bagicon.enabled = false;
      got2.gameObject.SetActive(false);
      plusicon.enabled = false;
    }
    total.Text = "$" + EncryptedPlayerPrefs.GetInt("playerMoney");

    if( Game.gameMode == GameMode.Endless ) {
        lvcompleted.Text = "游戏结束";
    }
  }
  
  /// <summary>
  /// Animates the experience bar from the value before this run to the saved total. It saves each
  /// level-up as it happens, then calls DoneFilling.
  /// </summary>
  IEnumerator FillTheBar() {
    filling = true;
    int hasBars = EncryptedPlayerPrefs.GetInt("playerExpPoints", 0);
    int level = EncryptedPlayerPrefs.GetInt("playerLevel", 1);
    // At the top level, which equals the length of the level table, no bar is drawn and the
    // buttons are released at once.
    if( level == GameCalculator.level.Length ) {
      totalExp.Text = Localizer.Instance.Maximum();
      filling = false;
      l1.enabled = l2.enabled = false;
      yield break;
    }
    l1.Text = "L" + level;
    l2.Text = "L" + (level + 1);
    if( level == GameCalculator.level.Length - 1 ) l2.Text = "max";
    totalPlayerExp = EncryptedPlayerPrefs.GetInt("playerExp", 0);
    // The level table is indexed by the current level and gives the experience that level needs.
    needExp = GameCalculator.level[level];
    // This is the experience before the run. With 130 saved and 50 gained, it is 80, and with 100
    // needed the bar starts at 0.8.
    int wasexp = totalPlayerExp - Game.gotExp;
    totalExp.Text = wasexp + " / " + needExp;
    float levelCurentPercent = (float)wasexp / needExp;
    SetExpBar(levelCurentPercent ,0);
    // The animation waits for the fade-in to finish, then one more second.
    while( !darkness.isFaded )
      yield return null;
    yield return new WaitForSeconds(1.0f);

    int i = wasexp;
    float step = 0; 
    float speed = 0.25f;
    int sub = 0;
    int totalexp = totalPlayerExp;
    while( true ) {
      totalExp.Text = i + " / " + needExp;
      // SmoothStep eases from the old total to the new one as step goes from 0 to 1 at 0.25 per
      // second, so a full fill takes about 4 s. Subtracting sub, the experience spent on
      // level-ups, keeps i within the current level.
      i = (int)Mathf.SmoothStep(wasexp, totalexp, step) - sub;
      step += Time.deltaTime * speed;
      levelCurentPercent = (float)i / needExp;
      SetExpBar(levelCurentPercent,1);
      // A level-up plays its effects and saves the bars, the level and the reduced experience at
      // once, so they persist even if the screen is left mid-animation. In the example, i reaches
      // 100, sub becomes 100, and 30 experience is saved.
      if( i >= needExp ) {
        sub += needExp;
        ++level;
        ++hasBars;
        waslevelup = true;
        levelUp.enabled = true;
        StartCoroutine(Fade.use.Alpha(levelUp, 1, 0, 1.5f));
        StartCoroutine_Auto(Mathfx.ScaleFrom(levelUp.transform, new Vector3(0, 0, 1f), new Vector3(3f, 1.5f, 1), 5));
        EncryptedPlayerPrefs.SetInt("playerExpPoints", hasBars);
        EncryptedPlayerPrefs.SetInt("playerLevel", level);
        totalPlayerExp -= needExp;
        EncryptedPlayerPrefs.SetInt("playerExp", totalPlayerExp);
        // Reaching the top level ends the animation here.
        if ( level == GameCalculator.level.Length ) {
          totalExp.Text = "Maximum";
          l1.enabled = l2.enabled = false;
          DoneFilling();
          break;
        }
        l1.Text = "L" + level;
        l2.Text = "L" + (level + 1);
        if( level == GameCalculator.level.Length - 1 ) l2.Text = "max";
        i = 0;
        needExp = GameCalculator.level[level];
      }
      totalExp.Text = i + " / " + needExp;
      // The loop ends when i reaches the experience left after level-ups, which is 30 in the
      // example above.
      if( i >= totalexp - sub ) {
        DoneFilling();
        break;
      }
      // Once a touch has been seen, the loop no longer yields, so it runs to its end within the
      // current frame.
      if (!toched)
        yield return null;
    }
  }
  
  /// <summary>
  /// Clears the pending gain in memory and in the prefs so it is not animated again, and clears
  /// filling so Update accepts buttons.
  /// </summary>
  void DoneFilling () {
    MusicPlay.getInstance().setAudioSourceVol("LevelUp",0,1);
    Game.gotExp = 0;
    EncryptedPlayerPrefs.SetInt("playerGotExp",Game.gotExp);
    filling = false;
    GoogleAnalytics.LogEvent("Player has money", "Money", "$"+ EncryptedPlayerPrefs.GetInt("playerMoney"));
  }
  
  /// <summary>
  /// Clamps the fraction to 0–1 and sets the bar width as that share of healthBarWidth. A playSound
  /// of 1 plays the levelling sound, which FillTheBar does on every step.
  /// </summary>
  public void SetExpBar(float perc,int playSound){
    if(playSound == 1){
    	MusicPlay.getInstance().setAudioSourceVol("Leveling",0,1);
    }
    perc = Mathf.Clamp01(perc);
    expBar.pixelInset = new Rect(expBar.pixelInset.x, expBar.pixelInset.y, healthBarWidth * perc, expBar.pixelInset.height);
  }
  
   void Update () {
     // Escape fades back to level select unless the lives window is open.
     if(Input.GetKeyDown(KeyCode.Escape) && LivesEndWindow.isActive == false )
     {
       darkness.FadeOut(new Callback(GameManager.SelectLevel), 1.5f);
     }
    // Holds the position of the last touch that began this frame; it stays at zero when there was
    // none.
    Vector2 touchPos = Vector2.zero;
    int i = 0, cnt = Input.touchCount;
    for( ; i < cnt; ++i ) {
      Touch finger = Input.GetTouch(i);
      if( finger.phase == TouchPhase.Began ) {
        toched = true; 
        touchPos = finger.position;
      }
    }
    // Buttons work only after the fade-in, once the bar has finished and while no pop-up is
    // active.
    if(darkness.isFaded && filling == false && LivesEndWindow.isActive == false && FirstGet.gameObject.active == false && vipbuy.gameObject.active == false && m_buyTip.gameObject.active == false )
    {
      if( CheckButtonTouch(mapbutton, touchPos) ) {
        MusicPlay.getInstance().setAudioSourceVol("buy",0,1);
        darkness.FadeOut(new Callback(GameManager.SelectLevel), 0);
      }
      if(CheckButtonTouch(retrybutton, touchPos)) {
        MusicPlay.getInstance().setAudioSourceVol("buy",0,1);
        // Retry needs permission from LifeTimeController; without it, the lives window opens
        // instead.
        if( LifeTimeController.IsAllowToPlay(true) ){
          darkness.FadeOut(new Callback(GameManager.ReplayScene), 0);
          }
        else
        {
          showByLives();
        }
      }
      if( CheckButtonTouch(nextbutton, touchPos ) ) {
        MusicPlay.getInstance().setAudioSourceVol("buy",0,1);
        ShowAD();
        darkness.FadeOut(waslevelup? new Callback(GameManager.Levelling) : new Callback(GameManager.Shop), 0);
      }
    }
  }
  public void showByLives(){

    LivesEndWindow win = liveWindow.GetComponent<LivesEndWindow>();
    win.Show();
  }
   
  bool backButtonDown;
  /// <summary>
  /// A hit sets backButtonDown until TapZoomIN's callback clears it. Until then every check returns
  /// false, so only one button is accepted per tap animation, even within the same frame.
  /// </summary>
  bool CheckButtonTouch (GUITexture button, Vector3 touchPos) {
    if( !backButtonDown ) {
      backButtonDown = button.HitTest(touchPos);
      if( backButtonDown ) {
        StartCoroutine_Auto( MainMenu.TapZoomIN(button, 30, delegate {
          backButtonDown = false;
        }));
        return true;
      }
    } 
    return false;
  }
  
  /// <summary>
  /// Scales the game-over texture to cover the whole screen while keeping its aspect, and centres
  /// the overflow off-screen. A 1024x512 texture on a 960x640 screen scales by 1.25 to 1280 wide,
  /// with 160 cut on each side, giving the rect (-160, 0, 1280, 640).
  /// </summary>
  void CalcGameOverBackgroundRect () {
    float textureWidth = gameover.texture.width;
    float textureHeight = gameover.texture.height;
    float textureAspect = textureWidth / textureHeight;
    float screenAspect = (float)Screen.width / (float)Screen.height;
    Rect rect = new Rect (0,0,0,0);
    if( screenAspect < textureAspect ) {
      float scaleFactor = Screen.height / textureHeight;
      float dist = (scaleFactor * textureWidth - Screen.width) / 2;
      rect = new Rect(-dist, 0, scaleFactor * textureWidth, (float)Screen.height);
    } else {
      float scaleFactor = Screen.width / textureWidth;
      float dist = (scaleFactor * textureHeight - Screen.height) / 2;
      rect = new Rect(0, -dist, (float)Screen.width, scaleFactor * textureHeight);
    }
    gameover.pixelInset =  rect;
  }
  void CalcExpBarRect () {
    expramka.transform.position = new Vector3(0, 0, 4);
    // The width runs from the retry button's left edge to the next button's right edge. Each edge
    // is the viewport x times the screen width plus the inset.
    float wdth = nextbutton.transform.position.x * Screen.width + nextbutton.pixelInset.x + nextbutton.pixelInset.width - (retrybutton.transform.position.x * Screen.width +retrybutton.pixelInset.x );
    float hgth = Screen.height * 0.072f;
    // The frame sits at 58% of the screen height and is 7.2% of it tall; the bar copies the frame.
    expramka.pixelInset = new Rect(retrybutton.transform.position.x * Screen.width + retrybutton.pixelInset.x, Screen.height * 0.58f, wdth, hgth);
    expBar.transform.localPosition = new Vector3(0, 0,1);
    expBar.pixelInset = expramka.pixelInset;
  }
  
  void CalcFonts () {
    totaltxt.material.color = Color.gray;	       
  }

  /// <summary>
  /// The first-clear reward adds 500 money and closes its pop-up.
  /// </summary>
  public void AddMoney () {
    MusicPlay.getInstance().setAudioSourceVol("buy",0,1);
    GetMoreScreen.AddMoney(500);
    FirstGet.SetActive(false);
  }
  public void VipBuy () {
    PurchaseAndroid.getInstance().sendUMEvent((int)PurchaseAndroid.EventType.IAP);
	  MusicPlay.getInstance().setAudioSourceVol("cancel",0,1);
	  Billing("00"+4);
  }
  /// <summary>
  /// The Java side calls this by name on this object. Any result other than "Success" counts as a
  /// failure, and either way a new purchase is allowed again.
  /// </summary>
  void payEnd(string end){
    m_payIng = false;
    if("Success".Equals(end)){
      PurchaseAndroid.getInstance().sendUMEvent((int)PurchaseAndroid.EventType.IAPSuccess);
      paySuccess(4);
    }else{
      payFailed(4);
    }
  }
  public void CancelBuy () {
	  MusicPlay.getInstance().setAudioSourceVol("cancel",0,1);
    vipbuy.SetActive(false);
  }
  
  /// <summary>
  /// Passes the object name, the callback method name and the product index to the Java payment
  /// call. m_payIng is set before the call so repeated taps are ignored.
  /// </summary>
  void Billing(string index){
    if( m_payIng )
      {
        return;
      }
    m_payIng = true;
    AndroidJavaClass jc = new AndroidJavaClass(m_packageName);
    AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
    jo.Call(m_funName, new object[] { gameObject.name, "payEnd", index });
  }
  
  /// <summary>
  /// Closes the VIP offer and shows the tip pop-up with the fixed failure text.
  /// </summary>
  void payFailed(int index )
  {
    vipbuy.SetActive(false);
    Debug.Log("payFailed vip");
    m_buyTip.SetActive(true);
    m_tipText.text = "购买失败";
  }

  public void closeTip()
  {
    m_buyTip.SetActive(false);
  }
  
  /// <summary>
  /// Adds 90000 money, marks every weapon prefab as bought, and sets the "vipbuy" key, whose
  /// presence stops the VIP offers in Start.
  /// </summary>
  void paySuccess(int index){
    vipbuy.SetActive(false);
		GetMoreScreen.AddMoney(90000);
		foreach( GameObject _w in WeaponController.instance.weaponPrefabs )
		{
				IWeapon _temp = _w.GetComponent<MonoBehaviour>() as IWeapon;
				WeaponController.SetWeaponIsBaught( _temp.weaponID);
		}
		EncryptedPlayerPrefs.SetInt("vipbuy",1);
    Debug.Log("paySuccess vip");
    m_buyTip.SetActive(true);
    m_tipText.text = "购买成功";
  }
}
