// Helpers the tests share: a fresh run, the boot to the main menu, a level started as the menus start it, frames until
// a condition, taps on a GUITexture as a finger would.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	static Dictionary<FieldInfo, object> firstStatics;

	/// <summary>A new run, as a new start of the app: an empty store, the game's statics at their first values,
	/// scenes built through Scenes.</summary>
	public static void Fresh()
	{
		Engine.Reset();
		if (firstStatics == null)
		{
			firstStatics = new Dictionary<FieldInfo, object>();
			foreach (Type t in typeof(Game).Assembly.GetTypes())
				if (!t.ContainsGenericParameters)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral && !f.IsInitOnly)
							firstStatics[f] = f.GetValue(null);
		}
		foreach (KeyValuePair<FieldInfo, object> kv in firstStatics)
			kv.Key.SetValue(null, kv.Value);
		EventManager.ClearManager();
		Engine.SceneBuilder = Scenes.Build;
	}

	/// <summary>A new run from the first scene, as the program starts it, played until the main menu has started:
	/// the persistent objects (LifeTimeController, Rater, GoogleAnalytics) are there. before sets the store first.</summary>
	public static MainMenu Boot(Action before = null)
	{
		Fresh();
		if (before != null)
			before();
		Engine.LoadScene(Scenes.First);
		Until(() => Application.loadedLevelName == "MainMenu");
		Engine.Step();
		return UnityEngine.Object.FindObjectOfType<MainMenu>();
	}

	/// <summary>A run booted to the main menu after the first run (no tutorial) and its Play button tapped: the level map
	/// after its fade-in. before sets the store first.</summary>
	public static SelectLevelScreen Map(Action before = null)
	{
		Boot(() =>
		{
			EncryptedPlayerPrefs.SetInt("showTutorial", 0);
			if (before != null)
				before();
		}).BeginGame();
		Until(() => Application.loadedLevelName == "Selectlevel");
		Engine.Step();
		Until(() => Darkness.instance.isFaded);
		return UnityEngine.Object.FindObjectOfType<SelectLevelScreen>();
	}

	/// <summary>A press at a point of OnGUI space (origin top-left), as a finger puts it on the screen.</summary>
	public static void Press(float x, float guiY)
	{
		Engine.Tap(new Vector2(x, Screen.height - guiY));
		Frames(2);
	}

	public static void TapLocation(SelectLevelScreen map, int i)
	{
		Press(map.levels[i].coords.x + 5, map.levels[i].coords.y + 5);
	}

	// The mode cards lie side by side, each a fifth of the screen wide, from 25% to 60% of its height:
	// Robbery, Defend, Attack, Survival, Endless.
	public static void TapCard(int i)
	{
		Press(Screen.width / 5f * (i + 0.5f), Screen.height * 0.425f);
	}

	/// <summary>After the boot, a round of mode in Location number as the level map's mode card starts it: the map's
	/// statics, then GameManager.StartNewGame through LoadingGame. The level is loaded and awake; its Start runs on the
	/// next frame, GameStarted a second later.</summary>
	public static Game Location(GameMode mode, int number = 1)
	{
		Game.gameMode = mode;
		Level.curentLevelNumber = number;
		SelectLevelScreen.selectedLevelName = "Location" + number;
		GameManager.StartNewGame(SelectLevelScreen.selectedLevelName);
		Until(() => Application.loadedLevelName == SelectLevelScreen.selectedLevelName);
		return Game.instance;
	}

	/// <summary>An enemy of the level's prefab from the pool at position, counted as EnemyEmmiter counts one, standing
	/// still unless given a speed, with the prefab's health unless given one.</summary>
	public static T Spawn<T>(GameObject prefab, Vector3 position, float speed = 0f, int health = 0) where T : Enemy
	{
		GameObject go = ObjectPoolManager.CreatePooled(prefab, position, Quaternion.identity);
		T e = go.GetComponent<T>();
		e.enabled = true;
		e.moveSpeed = speed;
		e.slowMoveSpeed = speed;
		if (health > 0)
			e.maxHealth = e.health = health;
		e.Init();
		EnemiesManager.instance.AddEnemy(e.type);
		return e;
	}

	/// <summary>Loads a scene as Application.LoadLevel does and lets its Start run.</summary>
	public static void Open(string scene)
	{
		Engine.LoadScene(scene);
		Engine.Step();
	}

	/// <summary>Runs frames until done answers true; fails after the given seconds of game time.</summary>
	public static void Until(Func<bool> done, float seconds = 10f)
	{
		for (float t = 0f; !done(); t += 1f / 30f)
		{
			Assert.True(t < seconds, "timed out");
			Engine.Step();
		}
	}

	public static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
			Engine.Step();
	}

	/// <summary>Touches the middle of a GUITexture's pixel rect and lets the press be handled.</summary>
	public static void Tap(GUITexture button)
	{
		Rect r = button.pixelInset;
		Engine.Tap(new Vector2(r.x + r.width / 2f, r.y + r.height / 2f));
		Frames(2);
	}

	/// <summary>The lines of the log that tell of an exception.</summary>
	public static string Exceptions()
	{
		return string.Join("\n", Engine.Log.FindAll(l => l.StartsWith("Exception")));
	}
}
