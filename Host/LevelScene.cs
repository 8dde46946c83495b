// The objects of a level scene (Location1..5 and Tutorial), which is not written: the round's scripts with their scene
// data as plain numbers, the player, the weapon, enemy, bonus, crate and bag prefabs, the sound objects and the Resources.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class LevelScene
{
	/// <summary>The sound objects (AudioSource) the level's scripts find by name through MusicPlay.</summary>
	public static readonly string[] sounds =
	{
		"bkgMusic", "Victory", "Fail", "PlayerHurt", "PlayerDead", "CashRegister", "BoomAttach", "GetItem", "EnemyHurt",
		"EnemyDead", "GiantEnemyHurt", "GiantEnemyDead", "GiantEnemyAtk", "DogAngry", "DogAtk", "DogDead", "EnemyKnife",
		"TinyShot2", "BigGun", "GunShot5", "GunShotA", "Rocket1", "Rocket1Boom2", "FireGun1", "Magnon", "OneBigShoot",
		"ManyShots", "Boom1", "Boom2", "Explosion", "BlastingFuse", "C4TimeCounter", "C4Boom", "BoxCrash", "bulletDrop",
		"PauseMenu"
	};

	/// <summary>The primary weapons, in the order of WeaponController.weaponPrefabs; the first is the default.</summary>
	public static readonly string[] primaries = { "Revolver", "TommyGun", "BigGun", "Shotgun", "Flamethrower", "RocketLauncher", "HolyGun" };

	/// <summary>The extra weapons, after the primaries in WeaponController.weaponPrefabs.</summary>
	public static readonly string[] extras = { "Grenades", "Mines", "Dynamite", "Sentrygun" };

	// Prefabs of the last level built.
	public static Dictionary<string, GameObject> weapons;
	/// <summary>
	/// Filled by BonusPrefab, one prefab per BonusType; a type made twice keeps only its last
	/// prefab.
	/// </summary>
	public static Dictionary<BonusType, GameObject> bonuses;
	/// <summary>
	/// Set by MakePrefabs: explosion comes first there, because the rocket, the extra weapons and
	/// the C4 all point at it.
	/// </summary>
	public static GameObject bullet, rocket, holyBullet, explosion, enemyShadow, justObject;
	public static GameObject bonusBox, brokenBox, moneyBag, shield, popUp, playerHoly;

	// Scene objects of the last level built (the player is replaced when a Holy suit swaps in Player/Player_Holy).
	public static GameObject player, bank, truck, c4point;
	/// <summary>
	/// Made by Stick in Build; the Tutorial level hands both to Tutorial3 as its joysticks, so they
	/// must exist before BuildTutorial runs.
	/// </summary>
	public static Joystick leftStick, rightStick;
	/// <summary>
	/// Set by MakeBase; MakeArrow reads basePlace.transform, so MakeBase has to run before
	/// MakeArrow.
	/// </summary>
	public static Base basePlace;

	/// <summary>The pause menu's textures and position (PauseMenu.pos): its buttons' rects come from these.</summary>
	public static readonly Vector2 pauseMenuPos = new Vector2(0f, 600f);
	/// <summary>
	/// Each pause button texture is made at this size in pixels, 160 x 80, for all three buttons
	/// and every language slot.
	/// </summary>
	public const int pauseButtonWidth = 160, pauseButtonHeight = 80;

	/// <summary>Makes the level's objects; each script made is added to made, for its blank placeholders.</summary>
	public static void Build(string name, List<Component> made)
	{
		// Every later step reads these prefabs (weapons, bonuses, enemies, crates), so this runs
		// first. It always rebuilds them, so a second Build replaces the prefabs of the first.
		MakePrefabs();
		Engine.RegisterPrefab("Player/Player_Holy", playerHoly);
		Engine.RegisterPrefab("PopUp", popUp);

		// One GameObject with an AudioSource per name in sounds; they are not added to made.
		foreach (string s in sounds)
			new GameObject(s).AddComponent<AudioSource>();
		// The atlases exist before any SpriteComponent names "HUDAtlas" or "RadarAtlas" as its
		// atlasName.
		Atlas("HUDAtlas");
		Atlas("RadarAtlas");

		// HUDController first: its Awake clears the event listeners the other Awakes add.
		made.Add(MakeHUD());
		// On the 480-wide layout the left stick's zone covers x 0..200 and the right one's covers
		// 280..480, leaving an 80-pixel strip between them that neither stick claims.
		leftStick = Stick("LeftStick", new Vector2(70f, 70f), new Rect(0f, 0f, 200f, 160f), false, made);
		rightStick = Stick("RightStick", new Vector2(410f, 70f), new Rect(280f, 0f, 200f, 160f), true, made);

		// MakePrefabs has already filled weapons, so Arm only assigns the default weapon and the
		// full prefab list.
		Arm(Add<WeaponController>(new GameObject("WeaponController"), made));

		// The player before Game: a Holy suit makes Game.Awake put a copy of Player/Player_Holy in its place.
		player = MakePlayer(false);
		// MakeGame reads enemyOne and bonusBox for its preallocation list, which MakePrefabs made
		// above.
		made.Add(MakeGame());

		// Timer, EnemiesManager and EnemyEmmiter are added to made in this order.
		Add<Timer>(new GameObject("Timer"), made);
		Add<EnemiesManager>(new GameObject("EnemiesManager"), made);
		EnemyEmmiter emmiter = Add<EnemyEmmiter>(new GameObject("EnemyEmmiter"), made);
		// Every level starts with the four standard waves; BuildTutorial, which runs later,
		// replaces them with an empty array.
		emmiter.ewaves = Waves();
		// A 30 x 30 field, i.e. x and z from -15 to 15; BuildMore's border boxes sit at 16 from
		// the centre, just outside it.
		emmiter.fieldSize = new Vector2(30f, 30f);
		emmiter.abroadRange = 3f;
		emmiter.pause = 5f;
		emmiter.pauseInterval = 30f;

		// The base is made before the bank and the arrow; MakeArrow needs basePlace.
		basePlace = MakeBase(made);
		// The bank stands at z = 10 and the base at z = -10, so a bag travels 20 units from one to
		// the other.
		bank = Place("Bank", new Vector3(0f, 0f, 10f));
		Bank b = Add<Bank>(bank, made);
		b.bagPrefab = moneyBag;
		// One bag from the bank at a time.
		b.maxAtTime = 1;

		BonusManager bm = Add<BonusManager>(new GameObject("BonusManager"), made);
		bm.bonusBox = bonusBox;
		bm.bonusC4 = bonuses[BonusType.c4];
		// The C4 bonus goes in bonusC4 alone, and NormalBonuses leaves it out of this array.
		bm.bonuses = NormalBonuses();
		bm.endlessBonuses = new GameObject[0];
		// The base stands 5 from the field's edge: the crate ring around it stays inside the border, where bullets reach.
		bm.emmitRadius = 4f;
		// With the base at z = -10, a crate 2.5 from it plus 4 of spread ends at most 6.5 away, at
		// z = -16.5 at the far edge.
		bm.distanceFromCenter = 2.5f;
		bm.checkRadius = 1f;
		bm.startAfterSeconds = 5;
		// The two numbers 8 and 14 are the ends of the crate interval, in seconds.
		bm.emmitingIntervalRnd = new Vector2(8f, 14f);

		// The truck and C4 come before MakeArrow, which points Attack mode at c4point.
		MakeTruckAndC4(made);
		MakeRadar(made);
		MakeArrow(made);
		MovePoints mp = Add<MovePoints>(new GameObject("MovePoints"), made);
		// A 1-unit grid that starts at (-20, -20), which reaches 5 beyond the field's -15 edge.
		mp.gridSize = 1f;
		mp.gridStart = new Vector2(-20f, -20f);
		foreach (Vector3 p in new[] { new Vector3(-8f, 0f, 8f), new Vector3(8f, 0f, 8f), new Vector3(-8f, 0f, -8f), new Vector3(8f, 0f, -8f), new Vector3(0f, 0f, 12f), new Vector3(0f, 0f, -12f) })
			Place("MovePoint", p).tag = "MovePoint";

		GameObject guiCamera = new GameObject("GUI Camera");
		Camera gcam = guiCamera.AddComponent<Camera>();
		// The GUI camera is orthographic; the same camera drives PixelPerfectResizer and the pause
		// menu.
		gcam.orthographic = true;
		Add<PixelPerfectResizer>(guiCamera, made).cam = gcam;
		made.Add(MakePauseMenu(gcam));

		Tutorial tutorial = Add<Tutorial>(new GameObject("Tutorial"), made);
		// Hints start hidden; in the Tutorial level BuildTutorial later finds this same component
		// in made, switches it off and sets its positions.
		tutorial.showTutor = false;
		tutorial.showTitleTime = 2;
		Add<RewardsController>(new GameObject("RewardsController"), made);
		Add<AchievementsController>(new GameObject("AchievementsController"), made);
		MakeMessages(made);
		GameObject intro = new GameObject("Introduction");
		Introduction introduction = Add<Introduction>(intro, made);
		// The wave label is a child of the Introduction object and starts disabled.
		introduction.waveText = Child("WaveText", intro.transform, false).AddComponent<GUIText>();
		introduction.waveText.enabled = false;

		// The level's Main Camera, which CameraControll moves after the player, looks down on the field.
		GameObject eye = Place("Main Camera", new Vector3(0f, 12f, -8f));
		eye.tag = "MainCamera";
		// From (0, 12, -8) the direction (0, -12, 8) leads back to (0, 0, 0), so the camera starts
		// aimed at the field's centre; distance 8 and height 12 below repeat this offset.
		eye.transform.rotation = Quaternion.LookRotation(new Vector3(0f, -12f, 8f));
		eye.AddComponent<Camera>();
		eye.AddComponent<AudioSource>();
		// The camera is added to made, so BuildTutorial can find it through FindIn<CameraControll>
		// and take its Camera.
		CameraControll cc = Add<CameraControll>(eye, made);
		cc.distance = 8f;
		cc.height = 12f;
		cc.speed = 2f;
		cc.region = new Vector2(15f, 15f);

		// A bare object at (0, 0, -12), two behind the base; BuildTutorial adds its Animation and
		// MeshRenderer, so it must exist before that call.
		truck = Place("Truck", new Vector3(0f, 0f, -12f));

		// Only the level named exactly "Tutorial" gets the tutorial objects; BuildMore runs for
		// every level and last, after the tutorial's objects.
		if (name == "Tutorial")
			BuildTutorial(made);
		BuildMore(name, made);
	}

	/// <summary>Where the tutorial helper adds the tutorial's own objects (Tutorial3, ...).</summary>
	static partial void BuildTutorial(List<Component> made);

	/// <summary>Where another helper adds more objects to every level.</summary>
	static partial void BuildMore(string name, List<Component> made);

	// ---- helpers ----

	static T Add<T>(GameObject go, List<Component> made) where T : Component
	{
		// Every component made through Add lands in made, in the order Build calls it.
		T c = go.AddComponent<T>();
		made.Add(c);
		return c;
	}

	/// <summary>
	/// A root object at a world position, with no parent.
	/// </summary>
	static GameObject Place(string name, Vector3 position)
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		return go;
	}

	/// <summary>A child object; a prefab's children are prefab objects too.</summary>
	public static GameObject Child(string name, Transform parent, bool prefab, Vector3 localPosition = default(Vector3))
	{
		// The position is set after parenting, so it is relative to parent, and the rotation is
		// reset to match the parent's.
		GameObject go = prefab ? Engine.NewPrefab(name) : new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		go.transform.localRotation = Quaternion.identity;
		return go;
	}

	/// <summary>
	/// Child plus one component of type T on it; the component is returned, not the object.
	/// </summary>
	static T Part<T>(string name, Transform parent, bool prefab, Vector3 localPosition = default(Vector3)) where T : Component
	{
		return Child(name, parent, prefab, localPosition).AddComponent<T>();
	}

	static MeshRenderer Model(Transform parent, bool prefab)
	{
		MeshRenderer r = Part<MeshRenderer>("Model", parent, prefab);
		// The material takes the parent's name and a blank 64 x 64 texture; each call makes a new
		// material.
		r.sharedMaterial = new Material { name = parent.name, mainTexture = new Texture2D(64, 64) };
		return r;
	}

	/// <summary>
	/// Adds to go itself, so a second call on the same object adds a second collider.
	/// </summary>
	static SphereCollider Sphere(GameObject go, float radius, Vector3 center, bool trigger)
	{
		SphereCollider c = go.AddComponent<SphereCollider>();
		c.radius = radius;
		c.center = center;
		c.isTrigger = trigger;
		return c;
	}

	/// <summary>
	/// Each clip is empty and registered under its own name, so a script can play it by that name.
	/// </summary>
	static void Clips(Animation anim, params string[] names)
	{
		foreach (string n in names)
			anim.AddClip(new AnimationClip { name = n }, n);
	}

	/// <summary>
	/// A blank 64 x 64 texture carrying the name the icon is known by.
	/// </summary>
	static Texture Icon(string name)
	{
		return new Texture2D(64, 64) { name = name };
	}

	static void Atlas(string name)
	{
		SpriteManager atlas = new GameObject(name).AddComponent<SpriteManager>();
		// Each atlas gets its own material and a blank 512 x 512 texture.
		atlas.material = new Material { name = name, mainTexture = new Texture2D(512, 512) };
	}

	static SpriteComponent SpriteOn(GameObject go, string atlasName, int uvX, int uvY, bool init)
	{
		// Every sprite is 64 x 32; only uvX, uvY and init differ between callers.
		SpriteComponent s = go.AddComponent<SpriteComponent>();
		s.atlasName = atlasName;
		s.width = 64;
		s.height = 32;
		s.uvX = uvX;
		s.uvY = uvY;
		s.init = init;
		return s;
	}

	// ---- prefabs ----

	static void MakePrefabs()
	{
		explosion = Engine.NewPrefab("Explosion");
		explosion.AddComponent<Explosion>();
		// Bullets move at 25 and rockets at 15.
		bullet = BulletPrefab<SimpleBullet>("Bullet", 25f);
		rocket = BulletPrefab<Rocket>("Rocket", 15f);
		// The rocket's explosion is the explosion prefab made just above, hence that order.
		Rocket r = rocket.GetComponent<Rocket>();
		r.damageRadius = 3f;
		r.explosionPrefab = explosion;
		holyBullet = BulletPrefab<HolyBullet>("HolyBullet", 25f);
		// The Holy bullet carries an extra 40 in zombieSpecialDamage on top of the Holy gun's 25
		// damage.
		holyBullet.GetComponent<HolyBullet>().zombieSpecialDamage = 40;

		enemyShadow = Engine.NewPrefab("EnemyShadow");
		enemyShadow.AddComponent<SlideShadow>();
		enemyShadow.AddComponent<MeshRenderer>();
		// A bare prefab named "_" with no components, given to Game as justObjectPrefab.
		justObject = Engine.NewPrefab("_");
		shield = Engine.NewPrefab("Shield");
		shield.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "Shield" };
		shield.transform.position = new Vector3(0f, 1f, 0f);

		// A new dictionary on each MakePrefabs, so earlier weapon prefabs are no longer reachable
		// through it.
		weapons = new Dictionary<string, GameObject>();
		// The arguments are damage, ammo, shots per second, bullet and cost. The Revolver's ammo
		// of -1 gives ammoPack 0, maximumAmmo 100 and, at cost 0, ammoPackPrice 0.
		Primary<TommyGun>("Revolver", 10, -1, 3, bullet, 0);
		Primary<TommyGun>("TommyGun", 15, 200, 8, bullet, 3000);
		Primary<MiniGun>("BigGun", 12, 400, 15, bullet, 8000);
		// The shotgun is also told to use 5 drops.
		Primary<ShotGun>("Shotgun", 20, 60, 2, bullet, 5000).numberofdrops = 5;
		Flamethrower flame = Primary<Flamethrower>("Flamethrower", 5, 300, 10, bullet, 10000);
		// The tank is a prefab child of the flamethrower object.
		flame.tank = Child("Tank", flame.transform, true);
		// The flame leaves the gun's fire side (its -z) and reaches 5 units.
		flame.flame = Part<ParticleEmitter>("Flame", flame.transform, true, new Vector3(0f, 0f, -0.6f));
		flame.flame.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
		// The emitter is built switched off.
		flame.flame.emit = false;
		flame.flame.reach = 5f;
		// The launcher throws out no shells: it has no shells emitter.
		Primary<RocketLauncher>("RocketLauncher", 60, 30, 1, rocket, 15000).shells = null;
		Primary<TommyGun>("HolyGun", 25, 200, 6, holyBullet, 20000);
		// The extras come after the primaries and after explosion and bullet, which the grenade,
		// mine, dynamite and sentry use.
		MakeExtras();

		bonuses = new Dictionary<BonusType, GameObject>();
		// The second number is the bonus's duration: 30 for health, 5 for invincible and speed, 0
		// for the rest.
		BonusPrefab(BonusType.health, 30);
		BonusPrefab(BonusType.invicible, 5);
		BonusPrefab(BonusType.speed, 5);
		BonusPrefab(BonusType.ammo, 0);
		BonusPrefab(BonusType.money, 0);
		BonusPrefab(BonusType.c4, 0);
		BonusPrefab(BonusType.senturygun, 0);
		BonusPrefab(BonusType.dynamite, 0);
		BonusPrefab(BonusType.grenade, 0);
		BonusPrefab(BonusType.mine, 0);
		// The crates need every bonus prefab, the C4 one and the normal ones, so they come after
		// the bonus loop.
		MakeCrates();
		moneyBag = MakeMoneyBag(true, null);
		// Enemies need bonuses[BonusType.money] as loot; the Holy player needs the weapons, the
		// shield and the C4 bonus, so it comes last.
		MakeEnemies();
		MakePopUp();
		playerHoly = MakePlayer(true);
	}

	static GameObject BulletPrefab<T>(string name, float speed) where T : Bullet
	{
		GameObject go = Engine.NewPrefab(name);
		// Every bullet kind gets only its speed here; a caller sets anything else.
		go.AddComponent<T>().moveSpeed = speed;
		return go;
	}

	/// <summary>A primary weapon prefab: the weapon script first, its fire point in front of the gun (the gun's -z).</summary>
	static T Primary<T>(string id, int damage, int ammo, int rate, GameObject bulletPrefab, int cost) where T : Weapon
	{
		GameObject go = Engine.NewPrefab(id);
		T w = go.AddComponent<T>();
		w.weaponName = id;
		w.weaponIcon = Icon(id);
		w.primary = true;
		w.damage = damage;
		w.ammo = ammo;
		// TommyGun's 200 rounds give ammoPack 100, maximumAmmo 400 and, from its cost of 3000,
		// ammoPackPrice 300.
		w.ammoPack = ammo < 0 ? 0 : ammo / 2;
		w.ammoPackPrice = cost / 10;
		w.cost = cost;
		w.bullet = bulletPrefab;
		w.shootsPerSeconds = rate;
		w.maximumAmmo = ammo < 0 ? 100 : ammo * 2;
		w.activeParts = new GameObject[0];
		// Both points lie on the gun's -z side, the splash 0.1 farther out than the fire point.
		w.firePoint = Child("FirePoint", go.transform, true, new Vector3(0f, 0f, -0.6f));
		w.splashPoint = Child("SplashPoint", go.transform, true, new Vector3(0f, 0f, -0.7f));
		w.shells = Part<ParticleEmitter>("Shells", go.transform, true);
		// Registered under its id, the same string as its weaponName.
		weapons[id] = go;
		return w;
	}

	static void MakeExtras()
	{
		// The arguments are damage and amount: a grenade does 60 damage and comes one at a time.
		Grenade grenade = Extra<Grenade>("Grenades", 60, 1);
		grenade.damageRadius = 4f;
		grenade.explosionPrefab = explosion;
		grenade.throwPower = 10f;
		grenade.trail = Child("Trail", grenade.transform, true).transform;
		// A Rigidbody plus the trigger sphere below.
		grenade.gameObject.AddComponent<Rigidbody>();
		// Explodes on its first trigger contact: with no simulated flight, at the thrower's feet.
		Sphere(grenade.gameObject, 0.5f, new Vector3(0f, 0.5f, 0f), true);

		Mine mine = Extra<Mine>("Mines", 80, 2);
		mine.damageRadius = 3f;
		mine.explosionPrefab = explosion;
		// The red light is a prefab child of the mine object.
		mine.redlight = Child("RedLight", mine.transform, true);
		mine.beepTime = 0.5f;
		mine.checkRadius = 1.5f;

		Dynamite dynamite = Extra<Dynamite>("Dynamite", 100, 1);
		dynamite.damageRadius = 5f;
		dynamite.explosionPrefab = explosion;
		// A TextMesh 1 above the stick; detonateTimer is 3.
		dynamite.time = Part<TextMesh>("Time", dynamite.transform, true, new Vector3(0f, 1f, 0f));
		dynamite.detonateTimer = 3;

		Senturygun sentry = Extra<Senturygun>("Sentrygun", 15, 2);
		sentry.bullet = bullet;
		sentry.head = Child("Head", sentry.transform, true).transform;
		// The fire point is a child of the head, not of the base, so it turns with the head.
		sentry.firePoint = Child("FirePoint", sentry.head, true, new Vector3(0f, 1f, 0.5f)).transform;
		sentry.statusBar = Part<HealthBar>("StatusBar", sentry.transform, true, new Vector3(0f, 2f, 0f));
		// The bar is a Model under the status bar, so its object is named "Model".
		sentry.statusBar.bar = Model(sentry.statusBar.transform, true).transform;
		sentry.shells = Part<ParticleEmitter>("Shells", sentry.transform, true);
		sentry.rotateSpeed = 10f;
		sentry.lookradius = 8f;
		sentry.totalBullets = 20;
		sentry.firerate = 4;
	}

	/// <summary>
	/// Every extra shares the same prices and limits: buypack 1, packPrice 500, cost 1000, firerate
	/// 1, maximumAmmo 5.
	/// </summary>
	static T Extra<T>(string id, int damage, int amount) where T : ExtraWeapon
	{
		GameObject go = Engine.NewPrefab(id);
		T w = go.AddComponent<T>();
		w.weaponName = id;
		w.weaponIcon = Icon(id);
		w.damage = damage;
		w.amount = amount;
		w.buypack = 1;
		w.packPrice = 500;
		w.cost = 1000;
		w.firerate = 1;
		w.maximumAmmo = 5;
		Model(go.transform, true);
		weapons[id] = go;
		return w;
	}

	/// <summary>Gives a scene's WeaponController its weapon prefabs, the revolver first as the default.</summary>
	public static void Arm(WeaponController wc)
	{
		// Lets a scene call Arm before any Build: the prefabs are made once, and if weapons is
		// already filled they are reused as they are.
		if (weapons == null)
			MakePrefabs();
		wc.defaultWeapon = weapons[primaries[0]];
		// A new array each call, holding the same prefab objects.
		wc.weaponPrefabs = WeaponPrefabs();
	}

	/// <summary>WeaponController.weaponPrefabs: the primaries, then the extras.</summary>
	public static GameObject[] WeaponPrefabs()
	{
		// Seven primaries, then four extras: the Revolver at index 0 and Grenades at index 7. An
		// id missing from weapons throws KeyNotFoundException.
		List<GameObject> all = new List<GameObject>();
		foreach (string id in primaries)
			all.Add(weapons[id]);
		foreach (string id in extras)
			all.Add(weapons[id]);
		return all.ToArray();
	}

	static void BonusPrefab(BonusType type, int duration)
	{
		// The name is "Bonus " plus the enum name, e.g. "Bonus health".
		GameObject go = Engine.NewPrefab("Bonus " + type);
		// Bonuses sit on layer 16, crates on 15, bags on 13, the player on 12 and enemies on 10.
		go.layer = 16;
		Bonus bonus = go.AddComponent<Bonus>();
		bonus.bonusType = type;
		bonus.duration = duration;
		bonus.rotationSpeed = 90f;
		Sphere(go, 0.7f, Vector3.zero, true);
		Model(go.transform, true);
		// The bonus rests 0.5 above the ground, and its 0.7 trigger sphere is centred there.
		go.transform.position = new Vector3(0f, 0.5f, 0f);
		bonuses[type] = go;
	}

	/// <summary>Every bonus prefab but the C4's.</summary>
	static GameObject[] NormalBonuses()
	{
		// Of the ten bonus types made, all but the C4 are kept; each call makes a new array.
		List<GameObject> normal = new List<GameObject>();
		foreach (KeyValuePair<BonusType, GameObject> kv in bonuses)
			if (kv.Key != BonusType.c4)
				normal.Add(kv.Value);
		return normal.ToArray();
	}

	static void MakeCrates()
	{
		// The broken crate has no collider and an empty bonus list; a whole crate points at it as
		// its brokenBoxPrefab.
		brokenBox = Engine.NewPrefab("BrokenBox");
		BonusBox broken = brokenBox.AddComponent<BonusBox>();
		broken.isBroken = true;
		broken.render = brokenBox.AddComponent<MeshRenderer>();
		broken.shadow = Child("Shadow", brokenBox.transform, true).transform;
		broken.bonuses = new GameObject[0];

		bonusBox = Engine.NewPrefab("BonusBox");
		bonusBox.layer = 15;
		BonusBox box = bonusBox.AddComponent<BonusBox>();
		box.render = bonusBox.AddComponent<MeshRenderer>();
		box.render.sharedMaterial = new Material { name = "Crate" };
		// Unlike the bonuses, the crate's sphere is not a trigger, so it is solid.
		Sphere(bonusBox, 0.6f, Vector3.zero, false);
		box.shadow = Child("Shadow", bonusBox.transform, true).transform;
		box.brokenBoxPrefab = brokenBox;
		box.c4prefab = bonuses[BonusType.c4];
		box.bonuses = NormalBonuses();
		box.health = 100;
		bonusBox.transform.position = new Vector3(0f, 0.5f, 0f);
	}

	/// <summary>A money bag (layer 13, trigger), a prefab or a scene bag under parent.</summary>
	public static GameObject MakeMoneyBag(bool prefab, Transform parent)
	{
		// A scene bag is a plain child of parent; a prefab bag is made as a prefab with no parent.
		GameObject go = prefab ? Engine.NewPrefab("MoneyBag") : Child("MoneyBag", parent, false);
		go.layer = 13;
		MoneyBag bag = go.AddComponent<MoneyBag>();
		bag.bag = go.transform;
		Sphere(go, 0.5f, new Vector3(0f, 0.5f, 0f), true);
		// The model and shadow follow the same prefab flag as the bag itself.
		bag.bagModel = Model(go.transform, prefab).transform;
		bag.bagModel.gameObject.AddComponent<Animation>();
		Clips(bag.bagModel.GetComponent<Animation>(), "Jump");
		bag.shadow = Child("Shadow", go.transform, prefab).transform;
		bag.radarIcon = bag.bagModel.gameObject.AddComponent<RadarObject>();
		// Bags show as radar type 2 and enemies as type 1.
		bag.radarIcon.type = 2;
		bag.radarIcon.mainObject = go.transform;
		return go;
	}

	/// <summary>An enemy prefab of script T (first on it): layer 10, a body sphere, the clips its scripts play, a radar icon
	/// on its mesh (the renderer that tells it when the enemy leaves or enters the view).</summary>
	public static GameObject MakeEnemy<T>(string name, int type) where T : Enemy
	{
		// These are the defaults for every kind; MakeEnemies then changes health, damage, score
		// and speeds for the boss and the dog.
		GameObject go = Engine.NewPrefab(name);
		go.layer = 10;
		T e = go.AddComponent<T>();
		e.type = type;
		e.moveSpeed = 3f;
		e.slowMoveSpeed = 2f;
		e.maxHealth = 60;
		e.damage = 10;
		e.score = 10;
		e.distanceToFollow = 2f;
		// Each enemy's loot is the money bonus, with a lootDropRate of 20.
		e.loot = bonuses[BonusType.money];
		e.lootDropRate = 20;
		e.redMaterial = new Material { name = "Red", color = Color.red };
		Animation anim = go.AddComponent<Animation>();
		Clips(anim, "walk", "attack", "bag", "dieForward", "dieBack", "run", "idle");
		// A solid 0.5 sphere centred 1 above the feet.
		Sphere(go, 0.5f, new Vector3(0f, 1f, 0f), false);
		e.body = Child("Body", go.transform, true).transform;
		e.srenderer = Part<SkinnedMeshRenderer>("Mesh", e.body, true);
		e.srenderer.sharedMaterial = new Material { name = name };
		e.raycastPoint = Child("RaycastPoint", go.transform, true, new Vector3(0f, 1f, 0f)).transform;
		// The radar script sits on the mesh's object, while mainObject points back to the enemy's
		// root.
		e.radarScript = e.srenderer.gameObject.AddComponent<RadarObject>();
		e.radarScript.type = 1;
		e.radarScript.mainObject = go.transform;
		return go;
	}

	static void MakePopUp()
	{
		// Registered under "PopUp" by Build right after MakePrefabs.
		popUp = Engine.NewPrefab("PopUp");
		PopUpController pc = popUp.AddComponent<PopUpController>();
		pc.yesText = Part<SysFontText>("YesText", popUp.transform, true);
		pc.noText = Part<SysFontText>("NoText", popUp.transform, true);
		pc.message = Part<SysFontText>("Message", popUp.transform, true);
		// YES spans x 250..370 and NO spans 430..550, leaving 60 pixels between them.
		PopUpButton("Yes", "YES_BUTTON", new Rect(250f, 200f, 120f, 60f));
		PopUpButton("No", "NO_BUTTON", new Rect(430f, 200f, 120f, 60f));
	}

	static void PopUpButton(string name, string eventName, Rect inset)
	{
		GameObject go = Child(name, popUp.transform, true);
		// Zero scale, so only pixelInset sets the legacy GUITexture's size and position; TextField
		// in the tutorial is set up the same way.
		go.transform.localScale = Vector3.zero;
		go.AddComponent<GUITexture>().pixelInset = inset;
		go.AddComponent<Button>().eventName = eventName;
	}

	// ---- the player ----

	/// <summary>The player (layer 12): its scripts, the extra weapons' thrower, bones, weapon point and aim, all set
	/// (no blank placeholders: PlayerWeaponController.primaryWeapon must stay empty until its Start).</summary>
	public static GameObject MakePlayer(bool prefab)
	{
		// The same builder makes the scene player and the Holy prefab; every child below follows
		// the same prefab flag.
		GameObject go = prefab ? Engine.NewPrefab("Player_Holy") : new GameObject("Player");
		go.layer = 12;
		Sphere(go, 0.5f, new Vector3(0f, 1f, 0f), false);
		go.AddComponent<Rigidbody>();
		Animation anim = go.AddComponent<Animation>();
		Clips(anim, "Idle", "Walk", "Shoot", "WalkWithBag", "Death");

		PlayerController pc = go.AddComponent<PlayerController>();
		PlayerWeaponController pwc = go.AddComponent<PlayerWeaponController>();
		PlayerBonusController pbc = go.AddComponent<PlayerBonusController>();
		ExtraWeaponsController ewc = go.AddComponent<ExtraWeaponsController>();

		Transform t = go.transform;
		// Bip01 stands 1 above the root and the feet 1 below Bip01, so the feet end at the root's
		// height.
		Transform bip = Child("Bip01", t, prefab, new Vector3(0f, 1f, 0f)).transform;
		pc.hand = Child("Hand", bip, prefab, new Vector3(0.4f, 0f, 0.3f)).transform;
		pc.shootBone = Child("ShootBone", bip, prefab).transform;
		pc.bagBone = Child("BagBone", bip, prefab).transform;
		pc.foot1 = Child("Foot1", bip, prefab, new Vector3(-0.2f, -1f, 0f)).transform;
		pc.foot2 = Child("Foot2", bip, prefab, new Vector3(0.2f, -1f, 0f)).transform;
		pc.shoot3 = Child("Shoot3", bip, prefab).transform;
		pc.shadow = Child("Shadow", t, prefab).transform;
		pc.c4model = Child("C4Model", bip, prefab).transform;
		pc.crossfire = Child("Crossfire", t, prefab, new Vector3(0f, 1f, 0f)).transform;
		pc.reticle = Part<MeshRenderer>("Reticle", t, prefab);
		pc.render = Part<SkinnedMeshRenderer>("Body", t, prefab);
		pc.render.sharedMaterial = new Material { name = go.name };
		pc.moveSpeed = 6f;
		pc.slowMoveSpeed = 4f;
		// Three speeds: 6 normally, 4 when slowed, 9 when boosted.
		pc.boostedSpeed = 9f;
		pc.maxHealth = 100;
		pc.bagDropDistace = 2f;

		// The weapon point turns a gun so that its -z (Weapon's fire side) looks where the player looks.
		GameObject point = Child("WeaponPoint", t, prefab, new Vector3(0.3f, 1f, 0.4f));
		Quaternion gun = Quaternion.Euler(0f, 160f, 98f);
		// The conjugate of a unit quaternion is its inverse: a gun under this point with local
		// rotation Euler(0, 160, 98) ends at a plain 180° turn about y, its -z facing the player's
		// +z.
		point.transform.localRotation = Quaternion.Euler(0f, 180f, 0f) * new Quaternion(-gun.x, -gun.y, -gun.z, gun.w);
		pwc.weaponPoint = point;
		// The aim point is 10 ahead of the player at chest height.
		pwc.aim = Child("Aim", t, prefab, new Vector3(0f, 1f, 10f)).transform;
		pwc.halo = Child("Halo", t, prefab);
		pwc.haloGreen = Child("HaloGreen", t, prefab);
		pwc.gunsplash = Child("GunSplash", t, prefab);
		pwc.gunsplashGreen = Child("GunSplashGreen", t, prefab);
		pwc.splashLight = Part<MeshRenderer>("SplashLight", t, prefab).gameObject;
		// A zero-size rect for the extra-weapon button.
		pwc.extraButtonRect = new Rect(0f, 0f, 0f, 0f);

		// The bonus controller's default gun is the same Revolver prefab that Arm makes the
		// default.
		pbc.defaultGun = weapons[primaries[0]];
		pbc.shieldPrefab = shield;
		pbc.c4prefab = bonuses[BonusType.c4];
		pbc.sentryGun = weapons["Sentrygun"];
		pbc.dynamite = weapons["Dynamite"];
		pbc.grenade = weapons["Grenades"];
		pbc.mine = weapons["Mines"];

		// The thrower shares the Grenades and Mines prefabs with the bonus controller.
		ewc.grenade = weapons["Grenades"];
		ewc.mine = weapons["Mines"];
		return go;
	}

	// ---- scene scripts ----

	static HUDController MakeHUD()
	{
		GameObject go = new GameObject("HUD");
		HUDController hud = go.AddComponent<HUDController>();
		// Pixel insets on a 480-wide screen: HUDController.Awake scales them to the screen.
		hud.primaryWeaponIcon = HudTexture("PrimaryWeaponIcon", go.transform, new Rect(380f, 170f, 60f, 40f));
		// The second weapon icon mirrors the first: x 40 against 380 on the 480-wide layout.
		hud.secondWeaponIcon = HudTexture("SecondWeaponIcon", go.transform, new Rect(40f, 170f, 60f, 40f));
		hud.extraWeapon = HudTexture("ExtraWeapon", go.transform, new Rect(110f, 170f, 40f, 40f));
		hud.healthBar = HudTexture("HealthBar", go.transform, new Rect(60f, 290f, 100f, 12f));
		hud.avatar = HudTexture("Avatar", go.transform, new Rect(10f, 280f, 40f, 36f));
		hud.ava1 = Icon("ava1");
		hud.ava2 = Icon("ava2");
		hud.ava3 = Icon("ava3");
		return hud;
	}

	static GUITexture HudTexture(string name, Transform parent, Rect inset)
	{
		// Hands the rect's four numbers and the parent to Scenes.Gui.
		return Scenes.Gui(name, inset.x, inset.y, inset.width, inset.height, parent);
	}

	/// <summary>A joystick; centre, touch zone and radius on a 480 x 320 screen, as Joystick.Start scales them.</summary>
	static Joystick Stick(string name, Vector2 center, Rect zone, bool right, List<Component> made)
	{
		Joystick j = Add<Joystick>(new GameObject(name), made);
		j.center = center;
		j.touchZone = zone;
		// The radius is 50 on the same 480 x 320 layout as the centre; the thumb texture is 40
		// wide and the back 80.
		j.radius = 50f;
		j.isRjoystick = right;
		j.jtexture = HudTexture("Thumb", j.transform, new Rect(0f, 0f, 40f, 40f));
		j.backtexture = HudTexture("Back", j.transform, new Rect(0f, 0f, 80f, 80f));
		return j;
	}

	static Game MakeGame()
	{
		GameObject go = new GameObject("Game");
		Game game = go.AddComponent<Game>();
		game.play = true;
		game.enemyShadowPrefab = enemyShadow;
		game.justObjectPrefab = justObject;
		// enemyOne and bonusBox must already exist, which is why MakePrefabs comes first in Build.
		game.preallocatingObjects = new[] { enemyOne, bonusBox };

		// The damage number: a Canvas holding a Text that rises and fades.
		GameObject canvas = Engine.NewPrefab("HpCanvas");
		// The prefab is inactive, and so is each copy made from it until it is switched on.
		canvas.SetActive(false);
		game.m_canves = canvas.AddComponent<Canvas>();
		GameObject text = Child("HpText", canvas.transform, true);
		text.AddComponent<Text>();
		text.AddComponent<HpTextMove>();

		// Tips, the VIP purchase object and the low-health image all start inactive under Game.
		game.m_guideTip0 = Hidden("GuideTip0", go.transform);
		game.m_guideTip1 = Hidden("GuideTip1", go.transform);
		game.m_vipBuyObj = Hidden("VipBuy", go.transform);
		GameObject low = Hidden("LowHp", go.transform);
		game.m_lowHpImage = low.AddComponent<Image>();
		low.AddComponent<lowHpEffect>();
		game.m_gameOverTip = Hidden("GameOverTip", go.transform).AddComponent<Text>();
		game.m_gameOverTip.fontSize = 30;
		game.m_hpAddTip = Hidden("HpAddTip", go.transform).AddComponent<Text>();
		return game;
	}

	static GameObject Hidden(string name, Transform parent)
	{
		GameObject go = Child(name, parent, false);
		go.SetActive(false);
		return go;
	}

	static Base MakeBase(List<Component> made)
	{
		// The base stands at z = -10; checkPointPlace is at (-8, 0, -10), beside it.
		GameObject go = Place("Base", new Vector3(0f, 0f, -10f));
		Base b = Add<Base>(go, made);
		Sphere(go, 2f, new Vector3(0f, 1f, 0f), true);
		// Bags waiting in the base's "Boxes" (Defend registers them, other modes drop them; Survival and Endless remove
		// "Boxes"): the level's Defend count and two more.
		Transform boxes = Child("Boxes", go.transform, false).transform;
		// The level number is clamped to 1..5 before indexing, so level 0 reads entry 0 and level
		// 7 reads entry 4; two bags are added to that Defend count.
		int count = GameCalculator.levels_params[GameMode.Defend][Mathf.Clamp(Level.curentLevelNumber, 1, 5) - 1].bags + 2;
		for (int i = 0; i < count; i++)
			MakeMoneyBag(false, boxes).transform.localPosition = new Vector3(-1.5f + 0.5f * (i % 7), 0f, -0.5f - 0.5f * (i / 7));
		return b;
	}

	static void MakeTruckAndC4(List<Component> made)
	{
		// The money truck stands at (10, 0, 0) and the C4 two units closer to the centre, at (8,
		// 0, 0).
		GameObject go = Place("MoneyTruck", new Vector3(10f, 0f, 0f));
		go.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "MoneyTruck" };
		MoneyTruck mt = Add<MoneyTruck>(go, made);
		mt.health = 200;
		mt.hasMoneyBag = 5;
		mt.truck = Child("Model", go.transform, false);
		mt.money = Child("Money", go.transform, false);
		// A solid 0.5 sphere on a "Bag" child under Money.
		Sphere(Child("Bag", mt.money.transform, false), 0.5f, Vector3.zero, false);
		mt.healthBar = Part<HealthBar>("HealthBar", go.transform, false, new Vector3(0f, 3f, 0f));
		mt.healthBar.bar = Model(mt.healthBar.transform, false).transform;

		GameObject c4 = Place("C4", new Vector3(8f, 0f, 0f));
		C4 bomb = Add<C4>(c4, made);
		bomb.time = 5;
		bomb.damage = 100;
		bomb.radius = 6f;
		bomb.sphere = Model(c4.transform, false).gameObject;
		bomb.explose = explosion;
		bomb.timerText = Part<TextMesh>("Timer", c4.transform, false, new Vector3(0f, 1.5f, 0f));
		// c4point is on layer 25 with a trigger sphere of radius 1 lifted 1 above the ground;
		// MakeArrow points Attack mode at it.
		c4point = Child("C4Point", c4.transform, false);
		c4point.layer = 25;
		Sphere(c4point, 1f, new Vector3(0f, 1f, 0f), true);
		bomb.c4point = c4point;
	}

	static void MakeRadar(List<Component> made)
	{
		GameObject go = new GameObject("Radar");
		Radar radar = Add<Radar>(go, made);
		radar.orthoCamera = Part<Camera>("RadarCamera", go.transform, false);
		radar.orthoCamera.orthographic = true;
		// The icon prefab takes cell (0, 0) of RadarAtlas and keeps init false.
		radar.radarIcon = Engine.NewPrefab("RadarIcon");
		SpriteOn(radar.radarIcon, "RadarAtlas", 0, 0, false);
		radar.iconSize = new Vector2(16f, 16f);
		// Four UV cells, 16 apart along the row at y = 16, matching iconSize.
		radar.typesUV = new[] { new Vector2(0f, 16f), new Vector2(16f, 16f), new Vector2(32f, 16f), new Vector2(48f, 16f) };
	}

	static void MakeArrow(List<Component> made)
	{
		GameObject go = new GameObject("ArrowCursor");
		ArrowCursor arrow = Add<ArrowCursor>(go, made);
		arrow.arrowBody = Child("Body", go.transform, false).transform;
		arrow.arrowMat = Part<MeshRenderer>("Arrow", arrow.arrowBody, false);
		arrow.color = Color.white;
		arrow.defsize = 1f;
		arrow.targets = new[]
		{
			new ArrowTargets { gameMode = GameMode.Robbery, targets = new[] { bank.transform, basePlace.transform } },
			new ArrowTargets { gameMode = GameMode.Defend, targets = new[] { basePlace.transform } },
			new ArrowTargets { gameMode = GameMode.Attack, targets = new[] { c4point.transform } },
		};
	}

	static PauseMenu MakePauseMenu(Camera guiCamera)
	{
		PauseMenu pm = new GameObject("PauseMenuGUI").AddComponent<PauseMenu>();
		Texture quit = new Texture2D(pauseButtonWidth, pauseButtonHeight) { name = "quit" };
		Texture replay = new Texture2D(pauseButtonWidth, pauseButtonHeight) { name = "replay" };
		Texture resume = new Texture2D(pauseButtonWidth, pauseButtonHeight) { name = "resume" };
		// Every language slot holds the same texture object.
		pm.quit = pm.quitjp = pm.quitko = pm.quittw = pm.quitru = quit;
		pm.replay = pm.replayjp = pm.replayko = pm.replaytw = pm.replayru = replay;
		pm.resume = pm.resumejp = pm.resumeko = pm.resumetw = pm.resumeru = resume;
		pm.pos = pauseMenuPos;
		pm.guiCamera = guiCamera;
		return pm;
	}

	static void MakeMessages(List<Component> made)
	{
		GameObject go = new GameObject("EventMessages");
		ShowEventMessages sem = Add<ShowEventMessages>(go, made);
		// Row r maps to uvY = 32 * r, so the eight messages stack 32-pixel cells from 0 to 224;
		// the 64 x 32 sprite size fits that spacing.
		sem.bagStolen = Message("BagStolen", go, 0);
		sem.grenades = Message("Grenades", go, 1);
		sem.health = Message("Health", go, 2);
		sem.invincible = Message("Invincible", go, 3);
		sem.mines = Message("Mines", go, 4);
		sem.speedUp = Message("SpeedUp", go, 5);
		sem.moneyBack = Message("MoneyBack", go, 6);
		sem.tommyGun = Message("TommyGun", go, 7);

		GameObject power = new GameObject("PowerUPs");
		PowerUPs pu = Add<PowerUPs>(power, made);
		// The minigun sprite sits at uvY 320, below the eight message rows.
		pu.minigun = SpriteOn(Child("Minigun", power.transform, false), "HUDAtlas", 0, 320, true);

		// The combo sprites before ComboShower, so that their Start makes their sprites before its Start reads them.
		GameObject combo = new GameObject("Combo");
		SpriteComponent xicon = SpriteOn(Child("X", combo.transform, false), "HUDAtlas", 0, 352, true);
		// The digit sprite sits 42 pixels right of the X on the same 352 row.
		SpriteComponent digital = SpriteOn(Child("Digital", combo.transform, false), "HUDAtlas", 42, 352, true);
		// Only ComboShower joins made; the two sprites are plain children of Combo.
		ComboShower cs = Add<ComboShower>(new GameObject("ComboShower"), made);
		cs.xicon = xicon;
		cs.digital = digital;
	}

	static SpriteComponent Message(string name, GameObject parent, int row)
	{
		return SpriteOn(Child(name, parent.transform, false), "HUDAtlas", 0, 32 * row, false);
	}
}
