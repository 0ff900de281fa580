/*
 * Shows one instruction sprite at a time in an image, starting with the first. The arrow buttons
 * step through the sprites with wrap-around and play the click only when sound effects are on.
 */
using UnityEngine;
using UnityEngine.UI;

public class HowToPlay : MonoBehaviour
{
    [SerializeField]
    Image instImage;
    [SerializeField]
    Sprite[] instructions;

    int index;

    void Start ()
    {
		if(instImage==null)
        {
            Debug.Log("Img is NULL");
        }
        if(instructions.Length<=0)
        {
            Debug.Log("Len is NULL");
        }
        else
        {
            SetInstructions(index);
        }
	}
	
	public void SetInstructions(int _index)
    {
        instImage.sprite = instructions[_index];
    }

    public void LeftArrowClicked()
    {
        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
        {
            SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_CLICK);
        }

        index--;
        if(index<0)
        {
            // Wraps backwards: with four sprites, pressing left at 0 shows sprite 3.
            index = instructions.Length-1;
        }
        SetInstructions(index);
    }

    public void RightArrowClicked()
    {
        if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
        {
            SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_CLICK);
        }

        index++;
        // Wraps forwards: with four sprites, pressing right at 3 returns to sprite 0.
        if (index > instructions.Length - 1)
        {
            index = 0;
        }
        SetInstructions(index);
    }
}
