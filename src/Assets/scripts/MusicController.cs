/*
 * Crossfades between menu, game and boss music tracks. SetMusicState records the wanted state and
 * starts its track. Each frame, Update raises that track towards the target volume and fades any
 * other track still flagged as playing, stopping it once it is muted. The Playing flags mark which
 * tracks need fading out, and the AtVolume flags stop further raising. SetVolume changes the
 * target or turns all music off.
 */
using UnityEngine;

public class MusicController : MonoBehaviour {
	public GameObject menuMusic;
	public GameObject gameMusic;
    public GameObject bossMusic;

	private float targetMusicVolume = 1.0f;
	private bool musicEnabled = true;
	
	private MusicState musicState;
	/// <summary>
	/// Volume change per second when fading; at 2.0 a fade from 0 to 1 takes about half a second.
	/// </summary>
	public float musicScalar = 2.0f;
	
	/// <summary>
	/// Starts true to match the menu track that Start plays.
	/// </summary>
	private bool menuMusicPlaying = true;
	private bool menuMusicAtVolume;
	
	private bool gameMusicPlaying;
	private bool gameMusicAtVolume;
    private bool bossMusicPlaying;
    private bool bossMusicAtVolume;
	
	private void Start() {
		menuMusic.GetComponent<AudioSource>().Play();
	}
	
	private void Update() {
		if(!musicEnabled) return;
		
		switch(musicState) {
		case MusicState.menu:
			MenuMusic();
			break;
		case MusicState.game:
			GameMusic();
			break;	
        case MusicState.boss:
            BossMusic();
            break;
		}
	}

	public void SetVolume(float newMusicVolume, bool newMusicEnabled) {
		if(newMusicEnabled) {
			targetMusicVolume = newMusicVolume;
			// Volumes below 0.05 count as switching music off, which stops all tracks.
			if(newMusicVolume < (0.05f))
				DisableMusic();
			else {
				bool wasEnabled = musicEnabled;
				musicEnabled = true;
				// All three sources jump straight to the new volume rather than fading.
				menuMusic.GetComponent<AudioSource>().volume = targetMusicVolume;
				gameMusic.GetComponent<AudioSource>().volume = targetMusicVolume;
                bossMusic.GetComponent<AudioSource>().volume = targetMusicVolume;
				if(!wasEnabled) //a playing track keeps its place; only restart music that was off
					SetMusicState(musicState);
			}
		} else {
			DisableMusic();
		}
	}
	
	private void DisableMusic() {
		musicEnabled = false;

		menuMusic.GetComponent<AudioSource>().Stop();
		gameMusic.GetComponent<AudioSource>().Stop();
        bossMusic.GetComponent<AudioSource>().Stop();
    }

	private void MenuMusic() {
		if(menuMusicAtVolume == false) {	
			if(RaiseTrackVolume(menuMusic.GetComponent<AudioSource>()))
				menuMusicAtVolume = true;
		}
		
 		if(gameMusicPlaying) {
			if(MuteTrackVolume(gameMusic.GetComponent<AudioSource>())) {
				gameMusic.GetComponent<AudioSource>().Stop();
				gameMusicPlaying = false;
			}
		}
 		
        if(bossMusicPlaying) {
            if(MuteTrackVolume(bossMusic.GetComponent<AudioSource>())) {
                bossMusic.GetComponent<AudioSource>().Stop();
                bossMusicPlaying = false;
            }
        }
    }
	
	private void GameMusic() {
		if(gameMusicAtVolume == false) {	
			if(RaiseTrackVolume(gameMusic.GetComponent<AudioSource>()))
				gameMusicAtVolume = true;
		}
		
		if(menuMusicPlaying) {
			if(MuteTrackVolume(menuMusic.GetComponent<AudioSource>())) {
				menuMusic.GetComponent<AudioSource>().Stop();
				menuMusicPlaying = false;
			}
		}
		
        if(bossMusicPlaying) {
            if(MuteTrackVolume(bossMusic.GetComponent<AudioSource>())) {
                bossMusic.GetComponent<AudioSource>().Stop();
                bossMusicPlaying = false;
            }
        }
    }

    private void BossMusic()
    {
        if (bossMusicAtVolume == false) {
            if (RaiseTrackVolume(bossMusic.GetComponent<AudioSource>()))
                bossMusicAtVolume = true;
        }

        if (menuMusicPlaying) {
            if (MuteTrackVolume(menuMusic.GetComponent<AudioSource>())) {
                menuMusic.GetComponent<AudioSource>().Stop();
                menuMusicPlaying = false;
            }
        }

        if (gameMusicPlaying) {
            if (MuteTrackVolume(gameMusic.GetComponent<AudioSource>())) {
                gameMusic.GetComponent<AudioSource>().Stop();
                gameMusicPlaying = false;
            }
        }
    }

    /// <summary>
    /// Adds deltaTime * musicScalar and returns true only when the result exceeds the target and is
    /// clamped to it; e.g. from 0.9 with target 1.0 and a step of 0.2, it reaches 1.1, is clamped
    /// to 1.0 and returns true.
    /// </summary>
    private bool RaiseTrackVolume(AudioSource trackSource) {
		bool trackAtVolume = false;
		float currentTrackVolume  = trackSource.volume;
		
		if(currentTrackVolume < targetMusicVolume)
			currentTrackVolume += Time.deltaTime * musicScalar;
		if(currentTrackVolume > targetMusicVolume) {
			currentTrackVolume = targetMusicVolume;
			trackAtVolume = true;
		}
				
		trackSource.volume = currentTrackVolume;
		
		return trackAtVolume;
	}

    private bool MuteTrackVolume(AudioSource trackSource) {
		bool trackMuted = false;
		float currentTrackVolume  = trackSource.volume;
		
		if(currentTrackVolume > 0.0f)
			currentTrackVolume -= Time.deltaTime * musicScalar;
		// Snaps to silence once below 0.2 rather than fading all the way, so a track at 1.0 with
		// scalar 2 is muted after about 0.4 seconds.
		if(currentTrackVolume < 0.2f) {
			currentTrackVolume = 0.0f;
			trackMuted = true;
		}
				
		trackSource.volume = currentTrackVolume;
		
		return trackMuted;
	}
	
	public void SetMusicState(MusicState newMusicState) {
		// The state is stored even while music is disabled, so SetVolume can restart the right
		// track when music is turned back on.
		musicState = newMusicState;
		
		if(musicEnabled == false)
			return;
		
		switch(newMusicState) {
		case MusicState.menu:
			menuMusicPlaying = true;
			menuMusicAtVolume = false;	
			// Clearing AtVolume lets Update fade this track up again from wherever its volume is
			// now.
			menuMusic.GetComponent<AudioSource>().Play();
			break;
		case MusicState.boss:
			bossMusicPlaying = true;
			bossMusicAtVolume = false;
			bossMusic.GetComponent<AudioSource>().Play();
			break;
		case MusicState.game:
			gameMusicPlaying = true;
			gameMusicAtVolume = false;	
			gameMusic.GetComponent<AudioSource>().Play();
			break;
		}
	}
}
