// The start: does the Unity player's part. Builds the first scene and runs frames for a number of seconds of game
// time (the first argument, 10 by default), printing each scene it loads and the log.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 10f;
		Scenes.Start();
		Engine.Run(seconds);
		Console.WriteLine("Ran " + seconds + " s of game time; last scene: " + Application.loadedLevelName);
		return 0;
	}
}
