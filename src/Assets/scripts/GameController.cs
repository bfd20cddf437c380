/*
 * Runs one play session of a Unity game as a state machine driven by Update: Menu and Scoreboard
 * only advance the clock, Playing also manages the player's death and respawn, and Paused only
 * waits for the pause toggle. Control and audio preferences are read from PlayerPrefs at Start and
 * written back by SetPrefs, with volumes pushed to the music and SFX controllers both times. Other
 * objects report score, kills, power-ups and boss state through the public methods, filling
 * counters that the getters read back. When lives run out, Forfeit computes the bonus totals and
 * switches to Scoreboard, whose first frame records the high score, experience and achievements.
 * BeginGame and QuitToMenu both call ResetGame to clear spawned objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameController : MonoBehaviour {
    public GameControls gameControls = GameControls.TouchDynamic;
    /// <summary>
    /// Both thresholds reach a player only through SetTouchThresholds when it is spawned, so a
    /// change affects the next spawned player.
    /// </summary>
    public int touchSlowThreshold = 15;
    public int touchFastThreshold = 100;
    public bool useRelative = true;
    /// <summary>
    /// Start replaces a loaded value below 1 with 1.3.
    /// </summary>
    public float relativeMultiplier = 1.3f;
    public bool audioEnabled = true;
    public float musicVolume = 0.5f;
    public float sfxVolume = 0.5f;
    public GameState gameState;
    /// <summary>
    /// Accumulates Time.deltaTime in Menu, Playing and Scoreboard but not Paused, so respawn timing
    /// and the round-time bonus exclude paused time.
    /// </summary>
    public float gameTime;
    /// <summary>
    /// Seconds of gameTime between noticing the player is gone and spawning a replacement.
    /// </summary>
    public float playerRespawnDelay = 0.5f;

    /// <summary>
    /// Spare lives: BeginGame sets 4, each respawn uses one, and the game is forfeited once no
    /// player exists and this is 0 or less.
    /// </summary>
    private int  playerLives;
    private int  playerScore;
    private int  playerFinalScore;
    private int  bossKills;
    private int  bossKillsBonus;
    private int  enemiesKilled;
    private int  enemiesKilledBonus;
    private int  powerUpsCollected;
    private int  powerUpsCollectedBonus;
    private float statRoundTime;
    private int  roundTimeBonus;
    private int  roundExp;
    private int  roundRareCount;
    /// <summary>
    /// While respawning is true, playerRespawnTime holds the gameTime after which UpdatePlayer
    /// spawns the next player.
    /// </summary>
    private bool respawning;
    private float playerRespawnTime;
    /// <summary>
    /// A Time.time value before which pause inputs are ignored.
    /// </summary>
    private float pausedDebounce;
    /// <summary>
    /// Set from outside to request a pause toggle; CheckPause clears it only when it accepts the
    /// toggle.
    /// </summary>
    public bool guiUnpause;
    public GameObject playerPrefab;
    private GameObject player;
    private bool bossSection;
    private int bossHP;
    private int bossMaxHP;

    private bool achieveUseNuke;
    private bool achieveFullyUpgrade;
    private bool achieveOneUp;
    private bool achieveCloseBossKill;
    private bool achieveWholeSwarmKilled;
    /// <summary>
    /// Holds kill tallies for at most the three most recently seen swarm ids; see SwarmerKilled.
    /// </summary>
    private List<SwarmKills> swarmKills = new List<SwarmKills>();
    /// <summary>
    /// Guards Scoreboard so that HandleScoreRecording runs once per round even though Scoreboard
    /// runs every frame.
    /// </summary>
    private bool scoresRecorded;

    private EnvironmentScroller environmentScroller;
    private MusicController musicController;
    private SFXController sfxController;
    private SocialController socialController;

    public Bounds activeZone;
    public Bounds projectileZoneBounds;
    public Bounds enemyDestroyBounds;

    public enum GameState {
        Menu,
        Playing,
        Paused,
        Scoreboard
    }

	/// <summary>
	/// The controllers are looked up scene-wide, while SocialController must be on this same
	/// object; preferences load only if SetPrefs has stored ControlsSet as 1, otherwise the
	/// inspector defaults stay.
	/// </summary>
	private void Start () {
        environmentScroller = (EnvironmentScroller)FindObjectOfType(typeof(EnvironmentScroller));
        musicController = (MusicController)FindObjectOfType(typeof(MusicController));
        sfxController = (SFXController)FindObjectOfType(typeof(SFXController));
        socialController = GetComponent<SocialController>();

        if (PlayerPrefs.GetInt("ControlsSet") == 1) {
            string savedControls = PlayerPrefs.GetString("Controls");
            // An unrecognised string leaves gameControls at its current value.
            switch (savedControls) { //controls type
                case "Gamepad": gameControls = GameControls.Gamepad; break;
                case "TouchDynamic": gameControls = GameControls.TouchDynamic; break;
                case "TouchRegions": gameControls = GameControls.TouchRegions; break;
            }
            touchSlowThreshold = PlayerPrefs.GetInt("TouchSlow"); //touch speed
            touchFastThreshold = PlayerPrefs.GetInt("TouchFast");
            int checkAudioEnabled = PlayerPrefs.GetInt("AudioEnabled");
            if (checkAudioEnabled == 1) {
                audioEnabled = true;
            } else {
                audioEnabled = false;
            }
            musicVolume = PlayerPrefs.GetFloat("MusicVolume");
            sfxVolume = PlayerPrefs.GetFloat("SFXVolume");
            int checkUseRelative = PlayerPrefs.GetInt("UseRelative");
            if (checkUseRelative == 1) { //controls use relative location
                useRelative = true;
            } else {
                useRelative = false;
            }
            relativeMultiplier = PlayerPrefs.GetFloat("RelativeMultiplier"); //relative multiplier

            // A stored multiplier below 1 is treated as invalid and replaced with the default 1.3.
            if (relativeMultiplier < 1) {
                relativeMultiplier = 1.3f;
            }
        }

        // Volumes are applied whether or not saved preferences were found, so both controllers
        // must exist in the scene.
        sfxController.SetVolume(sfxVolume, audioEnabled);
        musicController.SetVolume(musicVolume, audioEnabled);
    }

    /// <summary>
    /// Writes every value under the same keys Start reads, storing booleans as 1 or 0, and sets
    /// ControlsSet so the next Start loads them.
    /// </summary>
    public void SetPrefs() { //set the player's preferences
        PlayerPrefs.SetInt("ControlsSet", 1);
        switch (gameControls) {
            case GameControls.Gamepad: PlayerPrefs.SetString("Controls", "Gamepad"); break;
            case GameControls.TouchDynamic: PlayerPrefs.SetString("Controls", "TouchDynamic"); break;
            case GameControls.TouchRegions: PlayerPrefs.SetString("Controls", "TouchRegions"); break;
        }
        PlayerPrefs.SetInt("TouchSlow", touchSlowThreshold);
        PlayerPrefs.SetInt("TouchFast", touchFastThreshold);
        if (audioEnabled) {
            PlayerPrefs.SetInt("AudioEnabled", 1);
        } else {
            PlayerPrefs.SetInt("AudioEnabled", 0);
        }
        PlayerPrefs.SetFloat("MusicVolume", musicVolume);
        PlayerPrefs.SetFloat("SFXVolume", sfxVolume);
        if (useRelative) {
            PlayerPrefs.SetInt("UseRelative", 1);
        } else {
            PlayerPrefs.SetInt("UseRelative", 0);
        }
        PlayerPrefs.SetFloat("RelativeMultiplier", relativeMultiplier);

        sfxController.SetVolume(sfxVolume, audioEnabled);
        musicController.SetVolume(musicVolume, audioEnabled);
    }

	private void Update () {
        switch (gameState) {
            case GameState.Menu:
                GameTimeIncrement();
                break;
            case GameState.Playing:
                CheckPause();
                UpdateGameInProgress();
                break;
            case GameState.Paused:
                // Only the pause toggle runs, so gameTime and the player logic stand still.
                CheckPause();
                break;
            case GameState.Scoreboard:
                GameTimeIncrement();
                Scoreboard();
                break;
        }
	}

    /// <summary>
    /// ResetGame runs first so the previous player and leftover enemies, power-ups and projectiles
    /// are gone before the new player is spawned at the origin.
    /// </summary>
    public void BeginGame() { //start a game
        ResetGame(); //make sure the level has been reset
        //setup the player
        player = (GameObject)Instantiate(playerPrefab, Vector3.zero, Quaternion.identity);
        player.GetComponent<PlayerController>().SetTouchThresholds(touchSlowThreshold, touchFastThreshold, useRelative, relativeMultiplier);
        //reset statistics
        playerLives = 4;
        playerScore = 0;
        playerFinalScore = 0;
        roundExp = 0;
        roundRareCount = 0;
        bossKills = 0;
        bossKillsBonus = 0;
        enemiesKilled = 0;
        enemiesKilledBonus = 0;
        powerUpsCollected = 0;
        powerUpsCollectedBonus = 0;
        statRoundTime = 0;
        roundTimeBonus = 0;
        bossSection = false;
        respawning = false;
        //reset achievement flags
        achieveUseNuke = false;
        achieveFullyUpgrade = false;
        achieveOneUp = false;
        achieveCloseBossKill = false;
        achieveWholeSwarmKilled = false;
        // Cleared so the coming Scoreboard visit records this round's results once.
        scoresRecorded = false;

        gameState = GameState.Playing;
        // Pause inputs are ignored for 0.1 s after the game starts.
        pausedDebounce = Time.time + 0.1f;
        gameTime = 0;
        musicController.SetMusicState(MusicState.game);
    }

    /// <summary>
    /// statRoundTime must be captured from gameTime before CalculateFinalScores, which derives the
    /// time bonus from it.
    /// </summary>
    public void Forfeit() { //end a game after the player's last life
        statRoundTime = gameTime;
        CalculateFinalScores();
        gameState = GameState.Scoreboard;

        // When reached from UpdatePlayer the player is already null, so this only matters for
        // calls made while a player still exists.
        if (player != null) { //explode player if not exploded
            player.GetComponent<PlayerController>().DestroyPlayer();
        }
    }

    public void Scoreboard() {
        if (!scoresRecorded) { //award points and achievements
            HandleScoreRecording();
            scoresRecorded = true;
        }

        // Runs every scoreboard frame, so a player that still exists is removed.
        if (player != null) { //clean up if needs be
            Destroy(player);
        }
    }

    public void QuitToMenu() { //end the game to return to menu
        gameState = GameState.Menu;
        ResetGame();
        gameTime = 0;
        roundExp = 0;
        musicController.SetMusicState(MusicState.menu);
    }

    /// <summary>
    /// Example: score 1500, 30 kills, 5 power-ups, 1 boss, 120.7 s gives bonuses 300, 10, 100 and
    /// 241, a final score of 2151 and 40 exp (1 × 10 + 30).
    /// </summary>
    public void CalculateFinalScores() {
        GetComponent<GameGUI>().BeginScoreboardTimer();
        enemiesKilledBonus = enemiesKilled * 10;
        powerUpsCollectedBonus = powerUpsCollected * 2;
        bossKillsBonus = bossKills * 100;
        // The cast truncates: 120.7 × 2 = 241.4 becomes 241.
        roundTimeBonus = (int)(statRoundTime * 2.0f);
        playerFinalScore = playerScore + enemiesKilledBonus + powerUpsCollectedBonus + bossKillsBonus + roundTimeBonus;
        roundExp = (bossKills * 10) + enemiesKilled;
    }

    /// <summary>
    /// The stored high score and its stage are replaced only when this round's final score is
    /// strictly higher, while the final score is sent to SocialController every round.
    /// </summary>
    private void HandleScoreRecording() {
        int checkHiScore = PlayerPrefs.GetInt("HiScore");
        if (playerFinalScore > checkHiScore) { //check for hi score
            PlayerPrefs.SetInt("HiScore", playerFinalScore);
            PlayerPrefs.SetInt("Stage", GetComponent<ScenarioManager>().GetScenarioDifficulty());
        }

        //before adding new exp, make sure that it doesn't overflow
        int newExp = PlayerPrefs.GetInt("EXP") + roundExp;
        // Stored experience is capped: 99990 plus 40 would be 100030 and is saved as 99999.
        if (newExp > 99999) { //if overflow, set back to max
            newExp = 99999;
        }
        PlayerPrefs.SetInt("EXP", newExp);

        socialController.ReportHighScore(playerFinalScore);
        if (achieveUseNuke) {
            socialController.ReportNukeAchievement();
        }
        if (achieveFullyUpgrade) {
            socialController.ReportFullUpgradeAchievement();
        }
        if (achieveOneUp) {
            socialController.ReportOneUpAchievement();
        }
        // Thresholds are checked independently, so 200 kills reports both the 25-kill and the
        // 200-kill achievements.
        if (enemiesKilled >= 25) {
            socialController.ReportDestroyerAchievement();
        }
        if (enemiesKilled >= 200) {
            socialController.ReportVengefulDestroyerAchievement();
        }
        if (powerUpsCollected >= 50) {
            socialController.ReportCollectorAchievement();
        }
        if (bossKills >= 5) {
            socialController.ReportFiveBossAchievement();
        }
        if (bossKills >= 10) {
            socialController.ReportTenBossAchievement();
        }
        if (achieveCloseBossKill) {
            socialController.ReportCloseBossKillAchievement();
        }
        if (achieveWholeSwarmKilled) {
            socialController.ReportWholeSwarmKilledAchievement();
        }
        if (roundRareCount >= 1) {
            socialController.ReportKilledOneRareAchievement();
        }
        if (roundRareCount >= 5) {
            socialController.ReportKilledFiveRaresAchievement();
        }
        // statRoundTime is in seconds, so 900 is 15 minutes of unpaused play.
        if (statRoundTime >= 900) {
            socialController.ReportLongSurvivalTimeAchievement();
        }
        if (playerFinalScore >= 20000) {
            socialController.ReportMassiveScoreAchievement();
        }
    }

    public int GetDifficulty() {
        return GetComponent<ScenarioManager>().GetScenarioDifficulty();
    }

    /// <summary>
    /// Resets the scenario, clears the scroller's structure spawns, destroys the player and every
    /// active object with the listed tags, and returns projectiles to their pool.
    /// </summary>
    private void ResetGame() {
        GetComponent<ScenarioManager>().ResetScenario();
        environmentScroller.ClearStructureSpawns();

        Destroy(player);

        GameObject[] structures = GameObject.FindGameObjectsWithTag("Structure");
        foreach (GameObject structure in structures) {
            Destroy(structure);
        }

        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        foreach (GameObject enemy in enemies) {
            Destroy(enemy);
        }

        GameObject[] enemyBosses = GameObject.FindGameObjectsWithTag("EnemyBoss");
        foreach (GameObject enemyBoss in enemyBosses) {
            Destroy(enemyBoss);
        }

        GameObject[] damagePowerUps = GameObject.FindGameObjectsWithTag("DamagePowerUp");
        foreach (GameObject damagePowerUp in damagePowerUps) {
            Destroy(damagePowerUp);
        }

        GameObject[] projectilePowerUps = GameObject.FindGameObjectsWithTag("ProjectilePowerUp");
        foreach (GameObject projectilePowerUp in projectilePowerUps) {
            Destroy(projectilePowerUp);
        }

        GameObject[] hitPointPowerUps = GameObject.FindGameObjectsWithTag("HitPointPowerUp");
        foreach (GameObject hitPointPowerUp in hitPointPowerUps) {
            Destroy(hitPointPowerUp);
        }

        GameObject[] lifePowerUps = GameObject.FindGameObjectsWithTag("LifePowerUp");
        foreach (GameObject lifePowerUp in lifePowerUps) {
            Destroy(lifePowerUp);
        }

        GameObject[] nukePowerUps = GameObject.FindGameObjectsWithTag("NukePowerUp");
        foreach (GameObject nukePowerUp in nukePowerUps) {
            Destroy(nukePowerUp);
        }

        GameObject[] pointsPowerUps = GameObject.FindGameObjectsWithTag("PointsPowerUp");
        foreach (GameObject pointsPowerUp in pointsPowerUps) {
            Destroy(pointsPowerUp);
        }

        GameObject[] shieldPowerUps = GameObject.FindGameObjectsWithTag("ShieldPowerUp");
        foreach (GameObject shieldPowerUp in shieldPowerUps) {
            Destroy(shieldPowerUp);
        }

        // Projectiles are handed back through Projectile.Pool instead of being destroyed.
        GameObject[] playerProjs = GameObject.FindGameObjectsWithTag("PlayerProjectile");
        foreach (GameObject playerProj in playerProjs) {
            playerProj.GetComponent<Projectile>().Pool();
        }

        GameObject[] enemyProjs = GameObject.FindGameObjectsWithTag("EnemyProjectile");
        foreach (GameObject enemyProj in enemyProjs) {
            enemyProj.GetComponent<Projectile>().Pool();
        }
    }

    /// <summary>
    /// Runs over several frames: a dead player is destroyed, the next frame with no player starts
    /// the delay, and a later frame spawns the replacement. Example: gone at gameTime 10.0 with a
    /// 0.5 delay gives a respawn on the first frame past 10.5, with lives going from 4 to 3.
    /// </summary>
    private void UpdatePlayer() {
        if (player == null) {
            // Lives are spent at respawn, so 4 starting lives allow up to five ships before this
            // forfeit.
            if (playerLives <= 0) { //if no more lives, forfeit game
                Forfeit();
            } else if (respawning && gameTime > playerRespawnTime) { //if waiting to respawn, spawn if time has elapsed
                playerLives--;
                player = (GameObject)Instantiate(playerPrefab, Vector3.zero, Quaternion.identity);
                player.GetComponent<PlayerController>().SetTouchThresholds(touchSlowThreshold, touchFastThreshold, useRelative, relativeMultiplier);
                respawning = false;
            } else if (!respawning) { //if not wating to respawn and the player is destroyed, begin wating to respawn
                playerRespawnTime = gameTime + playerRespawnDelay;
                respawning = true;
            }
        } else if (player.GetComponent<PlayerController>().playerDead) {
            Destroy(player);
        }
    }

    /// <summary>
    /// The y coordinate is replaced with 0, so only x and z are tested against the zone.
    /// </summary>
    public bool isWithinActiveZone(Vector3 testPosition) {
        if (activeZone.Contains(new Vector3(testPosition.x, 0, testPosition.z))) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// This overload tests the full 3D bounds without flattening y.
    /// </summary>
    public bool isWithinActiveZone(Bounds testBounds) {
        if (activeZone.Intersects(testBounds)) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same x and z test as isWithinActiveZone, against the projectile bounds.
    /// </summary>
    public bool isWithinProjectileBounds(Vector3 testPosition) {
        if (projectileZoneBounds.Contains(new Vector3(testPosition.x, 0, testPosition.z))) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same x and z test, against the enemy destroy bounds.
    /// </summary>
    public bool isWithinEnemyBounds(Vector3 testPosition) {
        if (enemyDestroyBounds.Contains(new Vector3(testPosition.x, 0, testPosition.z))) {
            return true;
        }
        return false;
    }

    private void UpdateGameInProgress() {
        GameTimeIncrement(); //update the game time
        UpdatePlayer();
    }

    /// <summary>
    /// Escape, the Start button or guiUnpause flips between Playing and Paused; a request inside
    /// the 0.1 s window is ignored, but guiUnpause stays set and fires once the window passes.
    /// </summary>
    private void CheckPause() {
        if ((Input.GetKeyDown(KeyCode.Escape) || guiUnpause || Input.GetButtonDown("Start")) && Time.time > pausedDebounce) { //check for pause
            guiUnpause = false;
            pausedDebounce = Time.time + 0.1f;
            if (gameState == GameState.Playing) {
                gameState = GameState.Paused;
            } else {
                gameState = GameState.Playing;
            }
        }
    }

    private void GameTimeIncrement() {
        gameTime += Time.deltaTime;
    }

    /// <summary>
    /// Rare kills are counted here and feed the one- and five-rare achievements.
    /// </summary>
    public void AddScore(int scoreToAdd, bool isRare) {
        playerScore += scoreToAdd;
        if (isRare) {
            roundRareCount++;
        }
    }

    public int GetScore() {
        return playerScore;
    }

    public int GetFinalScore() {
        return playerFinalScore;
    }

    public int GetExp() {
        return roundExp;
    }

    public int GetEnemiesBonus() {
        return enemiesKilledBonus;
    }

    public int GetPowerUpsBonus() {
        return powerUpsCollectedBonus;
    }

    public int GetBossKillsBonus() {
        return bossKillsBonus;
    }

    public int GetTimeBonus() {
        return roundTimeBonus;
    }

    public float GetStatRoundTime() {
        return statRoundTime;
    }

    public int GetEnemiesKilled() {
        return enemiesKilled;
    }

    public void IncrementEnemiesKilled() {
        enemiesKilled++;
    }

    public int GetPowerUpsCollected() {
        return powerUpsCollected;
    }

    public void IncrementPowerUpsCollected() {
        powerUpsCollected++;
    }

    public int GetBossKills() {
        return bossKills;
    }

    /// <summary>
    /// A boss kill ends the boss section and returns to game music; it counts as a close kill only
    /// with no spare lives and the player alive on exactly 1 hit point.
    /// </summary>
    public void IncrementBossKills() {
        bossKills++;
        bossSection = false;
        musicController.SetMusicState(MusicState.game);
        if (playerLives == 0 && player != null && player.GetComponent<PlayerController>().hitPoints == 1) {
            achieveCloseBossKill = true;
        }
    }

    public int GetLives() {
        return playerLives;
    }

    /// <summary>
    /// Also sets the one-up achievement flag.
    /// </summary>
    public void ExtraLife() {
        PlayerOneUp();
        playerLives++;
    }

    /// <summary>
    /// Returns 0 while no player exists, such as during the respawn delay.
    /// </summary>
    public int GetHitPoints() {
        if (player != null) {
            return player.GetComponent<PlayerController>().hitPoints;
        }
        return 0;
    }

    public bool GetPlayerShielded() {
        if (player != null) {
            return player.GetComponent<PlayerController>().shieldUp;
        }
        return false;
    }

    public GameObject GetPlayer() {
        if (player != null) {
            return player;
        }
        return null;
    }

    public bool IsBossSection() {
        return bossSection;
    }

    /// <summary>
    /// Stores the boss's starting hit points and switches the music to its boss state;
    /// IncrementBossKills later clears the section and restores game music.
    /// </summary>
    public void SetBossSection(bool setBossSection, int hitPoints) {
        bossSection = setBossSection;
        bossMaxHP = hitPoints;
        musicController.SetMusicState(MusicState.boss);
    }

    /// <summary>
    /// The current boss hit points are pushed in from outside; this class only holds them for
    /// GetBossHP.
    /// </summary>
    public void SetBossHP(int setBossHP) {
        bossHP = setBossHP;
    }

    public int GetBossHP() {
        return bossHP;
    }

    public int GetBossMaxHP() {
        return bossMaxHP;
    }

    public bool GetPlayerSpecialWeapon() {
        if (player != null) {
            return player.GetComponent<PlayerController>().hasSpecialWeapon;
        }
        return false;
    }

    /// <summary>
    /// This flag and the two below are cleared by BeginGame and read by HandleScoreRecording.
    /// </summary>
    public void PlayerUsedSpecialWeapon() {
        achieveUseNuke = true;
    }

    public void PlayerFullyUpgraded() {
        achieveFullyUpgrade = true;
    }

    public void PlayerOneUp() {
        achieveOneUp = true;
    }

    /// <summary>
    /// Tallies kills per swarm id, and ten kills from one swarm sets the achievement. An unseen id
    /// is appended with a count of 1, and the oldest entry is dropped past three, so with ids 1, 2
    /// and 3 tracked a kill from swarm 4 leaves 2, 3 and 4, and swarm 1 would restart at 1.
    /// </summary>
    public void SwarmerKilled(int id) {
        bool scoreRecorded = false;
        foreach (SwarmKills swarmKill in swarmKills) {
            if (swarmKill.swarmID == id) {
                scoreRecorded = true;
                swarmKill.killedCount++;
                if (swarmKill.killedCount >= 10) {
                    achieveWholeSwarmKilled = true;
                }
            }
        }
        if (!scoreRecorded) {
            SwarmKills killed = new SwarmKills();
            killed.swarmID = id;
            killed.killedCount = 1;
            swarmKills.Add(killed);
            if (swarmKills.Count > 3) {
                swarmKills.RemoveAt(0);
            }
        }
    }
}
