// The tutorial's own objects in the Tutorial level scene, which is not written: the truck cut-scene (Tutorial3), the
// enemies the bags wake, the scripted lessons (Tutorial2 with its EnemyForTutorial prefab) and the checkpoint that starts them.
using System.Collections.Generic;
using UnityEngine;

public static partial class LevelScene
{
	// Tutorial objects of the last Tutorial scene built.
	public static Tutorial3 tutorial3;
	public static Tutorial2 tutorial2;
	public static GameObject enemyForTutorial, checkPoint;

	/// <summary>Where the checkpoint that starts Tutorial2's lessons stands: beside the base, off the bank-to-base path.</summary>
	public static readonly Vector3 checkPointPlace = new Vector3(-8f, 0f, -10f);

	static partial void BuildTutorial(List<Component> made)
	{
		// The tutorial's enemies are its own: no waves.
		FindIn<EnemyEmmiter>(made).ewaves = new EnemyWave[0];
		// The move and attack hints wait, switched off, until Tutorial3's intro calls ShowTutor.
		Tutorial hints = FindIn<Tutorial>(made);
		hints.enabled = false;
		hints.mpos = new Vector2(80f, 300f);
		hints.attpos = new Vector2(620f, 300f);

		// Tutorial3: the truck drives in, the driver's messages over it, film bars, then the hints.
		GameObject go = new GameObject("Tutorial3");
		tutorial3 = go.AddComponent<Tutorial3>();
		made.Add(tutorial3);
		PlayerController pc = player.GetComponent<PlayerController>();
		tutorial3.player = pc;
		tutorial3.weapon = player.GetComponent<PlayerWeaponController>();
		tutorial3.playerWeapon = player.GetComponent<ExtraWeaponsController>();
		tutorial3.moveTutor = hints;
		tutorial3.truck = truck.transform;
		tutorial3.carAnimation = truck.AddComponent<Animation>();
		tutorial3.carAnimation.AddClip(new AnimationClip { name = "TruckEnter" }, "TruckEnter");
		tutorial3.carRenderer = truck.AddComponent<MeshRenderer>();
		tutorial3.carRenderer.sharedMaterial = new Material { name = "Truck" };
		tutorial3.doorwayRend = Part<MeshRenderer>("Doorway", bank.transform, false, new Vector3(0f, 0f, -1f));
		tutorial3.doorwayRend.sharedMaterial = new Material { name = "Doorway" };
		tutorial3.carspeed = 0.1f;
		tutorial3.kinospeed = 1f;
		tutorial3.pauseBeforeCar = 0.5f;
		tutorial3.pauseAfterCar = 0.5f;
		tutorial3.impulseSpeed = 0.5f;
		tutorial3.textSpeed = 0.05f;
		tutorial3.kinoramka1 = FilmBar("FilmBarTop", go.transform);
		tutorial3.kinoramka2 = FilmBar("FilmBarBottom", go.transform);
		tutorial3.joysticks = new[] { leftStick.gameObject, rightStick.gameObject };

		// The driver's text goes over the truck as the level's Main Camera sees it, drawn by an orthographic camera.
		tutorial3.cam = FindIn<CameraControll>(made).GetComponent<Camera>();
		tutorial3.carCamera = Part<Camera>("CarTextCamera", go.transform, false);
		tutorial3.carCamera.orthographic = true;
		tutorial3.carText = Part<SysFontText>("CarText", tutorial3.carCamera.transform, false);
		tutorial3.carTextRed = Part<SysFontText>("CarTextRed", tutorial3.carCamera.transform, false);
		GameObject field = Child("TextField", go.transform, false);
		field.transform.localScale = Vector3.zero;
		tutorial3.textfield = field.AddComponent<GUITexture>();
		tutorial3.textfield.pixelInset = new Rect(-100f, 0f, 200f, 60f);
		tutorial3.textfield.enabled = false;
		tutorial3.textrect = new Rect(0f, 0f, 200f, 60f);
		tutorial3.textOffset = new Vector2(10f, 10f);

		// The cops, asleep until the first bag reaches the truck: shooters (type 2), apart from Tutorial2's type 1 counts.
		List<Transform> guards = new List<Transform>();
		foreach (Vector3 p in new[] { new Vector3(-12f, 0f, 16f), new Vector3(12f, 0f, 16f) })
		{
			GameObject e = Object.Instantiate(enemyTwo);
			e.name = "Cop";
			e.transform.position = p;
			guards.Add(e.transform);
		}
		tutorial3.enemies = guards.ToArray();

		// Tutorial2: the lessons (fight, guard the truck's bags, grenades), started by the checkpoint.
		enemyForTutorial = MakeEnemy<EnemyForTutorial>("EnemyForTutorial", 1);
		EnemyForTutorial learner = enemyForTutorial.GetComponent<EnemyForTutorial>();
		learner.hand = Child("Hand", enemyForTutorial.transform, true, new Vector3(0.4f, 1f, 0.3f)).transform;
		learner.moveSpeed = 2f; // slow enough to turn onto a bag and take it
		learner.lookForward = 1.5f;
		GameObject lessons = new GameObject("Tutorial2");
		tutorial2 = lessons.AddComponent<Tutorial2>();
		made.Add(tutorial2);
		tutorial2.player = pc;
		tutorial2.weapon = tutorial3.weapon;
		tutorial2.playerWeapon = tutorial3.playerWeapon;
		tutorial2.Enemy = enemyForTutorial;
		tutorial2.interval1 = 0.5f;
		tutorial2.places0 = Places("Place0", lessons.transform, new Vector3(-4f, 0f, -3f), new Vector3(4f, 0f, -3f));
		tutorial2.places1 = Places("Place1", lessons.transform, new Vector3(-6f, 0f, -8f));
		tutorial2.places2 = Places("Place2", lessons.transform, new Vector3(-3f, 0f, 0f), new Vector3(3f, 0f, 0f));
		tutorial2.Bonus = bonuses[BonusType.grenade];
		tutorial2.BonusPlace = Place("BonusPlace", new Vector3(0f, 0f, -3f));
		tutorial2.Step0Text = Hidden("Step0Text", lessons.transform);
		tutorial2.Step1Text = Hidden("Step1Text", lessons.transform);
		tutorial2.Step2Text = Hidden("Step2Text", lessons.transform);
		tutorial2.Step3Text = Hidden("Step3Text", lessons.transform);
		tutorial2.Step3_1Text = Hidden("Step3_1Text", lessons.transform);
		tutorial2.EndText = Hidden("EndText", lessons.transform);
		tutorial2.StartGameText = Hidden("StartGameText", lessons.transform);

		checkPoint = Place("CheckPoint", checkPointPlace);
		CheckPoint cp = checkPoint.AddComponent<CheckPoint>(); // not filled: connectTo stays empty, so it stands still
		cp.eventName = "StartTutorial";
		cp.layerChecker = 12;
		cp.enableInMode = GameMode.Robbery;
		Sphere(checkPoint, 1.5f, new Vector3(0f, 1f, 0f), true);
	}

	static T FindIn<T>(List<Component> made) where T : Component
	{
		foreach (Component c in made)
			if (c is T)
				return (T)c;
		return null;
	}

	static GameObject FilmBar(string name, Transform parent)
	{
		GameObject bar = Child(name, parent, false);
		bar.transform.localScale = new Vector3(100f, 1f, 0f);
		bar.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = name, color = Color.black };
		return bar;
	}

	static GameObject[] Places(string name, Transform parent, params Vector3[] points)
	{
		GameObject[] places = new GameObject[points.Length];
		for (int i = 0; i < points.Length; i++)
		{
			places[i] = Child(name, parent, false);
			places[i].transform.position = points[i];
		}
		return places;
	}
}
