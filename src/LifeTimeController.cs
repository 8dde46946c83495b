/*
 * The player's lives, kept in PlayerLives (at most 5), and the timer that gives them back. Every
 * non-tutorial start costs a life. When a game ends or is left, FixTime records the time, and from
 * then on one life comes back every secondsForLive seconds until the lives are full again. The
 * recorded time is saved as DateTime ticks under livesFixTime; it is cleared when the lives are full.
 * The object hosts the button press animations in every scene, so it survives scene loads.
 */
using UnityEngine;
using System;
using System.Globalization;

public class LifeTimeController : MonoBehaviour
{
	public static LifeTimeController instance;

	public const int maxLives = 5;
	public const int secondsForLive = 20 * 60;

	private const string livesKey = "PlayerLives";
	private const string fixTimeKey = "livesFixTime";

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public static void ReduceLive()
	{
		CheckLifes();
		int lives = Lives();
		if (lives > 0)
			EncryptedPlayerPrefs.SetInt(livesKey, lives - 1);
	}

	/// <summary>
	/// Whether a life is left to start a game. With checkTime, the lives earned since the recorded
	/// time are added first.
	/// </summary>
	public static bool IsAllowToPlay(bool checkTime)
	{
		if (checkTime)
			CheckLifes();
		return Lives() > 0;
	}

	/// <summary>
	/// Adds the lives earned since the recorded time, up to the maximum, and moves the recorded time
	/// on by the time they took, so the part of a life already waited is kept.
	/// </summary>
	public static void CheckLifes()
	{
		int lives = Lives();
		if (lives >= maxLives)
		{
			EncryptedPlayerPrefs.DeleteKey(fixTimeKey);
			return;
		}

		long fixedTicks;
		if (!FixedTicks(out fixedTicks))
			return;

		long elapsed = (DateTime.UtcNow.Ticks - fixedTicks) / TimeSpan.TicksPerSecond;
		long earned = elapsed / secondsForLive;
		if (earned <= 0)
			return;

		lives = (int)Math.Min(maxLives, lives + earned);
		EncryptedPlayerPrefs.SetInt(livesKey, lives);
		if (lives >= maxLives)
			EncryptedPlayerPrefs.DeleteKey(fixTimeKey);
		else
			SaveFixedTicks(fixedTicks + earned * secondsForLive * TimeSpan.TicksPerSecond);
	}

	/// <summary>
	/// Records now as the time the next life is counted from, unless the lives are full or a life is
	/// already being waited for.
	/// </summary>
	public static void FixTime()
	{
		CheckLifes();
		long fixedTicks;
		if (Lives() < maxLives && !FixedTicks(out fixedTicks))
			SaveFixedTicks(DateTime.UtcNow.Ticks);
	}

	/// <summary>
	/// Seconds until the next life comes back: 0 with full lives, a whole period when no time is
	/// recorded yet.
	/// </summary>
	public static int TimeToWait()
	{
		if (Lives() >= maxLives)
			return 0;

		long fixedTicks;
		if (!FixedTicks(out fixedTicks))
			return secondsForLive;

		long elapsed = (DateTime.UtcNow.Ticks - fixedTicks) / TimeSpan.TicksPerSecond;
		return (int)Math.Max(0, secondsForLive - elapsed);
	}

	public static void RestoreLives()
	{
		EncryptedPlayerPrefs.SetInt(livesKey, maxLives);
		EncryptedPlayerPrefs.DeleteKey(fixTimeKey);
	}

	private static int Lives()
	{
		return EncryptedPlayerPrefs.GetInt(livesKey, maxLives);
	}

	private static bool FixedTicks(out long ticks)
	{
		return long.TryParse(EncryptedPlayerPrefs.GetString(fixTimeKey), NumberStyles.Integer, CultureInfo.InvariantCulture, out ticks);
	}

	private static void SaveFixedTicks(long ticks)
	{
		EncryptedPlayerPrefs.SetString(fixTimeKey, ticks.ToString(CultureInfo.InvariantCulture));
	}
}
