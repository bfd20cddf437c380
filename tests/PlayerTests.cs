/*
 * Xunit tests that drive the game through the Play and Host helpers: they start scenes, click menu
 * buttons, set axes, mouse and keys, and step frames, then check positions, PlayerPrefs, HUD text
 * and music. Each test starts a scene with Play.Start or Play.NewGame; StartWith sets
 * GameController fields between Start and the Play click so the new game uses them. The static
 * helpers wrap common input patterns and read back the player ship, live projectiles and the three
 * music sources, so the tests themselves hold only the expected numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests
{
	/// <summary>
	/// Reads the player fresh on each access, because after a death or a restart GetPlayer can
	/// return a different object.
	/// </summary>
	static Transform Ship { get { return Play.Game.GetPlayer().transform; } }

	/// <summary>
	/// The settings callback runs after Start and before the Play click, so values such as control
	/// mode or thresholds are already set when the game begins.
	/// </summary>
	static void StartWith(Action<GameController> settings)
	{
		Play.Start();
		settings(Play.Game);
		Play.Click("Play");
	}

	/// <summary>
	/// Fire1 is held and never released here, so calls in a row act as one continuous drag. A test
	/// ends the drag by releasing Fire1 and stepping a frame.
	/// </summary>
	static void Touch(float x, float y)
	{
		Host.SetMouse(x, y);
		Host.Hold("Fire1");
		Host.Frame();
	}

	static void Press(KeyCode key)
	{
		Host.PressKey(key);
		Host.Frame();
	}

	/// <summary>
	/// Start is released without another frame, so the next call holds it again from a released
	/// state.
	/// </summary>
	static void PressStart()
	{
		Host.Hold("Start");
		Host.Frame();
		Host.Release("Start");
	}

	// menu, game, boss
	static AudioSource[] Tracks()
	{
		MusicController music = Play.Find<MusicController>();
		return new[] { music.menuMusic, music.gameMusic, music.bossMusic }.Select(track => track.GetComponent<AudioSource>()).ToArray();
	}

	/// <summary>
	/// Pooled projectiles keep their tag, so they are filtered out by their pooled flag and only
	/// shots in flight remain.
	/// </summary>
	static List<Projectile> Flying(string tag = "PlayerProjectile")
	{
		return Play.Tagged(tag).Select(shot => shot.GetComponent<Projectile>()).Where(shot => !shot.pooled).ToList();
	}

	/// <summary>
	/// Zeroes hit points every frame while the game is Playing, stopping after 900 frames at most.
	/// The null check covers frames when no player object exists.
	/// </summary>
	static void LoseAllLives()
	{
		for (int frame = 0; frame < 900 && Play.Game.gameState == GameController.GameState.Playing; frame++)
		{
			GameObject player = Play.Game.GetPlayer();
			if (player != null)
				player.GetComponent<PlayerController>().hitPoints = 0;
			Host.Frame();
		}
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
		// Compares whole vectors with a distance tolerance of 0.001 rather than exact equality, so
		// small float differences don't fail the test.
		Assert.True((expected - actual).magnitude < 0.001f, "expected " + expected + ", was " + actual);
	}

	static void AssertShows(params string[] lines)
	{
		foreach (string line in lines)
			Assert.True(Play.Shows(line), line + " not in: " + string.Join(" | ", Host.Screen));
	}

	[Fact]
	public void MenuShowsRecordsAndButtonsWithMenuMusicOverFlyingEnemiesAndScrollingGround()
	{
		Play.Start();
		PlayerPrefs.SetInt("HiScore", 1234);
		PlayerPrefs.SetInt("Stage", 3);
		PlayerPrefs.SetInt("EXP", 56);
		// Before any frames run, the camera x lies between -64 and -1. After 4 seconds it must
		// have settled at exactly -65.
		Assert.InRange(Camera.main.transform.position.x, -64f, -1f);
		Transform ground = Play.Find<ScrollingSegment>().transform;
		float groundZ = ground.position.z;
		Host.Run(4f);
		AssertShows("Top-Down Shooter", "Hi-Score: 1234 (Stage 3)", "EXP: 56", "[Play]", "[Options]", "[Achievements]", "[High Scores]");
		Near(new Vector3(-65f, 240f, 105f), Camera.main.transform.position);
		AudioSource[] music = Tracks();
		Assert.True(music[0].isPlaying);
		Assert.False(music[1].isPlaying || music[2].isPlaying);
		// The ground segment's z decreases while the menu is shown, and an enemy changes position
		// within a single frame.
		Assert.True(ground.position.z < groundZ);
		Transform enemy = Play.Tagged("Enemy")[0].transform;
		Vector3 at = enemy.position;
		Host.Frame();
		Assert.NotEqual(at, enemy.position);
	}

	[Fact]
	public void OptionsStepEachSettingAndBackSavesThemAndAppliesTheVolumes()
	{
		Play.Start();
		Play.Click("Options");
		// Each click moves a setting one step. Audio is clicked twice, so it ends On. The expected
		// labels show each setting's value after one step from its start.
		foreach (string setting in new[] { "Controls", "Relative Touch", "Relative Multiplier", "Touch Slow", "Touch Fast", "Audio", "Audio", "Music Volume", "SFX Volume" })
			Play.Click(setting);
		Host.Frame();
		AssertShows("[Controls: TouchRegions]", "[Relative Touch: Off]", "[Relative Multiplier: 1.4]", "[Touch Slow Threshold: 20]",
			"[Touch Fast Threshold: 120]", "[Audio: On]", "[Music Volume: 60%]", "[SFX Volume: 60%]");
		// Back writes every setting to PlayerPrefs and applies the music volume at once. The SFX
		// volume is checked on the select sound after the next menu click.
		Play.Click("Back");
		Assert.Equal("TouchRegions", PlayerPrefs.GetString("Controls"));
		Assert.Equal(0, PlayerPrefs.GetInt("UseRelative"));
		Assert.Equal(1.4f, PlayerPrefs.GetFloat("RelativeMultiplier"), 4);
		Assert.Equal(20, PlayerPrefs.GetInt("TouchSlow"));
		Assert.Equal(120, PlayerPrefs.GetInt("TouchFast"));
		Assert.Equal(1, PlayerPrefs.GetInt("AudioEnabled"));
		Assert.Equal(0.6f, PlayerPrefs.GetFloat("MusicVolume"), 4);
		Assert.Equal(0.6f, PlayerPrefs.GetFloat("SFXVolume"), 4);
		Assert.Equal(0.6f, Tracks()[0].volume, 4);
		Play.Click("Options");
		Assert.Equal(0.6f, Play.Find<SFXController>().selectSound.GetComponent<AudioSource>().volume, 4);
	}

	[Fact]
	public void OptionStepsWrapAroundAtTheirEnds()
	{
		Play.Start();
		GameController game = Play.Game;
		// Each value is set to the end of its range, so one more step wraps it: TouchRegions goes
		// to Gamepad, 2 to 1, 50 to 5, 200 to 60, and both volumes go from 1 to 0.
		game.gameControls = GameControls.TouchRegions;
		game.relativeMultiplier = 2f;
		game.touchSlowThreshold = 50;
		game.touchFastThreshold = 200;
		game.musicVolume = 1f;
		game.sfxVolume = 1f;
		Play.Click("Options");
		foreach (string setting in new[] { "Controls", "Relative Multiplier", "Touch Slow", "Touch Fast", "Music Volume", "SFX Volume" })
			Play.Click(setting);
		Assert.Equal(GameControls.Gamepad, game.gameControls);
		Assert.Equal(1f, game.relativeMultiplier);
		Assert.Equal(5, game.touchSlowThreshold);
		Assert.Equal(60, game.touchFastThreshold);
		Assert.Equal(0f, game.musicVolume);
		Assert.Equal(0f, game.sfxVolume);
	}

	[Fact]
	public void SavedOptionsAreLoadedByTheNextStartAndAMultiplierBelowOneFallsBackTo13()
	{
		Play.Start();
		GameController game = Play.Game;
		game.gameControls = GameControls.Gamepad;
		game.useRelative = false;
		game.relativeMultiplier = 1.8f;
		game.touchSlowThreshold = 30;
		game.touchFastThreshold = 160;
		game.audioEnabled = false;
		game.musicVolume = 0.7f;
		game.sfxVolume = 0.2f;
		// SetPrefs saves the fields, and reloading the Game scene builds a new GameController.
		// That controller has to load them back, which is why Play.Game is read again.
		game.SetPrefs();
		Host.LoadLevel("Game");
		Host.Frame();
		game = Play.Game;
		Assert.Equal(GameControls.Gamepad, game.gameControls);
		Assert.False(game.useRelative);
		Assert.Equal(1.8f, game.relativeMultiplier, 4);
		Assert.Equal(30, game.touchSlowThreshold);
		Assert.Equal(160, game.touchFastThreshold);
		Assert.False(game.audioEnabled);
		Assert.Equal(0.7f, game.musicVolume, 4);
		Assert.Equal(0.2f, game.sfxVolume, 4);
		Assert.DoesNotContain(Tracks(), track => track.isPlaying);
		// A saved multiplier of 0.5 loads as 1.3. Audio turned back on makes the menu track play
		// at the saved 0.7 volume.
		game.relativeMultiplier = 0.5f;
		game.audioEnabled = true;
		game.SetPrefs();
		Host.LoadLevel("Game");
		Host.Frame();
		Assert.Equal(1.3f, Play.Game.relativeMultiplier, 4);
		Assert.True(Tracks()[0].isPlaying);
		Assert.Equal(0.7f, Tracks()[0].volume, 4);
	}

	[Fact]
	public void PlayStartsAGameWithAFreshPlayerStatsHudAndGameMusic()
	{
		Play.Start();
		// Score and kill count are raised before Play, so that starting a game can be seen to
		// reset both to 0.
		Play.Game.AddScore(70, false);
		Play.Game.IncrementEnemiesKilled();
		Play.Click("Play");
		Host.Frame();
		GameObject[] players = Play.Tagged("Player");
		Assert.Single(players);
		Near(Vector3.zero, players[0].transform.position);
		Assert.Equal(GameController.GameState.Playing, Play.Game.gameState);
		Assert.Equal(0, Play.Game.GetScore());
		Assert.Equal(0, Play.Game.GetEnemiesKilled());
		AssertShows("Score: 0", "Lives: 4", "HP: 3", "[Pause]");
		Assert.True(Tracks()[1].isPlaying);
	}

	[Fact]
	public void GamepadAxesMoveThePlayerWithinItsBoundsRollingAsItStrafes()
	{
		StartWith(game => game.gameControls = GameControls.Gamepad);
		Host.SetAxis("Horizontal", 1f);
		Host.SetAxis("Vertical", 1f);
		Host.Frame();
		// After one frame of full right strafe, the roll equals 360 minus 100/60 degrees, about
		// 358.33. At 0.5 s it has reached 330, the left strafe ends at 30, and with no horizontal
		// input it returns to 0.
		Assert.Equal(360f - 100f / 60f, Ship.eulerAngles.z, 1);
		Host.Run(0.5f);
		// Both axes held for 0.5 s give (77.5, 0, 77.5). After 1 s x stops at 150 and z at 100;
		// full reverse for 2.5 s stops at -150 and 0.
		Near(new Vector3(77.5f, 0f, 77.5f), Ship.position);
		Assert.Equal(330f, Ship.eulerAngles.z, 1);
		Host.Run(0.5f);
		Near(new Vector3(150f, 0f, 100f), Ship.position);
		Host.SetAxis("Horizontal", -1f);
		Host.SetAxis("Vertical", -1f);
		Host.Run(2.5f);
		Near(new Vector3(-150f, 0f, 0f), Ship.position);
		Assert.Equal(30f, Ship.eulerAngles.z, 1);
		Host.SetAxis("Horizontal", 0f);
		Host.Run(0.5f);
		Assert.Equal(0f, Ship.eulerAngles.z, 1);
	}

	[Fact]
	public void TouchFlightFollowsTheFingerInTheModeChosenInTheOptions()
	{
		Play.Start();
		Play.Click("Options");
		// One click on Relative Touch switches it from its starting mode. The result matches the
		// gamepad's 0.5 s position, since the finger stays 100 px right and up from where it first
		// touched.
		Play.Click("Relative Touch");
		Play.Click("Back");
		Play.Click("Play");
		Touch(960f, 540f);
		Touch(1060f, 640f);
		Host.Run(0.5f);
		Near(new Vector3(77.5f, 0f, 77.5f), Ship.position);
	}

	[Fact]
	public void DynamicTouchSpeedGrowsFromTheSlowToTheFastThresholdAroundADraggedAnchor()
	{
		StartWith(game => { game.useRelative = false; game.touchSlowThreshold = 20; game.touchFastThreshold = 120; });
		Touch(960f, 540f);
		// The finger moves 18 px, under the slow threshold of 20, so the ship stays put. At 40 px
		// it moves 0.5. At 340 px it moves to 3. Pulling back to 290 px still adds 1.35, for a
		// total of 4.35.
		Touch(978f, 540f);
		Assert.Equal(0f, Ship.position.x);
		Touch(1000f, 540f);
		Assert.Equal(0.5f, Ship.position.x, 3);
		Touch(1300f, 540f);
		Assert.Equal(3f, Ship.position.x, 3);
		Touch(1250f, 540f);
		Assert.Equal(4.35f, Ship.position.x, 3);
		// After release, a new touch starts a new anchor. Touching at (30, 700) still moves the
		// ship from 4.35 to 2.6, and dragging down by 80 px moves it in z.
		Host.Release("Fire1");
		Host.Frame();
		Touch(30f, 700f);
		Near(new Vector3(2.6f, 0f, 0f), Ship.position);
		Touch(30f, 780f);
		Near(new Vector3(0.85f, 0f, 1.5f), Ship.position);
	}

	[Fact]
	public void RelativeTouchMovesByTheWorldDistanceTimesTheMultiplierAndReanchorsAtTheBounds()
	{
		StartWith(game => game.relativeMultiplier = 2f);
		Play.Find<FollowCamera>().cameraSpeed = 0f;
		Camera view = Camera.main;
		// moved is twice the world width of 100 screen pixels at depth 20. The follow speed is
		// zeroed first because this figure assumes the camera's projection stays the same across
		// the touches.
		float moved = 2f * (view.ScreenToWorldPoint(new Vector3(100f, 0f, 20f)).x - view.ScreenToWorldPoint(new Vector3(0f, 0f, 20f)).x);
		Touch(960f, 540f);
		Near(Vector3.zero, Ship.position);
		Touch(1060f, 640f);
		Near(new Vector3(moved, 0f, moved), Ship.position);
		// The far right touch stops the ship at x 150. Moving back 100 px then gives 150 - moved,
		// so the anchor must have been reset at the bound and not kept at the first touch point.
		Touch(1900f, 640f);
		Assert.Equal(150f, Ship.position.x);
		Touch(1800f, 640f);
		Assert.Equal(150f - moved, Ship.position.x, 3);
		// The same happens in z: the ship stops at 0 and is then moved forward by moved from that
		// point.
		Touch(1800f, 100f);
		Assert.Equal(0f, Ship.position.z);
		Touch(1800f, 200f);
		Near(new Vector3(150f - moved, 0f, moved), Ship.position);
		Host.Release("Fire1");
		Host.Frame();
		// A new touch after release only sets a new anchor and does not move the ship.
		Touch(500f, 900f);
		Near(new Vector3(150f - moved, 0f, moved), Ship.position);
	}

	[Fact]
	public void RegionTouchMovesAtFullSpeedTowardsTheEdgeBandsTouched()
	{
		StartWith(game => game.gameControls = GameControls.TouchRegions);
		Touch(960f, 540f);
		Near(Vector3.zero, Ship.position);
		// Each touch runs one frame and moves the ship by 2.5 in each direction whose edge band
		// was touched. At (360, 190) only the lower band takes effect, so the ship goes from (0,
		// 0, 2.5) back to the origin.
		Touch(340f, 540f);
		Near(new Vector3(-2.5f, 0f, 0f), Ship.position);
		Touch(1580f, 890f);
		Near(new Vector3(0f, 0f, 2.5f), Ship.position);
		Touch(360f, 190f);
		Near(Vector3.zero, Ship.position);
		// With Fire1 released, a cursor at the left edge does not move the ship.
		Host.Release("Fire1");
		Host.SetMouse(100f, 540f);
		Host.Frame();
		Near(Vector3.zero, Ship.position);
	}

	[Fact]
	public void Fire1FiresFromThePoolShotsThatFlyAndReturnAfterTheirLifetimeOrOutOfBounds()
	{
		Play.NewGame();
		Host.Run(0.5f);
		Host.Hold("Fire1");
		Host.Frame();
		List<Projectile> shots = Flying();
		// Each volley fires two shots, at x -4 and 4. One frame later a shot sits at z 6 + 400/60,
		// about 12.67.
		Assert.Equal(new[] { -4f, 4f }, shots.Select(shot => shot.transform.position.x).OrderBy(x => x));
		Host.Frame();
		Assert.Equal(6f + 400f / 60f, shots[0].transform.position.z, 2);
		Host.Run(0.15f);
		// After 0.15 s a second volley has fired, so four shots are in flight.
		Assert.Equal(4, Flying().Count);
		Host.Release("Fire1");
		Host.Run(1.2f);
		Assert.Empty(Flying());
		// A returned shot is parked at (0, 600, -300).
		Near(new Vector3(0f, 600f, -300f), shots[0].transform.position);
		// With a 5 s lifetime, both shots are still flying after 1 s but are pooled by 1.5 s. That
		// means leaving the bounds returns them before their lifetime ends.
		Play.Game.GetPlayer().GetComponent<PlayerWeapon>().projectileLifetime = 5f;
		Host.Hold("Fire1");
		Host.Frame();
		Host.Release("Fire1");
		shots = Flying();
		Host.Run(1f);
		Assert.Equal(2, Flying().Count);
		Host.Run(0.5f);
		Assert.All(shots, shot => Assert.True(shot.pooled));
	}

	[Fact]
	public void EscapeStartAndThePauseButtonPauseAndResumeTheGame()
	{
		Play.NewGame();
		Host.Run(0.2f);
		Press(KeyCode.Escape);
		Host.Frame();
		Assert.Equal(GameController.GameState.Paused, Play.Game.gameState);
		AssertShows("Paused", "[Resume]", "[Quit]");
		// A second Escape pressed right away leaves the game paused. Resuming is done with the
		// Resume button, Start, and then Pause.
		Press(KeyCode.Escape);
		Assert.Equal(GameController.GameState.Paused, Play.Game.gameState);
		Host.Run(0.2f);
		Play.Click("Resume");
		Host.Frame();
		Assert.Equal(GameController.GameState.Playing, Play.Game.gameState);
		Host.Run(0.2f);
		PressStart();
		Assert.Equal(GameController.GameState.Paused, Play.Game.gameState);
		Host.Run(0.2f);
		PressStart();
		Assert.Equal(GameController.GameState.Playing, Play.Game.gameState);
		Host.Run(0.2f);
		Play.Click("Pause");
		Host.Frame();
		Assert.Equal(GameController.GameState.Paused, Play.Game.gameState);
	}

	[Fact]
	public void PauseFreezesMovementTimersParticlesAndAnimatorsUntilResumed()
	{
		StartWith(game => game.gameControls = GameControls.Gamepad);
		Host.Run(4.5f);
		Host.Hold("Fire1");
		Host.Frame();
		Host.Release("Fire1");
		Projectile shot = Flying()[0];
		EnemyController enemy = Play.Tagged("Enemy")[0].GetComponent<EnemyController>();
		// An Animator is added to an enemy marked as skinned so that pausing can be seen to set
		// its speed to 0 and resuming to set it back to 1.
		enemy.skinnedMesh = true;
		Animator animator = enemy.gameObject.AddComponent<Animator>();
		Transform[] moving = { Ship, shot.transform, enemy.transform, Play.Find<ScrollingSegment>().transform };
		Vector3[] before = moving.Select(thing => thing.position).ToArray();
		Host.SetAxis("Horizontal", 1f);
		Press(KeyCode.Escape);
		float time = Play.Game.gameTime;
		Host.Run(2f);
		// Nothing moves and gameTime stays the same through 2 s of pause, including the frame that
		// handles the Escape press.
		Assert.Equal(before, moving.Select(thing => thing.position));
		Assert.Equal(time, Play.Game.gameTime);
		Assert.False(shot.pooled);
		Assert.True(shot.GetComponentInChildren<ParticleSystem>().isPaused);
		Assert.Equal(0f, animator.speed);
		Press(KeyCode.Escape);
		Host.Frame();
		Assert.All(moving.Select((thing, i) => thing.position != before[i]), Assert.True);
		Assert.True(Play.Game.gameTime > time);
		Assert.True(shot.GetComponentInChildren<ParticleSystem>().isPlaying);
		Assert.Equal(1f, animator.speed);
		// The shot is still pooled within 1 s of resuming, so the paused time did not use up its
		// lifetime.
		Host.Run(1f);
		Assert.True(shot.pooled);
	}

	[Fact]
	public void QuitFromThePauseScreenResetsTheScenarioClearsTheFieldAndPlaysMenuMusic()
	{
		Play.Start();
		// With a 4 s level, 4.2 s of play moves the game to difficulty 2. Quitting resets it to 1
		// and removes players, enemies and projectiles of both kinds.
		Play.Find<ScenarioManager>().levelDuration = 4f;
		Play.Click("Play");
		Host.Run(4.2f);
		Host.Hold("Fire1");
		Host.Frame();
		Assert.Equal(2, Play.Game.GetDifficulty());
		Assert.NotEmpty(Play.Tagged("Enemy"));
		Assert.NotEmpty(Flying());
		Host.Release("Fire1");
		Press(KeyCode.Escape);
		Play.Click("Quit");
		Host.Frame();
		Assert.Equal(GameController.GameState.Menu, Play.Game.gameState);
		AssertShows("[Play]");
		Assert.Equal(1, Play.Game.GetDifficulty());
		Assert.Empty(Play.Tagged("Player"));
		Assert.Empty(Play.Tagged("Enemy"));
		Assert.Empty(Flying());
		Assert.Empty(Flying("EnemyProjectile"));
		AudioSource[] music = Tracks();
		Assert.True(music[0].isPlaying);
		Host.Run(0.5f);
		Assert.False(music[1].isPlaying);
		// After 0.5 s back in the menu, the menu track has faded up to 0.5 and the game track has
		// stopped.
		Assert.Equal(0.5f, music[0].volume, 3);
	}

	[Fact]
	public void LosingTheLastLifeShowsTheScoreboardLineByLineThenContinueReturnsToTheMenu()
	{
		Play.NewGame();
		// Losing the first life leaves the game Playing with 3 lives. LoseAllLives then uses up
		// the rest.
		Play.Game.GetPlayer().GetComponent<PlayerController>().hitPoints = 0;
		Host.Run(0.6f);
		Assert.Equal(GameController.GameState.Playing, Play.Game.gameState);
		AssertShows("Lives: 3");
		LoseAllLives();
		Assert.Equal(GameController.GameState.Scoreboard, Play.Game.gameState);
		AssertShows("Game Over", "[Continue]");
		// The scoreboard lines appear over time: Enemies Killed is missing at first and shows
		// after 0.7 s, and the rest show after 3 more seconds.
		Assert.False(Play.Shows("Enemies Killed"));
		Host.Run(0.7f);
		AssertShows("Enemies Killed: 0  +0");
		Assert.False(Play.Shows("Power-Ups Collected"));
		Host.Run(3f);
		int final = Play.Game.GetFinalScore();
		AssertShows("Power-Ups Collected: 0  +0", "Bosses Killed: 0  +0", "Time: ", "Final Score: " + final, "EXP: +0");
		Assert.Empty(Play.Tagged("Player"));
		Play.Click("Continue");
		Host.Frame();
		Assert.Equal(GameController.GameState.Menu, Play.Game.gameState);
		AssertShows("Hi-Score: " + final + " (Stage 1)", "[Play]");
	}

	[Fact]
	public void FinalScoreAddsTheBonusesAndRecordsTheHiScoreStageAndExpCappedAt99999()
	{
		Play.NewGame();
		PlayerPrefs.SetInt("EXP", 99980);
		GameController game = Play.Game;
		game.AddScore(500, false);
		for (int i = 0; i < 25; i++)
			game.IncrementEnemiesKilled();
		game.IncrementPowerUpsCollected();
		game.IncrementPowerUpsCollected();
		game.IncrementBossKills();
		float start = Time.time;
		LoseAllLives();
		Host.Frame();
		Assert.Equal(Time.time - start, game.GetStatRoundTime(), 1);
		// Bonuses worked through: 25 kills give 250, 2 power-ups give 4, 1 boss kill gives 100,
		// and time gives twice the round seconds, truncated. These are added to the score of 500.
		int timeBonus = (int)(game.GetStatRoundTime() * 2f);
		Assert.Equal(250, game.GetEnemiesBonus());
		Assert.Equal(4, game.GetPowerUpsBonus());
		Assert.Equal(100, game.GetBossKillsBonus());
		Assert.Equal(timeBonus, game.GetTimeBonus());
		int final = 500 + 250 + 4 + 100 + timeBonus;
		Assert.Equal(final, game.GetFinalScore());
		// These stats earn 35 EXP. The stored 99980 plus 35 is capped at 99999.
		Assert.Equal(35, game.GetExp());
		Assert.Equal(final, PlayerPrefs.GetInt("HiScore"));
		Assert.Equal(1, PlayerPrefs.GetInt("Stage"));
		Assert.Equal(99999, PlayerPrefs.GetInt("EXP"));
		PlayerPrefs.SetInt("EXP", 50);
		Play.Click("Continue");
		Play.Click("Play");
		// The second game's score is lower, so HiScore keeps the first total. Its one kill raises
		// the stored EXP from 50 to 51.
		game.IncrementEnemiesKilled();
		LoseAllLives();
		Host.Frame();
		Assert.Equal(final, PlayerPrefs.GetInt("HiScore"));
		Assert.Equal(51, PlayerPrefs.GetInt("EXP"));
	}

	[Fact]
	public void MusicCrossFadesBetweenMenuGameAndBossTracksAndStopsWithAudioOff()
	{
		Play.Start();
		ScenarioManager scenario = Play.Find<ScenarioManager>();
		scenario.levelDuration = 1f;
		scenario.levelsBetweenBosses = 1;
		AudioSource[] music = Tracks();
		Play.Click("Play");
		// Both tracks play while the cross-fade runs. After 0.3 s the menu track has stopped at
		// volume 0 and the game track is at 0.5.
		Assert.True(music[0].isPlaying && music[1].isPlaying);
		Host.Run(0.3f);
		Assert.False(music[0].isPlaying);
		Assert.Equal(0f, music[0].volume);
		Assert.Equal(0.5f, music[1].volume, 3);
		// With 1 s levels and a boss after every level, 5.5 s reaches a boss section, where the
		// boss track replaces the game track.
		Host.Run(5.5f);
		Assert.True(Play.Game.IsBossSection());
		Assert.True(music[2].isPlaying);
		Assert.False(music[1].isPlaying);
		Press(KeyCode.Escape);
		Play.Click("Quit");
		Host.Frame();
		Play.Click("Options");
		// The first Audio click turns audio off and stops every track. The second turns it back on
		// and restarts the menu music.
		Play.Click("Audio");
		Play.Click("Back");
		Assert.All(music, track => Assert.False(track.isPlaying));
		Play.Click("Options");
		Play.Click("Audio");
		Play.Click("Back");
		Assert.True(music[0].isPlaying);
	}

	[Fact]
	public void CameraFollowsHalfThePlayersXWithinItsLimits()
	{
		StartWith(game => game.gameControls = GameControls.Gamepad);
		Host.SetAxis("Horizontal", 1f);
		// Full right input for 16/60 s moves the ship to x 40, and the camera follows to half
		// that, 20. Further movement clamps the camera at 65 and -65.
		Host.Run(16f / 60f);
		Host.SetAxis("Horizontal", 0f);
		Host.Run(1f);
		Assert.Equal(40f, Ship.position.x, 2);
		Assert.Equal(20f, Camera.main.transform.position.x, 2);
		Host.SetAxis("Horizontal", 1f);
		Host.Run(2f);
		Assert.Equal(65f, Camera.main.transform.position.x, 2);
		Host.SetAxis("Horizontal", -1f);
		Host.Run(3f);
		Assert.Equal(-65f, Camera.main.transform.position.x, 2);
	}
}
