// The objects of a level scene (Location1..5 and Tutorial), which is not written.
using System.Collections.Generic;
using UnityEngine;

public static partial class LevelScene
{
	/// <summary>Makes the level's objects; each script made is added to made, for its blank placeholders.</summary>
	public static void Build(string name, List<Component> made)
	{
	}
}
