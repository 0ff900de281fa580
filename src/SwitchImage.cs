/*
 * Drives an on/off toggle image for either music or sound effects, chosen by the serialized State.
 * Start applies the stored setting, and SetState flips it, saves it, swaps the sprite and starts
 * or stops audio to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwitchImage : MonoBehaviour 
{
	[SerializeField]
	private ESprite State;
	[SerializeField]
	private Image currSprite;
	[SerializeField]
	private Sprite spriteOn;
	[SerializeField]
	private Sprite spriteOff;

	void Start() 
	{
		if(currSprite == null)
		{
			Debug.Log ("Sprite is NULL");
		}

		if(spriteOn == null)
		{
			Debug.Log ("Sprite is NULL");
		}

		if(spriteOff == null)
		{
			Debug.Log ("Sprite is NULL");
		}

		SetDefaultState (State);
	}

	private void SetDefaultState(ESprite _state)
	{
		if(_state==ESprite.MUSIC)
		{
			// GetBool returns false for a missing key, so music stays off until the setting has
			// been saved as true.
			bool state = PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_MUSIC.ToString());
			if(state)
			{
				currSprite.sprite = spriteOn;
				SoundManager.Instance.PlayBackgroundMusic(EGameMusic.MUSIC_MENU);
			}
			else
			{
				currSprite.sprite = spriteOff;
				SoundManager.Instance.StopBackgroundMusic();
			}
		}
		else if(_state==ESprite.SFX)
		{
			bool state = PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString());

			if(state)
			{
				currSprite.sprite = spriteOn;
			}
			else
			{
				currSprite.sprite = spriteOff;
				SoundManager.Instance.StopAllSfx();
			}
		}
	}

	/// <summary>
	/// Toggles the stored flag for the kind passed in, which need not match State; the sprite on
	/// this object changes either way.
	/// </summary>
	public void SetState(ESprite _state)
	{
		Debug.Log(_state);
		if(_state == ESprite.MUSIC)
		{
			bool state = PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_MUSIC.ToString());
			bool newState=!state;
			PlayerPrefsPlus.Instance.SetBool(EKeys.KEY_MUSIC.ToString(),newState);

			if(newState)
			{
				currSprite.sprite = spriteOn;
				SoundManager.Instance.PlayBackgroundMusic(EGameMusic.MUSIC_MENU);
			}
			else
			{
				currSprite.sprite = spriteOff;
				SoundManager.Instance.StopBackgroundMusic();
			}


			// The click sound plays only if effects are enabled, so toggling music stays silent
			// when SFX is off.
			if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
			{
				SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_CLICK);
			}

		}
		else if(_state==ESprite.SFX)
		{
			bool state = PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString());
			bool newState=!state;
			PlayerPrefsPlus.Instance.SetBool(EKeys.KEY_SFX.ToString(),newState);


			if(newState)
			{
				currSprite.sprite = spriteOn;
			}
			else
			{
				currSprite.sprite = spriteOff;
				SoundManager.Instance.StopAllSfx();
			}

			// This check reads the flag after it was saved, so switching effects on plays the
			// click and switching them off stays silent.
			if(PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
			{
				SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_CLICK);
			}
		}
	}
}
