using UnityEngine;

/// <summary>
/// Plays the background music on a looping source and the effects on another; Stop and Resume act on the music.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public AudioClip beethoven;
	public AudioClip kidsMusic;
	public AudioClip pieceMove;
	public AudioClip death;
	public AudioClip shaking;
	public AudioClip winPVP;
	public AudioClip lose;
	public AudioClip win;
	public AudioSource music;
	private AudioSource effects;

	void Awake()
	{
		music = gameObject.AddComponent<AudioSource>();
		music.loop = true;
		effects = gameObject.AddComponent<AudioSource>();
		beethoven = Clip("Sounds/Beethoven");
		kidsMusic = Clip("Sounds/KidsMusic");
		pieceMove = Clip("Sounds/PieceMove");
		death = Clip("Sounds/Death");
		shaking = Clip("Sounds/Shaking");
		winPVP = Clip("Sounds/WinPVP");
		lose = Clip("Sounds/Lose");
		win = Clip("Sounds/Win");
	}

	AudioClip Clip(string path)
	{
		return Resources.Load(path, typeof(AudioClip)) as AudioClip;
	}

	void PlayMusic(AudioClip clip)
	{
		music.clip = clip;
		music.Play();
	}

	public void PlayBeethoven() { PlayMusic(beethoven); }
	public void PlayKidsMusic() { PlayMusic(kidsMusic); }
	public void StopBackgroundMusic() { music.Stop(); }
	public void ResumeBackgroundMusic() { music.Play(); }
	public void PlayPieceMoveSFX() { effects.PlayOneShot(pieceMove); }
	public void PlayDeathSFX() { effects.PlayOneShot(death); }
	public void PlayShakingSFX() { effects.PlayOneShot(shaking); }
	public void PlayWinPVPSFX() { effects.PlayOneShot(winPVP); }
	public void PlayLoseSFX() { effects.PlayOneShot(lose); }
	public void PlayWinSFX() { effects.PlayOneShot(win); }
}
