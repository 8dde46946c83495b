// The screen flow from the start to a level and back, the main menu, the level map and its windows.
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Returns the stored life count as text so that it compares directly with the map's heart
	/// text. The 5 passed with the key is what the call gets back when nothing is stored under it.
	/// </summary>
	static string Lives()
	{
		return EncryptedPlayerPrefs.GetInt("PlayerLives", 5).ToString();
	}

	/// <summary>
	/// Play.Until steps frames of 1/30 s and fails once the given seconds of game time have passed.
	/// Most scene changes here go through LoadingGame or a fade, so one frame is not enough.
	/// </summary>
	static void Reach(string scene, float seconds = 10f)
	{
		Play.Until(() => Application.loadedLevelName == scene, seconds);
	}

	// The map button is in the middle, below the mode cards.
	static void TapMapButton()
	{
		// Press takes its y in GUI space, with the origin at the top-left, so 0.855 of the height
		// is close to the bottom edge of the screen.
		Play.Press(Screen.width / 2f, Screen.height * 0.855f);
	}

	[Fact]
	public void TheFirstStartReachesTheMenuWhichGivesFiveLivesAndTheDailyGift()
	{
		PurchaseAndroid.m_showVipState = false;
		Play.Boot();
		// The boot is a real start from the splash scene, and that scene's load is written to the
		// log before MainMenu comes up.
		Assert.Contains("Loaded scene SplashScreen", Engine.Log);
		// On a first start with an empty store, the lives come to 5 and LivesInited is set to 1.
		Assert.Equal("5", Lives());
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("LivesInited"));
		// The daily gift is stamped with today's day of the year, and buyDailyGift is set to 1.
		Assert.Equal(DateTime.Now.DayOfYear.ToString(), EncryptedPlayerPrefs.GetString("dailyGiftTime"));
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("buyDailyGift"));
		Assert.True(PurchaseAndroid.m_showVipState);
		Assert.Contains("MUtils.showMoreGame()", Engine.Log);
		// Exceptions joins every log line that starts with "Exception", so the empty string means
		// no exception was logged during the boot.
		Assert.Equal("", Play.Exceptions());
	}

	[Fact]
	public void GameManagerLeadsToEachScreenAndAGameCostsALifeExceptTheTutorial()
	{
		Play.Boot();
		// Each pair is a GameManager call and the scene it must have loaded one frame later.
		// PreviouseLevel also lands on Selectlevel, and the list ends back on MainMenu.
		var screens = new (Action go, string scene)[] { (GameManager.SelectLevel, "Selectlevel"), (GameManager.Shop, "Shop"),
			(GameManager.PreviouseLevel, "Selectlevel"), (GameManager.InAPScreen, "GetMore"), (GameManager.Levelling, "Levelling"),
			(GameManager.Customize, "Customize"), (GameManager.AboutScreen, "About"), (GameManager.MainMenu, "MainMenu") };
		foreach (var s in screens)
		{
			s.go();
			Play.Frames(1);
			Assert.Equal(s.scene, Application.loadedLevelName);
		}

		// Starting a level costs one life, from 5 to 4, and records its name in
		// Game.SelectedLevelName.
		GameManager.StartNewGame("Location3");
		Reach("Location3");
		Assert.Equal("4", Lives());
		Assert.Equal("Location3", Game.SelectedLevelName);
		// A replay passes through LoadingGame on the frame after the call and costs another life,
		// from 4 to 3.
		GameManager.ReplayScene();
		Play.Frames(1);
		Assert.Equal("LoadingGame", Application.loadedLevelName);
		Reach("Location3");
		Assert.Equal("3", Lives());
		// The tutorial costs no life, so the count stays at 3.
		GameManager.StartNewGame("Tutorial");
		Reach("Tutorial");
		Assert.Equal("3", Lives());
	}

	[Fact]
	public void PlayOpensTheTutorialOnTheFirstRunAndTheLevelMapAfterwards()
	{
		MainMenu menu = Play.Boot();
		// On a first run, showTutorial has not been set to 0, so Play leads to the tutorial. It
		// raises the guide flag, sends event 15 through MUtils.sendUmengEvent and takes no life.
		menu.BeginGame();
		Reach("Tutorial");
		Assert.True(GameManager.m_isGuideScene);
		Assert.Contains("MUtils.sendUmengEvent(15)", Engine.Log);
		Assert.Equal("5", Lives());

		// With showTutorial at 0, the same button leads to the level map and clears the guide
		// flag.
		EncryptedPlayerPrefs.SetInt("showTutorial", 0);
		GameManager.MainMenu();
		// The menu scene is loaded again, so the MainMenu is looked up afresh after two frames
		// instead of reusing the one Boot returned.
		Play.Frames(2);
		UnityEngine.Object.FindObjectOfType<MainMenu>().BeginGame();
		Reach("Selectlevel");
		Assert.False(GameManager.m_isGuideScene);
	}

	[Fact]
	public void EscapeInTheMenuExitsThroughTheJavaSideAndMoreGamesAsksIt()
	{
		MainMenu menu = Play.Boot();
		// More games only hands off to MUtils.moreGame. Hiding the exit box leaves its message box
		// inactive and does not quit.
		menu.ShowMoreGame();
		Assert.Contains("MUtils.moreGame()", Engine.Log);
		menu.HideExitGame();
		Assert.False(menu.messageBox.activeSelf);
		Assert.False(Engine.HasQuit);

		// Escape in the menu, two frames later, calls MUtils.exitGame and quits the application.
		Engine.PressKey(KeyCode.Escape);
		Play.Frames(2);
		Assert.Contains("MUtils.exitGame()", Engine.Log);
		Assert.True(Engine.HasQuit);
	}

	// The announcement from the server or by default: ServicesTests.
	[Fact]
	public void TheMenusInfoPanelShowsTheAboutAndServiceTextsAndTheAchievementsButtonShowsThem()
	{
		Play.Boot();
		Announcement panel = UnityEngine.Object.FindObjectOfType<Announcement>();
		// ShowAbout sets the panel title and asks MUtils for the about text. ShowService then puts
		// the service line into the content, and Close deactivates the panel.
		panel.ShowAbout();
		Assert.Equal("关  于", panel.title.text);
		Assert.Contains("MUtils.getAboutInf()", Engine.Log);
		panel.ShowService();
		Assert.Equal("客服电话： 4000000000", panel.content.text);
		panel.Close();
		Assert.False(panel.gameObject.activeSelf);

		// The achievements button is a GUITexture. The 20 frames give its press time to reach the
		// Social call.
		Play.Tap(GameObject.Find("ShowPlayService").GetComponent<GUITexture>());
		Play.Frames(20);
		Assert.Contains("Social.ShowAchievementsUI()", Engine.Log);
	}

	[Fact]
	public void OnTheLevelMapAModeCardStartsThatLevelAndModeWithALife()
	{
		SelectLevelScreen map = Play.Map(() =>
		{
			// The store before the boot holds money 1234 and player level 3, Location1 cleared
			// with 4, and each of the four other modes cleared once in Location2.
			EncryptedPlayerPrefs.SetInt("playerMoney", 1234);
			EncryptedPlayerPrefs.SetInt("playerLevel", 3);
			EncryptedPlayerPrefs.SetInt("Location1", 4);
			foreach (GameMode mode in new[] { GameMode.Robbery, GameMode.Defend, GameMode.Attack, GameMode.Survival })
				EncryptedPlayerPrefs.SetInt("Location2" + mode, 1);
		});
		// The map's header shows the stored money, the lives (5, since none are stored) and the
		// player level.
		Assert.Equal("1234", map.m_moneyText.text);
		Assert.Equal("5", map.m_heartText.text);
		Assert.Equal("3", map.m_levelText.text);

		// Location index 1 is Location2, as the level number 2 below shows. Tapping it opens its
		// cards and hides setobj.
		Play.TapLocation(map, 1);
		Assert.False(map.setobj.activeSelf);
		// Card 4 is Endless, the fifth card. TapCard presses at (4 + 0.5) / 5 = 0.9 of the screen
		// width.
		Play.TapCard(4);
		Reach("Location2");
		Assert.Equal(GameMode.Endless, Game.gameMode);
		Assert.Equal(2, Level.curentLevelNumber);
		Assert.Equal("4", Lives());
		// The start is reported to MUtils.setLevelState with state 0 and the level and mode, loads
		// through LoadingGame, and costs a life.
		Assert.Contains("MUtils.setLevelState(0, level2_Endless)", Engine.Log);
		Assert.Contains("Loaded scene LoadingGame", Engine.Log);
	}

	[Fact]
	public void TheLevelMapKeepsLockedLocationsAndEndlessShutAndGoesBack()
	{
		SelectLevelScreen map = Play.Map(() =>
		{
			// Only the Robbery mode of Location1 is cleared, once.
			EncryptedPlayerPrefs.SetInt("Location1", 1);
			EncryptedPlayerPrefs.SetInt("Location1Robbery", 1);
		});
		// The width of the cards' icon is taken before the tap, so its growth after the tap shows
		// the cards zooming in.
		float zoomFrom = map.cardsIcon.pixelInset.width;
		// After a tap on index 2, setobj stays active and the Robbery text stays hidden, unlike
		// after the tap on index 0 below.
		Play.TapLocation(map, 2);
		Assert.True(map.cardsIcon.pixelInset.width > zoomFrom);
		Assert.True(map.setobj.activeSelf);
		Assert.False(map.robberyText.gameObject.activeSelf);

		Play.TapLocation(map, 0);
		Assert.True(map.robberyText.gameObject.activeSelf);
		// With only Robbery cleared, the Endless card of Location1 shows a tip instead of starting
		// the level. The tip is gone 70 frames later, and the scene is still the map.
		Play.TapCard(4);
		Assert.True(map.m_tipText.gameObject.activeSelf);
		Play.Frames(70);
		Assert.False(map.m_tipText.gameObject.activeSelf);
		Assert.Equal("Selectlevel", Application.loadedLevelName);

		// The map button closes the cards and brings setobj back. Escape does the same after the
		// cards are opened again, and the exit button returns to the main menu.
		TapMapButton();
		Assert.True(map.setobj.activeSelf);
		Assert.False(map.robberyText.gameObject.activeSelf);
		Play.TapLocation(map, 0);
		Engine.PressKey(KeyCode.Escape);
		Play.Frames(1);
		Assert.True(map.setobj.activeSelf);
		Assert.False(map.robberyText.gameObject.activeSelf);
		Play.Tap(map.exitButton);
		Reach("MainMenu");
	}

	[Fact]
	public void TheMapSettingsSaveAndApplyMusicAndEffectVolumes()
	{
		Play.Map();
		Setting setting = UnityEngine.Object.FindObjectOfType<Setting>();
		AudioSource music = GameObject.Find("Main Camera").GetComponent<AudioSource>();
		// From the level of 5, six presses would reach -1, but the level stops at 0, and the
		// camera's music source goes silent with it.
		for (int i = 0; i < 6; i++)
			setting.MinusMusic();
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("musicVolume", 5));
		Assert.Equal(0f, music.volume);
		// One step up gives level 1, and the volume follows at level / 5, so 1 / 5 = 0.2.
		setting.AddMusic();
		Assert.Equal(0.2f, music.volume, 3);

		// A press up from the effect level of 5 leaves it at 5, so 5 is the top.
		setting.AddEffect();
		Assert.Equal(5, EncryptedPlayerPrefs.GetInt("effectVolume", 5));
		setting.MinusEffect();
		setting.MinusEffect();
		Assert.Equal(3, EncryptedPlayerPrefs.GetInt("effectVolume", 5));
		// The Add button's own click sound plays at the effect level, so 3 / 5 = 0.6.
		setting.AddMusic();
		Assert.Equal(0.6f, GameObject.Find("Add").GetComponent<AudioSource>().volume, 3);
	}

	[Fact]
	public void ARedeemCodeEmptyOrAnsweredInvalidShowsTheError()
	{
		SelectLevelScreen map = Play.Map(() => EncryptedPlayerPrefs.SetInt("playerMoney", 700));
		Text title = map.exchange.transform.FindChild("title").GetComponent<Text>();
		Text input = map.exchange.transform.FindChild("InputField").FindChild("Text").GetComponent<Text>();
		Text info = map.codeMessageBox.transform.FindChild("info").GetComponent<Text>();
		map.showExchange(true);
		Assert.Equal("输  入  兑  换  码", title.text);
		// Submitting an empty field turns the title into the error text.
		map.ExchangeSubmit();
		Assert.Equal("兑  换  码  错  误  !", title.text);

		input.text = "ABC123";
		// A non-empty code goes to MUtils.NewRequestExchangeCode with the screen, the GetCode
		// callback and the code. The answer in this run fills the message box with the
		// invalid-or-used text and pays nothing, so the money stays at 700.
		map.ExchangeSubmit();
		Play.Frames(2);
		Assert.Contains("MUtils.NewRequestExchangeCode(SelectLevelScreen, GetCode, ABC123)", Engine.Log);
		Assert.True(map.codeMessageBox.activeSelf);
		Assert.Equal("兑换码错误，或者已兑换奖励", info.text);
		Assert.Equal(700, EncryptedPlayerPrefs.GetInt("playerMoney"));
	}

	static SelectLevelScreen OutOfLives(int money)
	{
		SelectLevelScreen map = Play.Map(() =>
		{
			// The store holds initialised lives at zero and the given money, with
			// LifeTimeController.FixTime called as part of it. Tapping Location1's first card,
			// Robbery, then opens the lives window instead of a level.
			EncryptedPlayerPrefs.SetInt("LivesInited", 1);
			EncryptedPlayerPrefs.SetInt("PlayerLives", 0);
			EncryptedPlayerPrefs.SetInt("playerMoney", money);
			LifeTimeController.FixTime();
		});
		Play.TapLocation(map, 0);
		Play.TapCard(0);
		return map;
	}

	static void TapBuy(SelectLevelScreen map)
	{
		// BUY_PACK is found by name under the lives window. The 20 frames let the purchase be
		// handled.
		Play.Tap(map.liveWindow.transform.FindChild("BUY_PACK").GetComponent<GUITexture>());
		Play.Frames(20);
	}

	[Fact]
	public void WithNoLivesTheWindowCountsDownAndSellsLivesForMoreThan10000()
	{
		// With 10001 money, the window counts down from 20 minutes and holds the map for at least
		// 60 frames.
		SelectLevelScreen map = OutOfLives(10001);
		Assert.True(map.liveWindow.activeSelf);
		Assert.True(LivesEndWindow.isActive);
		Assert.Equal("00:20:00", map.liveWindow.GetComponent<LivesEndWindow>().timeDisplay.text);
		Play.Frames(60);
		Assert.Equal("Selectlevel", Application.loadedLevelName);

		// The pack costs 10000, leaving 10001 - 10000 = 1. It refills the lives to 5, closes the
		// window and updates the heart text.
		TapBuy(map);
		Assert.Equal("5", Lives());
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("playerMoney"));
		Assert.False(map.liveWindow.activeSelf);
		Assert.Equal("5", map.m_heartText.text);
	}

	[Fact]
	public void Exactly10000MoneyIsNotEnoughForLivesAndOpensGetMoreWithTheTip()
	{
		GetMoreScreen.m_showMoneyTip = false;
		// With exactly 10000, the purchase does not go through, so the rule is money above 10000.
		// It leads to GetMore with its money tip flag set, and money and lives are left as they
		// were.
		SelectLevelScreen map = OutOfLives(10000);
		TapBuy(map);
		Reach("GetMore");
		Assert.True(GetMoreScreen.m_showMoneyTip);
		Assert.Equal(10000, EncryptedPlayerPrefs.GetInt("playerMoney"));
		Assert.Equal("0", Lives());
	}

	[Fact]
	public void AboutOpensItsLinksAndExitsAndTheGameOverScreenRetriesOrQuits()
	{
		Play.Boot();
		GameManager.AboutScreen();
		Play.Frames(4);
		About about = UnityEngine.Object.FindObjectOfType<About>();
		// Taps are only made once the Darkness fade has finished.
		Play.Until(() => Darkness.instance.isFaded);
		// Each link of the About screen opens its page through Application.OpenURL, which the log
		// records.
		foreach (GUITexture link in new[] { about.TOS, about.PP, about.EULA })
		{
			Play.Tap(link);
			Play.Frames(20);
		}
		Assert.Contains("Application.OpenURL(http://legal.example/legalapp/WEBTERMS/US/en/PC/)", Engine.Log);
		Assert.Contains("Application.OpenURL(http://legal.example/legalapp/WEBPRIVACY/US/en/PC/)", Engine.Log);
		Assert.Contains("Application.OpenURL(http://legal.example/legalapp/mobileeula/US/en/OTHER/)", Engine.Log);
		Play.Tap(about.exit);
		Reach("MainMenu");

		// The GameOver screen's buttons: retry at 39%, quit at 70% of the width, at 77% of the height (GUI space).
		GameManager.curentScene = "Location1";
		// With curentScene set to Location1, retry on the GameOver screen reloads that level for a
		// life, from 5 to 4.
		GameManager.GameOver();
		Play.Frames(2);
		Assert.Equal("GameOver", Application.loadedLevelName);
		Play.Until(() => Darkness.instance.isFaded);
		Play.Press(Screen.width * 0.39f, Screen.height * 0.77f);
		Reach("Location1");
		Assert.Equal("4", Lives());

		GameManager.GameOver();
		Play.Frames(2);
		Play.Until(() => Darkness.instance.isFaded);
		// The quit button, at 70.4% of the width, leads back to the level map.
		Play.Press(Screen.width * 0.704f, Screen.height * 0.77f);
		Reach("Selectlevel");
	}
}
