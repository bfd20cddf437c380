/*
 * Draws every screen of the game with Unity's immediate-mode GUI and turns button presses into
 * calls and field changes on the GameController on the same object. OnGUI picks the screen from
 * gameController.gameState each time it runs, and the menu state splits into the main menu and the
 * options page by the local showOptions flag. Update and ScoreboardScreen share
 * scoreboardLinesShown: Update raises it over time and plays a sound for each new line,
 * ScoreboardScreen draws that many lines, and BeginScoreboardTimer restarts the count from zero,
 * so it belongs at the start of each scoreboard. Every rectangle is laid out for a screen 1080
 * pixels high and scaled by screenRatio, which Start fixes once.
 */
using UnityEngine;

public class GameGUI : MonoBehaviour {
	public string gameTitle = "Top-Down Shooter";
	public Texture2D specialWeaponIcon;
	public float scoreboardLineInterval = 0.6f;

	/// <summary>
	/// True while the options page replaces the main menu; only the Options button sets it and only
	/// Back clears it.
	/// </summary>
	private bool showOptions;
	private float scoreboardStartTime;
	/// <summary>
	/// How many scoreboard lines are visible, from 0 to 6; Update and BeginScoreboardTimer write
	/// it, ScoreboardScreen reads it.
	/// </summary>
	private int scoreboardLinesShown;
	/// <summary>
	/// Screen height over 1080, so a layout made for 1080 pixels keeps its proportions on any
	/// height; it is read once in Start, so a later change of resolution is not picked up.
	/// </summary>
	private float screenRatio;

	private GameController gameController;
	private SocialController socialController;
	private SFXController sfxController;

	void Start () {
		gameController = GetComponent<GameController>();
		socialController = GetComponent<SocialController>();
		sfxController = (SFXController)FindObjectOfType(typeof(SFXController));
		screenRatio = Screen.height / 1080f;
	}

	void Update () {
		if(gameController.gameState != GameController.GameState.Scoreboard) return;
		//reveal the scoreboard line by line, the final score with its own sound
		int linesDue = Mathf.Clamp((int)((Time.time - scoreboardStartTime) / scoreboardLineInterval), 0, 6);
		// A loop rather than a single step, so a long frame that makes two lines due at once still
		// plays a sound for each.
		while(scoreboardLinesShown < linesDue) {
			scoreboardLinesShown++;
			if(scoreboardLinesShown == 5) {
				sfxController.PlayFinalScoreSound();
			} else {
				sfxController.PlayRisingSound(1.0f + 0.1f * scoreboardLinesShown);
			}
		}
	}

	public void BeginScoreboardTimer() {
		scoreboardStartTime = Time.time;
		scoreboardLinesShown = 0;
	}

	/// <summary>
	/// Unity calls OnGUI once for each GUI event, possibly several times a frame; GUI.Button
	/// reports a click on only one of those calls, so each press acts once.
	/// </summary>
	void OnGUI () {
		switch(gameController.gameState) {
			case GameController.GameState.Menu:
				if(showOptions) {
					OptionsScreen();
				} else {
					MenuScreen();
				}
				break;
			case GameController.GameState.Playing:
				HeadsUpDisplay();
				break;
			case GameController.GameState.Paused:
				PauseScreen();
				break;
			case GameController.GameState.Scoreboard:
				ScoreboardScreen();
				break;
		}
	}

	private Rect Row(int row) { //a centred line of the menu screens
		// A 700-wide line centred across the screen, rows 90 apart from y = 120: at 1080 high, row
		// 4 starts at 480 and row 10, the lowest the options page uses, at 1020.
		return new Rect((Screen.width - 700 * screenRatio) / 2, (120 + row * 90) * screenRatio, 700 * screenRatio, 80 * screenRatio);
	}

	private Rect Corner(int row) { //a line of the HUD, top left
		// Rows 60 high from the top-left corner: at 1080 high, row 4, the boss hit points, starts
		// at y = 260.
		return new Rect(20 * screenRatio, (20 + row * 60) * screenRatio, 500 * screenRatio, 60 * screenRatio);
	}

	/// <summary>
	/// Plays the select sound only on the call where the button reports a click, so every menu
	/// press gets the same feedback.
	/// </summary>
	private bool Pressed(Rect position, string text) {
		if(GUI.Button(position, text)) {
			sfxController.PlaySelectSound();
			return true;
		}
		return false;
	}

	private string OnOff(bool setting) {
		return setting ? "On" : "Off";
	}

	private float StepVolume(float volume) { //10% steps, back to 0 after 100%
		// Rounding first keeps float drift from skipping a step: 0.3 gives 3 + 1 = 4, so 0.4; 1.0
		// gives 11, which wraps to 0.
		int step = Mathf.RoundToInt(volume * 10) + 1;
		return step > 10 ? 0f : step / 10f;
	}

	private void MenuScreen() {
		GUI.Label(Row(0), gameTitle);
		GUI.Label(Row(1), "Hi-Score: " + PlayerPrefs.GetInt("HiScore") + " (Stage " + PlayerPrefs.GetInt("Stage") + ")");
		GUI.Label(Row(2), "EXP: " + PlayerPrefs.GetInt("EXP"));
		if(Pressed(Row(4), "Play")) gameController.BeginGame();
		if(Pressed(Row(5), "Options")) showOptions = true;
		if(Pressed(Row(6), "Achievements")) socialController.ShowAchievements();
		if(Pressed(Row(7), "High Scores")) socialController.ShowHighScores();
	}

	private void OptionsScreen() {
		GUI.Label(Row(0), "Options");
		if(Pressed(Row(1), "Controls: " + gameController.gameControls)) {
			// Cycles through the first three GameControls values by their numbers, back to 0 after
			// 2.
			gameController.gameControls = (GameControls)(((int)gameController.gameControls + 1) % 3);
		}
		if(Pressed(Row(2), "Relative Touch: " + OnOff(gameController.useRelative))) {
			gameController.useRelative = !gameController.useRelative;
		}
		if(Pressed(Row(3), "Relative Multiplier: " + gameController.relativeMultiplier.ToString("0.0"))) {
			// Steps of 0.1 up to 2.0, then back to 1.0: 2.0 gives step 21, which is over 20.
			int step = Mathf.RoundToInt(gameController.relativeMultiplier * 10) + 1;
			gameController.relativeMultiplier = step > 20 ? 1.0f : step / 10f;
		}
		if(Pressed(Row(4), "Touch Slow Threshold: " + gameController.touchSlowThreshold)) {
			// Steps of 5 up to 50; any value of 50 or more goes back to 5.
			gameController.touchSlowThreshold = gameController.touchSlowThreshold >= 50 ? 5 : gameController.touchSlowThreshold + 5;
		}
		if(Pressed(Row(5), "Touch Fast Threshold: " + gameController.touchFastThreshold)) {
			// Steps of 20 up to 200, then back to 60; from 60 it takes seven presses to reach 200.
			gameController.touchFastThreshold = gameController.touchFastThreshold >= 200 ? 60 : gameController.touchFastThreshold + 20;
		}
		if(Pressed(Row(6), "Audio: " + OnOff(gameController.audioEnabled))) {
			gameController.audioEnabled = !gameController.audioEnabled;
		}
		if(Pressed(Row(7), "Music Volume: " + Mathf.RoundToInt(gameController.musicVolume * 100) + "%")) {
			gameController.musicVolume = StepVolume(gameController.musicVolume);
		}
		if(Pressed(Row(8), "SFX Volume: " + Mathf.RoundToInt(gameController.sfxVolume * 100) + "%")) {
			gameController.sfxVolume = StepVolume(gameController.sfxVolume);
		}
		if(Pressed(Row(10), "Back")) {
			// Leaving the page is the only place this screen calls SetPrefs, after all the changes
			// above.
			gameController.SetPrefs();
			showOptions = false;
		}
	}

	private void HeadsUpDisplay() {
		GUI.Label(Corner(0), "Score: " + gameController.GetScore());
		GUI.Label(Corner(1), "Lives: " + gameController.GetLives());
		GUI.Label(Corner(2), "HP: " + gameController.GetHitPoints());
		if(gameController.GetPlayerShielded()) {
			GUI.Label(Corner(3), "Shield");
		}
		if(gameController.IsBossSection()) {
			GUI.Label(Corner(4), "Boss HP: " + gameController.GetBossHP() + " / " + gameController.GetBossMaxHP());
		}
		if(gameController.GetPlayerSpecialWeapon()) { //where PlayerController takes the EMP click
			// Anchored near the bottom right: at ratio 1 it spans x from the screen width minus
			// 460 and y from 902 to 1071.
			GUI.DrawTexture(new Rect(Screen.width - 460 * screenRatio, 902 * screenRatio, 171 * screenRatio, 169 * screenRatio), specialWeaponIcon, ScaleMode.ScaleToFit);
		}
		if(Pressed(new Rect(Screen.width - 220 * screenRatio, 20 * screenRatio, 200 * screenRatio, 80 * screenRatio), "Pause")) {
			// Sets the same guiUnpause flag that Resume sets on the pause screen.
			gameController.guiUnpause = true;
		}
	}

	private void PauseScreen() {
		GUI.Label(Row(0), "Paused");
		if(Pressed(Row(3), "Resume")) gameController.guiUnpause = true;
		if(Pressed(Row(4), "Quit")) gameController.QuitToMenu();
	}

	private void ScoreboardScreen() {
		// Rebuilt on every OnGUI call from the controller's current figures; the fifth entry, the
		// final score, is the line that Update gives its own sound.
		string[] lines = {
			"Enemies Killed: " + gameController.GetEnemiesKilled() + "  +" + gameController.GetEnemiesBonus(),
			"Power-Ups Collected: " + gameController.GetPowerUpsCollected() + "  +" + gameController.GetPowerUpsBonus(),
			"Bosses Killed: " + gameController.GetBossKills() + "  +" + gameController.GetBossKillsBonus(),
			"Time: " + Mathf.RoundToInt(gameController.GetStatRoundTime()) + "s  +" + gameController.GetTimeBonus(),
			"Final Score: " + gameController.GetFinalScore(),
			"EXP: +" + gameController.GetExp()
		};
		GUI.Label(Row(0), "Game Over");
		// Revealed lines take rows 1 to 6, so Continue at row 8 never overlaps them.
		for(int i = 0; i < scoreboardLinesShown; i++) {
			GUI.Label(Row(i + 1), lines[i]);
		}
		if(Pressed(Row(8), "Continue")) gameController.QuitToMenu();
	}
}
