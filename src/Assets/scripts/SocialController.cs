using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class SocialController : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{			
	}
	
	// Update is called once per frame
	void Update ()
	{
		return;
	}
	
	public void CheckSignedIn() 
	{			
	}
	
	void Authenticate()
	{
	}
	
	void ProcessAuthentication (bool success) {
		if (success) {
			Debug.Log ("Authenticated, checking achievements");			
			GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
		}
		else
			Debug.Log ("Failed to authenticate");
	}
	
	public void ShowAchievements()
	{
	}
	
	public void ShowHighScores()
	{
	}
	
	public void ReportHighScore(int score)
	{
	}
	
	public void ReportNukeAchievement()
	{
		print("Nuke Achieved");
	}
	
	public void ReportFullUpgradeAchievement()
	{
		print("Full Upgrade Achieved");
	}
	
	public void ReportOneUpAchievement()
	{
		print("One Up Achieved");
	}
	
	public void ReportDestroyerAchievement()
	{
		print("Reported Destroyer Achieved");
	}
	
	public void ReportVengefulDestroyerAchievement()
	{
		print("Reported Vengeful Destroyer Achieved");
	}
	
	public void ReportCollectorAchievement()
	{
		print("Reported The Collector Achieved");
	}
	
	public void ReportFiveBossAchievement()
	{
		print("Reported 5 Bosses Killed Achieved");
	}

	public void ReportTenBossAchievement()
	{
		print("Reported 10 Bosses Killed Achieved");
	}
	
	public void ReportCloseBossKillAchievement()
	{
		print("Reported Close Boss Kill Achieved");
	}
	
	public void ReportWholeSwarmKilledAchievement()
	{
		print("Reported Killed A Whole Swarm Achieved");
	}
	
	public void ReportKilledOneRareAchievement()
	{
		print("Reported Killed One Rare Achieved");
	}
	
	public void ReportKilledFiveRaresAcheivement()
	{
		print("Reported Killed Five Rares Achieved");
	}
	
	public void ReportLongSurvivalTimeAchievement()
	{
		print("Reported Long Survival Time Achieved");
	}
	
	public void ReportMassiveScoreAchievement()
	{
		print("Reported Massive High Score Achieved");
	}
}
