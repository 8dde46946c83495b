// Helpers the tests share: a fresh run, frames until a condition, taps on a GUITexture as a finger would.
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	/// <summary>A new run with an empty store, built scene by scene through Scenes, with extra objects from extra.</summary>
	public static void Fresh(Action<string> extra = null)
	{
		Scenes.Extra = extra;
		Engine.Reset();
		EventManager.ClearManager();
		Engine.SceneBuilder = Scenes.Build;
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
