/*
 * The script of the LoadingGame scene: GameManager.StartNewGame stores the level to play in
 * Game.SelectedLevelName and loads this scene, which then loads that level.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour
{
	void Start()
	{
		Application.LoadLevel(Game.SelectedLevelName);
	}
}
