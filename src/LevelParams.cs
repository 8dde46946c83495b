/*
 * One level's settings for a game mode (GameCalculator.levels_params): the time limit in seconds,
 * the money bags to get or defend, and the waves to survive.
 */
public class LevelParams
{
	public int seconds;
	public int bags;
	public int waves;
}
