/*
 * The game modes. The names are part of saved keys (level name + mode), so they must not change.
 */
public enum GameMode
{
	Robbery,
	Defend,
	Attack,
	Survival,
	Endless,
	Safelanding,
	Deathmatch,
	Single
}
