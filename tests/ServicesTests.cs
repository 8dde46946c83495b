// The services: achievements, leaderboards, analytics, rating, sharing, announcements, languages, FPS probe.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ServicesTests
{
	/// <summary>
	/// Every analytics hit writes this exact log line; Posts counts them.
	/// </summary>
	const string GaPost = "WWW POST http://www.google-analytics.com/collect";

	static int Posts()
	{
		return Engine.Log.FindAll(l => l == GaPost).Count;
	}

	/// <summary>Taps a Button and lets its press animation end, which fires its event.</summary>
	static void Press(GUITexture button)
	{
		Play.Tap(button);
		Play.Frames(20);
	}

	/// <summary>An enemy's death as Enemy.Dead reports it: the kind's counter, then the event.</summary>
	static void Dies(int type)
	{
		// Type 1 has no counter of its own; only types 2, 3 and 4 bump one before the event.
		if (type == 3) RewardsController.killedBoses++;
		if (type == 2) RewardsController.killedSnipers++;
		if (type == 4) RewardsController.killedDogs++;
		EventManager.Invoke("EnemyKilled", type);
	}

	/// <summary>A Robbery round of Location1, started with the map's own location and card, past its first frame.</summary>
	static void Round(SelectLevelScreen map)
	{
		Play.TapLocation(map, 0);
		Play.TapCard(0);
		Play.Until(() => Application.loadedLevelName == "Location1");
		Engine.Step();
	}

	[Fact]
	public void AchievementsUnlockFromTheMapTheRoundAndTheTutorial()
	{
		// Four cards in each location, level 15, every Attack, Robbery and Survival won; one kill short of each count.
		SelectLevelScreen map = Play.Map(() =>
		{
			// Each of the five locations gets a card count of 4 and a won flag for each of the
			// three modes.
			for (int i = 1; i <= 5; i++)
			{
				EncryptedPlayerPrefs.SetInt("Location" + i, 4);
				foreach (GameMode m in new[] { GameMode.Attack, GameMode.Robbery, GameMode.Survival })
					EncryptedPlayerPrefs.SetInt("Location" + i + m, 1);
			}
			EncryptedPlayerPrefs.SetInt("playerLevel", 15);
			EncryptedPlayerPrefs.SetInt("Dogs", 99);
			EncryptedPlayerPrefs.SetInt("Snipers", 49);
			EncryptedPlayerPrefs.SetInt("Boses", 14);
		});
		// Five achievements are already reported from the stored progress alone, before any round
		// is played.
		Engine.Run(3.5f);
		Assert.Equal(5, Engine.Achievements.Count);

		Round(map);
		// Twenty-five kills of type 1, then one each of types 4, 2 and 3, push every kill counter
		// over its threshold.
		for (int i = 0; i < 25; i++)
			Dies(1);
		Dies(4);
		Dies(2);
		Dies(3);

		// The tutorial's end as its last bag sets it; the results screen's checker reports it.
		AchievmentsChecker.tutrialisdone = true;
		Play.Open("Statistics");
		Engine.Run(3.5f);
		// Reporting consumes the flag: the checker resets it after sending the achievement.
		Assert.False(AchievmentsChecker.tutrialisdone);
		// The expected names are listed in sorted order and compared with a SortedSet of the
		// reported keys, so the order of reports does not matter.
		Assert.Equal(new[] { AchievementController.adrenaline, AchievementController.bomberMan, AchievementController.cityIsYours,
			AchievementController.desperate, AchievementController.godFather, AchievementController.killingMachine,
			AchievementController.rich, AchievementController.skillful, AchievementController.sniperKiller, AchievementController.wild },
			new System.Collections.Generic.SortedSet<string>(Engine.Achievements.Keys));
		// Every achievement is reported at full progress, 100.
		Assert.All(Engine.Achievements.Values, v => Assert.Equal(100.0, v));
		Assert.Equal("", Play.Exceptions());
	}

	[Fact]
	public void StatisticsReportsTheKillsAndTheEndlessScoreAndTheLeadersButtonShowsTheBoard()
	{
		Play.Boot(() =>
		{
			EncryptedPlayerPrefs.SetInt("TotalKills", 100);
			EncryptedPlayerPrefs.SetString("Primary", "Magnum");
		});
		// Static game state is set directly to describe a finished Endless round on level 3,
		// played for 60 seconds with 40 kills.
		Game.gameMode = GameMode.Endless;
		Game.wastutorial = false;
		Game.isMissionComplited = false;
		Game.playedLevelTime = 60f;
		Level.curentLevelNumber = 3;
		SelectLevelScreen.selectedLevelName = "Location3";
		RewardsController.totalKilledEnemies = 40;
		Play.Open("Statistics");
		// The reported total is the stored 100 plus this round's 40, giving 140.
		Assert.Equal(140, Engine.Scores[LeaderboardController.totalKills]);
		Assert.Equal(2400, Engine.Scores[LeaderboardController.portEndlessScore]);
		// The round's kills are also saved per location, under the selected level name followed by
		// "Kills".
		Assert.Equal(40, EncryptedPlayerPrefs.GetInt("Location3Kills"));
		// Once its press animation ends, the leaderboard button opens the platform's leaderboard
		// UI.
		Press(UnityEngine.Object.FindObjectOfType<StatisticScreen>().leaderBoardGT);
		Assert.Contains("Social.ShowLeaderboardUI()", Engine.Log);
		Assert.Equal("", Play.Exceptions());
	}

	[Fact]
	public void OnlyAnEndlessRoundOutsideTheTutorialHasALocationScoreAndARoundsEndLogsItsEvents()
	{
		Play.Boot();
		SelectLevelScreen.selectedLevelName = Game.SelectedLevelName = "Location2";
		Level.curentLevelNumber = 2;
		RewardsController.totalKilledEnemies = 5;
		Game.playedLevelTime = 30f;
		// A tutorial round reports only the total kills, even in Endless mode: the scores hold a
		// single entry.
		Game.wastutorial = true;
		Game.gameMode = GameMode.Endless;
		Play.Open("Statistics");
		Assert.Equal(5, Engine.Scores[LeaderboardController.totalKills]);
		Assert.Single(Engine.Scores);

		// A won Robbery round: Umeng's finished level; a lost one: the Java side's "lose" event.
		Game.wastutorial = false;
		Game.gameMode = GameMode.Robbery;
		Game.isMissionComplited = true;
		Game.playerWasDead = false;
		Timer.isTimeFinished = false;
		Play.Open("Statistics");
		// The second round adds another 5 kills, for a total of 10, and a Robbery round still adds
		// no location score.
		Assert.Equal(10, Engine.Scores[LeaderboardController.totalKills]);
		Assert.Single(Engine.Scores);
		Assert.Contains("Umeng.GA.FinishLevel(Location2Robbery)", Engine.Log);
		Announcement.config_flag = true;
		PurchaseAndroid.m_showVipState = true;
		Game.isMissionComplited = false;
		Game.playerWasDead = true;
		Play.Open("Statistics");
		Assert.Contains("MUtils.sendUmengEvent(0)", Engine.Log);
		// Three rounds of 5 kills each leave 15 in Location2Kills.
		Assert.Equal(15, EncryptedPlayerPrefs.GetInt("Location2Kills"));
	}

	[Fact]
	public void GoogleAnalyticsPostsItsHitsOfflineWithoutAnError()
	{
		OnePF.Purchase bought = null;
		SelectLevelScreen map = Play.Map();
		// The store hook is replaced by a lambda that records the requested SKU and payload as a
		// completed Purchase, so the buy can be checked.
		OnePF.OpenIAB.store = (sku, payload) => bought = new OnePF.Purchase { Sku = sku, DeveloperPayload = payload, OrderId = "GPA.12999763169054705758.7" };
		try
		{
			// The visit starts (session, nine device stats) and the splash logs the MainMenu screen.
			Assert.Equal(11, Posts());
			GameObject ga = GameObject.Find("GoogleAnalytics");
			// Pausing sends one hit and resuming sends another: 12, then 13.
			ga.SendMessage("OnApplicationPause", true);
			Assert.Equal(12, Posts());
			ga.SendMessage("OnApplicationPause", false);
			Assert.Equal(13, Posts());

			// A bought pack: the GetMore screen (reached by the map's button), the "Trying to buy" event, the transaction and its item.
			map.LoadGetmore();
			Play.Until(() => Application.loadedLevelName == "GetMore");
			Engine.Run(1.5f);
			// Opening GetMore logs its screen as the fourteenth hit.
			Assert.Equal(14, Posts());
			Play.Tap(GameObject.Find("3000").GetComponent<GUITexture>());
			Assert.NotNull(bought);
			// The pack credits its 3000 money and sends three more hits; no POST goes to any other
			// address.
			Assert.Equal(3000, EncryptedPlayerPrefs.GetInt("playerMoney"));
			Assert.Equal(17, Posts());
			Assert.DoesNotContain(Engine.Log, l => l.StartsWith("WWW POST") && l != GaPost);
			Assert.Equal("", Play.Exceptions());
		}
		finally
		{
			// The static hook is reset even when an assertion fails, so later tests do not run
			// this test's purchase callback.
			OnePF.OpenIAB.store = null;
		}
	}

	static bool Asks(int cards, int askedAt = 0, int dontRate = 0)
	{
		// Boots with the given card count, last asked card count and never flag, runs 3.5 s, and
		// reports whether a rate dialog was requested.
		Play.Boot(() =>
		{
			EncryptedPlayerPrefs.SetInt("playerHasCards", cards);
			EncryptedPlayerPrefs.SetInt("rateAskedAt", askedAt);
			EncryptedPlayerPrefs.SetInt("dontRate", dontRate);
		});
		Engine.Run(3.5f);
		return Engine.Log.Exists(l => l.StartsWith("AppRater.ShowRateDialog("));
	}

	[Fact]
	public void RatingIsAskedAtTheFourthCardAndYesOpensTheStorePage()
	{
		// At four cards the dialog is shown and 4 is stored as rateAskedAt; "yes" opens the market
		// page and sets dontRate so it will not ask again.
		Assert.True(Asks(4));
		Assert.Contains(Engine.Log, l => l.StartsWith("AppRater.ShowRateDialog(") && l.EndsWith(", 如果您喜欢我们的游戏，请评价。感谢您的支持！, 评价都市侠盗, 下次再说, 不了，谢谢, Rater, OnRateGame)"));
		Assert.Equal(4, EncryptedPlayerPrefs.GetInt("rateAskedAt"));
		GameObject.Find("Rater").SendMessage("OnRateGame", "yes");
		Engine.Run(1.5f);
		Assert.Contains(Engine.Log, l => l.StartsWith("Application.OpenURL(market://details?id="));
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("dontRate"));
	}

	[Fact]
	public void RatingIsAskedOnlyAtItsCardCountsOnceEachAndNeverAfterNever()
	{
		// Five cards is not an asking count, ten cards already asked at ten is not asked again,
		// and dontRate 1 blocks even four cards.
		Assert.False(Asks(5));
		Assert.False(Asks(10, 10));
		Assert.False(Asks(4, 0, 1));

		// "no" (the Java stand-in's own answer) leaves it asking; "never" stops it.
		Assert.True(Asks(4));
		Play.Frames(2);
		Assert.Contains("no", Engine.Log);
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("dontRate"));
		GameObject.Find("Rater").SendMessage("OnRateGame", "never");
		Engine.Run(1.5f);
		// "never" sets dontRate to 1 without opening any page.
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("dontRate"));
		Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Application.OpenURL"));
	}

	[Fact]
	public void SharingPaysFiveHundredOnceADayPerNetwork()
	{
		// No scene holds the sharing object: only the Java side calls it.
		Play.Boot(() => EncryptedPlayerPrefs.SetInt("playerMoney", 1000));
		GameObject social = new GameObject("SocialController");
		social.AddComponent<SocialController>();
		// The component is added by hand and given a frame before the first message is sent.
		Play.Frames(1);
		social.SendMessage("OnTwitter");
		Assert.Contains("OnTwitter", Engine.Log);
		social.SendMessage("OnTwitterLogged");
		Play.Frames(2);
		Assert.Contains("NO anser", Engine.Log);
		social.SendMessage("OnTwitterPosted");
		// A posted tweet pays 500, taking money from 1000 to 1500; a second OnTwitter on the same
		// day is refused.
		Assert.Equal(1500, EncryptedPlayerPrefs.GetInt("playerMoney"));
		Assert.Contains("ExitDialog.ShowInfo(Twitter, 分享成功，获得$500)", Engine.Log);
		social.SendMessage("OnTwitter");
		Assert.Contains("ExitDialog.ShowInfo(Twitter, 每天只能分享一次)", Engine.Log);

		// Facebook keeps its own day.
		social.SendMessage("OnFacebook");
		Assert.DoesNotContain("ExitDialog.ShowInfo(Facebook, 每天只能分享一次)", Engine.Log);
		// The log is cleared so the unlock line checked next must come from the Facebook post.
		Engine.Log.Clear();
		social.SendMessage("OnFacebookPosted");
		// Facebook pays its own 500: from 1500 to 2000.
		Assert.Equal(2000, EncryptedPlayerPrefs.GetInt("playerMoney"));
		Assert.Contains("UnityPlayerActivity.UnlockScreen()", Engine.Log); // the post unlocks the screen
		social.SendMessage("OnFacebook");
		Assert.Contains("ExitDialog.ShowInfo(Facebook, 每天只能分享一次)", Engine.Log);

		// A day later Twitter is open again.
		EncryptedPlayerPrefs.SetInt("tweetPostedDate", SocialController.CurentUnixTime() - 86400);
		Engine.Log.Clear();
		social.SendMessage("OnTwitter");
		Assert.Contains("OnTwitter", Engine.Log);
		Assert.Equal("", Play.Exceptions());
	}

	[Fact]
	public void TheAnnouncementAndTheAdsFlagComeFromTheServerElseTheDefaults()
	{
		Play.Boot();
		Announcement panel = UnityEngine.Object.FindObjectOfType<Announcement>();
		// Without a server answer the panel shows its default text and the ads flag stays true.
		panel.ShowAnnouncement();
		Assert.Equal("默认公告", panel.content.text);
		Assert.True(Announcement.config_flag);

		Play.Boot(() =>
		{
			// Answers are registered before boot: the address ending in "2" returns the
			// announcement text, the one ending in "1" a JSON config whose false TallaZaAds clears
			// config_flag.
			Engine.ServerAnswer(sdk.url + "2", "新版本上线");
			Engine.ServerAnswer(sdk.url + "1", "{\"TallaZaAds\": false}");
		});
		Play.Frames(1);
		panel = UnityEngine.Object.FindObjectOfType<Announcement>();
		panel.ShowAnnouncement();
		Assert.Equal("游  戏  公  告", panel.title.text);
		Assert.Equal("新版本上线", panel.content.text);
		Assert.False(Announcement.config_flag);
		Assert.Contains("WWW GET " + sdk.url + "1", Engine.Log);
	}

	static string ModeText(SystemLanguage language)
	{
		// Boots to the map under the given system language and returns the map's robbery mode
		// label.
		return Play.Map(() => Engine.language = language).robberyText.Text;
	}

	[Fact]
	public void TheTextsFollowTheLanguageFlagsWithChineseForcedOn()
	{
		// Each call boots afresh: Japanese and Korean get labels of their own, while Russian and
		// English share a third.
		Assert.Equal("强盗", ModeText(SystemLanguage.Japanese));
		Assert.Equal("如果您喜欢我们的游戏，请评价。感谢您的支持！", Localizer.Instance.AskRateApp());
		Assert.Equal("강탈", ModeText(SystemLanguage.Korean));
		// Russian is tested after the forced Chinese flag here, before it in the rate texts.
		Assert.Equal("江洋大盗", ModeText(SystemLanguage.Russian));
		// The rate text still follows a Russian system language, unlike the mode label.
		Assert.StartsWith("Оценить ", Localizer.Instance.RateApp());
		Assert.Equal("江洋大盗", ModeText(SystemLanguage.English));
	}

	[Fact]
	public void ALowFrameRateDeniesRecordingAndLogsItAndTheTakerCapturesTheScreen()
	{
		// A round's Game adds the probe; the screenshot taker is a developer's tool that no scene holds.
		Round(Play.Map());
		new GameObject("Shots").AddComponent<AutoScreenshotTaker>();
		// The hits sent so far are counted, so the probe's report must add exactly one.
		int posts = Posts();
		// A hundred steps of 0.1 s make 10 s at 10 frames per second: the probe averages 10, sets
		// DenyRecord to 1, logs it, sends one hit and removes itself.
		for (int i = 0; i < 100; i++)
			Engine.Step(0.1f);
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("DenyRecord"));
		Assert.Contains("avarage frames: 10", Engine.Log);
		Assert.Equal(posts + 1, Posts());
		Assert.Null(UnityEngine.Object.FindObjectOfType<ChecksFpsOnDevice>());
		// Screenshots go to a Screens folder beside Assets; with none saved there, the first one
		// is screen_0.
		string shots = Application.dataPath.Replace("Assets", string.Empty) + "Screens/";
		Assert.Contains("Application.CaptureScreenshot(" + shots + "screen_0.png)", Engine.Log);
	}

	[Fact]
	public void AFastDeviceKeepsRecordingADeniedOneIsNotProbedAgainAndShotsStepPastSavedFiles()
	{
		Round(Play.Map());
		// Seven seconds in 1/60 s steps average about 60 frames, so recording stays allowed and
		// DenyRecord stays 0.
		Engine.Run(7f, 1f / 60f);
		Assert.Contains(Engine.Log, l => l.StartsWith("avarage frames: 5") || l.StartsWith("avarage frames: 6"));
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("DenyRecord"));

		// When DenyRecord is already 1, the round runs without a probe.
		Round(Play.Map(() => EncryptedPlayerPrefs.SetInt("DenyRecord", 1)));
		Play.Frames(1);
		Assert.Null(UnityEngine.Object.FindObjectOfType<ChecksFpsOnDevice>());

		string shots = Application.dataPath.Replace("Assets", string.Empty) + "Screens/";
		Directory.CreateDirectory(shots);
		// An existing screen_0.png makes the taker step on to screen_1; the finally removes the
		// file so later runs do not find it.
		File.WriteAllText(shots + "screen_0.png", "");
		try
		{
			new GameObject("Shots").AddComponent<AutoScreenshotTaker>();
			Engine.Run(2.1f);
			Assert.Contains("Application.CaptureScreenshot(" + shots + "screen_1.png)", Engine.Log);
		}
		finally
		{
			File.Delete(shots + "screen_0.png");
		}
	}
}
