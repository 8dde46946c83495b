// experience rules. Each screen is reached from the first scene and driven by taps on its own buttons.
using System;
using System.Reflection;
using OnePF;
using UnityEngine;
using Xunit;

public class EconomyTests
{
	static int Money { get { return EncryptedPlayerPrefs.GetInt("playerMoney"); } }

	/// <summary>A run from the first scene to the main menu (before sets the store first), the statics then set as after a won
	/// Robbery round in Location1 with nothing collected.</summary>
	static void Start(Action before = null)
	{
		Play.Boot(before);
		Round(GameMode.Robbery, 0, 0, 0, true);
	}

	static void Round(GameMode mode, int kills, int loots, int bags, bool won, bool dead = false)
	{
		Game.gameMode = mode;
		Game.isMissionComplited = won;
		Game.playerWasDead = dead;
		Game.wastutorial = Game.gainedCard = Timer.isTimeFinished = false;
		RewardsController.totalKilledEnemies = kills;
		RewardsController.collectedLoots = loots;
		RewardsController.moneyFromTruck = 0;
		RewardsController.isTruckDestroyed = false;
		Base.bagsInTruck = Game.moneyCollected = bags;
		Game.SelectedLevelName = SelectLevelScreen.selectedLevelName = GameManager.curentScene = "Location1";
		Level.curentLevelNumber = 1;
	}

	/// <summary>The end of a round in a level, as Game's end setters reach it: a Game (not started) shows the end tip.</summary>
	static Game EndRound()
	{
		Game game = null;
		Engine.Build(() =>
		{
			new GameObject("Darkness").AddComponent<Darkness>();
			GameObject level = new GameObject("Game");
			level.SetActive(false);
			game = level.AddComponent<Game>();
		});
		game.m_gameOverTip = new GameObject("m_gameOverTip").AddComponent<UnityEngine.UI.Text>();
		Game.instance = game;
		Level.InitCheckers();
		game.showGameOverTip();
		return game;
	}

	static StatisticScreen Results()
	{
		Play.Open("Statistics");
		Engine.Run(3.5f);
		return UnityEngine.Object.FindObjectOfType<StatisticScreen>();
	}

	static void Tap(GUITexture button)
	{
		Play.Tap(button);
		Play.Frames(10);
	}

	static void Swipe(Vector2 from, Vector2 by)
	{
		Engine.Touch(from, TouchPhase.Began);
		Engine.Step();
		Engine.Touch(from + by, TouchPhase.Moved);
		Engine.Step();
		Engine.Touch(from + by, TouchPhase.Ended);
		Play.Frames(30);
	}

	static void Goes(string scene)
	{
		Play.Until(() => Application.loadedLevelName == scene);
		Engine.Step();
	}

	/// <summary>The scene once it is loaded and faded in, and its script of type T.</summary>
	static T Reach<T>(string scene) where T : Component
	{
		Goes(scene);
		Play.Until(() => Darkness.instance.isFaded);
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	/// <summary>The shop as a player reaches it: from the first scene (the tutorial seen; before sets the store) by the menu's
	/// Play and the map's shop button.</summary>
	static ShopScreen_ML Shop(int money, Action before = null)
	{
		Play.Boot(() =>
		{
			EncryptedPlayerPrefs.SetInt("showTutorial", 0);
			EncryptedPlayerPrefs.SetInt("playerMoney", money);
			if (before != null)
				before();
		}).BeginGame();
		Reach<SelectLevelScreen>("Selectlevel").LoadShop();
		return Reach<ShopScreen_ML>("Shop");
	}

	[Fact]
	public void ARoundsEndPaysTheRoundShowsItAndTheModesFirstWinGivesTheLocationACard()
	{
		Start();
		Round(GameMode.Robbery, 10, 4, 6, false); // won by the mission rule: Location2 wants 6 bags in the truck
		Game.SelectedLevelName = SelectLevelScreen.selectedLevelName = GameManager.curentScene = "Location2";
		Level.curentLevelNumber = 2;
		EncryptedPlayerPrefs.SetInt("playerMoney", 1000);

		Assert.Equal("任务完成", EndRound().m_gameOverTip.text);
		Goes("Statistics");
		StatisticScreen results = UnityEngine.Object.FindObjectOfType<StatisticScreen>();
		Assert.Equal(1620, Money);
		Assert.Equal(new[] { 1, 1, 1 }, new[] { EncryptedPlayerPrefs.GetInt("Location2"), EncryptedPlayerPrefs.GetInt("Location2Robbery"), EncryptedPlayerPrefs.GetInt("playerHasCards") });
		Assert.Equal(new[] { "x 10", "x 4", "x 6", "$620", "$1620", "162", "212xp" },
			new[] { results.cost1.Text, results.loot_got.Text, results.got2.Text, results.total2.Text, results.total.Text, results.got1.Text, results.total1.Text });
		Assert.Equal(Localizer.Instance.GotAce(true), results.lvcompleted.Text);
		Assert.Same(results.clubs, results.card.texture);
		Assert.True(results.card.enabled && results.bagicon.enabled);

		// The bar fills 212 xp from level 1 (100 to the next level): one level-up, one stat point, 112 xp left.
		Play.Until(() => EncryptedPlayerPrefs.GetInt("playerGotExp") == 0);
		Assert.Equal(new[] { 2, 1, 112 }, new[] { EncryptedPlayerPrefs.GetInt("playerLevel"), EncryptedPlayerPrefs.GetInt("playerExpPoints"), EncryptedPlayerPrefs.GetInt("playerExp") });
		Assert.Equal("L2", results.l1.Text);

		EndRound();
		Play.Until(() => Money == 2240);
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("playerHasCards"));
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("Location2"));
		Assert.Equal("", Play.Exceptions());
	}

	[Fact]
	public void FailedAttackEndlessAndTopLevelRoundsShowTheirOwnResults()
	{
		Start();
		Round(GameMode.Defend, 3, 2, 5, false, true);
		StatisticScreen results = Results();
		Assert.True(results.gameover.enabled);
		Assert.False(results.background.enabled || results.bagicon.enabled || results.card.enabled || results.plus11.enabled);
		Assert.False(results.got2.gameObject.activeSelf);
		Assert.Equal(Localizer.Instance.MissionFailed(), results.lvcompleted.Text);
		Assert.Equal("$100", results.total2.Text);

		// A won Attack: the truck instead of bags, and its money.
		Start();
		Round(GameMode.Attack, 2, 1, 0, true);
		RewardsController.isTruckDestroyed = true;
		RewardsController.moneyFromTruck = 3;
		results = Results();
		Assert.True(results.caricon.enabled && !results.bagicon.enabled);
		Assert.Equal(new[] { "x 1", "$260" }, new[] { results.got2.Text, results.total2.Text });

		Start(() => EncryptedPlayerPrefs.SetInt("playerGotExp", 50));
		Round(GameMode.Endless, 12, 3, 0, false, true);
		Game.playedLevelTime = 30.5f;
		results = Results();
		Assert.Contains((SysFontText[])UnityEngine.Object.FindObjectsOfType(typeof(SysFontText)), t => t.Text == "366");
		Assert.Equal("x 3", results.loot_got.Text);
		Assert.False(results.expBar.enabled);
		Assert.True(results.leaderBoardGT.gameObject.activeSelf);
		Assert.Equal(50, EncryptedPlayerPrefs.GetInt("playerGotExp"));

		// At the top of the level table (21 levels) the bar shows the maximum.
		Start(() => EncryptedPlayerPrefs.SetInt("playerLevel", GameCalculator.level.Length));
		Assert.Equal(Localizer.Instance.Maximum(), Results().totalExp.Text);
		Assert.Equal("", Play.Exceptions());
	}

	/// <summary>The results of a won round whose mode was won before, once the bar has filled; with levelUp it levels up.</summary>
	static StatisticScreen ResultsWithButtons(int lives = 5, bool levelUp = false)
	{
		Start();
		EncryptedPlayerPrefs.SetInt("PlayerLives", lives);
		EncryptedPlayerPrefs.SetInt("Location1Robbery", 1);
		EncryptedPlayerPrefs.SetInt("playerExp", levelUp ? 150 : 50);
		EncryptedPlayerPrefs.SetInt("playerGotExp", 100);
		StatisticScreen results = Results();
		Play.Until(() => EncryptedPlayerPrefs.GetInt("playerGotExp") == 0);
		return results;
	}

	[Fact]
	public void StatisticsButtonsLeadOnAndRetryCostsALife()
	{
		Tap(ResultsWithButtons(levelUp: true).nextbutton);
		Goes("Levelling");
		Tap(ResultsWithButtons().nextbutton);
		Goes("Shop");
		Tap(ResultsWithButtons().mapbutton);
		Goes("Selectlevel");
		ResultsWithButtons();
		Engine.PressKey(KeyCode.Escape);
		Goes("Selectlevel");

		Tap(ResultsWithButtons(3).retrybutton);
		Goes("LoadingGame");
		Assert.Equal(2, EncryptedPlayerPrefs.GetInt("PlayerLives"));

		StatisticScreen results = ResultsWithButtons(0);
		Tap(results.retrybutton);
		Assert.True(results.liveWindow.activeSelf && LivesEndWindow.isActive);
		Play.Frames(60);
		Assert.Equal("Statistics", Application.loadedLevelName);
	}

	[Fact]
	public void StatisticsRewardsTheFirstWinAndTheVipOfferIsRefusedByTheBilling()
	{
		// The tutorial's win writes no card, so its results offer the first-win reward.
		Start(() => EncryptedPlayerPrefs.SetInt("playerMoney", 100));
		Game.SelectedLevelName = "Tutorial";
		StatisticScreen results = Results();
		Assert.True(results.FirstGet.activeSelf);
		Assert.True(EncryptedPlayerPrefs.HasKey("TutorialRobbery"));
		results.AddMoney();
		Assert.Equal(600, Money);
		Assert.False(results.FirstGet.activeSelf);

		// A lost round offers VIP (the Java side shows offers); its billing answers unpaid: the failure tip, nothing granted.
		Start();
		Round(GameMode.Robbery, 0, 0, 0, false, true);
		results = Results();
		Assert.True(results.vipbuy.activeSelf);
		results.VipBuy();
		Play.Frames(3);
		Assert.Contains("MUtils.pay(StatisticScreen, payEnd, 004)", Engine.Log);
		Assert.True(results.m_buyTip.activeSelf);
		Assert.Equal("购买失败", results.m_tipText.text);
		Assert.False(results.vipbuy.activeSelf);
		Assert.Equal(0, Money);
		Assert.False(EncryptedPlayerPrefs.HasKey("vipbuy"));
		Assert.Equal(0, WeaponController.GetWeaponIsBaght("TommyGun"));

		// What a paid answer grants (test code answers for the Java side): money, every weapon, no more offers.
		results.closeTip();
		results.gameObject.SendMessage("payEnd", "Success");
		Assert.Equal(new[] { 90000, 1, 1 }, new[] { Money, WeaponController.GetWeaponIsBaght("TommyGun"), EncryptedPlayerPrefs.GetInt("vipbuy") });
		Assert.Equal("购买成功", results.m_tipText.text);
		Assert.Equal("", Play.Exceptions());
	}

	[Fact]
	public void ShopBuysAWeaponAsPrimaryThenPacksUntilFullAndTurnsToTheNext()
	{
		// The first weapon on sale: 3000, packs of 100 rounds for 300, at most 400.
		ShopScreen_ML shop = Shop(5000);
		Assert.Equal(Localizer.Instance.WeaponName("TommyGun"), shop.nameText.Text);
		Assert.Equal("0/400", shop.ammoNum.Text);
		Assert.Equal("$3,000", shop.costDig.Text);

		Tap(shop.buyButton);
		Assert.Equal(new[] { 1, 2000, 100 }, new[] { WeaponController.GetWeaponIsBaght("TommyGun"), Money, WeaponController.GetWeaponAmmo("TommyGun") });
		Assert.Equal("TommyGun", EncryptedPlayerPrefs.GetString("Primary"));

		// Bought already: the button buys one pack, not the weapon again.
		Tap(shop.buyButton);
		Assert.Equal(new[] { 1700, 200 }, new[] { Money, WeaponController.GetWeaponAmmo("TommyGun") });

		// Packs until full; at full ammo the tip shows, the buy buttons hide and buy nothing.
		Tap(shop.onebuyButton);
		Assert.Equal(new[] { 1100, 400 }, new[] { Money, WeaponController.GetWeaponAmmo("TommyGun") });
		Assert.True(shop.m_toMaxTip.gameObject.activeSelf);
		Assert.False(shop.buyButton.gameObject.activeSelf || shop.onebuyButton.gameObject.activeSelf);
		Tap(shop.buyButton);
		Assert.Equal(1100, Money);

		// A swipe up the carousel turns it to the next weapon.
		Swipe(new Vector2(600, 250), new Vector2(0, 85));
		Assert.Equal(Localizer.Instance.WeaponName("BigGun"), shop.nameText.Text);
		Assert.Equal("", Play.Exceptions());
	}

	[Fact]
	public void WithoutMoneyTheShopOpensGetMoreWithTheTipAndBackReturns()
	{
		ShopScreen_ML shop = Shop(1000);
		Tap(shop.buyButton);
		Assert.True(Reach<GetMoreScreen>("GetMore").m_moneyBuyTip.gameObject.activeSelf);
		Assert.Equal(0, WeaponController.GetWeaponIsBaght("TommyGun"));

		// Back and Escape return to the screen before; the shop's own GetMore button shows no tip.
		Tap(GameObject.Find("Back").GetComponent<GUITexture>());
		Tap(Reach<ShopScreen_ML>("Shop").toinapp);
		Assert.False(Reach<GetMoreScreen>("GetMore").m_moneyBuyTip.gameObject.activeSelf);
		Engine.PressKey(KeyCode.Escape);
		Goes("Shop");

		// One-tap packs with less than a pack's price: GetMore again.
		WeaponController.SetWeaponIsBaught("TommyGun");
		EncryptedPlayerPrefs.SetInt("playerMoney", 200);
		Play.Frames(20);
		Tap(UnityEngine.Object.FindObjectOfType<ShopScreen_ML>().onebuyButton);
		Goes("GetMore");
		Assert.True(GetMoreScreen.m_showMoneyTip);

		// On a Russian device an unbought weapon's button is the Russian one.
		shop = Shop(0, () => Engine.language = SystemLanguage.Russian);
		Assert.Same(shop.buylockedru, shop.buyButton.texture);
	}

	[Fact]
	public void ShopLevellingAndCustomizeButtonsLeadToTheOtherScreens()
	{
		Tap(Shop(0).characterbut);
		Tap(Reach<LevellingScreen>("Levelling").shopButton);
		Tap(Reach<ShopScreen_ML>("Shop").customize);
		Tap(Reach<CustomizeScreen>("Customize").characterbut);
		Tap(Reach<LevellingScreen>("Levelling").veshalka);
		Tap(Reach<CustomizeScreen>("Customize").toshop);
		Tap(Reach<ShopScreen_ML>("Shop").customize);
		Tap(Reach<CustomizeScreen>("Customize").mapButton);
		Reach<SelectLevelScreen>("Selectlevel").LoadShop();
		Tap(Reach<ShopScreen_ML>("Shop").mapButton);
		Goes("Selectlevel");
		Assert.Equal("", Play.Exceptions());
	}

	[Fact]
	public void CustomizeBuysAndEquipsSuitsFromTheCarousel()
	{
		Tap(Shop(7999).customize);
		MagicBall ball = Reach<MagicBall>("Customize");
		Assert.Equal("射速+0  伤害+0  生命+0  跑动+0", ball.add_gun_text.text);

		// A swipe turns the carousel to the next suit: Holy, 5000, bought by one tap and equipped by the next.
		Swipe(new Vector2(100, 300), new Vector2(85, 0));
		Assert.Equal("射速+1  伤害+2  生命+3  跑动+4", ball.add_gun_text.text);
		Tap(ball.buyButton);
		Assert.Equal(new[] { 1, 2999 }, new[] { EncryptedPlayerPrefs.GetInt("Holy"), Money });
		Assert.Equal("", EncryptedPlayerPrefs.GetString("Suit"));
		Tap(ball.buyButton);
		Assert.Equal("Holy", EncryptedPlayerPrefs.GetString("Suit"));
		Assert.Equal(new[] { 1, 2, 3, 4 }, new[] { EncryptedPlayerPrefs.GetInt("Suit_playerPower"), EncryptedPlayerPrefs.GetInt("Suit_playerUron"),
			EncryptedPlayerPrefs.GetInt("Suit_playerHealth"), EncryptedPlayerPrefs.GetInt("Suit_playerSpeed") });
		Assert.Equal(2999, Money);
		Assert.Equal("", Play.Exceptions());

		// The next suit costs 3000: GetMore with the money tip.
		Swipe(new Vector2(100, 300), new Vector2(85, 0));
		Tap(ball.buyButton);
		Assert.True(Reach<GetMoreScreen>("GetMore").m_moneyBuyTip.gameObject.activeSelf);
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("Armor"));
	}

	[Fact]
	public void LevellingMovesStatPointsAndTellsWhenItCannot()
	{
		Tap(Shop(0, () =>
		{
			EncryptedPlayerPrefs.SetInt("playerLevel", 8);
			EncryptedPlayerPrefs.SetInt("playerSpeed", 5);
		}).characterbut);
		LevellingScreen screen = Reach<LevellingScreen>("Levelling");
		Stat power = screen.stats[0], health = screen.stats[1], speed = screen.stats[2], uron = screen.stats[3];
		Func<string, int> stat = key => EncryptedPlayerPrefs.GetInt(key);
		Assert.Equal(2, stat("playerExpPoints"));

		Tap(power.plus);
		Assert.Equal(new[] { 1, 1 }, new[] { stat("playerPower"), stat("playerExpPoints") });
		Assert.Same(screen.fullbar, power.bars[0].texture);
		Tap(power.minus);
		Assert.Equal(new[] { 0, 2 }, new[] { stat("playerPower"), stat("playerExpPoints") });
		Assert.Same(screen.emptybar, power.bars[0].texture);

		// A stat at 5 and a stat at 0 each show their tip.
		Tap(speed.plus);
		Assert.Equal(new[] { 5, 2 }, new[] { stat("playerSpeed"), stat("playerExpPoints") });
		Assert.Equal("已到最大值", screen.m_tipText.text);
		Play.Frames(30);
		Assert.False(screen.m_tipText.gameObject.activeSelf);
		Tap(health.minus);
		Assert.Equal("已到最小值", screen.m_tipText.text);
		Assert.True(screen.m_tipText.gameObject.activeSelf);
		Assert.Equal(0, stat("playerHealth"));

		// No points left: the same tip as a full stat.
		Tap(uron.plus);
		Tap(health.plus);
		screen.m_tipText.text = "";
		Tap(uron.plus);
		Assert.Equal(new[] { 1, 1, 0 }, new[] { stat("playerUron"), stat("playerHealth"), stat("playerExpPoints") });
		Assert.Equal("已到最大值", screen.m_tipText.text);
		Assert.Equal("", Play.Exceptions());

		// Its GetMore button opens the packs without the money tip.
		Tap(screen.toinapp);
		Assert.False(Reach<GetMoreScreen>("GetMore").m_moneyBuyTip.gameObject.activeSelf);
	}

	/// <summary>The packs screen reached by the shop's GetMore button, once the store has answered that billing is supported.</summary>
	static void GetMore()
	{
		Tap(Shop(0).toinapp);
		Reach<GetMoreScreen>("GetMore");
		Engine.Run(1.5f);
	}

	static void Buy(string pack)
	{
		Play.Tap(GameObject.Find(pack).GetComponent<GUITexture>());
		Play.Frames(20);
	}

	[Fact]
	public void GetMorePurchasesAreUnpaidAndItsPanelsShowAndHide()
	{
		GetMore();
		Assert.Contains("Billing is Supported!", Engine.Log);
		Buy("3000");
		Assert.Contains("purchaseFailedEvent: Purchase not paid: 3000", Engine.Log);
		Assert.Equal(0, Money);

		GetMoreShop panels = UnityEngine.Object.FindObjectOfType<GetMoreShop>();
		panels.ShowVip();
		panels.ShowDay();
		Assert.True(panels.vip.activeSelf && panels.day.activeSelf && panels.m_dayBtn.activeSelf);
		panels.HideVip();
		Assert.False(panels.vip.activeSelf);
		// The daily gift's button and panel go once the gift is bought.
		EncryptedPlayerPrefs.SetInt("buyDailyGift", 0);
		Play.Frames(1);
		Assert.False(panels.m_dayBtn.activeSelf || panels.day.activeSelf);
		Assert.Equal("", Play.Exceptions());
	}

	[Fact]
	public void APaidStoreCreditsEachPackAndRefusesForgedOrUnsupportedPurchases()
	{
		GetMore();
		int asked = 0;
		string orderId = "GPA.12999763169054705758.1", payload = null;
		OpenIAB.store = (sku, developerPayload) =>
		{
			asked++;
			return new Purchase { Sku = sku, OrderId = orderId, DeveloperPayload = payload ?? developerPayload, AppstoreName = "test" };
		};
		try
		{
			GetMoreGUI.instance.removeAdtext.enabled = true;
			Buy("1000XP");
			Assert.Equal(1000, EncryptedPlayerPrefs.GetInt("playerExp"));
			Play.Until(() => EncryptedPlayerPrefs.GetInt("playerGotExp") == 0);
			Assert.Equal(new[] { 4, 3, 350 }, new[] { EncryptedPlayerPrefs.GetInt("playerLevel"), EncryptedPlayerPrefs.GetInt("playerExpPoints"), EncryptedPlayerPrefs.GetInt("playerExp") });
			int total = 0;
			foreach (int credit in new[] { 3000, 10000, 20000, 50000, 150000 })
			{
				Buy(credit.ToString());
				Assert.Equal(total += credit, Money);
			}
			Buy("remove_ad");
			Assert.False(GetMoreGUI.instance.removeAdtext.enabled);
			Assert.Equal(1, EncryptedPlayerPrefs.GetInt("uniquePayingUser"));
			Assert.Equal("", Play.Exceptions());

			// A payload not ours, then an order id not from the store: refused, nothing granted.
			PlayerPrefs.SetInt("admobstate", 1);
			payload = "forged";
			Buy("10000");
			Assert.Equal(0, PlayerPrefs.GetInt("admobstate"));
			PlayerPrefs.SetInt("admobstate", 1);
			orderId = "GPA.0000.1";
			payload = null;
			Buy("10000");
			Assert.Equal(0, PlayerPrefs.GetInt("admobstate"));
			Assert.Equal(total, Money);

			// The store reports billing not supported: a tap asks it nothing.
			int before = asked;
			((Action<string>)typeof(OpenIABEventManager).GetField("billingNotSupportedEvent", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null))("test");
			Buy("10000");
			Assert.Equal(before, asked);
		}
		finally
		{
			OpenIAB.store = null;
		}
	}

	[Fact]
	public void MoneyAndExperienceRules()
	{
		Play.Fresh();
		Round(GameMode.Robbery, 7, 3, 4, true);
		RewardsController.moneyFromTruck = 2;
		Assert.Equal(4 * 70 + 3 * 50 + 2 * 70, GameCalculator.GotMoney());
		Assert.Equal(7 * 5 + 57 + 100, GameCalculator.GotExp());
		Game.playerWasDead = true;
		Assert.Equal(150, GameCalculator.GotMoney());
		Round(GameMode.Robbery, 7, 3, 4, false);
		Assert.Equal(150, GameCalculator.GotMoney());
		Assert.Equal(35, GameCalculator.GotExp());
		Assert.Equal(21, GameCalculator.level.Length);
	}
}
