/*
 * A Unity component that signs the local user in to the platform's social service when it starts,
 * then sends scores and achievement unlocks to that service. Social.localUser is the only state it
 * reads; it keeps no fields apart from its constant identifiers. Callers can run CheckSignedIn to
 * start sign-in again if the user is not authenticated. Each report method sends progress 100.0
 * under a fixed identifier. Its result goes to ProcessReport, which logs only failures.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class SocialController : MonoBehaviour
{
	/// <summary>
	/// These strings are sent unchanged as the leaderboard and achievement ids in the Social calls
	/// below.
	/// </summary>
	private const string highScoreLeaderboard = "leaderboard_high_score";
	private const string nukeAchievement = "achievement_nuke";
	private const string fullUpgradeAchievement = "achievement_full_upgrade";
	private const string oneUpAchievement = "achievement_one_up";
	private const string destroyerAchievement = "achievement_destroyer";
	private const string vengefulDestroyerAchievement = "achievement_vengeful_destroyer";
	private const string collectorAchievement = "achievement_the_collector";
	private const string fiveBossAchievement = "achievement_5_bosses_killed";
	private const string tenBossAchievement = "achievement_10_bosses_killed";
	private const string closeBossKillAchievement = "achievement_close_boss_kill";
	private const string wholeSwarmKilledAchievement = "achievement_killed_a_whole_swarm";
	private const string killedOneRareAchievement = "achievement_killed_one_rare";
	private const string killedFiveRaresAchievement = "achievement_killed_five_rares";
	private const string longSurvivalTimeAchievement = "achievement_long_survival_time";
	private const string massiveScoreAchievement = "achievement_massive_high_score";

	// Use this for initialization
	void Start ()
	{			
		// Sign-in starts as soon as the component starts. The result arrives later through the
		// ProcessAuthentication callback.
		Authenticate();
	}
	
	// Update is called once per frame
	void Update ()
	{
		return;
	}
	
	public void CheckSignedIn() 
	{			
		// A new attempt starts only when the user is not authenticated, so calling this while
		// signed in does nothing.
		if (!Social.localUser.authenticated)
			Authenticate();
	}
	
	void Authenticate()
	{
		// This call is asynchronous. The callback receives a flag that says whether sign-in
		// succeeded.
		Social.localUser.Authenticate(ProcessAuthentication);
	}
	
	void ProcessAuthentication (bool success) {
		if (success) {
			Debug.Log ("Authenticated, checking achievements");			
			// After a successful sign-in, this turns on Game Center's built-in banner for
			// completed achievements.
			GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
		}
		else
			Debug.Log ("Failed to authenticate");
	}
	
	/// <summary>
	/// Every score and progress report uses this one callback. It logs failures only, so a
	/// successful report leaves no trace in the log.
	/// </summary>
	void ProcessReport (bool success) {
		if (!success)
			Debug.Log ("Failed to report");
	}
	
	/// <summary>
	/// Opens the platform's own achievements screen. The game does not draw it.
	/// </summary>
	public void ShowAchievements()
	{
		Social.ShowAchievementsUI();
	}
	
	public void ShowHighScores()
	{
		Social.ShowLeaderboardUI();
	}
	
	/// <summary>
	/// Every score goes to the single high-score leaderboard. Whether it replaces an older score is
	/// decided by the service, not here.
	/// </summary>
	public void ReportHighScore(int score)
	{
		Social.ReportScore(score, highScoreLeaderboard, ProcessReport);
	}
	
	public void ReportNukeAchievement()
	{
		print("Nuke Achieved");
		// In Unity's Social API, progress is a percentage, so 100.0 marks the achievement as fully
		// complete in one call. Calling this again sends the same value again.
		Social.ReportProgress(nukeAchievement, 100.0, ProcessReport);
	}
	
	public void ReportFullUpgradeAchievement()
	{
		print("Full Upgrade Achieved");
		Social.ReportProgress(fullUpgradeAchievement, 100.0, ProcessReport);
	}
	
	public void ReportOneUpAchievement()
	{
		print("One Up Achieved");
		Social.ReportProgress(oneUpAchievement, 100.0, ProcessReport);
	}
	
	public void ReportDestroyerAchievement()
	{
		print("Reported Destroyer Achieved");
		Social.ReportProgress(destroyerAchievement, 100.0, ProcessReport);
	}
	
	public void ReportVengefulDestroyerAchievement()
	{
		print("Reported Vengeful Destroyer Achieved");
		Social.ReportProgress(vengefulDestroyerAchievement, 100.0, ProcessReport);
	}
	
	public void ReportCollectorAchievement()
	{
		print("Reported The Collector Achieved");
		Social.ReportProgress(collectorAchievement, 100.0, ProcessReport);
	}
	
	public void ReportFiveBossAchievement()
	{
		print("Reported 5 Bosses Killed Achieved");
		Social.ReportProgress(fiveBossAchievement, 100.0, ProcessReport);
	}

	/// <summary>
	/// This method only reports the unlock. Counting bosses up to ten happens in the caller.
	/// </summary>
	public void ReportTenBossAchievement()
	{
		print("Reported 10 Bosses Killed Achieved");
		Social.ReportProgress(tenBossAchievement, 100.0, ProcessReport);
	}
	
	public void ReportCloseBossKillAchievement()
	{
		print("Reported Close Boss Kill Achieved");
		Social.ReportProgress(closeBossKillAchievement, 100.0, ProcessReport);
	}
	
	public void ReportWholeSwarmKilledAchievement()
	{
		print("Reported Killed A Whole Swarm Achieved");
		Social.ReportProgress(wholeSwarmKilledAchievement, 100.0, ProcessReport);
	}
	
	public void ReportKilledOneRareAchievement()
	{
		print("Reported Killed One Rare Achieved");
		Social.ReportProgress(killedOneRareAchievement, 100.0, ProcessReport);
	}
	
	public void ReportKilledFiveRaresAchievement()
	{
		print("Reported Killed Five Rares Achieved");
		Social.ReportProgress(killedFiveRaresAchievement, 100.0, ProcessReport);
	}
	
	public void ReportLongSurvivalTimeAchievement()
	{
		print("Reported Long Survival Time Achieved");
		Social.ReportProgress(longSurvivalTimeAchievement, 100.0, ProcessReport);
	}
	
	/// <summary>
	/// Like the other report methods, it prints to the Unity console first and then sends progress
	/// 100.0. The outcome is logged only if it fails.
	/// </summary>
	public void ReportMassiveScoreAchievement()
	{
		print("Reported Massive High Score Achieved");
		Social.ReportProgress(massiveScoreAchievement, 100.0, ProcessReport);
	}
}
