// The results and economy screens (issue 5): Statistics after a round, Shop, Customize, Levelling, GetMore,
// and the money and experience rules. Weapon prefabs, suits, stat rows, packs and button rects are scene data: the tests' input.
using System;
using System.Reflection;
using OnePF;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EconomyTests
{
	static int Money { get { return EncryptedPlayerPrefs.GetInt("playerMoney"); } }

	static GUITexture Gui(string name, float x, float y, float w = 80f, float h = 40f)
	{
		GUITexture t = new GameObject(name).AddComponent<GUITexture>();
		t.transform.localScale = Vector3.zero;
		t.pixelInset = new Rect(x, y, w, h);
		return t;
	}

	static GameObject Gun(string id, int cost, int pack, int packPrice, int max)
	{
		TommyGun w = Engine.NewPrefab(id).AddComponent<TommyGun>();
		w.weaponName = id;
		w.primary = true;
		w.cost = cost;
		w.ammoPack = pack;
		w.ammoPackPrice = packPrice;
		w.maximumAmmo = max;
		return w.gameObject;
	}

	static GameObject GrenadePrefab()
	{
		Grenade g = Engine.NewPrefab("Grenade").AddComponent<Grenade>();
		g.weaponName = "Grenade";
		g.buypack = 5;
		g.packPrice = 300;
		g.maximumAmmo = 20;
		return g.gameObject;
	}

	/// <summary>A new run; Shop and Statistics get their WeaponController's prefabs (Revolver by default, TommyGun, Grenade),
	/// and the game's statics are set as after a won Robbery round in Location1 with nothing collected.</summary>
	static void Fresh(Action<string> extra = null)
	{
		Play.Fresh(scene =>
		{
			if (scene == "Shop" || scene == "Statistics")
			{
				WeaponController wc = UnityEngine.Object.FindObjectOfType<WeaponController>();
				wc.defaultWeapon = Gun("Revolver", 0, 0, 0, 100);
				wc.weaponPrefabs = new[] { wc.defaultWeapon, Gun("TommyGun", 3000, 50, 400, 120), GrenadePrefab() };
			}
			if (extra != null)
				extra(scene);
		});
		new GameObject("LifeTimeController").AddComponent<LifeTimeController>();
		LivesEndWindow.isActive = InappButton.blocked = MainMenu.hudTouched = ButtonAnimation.isHudTouched = false;
		GetMoreScreen.m_showMoneyTip = PurchaseAndroid.m_showVipState = false;
		Announcement.config_flag = true;
		OpenIAB.store = null;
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
		game.m_gameOverTip = new GameObject("m_gameOverTip").AddComponent<Text>();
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

	[Fact]
	public void ARoundsEndPaysTheRoundShowsItAndTheModesFirstWinGivesTheLocationACard()
	{
		Fresh();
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

		// A second win of the same mode pays again but gives no card.
		EndRound();
		Play.Until(() => Money == 2240);
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("playerHasCards"));
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("Location2"));
		Assert.Equal("", Play.Exceptions());
	}

	[Fact]
	public void FailedAttackEndlessAndTopLevelRoundsShowTheirOwnResults()
	{
		Fresh();
		Round(GameMode.Defend, 3, 2, 5, false, true);
		StatisticScreen results = Results();
		Assert.True(results.gameover.enabled);
		Assert.False(results.background.enabled || results.bagicon.enabled || results.card.enabled || results.plus11.enabled);
		Assert.False(results.got2.gameObject.activeSelf);
		Assert.Equal(Localizer.Instance.MissionFailed(), results.lvcompleted.Text);
		Assert.Equal("$100", results.total2.Text);

		// A won Attack: the truck instead of bags, and its money.
		Fresh();
		Round(GameMode.Attack, 2, 1, 0, true);
		RewardsController.isTruckDestroyed = true;
		RewardsController.moneyFromTruck = 3;
		results = Results();
		Assert.True(results.caricon.enabled && !results.bagicon.enabled);
		Assert.Equal(new[] { "x 1", "$260" }, new[] { results.got2.Text, results.total2.Text });

		// Endless: the score is kills x seconds played; no experience is counted.
		Fresh();
		Round(GameMode.Endless, 12, 3, 0, false, true);
		Game.playedLevelTime = 30.5f;
		EncryptedPlayerPrefs.SetInt("playerGotExp", 50);
		results = Results();
		Assert.Contains((SysFontText[])UnityEngine.Object.FindObjectsOfType(typeof(SysFontText)), t => t.Text == "366");
		Assert.Equal("x 3", results.loot_got.Text);
		Assert.False(results.expBar.enabled);
		Assert.True(results.leaderBoardGT.gameObject.activeSelf);
		Assert.Equal(50, EncryptedPlayerPrefs.GetInt("playerGotExp"));

		// At the top of the level table (21 levels) the bar shows the maximum.
		Fresh();
		EncryptedPlayerPrefs.SetInt("playerLevel", GameCalculator.level.Length);
		Assert.Equal(Localizer.Instance.Maximum(), Results().totalExp.Text);
		Assert.Equal("", Play.Exceptions());
	}

	static StatisticScreen ResultsWithButtons(int lives = 5, bool levelUp = false)
	{
		Fresh(scene =>
		{
			StatisticScreen s = UnityEngine.Object.FindObjectOfType<StatisticScreen>();
			if (s == null)
				return;
			s.mapbutton = Gui("map", 60, 100);
			s.retrybutton = Gui("retry", 200, 100);
			s.nextbutton = Gui("next", 340, 100);
		});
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
		Fresh();
		Game.SelectedLevelName = "Tutorial";
		EncryptedPlayerPrefs.SetInt("playerMoney", 100);
		StatisticScreen results = Results();
		Assert.True(results.FirstGet.activeSelf);
		Assert.True(EncryptedPlayerPrefs.HasKey("TutorialRobbery"));
		results.AddMoney();
		Assert.Equal(600, Money);
		Assert.False(results.FirstGet.activeSelf);

		// A lost round offers VIP; the Java side's billing answers unpaid: the failure tip, nothing granted.
		Fresh();
		Round(GameMode.Robbery, 0, 0, 0, false, true);
		PurchaseAndroid.m_showVipState = true;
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

	static ShopScreen_ML Shop(int money)
	{
		Fresh(scene =>
		{
			ShopScreen_ML s = UnityEngine.Object.FindObjectOfType<ShopScreen_ML>();
			if (s == null)
				return;
			s.buyButton = Gui("buy", 200, 60, 60, 30);
			s.onebuyButton = Gui("onebuy", 300, 60, 60, 30);
			s.characterbut = Gui("characterbut", 20, 200, 60, 30);
			s.customize = Gui("customize", 20, 300);
			s.toinapp = Gui("toinapp", 400, 60, 60, 30);
			s.tapRect = new Rect(300, 100, 150, 150);
			s.scrollSpeed = 0.002f;
		});
		EncryptedPlayerPrefs.SetInt("playerMoney", money);
		Play.Open("Shop");
		Engine.Run(2f);
		return UnityEngine.Object.FindObjectOfType<ShopScreen_ML>();
	}

	[Fact]
	public void ShopBuysAWeaponAsPrimaryThenPacksUntilFull()
	{
		ShopScreen_ML shop = Shop(5000);
		Assert.Equal(Localizer.Instance.WeaponName("TommyGun"), shop.nameText.Text);
		Assert.Equal("0/120", shop.ammoNum.Text);
		Assert.Equal("$3,000", shop.costDig.Text);

		Tap(shop.buyButton);
		Assert.Equal(new[] { 1, 2000, 50 }, new[] { WeaponController.GetWeaponIsBaght("TommyGun"), Money, WeaponController.GetWeaponAmmo("TommyGun") });
		Assert.Equal("TommyGun", EncryptedPlayerPrefs.GetString("Primary"));

		// Bought already: the button buys one pack, not the weapon again.
		Tap(shop.buyButton);
		Assert.Equal(new[] { 1600, 100 }, new[] { Money, WeaponController.GetWeaponAmmo("TommyGun") });

		// Packs until full: the last one is clamped; at full ammo the tip shows, the buy buttons hide and buy nothing.
		Tap(shop.onebuyButton);
		Assert.Equal(new[] { 1200, 120 }, new[] { Money, WeaponController.GetWeaponAmmo("TommyGun") });
		Assert.True(shop.m_toMaxTip.gameObject.activeSelf);
		Assert.False(shop.buyButton.gameObject.activeSelf || shop.onebuyButton.gameObject.activeSelf);
		Tap(shop.buyButton);
		Assert.Equal(1200, Money);

		// The carousel turns to the grenades, a secondary (bought from the start, no ammo): a pack of them.
		Swipe(new Vector2(600, 250), new Vector2(0, 85));
		Assert.Equal(Localizer.Instance.WeaponName("Grenade"), shop.nameText.Text);
		Tap(shop.buyButton);
		Assert.Equal(new[] { 900, 5 }, new[] { Money, WeaponController.GetWeaponAmmo("Grenade") });
		Assert.Equal("", EncryptedPlayerPrefs.GetString("Secondary"));
		Assert.Equal("", Play.Exceptions());
	}

	[Fact]
	public void WithoutMoneyTheShopOpensGetMoreWithTheTipAndBackReturns()
	{
		ShopScreen_ML shop = Shop(1000);
		Tap(shop.buyButton);
		Goes("GetMore");
		Assert.Equal(0, WeaponController.GetWeaponIsBaght("TommyGun"));
		Assert.True(UnityEngine.Object.FindObjectOfType<GetMoreScreen>().m_moneyBuyTip.gameObject.activeSelf);

		// Back (a Button with event "Back") and Escape return to the screen before; the shop's own GetMore button shows no tip.
		GUITexture back = Gui("Back", 20, 400);
		back.gameObject.AddComponent<Button>().eventName = "Back";
		Play.Frames(2);
		Tap(back);
		Goes("Shop");
		Tap(UnityEngine.Object.FindObjectOfType<ShopScreen_ML>().toinapp);
		Goes("GetMore");
		Assert.False(UnityEngine.Object.FindObjectOfType<GetMoreScreen>().m_moneyBuyTip.gameObject.activeSelf);
		Engine.PressKey(KeyCode.Escape);
		Goes("Shop");

		// One-tap packs with less than a pack's price: GetMore again.
		WeaponController.SetWeaponIsBaught("TommyGun");
		EncryptedPlayerPrefs.SetInt("playerMoney", 300);
		Play.Frames(20);
		Tap(UnityEngine.Object.FindObjectOfType<ShopScreen_ML>().onebuyButton);
		Goes("GetMore");
		Assert.True(GetMoreScreen.m_showMoneyTip);
	}

	[Fact]
	public void ShopNavigationButtons()
	{
		Tap(Shop(0).characterbut);
		Goes("Levelling");
		Tap(Shop(0).customize);
		Goes("Customize");
		Tap(Shop(0).mapButton);
		Goes("Selectlevel");
		Shop(0);
		Engine.PressKey(KeyCode.Escape);
		Goes("Selectlevel");
	}

	static MagicBall Customize(int money)
	{
		Fresh(scene =>
		{
			if (scene != "Customize")
				return;
			UnityEngine.Object.FindObjectOfType<SuitsController>().suits = new[]
			{
				new Suit { id = "Holy", price = 5000, shot_speed = 1, hurt = 2, health = 3, run = 4 },
				new Suit { id = "Default" },
			};
			MagicBall ball = UnityEngine.Object.FindObjectOfType<MagicBall>();
			ball.buyButton = Gui("buy", 300, 40);
			ball.tapRect = new Rect(0, 150, 800, 250);
			ball.scrollSpeed = 0.005f;
			ball.scrollLenght = 0.5f;
		});
		EncryptedPlayerPrefs.SetInt("playerMoney", money);
		Play.Open("Customize");
		Play.Frames(5);
		return UnityEngine.Object.FindObjectOfType<MagicBall>();
	}

	[Fact]
	public void CustomizeBuysAndEquipsSuitsFromTheCarousel()
	{
		MagicBall ball = Customize(8000);
		Assert.Equal("射速+1  伤害+2  生命+3  跑动+4", ball.add_gun_text.text);
		Tap(ball.buyButton);
		Assert.Equal(new[] { 1, 3000 }, new[] { EncryptedPlayerPrefs.GetInt("Holy"), Money });
		Assert.Equal("", EncryptedPlayerPrefs.GetString("Suit"));

		Tap(ball.buyButton);
		Assert.Equal("Holy", EncryptedPlayerPrefs.GetString("Suit"));
		Assert.Equal(new[] { 1, 2, 3, 4 }, new[] { EncryptedPlayerPrefs.GetInt("Suit_playerPower"), EncryptedPlayerPrefs.GetInt("Suit_playerUron"),
			EncryptedPlayerPrefs.GetInt("Suit_playerHealth"), EncryptedPlayerPrefs.GetInt("Suit_playerSpeed") });
		Assert.Equal(3000, Money);

		// A swipe turns the carousel to the next suit: the default one, equipped for nothing.
		Swipe(new Vector2(100, 300), new Vector2(85, 0));
		Assert.Equal("射速+0  伤害+0  生命+0  跑动+0", ball.add_gun_text.text);
		Tap(ball.buyButton);
		Assert.Equal("Default", EncryptedPlayerPrefs.GetString("Suit"));
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("Suit_playerPower"));
		Assert.Equal("", Play.Exceptions());

		// Not enough money for the suit: GetMore with the money tip.
		Tap(Customize(4999).buyButton);
		Goes("GetMore");
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("Holy"));
		Assert.True(UnityEngine.Object.FindObjectOfType<GetMoreScreen>().m_moneyBuyTip.gameObject.activeSelf);
	}

	[Fact]
	public void LevellingMovesStatPointsAndTellsWhenItCannot()
	{
		Fresh(scene =>
		{
			LevellingScreen s = UnityEngine.Object.FindObjectOfType<LevellingScreen>();
			if (s == null)
				return;
			StatType[] types = { StatType.Power, StatType.Health, StatType.Speed, StatType.Uron };
			s.stats = new Stat[4];
			for (int i = 0; i < 4; i++)
			{
				GameObject bars = new GameObject(types[i] + "Bars");
				for (int c = 1; c <= 5; c++)
					Gui("cube" + c, 0, 0, 0, 0).transform.SetParent(bars.transform);
				s.stats[i] = new Stat { type = types[i], barParent = bars, minus = Gui(types[i] + "-", 100, 100 + 50 * i, 30, 30), plus = Gui(types[i] + "+", 300, 100 + 50 * i, 30, 30) };
			}
		});
		EncryptedPlayerPrefs.SetInt("playerLevel", 8);
		EncryptedPlayerPrefs.SetInt("playerSpeed", 5);
		Play.Open("Levelling");
		LevellingScreen screen = UnityEngine.Object.FindObjectOfType<LevellingScreen>();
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
	}

	static InappButton Pack(string name, string sku, float x)
	{
		GUITexture t = Gui(name, x, 200, 80, 80);
		t.transform.position = new Vector3(0, 0, 1);
		t.gameObject.AddComponent<GUIText>();
		new GameObject(name + " price").AddComponent<GUIText>().transform.SetParent(t.transform);
		InappButton b = t.gameObject.AddComponent<InappButton>();
		b.id = name;
		b.itemId = sku;
		return b;
	}

	static InappButton[] OpenGetMore(params string[] names)
	{
		InappButton[] packs = null;
		Fresh(scene =>
		{
			if (scene != "GetMore")
				return;
			packs = new InappButton[names.Length];
			for (int i = 0; i < names.Length; i++)
				packs[i] = Pack(names[i], "sku." + names[i], 20 + 100 * i);
			UnityEngine.Object.FindObjectOfType<GetMoreScreen>().allItems = packs;
		});
		Play.Open("GetMore");
		Engine.Run(1.5f);
		return packs;
	}

	static void Buy(InappButton pack)
	{
		Play.Tap(pack.GetComponent<GUITexture>());
		Play.Frames(20);
	}

	[Fact]
	public void GetMorePurchasesAreUnpaidAndItsPanelsShowAndHide()
	{
		InappButton[] packs = OpenGetMore("3000");
		Assert.Contains("Billing is Supported!", Engine.Log);
		Buy(packs[0]);
		Assert.Contains("purchaseFailedEvent: Purchase not paid: sku.3000", Engine.Log);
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
		InappButton[] packs = OpenGetMore("1000XP", "10000", "150000", "remove_ad");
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
			Buy(packs[0]);
			Assert.Equal(1000, EncryptedPlayerPrefs.GetInt("playerExp"));
			Play.Until(() => EncryptedPlayerPrefs.GetInt("playerGotExp") == 0);
			Assert.Equal(new[] { 4, 3, 350 }, new[] { EncryptedPlayerPrefs.GetInt("playerLevel"), EncryptedPlayerPrefs.GetInt("playerExpPoints"), EncryptedPlayerPrefs.GetInt("playerExp") });
			Buy(packs[1]);
			Assert.Equal(10000, Money);
			Buy(packs[2]);
			Assert.Equal(160000, Money);
			Buy(packs[3]);
			Assert.False(GetMoreGUI.instance.removeAdtext.enabled);
			Assert.Equal(1, EncryptedPlayerPrefs.GetInt("uniquePayingUser"));
			Assert.Equal("", Play.Exceptions());

			// A payload not ours, then an order id not from the store: refused, nothing granted.
			PlayerPrefs.SetInt("admobstate", 1);
			payload = "forged";
			Buy(packs[1]);
			Assert.Equal(0, PlayerPrefs.GetInt("admobstate"));
			PlayerPrefs.SetInt("admobstate", 1);
			orderId = "GPA.0000.1";
			payload = null;
			Buy(packs[1]);
			Assert.Equal(0, PlayerPrefs.GetInt("admobstate"));
			Assert.Equal(160000, Money);

			// The store reports billing not supported: a tap asks it nothing.
			int before = asked;
			((Action<string>)typeof(OpenIABEventManager).GetField("billingNotSupportedEvent", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null))("test");
			Buy(packs[1]);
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
		Fresh();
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
