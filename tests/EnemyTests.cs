/*
 * Plays the whole game through the stub host, frame by frame, and checks enemies, bosses,
 * power-ups, weapons, scenery, sound and the social reports. Each test starts through Play, often
 * changes ScenarioManager settings before clicking Play to get a quieter or faster run, then
 * advances time with Host.Frame or Host.Run and reads objects from Host.Objects, GUI text through
 * Play.Shows and log lines through a list installed as Host.Log. Frame counts and seconds convert
 * at 60 frames a second, the stub's fixed time step. The helpers keep no state of their own and
 * look up the player and scenario again on every call.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
	/// <summary>
	/// Looked up afresh on every use because a new game or a respawn replaces these objects; Player
	/// is null between the player's explosion and its respawn.
	/// </summary>
	static ScenarioManager Scenario { get { return Play.Find<ScenarioManager>(); } }
	static PlayerController Player { get { return Play.Find<PlayerController>(); } }

	static GameObject Named(string name)
	{
		return Host.Objects.FirstOrDefault(g => g.name == name);
	}

	static bool Says(string text)
	{
		// Compares whole texts, so a label "100" does not count as "10".
		return Host.Objects.Any(g => g.GetComponent<TextMesh>() != null && g.GetComponent<TextMesh>().text == text);
	}

	static GameObject[] PowerUps()
	{
		return Host.Objects.Where(g => g.GetComponent<PowerUpController>() != null).ToArray();
	}

	static Projectile[] Live(string tag)
	{
		// Shots whose pooled flag is set are left out, so only shots in play are returned; a shot
		// that hits a shielded target is pooled again at once.
		return Play.Tagged(tag).Select(g => g.GetComponent<Projectile>()).Where(p => !p.pooled).ToArray();
	}

	static GameObject PowerUp(string tag)
	{
		// Any tag that no entry of powerUpList carries falls back to the scenario's special
		// power-up prefab.
		return Scenario.powerUpList.Select(p => p.powerUpPrefab).FirstOrDefault(p => p.tag == tag) ?? Scenario.specialPowerUpPrefab;
	}

	// Drops a power-up on the player, who collects it in the next frame.
	static void Pick(string tag)
	{
		Object.Instantiate(PowerUp(tag), Player.transform.position, Quaternion.identity);
		Host.Frame();
	}

	// A shot that stands where it is fired: the player's, or an enemy's.
	static Projectile Shoot(Vector3 at, bool enemy = false)
	{
		// Enemy shots come from the enemy pool as Normal shots, the player's from the player pool;
		// either is put at ground height with the given x and z, and one frame runs so a hit has
		// landed before the caller looks.
		GameObject shot = enemy ? Play.Find<EnemyProjectilePool>().GetProjectile(ProjectileType.Normal) : Play.Find<PlayerProjectilePool>().GetProjectile();
		Projectile projectile = shot.GetComponent<Projectile>();
		projectile.Fire(new Vector3(at.x, 0f, at.z), Quaternion.identity, 0f, 1, 1f, false, ProjectileType.Normal);
		Host.Frame();
		return projectile;
	}

	static List<string> Log()
	{
		List<string> log = new List<string>();
		// Replaces any earlier sink, so the list holds only lines logged after this call; list.Add
		// serves directly as the Action<string>.
		Host.Log = log.Add;
		return log;
	}

	static T Boss<T>(int bossIndex) where T : EnemyController
	{
		Play.Start();
		// One level before each boss, levels of 0.1 s and no intermission bring the boss section
		// almost at once; 1000 hit points keep the player alive through the fight.
		Scenario.levelsBetweenBosses = 1;
		Scenario.levelDuration = 0.1f;
		Scenario.intermissionTime = 0f;
		// Keeps only the wanted boss of the two in the list: bossIndex 0 removes entry 1,
		// bossIndex 1 removes entry 0.
		Scenario.bossList.RemoveAt(1 - bossIndex);
		Play.Click("Play");
		Player.hitPoints = 1000;
		Host.Run(0.5f);
		return Play.Find<T>();
	}

	// How close the boss comes to a point of its flight in these seconds.
	static float Closest(Component boss, Vector3 target, float seconds)
	{
		float closest = float.MaxValue;
		// The distance is read before each frame, so seconds * 60 samples cover that many seconds:
		// 1.5 s gives 90 samples.
		for (int i = 0; i < seconds * 60; i++, Host.Frame())
			closest = System.Math.Min(closest, Vector3.Distance(boss.transform.position, target));
		return closest;
	}

	[Fact]
	public void WavesOfSuitableEnemiesFlyShootAndLeaveAndARareOneComes()
	{
		Play.Start();
		// Equal bounds leave no spread in the rare spawn interval, so whether the rare enemy has
		// come by the end of the run, 9.6 s in, does not rest on chance.
		Scenario.minRareSpawnInterval = Scenario.maxRareSpawnInterval = 8f;
		Play.Click("Play");
		Host.Run(3.1f);
		EnemyController fighter = Play.Find<EnemyController>();
		Assert.Equal("Fighter(Clone)", fighter.gameObject.name);
		Vector3 start = fighter.transform.position;
		Host.Run(1f);
		// 119 to 121 units in one second is a speed of about 120 a second.
		Assert.InRange(Vector3.Distance(start, fighter.transform.position), 119f, 121f);
		Assert.NotEmpty(Live("EnemyProjectile"));
		Host.Run(3.5f);
		Assert.Equal(10, Play.Tagged("Enemy").Count(e => e.name == "Drone(Clone)"));
		Host.Run(2f);
		// A destroyed Unity object compares equal to null, so this checks that the fighter has
		// left the field, and the zero kill count that it left unharmed.
		Assert.True(fighter == null);
		Assert.Equal(0, Play.Game.GetEnemiesKilled());
		Assert.NotNull(Named("Golden Saucer(Clone)"));
	}

	[Fact]
	public void ShotsFlashAndDamageAnEnemyThenItExplodesScoresAndRollsLoot()
	{
		Play.NewGame();
		// A drop chance over 100 makes the loot roll certain for every enemy made from this
		// prefab.
		Scenario.spawnList[0].spawnPrefab.GetComponent<EnemyController>().dropPercentage = 101f;
		Host.Hold("Fire1");
		Host.Run(4.72f);
		EnemyController fighter = Play.Find<EnemyController>();
		Assert.Equal(2, fighter.hitPoints);
		Assert.Equal("Hit Flash", fighter.GetComponent<MeshRenderer>().material.name);
		Host.Run(0.3f);
		Assert.True(fighter == null);
		Assert.Equal(10, Play.Game.GetScore());
		Assert.Equal(1, Play.Game.GetEnemiesKilled());
		Assert.True(Says("10"));
		Assert.NotNull(Named("Explosion(Clone)"));
		Assert.Equal("NukePowerUp", PowerUps().Single().tag);
	}

	[Fact]
	public void PowerUpsDriftBlinkAndExpireAndPickupsAreCounted()
	{
		Play.NewGame();
		// Starts at z = 100; at z = 90 a second later it has drifted 10 units a second towards
		// lower z.
		GameObject loot = (GameObject)Object.Instantiate(PowerUp("PointsPowerUp"), new Vector3(100f, 0f, 100f), Quaternion.identity);
		Host.Run(1f);
		Assert.InRange(loot.transform.position.z, 89.9f, 90.1f);
		Host.Run(4f);
		// Twenty frames, a third of a second, sampled 5 s after the drop: blinking means the
		// renderer is both on and off in that span.
		bool[] shown = new bool[20];
		for (int i = 0; i < shown.Length; i++, Host.Frame())
			shown[i] = loot.GetComponent<MeshRenderer>().enabled;
		Assert.Contains(true, shown);
		Assert.Contains(false, shown);
		Host.Run(1f);
		Assert.True(loot == null);

		Pick("ProjectilePowerUp");
		Assert.True(Says("More Bullets!"));
		Assert.NotNull(Named("Projectile Power-Up Pickup(Clone)"));
		Assert.Empty(PowerUps());
		Assert.Equal(1, Play.Game.GetPowerUpsCollected());
	}

	// The gaps between the volleys that leave the source's guns in these frames.
	static float[] Gaps(Component source, int frames)
	{
		List<float> times = new List<float>();
		// Shots already in flight go into the set first so they never count as a new volley.
		HashSet<Projectile> fired = new HashSet<Projectile>(Live("EnemyProjectile"));
		for (int i = 0; i < frames; i++, Host.Frame())
		{
			// ToArray runs fired.Add over every new shot before Any can stop at the first match;
			// without it, the rest of a volley would be new in the next frame and recorded as a
			// second volley.
			if (Live("EnemyProjectile").Where(fired.Add).ToArray().Any(p => Vector3.Distance(p.transform.position, source.transform.position) < 40f))
				times.Add(Play.Game.gameTime);
		}
		// Differences of consecutive times: volleys at 1.0, 2.2 and 3.4 s give gaps of 1.2 and
		// 1.2.
		return times.Skip(1).Select((t, i) => t - times[i]).ToArray();
	}

	// The gaps between the volleys that a lone enemy of the spawn list fires as it crosses the field.
	static float[] FiringGaps(int spawn, float shootDelay)
	{
		Play.Start();
		// A huge pattern interval keeps the scenario's own spawns away, so the placed enemy stays
		// alone.
		Scenario.maxPatternInterval = 1000f;
		Play.Click("Play");
		GameObject prefab = Scenario.spawnList[spawn].spawnPrefab;
		// Turned 90° about y, forward (0, 0, 1) becomes (1, 0, 0), so it starts at x = -240
		// heading across the field towards +x.
		EnemyController enemy = ((GameObject)Object.Instantiate(prefab, new Vector3(-240f, 0f, 150f), Quaternion.Euler(0f, 90f, 0f))).GetComponent<EnemyController>();
		enemy.shootDelay = shootDelay;
		enemy.Begin(new EnemyInfo());
		// 240 frames are four seconds.
		return Gaps(enemy, 240);
	}

	// A structure of the level's list, begun standing in the active zone.
	static StructureController Stand(int structure, float x)
	{
		GameObject built = (GameObject)Object.Instantiate(Scenario.structureSpawnList[structure].spawnPrefab, new Vector3(x, 0f, 150f), Quaternion.identity);
		StructureController controller = built.GetComponent<StructureController>();
		EnemyInfo info = new EnemyInfo();
		// This EnemyInfo is built by hand, so the pool its shots come from is named here.
		info.projectilePoolTag = "EnemyProjectilePool1";
		controller.Begin(info, 0f);
		return controller;
	}

	[Fact]
	public void EnemiesFireByDelayInVolleysOrAtRandomIntervals()
	{
		float[] delay = FiringGaps(0, 1.2f);
		// Three gaps of 1.2 s mean four volleys inside the four-second window.
		Assert.Equal(3, delay.Length);
		Assert.All(delay, g => Assert.InRange(g, 1.2f, 1.22f));
		float[] volley = FiringGaps(2, 0.3f);
		Assert.Contains(volley, g => g < 0.32f);
		Assert.Contains(volley, g => g > 1.9f);
		float[] random = FiringGaps(3, 0.5f);
		// With a 0.5 s delay, half to twice the delay is 0.25 to 1.0 s, with a frame of slack; a
		// spread over 0.2 s shows the gaps are not fixed.
		Assert.All(random, g => Assert.InRange(g, 0.25f, 1.02f));
		Assert.True(random.Max() - random.Min() > 0.2f);
	}

	[Fact]
	public void HpLifeAndPointsPowerUpsGiveTheirBonus()
	{
		Play.NewGame();
		Host.Run(1.5f);
		// The shot first takes a hit point off, so the HP power-up has one to give back.
		Shoot(Player.transform.position, true);
		Pick("HitPointPowerUp");
		Assert.True(Says("HP UP!"));
		Assert.Equal(3, Player.hitPoints);
		Pick("LifePowerUp");
		Assert.True(Says("1 UP!"));
		Assert.Equal(5, Play.Game.GetLives());
		Pick("PointsPowerUp");
		Assert.True(Says("100"));
		Assert.Equal(100, Play.Game.GetScore());
		Assert.Equal(3, Play.Game.GetPowerUpsCollected());
	}

	[Fact]
	public void RocketsHomeOnTheNearestEnemyOrThePlayerAndSpeedUp()
	{
		Play.NewGame();
		// Two damage power-ups turn the player's shots into rockets, as the upgrade test shows.
		Pick("DamagePowerUp");
		Pick("DamagePowerUp");
		// Turned 180°, the fighter at (100, 0, 200) faces towards lower z; a rocket reaching x
		// above 10 shows it steering towards that fighter.
		Object.Instantiate(Scenario.spawnList[0].spawnPrefab, new Vector3(100f, 0f, 200f), Quaternion.Euler(0f, 180f, 0f));
		Host.Hold("Fire1");
		Host.Run(0.5f);
		Host.Release("Fire1");
		Projectile rocket = Live("PlayerProjectile").First();
		float speed = rocket.speed;
		Host.Run(0.3f);
		Assert.Equal(ProjectileType.Rocket, rocket.projectileType);
		Assert.True(rocket.transform.position.x > 10f);
		Assert.True(rocket.speed > speed);

		float easy = EnemyRocketTurn();
		Assert.True(easy > 0f);
		// Levels a thousandth of a second long, with no boss for 100 levels, lift the difficulty
		// to 40 or more within the second.
		Scenario.levelDuration = 0.001f;
		Scenario.levelsBetweenBosses = 100;
		Host.Run(1f);
		Assert.True(Play.Game.GetDifficulty() >= 40);
		// At that difficulty an enemy rocket turns about five times as far in the same quarter
		// second.
		Assert.InRange(EnemyRocketTurn() / easy, 4.5f, 5.5f);
	}

	// How far an enemy rocket, fired past the player, turns towards it in a quarter second.
	static float EnemyRocketTurn()
	{
		Projectile rocket = Play.Find<EnemyProjectilePool>().GetProjectile(ProjectileType.Rocket).GetComponent<Projectile>();
		// Placed 100 units ahead and 100 to the side of the player and heading towards lower z,
		// the rocket must turn to reach it; its yaw change after a quarter second is the measure.
		rocket.Fire(Player.transform.position + new Vector3(100f, 0f, 100f), Quaternion.Euler(0f, 180f, 0f), 150f, 1, 3f, false, ProjectileType.Rocket);
		Host.Run(0.25f);
		return rocket.transform.eulerAngles.y - 180f;
	}

	[Fact]
	public void EmpClearsEnemyShotsAndDeals50DamageToEveryEnemy()
	{
		Play.NewGame();
		List<string> log = Log();
		Host.Run(7.5f);
		Pick("NukePowerUp");
		Assert.True(Says("EMP Enabled!"));
		Host.Frame();
		Assert.True(Play.Shows("(EMP icon)"));
		EnemyController[] enemies = Play.Tagged("Enemy").Select(e => e.GetComponent<EnemyController>()).ToArray();
		// 60 hit points leave 10 after the EMP's 50 damage, while every other enemy ends at 0.
		enemies[0].hitPoints = 60;
		Assert.NotEmpty(Live("EnemyProjectile"));
		Host.Hold("Fire2");
		Host.Frame();
		Host.Release("Fire2");
		Assert.Empty(Live("EnemyProjectile"));
		Assert.Equal(10, enemies[0].hitPoints);
		Assert.All(enemies.Skip(1), e => Assert.Equal(0, e.hitPoints));
		Assert.False(Player.hasSpecialWeapon);
		Assert.NotNull(Named("EMP Flash(Clone)"));
		Host.Frame();
		Assert.False(Play.Shows("(EMP icon)"));
		Host.Run(0.2f);
		Assert.Equal(enemies.Length - 1, Play.Game.GetEnemiesKilled());

		Pick("NukePowerUp");
		// Input.mousePosition counts y from the bottom and GUI rectangles from the top: on the
		// stub's 1920×1080 screen, (1545, 90) is GUI point (1545, 990), inside the EMP icon at x
		// 1460 to 1631 and y 902 to 1071.
		Host.SetMouse(1545f, 90f);
		Host.Hold("Fire1");
		Host.Frame();
		Assert.False(Player.hasSpecialWeapon);
		// Ending the game with Forfeit and running one frame is what brings the achievement line
		// into the log.
		Play.Game.Forfeit();
		Host.Frame();
		Assert.Contains("Achievement unlocked: achievement_killed_a_whole_swarm", log);
	}

	[Fact]
	public void ShieldFollowsThePlayerBlocksDamageAndDropsUnlessRefreshed()
	{
		Play.NewGame();
		// Gamepad controls make the Horizontal axis set below move the player.
		Play.Game.gameControls = GameControls.Gamepad;
		Host.Run(1.5f);
		Pick("ShieldPowerUp");
		GameObject loop = Named("Shield Loop(Clone)");
		Assert.NotNull(Named("Shield Spawn(Clone)"));
		Host.Frame();
		Assert.True(Play.Shows("Shield"));
		Shoot(Player.transform.position, true);
		Assert.Equal(3, Player.hitPoints);
		Host.SetAxis("Horizontal", 1f);
		Host.Run(0.5f);
		Host.SetAxis("Horizontal", 0f);
		// The stub's Vector3 equality allows a difference under 1e-5, so the loop must follow the
		// player exactly.
		Assert.Equal(Player.transform.position, loop.transform.position);
		Host.Run(4f);
		// Picked again 4.5 s after the first, the shield is still up 5 s later, is gone 1.5 s
		// after that and down 2 s later still.
		Pick("ShieldPowerUp");
		Host.Run(5f);
		Assert.True(Player.shieldUp);
		Assert.True(loop != null);
		Host.Run(1.5f);
		Assert.True(loop == null);
		Assert.NotNull(Named("Shield Drop(Clone)"));
		Host.Run(2f);
		Assert.False(Player.shieldUp);
		Shoot(Player.transform.position, true);
		Assert.Equal(2, Player.hitPoints);
	}

	[Fact]
	public void HitsCostHpThenThePlayerExplodesAndRespawnsBlinkingWithALifeLess()
	{
		Play.NewGame();
		// Fired in the first frame, the shot leaves 3 hit points; the same shot 1.5 s later costs
		// one.
		Shoot(Vector3.zero, true);
		Assert.Equal(3, Player.hitPoints);
		Host.Run(1.5f);
		Shoot(Vector3.zero, true);
		Assert.Equal(2, Player.hitPoints);
		Assert.Equal("Hit Flash", Player.GetComponent<MeshRenderer>().material.name);
		Assert.NotNull(Named("Damage Indicator(Clone)"));
		Host.Run(0.3f);
		// An enemy placed on the player at the origin costs a hit point by touch, as a shot does.
		Object.Instantiate(Scenario.spawnList[0].spawnPrefab, Vector3.zero, Quaternion.identity);
		Host.Frame();
		Assert.Equal(1, Player.hitPoints);
		Host.Run(0.3f);
		Shoot(Vector3.zero, true);
		Host.Frame();
		Assert.True(Player.playerDead);
		Assert.NotNull(Named("Explosion(Clone)"));
		Host.Run(0.3f);
		Assert.Null(Player);
		Host.Run(0.5f);
		Assert.Equal(3, Play.Game.GetLives());
		// Alpha below 1 is the respawn blink, during which the next shot costs nothing.
		Assert.True(Player.GetComponent<MeshRenderer>().material.color.a < 1f);
		Shoot(Vector3.zero, true);
		Assert.Equal(3, Player.hitPoints);
	}

	[Fact]
	public void StructuresScrollShootAndTakeDamageInTheActiveZoneThenLeaveAWreck()
	{
		Play.Start();
		Scenario.maxPatternInterval = 1000f;
		Play.Click("Play");
		Player.hitPoints = 1000;
		StructureController structure = null;
		// Gives the first structure up to 1800 frames, 30 s, to appear.
		for (int i = 0; i < 1800 && structure == null; i++, Host.Frame())
			structure = Play.Find<StructureController>();
		Vector3 start = structure.transform.position;
		// It appears beyond z = 255, outside the active zone, where the shot fired into it next
		// stays in play.
		Assert.True(start.z > 255f);
		Projectile shot = Shoot(start);
		Assert.False(shot.pooled);
		int hitPoints = structure.hitPoints;
		Host.Run(1f);
		// 39 to 42 units in a second is the scroll speed, about 40 a second.
		Assert.InRange(start.z - structure.transform.position.z, 39f, 42f);
		Assert.Empty(Live("EnemyProjectile"));
		// At 40 units a second this brings it down to z = 200, where it has begun firing.
		Host.Run((structure.transform.position.z - 200f) / 40f);
		Assert.NotEmpty(Live("EnemyProjectile"));
		// Each shot from Shoot deals 1 damage, so hitPoints shots are enough to destroy it.
		for (int i = 0; i < hitPoints; i++)
			Shoot(structure.transform.position);
		Host.Run(0.2f);
		Assert.True(structure == null);
		Assert.NotNull(Host.Objects.FirstOrDefault(g => g.name.EndsWith("Wreck(Clone)")));
		Assert.Equal(10, Play.Game.GetScore());

		// The Flak Tower fires in volleys; the Missile Silo at random, from half to twice its delay.
		float[] volley = Gaps(Stand(1, -150f), 360);
		Assert.Contains(volley, g => g < 0.3f);
		Assert.Contains(volley, g => g > 2.4f);
		float[] random = Gaps(Stand(2, 150f), 600);
		Assert.NotEmpty(random);
		Assert.All(random, g => Assert.InRange(g, 1f, 4.05f));
	}

	[Fact]
	public void LevelTimeRaisesTheDifficultyAndABossSectionFollows()
	{
		Play.Start();
		Scenario.levelDuration = 1f;
		Play.Click("Play");
		Host.Run(0.9f);
		Assert.Equal(1, Play.Game.GetDifficulty());
		Host.Run(0.2f);
		Assert.Equal(2, Play.Game.GetDifficulty());
		Host.Run(1f);
		Assert.Equal(3, Play.Game.GetDifficulty());
		Assert.False(Says("Boss Incoming!"));
		Host.Run(1f);
		Assert.True(Says("Boss Incoming!"));
		AudioSource warning = Play.Find<SFXController>().bossWarningSound.GetComponent<AudioSource>();
		Assert.True(warning.isPlaying);
		Assert.Equal(0.9f, warning.pitch);
		Host.Run(4.5f);
		Assert.Equal(3, Play.Game.GetDifficulty());
		Assert.NotEmpty(Play.Tagged("EnemyBoss"));
		Assert.True(Play.Shows("Boss HP:"));
	}

	[Fact]
	public void BattleshipFightsThroughItsShieldComponentsThenDies()
	{
		BossController boss = Boss<BossController>(0);
		Assert.True(Play.Shows("Boss HP: 64 / 64"));
		// The boss must come within 4 units of each point of its flight during these 1.5 s
		// windows.
		Assert.InRange(Closest(boss, new Vector3(100f, -100f, 300f), 1.5f), 0f, 4f);
		Assert.Empty(Live("EnemyProjectile"));
		Assert.InRange(Closest(boss, new Vector3(0f, 0f, 300f), 1.5f), 0f, 4f);
		Host.Run(1.5f);
		Assert.NotEmpty(Live("EnemyProjectile"));
		// While its shield components stand, a shot at the hull is used up yet the hull keeps its
		// 40 hit points.
		Assert.True(Shoot(boss.transform.position).pooled);
		Assert.Equal(40, boss.hitPoints);

		// In its banked hold at (100, 0, 180) each wing stands 15 off the ships' plane: the ship, flown under one
		// with Fire1 held, takes it down there.
		Play.Game.gameControls = GameControls.Gamepad;
		BossComponent wing = boss.bossComponents[0].bossComponentObject.GetComponent<BossComponent>();
		bool wasBanked = false;
		// Up to 900 frames, 15 s; the loop ends when the wing is down, or when the boss leaves its
		// banked hold after having been in it.
		for (int i = 0; i < 900 && wing.hitPoints > 0; i++)
		{
			bool banked = Vector3.Distance(boss.transform.position, new Vector3(100f, 0f, 180f)) < 5f && Mathf.Abs(wing.transform.position.y) > 14.9f;
			if (wasBanked && !banked)
				break;
			wasBanked = banked;
			if (banked)
				Host.Hold("Fire1");
			// Steers by a third of the x gap to the wing: 6 units to the right gives 2, clamped to
			// full right, and within 3 units the input eases off.
			Host.SetAxis("Horizontal", Mathf.Clamp((wing.transform.position.x - Player.transform.position.x) / 3f, -1f, 1f));
			Host.Frame();
		}
		Host.Release("Fire1");
		Host.SetAxis("Horizontal", 0f);
		Assert.True(wasBanked);
		Assert.Equal(0, wing.hitPoints);
		// Twelve shots bring down the second component; only then does a hull shot count, 40 to
		// 39.
		for (int i = 0; i < 12; i++)
			Shoot(boss.bossComponents[1].bossComponentObject.transform.position);
		Host.Run(0.2f);
		Shoot(boss.transform.position);
		Assert.Equal(39, boss.hitPoints);
		Host.Frame();
		Assert.True(Play.Shows("Boss HP: 39 / 64"));
		// Phase two: its own guns fire at half the delay.
		Assert.Contains(Gaps(boss, 360), g => g > 0.59f && g < 0.64f);
		boss.ApplyDamage(39);
		Host.Run(2f);
		Assert.True(boss != null);
		// Two seconds after the fatal damage the difficulty is still 2 and the boss still there;
		// 1.5 s later it has gone.
		Assert.Equal(2, Play.Game.GetDifficulty());
		Host.Run(1.5f);
		Assert.True(boss == null);
		Assert.Equal(500, Play.Game.GetScore());
		Assert.Equal(1, Play.Game.GetBossKills());
		Assert.Equal(2, PowerUps().Length);
		Host.Run(1f);
		MusicController music = Play.Find<MusicController>();
		Assert.False(music.bossMusic.GetComponent<AudioSource>().isPlaying);
		Assert.True(music.gameMusic.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void WormFliesItsIntroAndDiamondFiresThroughItsSegmentsThenQuadFireAndDies()
	{
		WormBossController worm = Boss<WormBossController>(1);
		Assert.True(Play.Shows("Boss HP: 60 / 60"));
		Assert.InRange(Closest(worm, new Vector3(400f, -100f, 700f), 1f), 0f, 8f);
		Assert.InRange(Closest(worm, new Vector3(-500f, 0f, 275f), 1f), 0f, 40f);
		Vector3 corner = new Vector3(800f, 0f, -50f);
		float far = Vector3.Distance(worm.transform.position, corner);
		Host.Run(1.5f);
		// Over 1.5 s the worm closes on the corner by about 300 units, some 200 a second.
		Assert.InRange(far - Vector3.Distance(worm.transform.position, corner), 295f, 305f);
		Assert.NotEmpty(Live("EnemyProjectile"));
		BossComponent[] parts = worm.bossComponents.Select(c => c.bossComponentObject.GetComponent<BossComponent>()).ToArray();
		// With the first two segments standing, a shot at the third is used up yet leaves its 10
		// hit points.
		Assert.True(Shoot(parts[2].transform.position).pooled);
		Assert.Equal(10, parts[2].hitPoints);
		for (int i = 0; i < 20; i++)
			Shoot(parts[i % 2].transform.position);
		Host.Run(0.2f);
		for (int i = 0; i < 10; i++)
			Shoot(parts[2].transform.position);
		Assert.Equal(0, parts[2].hitPoints);
		HashSet<Projectile> old = new HashSet<Projectile>(Live("EnemyProjectile"));
		Projectile[] burst = new Projectile[0];
		for (int i = 0; i < 900 && burst.Length == 0; i++, Host.Frame())
			burst = Live("EnemyProjectile").Except(old).ToArray();
		Assert.Equal(4, burst.Length);
		// The four shots' forward vectors cancel to near zero, so they fly in evenly opposed
		// directions.
		Assert.InRange(burst.Aggregate(Vector3.zero, (sum, p) => sum + p.transform.forward).magnitude, 0f, 0.01f);
		worm.ApplyDamage(30);
		Host.Run(2.5f);
		Assert.True(worm != null);
		Host.Run(1f);
		Assert.True(worm == null);
		Assert.Equal(500, Play.Game.GetScore());
		Assert.Equal(1, Play.Game.GetBossKills());
		Assert.Equal(2, PowerUps().Length);
	}

	[Fact]
	public void ShotSoundsAlternateInTheirPitchRangeAtTheSfxVolumeAndAreSilentWhenAudioIsOff()
	{
		Play.NewGame();
		SFXController sfx = Play.Find<SFXController>();
		AudioSource one = sfx.playerProjectileSound1.GetComponent<AudioSource>(), two = sfx.playerProjectileSound2.GetComponent<AudioSource>();
		Host.Hold("Fire1");
		Host.Run(0.55f);
		Assert.True(one.isPlaying);
		Assert.False(two.isPlaying);
		Assert.InRange(one.pitch, 0.9f, 1.1f);
		Assert.Equal(0.5f, one.volume);
		Host.Run(0.1f);
		Assert.True(two.isPlaying);

		// A second game: Audio is toggled off on the options page and Back stores it before Play.
		Play.Start();
		Play.Click("Options");
		Play.Click("Audio");
		Play.Click("Back");
		Play.Click("Play");
		Host.Hold("Fire1");
		Host.Run(1f);
		Assert.False(Play.Find<SFXController>().playerProjectileSound1.GetComponent<AudioSource>().isPlaying);
	}

	static void RunTo(float gameTime)
	{
		// Runs by the game's own clock rather than by a frame count.
		while (Play.Game.gameTime < gameTime)
			Host.Frame();
	}

	static GameObject[] All(string name)
	{
		// A prefix match, so clones such as "Ground(Clone)" are found.
		return Host.Objects.Where(g => g.name.StartsWith(name)).ToArray();
	}

	[Fact]
	public void GroundScrollsAndIsReplacedTheSeaLoopsAndCloudsDriftTurnAndGo()
	{
		Play.Start();
		// At 100 units a second a cloud moves 99 to 101 units in the one-second check below.
		Play.Find<EnvironmentScroller>().cloudScrollSpeed = 100f;
		GameObject[] ground = All("Ground"), sea = All("Sea");
		float z = ground[2].transform.position.z;
		Host.Run(1f);
		Assert.InRange(z - ground[2].transform.position.z, 39.9f, 40.1f);
		RunTo(8f);
		Assert.True(ground[2] == null);
		GameObject replacement = All("Ground").Except(ground).Single();
		Assert.InRange(replacement.transform.position.z, 560f, 600f);
		GameObject cloud = null;
		for (int i = 0; i < 600 && (cloud = Named("Cloud(Clone)")) == null; i++)
			Host.Frame();
		Vector3 at = cloud.transform.position;
		float turn = cloud.transform.eulerAngles.y;
		Host.Run(1f);
		Assert.InRange(at.z - cloud.transform.position.z, 99f, 101f);
		Assert.InRange(cloud.transform.eulerAngles.y - turn, 14.9f, 15.1f);
		Host.Run(5.5f);
		Assert.True(cloud == null);
		RunTo(15.5f);
		Assert.InRange(sea[2].transform.position.z, 580f, 600f);
	}

	static float Alpha(GameObject go)
	{
		return go.GetComponent<MeshRenderer>().material.color.a;
	}

	[Fact]
	public void ExplosionsMoveAndEndTextsFadeAndGrowFlashesFadeInAndOutWavesPulseAndScroll()
	{
		Play.NewGame();
		Host.Run(3.5f);
		Player.hasSpecialWeapon = true;
		Host.Hold("Fire2");
		// 0.15 s after Fire2 with the special weapon, the EMP has made a flash, an explosion and a
		// floating text to watch.
		Host.Run(0.15f);
		GameObject flash = Named("EMP Flash(Clone)"), explosion = Named("Explosion(Clone)"), sea = Named("Sea(Clone)");
		TextMesh text = Play.Find<TextMesh>();
		Vector3 at = explosion.transform.position;
		float scale = text.transform.localScale.x, glow = Alpha(flash), waves = Alpha(sea), offset = sea.GetComponent<MeshRenderer>().material.GetTextureOffset("_MainTex").x;
		Host.Run(0.3f);
		Assert.NotEqual(at, explosion.transform.position);
		Assert.True(text.transform.localScale.x > scale);
		Assert.True(Alpha(flash) > glow);
		Assert.NotEqual(waves, Alpha(sea));
		Assert.True(sea.GetComponent<MeshRenderer>().material.GetTextureOffset("_MainTex").x > offset);
		Host.Run(0.3f);
		Assert.True(explosion == null);
		Assert.True(text.color.a < 1f);
		Host.Run(0.5f);
		glow = Alpha(flash);
		Host.Run(0.2f);
		Assert.True(Alpha(flash) < glow);
		Host.Run(0.7f);
		Assert.True(flash == null);
		Assert.True(text == null);
	}

	[Fact]
	public void SocialSignsInReportsTheGameAndShowsAchievementsAndHighScores()
	{
		Play.NewGame();
		List<string> log = Log();
		Player.hasSpecialWeapon = true;
		Host.Hold("Fire2");
		Host.Frame();
		Play.Game.Forfeit();
		Host.Frame();
		Assert.Contains("Achievement unlocked: achievement_nuke", log);
		Play.Click("Continue");
		Play.Click("Achievements");
		Assert.Contains("Achievements: achievement_nuke 100", log);
		Play.Click("High Scores");
		Assert.Contains("High scores: leaderboard_high_score " + Play.Game.GetFinalScore(), log);
	}

	[Fact]
	public void EachLevelShortensThePatternIntervalDownToItsMinimum()
	{
		Play.Start();
		Scenario.spawnList.RemoveAll(s => s.isSwarm);
		Scenario.levelDuration = 3f;
		Scenario.levelsBetweenBosses = 100;
		Scenario.intermissionTime = 1f;
		Scenario.maxPatternInterval = 1f;
		Scenario.patternIntervalDecrement = 0.25f;
		Scenario.minimumPatternInterval = 0.5f;
		Play.Click("Play");
		Player.hitPoints = 1000;
		SortedDictionary<int, float> gaps = new SortedDictionary<int, float>();
		HashSet<GameObject> seen = new HashSet<GameObject>();
		float last = 0f;
		int level = 1;
		while (Play.Game.gameTime < 12f)
		{
			Host.Frame();
			// Where(seen.Add) marks every enemy seen once, so only frames with a newly spawned
			// enemy go on.
			if (!Play.Tagged("Enemy").Where(seen.Add).Any())
				continue;
			float gap = Play.Game.gameTime - last;
			// A gap counts only if the difficulty has not changed since the previous spawn, so
			// pauses across a level change or intermission are left out.
			if (Play.Game.GetDifficulty() == level)
				gaps[level] = gaps.ContainsKey(level) ? System.Math.Min(gaps[level], gap) : gap;
			last = Play.Game.gameTime;
			level = Play.Game.GetDifficulty();
		}
		// Rounded to the nearest 0.05: 0.7333 gives 14.67, rounded to 15, so 0.75; levels 1 to 4
		// go 1.0, 0.75, then stop at the 0.5 minimum.
		Assert.Equal(new[] { 1f, 0.75f, 0.5f, 0.5f }, gaps.Values.Select(g => Mathf.RoundToInt(g * 20) / 20f));
	}

	[Fact]
	public void EnemiesComeOnlyFromTheirSpawnDifficultyUpToTheirMaxDifficulty()
	{
		Play.Start();
		Scenario.spawnList.RemoveAll(s => s.isSwarm);
		Scenario.levelDuration = 1f;
		Scenario.levelsBetweenBosses = 100;
		Scenario.intermissionTime = 0f;
		Scenario.maxPatternInterval = Scenario.minimumPatternInterval = 0.25f;
		Play.Click("Play");
		Player.hitPoints = 100000;
		// A pattern spawns its enemies up to 1.6 s after it is chosen: each enemy was chosen at a level from the one
		// of 1.7 s before to the one now.
		List<int> levels = new List<int>();
		HashSet<GameObject> seen = new HashSet<GameObject>();
		HashSet<string> kinds = new HashSet<string>();
		while (Play.Game.GetDifficulty() < 20)
		{
			Host.Frame();
			levels.Add(Play.Game.GetDifficulty());
			// 102 frames back is 1.7 s at 60 frames a second; in the first 1.7 s it is the first
			// recorded level.
			int before = levels[System.Math.Max(0, levels.Count - 102)];
			foreach (GameObject enemy in Play.Tagged("Enemy").Where(seen.Add))
			{
				SpawnInfo spawn = Scenario.spawnList.Single(s => s.spawnPrefab.name + "(Clone)" == enemy.name);
				kinds.Add(enemy.name);
				Assert.True(levels.Last() >= spawn.spawnDifficulty, enemy.name + " at " + levels.Last());
				Assert.True(spawn.spawnMaxDifficulty == -1 || before <= spawn.spawnMaxDifficulty, enemy.name + " at " + before);
			}
		}
		// Every spawn entry must have appeared at least once before difficulty 20.
		Assert.Equal(Scenario.spawnList.Count, kinds.Count);
	}

	[Fact]
	public void AKilledBossRaisesTheDifficultyAndTheNextBossComesLevelsBetweenBossesLater()
	{
		Play.Start();
		Scenario.levelDuration = 1f;
		Scenario.levelsBetweenBosses = 2;
		Play.Click("Play");
		Player.hitPoints = 1000;
		Host.Run(2.1f);
		Assert.True(Says("Boss Incoming!"));
		Host.Run(4.5f);
		Assert.Equal(2, Play.Game.GetDifficulty());
		EnemyController boss = Play.Find<EnemyController>();
		foreach (BossComponent part in boss.GetComponentsInChildren<BossComponent>())
			part.ApplyDamage(99);
		boss.ApplyDamage(99);
		Host.Run(0.2f);
		Assert.Equal(3, Play.Game.GetDifficulty());
		Host.Run(1.2f);
		Assert.Equal(4, Play.Game.GetDifficulty());
		Host.Run(1f);
		Assert.True(Says("Boss Incoming!"));
		Host.Run(4.5f);
		Assert.Equal(4, Play.Game.GetDifficulty());
		Assert.True(boss == null);
		Assert.NotNull(Play.Find<EnemyController>());
	}

	static string[] Roll(float dropPercentage, float forcedQuality, int times = 40)
	{
		GameObject[] before = PowerUps();
		for (int i = 0; i < times; i++)
			Scenario.LootRoll(Vector3.zero, dropPercentage, forcedQuality);
		return PowerUps().Except(before).Select(g => g.tag).ToArray();
	}

	[Fact]
	public void LootRollDropsByPercentageAndFiltersByQuality()
	{
		Play.Start();
		Assert.Empty(Roll(0f, 100f));
		// Forty rolls at 50% give 20 drops on average; 5 to 35 leaves wide room for chance.
		Assert.InRange(Roll(50f, 100f).Length, 5, 35);
		string[] low = Roll(100f, 34f);
		Assert.Equal(40, low.Length);
		// A forced quality of 34 limits the drops to the HP and points power-ups.
		Assert.Equal(new[] { "HitPointPowerUp", "PointsPowerUp" }, low.Distinct().OrderBy(t => t));
		Assert.Contains("LifePowerUp", Roll(100f, 100f));
		Assert.Contains(Roll(100f, 1f), t => t != "PointsPowerUp");
	}

	[Fact]
	public void ProjectilePoolsHandOutEachShotOfItsTypeInTurnAndStartOver()
	{
		Play.Start();
		EnemyProjectilePool enemy = Play.Find<EnemyProjectilePool>();
		GameObject[] shots = Enumerable.Range(0, 101).Select(i => enemy.GetProjectile(ProjectileType.Normal)).ToArray();
		GameObject[] rockets = Enumerable.Range(0, 31).Select(i => enemy.GetProjectile(ProjectileType.Rocket)).ToArray();
		// The pools hold 100 normal shots, 30 rockets and 80 player shots; the call after the last
		// gives the first again and the next one the second.
		Assert.Equal(100, shots.Distinct().Count());
		Assert.Same(shots[0], shots[100]);
		Assert.Same(shots[1], enemy.GetProjectile(ProjectileType.Normal));
		Assert.Equal(30, rockets.Distinct().Count());
		Assert.Same(rockets[0], rockets[30]);
		Assert.All(rockets, r => Assert.Equal(ProjectileType.Rocket, r.GetComponent<Projectile>().projectileType));
		Assert.All(shots, s => Assert.Equal(ProjectileType.Normal, s.GetComponent<Projectile>().projectileType));
		// The enemy pool has no NormalPower shots and gives null for them.
		Assert.Null(enemy.GetProjectile(ProjectileType.NormalPower));
		PlayerProjectilePool player = Play.Find<PlayerProjectilePool>();
		GameObject[] own = Enumerable.Range(0, 81).Select(i => player.GetProjectile()).ToArray();
		Assert.Equal(80, own.Distinct().Count());
		Assert.Same(own[0], own[80]);
		Assert.All(own, s => Assert.Equal("PlayerProjectile", s.tag));
	}

	static Projectile[] Volley()
	{
		Host.Run(1.2f);
		// Fire1 is held for a single frame so one volley is fired.
		Host.Hold("Fire1");
		Host.Frame();
		Host.Release("Fire1");
		return Live("PlayerProjectile");
	}

	static void Fired(int shots, ProjectileType type, int damage)
	{
		Projectile[] volley = Volley();
		Assert.Equal(shots, volley.Length);
		Assert.All(volley, p => Assert.Equal(type, p.projectileType));
		Assert.All(volley, p => Assert.Equal(damage, p.damage));
	}

	[Fact]
	public void WeaponUpgradesToFiveGunsAndThroughPowerToRocketsAndReportsTheFullUpgrade()
	{
		Play.NewGame();
		List<string> log = Log();
		Fired(2, ProjectileType.Normal, 1);
		Pick("DamagePowerUp");
		// One damage power-up gives NormalPower shots of 2 damage, two give rockets, four give
		// RocketPower, and two projectile power-ups raise the guns from two to five.
		Fired(2, ProjectileType.NormalPower, 2);
		Pick("DamagePowerUp");
		Assert.True(Says("Homing Rockets!"));
		Fired(2, ProjectileType.Rocket, 1);
		Pick("DamagePowerUp");
		Pick("DamagePowerUp");
		Fired(2, ProjectileType.RocketPower, 2);
		Pick("ProjectilePowerUp");
		Assert.True(Says("More Bullets!"));
		Pick("ProjectilePowerUp");
		Fired(5, ProjectileType.RocketPower, 2);
		Play.Game.Forfeit();
		Host.Frame();
		Assert.Contains("Achievement unlocked: achievement_full_upgrade", log);

		// A second game shows the same achievement also comes after one projectile and three
		// damage power-ups.
		Play.NewGame();
		log = Log();
		Pick("ProjectilePowerUp");
		for (int i = 0; i < 3; i++)
			Pick("DamagePowerUp");
		Play.Game.Forfeit();
		Host.Frame();
		Assert.Contains("Achievement unlocked: achievement_full_upgrade", log);
	}
}
