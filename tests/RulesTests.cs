// The rules of the classes the game calls and the first commit lacked: events, the pool, lives, missions, the save store.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RulesTests
{
	public class StartCounter : MonoBehaviour
	{
		public int starts;

		void Start()
		{
			starts++;
		}
	}

	class Listener
	{
		public List<string> heard = new List<string>();

		public void Plain() { heard.Add("plain"); }

		public void WithArg(object arg) { heard.Add("arg " + arg); }

		/// <summary>
		/// Once unsubscribes itself and subscribes Late while "E" is being dispatched: Plain still
		/// runs after it in that same dispatch, and Late is heard only from the next Invoke.
		/// </summary>
		public void Once() { heard.Add("once"); EventManager.RemoveListener("E", Once); EventManager.AddListener("E", Late); }

		public void Late() { heard.Add("late"); }
	}

	[Fact]
	public void EventsReachTheRightListenersAndSurviveChangesDuringDispatch()
	{
		Play.Fresh();
		Listener l = new Listener();
		EventManager.AddListener("PlayerAttacked", new EventHandler(l.Plain));
		EventManager.AddListener("PlayerAttacked", new EventHandlerArg(l.WithArg));
		// With an argument both handler kinds fire, the plain one first; without one (the next
		// Invoke) only the EventHandler fires.
		EventManager.Invoke("PlayerAttacked", 7);
		Assert.Equal(new[] { "plain", "arg 7" }, l.heard);
		l.heard.Clear();
		EventManager.Invoke("PlayerAttacked");
		Assert.Equal(new[] { "plain" }, l.heard);

		// A fresh delegate of the same target and method removes; unknown names and handlers are ignored.
		EventManager.RemoveListener("PlayerAttacked", new EventHandler(l.Plain));
		EventManager.RemoveListener("Nobody", new EventHandler(l.Plain));
		EventManager.RemoveListener("PlayerAttacked", new EventHandler(l.Late));
		l.heard.Clear();
		EventManager.Invoke("PlayerAttacked", 1);
		Assert.Equal(new[] { "arg 1" }, l.heard);

		// A listener removing itself and adding another while the event runs.
		EventManager.AddListener("E", l.Once);
		EventManager.AddListener("E", l.Plain);
		l.heard.Clear();
		// First dispatch gives once then plain; second gives plain then late, because Once is gone
		// and Late was added for later dispatches only.
		EventManager.Invoke("E");
		EventManager.Invoke("E");
		Assert.Equal(new[] { "once", "plain", "plain", "late" }, l.heard);

		// ClearManager drops the listeners of every event name, so neither event reaches the
		// listener afterwards.
		EventManager.ClearManager();
		l.heard.Clear();
		EventManager.Invoke("E");
		EventManager.Invoke("PlayerAttacked", 1);
		Assert.Empty(l.heard);
	}

	[Fact]
	public void ThePoolReusesItsObjectsAndDestroysOthers()
	{
		Play.Fresh();
		GameObject prefab = Engine.NewPrefab("Bullet");
		prefab.AddComponent<StartCounter>();
		// The first request with an empty pool makes a new object; one frame lets its Start run
		// once.
		GameObject a = ObjectPoolManager.CreatePooled(prefab, Vector3.zero, Quaternion.identity);
		Play.Frames(1);
		Assert.Equal(1, a.GetComponent<StartCounter>().starts);

		// Recycling deactivates the object instead of destroying it; recycling it again must not
		// queue it a second time.
		ObjectPoolManager.DestroyPooled(a);
		Assert.False(a.activeSelf);
		ObjectPoolManager.DestroyPooled(a);
		Vector3 at = new Vector3(3f, 0f, 4f);
		// The reused object is the same instance, moved to the requested position, reactivated and
		// started again, so starts becomes 2.
		Assert.Same(a, ObjectPoolManager.CreatePooled(prefab, at, Quaternion.identity));
		Assert.True(a.activeSelf);
		Assert.Equal(at, a.transform.position);
		Assert.Equal(2, a.GetComponent<StartCounter>().starts);
		// The double recycle queued it once: the next object is a new one.
		GameObject b = ObjectPoolManager.CreatePooled(prefab, false);
		Assert.NotSame(a, b);

		GameObject stranger = new GameObject("Stranger");
		// An object the pool did not make is destroyed at the end of the frame: still non-null
		// right after the call, null one frame later.
		ObjectPoolManager.DestroyPooled(stranger);
		Assert.True(stranger != null);
		Play.Frames(1);
		Assert.True(stranger == null);

		// The scene goes with its pool; the next request makes both again.
		ObjectPoolManager.DestroyPooled(b);
		Engine.LoadScene("Empty");
		GameObject c = ObjectPoolManager.CreatePooled(prefab, Vector3.zero, Quaternion.identity);
		Assert.True(c != null && c.activeInHierarchy);
		ObjectPoolManager.DestroyPooled(c);
		// The new pool reuses c exactly as the first pool reused a.
		Assert.Same(c, ObjectPoolManager.CreatePooled(prefab, Vector3.zero, Quaternion.identity));
	}

	/// <summary>
	/// Stores the fix time as UTC ticks shifted back by the given seconds, so CheckLifes sees that
	/// much time as already passed.
	/// </summary>
	static void WindBack(int seconds)
	{
		long ticks = DateTime.UtcNow.Ticks - seconds * TimeSpan.TicksPerSecond;
		EncryptedPlayerPrefs.SetString("livesFixTime", ticks.ToString(CultureInfo.InvariantCulture));
	}

	[Fact]
	public void LivesAreSpentOnStartsAndComeBackWithTime()
	{
		Play.Fresh();
		// The tutorial start leaves the default five lives; each of five Location2 starts spends
		// one, reaching 0.
		GameManager.StartNewGame("Tutorial");
		Assert.Equal(5, EncryptedPlayerPrefs.GetInt("PlayerLives", 5));
		for (int i = 0; i < 5; i++)
			GameManager.StartNewGame("Location2");
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("PlayerLives", 5));
		// With no lives left both flavours of IsAllowToPlay refuse.
		Assert.False(LifeTimeController.IsAllowToPlay(true));
		Assert.False(LifeTimeController.IsAllowToPlay(false));

		LifeTimeController.FixTime();
		// 2 * 20 * 60 + 90 = 2490 s is two 20-minute periods plus 90 s: two lives return, and the
		// next is about 1200 - 90 = 1110 s away, within the ±5 s the range allows.
		WindBack(2 * 20 * 60 + 90);
		LifeTimeController.CheckLifes();
		Assert.Equal(2, EncryptedPlayerPrefs.GetInt("PlayerLives", 5));
		Assert.True(LifeTimeController.IsAllowToPlay(true));
		int wait = LifeTimeController.TimeToWait();
		Assert.InRange(wait, 1, 3599);
		Assert.InRange(wait, 20 * 60 - 95, 20 * 60 - 85);

		// Ten hours is far more than the periods needed; lives stay at 5 rather than growing, and
		// TimeToWait returns 0.
		WindBack(10 * 3600);
		LifeTimeController.CheckLifes();
		Assert.Equal(5, EncryptedPlayerPrefs.GetInt("PlayerLives", 5));
		Assert.Equal(0, LifeTimeController.TimeToWait());
	}

	[Fact]
	public void EachModeHasItsOwnMissionRule()
	{
		Play.Fresh();
		Level.InitCheckers();
		// missions is indexed from zero, so index 1 holds mission two; its rule depends on the
		// mode: Robbery passes at 6 bags, Defend needs 8, Attack needs the truck destroyed.
		Func<GameMode, bool> second = Level.missions[2 - 1];
		Base.bagsInTruck = 5;
		Assert.False(second(GameMode.Robbery));
		Assert.False(second(GameMode.Defend));
		Base.bagsInTruck = 6;
		Assert.True(second(GameMode.Robbery));
		Assert.False(second(GameMode.Defend));
		Base.bagsInTruck = 8;
		Assert.True(second(GameMode.Defend));

		RewardsController.isTruckDestroyed = false;
		Assert.False(second(GameMode.Attack));
		RewardsController.isTruckDestroyed = true;
		Assert.True(second(GameMode.Attack));

		// Survival needs the current wave to reach totalwaves and no enemy left: wave 3 of 4
		// fails, wave 4 with one enemy fails, and it passes once that enemy is removed.
		EnemiesManager enemies = new GameObject("EnemiesManager").AddComponent<EnemiesManager>();
		EnemyEmmiter.totalwaves = 4;
		EnemyEmmiter.curentWave = 3;
		Assert.False(second(GameMode.Survival));
		EnemyEmmiter.curentWave = 4;
		enemies.AddEnemy(1);
		Assert.False(second(GameMode.Survival));
		Game.gameMode = GameMode.Attack;
		enemies.DelEnemy(1);
		Assert.True(second(GameMode.Survival));

		// Endless has no such rule: it stays false even with 8 bags and the truck destroyed.
		Assert.False(second(GameMode.Endless));
		// Static state is reset so later tests start with no bags and an intact truck.
		Base.bagsInTruck = 0;
		RewardsController.isTruckDestroyed = false;
	}

	/// <summary>
	/// The stored entry holds the amount in this encoding, which lets the test find and swap it
	/// inside the stored value.
	/// </summary>
	static string Base64(string text)
	{
		return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(text));
	}

	[Fact]
	public void TheSaveStoreGivesDefaultsAndRefusesAnEditedValue()
	{
		Play.Fresh();
		// A missing key gives the default passed in, or 0 and "" when none is passed.
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("playerMoney"));
		Assert.Equal("", EncryptedPlayerPrefs.GetString("Suit"));
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("playerLevel", 1));
		Assert.Equal("none", EncryptedPlayerPrefs.GetString("dailyGiftTime", "none"));
		Assert.Equal(5f, EncryptedPlayerPrefs.GetFloat("musicVolume", 5f));
		Assert.False(EncryptedPlayerPrefs.HasKey("Gun"));

		// DeleteKey removes the key, so HasKey is false and GetInt falls back to the default 3.
		EncryptedPlayerPrefs.SetInt("Gun", 0);
		Assert.True(EncryptedPlayerPrefs.HasKey("Gun"));
		EncryptedPlayerPrefs.DeleteKey("Gun");
		Assert.False(EncryptedPlayerPrefs.HasKey("Gun"));
		Assert.Equal(3, EncryptedPlayerPrefs.GetInt("Gun", 3));

		EncryptedPlayerPrefs.SetInt("playerMoney", 100);
		// Reads PlayerPrefs' private static store by reflection; after one SetInt it holds exactly
		// one key, and that key is not the plain name.
		Dictionary<string, object> stored = (Dictionary<string, object>)typeof(PlayerPrefs)
			.GetField("s_values", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		string hashed = Assert.Single(stored.Keys);
		Assert.DoesNotContain("playerMoney", hashed);
		string value = (string)stored[hashed];
		// Swaps the encoded 100 for an encoded 999 and leaves the rest of the value intact; the
		// store must notice the change and return the default (0, or 7 when given) instead of 999.
		string edited = value.Replace(Base64("100"), Base64("999"));
		Assert.NotEqual(value, edited);
		PlayerPrefs.SetString(hashed, edited);
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("playerMoney"));
		Assert.Equal(7, EncryptedPlayerPrefs.GetInt("playerMoney", 7));
	}
}
