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

	/// <summary>Called after a scene's own objects are made, with the scene's name: where a test adds what its job needs.</summary>
	public static Action<string> Extra;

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
		{
			made.Add(new GameObject("Darkness").AddComponent<Darkness>());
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
			EventButton("ShowPlayService", new Rect(700f, 400f, 80f, 60f), null);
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
		if (name == "Statistics")
			Statistics((StatisticScreen)made[0], made[2].gameObject);
		if (name == "GetMore")
			GetMore((GetMoreScreen)made[0]);
		if (name == "Customize")
			Customize((MagicBall)made[1], (SuitsController)made[2]);
		if (Extra != null)
			Extra(name);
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
		map.levels = new LevelIconButton[5];
		for (int i = 0; i < 5; i++)
			map.levels[i] = new LevelIconButton { levelName = "Location" + (i + 1), levelNumber = i + 1, needCards = 4 * i };
		map.cardsIcons = new Texture[4];
		map.exitButton = Tappable("exitButton", new Rect(10f, 10f, 80f, 60f), null);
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
		EventButton("BUY_PACK", new Rect(320f, 130f, 160f, 60f), window.transform);
		window.SetActive(false);
	}

	/// <summary>The About screen's links (terms, privacy, licence) in a row along the bottom, and its exit button at the top left.</summary>
	static void AboutLinks(About about)
	{
		about.TOS = Tappable("TOS", new Rect(100f, 50f, 160f, 60f), null);
		about.PP = Tappable("PP", new Rect(320f, 50f, 160f, 60f), null);
		about.EULA = Tappable("EULA", new Rect(540f, 50f, 160f, 60f), null);
		about.exit = Tappable("exit", new Rect(10f, 400f, 80f, 60f), null);
	}

	/// <summary>A GUITexture that a finger can hit: its pixel rect (screen origin bottom-left) is all of its area.</summary>
	static GUITexture Tappable(string name, Rect inset, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent);
		go.transform.localScale = Vector3.zero;
		GUITexture t = go.AddComponent<GUITexture>();
		t.pixelInset = inset;
		return t;
	}

	/// <summary>A Button (src/Button.cs) named after the event it fires.</summary>
	static void EventButton(string eventName, Rect inset, Transform parent)
	{
		Tappable(eventName, inset, parent).gameObject.AddComponent<Button>().eventName = eventName;
	}

	/// <summary>The results screen's popups: the out-of-lives window (with its buy button), the VIP offer, the first-win reward
	/// and the buy tip, each hidden until it is shown. (The screens' three status fonts, small to large, are set above.)</summary>
	static void Statistics(StatisticScreen results, GameObject livesWindow)
	{
		results.liveWindow = livesWindow;
		LivesWindow(livesWindow);
		foreach (GameObject popup in new[] { livesWindow, results.vipbuy = new GameObject("vipbuy"),
			results.FirstGet = new GameObject("FirstGet"), results.m_buyTip = new GameObject("m_buyTip") })
			popup.SetActive(false);
	}

	/// <summary>The in-app screen's "not enough money" tip, hidden unless the screen before asks for it.</summary>
	static void GetMore(GetMoreScreen more)
	{
		more.m_moneyBuyTip = new GameObject("m_moneyBuyTip").AddComponent<UnityEngine.UI.Image>();
		more.m_moneyBuyTip.gameObject.SetActive(false);
	}

	/// <summary>The suit carousel: its touch area (a UI object) and the default suit; tests put in the suits they sell.</summary>
	static void Customize(MagicBall carousel, SuitsController wardrobe)
	{
		carousel.tab_rect = new GameObject("tab_rect").AddComponent<RectTransform>().gameObject;
		wardrobe.suits = new[] { new Suit { id = "Default" } };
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
