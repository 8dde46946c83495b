// The scenes, which are not written: each scene the game loads gets its scripts, a Darkness and its sound objects,
// with blank placeholders for the references a scene would assign. Tests add the objects their job needs through Extra.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	public const string First = "Start";

	public static readonly Dictionary<string, Type[]> scripts = new Dictionary<string, Type[]>
	{
		{ First, new[] { typeof(GameManager), typeof(GoogleAnalytics), typeof(Rater), typeof(LifeTimeController) } },
		{ "SplashScreen", new[] { typeof(SplashScreen) } },
		{ "MainMenu", new[] { typeof(MainMenu), typeof(Announcement) } },
	};

	public static readonly Dictionary<string, string[]> sounds = new Dictionary<string, string[]>
	{
		{ "MainMenu", new[] { "close" } },
	};

	/// <summary>Called after a scene's own objects are made, with the scene's name: where a test adds what its job needs.</summary>
	public static Action<string> Extra;

	public static void Build(string name)
	{
		List<Component> made = new List<Component>();
		Type[] types;
		if (scripts.TryGetValue(name, out types))
			foreach (Type t in types)
				made.Add(new GameObject(t.Name).AddComponent(t));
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
