// A round: set-up, moving, aiming and shooting, switching weapons, extra weapons, C4 and the money truck, pause, and
// the in-level VIP offer with the first-play tips, played through the sticks, HUD icons and keys.
using System;
using UnityEngine;
using Xunit;

public class RoundTests
{
	/// <summary>A new run from the first scene to the main menu, the first-play tips seen unless asked.</summary>
	static void Round(bool tips = false)
	{
		Play.Boot();
		if (!tips)
		{
			EncryptedPlayerPrefs.SetInt("ExtraUsed0", 1);
			EncryptedPlayerPrefs.SetInt("ExtraUsed1", 1);
		}
	}

	/// <summary>Starts Location1 in mode as the menus do, empties its enemy waves, and plays until the round has started
	/// (GameStarted) and the fade-in is over.</summary>
	static void Begin(GameMode mode = GameMode.Robbery)
	{
		Play.Location(mode);
		UnityEngine.Object.FindObjectOfType<EnemyEmmiter>().ewaves = new EnemyWave[0];
		Play.Until(() => Engine.Log.Contains("EE was started") && Darkness.instance.isFaded, 5f);
	}

	static void Own(string id, int ammo)
	{
		EncryptedPlayerPrefs.SetInt(id, 1);
		EncryptedPlayerPrefs.SetInt(id + "ammo", ammo);
		EncryptedPlayerPrefs.SetInt(id + "buy", 1);
	}

	/// <summary>Holds a finger on the stick, offset from its centre, for frames frames, then lifts it unless asked not to.</summary>
	static void Hold(Joystick stick, Vector2 offset, int frames, bool lift = true)
	{
		int finger = stick.isRjoystick ? 2 : 1;
		for (int i = 0; i < frames; i++)
		{
			Engine.Touch(stick.center + offset, i == 0 ? TouchPhase.Began : TouchPhase.Moved, finger);
			Engine.Step();
		}
		if (lift)
		{
			Engine.Touch(stick.center + offset, TouchPhase.Ended, finger);
			Engine.Step();
		}
	}

	/// <summary>The distance walked in one second with the left stick pushed towards offset.</summary>
	static float Walk(Vector2 offset)
	{
		Vector3 from = PlayerController.instance.transform.position;
		Hold(LevelScene.leftStick, offset, 30);
		return (PlayerController.instance.transform.position - from).magnitude;
	}

	/// <summary>Taps a HUD icon and waits out its press latch.</summary>
	static void TapIcon(GUITexture icon)
	{
		Play.Tap(icon);
		Play.Frames(10);
	}

	/// <summary>The screen point (origin bottom-left) in the middle of a pause-menu button: 0 quit, 1 replay, 2 resume.</summary>
	static Vector2 PauseButton(int index)
	{
		float x = Screen.width * 0.0625f + Screen.width * (index == 0 ? 0f : index == 1 ? 0.3125f : 0.62f);
		float y = Screen.height * LevelScene.pauseMenuPos.y / 960f;
		float w = LevelScene.pauseButtonWidth * Screen.width / 960f, h = LevelScene.pauseButtonHeight * Screen.height / 640f;
		return new Vector2(x + w / 2f, Screen.height - (y + h / 2f));
	}

	static void TapAt(Vector2 point)
	{
		Engine.Tap(point);
		Play.Frames(3);
	}

	static void Take(BonusType type)
	{
		ObjectPoolManager.CreatePooled(LevelScene.bonuses[type], PlayerController.instance.transform.position, Quaternion.identity);
		Play.Frames(2);
	}

	static EnemyOne Enemy(Vector3 at, int health = 1000)
	{
		EnemyOne e = Play.Spawn<EnemyOne>(LevelScene.enemyOne, at, 0f, health);
		Play.Frames(1);
		return e;
	}

	static void Away(Enemy e)
	{
		e.transform.position = new Vector3(60f, 0f, 60f);
	}

	static string ExtraIcon()
	{
		return HUDController.instance.secondWeaponIcon.texture.name;
	}

	[Fact]
	public void AwakeAndStartSetTheRoundUpAndGameStartedBeginsIt()
	{
		foreach (GameMode mode in new[] { GameMode.Attack, GameMode.Survival, GameMode.Robbery })
		{
			Round();
			EncryptedPlayerPrefs.SetInt("playerLevel", 3);
			EncryptedPlayerPrefs.SetString("Suit", "HolySuit");
			Game.playerWasDead = Game.c4planted = Game.isMissionComplited = true;
			Level.missions[0] = null;
			Play.Location(mode);
			Play.Frames(1);

			// The Holy suit's player (Resources Player/Player_Holy) stands in the scene's "Player".
			GameObject player = PlayerController.instance.gameObject;
			Assert.False(LevelScene.player);
			Assert.Equal(player, GameObject.Find("Player"));
			Assert.Equal(3, Game.playerLevel);
			Assert.False(Game.playerWasDead || Game.c4planted || Game.isMissionComplited);
			Assert.True(Game.allowPause && GameManager.isPlaying);
			Assert.NotNull(Level.missions[0]);
			Assert.Equal("SCORE: 0", HUDController.instance.scoreText.text);
			Assert.Equal(mode == GameMode.Robbery, (bool)GameObject.Find("Truck"));
			Assert.Equal(mode != GameMode.Survival, (bool)GameObject.Find("Boxes"));

			// The round waits for GameStarted, after a second; the fade-in ends and the pre-made enemy waits in its pool.
			Assert.Equal(1f, Darkness.instance._color.a);
			Assert.DoesNotContain("EE was started", Engine.Log);
			if (mode == GameMode.Attack)
				Assert.Equal("3:00", HUDController.instance.timerText.text);
			Play.Until(() => Darkness.instance._color.a == 0f && !Darkness.instance.enabled, 4f);
			Assert.Contains("EE was started", Engine.Log);
			Assert.Contains(UnityEngine.Object.FindObjectsOfType(typeof(ObjectPool)), o => ((ObjectPool)o).Prefab == LevelScene.enemyOne && ((ObjectPool)o).Count == 1);
			if (mode == GameMode.Attack)
				Play.Until(() => HUDController.instance.timerText.text == "2:58", 3f);
		}
	}

	[Fact]
	public void TheLeftStickWalksAtTheStatsSpeedSlowerWithABagFasterWithTheSpeedBonus()
	{
		Round();
		Begin();
		float walk = Walk(new Vector2(60f, 0f));
		Assert.Equal(6f, walk, 1);

		GameObject bag = ObjectPoolManager.CreatePooled(LevelScene.moneyBag, PlayerController.instance.transform.position, Quaternion.identity);
		bag.GetComponent<MoneyBag>().Init();
		Play.Frames(2);
		Assert.Equal(PlayerController.instance.hand, bag.transform.parent);
		Assert.Equal(4f, Walk(new Vector2(-60f, 0f)), 1);

		Take(BonusType.speed);
		Assert.Equal(9f, Walk(new Vector2(0f, 60f)), 1);
		Play.Frames(160);
		Assert.Equal(4f, Walk(new Vector2(0f, -60f)), 1);

		// Speed points and a suit's speed make a faster player.
		Round();
		EncryptedPlayerPrefs.SetInt("playerSpeed", 3);
		EncryptedPlayerPrefs.SetInt("Suit_playerSpeed", 2);
		Begin();
		Assert.True(Walk(new Vector2(60f, 0f)) > walk + 0.4f);
		Assert.Equal(6.5f, Walk(new Vector2(-60f, 0f)), 1);
	}

	[Fact]
	public void TheRightStickLocksOnAndEachPrimaryWeaponHitsAndSpendsItsAmmo()
	{
		Round();
		foreach (string id in LevelScene.primaries)
			if (id != "Revolver")
				Own(id, 40);
		Begin();
		PlayerController pc = PlayerController.instance;
		PlayerWeaponController pwc = PlayerWeaponController.instance;

		// The revolver: the stick turns the player onto an enemy off its line, and its endless bullets kill it.
		EnemyOne cop = Enemy(new Vector3(1.5f, 0f, 6f), 30);
		Hold(LevelScene.rightStick, new Vector2(0f, 40f), 5, false);
		Assert.True(Vector3.Angle(pc.transform.forward, cop.transform.position - pc.transform.position) < 3f);
		Hold(LevelScene.rightStick, new Vector2(0f, 40f), 45);
		Assert.Equal(1, RewardsController.totalKilledEnemies);
		Assert.Equal(0, EnemiesManager.instance.enemyCount);
		Assert.Equal(-1, pwc.primaryWeapon.ammo);

		// Each bought weapon, picked with the HUD icon, hits an enemy ahead and spends its ammo shot by shot.
		GameObject zombie = LevelScene.MakeEnemy<Zombie>("Zombie", 1);
		zombie.GetComponent<Zombie>().hand = zombie.transform;
		foreach (string id in new[] { "TommyGun", "BigGun", "Shotgun", "Flamethrower", "RocketLauncher", "HolyGun" })
		{
			TapIcon(HUDController.instance.primaryWeaponIcon);
			Assert.Equal(id, pwc.primaryWeapon.weaponID);
			// The shotgun's pellets spread to the left: its enemy stands nearer.
			Vector3 at = new Vector3(0f, 0f, id == "Shotgun" ? 4f : 6f);
			Enemy target = id == "HolyGun" ? Play.Spawn<Zombie>(zombie, at, 0f, 1000) : Enemy(at, id == "Flamethrower" ? 40 : 1000);
			Enemy beside = Enemy(at + new Vector3(2f, 0f, 0.5f));
			// The flame's enemy has a crate before it.
			if (id == "Flamethrower")
				ObjectPoolManager.CreatePooled(LevelScene.bonusBox, new Vector3(0f, 0.5f, 3f), Quaternion.identity);
			Hold(LevelScene.rightStick, new Vector2(0f, 40f), 12);
			Play.Frames(20);
			int shots = 40 - pwc.primaryWeapon.ammo;
			Assert.InRange(shots, 1, 12);
			Assert.Equal(pwc.primaryWeapon.ammo.ToString(), HUDController.instance.ammoCount.text);
			int hurt = 1000 - target.health;
			if (id == "TommyGun" || id == "BigGun" || id == "HolyGun")
				Assert.Equal(shots * (pwc.primaryWeapon.damage + (id == "HolyGun" ? 40 : 0)), hurt);
			else if (id == "Flamethrower")
			{
				// Held on them, the flame kills the enemy and breaks the crate into its bonus.
				Assert.True(target.health <= 0);
				Assert.Contains(UnityEngine.Object.FindObjectsOfType(typeof(Bonus)), b => ((Bonus)b).transform.position.z == 3f);
			}
			else
				Assert.True(hurt > 0);
			// A rocket's blast hurts the enemy beside the one it hits (the flame turns to it once its own enemy is dead).
			if (id != "Flamethrower")
				Assert.Equal(id == "RocketLauncher" ? hurt : 0, 1000 - beside.health);
			Away(target);
			Away(beside);
		}
		Assert.Equal("", Play.Exceptions());

		// An empty clip brings the VIP offer; closed, the round goes on with a weapon that has ammo.
		Round();
		Own("TommyGun", 2);
		Begin();
		TapIcon(HUDController.instance.primaryWeaponIcon);
		Hold(LevelScene.rightStick, new Vector2(0f, 40f), 30);
		Assert.True(Game.instance.m_vipBuyObj.activeSelf && Game.instance.pause);
		Assert.Contains("MUtils.sendUmengEvent(12)", Engine.Log);
		Game.instance.closeVip();
		Play.Frames(2);
		Assert.False(Game.instance.m_vipBuyObj.activeSelf || Game.instance.pause);
		Assert.Equal("Revolver", PlayerWeaponController.instance.primaryWeapon.weaponID);
		Assert.Equal(0, WeaponController.GetWeaponAmmo("TommyGun"));

		// With no VIP offer to show, an empty clip moves on at once to a weapon with ammo.
		Round();
		Own("TommyGun", 1);
		EncryptedPlayerPrefs.SetString("Primary", "TommyGun");
		Begin();
		PurchaseAndroid.m_showVipState = false;
		Hold(LevelScene.rightStick, new Vector2(0f, 40f), 10);
		Assert.False(Game.instance.m_vipBuyObj.activeSelf);
		Assert.NotEqual("TommyGun", PlayerWeaponController.instance.primaryWeapon.weaponID);
		Assert.NotEqual(0, PlayerWeaponController.instance.primaryWeapon.ammo);
		Assert.Equal(0, WeaponController.GetWeaponAmmo("TommyGun"));
	}

	[Fact]
	public void TheHudIconsSwitchThePrimaryAndTheExtraWeapon()
	{
		Round();
		Own("TommyGun", 50);
		Own("Dynamite", 1);
		EncryptedPlayerPrefs.SetString("Primary", "Revolver");
		EncryptedPlayerPrefs.SetString("Secondary", "Dynamite");
		Begin();
		HUDController hud = HUDController.instance;
		PlayerWeaponController pwc = PlayerWeaponController.instance;
		// The round begins on the equipped extra weapon.
		Assert.Equal("Dynamite", ExtraIcon());
		Assert.Equal("1/5", hud.extraAmmo.text);

		TapIcon(hud.primaryWeaponIcon);
		Assert.Equal("TommyGun", pwc.primaryWeapon.weaponID);
		Assert.Equal("TommyGun", hud.primaryWeaponIcon.texture.name);
		Assert.Equal("50", hud.ammoCount.text);
		Assert.Equal("TommyGun", EncryptedPlayerPrefs.GetString("Primary"));
		// The rotation passes unbought weapons too.
		TapIcon(hud.primaryWeaponIcon);
		Assert.Equal("BigGun", pwc.primaryWeapon.weaponID);

		// The extra weapon moves on to the next one with ammo (the Mines of a first run).
		TapIcon(hud.secondWeaponIcon);
		Assert.Equal("Mines", ExtraIcon());
		Assert.Equal("2/5", hud.extraAmmo.text);

		// An empty equipped extra weapon gives way to the next one with ammo.
		Round();
		Own("Grenades", 0);
		EncryptedPlayerPrefs.SetString("Secondary", "Grenades");
		Begin();
		Assert.Equal("Mines", ExtraIcon());
	}

	[Fact]
	public void GrenadeMineDynamiteAndSentryGunHurtTheEnemiesAroundThem()
	{
		Round();
		foreach (string id in LevelScene.extras)
			Own(id, 1);
		EncryptedPlayerPrefs.SetString("Primary", "Revolver");
		EncryptedPlayerPrefs.SetString("Secondary", "Grenades");
		Begin();
		HUDController hud = HUDController.instance;

		// The grenade goes off on its first contact, here at the thrower's feet: the near enemy is hurt, the far one not.
		EnemyOne near = Enemy(new Vector3(2f, 0f, 1f)), far = Enemy(new Vector3(7f, 0f, 0f));
		Assert.Equal("Grenades", ExtraIcon());
		TapIcon(hud.extraWeapon);
		Assert.Equal(940, near.health);
		Assert.Equal(1000, far.health);
		Assert.Equal(0, LevelScene.weapons["Grenades"].GetComponent<ExtraWeapon>().curentAmmoAmount);
		Away(near);
		Away(far);

		foreach (string id in new[] { "Mines", "Dynamite", "Sentrygun" })
		{
			for (int i = 0; i < 4 && ExtraIcon() != id; i++)
				TapIcon(hud.secondWeaponIcon);
			Assert.Equal(id, ExtraIcon());
			TapIcon(hud.extraWeapon);
			// The mine waits for an enemy to come close; the dynamite counts down; the turret shoots what comes in range.
			EnemyOne e = Enemy(new Vector3(id == "Mines" ? 1f : 3f, 0f, 0f));
			Play.Until(() => e.health < 1000, 5f);
			Play.Frames(2);
			int hurt = 1000 - e.health;
			Assert.Equal(id == "Mines" ? 80 : id == "Dynamite" ? 100 : 15, hurt);
			if (id == "Dynamite")
				Assert.True(CameraControll.shakeInt > 0f);
			Away(e);
		}
		// Close by, the turret also shoots an enemy that stands higher than its base.
		EnemyOne high = Enemy(PlayerController.instance.transform.position + new Vector3(1.5f, 0.4f, 0f));
		Play.Until(() => high.health < 1000, 5f);
	}

	[Fact]
	public void C4PlantedAtTheMoneyTruckBlowsItUpUnlessAnEnemyDefusesIt()
	{
		Round();
		Begin(GameMode.Attack);
		MoneyTruck truck = MoneyTruck.instance;
		C4 bomb = C4.instance;

		Take(BonusType.c4);
		Assert.True(PlayerBonusController.hasC4 && PlayerController.instance.c4model.gameObject.activeSelf);
		Play.Until(() => { Hold(LevelScene.leftStick, new Vector2(60f, 0f), 1, false); return Game.c4planted; }, 3f);
		Hold(LevelScene.leftStick, new Vector2(60f, 0f), 0);
		Assert.True(bomb.gameObject.activeSelf);
		Assert.Equal("5", bomb.timerText.text);
		Assert.False(PlayerBonusController.hasC4);

		// An enemy touching the planted bomb switches it off.
		EnemyOne cop = Enemy(LevelScene.c4point.transform.position);
		Play.Frames(1);
		Assert.False(Game.c4planted || bomb.gameObject.activeSelf);
		Away(cop);

		for (int blast = 1; blast <= 2; blast++)
		{
			Walk(new Vector2(-60f, 0f));
			Take(BonusType.c4);
			Play.Until(() => { Hold(LevelScene.leftStick, new Vector2(60f, 0f), 1, false); return Game.c4planted; }, 3f);
			Hold(LevelScene.leftStick, new Vector2(60f, 0f), 0);
			Walk(new Vector2(-60f, 0f));
			Play.Until(() => !Game.c4planted, 8f);
			// The first blast takes half the truck's health (200 against 100), the second destroys it and ends the round.
			Assert.Equal(blast == 1 ? 0.5f : 0f, truck.healthBar.bar.GetComponent<Renderer>().material.color.g, 2);
			Assert.Equal(blast == 2, RewardsController.isTruckDestroyed);
			Assert.Equal(blast == 2, Game.instance.levelIsDone);
		}
		Assert.Equal(5, RewardsController.moneyFromTruck);
		Assert.True(!truck.truck.activeSelf && truck.money.activeSelf);
		Assert.Equal("任务完成", Game.instance.m_gameOverTip.text);
		string time = HUDController.instance.timerText.text;
		Play.Frames(60);
		Assert.Equal(time, HUDController.instance.timerText.text);
	}

	[Fact]
	public void PauseByZoneEscapeOrTheAppAndQuitOrReplayThroughTheConfirmation()
	{
		Round();
		EncryptedPlayerPrefs.SetInt("PlayerLives", 4);
		Begin();
		Game game = Game.instance;

		// The pause zone at the top right, Escape and the application pausing each pause; resume and Escape go back.
		TapAt(new Vector2(790f, 470f));
		Assert.True(game.pause && PauseMenu.instance.enabled);
		Assert.Equal(0f, Time.timeScale);
		TapAt(PauseButton(2));
		Assert.False(game.pause || PauseMenu.instance.enabled);
		Assert.Equal(1f, Time.timeScale);
		Engine.PressKey(KeyCode.Escape);
		Play.Frames(2);
		Assert.True(game.pause);
		Engine.PressKey(KeyCode.Escape);
		Play.Frames(2);
		Assert.False(game.pause);
		game.SendMessage("OnApplicationPause", true);
		Play.Frames(2);
		Assert.True(game.pause);

		// Quit asks first: no stays paused, yes leaves for the map; the life the round cost is not given back.
		TapAt(PauseButton(0));
		Assert.True(PopUpController.isActive);
		TapAt(new Vector2(490f, 230f));
		Play.Frames(20);
		Assert.False(PopUpController.isActive);
		Assert.True(game.pause);
		TapAt(PauseButton(0));
		TapAt(new Vector2(310f, 230f));
		Play.Until(() => Application.loadedLevelName == "Selectlevel", 5f);
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("IsPlaying", 1));
		Assert.Equal(3, EncryptedPlayerPrefs.GetInt("PlayerLives"));

		// Replay costs a life and starts the level again; with no life left it quits instead.
		foreach (int left in new[] { 2, 0 })
		{
			Round();
			EncryptedPlayerPrefs.SetInt("PlayerLives", left + 1);
			Begin();
			Engine.PressKey(KeyCode.Escape);
			Play.Frames(2);
			TapAt(PauseButton(1));
			TapAt(new Vector2(310f, 230f));
			Play.Until(() => Application.loadedLevelName != "Location1", 5f);
			Assert.Equal(left > 0 ? "LoadingGame" : "Selectlevel", Application.loadedLevelName);
			Assert.Equal(Math.Max(left - 1, 0), EncryptedPlayerPrefs.GetInt("PlayerLives"));
		}
		Play.Frames(2);
		Assert.Equal("Selectlevel", Application.loadedLevelName);
	}

	[Fact]
	public void TheVipOfferGoesUnpaidAndTheFirstPlayTipsGiveWayToTheIcons()
	{
		// An unbought weapon fired brings the VIP panel; billing answers unpaid and the round goes on with a loaded weapon.
		Round();
		Begin();
		Game game = Game.instance;
		TapIcon(HUDController.instance.primaryWeaponIcon);
		Hold(LevelScene.rightStick, new Vector2(0f, 40f), 3);
		Assert.True(game.m_vipBuyObj.activeSelf && game.pause);
		Assert.Contains("MUtils.sendUmengEvent(9)", Engine.Log);
		game.purchaseVip();
		Play.Frames(3);
		Assert.Contains("MUtils.pay(Game, payCallBack, 4)", Engine.Log);
		Assert.False(game.m_vipBuyObj.activeSelf || game.pause);
		Assert.Equal("Revolver", PlayerWeaponController.instance.primaryWeapon.weaponID);
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("playerMoney"));
		Assert.False(EncryptedPlayerPrefs.HasKey("vipbuy"));

		// A first round shows the extra-weapon tip, then the weapon tip, each freezing the game until its icon is touched.
		Round(tips: true);
		Begin();
		game = Game.instance;
		Play.Until(() => game.m_guideTip0.activeSelf, 3f);
		Assert.True(Game.gameFreezed);
		TapIcon(HUDController.instance.secondWeaponIcon);
		Assert.False(game.m_guideTip0.activeSelf || Game.gameFreezed);
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("ExtraUsed0"));
		Play.Until(() => game.m_guideTip1.activeSelf, 3f);
		Assert.True(Game.gameFreezed);
		TapIcon(HUDController.instance.primaryWeaponIcon);
		Assert.False(game.m_guideTip1.activeSelf || Game.gameFreezed);
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("ExtraUsed1"));
	}
}
