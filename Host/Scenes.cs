// The scenes, which are not written: each scene the game loads gets its scripts, a Darkness and its sound objects,
// with blank placeholders for the references a scene would assign. Tests add the objects their job needs through Extra.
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
		if (name == "Selectlevel")
			SelectLevel((SelectLevelScreen)made[0], made[1].gameObject, made[2].gameObject);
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

	/// <summary>What every run of the level map needs: five locations (each open unless a test sets needCards),
	/// the card-count icons, the Endless tip (hidden), the settings panel, and the out-of-lives window with its buy button, hidden until it is shown.</summary>
	static void SelectLevel(SelectLevelScreen map, GameObject setting, GameObject livesWindow)
	{
		map.levels = new LevelIconButton[5];
		for (int i = 0; i < 5; i++)
			map.levels[i] = new LevelIconButton { levelName = "Location" + (i + 1), levelNumber = i + 1 };
		map.cardsIcons = new Texture[4];
		map.m_tipText = new GameObject("m_tipText").AddComponent<UnityEngine.UI.Text>();
		map.m_tipText.gameObject.SetActive(false);
		map.setobj = setting;
		map.liveWindow = livesWindow;
		GameObject buy = new GameObject("BUY_PACK");
		buy.transform.SetParent(livesWindow.transform);
		buy.AddComponent<GUITexture>().transform.localScale = Vector3.zero;
		buy.AddComponent<Button>().eventName = "BUY_PACK";
		livesWindow.SetActive(false);
	}

	/// <summary>The results screen's popups: the out-of-lives window (with its buy button), the VIP offer, the first-win reward
	/// and the buy tip, each hidden until it is shown. (The screens' three status fonts, small to large, are set above.)</summary>
	static void Statistics(StatisticScreen results, GameObject livesWindow)
	{
		results.liveWindow = livesWindow;
		GameObject buy = new GameObject("BUY_PACK");
		buy.transform.SetParent(livesWindow.transform);
		buy.AddComponent<GUITexture>().transform.localScale = Vector3.zero;
		buy.AddComponent<Button>().eventName = "BUY_PACK";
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
