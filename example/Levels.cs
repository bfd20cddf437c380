// The editor's part: the Logo and Game levels and their prefabs, built in code as the scenes would hold them.
// Art is blank: materials, meshes, textures and sounds are named placeholders. Values are the level designer's.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Levels
{
	public static void Register()
	{
		Host.RegisterLevel("Logo", BuildLogo);
		Host.RegisterLevel("Game", BuildGame);
	}

	static void BuildLogo()
	{
		// The camera sits 240 units above the origin with no rotation set here, and the Logo
		// component gets the level to go to next and its timing.
		Make("Main Camera", null, new Vector3(0f, 240f, 0f), "MainCamera").AddComponent<Camera>();
		Logo logo = Make("Logo").AddComponent<Logo>();
		logo.logoValralio = new Texture2D(1024, 512) { name = "Valralio logo" };
		// Must be one of the names bound in Register, here the Game level.
		logo.levelToLoad = "Game";
		logo.logoTime = 3f;
	}

	/// <summary>
	/// Parenting happens before the position is set, so the position is local to the parent;
	/// without a parent it is a world position. A gun made at (-4, 0, 6) under the player sits 4
	/// units left of and 6 ahead of the player's origin.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, Vector3 position = default(Vector3), string tag = "Untagged")
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.localPosition = position;
		return go;
	}

	/// <summary>
	/// Every material comes out white and only alpha differs, as with 0 for the EMP flash and 0.6
	/// for clouds.
	/// </summary>
	static Material Mat(string name, float alpha = 1f)
	{
		Material material = new Material(name);
		material.color = new Color(1f, 1f, 1f, alpha);
		return material;
	}

	/// <summary>
	/// Each call adds a new MeshRenderer carrying a one-element material array; SetMaterials in
	/// EnemyController later swaps that whole array for the hit or the normal set.
	/// </summary>
	static void Mesh(GameObject go, Material material)
	{
		go.AddComponent<MeshRenderer>().materials = new Material[] { material };
	}

	/// <summary>
	/// The caller picks the collider type and gets it back to change further, as Projectile does by
	/// disabling its capsule; center defaults to the object's own origin.
	/// </summary>
	static T Box<T>(GameObject go, Vector3 size, Vector3 center = default(Vector3)) where T : Collider, new()
	{
		T collider = go.AddComponent<T>();
		collider.size = size;
		collider.center = center;
		return collider;
	}

	/// <summary>
	/// Particle systems sit on a child named "Particles", so pause code such as
	/// EffectFollowDestroy's finds them with GetComponentsInChildren rather than on the object
	/// itself.
	/// </summary>
	static void Particles(GameObject parent)
	{
		GameObject particles = Make("Particles", parent);
		particles.AddComponent<ParticleSystem>();
		particles.AddComponent<Renderer>();
	}

	/// <summary>
	/// A gun is an empty marker child and heading is its local yaw in degrees.
	/// EnemyController.FireGuns reads only the gun's world x, z and yaw, so a heading of 180 sends
	/// shots backwards relative to the owner.
	/// </summary>
	static GameObject Gun(GameObject parent, Vector3 position, float heading = 0f)
	{
		GameObject gun = Make("Gun", parent, position);
		gun.transform.localRotation = Quaternion.Euler(0f, heading, 0f);
		return gun;
	}

	/// <summary>
	/// One gun is made per position, all with the same heading. With no positions the list is
	/// empty: the Drone passes none, and HandleShooting returns at once when gunList.Count is 0, so
	/// Drones never fire.
	/// </summary>
	static List<GameObject> Guns(GameObject parent, float heading, params Vector3[] positions)
	{
		List<GameObject> guns = new List<GameObject>();
		foreach (Vector3 position in positions)
			guns.Add(Gun(parent, position, heading));
		return guns;
	}

	/// <summary>
	/// Builds a fading text prefab. Points uses fadeTime 0.4 and speed 1, Message 1 and 0.5, and
	/// the boss warning 2 and 0.3.
	/// </summary>
	static GameObject Text(string name, float fadeTime, float fadeSpeed)
	{
		GameObject text = Make(name);
		text.AddComponent<TextMesh>();
		PointsController points = text.AddComponent<PointsController>();
		points.fadeTime = fadeTime;
		points.fadeSpeedModifier = fadeSpeed;
		return Host.Prefab(text);
	}

	/// <summary>
	/// HandleDestruction calls Begin on the MovingExplosion of every instance it makes from
	/// destroyPrefab, so any prefab used as an explosion needs that component; lifetime becomes its
	/// destroyAfter.
	/// </summary>
	static GameObject Explosion(string name, float lifetime)
	{
		GameObject explosion = Make(name);
		explosion.AddComponent<MovingExplosion>().destroyAfter = lifetime;
		Particles(explosion);
		return Host.Prefab(explosion);
	}

	/// <summary>
	/// The EffectFollowDestroy deadline falls lifetime seconds after its Begin or ResetDestroyTime,
	/// for example 0.3 s for the damage indicator and 9 s for the shield loop.
	/// </summary>
	static GameObject Effect(string name, float lifetime)
	{
		GameObject effect = Make(name);
		effect.AddComponent<EffectFollowDestroy>().destroyAfter = lifetime;
		Mesh(effect, Mat(name));
		Particles(effect);
		return Host.Prefab(effect);
	}

	// Prefabs that several others hand on
	static GameObject explosionPrefab, pointsPrefab, messagePrefab;
	/// <summary>
	/// These four statics are filled at the top of BuildGame, before Player, Enemy, Structure, Part
	/// and Boss copy them into components; a builder called before that would copy null.
	/// </summary>
	static Material hitMaterial;

	/// <summary>
	/// Material names derive from the prefab name, so "Enemy Shot" gets "Enemy Shot Normal", "Enemy
	/// Shot Power" and so on, and the mesh starts with the normal one. The capsule collider is
	/// added disabled. Homing is 120 for enemy shots and rockets and 180 for player shots.
	/// </summary>
	static GameObject Projectile(string name, string tag, bool enemy, ProjectileType type, float homing)
	{
		GameObject shot = Make(name, null, default(Vector3), tag);
		Projectile projectile = shot.AddComponent<Projectile>();
		projectile.enemyProjectile = enemy;
		projectile.projectileType = type;
		projectile.hasParticles = true;
		projectile.homingFactor = homing;
		projectile.rocketMinSpeedMultiplier = 0.5f;
		projectile.rocketMaxSpeedMultiplier = 1.5f;
		projectile.normalMaterials = new Material[] { Mat(name + " Normal") };
		projectile.normalPowerMaterials = new Material[] { Mat(name + " Power") };
		projectile.rocketMaterials = new Material[] { Mat(name + " Rocket") };
		projectile.rocketPowerMaterials = new Material[] { Mat(name + " Rocket Power") };
		Mesh(shot, projectile.normalMaterials[0]);
		Box<CapsuleCollider>(shot, new Vector3(3f, 6f, 8f)).enabled = false;
		Particles(shot);
		return Host.Prefab(shot);
	}

	/// <summary>
	/// The hull material is both the renderer's material and normalMaterials[0], so swapping back
	/// after a hit restores that same instance. The shared explosion, points and message prefabs
	/// must already exist when this runs.
	/// </summary>
	static GameObject Player()
	{
		GameObject player = Make("Player", null, default(Vector3), "Player");
		Material hull = Mat("Player Hull");
		Mesh(player, hull);
		Box<Collider>(player, new Vector3(12f, 10f, 12f));
		Particles(player);

		PlayerController controller = player.AddComponent<PlayerController>();
		controller.maxSpeed = 150f;
		controller.oscillationSpeed = 1750f;
		controller.shieldDuration = 8f;
		controller.normalMaterials = new Material[] { hull };
		controller.hitMaterials = new Material[] { hitMaterial };
		controller.shieldSpawnPrefab = Effect("Shield Spawn", 1f);
		controller.shieldLoopPrefab = Effect("Shield Loop", 9f);
		controller.shieldDropPrefab = Effect("Shield Drop", 2f);
		controller.damageIndicatorPrefab = Effect("Damage Indicator", 0.3f);
		controller.destroyEffect = explosionPrefab;
		controller.pointsPrefab = pointsPrefab;
		controller.messagePrefab = messagePrefab;
		GameObject emp = Make("EMP Flash");
		Mesh(emp, Mat("EMP Flash", 0f));
		emp.AddComponent<FadeInOutDestroy>();
		controller.specialWeaponEffectPrefab = Host.Prefab(emp);

		PlayerWeapon weapon = player.AddComponent<PlayerWeapon>();
		weapon.projectileSpeed = 400f;
		weapon.projectileLifetime = 0.9f;
		// Five gun objects are made in all, because left, centre and right are shared between the
		// lists. Level one fires from the centre, level two from the pair at x ±4, and level three
		// from those three plus two outer guns at x ±6 turned 12 degrees outwards.
		GameObject left = Gun(player, new Vector3(-4f, 0f, 6f)), centre = Gun(player, new Vector3(0f, 0f, 8f)), right = Gun(player, new Vector3(4f, 0f, 6f));
		weapon.gunListOne = new List<GameObject> { centre };
		weapon.gunListTwo = new List<GameObject> { left, right };
		weapon.gunListThree = new List<GameObject> { left, centre, right, Gun(player, new Vector3(-6f, 0f, 4f), -12f), Gun(player, new Vector3(6f, 0f, 4f), 12f) };
		return Host.Prefab(player);
	}

	/// <summary>
	/// Each position becomes one forward-facing gun. Every enemy shares volley timing of 1 s on and
	/// 2 s off, and shots at 150 units per second with a 3 s lifetime can travel up to 450 units.
	/// Score and drop feed AddScore and LootRoll in HandleDestruction.
	/// </summary>
	static GameObject Enemy(string name, int hitPoints, EnemyMoveSpeed speed, EnemyShootType shootType, float shootDelay, ProjectileType type, int score, float drop, params Vector3[] guns)
	{
		GameObject enemy = Make(name, null, default(Vector3), "Enemy");
		Material hull = Mat(name + " Hull");
		Mesh(enemy, hull);
		Box<Collider>(enemy, new Vector3(16f, 10f, 16f));
		EnemyController controller = enemy.AddComponent<EnemyController>();
		controller.hitPoints = hitPoints;
		controller.enemyMoveSpeed = speed;
		controller.shootType = shootType;
		controller.shootDelay = shootDelay;
		controller.volleyDelay = 2f;
		controller.volleyDuration = 1f;
		controller.projectileType = type;
		controller.projectileSpeed = 150f;
		controller.projectileLifetime = 3f;
		controller.gunList = Guns(enemy, 0f, guns);
		controller.normalMaterials = new Material[] { hull };
		controller.hitMaterials = new Material[] { hitMaterial };
		controller.destroyPrefab = explosionPrefab;
		controller.pointsPrefab = pointsPrefab;
		controller.enemyScore = score;
		controller.dropPercentage = drop;
		return Host.Prefab(enemy);
	}

	/// <summary>
	/// Difficulty bounds are stored as given. Every entry in BuildGame passes -1 as the maximum
	/// except the Bomber, which passes 4.
	/// </summary>
	static SpawnInfo Spawn(GameObject prefab, int difficulty, int maxDifficulty, FlightPathDescriptor flightPath, bool swarm = false)
	{
		SpawnInfo info = new SpawnInfo();
		info.spawnPrefab = prefab;
		info.spawnDifficulty = difficulty;
		info.spawnMaxDifficulty = maxDifficulty;
		info.flightPathType = flightPath;
		info.isSwarm = swarm;
		return info;
	}

	/// <summary>
	/// One call yields two prefabs: a wreck, with a default StructureController and its mesh on a
	/// "Model" child, which is handed over as destroyedPrefab, and the live structure. The live box
	/// is 80 tall and centred 35 up, so it spans y -5 to 75 around the guns placed at y 35.
	/// </summary>
	static GameObject Structure(string name, int hitPoints, EnemyShootType shootType, float shootDelay, ProjectileType type, params Vector3[] guns)
	{
		GameObject wreck = Make(name + " Wreck", null, default(Vector3), "Structure");
		Mesh(Make("Model", wreck), Mat(name + " Wreck"));
		wreck.AddComponent<StructureController>();

		// Structures stand on the ground layer; their collider and guns reach up to the plane that the ships fly in.
		GameObject structure = Make(name, null, default(Vector3), "Structure");
		Material hull = Mat(name);
		Mesh(Make("Model", structure), hull);
		Box<Collider>(structure, new Vector3(20f, 80f, 20f), new Vector3(0f, 35f, 0f));
		StructureController controller = structure.AddComponent<StructureController>();
		controller.hitPoints = hitPoints;
		controller.shootType = shootType;
		controller.shootDelay = shootDelay;
		controller.volleyDelay = 2.5f;
		controller.volleyDuration = 1f;
		controller.projectileType = type;
		controller.projectileSpeed = 120f;
		controller.projectileLifetime = 2.5f;
		controller.gunList = Guns(structure, 0f, guns);
		controller.normalMaterials = new Material[] { hull };
		controller.hitMaterials = new Material[] { hitMaterial };
		controller.destroyedPrefab = Host.Prefab(wreck);
		controller.destroyEffect = explosionPrefab;
		controller.pointsPrefab = pointsPrefab;
		controller.dropPercentage = 20f;
		return Host.Prefab(structure);
	}

	/// <summary>
	/// Every part is a child of the boss tagged EnemyBoss, carries one gun at its centre facing
	/// gunHeading, and is marked as a shield component. Height sets only the box's y size: 12 by
	/// default and 36 for the battleship's wings.
	/// </summary>
	static BossComponentInfo Part(GameObject boss, string name, Vector3 position, int hitPoints, float gunHeading, float height = 12f)
	{
		GameObject part = Make(name, boss, position, "EnemyBoss");
		Material hull = Mat(name);
		Mesh(part, hull);
		Box<Collider>(part, new Vector3(16f, height, 16f));
		BossComponent component = part.AddComponent<BossComponent>();
		component.hitPoints = hitPoints;
		component.normalMaterials = new Material[] { hull };
		component.hitMaterials = new Material[] { hitMaterial };
		component.destroyPrefab = explosionPrefab;
		component.gunList = Guns(part, gunHeading, new Vector3(0f, 0f, 0f));
		BossComponentInfo info = new BossComponentInfo();
		info.bossComponentObject = part;
		info.shieldComponent = true;
		return info;
	}

	/// <summary>
	/// Shared boss set-up. The caller adds guns and parts afterwards and may override shootDelay,
	/// as Worm lowers it from 1.2 to 1. Every boss gets dropPercentage 100.
	/// </summary>
	static T Boss<T>(GameObject boss, int hitPoints, EnemyMoveSpeed speed, Vector3 size) where T : EnemyController, new()
	{
		Material hull = Mat(boss.name + " Hull");
		Mesh(boss, hull);
		Box<Collider>(boss, size);
		T controller = boss.AddComponent<T>();
		controller.hitPoints = hitPoints;
		controller.enemyMoveSpeed = speed;
		controller.shootDelay = 1.2f;
		controller.projectileSpeed = 150f;
		controller.projectileLifetime = 3f;
		controller.normalMaterials = new Material[] { hull };
		controller.hitMaterials = new Material[] { hitMaterial };
		controller.destroyPrefab = explosionPrefab;
		controller.pointsPrefab = pointsPrefab;
		controller.dropPercentage = 100f;
		return controller;
	}

	/// <summary>
	/// Both hull guns face 180 degrees, backwards, and sit 20 units behind the centre and 10 to
	/// either side; the wings sit 30 units out.
	/// </summary>
	static SpawnInfo Battleship()
	{
		GameObject boss = Make("Battleship", null, default(Vector3), "EnemyBoss");
		// The hull's box stays between the wings, and the wings' boxes still reach the ships' plane when banked 30 degrees.
		BossController controller = Boss<BossController>(boss, 40, EnemyMoveSpeed.Slow, new Vector3(30f, 20f, 40f));
		controller.gunList = Guns(boss, 180f, new Vector3(-10f, 0f, -20f), new Vector3(10f, 0f, -20f));
		controller.bossComponents = new List<BossComponentInfo> {
			Part(boss, "Left Wing", new Vector3(-30f, 0f, 0f), 12, 180f, 36f),
			Part(boss, "Right Wing", new Vector3(30f, 0f, 0f), 12, 180f, 36f) };
		SpawnInfo info = Spawn(Host.Prefab(boss), 1, -1, FlightPathDescriptor.Any);
		info.spawnPosition = new Vector3(0f, 0f, 450f);
		return info;
	}

	/// <summary>
	/// The four centre guns face 0, 90, 180 and 270, so each firing sends one shot in every
	/// direction. The segments trail 25 units apart behind the head, at z -25, -50 and -75.
	/// </summary>
	static SpawnInfo Worm()
	{
		GameObject boss = Make("Sky Worm", null, default(Vector3), "EnemyBoss");
		WormBossController controller = Boss<WormBossController>(boss, 30, EnemyMoveSpeed.Mid, new Vector3(30f, 20f, 30f));
		controller.shootDelay = 1f;
		controller.gunList = new List<GameObject> { Gun(boss, Vector3.zero, 0f), Gun(boss, Vector3.zero, 90f), Gun(boss, Vector3.zero, 180f), Gun(boss, Vector3.zero, 270f) };
		BossComponentInfo first = Part(boss, "Worm Segment 1", new Vector3(0f, 0f, -25f), 10, 90f);
		BossComponentInfo second = Part(boss, "Worm Segment 2", new Vector3(0f, 0f, -50f), 10, 270f);
		BossComponentInfo tail = Part(boss, "Worm Tail", new Vector3(0f, 0f, -75f), 10, 180f);
		// The tail is shielded by the two segments before it.
		tail.bossComponentObject.GetComponent<BossComponent>().shieldComponents = new List<BossComponentInfo> { first, second };
		controller.bossComponents = new List<BossComponentInfo> { first, second, tail };
		SpawnInfo info = Spawn(Host.Prefab(boss), 1, -1, FlightPathDescriptor.Any);
		info.spawnPosition = new Vector3(600f, 0f, 700f);
		return info;
	}

	/// <summary>
	/// Lifetime 6 and blink time 1.5 are the same for every power-up, and the pickup effect is a
	/// 0.3 s explosion prefab. In BuildGame's list, dropQuality rises from 0 for points to 90 for
	/// an extra life.
	/// </summary>
	static PowerUpInfo PowerUp(string name, string tag, int quality)
	{
		GameObject powerUp = Make(name, null, default(Vector3), tag);
		Mesh(powerUp, Mat(name));
		Box<Collider>(powerUp, new Vector3(12f, 12f, 12f));
		Particles(powerUp);
		PowerUpController controller = powerUp.AddComponent<PowerUpController>();
		controller.powerUpLifetime = 6f;
		controller.powerUpBlinkTime = 1.5f;
		controller.collectEffectPrefab = Explosion(name + " Pickup", 0.3f);
		PowerUpInfo info = new PowerUpInfo();
		info.powerUpPrefab = Host.Prefab(powerUp);
		info.dropQuality = quality;
		return info;
	}

	/// <summary>
	/// number % 4 gives how many of the three points get a spawn marker, which keeps the index
	/// within points. Segments 0 to 10 get 0, 1, 2, 3, 0, 1, 2, 3, 0, 1, 2 markers.
	/// </summary>
	static GameObject Segment(int number)
	{
		GameObject segment = Make("Ground " + number);
		Mesh(segment, Mat("Ground " + number));
		ScrollingSegment scrolling = segment.AddComponent<ScrollingSegment>();
		Vector3[] points = { new Vector3(-80f, 0f, -120f), new Vector3(70f, 0f, -60f), new Vector3(-20f, 0f, 40f) };
		for (int i = 0; i < number % 4; i++)
			scrolling.fixedSpawnPoints.Add(Make("Spawn Point", segment, points[i]));
		return Host.Prefab(segment);
	}

	static void BuildGame()
	{
		hitMaterial = Mat("Hit Flash");
		explosionPrefab = Explosion("Explosion", 0.5f);
		pointsPrefab = Text("Points", 0.4f, 1f);
		messagePrefab = Text("Message", 1f, 0.5f);

		GameObject camera = Make("Main Camera", null, new Vector3(0f, 240f, 60f), "MainCamera");
		// Pitch 90 points the camera straight down from 240 units up. The points texts made in
		// HandleDestruction are turned by the same 90 degrees on x so that they face it.
		camera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
		camera.AddComponent<Camera>();
		camera.AddComponent<FollowCamera>();

		// Music and sound start before the GameController, which applies the saved volumes to them.
		GameObject music = Make("Music");
		MusicController musicController = music.AddComponent<MusicController>();
		musicController.menuMusic = Sound(music, "Menu Music");
		musicController.gameMusic = Sound(music, "Game Music");
		musicController.bossMusic = Sound(music, "Boss Music");

		GameObject sounds = Make("Sound Effects");
		SFXController sfx = sounds.AddComponent<SFXController>();
		// Type.GetFields returns public fields, so every public GameObject field of SFXController
		// gets a child sound named after the field; a new field of that kind is filled with no
		// further code here.
		foreach (FieldInfo field in typeof(SFXController).GetFields())
		{
			if (field.FieldType == typeof(GameObject))
				field.SetValue(sfx, Sound(sounds, field.Name));
		}

		GameObject game = Make("Game Controller");
		GameController gameController = game.AddComponent<GameController>();
		gameController.playerPrefab = Player();
		// Bounds take a centre and a full size. The active zone, where enemies may shoot, spans x
		// -250 to 250 and z -35 to 255; the enemy bounds reach x ±400 and z -160 to 400.
		gameController.activeZone = new Bounds(new Vector3(0f, 0f, 110f), new Vector3(500f, 100f, 290f));
		gameController.projectileZoneBounds = new Bounds(new Vector3(0f, 0f, 120f), new Vector3(900f, 200f, 700f));
		gameController.enemyDestroyBounds = new Bounds(new Vector3(0f, 0f, 120f), new Vector3(800f, 200f, 560f));

		ScenarioManager scenario = game.AddComponent<ScenarioManager>();
		scenario.spawnList = new List<SpawnInfo> {
			Spawn(Enemy("Fighter", 3, EnemyMoveSpeed.Slow, EnemyShootType.Delay, 1.2f, ProjectileType.Normal, 10, 12f, new Vector3(0f, 0f, 8f)), 1, -1, FlightPathDescriptor.Obtuse),
			Spawn(Enemy("Drone", 1, EnemyMoveSpeed.MidSlow, EnemyShootType.Delay, 2f, ProjectileType.Normal, 5, 4f), 1, -1, FlightPathDescriptor.Any, true),
			Spawn(Enemy("Bomber", 6, EnemyMoveSpeed.VerySlow, EnemyShootType.Volley, 0.3f, ProjectileType.Normal, 25, 20f, new Vector3(-6f, 0f, 6f), new Vector3(6f, 0f, 6f)), 1, 4, FlightPathDescriptor.Obtuse),
			Spawn(Enemy("Gunship", 8, EnemyMoveSpeed.Slow, EnemyShootType.RandomFrequency, 1.5f, ProjectileType.Rocket, 40, 25f, new Vector3(0f, 0f, 8f)), 3, -1, FlightPathDescriptor.Any),
			Spawn(Enemy("Interceptor", 4, EnemyMoveSpeed.Fast, EnemyShootType.Delay, 0.8f, ProjectileType.Normal, 30, 15f, new Vector3(-3f, 0f, 6f), new Vector3(3f, 0f, 6f)), 15, -1, FlightPathDescriptor.Acute) };
		// The drop percentage is 101 and the score 250. isRare is set on the built prefab, so
		// AddScore receives true for its kills.
		GameObject rare = Enemy("Golden Saucer", 12, EnemyMoveSpeed.Mid, EnemyShootType.Delay, 1f, ProjectileType.Normal, 250, 101f, new Vector3(0f, 0f, 8f));
		rare.GetComponent<EnemyController>().isRare = true;
		scenario.rareSpawnPrefab = rare;
		scenario.minRareSpawnInterval = 60f;
		scenario.maxRareSpawnInterval = 120f;
		scenario.bossList = new List<SpawnInfo> { Battleship(), Worm() };
		scenario.structureSpawnList = new List<SpawnInfo> {
			Spawn(Structure("Turret", 5, EnemyShootType.Delay, 1.5f, ProjectileType.Normal, new Vector3(0f, 35f, 6f)), 1, -1, FlightPathDescriptor.Any),
			Spawn(Structure("Flak Tower", 8, EnemyShootType.Volley, 0.25f, ProjectileType.Normal, new Vector3(-4f, 35f, 6f), new Vector3(4f, 35f, 6f)), 2, -1, FlightPathDescriptor.Any),
			Spawn(Structure("Missile Silo", 10, EnemyShootType.RandomFrequency, 2f, ProjectileType.Rocket, new Vector3(0f, 35f, 6f)), 3, -1, FlightPathDescriptor.Any) };
		scenario.powerUpList = new List<PowerUpInfo> {
			PowerUp("Points Power-Up", "PointsPowerUp", 0),
			PowerUp("Hit Point Power-Up", "HitPointPowerUp", 20),
			PowerUp("Projectile Power-Up", "ProjectilePowerUp", 35),
			PowerUp("Damage Power-Up", "DamagePowerUp", 50),
			PowerUp("Shield Power-Up", "ShieldPowerUp", 65),
			PowerUp("Life Power-Up", "LifePowerUp", 90) };
		// Only the prefab is kept from this PowerUpInfo; its tag is "NukePowerUp".
		scenario.specialPowerUpPrefab = PowerUp("EMP Power-Up", "NukePowerUp", 0).powerUpPrefab;
		scenario.bossWarningPrefab = Text("Boss Warning", 2f, 0.3f);

		game.AddComponent<SocialController>();
		GameGUI gui = game.AddComponent<GameGUI>();
		gui.specialWeaponIcon = new Texture2D(171, 169) { name = "EMP icon" };

		EnvironmentScroller environment = Make("Environment").AddComponent<EnvironmentScroller>();
		for (int i = 0; i < 11; i++)
			environment.SegmentList.Add(Segment(i));
		GameObject sea = Make("Sea");
		Mesh(sea, Mat("Sea"));
		sea.AddComponent<WavesAnimator>().uvAnimationRate = new Vector2(0.05f, 0.02f);
		environment.scrollingSkyPrefab = Host.Prefab(sea);
		GameObject cloud = Make("Cloud");
		Mesh(cloud, Mat("Cloud", 0.6f));
		environment.cloudPrefab = Host.Prefab(cloud);
		environment.scrollSpeed = 40f;
		environment.seaScrollSpeed = 20f;

		// EnemyController.Begin finds this pool through its tag "EnemyProjectilePool1" with
		// FindGameObjectWithTag. Both pools are parked at y 600, z -300, away from the play area.
		// This one holds 100 plain shots and 30 rockets.
		GameObject enemyPool = Make("Enemy Projectile Pool", null, new Vector3(0f, 600f, -300f), "EnemyProjectilePool1");
		EnemyProjectilePool enemyProjectiles = enemyPool.AddComponent<EnemyProjectilePool>();
		enemyProjectiles.enemyProjectilePrefab = Projectile("Enemy Shot", "EnemyProjectile", true, ProjectileType.Normal, 120f);
		enemyProjectiles.enemyHomingPrefab = Projectile("Enemy Rocket", "EnemyProjectile", true, ProjectileType.Rocket, 120f);
		enemyProjectiles.poolSize = 100;
		enemyProjectiles.homingPoolSize = 30;

		PlayerProjectilePool playerProjectiles = Make("Player Projectile Pool", null, new Vector3(0f, 600f, -300f)).AddComponent<PlayerProjectilePool>();
		playerProjectiles.playerProjectilePrefab = Projectile("Player Shot", "PlayerProjectile", false, ProjectileType.Normal, 180f);
		playerProjectiles.poolSize = 80;
	}

	/// <summary>
	/// Each sound is a child of its controller's object and carries one AudioSource.
	/// </summary>
	static GameObject Sound(GameObject parent, string name)
	{
		GameObject sound = Make(name, parent);
		sound.AddComponent<AudioSource>();
		return sound;
	}
}
