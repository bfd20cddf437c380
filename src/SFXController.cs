/*
 * Plays one-shot effects through the AudioSource on each assigned GameObject, using a random pitch
 * within a per-sound range and the shared volume. SetVolume sets the volume and the on/off flag
 * that every play call checks first. Paired projectile sounds alternate between two sources
 * through flags that the public methods flip after each shot.
 */
using UnityEngine;

public class SFXController : MonoBehaviour {

	public GameObject explosionSound1;
	public GameObject explosionSound2;
	public GameObject bossDeathSound;
	public GameObject playerProjectileSound1;
	public GameObject playerProjectileSound2;
	public GameObject playerRocketSound;
	public GameObject specialWeaponSound;
	public GameObject enemyProjectileSound1;
	public GameObject enemyProjectileSound2;
	public GameObject enemyRocketSound;
	public GameObject impactSound;
	public GameObject structureImpactSound;
	public GameObject playerImpactSound;
	public GameObject bossWarningSound;
	public GameObject pickupSound;
	public GameObject finalScoreSound;
	public GameObject hoverSound;
	public GameObject selectSound;

	/// <summary>
	/// Sound 1 plays when true; it is flipped after each player shot so consecutive shots alternate
	/// sources.
	/// </summary>
	private bool playerProjectileAlternator = true;

	private bool enemyProjectileAlternator = true;

	float sfxVolume = 1.0f;
	bool sfxEnabled = true;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// A requested volume below 0.05 also disables sound. Disabling leaves sfxVolume at its
	/// previous value.
	/// </summary>
	public void SetVolume(float newSFXVolume, bool newSFXEnabled)
	{
		if(newSFXEnabled)
		{
			// If we're not muted, that means we're on value above entry level of bar.

			sfxVolume = newSFXVolume;

			// In case there's a rounding issue.
			if(sfxVolume < 0.05f)
				sfxEnabled = false;
			else
				sfxEnabled = true;
		}
		else
		{
			sfxEnabled = false;
		}

	}
	
	public void PlayExplosion()
	{
		
		// Random.Range with ints excludes the max, so this yields 0 or 1, a 50/50 choice.
		if(Random.Range(0,2) == 0)
			PlaySoundWithPitchRange(explosionSound1, 1.0f, 1.5f);
		else
			PlaySoundWithPitchRange(explosionSound2, 1.0f, 1.5f);
		
	}
	
	public void PlayPlayerProjectileSound()
	{
		
		PlayAlternatingSoundWithPitchRange(playerProjectileSound1, playerProjectileSound2, playerProjectileAlternator, 0.9f, 1.1f);
		playerProjectileAlternator = !playerProjectileAlternator;
	}
	
	public void PlayPlayerRocketSound()
	{
		
		PlaySoundWithPitchRange(playerRocketSound, 0.8f, 1.1f);
	}
	
	public void PlaySpecialWeaponSound()
	{
		
		PlaySoundWithPitchRange(specialWeaponSound, 1.0f, 1.2f);
	}
	
	public void PlayBossWarningSound()
	{
		
		PlaySoundWithPitchRange(bossWarningSound, 0.9f, 0.9f);
	}
	
	public void PlayBossDeathSound()
	{
		
		PlaySoundWithPitchRange(bossDeathSound, 0.9f, 1.1f);
	}
	
	public void PlayEnemyProjectileSound()
	{
		
		PlayAlternatingSoundWithPitchRange(enemyProjectileSound1, enemyProjectileSound2, enemyProjectileAlternator, 0.9f, 1.1f);
		enemyProjectileAlternator = !enemyProjectileAlternator;
	}
	
	public void PlayEnemyRocketSound()
	{
		
		PlaySoundWithPitchRange(enemyRocketSound, 1.0f, 1.0f);
	}
	
	public void PlayImpactSound()
	{
		
		PlaySoundWithPitchRange(impactSound, 0.8f, 1.0f);
	}

	public void PlayStructureImpactSound()
	{
		
		PlaySoundWithPitchRange(structureImpactSound, 1.0f, 1.2f);
	}
	
	public void PlayPlayerImpactSound()
	{
		
		PlaySoundWithPitchRange(playerImpactSound, 1.0f, 1.2f);
	}
	
	public void PlayPickupSound()
	{
		
		PlaySoundWithPitchRange(pickupSound, 1.0f, 1.0f);
	}
	
	public void PlayFinalScoreSound()
	{
		
		PlaySoundWithPitchRange(finalScoreSound, 1.0f, 1.0f);
	}
	
	public void PlayHoverSound()
	{
		
		PlaySoundWithPitchRange(hoverSound, 1.0f, 1.0f);
	}
	
	public void PlaySelectSound()
	{
		
		PlaySoundWithPitchRange(selectSound, 0.9f, 1.1f);
	}
	
	
	/// <summary>
	/// Reuses the pickup source at the exact pitch the caller passes, since min and max are equal.
	/// </summary>
	public void PlayRisingSound(float pitch)
	{
		
		PlaySoundWithPitchRange(pickupSound, pitch, pitch);
	}
	
	/// <summary>
	/// soundObject must carry an AudioSource. Equal bounds give a fixed pitch, e.g. 0.9 for the
	/// boss warning.
	/// </summary>
	public void PlaySoundWithPitchRange(GameObject soundObject, float pitchMin, float pitchMax)
	{
		
		if(sfxEnabled)
		{
			
			AudioSource source = soundObject.GetComponent<AudioSource>();
			// Pitch and volume are written onto the shared source before each play, so the latest
			// call's settings apply.
			source.pitch = Random.Range(pitchMin, pitchMax);
			source.volume = sfxVolume;
			source.Play();
		}
	}
	
	/// <summary>
	/// alternate arrives by value, so callers flip their own flag afterward to get alternation.
	/// </summary>
	public void PlayAlternatingSoundWithPitchRange(GameObject soundObject1, GameObject soundObject2, bool alternate, float pitchMin, float pitchMax)
	{

		if(alternate)
			PlaySoundWithPitchRange(soundObject1, pitchMin, pitchMax);
		else
			PlaySoundWithPitchRange(soundObject2, pitchMin, pitchMax);


	}
}
