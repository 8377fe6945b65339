/*
 * Builds the whole game scene in code. Register hands Build to EngineHost under Name, and Build
 * creates every root inactive through Make. It then wires the main controller, the player rig with
 * head, eye camera and two tracked hands, and the holster with two guns and their bullet and
 * sparks prefabs. Next come six levels under the level controller, and last the black-box room
 * with its HUD, menus, keyboard and score table. The small helpers add components with fixed
 * settings, and every audio source starts with the one shared clip. The static roots list ties
 * Make to the final activation loop, so Build must clear it first and switch roots on only at the
 * end.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// The start's scene "TestScene3", built in code as the editor's scene would hold it: the main
/// controller and camera rigs, the six levels, the holster with its guns, and the black box.
/// Audio clips and art are blank placeholders.
/// </summary>
public static class GameScene
{
	public const string Name = "TestScene3";
	/// <summary>
	/// Build copies these two statics into MainController and LevelController, so Program must set
	/// them before the scene is built; later changes do not reach an already built scene.
	/// </summary>
	public static MainController.PlayBackType playbackType = MainController.PlayBackType.VR;
	public static bool debugMode;

	/// <summary>
	/// One mono clip of 22050 samples at 44100 Hz, which is half a second long. It is shared by
	/// every AudioSource made here and by every clip array.
	/// </summary>
	static AudioClip clip = AudioClip.Create("blank", 22050, 1, 44100, false);
	/// <summary>
	/// A one-element array, so any component picking a random clip from it always gets the shared
	/// clip. Every component assigned this array holds the same array instance.
	/// </summary>
	static AudioClip[] clips = { clip };

	public static void Register()
	{
		// Register only records Build under Name, so it has to run before the scene is loaded by
		// that name, as Program.Start orders it.
		EngineHost.RegisterScene(Name, Build);
	}

	// Roots are built inactive and turned on when the whole scene is wired, as a loaded scene
	// has its fields set before Awake.
	static List<GameObject> roots = new List<GameObject>();

	/// <summary>
	/// Only parentless objects are deactivated and listed in roots. Children stay inactive through
	/// their root, so components added anywhere in the hierarchy do not run Awake until the final
	/// loop of Build. Because the parent is set before localPosition, x, y and z are relative to
	/// the parent; for a root they are world coordinates.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, string tag = null)
	{
		var g = new GameObject(name);
		if (parent == null)
		{
			g.SetActive(false);
			roots.Add(g);
		}
		if (tag != null) g.tag = tag;
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static GameObject Shape(string name, Transform parent, float x = 0, float y = 0, float z = 0)
	{
		var g = Make(name, parent, x, y, z);
		g.AddComponent<MeshRenderer>();
		return g;
	}

	static T Add<T>(GameObject g) where T : Component
	{
		return g.AddComponent<T>();
	}

	/// <summary>
	/// Every source gets the shared clip. Callers that need another clip overwrite it afterwards,
	/// as the shootout music does.
	/// </summary>
	static AudioSource Audio(GameObject g)
	{
		var a = g.AddComponent<AudioSource>();
		a.clip = clip;
		return a;
	}

	static TextMesh Text(string name, Transform parent, string text, float y = 0)
	{
		var t = Add<TextMesh>(Make(name, parent, 0, y, 0));
		t.gameObject.AddComponent<MeshRenderer>();
		t.text = text;
		return t;
	}

	/// <summary>
	/// The TextMesh gets its text before the typer is added, so the typer starts from that line;
	/// both typing intervals are 0.02.
	/// </summary>
	static TextFieldTyper Typer(string name, Transform parent, string text, float y = 0)
	{
		var t = Add<TextFieldTyper>(Text(name, parent, text, y).gameObject);
		t.typeInterval = 0.02f;
		t.randomTypeInterval = 0.02f;
		return t;
	}

	/// <summary>
	/// The end value is read from the current local position, so the object must already be placed.
	/// For example, a logo at local (0, 0.5, 0) tweens to (0, 1.5, 0) over 0.5 s after the given
	/// delay.
	/// </summary>
	static DOTweenAnimation Anim(GameObject g, string id, float delay = 0)
	{
		var a = Add<DOTweenAnimation>(g);
		a.id = id;
		a.duration = 0.5f;
		a.delay = delay;
		a.endValueV3 = g.transform.localPosition + Vector3.up;
		return a;
	}

	static SphereCollider Sphere(GameObject g, float radius, bool trigger)
	{
		var c = Add<SphereCollider>(g);
		c.radius = radius;
		c.isTrigger = trigger;
		return c;
	}

	static BoxCollider Box(GameObject g, Vector3 size, bool trigger)
	{
		var c = Add<BoxCollider>(g);
		c.size = size;
		c.isTrigger = trigger;
		return c;
	}

	public static void Build()
	{
		// Clearing first means the final activation loop only touches roots made by this call if
		// Build runs again.
		roots.Clear();
		var main = Add<MainController>(Make("main"));
		Add<QuitGameScript>(main.gameObject);
		main.playbackType = playbackType;

		// The player's rig: tracking-space root, head with the eye camera, two hands.
		var rig = Make("camera_vr");
		// The Player tag is one of the two tags a Dorito accepts as a pickup.
		rig.tag = "Player";
		var head = Make("head", rig.transform, 0, 1.6f, 0);
		// The head sits 1.6 above the rig origin, and the eye camera is tagged MainCamera.
		var eye = Make("eye", head.transform, 0, 0, 0, "MainCamera");
		Add<Camera>(eye);
		Add<Bloom>(eye);
		var player = Add<VivePlayerCollision>(rig);
		player.audio = Audio(rig);
		player.hitSounds = clips;
		player.eye = eye.transform;
		Add<SimpleMove>(rig).enabled = false;
		var hands = new handScript[2];
		// Index 0 is the left hand: Device1, placed at x -0.25. Index 1 is the right hand:
		// Device2, placed at x 0.25. Both are tagged Hand, the other tag a Dorito accepts, and
		// each carries a 0.05 trigger sphere.
		for (int i = 0; i < 2; i++)
		{
			var hand = Make(i == 0 ? "hand_left" : "hand_right", rig.transform, i == 0 ? -0.25f : 0.25f, 1.2f, 0.3f, "Hand");
			var tracked = Add<SteamVR_TrackedObject>(hand);
			tracked.index = i == 0 ? SteamVR_TrackedObject.EIndex.Device1 : SteamVR_TrackedObject.EIndex.Device2;
			Add<Animator>(Make("model", hand.transform));
			Sphere(hand, 0.05f, true);
			var h = Add<handScript>(hand);
			h.headPos = head.transform;
			// The lookup finds the model child made a few lines above for this same hand.
			h.model = hand.transform.Find("model");
			h.gunPos = Make("gunPos", hand.transform).transform;
			h.trackedObj = tracked;
			hands[i] = h;
		}
		// Only the right hand gets a KeyboardFinger, and it shares that hand's tracked object.
		Add<KeyboardFinger>(hands[1].gameObject).trackedObj = hands[1].trackedObj;
		var debugHands = Add<HandDebug>(Make("handDebug"));
		debugHands.handLeft = hands[0].transform;
		debugHands.handRight = hands[1].transform;
		debugHands.head = head.transform;
		debugHands.offset = new Vector3(0.25f, -0.4f, 0.3f);

		main.camera_vr = rig;
		main.camera_vr_head = head.transform;
		main.camera_cine = Make("camera_cine");
		Add<Camera>(main.camera_cine);
		main.camera_debug = Make("camera_debug");
		Add<Camera>(main.camera_debug);
		main.cinema = Make("cinema");

		// The holster at the waist, with both guns in it.
		var music = Audio(Make("music"));
		// The holster is a child of the rig 0.9 up and 0.1 forward, so it moves with the player.
		var holster = Add<Holster>(Make("Holster", rig.transform, 0, 0.9f, 0.1f, "Holster"));
		Sphere(holster.gameObject, 0.15f, true);
		Audio(holster.gameObject);
		holster.music = music;
		holster.music_gunsIn = clip;
		holster.music_gunsOut = clip;
		holster.handLeft = hands[0];
		holster.handRight = hands[1];
		holster.holsterLeft = Make("holsterLeft", holster.transform, -0.2f).transform;
		holster.holsterRight = Make("holsterRight", holster.transform, 0.2f).transform;
		holster.plasmaBallOne = Make("plasmaBallOne", holster.transform).transform;
		holster.plasmaBallTwo = Make("plasmaBallTwo", holster.transform).transform;
		// The sparks prefab is built before the bullet so the bullet can reference it. The
		// bullet's sphere is not a trigger, because Bullet reacts in OnCollisionEnter, which
		// trigger colliders do not raise.
		var sparks = EngineHost.CreatePrefab("GunHitSparks");
		var hitSparks = Add<GunHitSparks>(sparks);
		hitSparks.energyField = Shape("energyField", sparks.transform).transform;
		hitSparks.core = Shape("core", sparks.transform).transform;
		var bulletPrefab = EngineHost.CreatePrefab("Bullet");
		bulletPrefab.tag = "Bullet";
		Sphere(bulletPrefab, 0.05f, false);
		Add<Bullet>(bulletPrefab).sparksPrefab = sparks;
		// Both guns share one bullet prefab, and each starts parented to its holster mount.
		holster.gunLeft = MakeGun("gun_left", holster.holsterLeft, hands[0].trackedObj, bulletPrefab);
		holster.gunRight = MakeGun("gun_right", holster.holsterRight, hands[1].trackedObj, bulletPrefab);

		// The levels under the level controller, in play order.
		var levelControl = Make("levelControl");
		main.levelControl = levelControl;
		var levels = Add<LevelController>(levelControl);
		Audio(levelControl);
		levels.debugMode = debugMode;
		levels.displayRig = Make("displayRig").transform;
		var point = EngineHost.CreatePrefab("Point");
		var pointText = Text("graphic", point.transform, "");
		Add<PointGraphic>(point).graphic = pointText.transform;
		levels.pointPrefab = point;
		// Levels 0 to 4 share this one ordinary dorito prefab; the end level gets the final
		// variant.
		var dorito = MakeDorito(false);

		// Level places each level at x = index * 100, so the six levels sit at x 0, 100 and so on
		// up to 500.
		var start = Level(levelControl, 0, "start", "THE BLACK BOX", "TAKE THE CHIP", dorito);
		Add<SceneStartController>(start);
		Holstering(start, holster, false, false);

		var range = Level(levelControl, 1, "range", "THE RANGE", "SHOOT ALL TARGETS", dorito);
		var sensors = Make("targets", range.transform);
		var sensor = Make("sensor1", sensors.transform, 0, 1.6f, 10);
		Sphere(sensor, 4, true);
		Audio(sensor);
		Add<TargetSensor>(sensor);
		for (int i = 0; i < 3; i++)
		{
			// The targets sit at sensor-local x -2, 0 and 2 and z 2, which is range-local z 12,
			// inside the sensor's radius-4 trigger.
			var target = Make("target" + (i + 1), sensor.transform, (i - 1) * 2, 0, 2);
			Add<MeshCollider>(target);
			Add<MeshRenderer>(target).materials = new[] { new Material(Shader.Find("Standard")), new Material(Shader.Find("Standard")), new Material(Shader.Find("Standard")) };
			Audio(target);
			Add<Targethit>(target).targetHitColor = Color.red;
		}
		Add<TargetSensorController>(range).sensorGroup = sensors;
		var path = Add<DOTweenPath>(Make("path", range.transform));
		// The waypoints use world positions taken at build time. With the range at (100, 0, 0)
		// they are (100, 0, 0) and (100, 0, 8), travelled in 4 s.
		path.wps = new List<Vector3> { range.transform.position, range.transform.position + new Vector3(0, 0, 8) };
		path.duration = 4;
		var platformController = Add<PlatformController>(range);
		platformController.path = path;
		platformController.platform = Add<ElevatorScript>(Make("platform1", path.transform));
		Holstering(range, holster, true, true);

		var bridge = Level(levelControl, 2, "bridge", "THE BRIDGE", "CROSS THE BRIDGE", dorito);
		var pendulums = new Pendulum[3];
		for (int i = 0; i < 3; i++)
		{
			// The pendulums hang at bridge-local z 4, 8 and 12. Their delays of 0, 0.3 and 0.6 s
			// stagger the swings.
			var p = Make("pendulum" + (i + 1), bridge.transform, 0, 1.6f, 4 * (i + 1));
			Box(p, new Vector3(1, 2, 0.5f), true);
			Make("body", p.transform);
			pendulums[i] = Add<Pendulum>(p);
			pendulums[i].amplitude = 45;
			pendulums[i].duration = 1.5f;
			pendulums[i].delay = 0.3f * i;
			pendulums[i].audio = Audio(p);
			pendulums[i].leftClip = clip;
			pendulums[i].rightClip = clip;
			Add<PendulumTrigger>(p);
		}
		var bridgeController = Add<SceneBridgeController>(bridge);
		bridgeController.pendulum1 = pendulums[0];
		bridgeController.pendulum2 = pendulums[1];
		bridgeController.pendulum3 = pendulums[2];
		// The wall is a solid box at x 3, and the fall zone is a trigger at x -3; both sit at z 6.
		var wall = Make("wall", bridge.transform, 3, 1.6f, 6);
		Box(wall, new Vector3(1, 3, 1), false);
		Add<WallCollider>(wall);
		var fall = Make("fallzone", bridge.transform, -3, 1.6f, 6);
		Box(fall, new Vector3(2, 3, 2), true);
		Add<FallSpin>(fall);
		Add<SceneLedgeController>(bridge).player = rig;

		var shootout = Level(levelControl, 3, "shootout", "THE SHOOTOUT", "DRAW YOUR GUNS", dorito);
		// One mobile monster prefab feeds both spawners' pools.
		var mobileMonster = MakeMonster(true);
		var shootoutController = Add<SceneShootoutController>(shootout);
		shootoutController.music = Audio(Make("shootoutMusic", shootout.transform));
		// The music source's shared clip is replaced with its own calm clip, and the shootout clip
		// is a separate one.
		shootoutController.music.clip = AudioClip.Create("calm", 22050, 1, 44100, false);
		shootoutController.shootoutMusic = AudioClip.Create("shootout", 22050, 1, 44100, false);
		// The lookup relies on Level having made a child named dorito plus the index, here
		// dorito3.
		shootoutController.dorito = shootout.transform.Find("dorito3").GetComponent<DoritoSpawner>();
		shootoutController.levelController = levels;
		shootoutController.holster = holster;
		// Both spawners walk the same waypoint system.
		var waypoints = Waypoints("waypoints3", shootout.transform);
		shootoutController.spawners = new[] {
			Spawner("spawner3a", shootout.transform, -5, 12, mobileMonster, waypoints),
			Spawner("spawner3b", shootout.transform, 5, 12, mobileMonster, waypoints) };
		Make("spot3", shootout.transform, 0, 1.6f, 5);
		Holstering(shootout, holster, false, true);
		var thunder = Make("thunder", shootout.transform, 0, 10, 0);
		Add<Light>(thunder);
		Add<Thunder>(thunder);

		var cliff = Level(levelControl, 4, "cliff", "THE CLIFF", "HIDE AND JUMP", dorito);
		Add<SceneCliffDoritoController>(cliff).dorito = cliff.transform.Find("dorito4").GetComponent<DoritoSpawner>();
		var monsterSensors = Make("monsterSensors", cliff.transform);
		var monsterSensor = Make("sensor4", monsterSensors.transform, 0, 1.6f, 6);
		Sphere(monsterSensor, 2, true);
		var spawner4 = Spawner("spawner4", monsterSensor.transform, 0, 8, MakeMonster(false), Waypoints("waypoints4", cliff.transform));
		// This overrides the position Spawner set. The sensor is at y 1.6, so y -1.6 puts the
		// spawner at ground level, at cliff-local (0, 0, 14).
		spawner4.transform.localPosition = new Vector3(0, -1.6f, 8);
		Add<MonsterSensor>(monsterSensor);
		Add<MonsterSensorController>(cliff).sensorGroup = monsterSensors;
		// The rock is a solid 2 by 2 by 1 box tagged Hiderock.
		var rock = Make("rock", cliff.transform, 0, 1, 10, "Hiderock");
		Box(rock, new Vector3(2, 2, 1), false);
		Add<MonsterRockTrigger>(rock);
		Add<SceneJumpController>(cliff).player = rig;

		var end = Level(levelControl, 5, "end", "THE END", "TAKE THE LAST CHIP", MakeDorito(true));
		var endController = Add<SceneEndController>(end);
		endController.dorito = end.transform.Find("dorito5").GetComponent<DoritoSpawner>();
		endController.endPlatform = Add<ElevatorScript>(Make("platform5", end.transform));

		// The black box is built last because it needs both hands' tracked objects for menu
		// clicks.
		levels.blackBox = MakeBlackBox(levelControl.transform, hands);
		// The level control and the VR rig stay off: MainController turns on what the playback needs.
		foreach (var root in roots)
		{
			// Roots are activated in the order they were made. The level control, and with it
			// every level and the black box, stays off, and so does the rig.
			root.SetActive(root != levelControl && root != rig);
		}
	}

	static GameObject MakeGun(string name, Transform mount, SteamVR_TrackedObject tracked, GameObject bulletPrefab)
	{
		var g = Make(name, mount);
		var gun = Add<Gun>(g);
		// The muzzle tip is 0.2 ahead of the gun, and the two shells are offset 0.02 to either
		// side.
		gun.tip = Make("tip", g.transform, 0, 0, 0.2f);
		gun.bullet = bulletPrefab;
		gun.trackedObj = tracked;
		gun.fireClips = clips;
		var anim = Add<GunAnimation>(g);
		anim.barrel = Make("barrel", g.transform).transform;
		anim.barrelGlowLeft = Shape("barrelGlowLeft", anim.barrel);
		anim.barrelGlowRight = Shape("barrelGlowRight", anim.barrel);
		anim.shellLeft = Shape("shellLeft", g.transform, -0.02f);
		anim.shellRight = Shape("shellRight", g.transform, 0.02f);
		return g;
	}

	static GameObject Level(GameObject levelControl, int index, string name, string title, string objective, GameObject doritoPrefab)
	{
		// Each level gets a StartPos at its origin and a DoritoSpawner at (0, 1.6, 16) named after
		// its index, which later lookups depend on.
		var level = Make(name, levelControl.transform, index * 100);
		var point = Add<LevelPoint>(level);
		point.levelName = title;
		point.objective = objective;
		Make("StartPos", level.transform);
		Add<DoritoSpawner>(Make("dorito" + index, level.transform, 0, 1.6f, 16)).doritoPrefab = doritoPrefab;
		return level;
	}

	/// <summary>
	/// Each level gets its own HolsterController pointing at the single shared holster: the start
	/// level uses (false, false), the range (true, true) and the shootout (false, true).
	/// </summary>
	static void Holstering(GameObject level, Holster holster, bool gunsOnPlay, bool removeOnStop)
	{
		var h = Add<HolsterController>(level);
		h.holster = holster;
		h.GunsOnPlay = gunsOnPlay;
		h.RemoveGunsOnStop = removeOnStop;
	}

	static GameObject MakeDorito(bool final)
	{
		var prefab = EngineHost.CreatePrefab(final ? "FinalDorito" : "Dorito");
		Sphere(prefab, 0.3f, true);
		// The order here is the prefab itself, then bigDorito, then three pieces, which is the
		// order Dorito expects in chunks. The pieces start inactive until the chip crumbles.
		var chunks = new List<Transform> { prefab.transform };
		var big = Shape("bigDorito", prefab.transform);
		chunks.Add(big.transform);
		for (int i = 0; i < 3; i++)
		{
			var piece = Shape("piece" + i, prefab.transform);
			// Only the final dorito's pieces get trigger spheres and doritoFinalPart.
			if (final)
			{
				Sphere(piece, 0.05f, true);
				Add<doritoFinalPart>(piece);
			}
			piece.SetActive(false);
			chunks.Add(piece.transform);
		}
		// Both kinds are set up through the same Dorito fields, so the final one gets the same
		// sound, chunks and glow colours.
		var d = final ? Add<FinalDorito>(prefab) : Add<Dorito>(prefab);
		d.source = Audio(prefab);
		d.crumbleClips = clips;
		d.bigDorito = big.transform;
		d.chunks = chunks.ToArray();
		d.glowColor1 = Color.red;
		d.glowColor2 = Color.black;
		return prefab;
	}

	static WaypointSystem Waypoints(string name, Transform level)
	{
		var w = Make(name, level);
		// The three waypoints are made before WaypointSystem is added, at (-5, 0, 9), (5, 0, 9)
		// and (0, 0, 14).
		Make("w1", w.transform, -5, 0, 9);
		Make("w2", w.transform, 5, 0, 9);
		Make("w3", w.transform, 0, 0, 14);
		return Add<WaypointSystem>(w);
	}

	static MonsterSpawner Spawner(string name, Transform parent, float x, float z, GameObject monster, WaypointSystem waypoints)
	{
		var g = Make(name, parent, x, 0, z);
		// A 180 degree turn about y makes the spawner face -z, back toward the level start.
		g.transform.localRotation = Quaternion.Euler(0, 180, 0);
		// The pool is added first so the spawner can be given it. It holds 3 copies of the
		// monster, and the delay fields are set to 4 and 2.
		var pool = Add<ObjectPool>(g);
		pool.pooledObject = monster;
		pool.pooledAmount = 3;
		var spawner = Add<MonsterSpawner>(g);
		spawner.pool = pool;
		spawner.waypointSystem = waypoints;
		spawner.autoSpawnMinDelay = 4;
		spawner.autoSpawnRandomAddedDelay = 2;
		return spawner;
	}

	static GameObject MakeMonster(bool mobile)
	{
		var m = EngineHost.CreatePrefab(mobile ? "MonsterMobile" : "Monster");
		var capsule = Add<CapsuleCollider>(m);
		// The capsule is centred 1 unit up. Both fists sit at the same point as radius-1.5
		// triggers.
		capsule.center = new Vector3(0, 1, 0);
		Audio(m);
		var animator = Add<Animator>(m);
		var body = Add<SkinnedMeshRenderer>(Make("body", m.transform));
		body.materials = new[] { new Material(Shader.Find("Standard")), new Material(Shader.Find("Standard")), new Material(Shader.Find("Standard")) };
		var fists = new MonsterFist[2];
		for (int i = 0; i < 2; i++)
		{
			var f = Make("fist" + i, m.transform, 0, 1.6f, 0.5f);
			Sphere(f, 1.5f, true);
			fists[i] = Add<MonsterFist>(f);
		}
		var brain = Add<MonsterBrain>(m);
		brain.animator = animator;
		brain.eyes = Make("eyes", m.transform, 0, 1.6f, 0.3f).transform;
		brain.fist = fists[0];
		brain.fist2 = fists[1];
		brain.deathClips = brain.spotClips = brain.attackClips = brain.idleClips = clips;
		// The mobile monster gets MonsterSkinMobile with two extra materials; the other gets
		// MonsterSkin on the same body renderer.
		if (mobile)
		{
			var skin = Add<MonsterSkinMobile>(m);
			skin.bodyRenderer = body;
			skin.skinMaterial = new Material(Shader.Find("Standard"));
			skin.innerMaterial = new Material(Shader.Find("Standard"));
		}
		else
		{
			Add<MonsterSkin>(m).bodyRenderer = body;
		}
		return m;
	}

	static BlackBox MakeBlackBox(Transform levelControl, handScript[] hands)
	{
		// The room sits at z 500 under the level control, so it stays inactive along with the
		// levels until that root is switched on.
		var room = Make("blackbox", levelControl, 0, 0, 500);
		var box = Add<BlackBox>(room);
		box.blackBoxDistortion = Add<BlackBoxDistortion>(Shape("distortion", room.transform));
		box.playerPosition = Make("playerPos", room.transform).transform;
		box.indicator = Make("indicator", room.transform, 0, 0, 3).transform;
		// The level, objective and date typers stack at y 3, 2.8 and 2.6, all starting empty.
		box.levelText = Typer("levelText", room.transform, "", 3);
		box.objectiveText = Typer("objectiveText", room.transform, "", 2.8f);
		Typer("date", room.transform, "", 2.6f).isDateTime = true;

		var hud = Add<HUDrespawn>(Make("hud", room.transform, 0, 1.6f, 1));
		Audio(hud.gameObject);
		hud.countSound = hud.lastCountSound = clip;
		hud.respawnTxt = Text("respawnTxt", hud.transform, "");
		hud.countdownTxt = Text("countdown", hud.transform, "", 0.2f);
		// The countdown stays hidden until BlackBox.StartCountdown turns it on.
		hud.countdownTxt.gameObject.SetActive(false);
		hud.scoreGraphic = Add<ScoreCounterGraphic>(Text("score", hud.transform, "0", -0.2f).gameObject);
		box.hud = hud;

		var click = Add<MenuItemClick>(room);
		click.controller1 = hands[0].trackedObj;
		click.controller2 = hands[1].trackedObj;
		click.blackbox = box;

		// The top-ten table, shown by every menu.
		var table = Make("highscores", room.transform, 2, 1, 2);
		var showTable = Anim(table, "Show");
		var names = Make("names", table.transform);
		var scores = Make("scores", table.transform, 1);
		// There are ten rows at y 0 down to -0.9, in two columns 1 apart.
		for (int i = 0; i < 10; i++)
		{
			Text("name" + i, names.transform, "", -0.1f * i);
			Text("score" + i, scores.transform, "", -0.1f * i);
		}
		var highLighter = Make("highLighter", table.transform);

		// The keyboard: one key per letter, backspace and enter, each with its LetterActive flash.
		var keyboard = Make("keyboard", room.transform, 0, 1, 1.2f);
		var keyboardAnim = Anim(keyboard, "keyboard");
		Box(Make("typingZone", keyboard.transform), new Vector3(5, 1, 1), true);
		keyboard.transform.Find("typingZone").gameObject.AddComponent<TriggerTypingFinger>();
		var keys = new List<string>();
		for (char c = 'A'; c <= 'Z'; c++) keys.Add(c.ToString());
		keys.Add("BACK");
		keys.Add("ENTER");
		// There are 28 keys: A to Z, then BACK and ENTER. Column i % 10 gives x = col * 0.15 -
		// 0.7, and row i / 10 gives z = -0.15 * row. K (i 10) lands at (-0.7, 0, -0.15), and ENTER
		// (i 27) at (0.35, 0, -0.3).
		for (int i = 0; i < keys.Count; i++)
		{
			var key = Make("Key_" + keys[i], keyboard.transform, (i % 10) * 0.15f - 0.7f, 0, (i / 10) * -0.15f, "Letter");
			Box(key, new Vector3(0.1f, 0.1f, 0.1f), true);
			Add<LetterActiveIndicator>(Shape("LetterActive", key.transform));
			var button = Add<KeyboardButtonController>(key);
			// The button gets the room GameObject, not the BlackBox component.
			button.blackbox = room;
			button.letter = keys[i];
			button.isBackSpace = keys[i] == "BACK";
			button.isEnter = keys[i] == "ENTER";
			button.audio = Audio(key);
		}

		// One menu group per black-box state; their texts are made before the group so that the
		// typers have started when the group hides them.
		box.startGroup = Menu(room, "menuStart", click, showTable, 1, false, "PULL THE TRIGGER TO START_", "BEST SCORE");
		var best = Text("bestScore", box.startGroup.transform, "", -0.6f);
		Audio(best.gameObject);
		Add<BlackBoxScreenInstructions>(best.gameObject).score = Add<MenuScoreText>(best.gameObject);
		box.deadGroup = Menu(room, "menuDead", click, showTable, 1, false, "YOU DIED_", "PULL THE TRIGGER TO RETRY_");
		box.endGroup = Menu(room, "menuEnd", click, showTable, 1, true, "GAME OVER_", "PULL THE TRIGGER TO PLAY AGAIN_");
		// Name entry is the only group with no click delay and the only one with the keyboard.
		// BlackBox.DoneEnteringName rewinds that keyboard animation.
		box.nameEntryGroup = Menu(room, "menuNameEntry", click, showTable, 0, false, "NEW HIGHSCORE_", "TYPE YOUR NAME AND PRESS ENTER_");
		box.nameEntryGroup.hasKeyboard = true;
		box.nameEntryGroup.keyboard = keyboardAnim;

		var write = Add<WriteScore>(room);
		write.highscoreNamesGroup = names;
		write.highscoreScoresGroup = scores;
		write.keyboardName = Text("keyboardName", keyboard.transform, "", 0.3f);
		write.keyboardName.gameObject.SetActive(false);
		write.keyboardGroup = keyboard;
		write.highscoreDisplay = table;
		write.highLighter = highLighter;
		write.hudRespawn = hud;
		// This relies on Menu naming its second line text1, so it finds the name entry's second
		// typed line.
		write.reloadGameText = box.nameEntryGroup.transform.Find("text1").GetComponent<TextFieldTyper>();
		write.endHSMG = box.nameEntryGroup;
		write.clicker = click;
		return box;
	}

	static MenuGroup Menu(GameObject room, string name, MenuItemClick click, DOTweenAnimation table, float clickDelay, bool reload, string line0, string line1)
	{
		// All four groups sit at the same spot, (0, 2, 2) in the room. BlackBox shows the one for
		// its state.
		var g = Make(name, room.transform, 0, 2, 2);
		var logo = Anim(Make("logo", g.transform, 0, 0.5f), "logo");
		var logoText = Anim(Make("logoText", g.transform, 0, 0.3f), "logoText", 0.3f);
		Audio(logoText.gameObject);
		Typer("text0", g.transform, line0, 0);
		// The second line types 0.5 s after the first.
		Typer("text1", g.transform, line1, -0.2f).delay = 0.5f;
		// Only a reloading group, which here is the end group, gets the score typer at y -0.4.
		if (reload)
		{
			var total = Typer("score", g.transform, "SCORE", -0.4f);
			total.isScore = true;
			Audio(total.gameObject);
			Add<MenuScoreText>(total.gameObject);
		}
		var menu = Add<MenuGroup>(g);
		menu.logo = logo;
		menu.logoText = logoText;
		menu.highscoreDisplay = table;
		menu.menuClick = click;
		menu.clickDelay = clickDelay;
		menu.reloadScene = reload;
		return menu;
	}
}
