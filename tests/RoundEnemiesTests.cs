// A round's enemies, bonuses and crates, money bags, HUD and the end of a round in each mode, on the level scene of
// Host/LevelScene reached from the first scene as the menus reach it.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Each test boots a fresh run, in which Play.Fresh puts every static field of the game back to its
/// first value, and then reaches Location1.
/// </summary>
public class RoundEnemiesTests
{
	/// <summary>A round of mode in Location1 from the first scene as the menus start it, the first-play tips seen unless
	/// asked; store sets the store after the boot. The level is loaded, its Start not yet run: GameStarted comes 1 s after
	/// it (Tutorial.CloseTutor).</summary>
	static Game Round(GameMode mode, Action store = null, bool tips = false)
	{
		Play.Boot();
		// ExtraUsed0 and ExtraUsed1 at 1 mark both first-play tips as seen, so no tip freezes the
		// game. With tips set they are 0 and the tips show.
		EncryptedPlayerPrefs.SetInt("ExtraUsed0", tips ? 0 : 1);
		EncryptedPlayerPrefs.SetInt("ExtraUsed1", tips ? 0 : 1);
		if (store != null)
			store();
		return Play.Location(mode);
	}

	/// <summary>A round with its enemy waves emptied, run until the game has started.</summary>
	static Game Quiet(GameMode mode, Action store = null)
	{
		Game game = Round(mode, store);
		// The waves are emptied before the level's Start runs, so no enemy ever comes. The 1.2 s
		// then passes the 1 s before GameStarted.
		Emmiter().ewaves = new EnemyWave[0];
		Engine.Run(1.2f);
		return game;
	}

	static EnemyEmmiter Emmiter()
	{
		return Object.FindObjectOfType<EnemyEmmiter>();
	}

	static Transform Player { get { return PlayerController.instance.transform; } }

	static string Hp { get { return HUDController.instance.hpText.text; } }

	/// <summary>A hit as a bullet or a blast gives it: the Damage message with its BulletParams.</summary>
	static void Hit(Component target, int damage)
	{
		// SendMessage reaches every Damage method on the target's GameObject, as a bullet or a
		// blast would.
		target.SendMessage("Damage", new BulletParams { damage = damage, from = Vector3.forward });
	}

	/// <summary>The player steps onto a spot: the triggers there answer in the next frames.</summary>
	static void StepOnto(Vector3 spot)
	{
		// The transform is moved directly, and the two frames let the triggers at the spot fire.
		Player.position = spot;
		Play.Frames(2);
	}

	static Bonus Drop(BonusType type)
	{
		// The bonus is put right at the player, so it is picked up within two frames. One that the
		// player declines stays at the player's position.
		Bonus b = ObjectPoolManager.CreatePooled(LevelScene.bonuses[type], Player.position, Quaternion.identity).GetComponent<Bonus>();
		Play.Frames(2);
		return b;
	}

	static T[] All<T>() where T : Object
	{
		// FindObjectsOfType finds only active objects, and each one found is cast to T.
		return Array.ConvertAll(Object.FindObjectsOfType(typeof(T)), o => (T)o);
	}

	/// <summary>Whether the enemy's radar icon stands at an edge of the screen (the radar's camera looks at its middle).</summary>
	static bool AtEdge(Enemy e)
	{
		Vector3 p = e.radarScript.sprite.transform.position - Radar.instance.orthoCamera.transform.position;
		// Positions are relative to the radar camera, which is centred on the screen. An icon more
		// than half the screen less 10 px from the centre on either axis is at an edge. On an 800
		// px wide screen, that means |x| above 390.
		return Mathf.Abs(p.x) > Screen.width / 2 - 10 || Mathf.Abs(p.y) > Screen.height / 2 - 10;
	}

	static Enemy[] Alive()
	{
		// Only enabled enemies count as alive, and Spawn enables the one it takes from the pool.
		return Array.FindAll(All<Enemy>(), e => e.enabled);
	}

	/// <summary>The round's end tip, then the Statistics screen after the fade.</summary>
	static string Ends(Game game)
	{
		// The tip is read first, since the scene turns to Statistics within 5 s.
		string tip = game.m_gameOverTip.text;
		Assert.True(game.m_gameOverTip.gameObject.activeSelf);
		Play.Until(() => Application.loadedLevelName == "Statistics", 5f);
		return tip;
	}

	[Fact]
	public void TheLevelsWavesBringEachKindByLevelAndCardsFromThePoolOutsideTheFieldButNotWhileTheGameIsFrozen()
	{
		// Level 3 and one card: knife men, shooters and dogs; the boss wants a second card.
		Round(GameMode.Robbery, () =>
		{
			EncryptedPlayerPrefs.SetInt("playerLevel", 3);
			EncryptedPlayerPrefs.SetInt("playerHasCards", 1);
		}, tips: true);
		// The first tip freezes the game from 2 s to 5 s after the start; the waves are due at 3 s.
		Engine.Run(4.5f);
		// At 4.5 s the game is frozen and no enemy has come, though the waves were due at 3 s.
		Assert.True(Game.gameFreezed);
		Assert.Equal(0, EnemiesManager.instance.enemyCount);
		EnemiesManager m = EnemiesManager.instance;
		HashSet<Enemy> seen = new HashSet<Enemy>();
		Play.Until(() =>
		{
			// Each enemy is checked once, when first seen, to be at least 15 units from the middle
			// on x or z, which is outside the field. The wait ends once types 1, 2 and 4 are all
			// on the field.
			foreach (Enemy e in Alive())
				if (seen.Add(e))
					Assert.True(Mathf.Abs(e.transform.position.x) >= 15f || Mathf.Abs(e.transform.position.z) >= 15f);
			return m.HowMuchOfType(1) > 0 && m.HowMuchOfType(2) > 0 && m.HowMuchOfType(4) > 0;
		});
		// None came before the freeze ended at 5 s.
		Assert.True(Time.time - Game.startLeveTime >= 5f);
		Assert.Equal(0, m.HowMuchOfType(3));
		Assert.Equal("", Play.Exceptions());
	}

	[Fact]
	public void KnifeMenChaseThePlayerInRobberyAndHitHimUntilHeDies()
	{
		Game game = Round(GameMode.Robbery);
		Play.Until(() => Alive().Length > 0, 5f);
		// A knife man hits for 10, taking 100 to 90, and has come within 3 units of the player and
		// nearer than where it was first seen.
		Enemy enemy = Alive()[0];
		float far = Vector3.Distance(enemy.transform.position, Player.position);
		Play.Until(() => Hp != "100/100", 15f);
		Assert.Equal("90/100", Hp);
		Assert.True(Vector3.Distance(enemy.transform.position, Player.position) < Math.Min(far, 3f));
		// The player's death ends the round: health is 0, the controller is disabled, and the tip
		// is the one a lost round shows.
		Play.Until(() => game.playerIsDead, 30f);
		Assert.Equal("0/100", Hp);
		Assert.False(PlayerController.instance.enabled);
		Assert.Equal("游戏失败", Ends(game));
	}

	[Fact]
	public void AShooterFiresFromItsDistanceAndInAttackAKnifeManDefusesThePlantedC4()
	{
		Quiet(GameMode.Attack);
		// The shooter starts 9 units ahead of the player at speed 0.5 and still hits once, for 10.
		Play.Spawn<EnemyTwo>(LevelScene.enemyTwo, Player.position + new Vector3(0f, 0f, 9f), 0.5f);
		Play.Until(() => Hp != "100/100", 10f);
		Assert.Equal("90/100", Hp);

		Drop(BonusType.c4);
		// Stepping on the C4 point with the C4 bonus plants it. The player then leaves, and a
		// knife man spawned at speed 3 goes to the bomb and clears c4planted. The C4 is hidden and
		// the truck is left standing.
		StepOnto(LevelScene.c4point.transform.position);
		Assert.True(Game.c4planted);
		StepOnto(new Vector3(-10f, 0f, 0f));
		Play.Spawn<EnemyOne>(LevelScene.enemyOne, new Vector3(13f, 0f, 3f), 3f);
		Play.Until(() => !Game.c4planted, 5f);
		Assert.False(C4.instance.gameObject.activeSelf);
		Assert.False(MoneyTruck.instance.destroyed);
	}

	[Fact]
	public void EnemiesHitSlowDownForAMomentThenDieDropLootAndAreCountedPerTypeWithTheirScoreAndRadarIcons()
	{
		Game game = Round(GameMode.Survival, () =>
		{
			// At level 3 with 2 cards, the waves include the boss, so four kinds come.
			EncryptedPlayerPrefs.SetInt("playerLevel", 3);
			EncryptedPlayerPrefs.SetInt("playerHasCards", 2);
		});
		// One of each kind, each sure to drop its loot; the dogs' wave sets its own speed and health.
		foreach (EnemyWave w in Emmiter().ewaves)
		{
			// Each wave holds one enemy at a time, and every enemy drops its loot (rate 100). The
			// dogs' wave at index 2 gives its dog speed 6 and health 40.
			w.maximumAtTime = 1;
			w.enemyPrefab.GetComponent<Enemy>().lootDropRate = 100;
		}
		Emmiter().ewaves[2].moveSpeed = 6f;
		Emmiter().ewaves[2].maxHealth = 40;
		Play.Until(() => EnemiesManager.instance.enemyCount == 4, 5f);
		Engine.Step();
		Enemy[] enemies = Alive();
		// One spawned out of view shows its radar icon at the screen's edge until it walks into view; out of view again when
		// the player runs off, it shows it there again until it dies.
		Enemy far = Array.Find(enemies, e => e.radarScript.sprite != null);
		Assert.True(AtEdge(far));
		Play.Until(() => far.radarScript.sprite == null, 3f);
		// Moving to (12, 0, -12) puts that enemy out of view again.
		StepOnto(new Vector3(12f, 0f, -12f));
		Play.Until(() => far.radarScript.sprite != null, 3f);
		Enemy dog = Array.Find(enemies, e => e.type == 4);
		float speed = dog.moveSpeed;
		Assert.Equal(new[] { 6f, 40f }, new[] { speed, dog.maxHealth });
		// A 10-damage hit slows the dog to 75%, from 6 to 4.5, and 0.3 s later it is back at 6.
		Hit(dog, 10);
		Assert.Equal(speed * 0.75f, dog.moveSpeed, 3);
		Engine.Run(0.3f);
		Assert.Equal(speed, dog.moveSpeed, 3);
		Assert.True(AtEdge(far));

		// A 1000-damage hit kills each of the four. Each kind has its own counter, the four kills
		// give a score of 60, and each one drops a money bonus.
		foreach (Enemy e in enemies)
			Hit(e, 1000);
		Assert.Equal(new[] { 4, 1, 1, 1 }, new[] { RewardsController.totalKilledEnemies, RewardsController.killedSnipers, RewardsController.killedBoses, RewardsController.killedDogs });
		Assert.Equal(0, EnemiesManager.instance.enemyCount);
		Assert.Equal("SCORE: 60", HUDController.instance.scoreText.text);
		Assert.Equal(4, Array.FindAll(All<Bonus>(), b => b.bonusType == BonusType.money).Length);
		foreach (Enemy e in enemies)
			Assert.Null(e.radarScript.sprite);
		// The radar icons are cleared at death, and the bodies are deactivated within 2.1 s.
		Engine.Run(2.1f);
		foreach (Enemy e in enemies)
			Assert.False(e.gameObject.activeSelf);
		// Killing every enemy on the field does not by itself end a Survival round.
		Assert.False(game.levelIsDone);
	}

	[Fact]
	public void CratesAppearInARingAroundTheBaseInsideTheBorderAndBreakIntoTheirBonus()
	{
		Quiet(GameMode.Robbery);
		Play.Until(() => Object.FindObjectOfType<BonusBox>() != null, 25f);
		BonusBox crate = Object.FindObjectOfType<BonusBox>();
		Vector3 at = crate.transform.position;
		// The crate lies 2.5 to 4 units from the base centre on the ground plane, and within 14
		// units of the middle on both axes.
		Assert.InRange(Vector3.Distance(new Vector3(at.x, 0f, at.z), Base.instance.center), 2.5f, 4f);
		Assert.True(Mathf.Abs(at.x) < 14f && Mathf.Abs(at.z) < 14f);
		BonusType inside = crate.bonus.GetComponent<Bonus>().bonusType;
		// One hit of 60 leaves the crate whole and drops nothing. The second breaks it, and the
		// bonus appears at the crate's x. The crate is gone 2.6 s later.
		Hit(crate, 60);
		Assert.Empty(Array.FindAll(All<Bonus>(), b => b.bonusType == inside));
		Hit(crate, 60);
		Bonus bonus = Array.Find(All<Bonus>(), b => b.bonusType == inside);
		Assert.Equal(crate.transform.position.x, bonus.transform.position.x);
		Engine.Run(2.6f);
		Assert.False(crate.gameObject.activeSelf);
	}

	[Fact]
	public void HealthShieldSpeedAmmoAndMoneyBonusesWorkAndShowTheirMessageButFullHealthLeavesTheHealthBonus()
	{
		Quiet(GameMode.Robbery, () =>
		{
			// TommyGun is the primary weapon, bought and holding 50 rounds.
			EncryptedPlayerPrefs.SetString("Primary", "TommyGun");
			EncryptedPlayerPrefs.SetInt("TommyGun", 1);
			EncryptedPlayerPrefs.SetInt("TommyGunbuy", 1);
			EncryptedPlayerPrefs.SetInt("TommyGunammo", 50);
		});
		ShowEventMessages messages = ShowEventMessages.instance;
		Assert.Equal("TommyGun", HUDController.instance.primaryWeaponIcon.texture.name);
		// At full health the health bonus is left where it dropped, with no message. It is moved
		// to (20, 0, 20) so that it is not picked up later.
		Bonus full = Drop(BonusType.health);
		Assert.True(full.transform.position == Player.position);
		Assert.True(messages.health.sprite.hidden);
		full.transform.position = new Vector3(20f, 0f, 20f);

		// Damage of 50 takes health to 50, and the health bonus adds 30, giving 80/100. Its
		// message hides within 1.1 s.
		PlayerController.instance.SendMessage("Damage", 50);
		Drop(BonusType.health);
		Assert.Equal("80/100", Hp);
		Assert.False(messages.health.sprite.hidden);
		Engine.Run(1.1f);
		Assert.True(messages.health.sprite.hidden);

		// Under the shield, damage of 50 changes nothing. The shield and the speed boost both end
		// within 5.1 s.
		Drop(BonusType.invicible);
		PlayerController.instance.SendMessage("Damage", 50);
		Assert.Equal("80/100", Hp);
		Drop(BonusType.speed);
		Assert.True(PlayerController.isImmortal && PlayerController.isSpeedBoost);
		Assert.False(messages.invincible.sprite.hidden || messages.speedUp.sprite.hidden);
		Engine.Run(5.1f);
		Assert.False(PlayerController.isImmortal || PlayerController.isSpeedBoost);

		// The ammo bonus adds 100 to the primary, from 50 to 150. The money bonus counts as one
		// collected loot.
		Drop(BonusType.ammo);
		Assert.Equal("150", HUDController.instance.ammoCount.text);
		Assert.False(messages.tommyGun.sprite.hidden);
		Drop(BonusType.money);
		Assert.Equal(1, RewardsController.collectedLoots);
	}

	[Fact]
	public void C4AndExtraWeaponBonusesAreTakenUnlessTheC4IsHeldOrTheWeaponIsAtItsMaximum()
	{
		Quiet(GameMode.Attack);
		Drop(BonusType.c4);
		// The C4 bonus arms the player and shows the C4 model. A second one is declined while the
		// first is held, and it is moved away.
		Assert.True(PlayerBonusController.hasC4);
		Assert.True(PlayerController.instance.c4model.gameObject.activeSelf);
		Bonus second = Drop(BonusType.c4);
		Assert.True(second.transform.position == Player.position);
		second.transform.position = new Vector3(20f, 0f, 20f);

		// The amounts are read from the extra weapon objects in LevelScene.weapons.
		Func<string, int> amount = id => LevelScene.weapons[id].GetComponent<ExtraWeapon>().curentAmmoAmount;
		int sentries = amount("Sentrygun"), grenades = amount("Grenades");
		// Each weapon bonus adds one. Grenades, taken last, become the HUD's second weapon, shown
		// as count/5.
		Drop(BonusType.senturygun);
		Drop(BonusType.dynamite);
		Drop(BonusType.grenade);
		Assert.Equal(new[] { sentries + 1, 1, grenades + 1 }, new[] { amount("Sentrygun"), amount("Dynamite"), amount("Grenades") });
		Assert.False(ShowEventMessages.instance.grenades.sprite.hidden);
		Assert.Equal("Grenades", HUDController.instance.secondWeaponIcon.texture.name);
		Assert.Equal(amount("Grenades") + "/5", HUDController.instance.extraAmmo.text);

		// Mines at 5, their maximum, decline the mine bonus, and no message shows.
		LevelScene.weapons["Mines"].GetComponent<ExtraWeapon>().curentAmmoAmount = 5;
		Bonus mine = Drop(BonusType.mine);
		Assert.Equal(5, amount("Mines"));
		Assert.True(mine.transform.position == Player.position);
		Assert.True(ShowEventMessages.instance.mines.sprite.hidden);
	}

	[Fact]
	public void InRobberyTheBankMakesBagsAndThePlayerCarriesThemToTheBaseAsTheArrowShowsTheWay()
	{
		Quiet(GameMode.Robbery);
		ArrowCursor arrow = ArrowCursor.instance;
		Engine.Run(0.5f);
		// The arrow points to the bank within 1°. Once a bag is in hand, it points to the base on
		// the next frame.
		Assert.True(Vector3.Angle(arrow.transform.forward, LevelScene.bank.transform.position - Player.position) < 1f);
		StepOnto(LevelScene.bank.transform.position);
		MoneyBag bag = PlayerController.instance.hand.GetComponentInChildren<MoneyBag>();
		Assert.NotNull(bag);
		Play.Frames(1);
		Assert.True(Vector3.Angle(arrow.transform.forward, Base.instance.transform.position - Player.position) < 1f);

		// At the base the bag leaves the hand and goes into the truck, the HUD counts 1 of 3, and
		// the arrow is destroyed.
		StepOnto(Base.instance.transform.position);
		Assert.Null(bag.transform.parent);
		Assert.Equal(1, Base.bagsInTruck);
		Assert.Equal("1/3", HUDController.instance.bagScoreText.text);
		Assert.True(arrow == null);
		Engine.Run(2.1f);
		// 2.1 s later, two bags are active in the scene.
		Assert.Equal(2, Array.FindAll(All<MoneyBag>(), b => b.gameObject.activeInHierarchy).Length);
	}

	[Fact]
	public void InDefendAKnifeManStealsABagTheCarrierDropsItWhenKilledAndACarriedOffLastBagEmptiesTheBaseAndEndsTheRound()
	{
		// The base keeps one of its bags.
		Game game = Round(GameMode.Defend);
		Emmiter().ewaves = new EnemyWave[0];
		MoneyBag[] bags = LevelScene.basePlace.GetComponentsInChildren<MoneyBag>();
		// DestroyImmediate removes the other bags at once, before the 1.2 s run reaches
		// GameStarted, so the HUD counts the single bag left.
		for (int i = 1; i < bags.Length; i++)
			Object.DestroyImmediate(bags[i].gameObject);
		Engine.Run(1.2f);
		MoneyBag bag = Object.FindObjectOfType<MoneyBag>();
		Assert.Equal("1/3", HUDController.instance.bagScoreText.text);
		// With the player at (0, 0, 8), the knife man spawned at (4, 0, -13) goes for the base. It
		// takes the bag (0/3, with the stolen message) and carries it more than 4 units from the
		// base centre.
		StepOnto(new Vector3(0f, 0f, 8f));
		Enemy thief = Play.Spawn<EnemyOne>(LevelScene.enemyOne, new Vector3(4f, 0f, -13f), 3f);
		Play.Until(() => bag.transform.parent != null, 5f);
		Assert.Equal("0/3", HUDController.instance.bagScoreText.text);
		Assert.False(ShowEventMessages.instance.bagStolen.sprite.hidden);
		Play.Until(() => Vector3.Distance(bag.transform.position, Base.instance.center) > 4f, 5f);

		// Killed, the carrier drops the bag. The player brings it back, giving 1/3 and the
		// money-back message.
		Hit(thief, 1000);
		Assert.Null(bag.transform.parent);
		StepOnto(bag.transform.position);
		StepOnto(Base.instance.transform.position);
		Assert.Equal("1/3", HUDController.instance.bagScoreText.text);
		Assert.False(ShowEventMessages.instance.moneyBack.sprite.hidden);

		StepOnto(new Vector3(0f, 0f, 8f));
		// A second knife man carries off the last bag. The empty base ends the round as lost while
		// the player lives, leaves no crates, and leaves Location1Defend at 0.
		Play.Spawn<EnemyOne>(LevelScene.enemyOne, new Vector3(-3f, 0f, -13f), 3f);
		Play.Until(() => game.baseIsEmpty, 15f);
		Assert.False(game.playerIsDead);
		Assert.Empty(All<BonusBox>());
		Assert.Equal("游戏失败", Ends(game));
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("Location1Defend"));
	}

	[Fact]
	public void TheHudShowsHealthTheLowHealthEffectAndRisingDamageNumbers()
	{
		Game game = Quiet(GameMode.Robbery);
		HUDController hud = HUDController.instance;
		float full = hud.healthBar.pixelInset.width;
		// Damage of 40 gives 60/100, a bar at 0.6 of its full width and the second avatar, but no
		// low-health image yet. A red "-40" shows on the player.
		PlayerController.instance.SendMessage("Damage", 40);
		Assert.Equal("60/100", Hp);
		Assert.Equal(full * 0.6f, hud.healthBar.pixelInset.width, 2);
		Assert.Same(hud.ava2, hud.avatar.texture);
		Assert.False(game.m_lowHpImage.gameObject.activeSelf);
		Text number = Player.GetComponentInChildren<Text>();
		Assert.Equal("-40", number.text);
		Assert.Equal(new Color(1f, 0f, 0f, 1f), number.color);

		// A second 40, leaving 20, brings the third avatar and the low-health image.
		PlayerController.instance.SendMessage("Damage", 40);
		Assert.Same(hud.ava3, hud.avatar.texture);
		Assert.True(game.m_lowHpImage.gameObject.activeSelf);
		float low = 1f, high = 0f;
		// The image's alpha is sampled over 60 frames and goes both below 0.35 and above 0.9.
		for (int i = 0; i < 60; i++)
		{
			Engine.Step();
			low = Math.Min(low, game.m_lowHpImage.color.a);
			high = Math.Max(high, game.m_lowHpImage.color.a);
		}
		Assert.True(low < 0.35f && high > 0.9f);
		// The damage number rises above the player and is destroyed within 31 s.
		Assert.True(number.transform.position.y > Player.position.y);
		Engine.Run(31f);
		Assert.True(number == null);

		// Once gone, the event messages no longer hear GameStarted.
		ShowEventMessages messages = ShowEventMessages.instance;
		Vector3 scale = messages.transform.localScale;
		Object.Destroy(messages.gameObject);
		// Destroy takes effect at the end of a frame, so one step is needed before GameStarted is
		// invoked.
		Engine.Step();
		EventManager.Invoke("GameStarted");
		Assert.Equal(scale, messages.transform.localScale);
	}

	[Fact]
	public void ARobberyEndsByTheTimerAfterItTurnsYellowAndRedWonWithItsBagsPaidAndACardThenStatistics()
	{
		Game game = Quiet(GameMode.Robbery);
		HUDController hud = HUDController.instance;
		// Each trip goes bank, base, middle, then waits 2.1 s. Three trips fill all 3 bags.
		for (int i = 0; i < 3; i++)
		{
			StepOnto(LevelScene.bank.transform.position);
			StepOnto(Base.instance.transform.position);
			StepOnto(Vector3.zero);
			Engine.Run(2.1f);
		}
		Assert.Equal("3/3", hud.bagScoreText.text);
		// The timer turns yellow (text and clock) at 0:30 and red at 0:15, and the round is won at
		// 0:00.
		Play.Until(() => hud.timerText.text == "0:30", 120f);
		Assert.Equal(Color.yellow, hud.timerText.material.color);
		Assert.Equal(Color.yellow, hud.clock.color);
		Play.Until(() => hud.timerText.text == "0:15", 16f);
		Assert.Equal(Color.red, hud.timerText.material.color);
		Play.Until(() => game.levelIsDone, 16f);
		Assert.Equal("0:00", hud.timerText.text);
		// The win is reported to MUtils.setLevelState with state 1. It pays 210 money and 121
		// experience, clears Location1 and its Robbery mode, and gives one card.
		Assert.Contains("MUtils.setLevelState(1, level1_Robbery)", Engine.Log);
		Assert.Equal(new[] { 210, 121, 1, 1, 1 }, new[] { EncryptedPlayerPrefs.GetInt("playerMoney"), EncryptedPlayerPrefs.GetInt("playerExp"),
			EncryptedPlayerPrefs.GetInt("Location1"), EncryptedPlayerPrefs.GetInt("Location1Robbery"), EncryptedPlayerPrefs.GetInt("playerHasCards") });
		Assert.Equal("任务完成", Ends(game));

		// The countdown keeps its time across the first-play tips' freezes (2 s to 5 s, 7 s to 10 s): 12 s in, 3 to 5 s are
		// gone, as the timer's ticks fall on the freezes' whole seconds.
		Round(GameMode.Robbery, tips: true);
		Engine.Run(12f);
		Assert.Contains(HUDController.instance.timerText.text, new[] { "1:55", "1:56", "1:57" });
	}

	[Fact]
	public void AnAttackIsWonWhenTheC4BlowsTheMoneyTruckUpPayingTheTrucksBags()
	{
		Game game = Quiet(GameMode.Attack);
		// Each C4 is planted, and the wait ends when c4planted clears. After the second, the truck
		// is destroyed, the round is won, money is 350, and the Attack mode is cleared.
		for (int i = 0; i < 2; i++)
		{
			Drop(BonusType.c4);
			StepOnto(LevelScene.c4point.transform.position);
			StepOnto(new Vector3(-10f, 0f, 0f));
			Play.Until(() => !Game.c4planted, 8f);
		}
		Assert.True(game.levelIsDone && MoneyTruck.instance.destroyed);
		Assert.Equal(350, EncryptedPlayerPrefs.GetInt("playerMoney"));
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("Location1Attack"));
		Assert.Equal("任务完成", Ends(game));
	}

	[Fact]
	public void SurvivalIsWonOnceTheLastWaveHasComeAndEveryEnemyIsDead()
	{
		Game game = Round(GameMode.Survival);
		// Survival shows no timer.
		Assert.False(HUDController.instance.timerText.enabled);
		// The player shoots whoever comes near.
		Play.Until(() =>
		{
			// Only enemies that are inited and within 4 units are hit.
			foreach (Enemy e in Alive())
				if (e.inited && Vector3.Distance(e.transform.position, Player.position) < 4f)
					Hit(e, 1000);
			return game.levelIsDone;
		}, 110f);
		// The round ends at wave 3 with the player alive. Experience is 5 per kill plus 100, so 20
		// kills would give 200.
		Assert.Equal("Wave 3", HUDController.instance.wave.text);
		Assert.False(game.playerIsDead);
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("Location1Survival"));
		Assert.Equal(RewardsController.totalKilledEnemies * 5 + 100, EncryptedPlayerPrefs.GetInt("playerExp"));
		Assert.Equal("任务完成", Ends(game));
	}

	[Fact]
	public void EndlessCountsUpKeepsNoBagsToCarryOffAndEndsOnlyOnTheDeathPayingItsLootWithoutExperienceOrCard()
	{
		// The player waits in the base among the knife men of the level's waves, under a shield while it lasts.
		Game game = Round(GameMode.Endless);
		Engine.Run(1.2f);
		// Endless has no money bags.
		Assert.Empty(All<MoneyBag>());
		// From the base centre, the player picks up one money bonus, and a shield is dropped
		// whenever the last one has run out.
		StepOnto(Base.instance.center);
		Drop(BonusType.money);
		Play.Until(() =>
		{
			if (!PlayerController.isImmortal)
				Drop(BonusType.invicible);
			// The wait ends if the base empties or the timer reaches 0:30. Then more than 2
			// enemies are alive and the round is still on.
			return game.baseIsEmpty || HUDController.instance.timerText.text == "0:30";
		}, 31f);
		Assert.True(Alive().Length > 2);
		Assert.False(game.levelIsDone || game.baseIsEmpty || game.playerIsDead);
		// Only the death ends it, with the base not empty. The pay is 50 money from the one bonus,
		// with no experience and no card.
		Play.Until(() => game.playerIsDead, 30f);
		Assert.False(game.baseIsEmpty);
		Assert.Equal(new[] { 50, 0, 0, 0 }, new[] { EncryptedPlayerPrefs.GetInt("playerMoney"), EncryptedPlayerPrefs.GetInt("playerExp"),
			EncryptedPlayerPrefs.GetInt("playerGotExp"), EncryptedPlayerPrefs.GetInt("playerHasCards") });
		Assert.Equal("游戏失败", Ends(game));

		// With the first-play tips the count-up keeps its time across their freezes; the first knife men, held back past the
		// second wave, come 5% stronger.
		Round(GameMode.Endless, tips: true);
		// The first wave is held back 40 s, so its knife men come once the HUD already shows wave
		// 2, with the timer at 0:34 or 0:35 and a maximum health of 62 or 63.
		Emmiter().ewaves[0].pauseBeforEmmit = 40;
		Play.Until(() => Alive().Length > 0, 45f);
		Assert.Contains(HUDController.instance.timerText.text, new[] { "0:34", "0:35" });
		Assert.Equal("Wave 2", HUDController.instance.wave.text);
		Assert.InRange(Alive()[0].maxHealth, 62, 63);
	}
}
