/*
 * Keeps a singleton for music and sound effects that persists across scenes. bMusic and bSfx gate
 * playback and are toggled from the menu, which stores them in PlayerPrefs. Each playSfx method
 * plays one clip through the shared sfx source, and music fades run per frame in updateVolume.
 */
using UnityEngine;

[System.Serializable]
public class SoundManagerScript : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake, and other scripts reach the manager through it.
	/// </summary>
	public static SoundManagerScript instance = null;

	public AudioClip menuMusic;

	[Space]
	public AudioClip sfx_put_piece;
	public AudioClip sfx_return_piece;
	public AudioClip sfx_click;
	public AudioClip sfx_win;

	[Space]
	public AudioClip sfx_ballons;
	public AudioClip sfx_bees;
	public AudioClip sfx_confetti;

    public AudioClip sfx_apples;
	public AudioClip sfx_balls;

	public AudioClip sfx_snow;
	public AudioClip sfx_needle;

	public AudioClip sfx_indian;

	public AudioClip sfx_wind;
	public AudioClip sfx_pop;

	public AudioClip sfx_rain;

	public AudioClip sfx_cock;
	public AudioClip sfx_hamburger;

	public AudioClip sfx_bark;

	public AudioSource music;
	public AudioSource sfx;

	private float vol;
	private float from;
	private float to;
	private float wait;

	public bool bMusic = true;
	public bool bSfx = true;

	private void Awake() {
		if( instance == null ) {
			instance = this;
			// Kept across scene loads, and a later copy's Awake leaves instance pointing at the
			// first.
			DontDestroyOnLoad( this.gameObject );
		}
	}
	
	void Start()
    {
		// Prefs are read only when music is on and not already playing, so a manager whose music
		// is running skips this step.
		if( instance.bMusic && !instance.music.isPlaying ) {
			music.clip = menuMusic;
			music.loop = true;

			int vSfx = PlayerPrefs.GetInt( "sfx", -1 );
			int vMus = PlayerPrefs.GetInt( "music", -1 );

			SoundManagerScript.instance.bMusic = vMus == -1 ? true : vMus == 0 ? false : true;
			SoundManagerScript.instance.bSfx = vSfx == -1 ? true : vSfx == 0 ? false : true;

			if( instance.bMusic ) {
				music.Play();
			}
		}
	}

	void Update() {
		updateVolume();
	}

	public void stopMusic() {
		bMusic = false;
		music.Stop();
	}

	public void stopSfx() {
		if(sfx.isPlaying) {
			sfx.Stop();
		}
	}

	public void returnMusic() {
		// Acts only after fadeOut has set wait, turning the fade toward 1 and climbing from the
		// current vol.
		if(wait > 0) {
			wait = 0;
			from = 0;
			to = 1;
		}
	}

	public void fadeOut() {
		from = 1;
		to = 0;
		vol = from;
		wait = 6f;
	}

	public void fadeIn() {
		from = 0;
		to = 1;
		vol = from;
	}

	/// <summary>
	/// Steps 0.1 per frame, not per second. After fadeOut, vol goes 1, 0.9, 0.8 and on until it is
	/// 0.1 or less, then snaps to 0 and sets from equal to to, so later frames return early.
	/// </summary>
	private void updateVolume() {
		if(!bMusic) {
			return;
		}
		if(from == to) {
			return;
		}

		if(from > to) {
			if(vol > 0.1f )
				vol -= 0.1f;
			else {
				from = to;
				vol = to;
			}				
		} else {
			if(vol < 0.9f)
				vol += 0.1f;
			else {
				from = to;
				vol = to;
			}				
		}

		music.volume = vol;
	}

	public void switchMusic() {
		bMusic = !bMusic;

        if (!bMusic)
        {
            music.Stop();
        } else
        {
            music.Play();
        }
	}

	public void switchSounds() {
		bSfx = !bSfx;
		// Stops any effect already sounding when the setting is toggled.
		sfx.Stop();
	}

    public void playSfx()
    {
		// Each playSfx method returns when bSfx is off and otherwise plays its clip with
		// PlayOneShot, so clips can overlap on one source.
		if (!bSfx)
		{
			return;
		}
        sfx.PlayOneShot(sfx_put_piece);
    }

	public void playSfxReturnPiece() {
		if( !bSfx ) {
			return;
		}
		sfx.PlayOneShot( sfx_return_piece );
	}

    public void playSfxClick()
    {
		if (!bSfx)
		{
			return;
		}
		sfx.PlayOneShot(sfx_click);
    }

    public void playSfxWin()
    {
		if (!bSfx)
		{
			return;
		}
		sfx.PlayOneShot(sfx_win);
    }

	public void playSfxBallons() {
		if( !bSfx ) {
			return;
		}
		sfx.PlayOneShot( sfx_ballons );
	}

	public void playSfxBees() {
		if( !bSfx ) {
			return;
		}
		sfx.PlayOneShot( sfx_bees );
	}

	public void playSfxConfetti() {
		if( !bSfx ) {
			return;
		}
		sfx.PlayOneShot( sfx_confetti );
	}

	public void playSfxBalls() {
		if( !bSfx ) {
			return;
		}
		sfx.PlayOneShot( sfx_balls );
	}

	public void playSfxApple() {
		if( !bSfx ) {
			return;
		}
		sfx.PlayOneShot( sfx_apples );
	}

	public void playSfxSnow() {
		if( !bSfx ) {
			return;
		}
		sfx.PlayOneShot( sfx_snow );
	}

	public void playSfxNeedle() {
		if( !bSfx ) {
			return;
		}
		sfx.PlayOneShot( sfx_needle );
	}

	public void playSfxIndian() {
		if( !bSfx ) {
			return;
		}
		sfx.PlayOneShot( sfx_indian );
	}

	public void playSfxWind()
	{
		if (!bSfx)
		{
			return;
		}
		sfx.PlayOneShot(sfx_wind);
	}

    public void playSfxPop()
    {
		if (!bSfx)
		{
			return;
		}
		sfx.PlayOneShot(sfx_pop);
    }

	public void playSfxRain() {
		if( !bSfx ) {
			return;
		}
		sfx.PlayOneShot( sfx_rain );
	}

	public void playSfxCock() {
		if( !bSfx ) {
			return;
		}
		sfx.PlayOneShot( sfx_cock );
	}

	public void playSfxHamburger() {
		if( !bSfx ) {
			return;
		}
		sfx.PlayOneShot( sfx_hamburger );
	}

	public void playSfxBark() {
		if( !bSfx ) {
			return;
		}
		sfx.PlayOneShot( sfx_bark );
	}
}
