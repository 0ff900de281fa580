/*
 * A singleton that survives scene loads and owns one music AudioSource and an array of effect
 * sources. Clips and sources are picked by casting game enums to array indices, so each enum's
 * order must match its serialized array. Initialize only logs missing references. Later calls
 * still index straight into the arrays without any check.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	private static SoundManager _instance;

	[SerializeField]
	private AudioSource[] sfxSourceRef;

	[SerializeField]
	private AudioSource musicSourceRef;

	[SerializeField]
	private AudioClip[] sfxClips;

	[SerializeField]
	private AudioClip[] musicClips;

	void Awake()
	{
		if(Instance == null)
		{
			DontDestroyOnLoad(this.gameObject);
			Instance = this;
			Initialize();
		}
		else if(Instance != this)
		{
			Destroy(this.gameObject);
		}
	}

	public static SoundManager Instance
	{
		get { return _instance; }
		private set { _instance = value; }
	}

	void Initialize()
	{
		if(sfxSourceRef == null || sfxSourceRef.Length <= 0)
		{
			Debug.Log("Sfx Source is NULL");
		}

		if(musicSourceRef == null)
		{
			Debug.Log("Music Source is NULL");
		}

		if(sfxClips == null || musicClips == null)
		{
			Debug.Log("Clips are NULL");
		}
	}

	public void PlayBackgroundMusic(EGameMusic _id)
	{
		musicSourceRef.clip = musicClips[(int)_id];
		musicSourceRef.loop = true;
		musicSourceRef.Play();
	}

	public void StopBackgroundMusic()
	{
		musicSourceRef.Stop();
	}

	public void PauseBackgroundMusic()
	{
		musicSourceRef.Pause();
	}

	public void ResumeBackgroundMusic()
	{
		musicSourceRef.UnPause();
	}

	public void PlaySfxOneShot(EAudioSource _source, EGameSfx _sfx, float _volume = 1.0f)
	{
		// PlayOneShot layers the clip over whatever the source is already playing and leaves the
		// source's clip, loop flag and volume setting untouched.
		sfxSourceRef[(int)_source].PlayOneShot(sfxClips[(int)_sfx], _volume);
	}

	public void PlaySfxLoop(EAudioSource _source, EGameSfx _sfx, float _volume, bool _loop)
	{
		AudioSource source = sfxSourceRef[(int)_source];
		// Unlike the one-shot path, this replaces the source's clip, volume and loop flag, and
		// they stay set for later plays on that source.
		source.clip = sfxClips[(int)_sfx];
		source.volume = _volume;
		source.loop = _loop;
		source.Play();
	}

	public void StopSfxSound(EAudioSource _source)
	{
		sfxSourceRef[(int)_source].Stop();
	}

	public void PauseSfxSound(EAudioSource _source)
	{
		sfxSourceRef[(int)_source].Pause();
	}

	public void StopAllSfx()
	{
		for(int i = 0; i < sfxSourceRef.Length; i++)
		{
			sfxSourceRef[i].Stop();
		}
	}

	public bool isSfxPlaying(EAudioSource _source)
	{
		return sfxSourceRef[(int)_source].isPlaying;
	}
}
