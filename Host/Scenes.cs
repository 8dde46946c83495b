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
		{ "Statistics", new[] { new[] { typeof(StatisticScreen) }, new[] { typeof(WeaponController) } } },
		{ "About", new[] { new[] { typeof(About) } } },
		{ "GameOver", new[] { new[] { typeof(GameOverScreen) } } },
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
		if (Extra != null)
			Extra(name);
		foreach (Component c in made)
			Engine.Fill(c);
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
