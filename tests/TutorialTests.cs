// The tutorial scene, started as a player starts it: Play on the main menu on a first run.
using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class TutorialTests
{
	/// <summary>A first run of the game from its first scene to the tutorial, through Play on the main menu.</summary>
	static Tutorial3 FirstPlay()
	{
		Play.Boot().BeginGame();
		Play.Until(() => Application.loadedLevelName == "Tutorial");
		Play.Frames(1);
		return LevelScene.tutorial3;
	}

	static void TapScreen()
	{
		Engine.Tap(new Vector2(400f, 360f));
		Play.Frames(2);
	}

	/// <summary>Taps through the driver's two messages, until the move and attack hints are on.</summary>
	static void SkipIntro(Tutorial3 t3)
	{
		// Each driver message ends with the red prompt shown, and a tap moves past it; after the
		// second tap Tutorial becomes enabled.
		for (int i = 0; i < 2; i++)
		{
			Play.Until(() => t3.carTextRed.gameObject.activeSelf);
			TapScreen();
		}
		Play.Until(() => Tutorial.instance.enabled);
	}

	/// <summary>Holds a joystick's thumb toward dir (x and z of the field) for the next frame.</summary>
	static void Hold(Joystick stick, Vector3 dir, int finger, bool first)
	{
		// Drops the height and scales the field direction to 40 screen units from the stick
		// centre; for example (3, 0, 4) has length 5, so it becomes (24, 32).
		dir.y = 0f;
		Vector2 d = new Vector2(dir.x, dir.z) * (40f / dir.magnitude);
		// A hold begins a touch on its first frame and moves it afterwards; each stick has its own
		// finger id, so both can be held at once.
		Engine.Touch(stick.center + d, first ? TouchPhase.Began : TouchPhase.Moved, finger);
	}

	/// <summary>Moves both sticks, as the hints ask: the round starts.</summary>
	static void MoveAndShoot()
	{
		// Three frames with both sticks pushed forward, on fingers 0 and 1.
		for (int i = 0; i < 3; i++)
		{
			Hold(LevelScene.leftStick, Vector3.forward, 0, i == 0);
			Hold(LevelScene.rightStick, Vector3.forward, 1, i == 0);
			Engine.Step();
		}
		Play.Frames(2);
	}

	/// <summary>Plays until done answers true: the left stick walks toward where answers (when it answers a point),
	/// the right stick aims at the nearest enemy still fighting within reach.</summary>
	static void Drive(Func<Vector3?> where, Func<bool> done, float seconds = 20f)
	{
		// Counts the frames of this drive, so only the first hold of each stick begins a touch.
		int frame = 0;
		Play.Until(() =>
		{
			if (done())
				return true;
			Vector3 at = PlayerController.instance.transform.position;
			Vector3? to = where();
			// Within 0.3 of the target the left stick is left alone, and the right stick aims only
			// when an enemy is in reach.
			if (to != null && (to.Value - at).magnitude > 0.3f)
				Hold(LevelScene.leftStick, to.Value - at, 0, frame == 0);
			Enemy e = Nearest();
			if (e != null)
				Hold(LevelScene.rightStick, e.transform.position - at, 1, frame == 0);
			frame++;
			return false;
		}, seconds);
	}

	static void WalkTo(Vector3 to)
	{
		// Done within 0.4, which is looser than Drive's 0.3 stop, so the walk can finish once the
		// stick is released.
		Drive(() => to, () => (to - PlayerController.instance.transform.position).magnitude < 0.4f);
	}

	static void Fight(Func<bool> done, float seconds = 20f)
	{
		// No destination: only the right stick aims while done is awaited.
		Drive(() => null, done, seconds);
	}

	/// <summary>Takes a bag to the truck (the base): the one in hand, else the nearest one lying outside the truck
	/// (stepping off it and back when standing on it has not picked it up).</summary>
	static void CarryBag()
	{
		// The carry is done once the truck count rises above its count at the start.
		int inTruck = Base.bagsInTruck;
		bool back = false;
		Drive(() =>
		{
			Vector3 at = PlayerController.instance.transform.position;
			MoneyBag near = null;
			foreach (Object o in Object.FindObjectsOfType(typeof(MoneyBag)))
			{
				MoneyBag b = (MoneyBag)o;
				// A bag parented to the player's hand is being carried, so the target becomes the
				// base.
				if (b.transform.parent == PlayerController.instance.hand)
					return LevelScene.basePlace.transform.position;
				if (!b.isInBase && (near == null || (b.transform.position - at).magnitude < (near.transform.position - at).magnitude))
					near = b;
			}
			if (!near)
				return null;
			Vector3 d = at - near.transform.position;
			d.y = 0f;
			// back switches on when the player stands within 0.35 of the bag without picking it
			// up, and stays on until 2.5 away; meanwhile the target is 3 units along x from the
			// bag, then the player heads back onto it.
			back = d.magnitude < 0.35f || back && d.magnitude < 2.5f;
			return back ? near.transform.position + new Vector3(3f, 0f, 0f) : near.transform.position;
		}, () => Base.bagsInTruck > inTruck, 30f);
	}

	/// <summary>The nearest enemy still fighting (layer 10) within reach, if any.</summary>
	static Enemy Nearest()
	{
		Enemy best = null;
		foreach (Object o in Object.FindObjectsOfType(typeof(Enemy)))
		{
			Enemy e = (Enemy)o;
			Vector3 d = e.transform.position - PlayerController.instance.transform.position;
			// Layer 10 marks enemies still fighting; 14 is the reach.
			if (e.gameObject.layer == 10 && d.magnitude < 14f && (best == null || d.magnitude < (best.transform.position - PlayerController.instance.transform.position).magnitude))
				best = e;
		}
		return best;
	}

	static bool BankBag()
	{
		// True while any MoneyBag exists in the scene.
		return Object.FindObjectOfType(typeof(MoneyBag)) != null;
	}

	[Fact]
	public void TheIntroDrivesTheTruckInTypesTheDriversWordsAndTheHintsStartTheRound()
	{
		Tutorial3 t3 = FirstPlay();
		// The first Play starts the tutorial as a Robbery round and records its progression start
		// as 1.
		Assert.Equal(GameMode.Robbery, Game.gameMode);
		Assert.True(Game.wastutorial);
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("uniqueProgressionStartTutorial"));
		// While kinoramka1's depth scale is 3, the truck animation plays at -carspeed, and the
		// pause, the avatar, the right stick and the player's render are all off.
		Play.Until(() => t3.kinoramka1.transform.localScale.z == 3f);
		Assert.Equal(3f, t3.kinoramka2.transform.localScale.z);
		Assert.Equal(-t3.carspeed, t3.carAnimation["TruckEnter"].speed);
		Assert.False(LevelScene.rightStick.gameObject.activeSelf);
		Assert.False(HUDController.instance.pause.enabled);
		Assert.False(HUDController.instance.avatar.enabled);
		Assert.False(PlayerController.instance.render.gameObject.activeSelf);
		Assert.False(Game.allowPause);

		Play.Until(() => t3.carTextRed.gameObject.activeSelf);
		// Each message ends with a space once it is fully typed out.
		Assert.Equal(t3.message1 + " ", t3.carText.Text);
		Assert.Equal("点击屏幕继续...", t3.carTextRed.Text);
		Assert.True(t3.textfield.enabled);
		Assert.True(PlayerController.instance.render.gameObject.activeSelf);
		TapScreen();
		Play.Until(() => t3.carTextRed.gameObject.activeSelf);
		Assert.Equal(t3.message2 + " ", t3.carText.Text);
		TapScreen();

		Play.Until(() => Tutorial.instance.enabled);
		Assert.True(Tutorial.instance.showTutor);
		// After the second tap kinoramka1 shrinks to 0, the text and field hide, and the right
		// stick and pause come back.
		Assert.Equal(0f, t3.kinoramka1.transform.localScale.z);
		Assert.False(t3.carText.gameObject.activeSelf);
		Assert.False(t3.textfield.enabled);
		Assert.True(LevelScene.rightStick.gameObject.activeSelf);
		Assert.True(HUDController.instance.pause.enabled);
		Assert.True(Game.allowPause);
		// No bag exists until both sticks are used; then one appears within 3 s and Tutorial
		// removes itself.
		Assert.False(BankBag());
		MoveAndShoot();
		Play.Until(BankBag, 3f);
		Play.Until(() => !Tutorial.instance, 3f);
		Assert.Equal("", Play.Exceptions());
	}

	[Fact]
	public void BagsInTheTruckWakeTheCopsBringTheDriversLastWordsAndFinishTheTutorial()
	{
		Tutorial3 t3 = FirstPlay();
		SkipIntro(t3);
		MoveAndShoot();
		// enemies[0] stays inactive until the first bag reaches the truck, which activates both
		// enemies and shows 1/3.
		Assert.False(t3.enemies[0].gameObject.activeSelf);
		CarryBag();
		Assert.True(t3.enemies[0].gameObject.activeSelf && t3.enemies[1].gameObject.activeSelf);
		Assert.Equal("1/3", HUDController.instance.bagScoreText.text);
		Assert.False(t3.carText.gameObject.activeSelf);
		// The second bag brings message3; the third hides it, sets tutrialisdone and records the
		// tutorial as complete.
		CarryBag();
		Assert.Equal(t3.message3, t3.carText.Text);
		Assert.True(t3.carText.gameObject.activeSelf && t3.textfield.enabled);
		Assert.False(AchievmentsChecker.tutrialisdone);
		CarryBag();
		Assert.False(t3.carText.gameObject.activeSelf);
		Assert.True(AchievmentsChecker.tutrialisdone);
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("uniqueProgressionCompleteTutorial"));
		Assert.Equal("3/3", HUDController.instance.bagScoreText.text);

		// The test fights until the results scene, then waits 95 frames: the checker there reports
		// skillful at 100 and consumes the flag.
		Fight(() => Application.loadedLevelName == "Statistics", 130f);
		Play.Frames(95);
		Assert.Equal(100.0, Engine.Achievements[AchievementController.skillful]);
		Assert.False(AchievmentsChecker.tutrialisdone);
		Assert.Equal("", Play.Exceptions());
	}

	static int Learners()
	{
		// Counts the living enemies of type 1, the ones the lessons spawn.
		return EnemiesManager.instance.HowMuchOfType(1);
	}

	[Fact]
	public void TheCheckPointStartsTutorial2sLessonsFightGuardTheTruckAndThrowAGrenade()
	{
		Tutorial3 t3 = FirstPlay();
		SkipIntro(t3);
		MoveAndShoot();
		CarryBag();
		// Waits until every tutorial3 enemy is gone or off layer 10, before walking to the
		// checkpoint.
		Fight(() => Array.TrueForAll(t3.enemies, e => !e || e.gameObject.layer != 10), 40f);
		WalkTo(LevelScene.checkPointPlace);
		Tutorial2 t2 = LevelScene.tutorial2;

		Play.Until(() => t2.Step0Text.activeSelf);
		// The checkpoint clears LevelScene.checkPoint, stops the player and spawns two learners,
		// whose EnemyForTutorial stays disabled until the tap.
		Assert.False(LevelScene.checkPoint);
		Assert.False(PlayerController.instance.enabled);
		Assert.Equal(2, Learners());
		Assert.False(((EnemyForTutorial)Object.FindObjectOfType(typeof(EnemyForTutorial))).enabled);
		TapScreen();
		Fight(() => Learners() == 0);

		Play.Until(() => t2.Step1Text.activeSelf);
		// The lesson starts with no bag in the truck; the player chases the thief until no learner
		// is left.
		Assert.Equal(0, Base.bagsInTruck);
		TapScreen();
		Drive(() =>
		{
			Object thief = Object.FindObjectOfType(typeof(EnemyForTutorial));
			return thief ? ((EnemyForTutorial)thief).transform.position : (Vector3?)null;
		}, () => Learners() == 0);
		Play.Until(() => t2.Step2Text.activeSelf);
		TapScreen();
		CarryBag();

		Play.Until(() => t2.Step3Text.activeSelf);
		// Reaching the bonus shows Step3_1Text and gives infinite ammo, which the end of the
		// lesson takes away again.
		Drive(() => t2.BonusPlace.transform.position, () => t2.Step3_1Text.activeSelf);
		Assert.True(t2.playerWeapon.isInfinityAmmo);
		TapScreen();
		WalkTo(Vector3.zero);
		// The extra weapon, used from the origin, must clear the learners within 2 s.
		Play.Tap(HUDController.instance.extraWeapon);
		Play.Until(() => Learners() == 0, 2f);
		Play.Until(() => t2.EndText.activeSelf, 5f);
		Play.Until(() => !LevelScene.tutorial2, 8f);
		Assert.False(t2.playerWeapon.isInfinityAmmo);
		Assert.Equal("", Play.Exceptions());
	}

	static void EscapeTo(string scene)
	{
		Engine.PressKey(KeyCode.Escape);
		Play.Until(() => Application.loadedLevelName == scene);
		Play.Frames(1);
	}

	[Fact]
	public void TheTutorialEndsCompleteWithNoLifeSpentNoCardAndPlayThenOpensTheLevelMap()
	{
		Tutorial3 t3 = FirstPlay();
		SkipIntro(t3);
		MoveAndShoot();
		// Without carrying a bag, the round still ends in Statistics within 140 s, as a completed
		// mission.
		Play.Until(() => Application.loadedLevelName == "Statistics", 140f);
		Play.Frames(1);
		Assert.Contains("MUtils.setLevelState(1, levelTutorial_Robbery)", Engine.Log);
		Assert.True(Game.isMissionComplited);
		// The tutorial gains no card and spends no life: lives stay at 5.
		Assert.False(Game.gainedCard);
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("playerHasCards"));
		Assert.Equal(5, EncryptedPlayerPrefs.GetInt("PlayerLives"));
		StatisticScreen results = (StatisticScreen)Object.FindObjectOfType(typeof(StatisticScreen));
		Assert.Equal("任务完成!", results.lvcompleted.Text);
		Assert.False(results.card.enabled);

		// Escape goes from the results screen to the map, then from the map to the main menu; Play
		// there now opens the map instead of the tutorial, with lives still at 5.
		EscapeTo("Selectlevel");
		EscapeTo("MainMenu");
		((MainMenu)Object.FindObjectOfType(typeof(MainMenu))).BeginGame();
		Play.Until(() => Application.loadedLevelName == "Selectlevel");
		Assert.Equal(5, EncryptedPlayerPrefs.GetInt("PlayerLives"));
		Assert.Equal("", Play.Exceptions());
	}
}
