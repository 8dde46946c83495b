/*
 * Serializable record holding a level icon's textures, coordinates, name, number and needCards.
 */
using UnityEngine;

[System.Serializable]
public class LevelIconButton
{
	public Texture icon;
	public Texture blockedIcon;
	public Vector2 coords;
	public string levelName;
	public int levelNumber;
	public int needCards;
}
