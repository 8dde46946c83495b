// The scenes, which are not written: each scene the game loads gets its scripts, a Darkness, its sound objects and the
// scene data and buttons its jobs use, with blank placeholders for the other references a scene would assign.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	public const string First = "Start";

	/// <summary>Each scene's objects: one object a row, holding the scripts of that row.</summary>
	public static readonly Dictionary<string, Type[][]> scripts = new Dictionary<string, Type[][]>
	{
		{ First, new[] { new[] { typeof(GameManager) }, new[] { typeof(GoogleAnalytics) }, new[] { typeof(Rater) }, new[] { typeof(LifeTimeController) } } },
		{ "SplashScreen", new[] { new[] { typeof(SplashScreen) } } },
		{ "MainMenu", new[] { new[] { typeof(MainMenu) }, new[] { typeof(Announcement) } } },
		{ "Selectlevel", new[] { new[] { typeof(SelectLevelScreen) }, new[] { typeof(Setting) }, new[] { typeof(LivesEndWindow) } } },
		{ "Shop", new[] { new[] { typeof(ShopScreen_ML) }, new[] { typeof(WeaponController) } } },
		{ "GetMore", new[] { new[] { typeof(GetMoreScreen) }, new[] { typeof(GetMoreGUI), typeof(FillXpBar) }, new[] { typeof(GetMoreShop) } } },
		{ "Levelling", new[] { new[] { typeof(LevellingScreen) } } },
		{ "Customize", new[] { new[] { typeof(CustomizeScreen) }, new[] { typeof(MagicBall) }, new[] { typeof(SuitsController) } } },
		{ "Statistics", new[] { new[] { typeof(StatisticScreen) }, new[] { typeof(WeaponController) }, new[] { typeof(LivesEndWindow) }, new[] { typeof(AchievmentsChecker) } } },
		{ "About", new[] { new[] { typeof(About) } } },
		{ "GameOver", new[] { new[] { typeof(GameOverScreen) } } },
		{ "LoadingGame", new[] { new[] { typeof(LoadingScreen) } } },
	};

	/// <summary>The AudioSource objects that MusicPlay finds by name, besides "Main Camera".</summary>
	public static readonly Dictionary<string, string[]> sounds = new Dictionary<string, string[]>
	{
		{ "MainMenu", new[] { "close" } },
		{ "Selectlevel", new[] { "exchange", "Add" } },
		{ "Shop", new[] { "_Customize" } },
		{ "GetMore", new[] { "day_buy" } },
		{ "Customize", new[] { "_Shop" } },
		{ "Statistics", new[] { "buy", "cancel", "Leveling", "LevelUp" } },
	};

	public static void Build(string name)
	{
		List<Component> made = new List<Component>();
		Type[][] rows;
		if (scripts.TryGetValue(name, out rows))
			foreach (Type[] row in rows)
			{
				GameObject go = new GameObject(row[0].Name);
				foreach (Type t in row)
					made.Add(go.AddComponent(t));
			}
		if (name.StartsWith("Location") || name == "Tutorial")
			LevelScene.Build(name, made);
		if (name != First)
			made.Add(new GameObject("Darkness").AddComponent<Darkness>());
		// A level makes its own Main Camera (LevelScene).
		if (name != First && GameObject.Find("Main Camera") == null)
		{
			GameObject cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			made.Add(cam.AddComponent<Camera>());
			cam.AddComponent<AudioSource>();
		}
		string[] names;
		if (sounds.TryGetValue(name, out names))
			foreach (string s in names)
				new GameObject(s).AddComponent<AudioSource>();
		if (name == "MainMenu")
			EventButton("ShowPlayService", new Rect(700f, 400f, 80f, 60f));
		if (name == "Selectlevel")
			SelectLevel((SelectLevelScreen)made[0], made[1].gameObject, made[2].gameObject);
		if (name == "About")
			AboutLinks((About)made[0]);
		foreach (Component c in made)
			if (c is WeaponController)
				LevelScene.Arm((WeaponController)c);
		foreach (Component c in made)
			if (c is BaseGUI && ((BaseGUI)c).fonts == null)
				((BaseGUI)c).fonts = new Font[3];
		if (name == First)
			foreach (Suit suit in Suits())
				Engine.RegisterPrefab("Suits/" + suit.id, new Texture2D(64, 64) { name = suit.id });
		if (name == "Statistics")
			Statistics((StatisticScreen)made[0], made[2].gameObject);
		if (name == "Shop")
			Shop((ShopScreen_ML)made[0]);
		if (name == "Levelling")
			Levelling((LevellingScreen)made[0]);
		if (name == "GetMore")
			GetMore((GetMoreScreen)made[0], (GetMoreGUI)made[1], made);
		if (name == "Customize")
			Customize((CustomizeScreen)made[0], (MagicBall)made[1], (SuitsController)made[2]);
		foreach (Component c in made)
			Engine.Fill(c);
	}

	/// <summary>What every run of the level map needs: the 960 x 640 map art, five locations (each next one opened by four
	/// more cards), the card-count icons, the exit button, the Endless tip (hidden), the settings panel, the redeem-code panel
	/// and its answer box (hidden; the panel is not named "exchange", the sound object MusicPlay finds by that name), and
	/// the out-of-lives window.</summary>
	static void SelectLevel(SelectLevelScreen map, GameObject setting, GameObject livesWindow)
	{
		map.background = new GameObject("background").AddComponent<GUITexture>();
		map.background.texture = new Texture2D(960, 640);
		// The mode cards take their width from the card art's portrait shape: side by side, apart.
		map.clubs = new Texture2D(128, 192) { name = "clubs" };
		map.levels = new LevelIconButton[5];
		for (int i = 0; i < 5; i++)
			map.levels[i] = new LevelIconButton { levelName = "Location" + (i + 1), levelNumber = i + 1, needCards = 4 * i };
		map.cardsIcons = new Texture[4];
		map.exitButton = Gui("exitButton", 10f, 10f, 80f, 60f);
		map.m_tipText = new GameObject("m_tipText").AddComponent<UnityEngine.UI.Text>();
		map.m_tipText.gameObject.SetActive(false);
		map.setobj = setting;
		map.exchange = new GameObject("exchangePanel").AddComponent<UnityEngine.UI.Image>();
		LevelScene.Child("title", map.exchange.transform, false).AddComponent<UnityEngine.UI.Text>();
		Transform field = LevelScene.Child("InputField", map.exchange.transform, false).transform;
		LevelScene.Child("Text", field, false).AddComponent<UnityEngine.UI.Text>();
		map.codeMessageBox = new GameObject("codeMessageBox");
		LevelScene.Child("info", map.codeMessageBox.transform, false).AddComponent<UnityEngine.UI.Text>();
		map.exchange.gameObject.SetActive(false);
		map.codeMessageBox.SetActive(false);
		map.liveWindow = livesWindow;
		LivesWindow(livesWindow);
	}

	/// <summary>The out-of-lives window of the level map and the results screen, hidden until it is shown, with its buy button.</summary>
	static void LivesWindow(GameObject window)
	{
		EventButton("BUY_PACK", new Rect(320f, 136f, 160f, 50f), window.transform);
		window.SetActive(false);
	}

	/// <summary>The About screen's links (terms, privacy, licence) in a row along the bottom, and its exit button at the top left.</summary>
	static void AboutLinks(About about)
	{
		about.TOS = Gui("TOS", 100f, 50f, 160f, 60f);
		about.PP = Gui("PP", 320f, 50f, 160f, 60f);
		about.EULA = Gui("EULA", 540f, 50f, 160f, 60f);
		about.exit = Gui("exit", 10f, 400f, 80f, 60f);
	}

	/// <summary>A Button (src/Button.cs) named after the event it fires.</summary>
	static GUITexture EventButton(string eventName, Rect inset, Transform parent = null)
	{
		GUITexture button = Gui(eventName, inset.x, inset.y, inset.width, inset.height, parent);
		button.gameObject.AddComponent<Button>().eventName = eventName;
		return button;
	}

	/// <summary>A screen's GUITexture button: a blank texture and its pixel rect (screen origin bottom-left) as the scene holds it,
	/// all of its area (some screens scale it in Start).</summary>
	internal static GUITexture Gui(string name, float x, float y, float width, float height, Transform parent = null)
	{
		GUITexture button = new GameObject(name).AddComponent<GUITexture>();
		button.transform.SetParent(parent);
		button.transform.localScale = Vector3.zero;
		button.texture = new Texture2D(64, 64) { name = name };
		button.pixelInset = new Rect(x, y, width, height);
		return button;
	}

	/// <summary>The results screen: the map, retry and next buttons along the bottom (480-wide units: Start scales them to the screen),
	/// the leaderboard button at the top right (an Endless round's), and its popups: the out-of-lives window (with its buy button),
	/// the VIP offer, the first-win reward and the buy tip, each hidden until it is shown. (The screens' three status fonts, small to
	/// large, are set above.)</summary>
	static void Statistics(StatisticScreen results, GameObject livesWindow)
	{
		results.mapbutton = Gui("mapbutton", 60, 40, 80, 40);
		results.retrybutton = Gui("retrybutton", 200, 40, 80, 40);
		results.nextbutton = Gui("nextbutton", 340, 40, 80, 40);
		results.leaderBoardGT = EventButton("ShowLeaders", new Rect(660, 380, 120, 80));
		results.liveWindow = livesWindow;
		LivesWindow(livesWindow);
		foreach (GameObject popup in new[] { results.vipbuy = new GameObject("vipbuy"),
			results.FirstGet = new GameObject("FirstGet"), results.m_buyTip = new GameObject("m_buyTip") })
			popup.SetActive(false);
	}

	/// <summary>The weapon shop: its buy buttons below the weapon's frame, the buttons to Levelling and Customize above it, and the
	/// carousel's touch area on the right (480-wide units: Start scales them, all but customize, to the screen); a swipe of 85 pixels
	/// up the area turns the carousel by one weapon.</summary>
	static void Shop(ShopScreen_ML shop)
	{
		shop.buyButton = Gui("buyButton", 200, 60, 60, 30);
		shop.onebuyButton = Gui("onebuyButton", 300, 60, 60, 30);
		shop.toinapp = Gui("toinapp", 400, 60, 60, 30);
		shop.characterbut = Gui("characterbut", 20, 250, 60, 30);
		shop.customize = Gui("customize", 150, 417, 100, 50);
		shop.tapRect = new Rect(300, 100, 150, 150);
		shop.scrollSpeed = 0.002f;
		shop.scrollLenght = 0.5f;
	}

	/// <summary>The stat rows, Power, Health, Speed and Uron from the top: each a bar parent holding cube1..cube5 between its minus
	/// and plus buttons; and the in-app button. In 320-high units: Start scales every GUITexture of the screen to it.</summary>
	static void Levelling(LevellingScreen screen)
	{
		StatType[] types = { StatType.Power, StatType.Health, StatType.Speed, StatType.Uron };
		screen.stats = new Stat[types.Length];
		for (int i = 0; i < types.Length; i++)
		{
			float y = 220 - 30 * i;
			GameObject bars = new GameObject(types[i].ToString());
			for (int c = 1; c <= 5; c++)
				Gui("cube" + c, 35 + 25 * c, y + 3, 20, 20, bars.transform);
			screen.stats[i] = new Stat { type = types[i], barParent = bars, minus = Gui(types[i] + "Minus", 20, y, 30, 25), plus = Gui(types[i] + "Plus", 190, y, 30, 25) };
		}
		screen.toinapp = Gui("toinapp", 400, 120, 60, 30);
	}

	/// <summary>The in-app screen: a pack button for each pack GetMoreScreen credits (named as it reads them, its store sku the same;
	/// in front of the background, with its own text and a child's price text; GetMoreGUI lays them out in its grid), the Back
	/// button on the right, and the "not enough money" tip, hidden unless the screen before asks for it.</summary>
	static void GetMore(GetMoreScreen more, GetMoreGUI gui, List<Component> made)
	{
		string[] packs = { "1000XP", "5000XP", "3000", "10000", "20000", "50000", "150000", "remove_ad" };
		more.allItems = new InappButton[packs.Length];
		gui.inappButtons = new GameObject[packs.Length];
		for (int i = 0; i < packs.Length; i++)
		{
			GameObject button = Gui(packs[i], 0, 0, 0, 0).gameObject;
			button.transform.position = new Vector3(0f, 0f, 1f);
			button.AddComponent<GUIText>();
			GameObject price = new GameObject("price");
			price.AddComponent<GUIText>().transform.localScale = Vector3.zero;
			price.transform.SetParent(button.transform);
			InappButton pack = button.AddComponent<InappButton>();
			pack.id = pack.itemId = packs[i];
			made.Add(more.allItems[i] = pack);
			gui.inappButtons[i] = button;
		}
		EventButton("Back", new Rect(620, 20, 140, 60));
		more.m_moneyBuyTip = new GameObject("m_moneyBuyTip").AddComponent<UnityEngine.UI.Image>();
		more.m_moneyBuyTip.gameObject.SetActive(false);
	}

	/// <summary>The suits: Default, then those on sale with their price and bonuses (fire rate, damage, health, speed); the level
	/// scenes hold the Holy suit's player prefab. Each suit's texture is Resources Suits/&lt;id&gt;.</summary>
	static Suit[] Suits()
	{
		return new[]
		{
			new Suit { id = "Default" },
			new Suit { id = "Holy", price = 5000, shot_speed = 1, hurt = 2, health = 3, run = 4 },
			new Suit { id = "Armor", price = 3000, health = 2, run = 1 },
		};
	}

	/// <summary>The suit carousel: the suits, its buy/equip button (480-wide units: Start scales it to the screen), its touch area
	/// (a UI object, and the rect in which a swipe of 85 pixels turns it by one suit); and the screen's buttons to Levelling and
	/// the Shop at the top left and to GetMore on the right.</summary>
	static void Customize(CustomizeScreen screen, MagicBall carousel, SuitsController wardrobe)
	{
		screen.characterbut = Gui("characterbut", 20, 410, 100, 50);
		screen.toshop = Gui("toshop", 140, 410, 100, 50);
		screen.toinapp = Gui("toinapp", 660, 150, 100, 50);
		carousel.tab_rect = new GameObject("tab_rect").AddComponent<RectTransform>().gameObject;
		carousel.buyButton = Gui("buyButton", 300, 40, 80, 40);
		carousel.tapRect = new Rect(0, 150, 800, 250);
		carousel.scrollSpeed = 0.005f;
		carousel.scrollLenght = 0.5f;
		wardrobe.suits = Suits();
	}

	/// <summary>A new run of the game from its first scene.</summary>
	public static void Start()
	{
		Engine.Reset();
		EventManager.ClearManager();
		Engine.SceneBuilder = Build;
		Engine.LoadScene(First);
	}
}
