/*
 * Fills in the level result screen and plays its tick and star reveal. SetResultStats prepares the
 * next-level message, hides the stars and writes the times. The SetTickAnim event then starts a
 * chain: each tick step runs half a second after the previous step's done event. Each step marks
 * one objective with a tick or cross and may reveal the matching star. All four events are
 * registered in Awake and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[System.Serializable]
public class CResult
{
	/// <summary>
	/// One entry per objective row: 0 for completed, 1 for completed in time, 2 for star taken.
	/// </summary>
	public CData[] levelData;
}

[System.Serializable]
public class CData
{
	public EResult resultId;
	public Text timeTaken;
	public Text timeRequired;
	public Image tick;
	public Image cross;
}

public class StatsController : MonoBehaviour {

	[SerializeField] Text levelUnlocked;
	[SerializeField] GameObject levelcompleteImage;
	[SerializeField] Image[] imageStar;
	[SerializeField] CResult resultData;

	LevelBase currLevelInfo;
	Sequence mySeq;
	/// <summary>
	/// Index of the star being revealed; the first two tick steps each add one, so the third star
	/// step sees 2.
	/// </summary>
	int _index;

	void Awake ()
	{
		currLevelInfo = LevelManager.Instance.GetCurrentLevelInfo();
		if (currLevelInfo == null)
		{
			Debug.Log("Current Level Info is NULL");
		}
		if (levelUnlocked == null)
		{
			Debug.Log("Obj is NULL");
		}
		if (levelcompleteImage == null)
		{
			Debug.Log("Obj is NULL");
		}
		// Registering in Awake puts these handlers in place before Start runs on other objects in
		// the same scene.
		EventManager.Instance.RegisterEvent("SetTickAnim" , SetTickAnim);
		EventManager.Instance.RegisterEvent("Tick1AnimDone" , Tick1AnimDone);
		EventManager.Instance.RegisterEvent("Tick2AnimDone" , Tick2AnimDone);
		EventManager.Instance.RegisterEvent("Tick3AnimDone" , Tick3AnimDone);
	}

	void SetTickAnim ()
	{
		// Invoke calls methods by name, so each SetTickN method must keep its name for the chain
		// to continue.
		Invoke("SetTick1Anim" , 0.5f);
	}

	void SetTick1Anim ()
	{
		if (currLevelInfo.LevelCompleted)
		{
			resultData.levelData[0].tick.gameObject.SetActive(true);
			resultData.levelData[0].cross.gameObject.SetActive(false);
		}
		else
		{
			resultData.levelData[0].cross.gameObject.SetActive(true);
			resultData.levelData[0].tick.gameObject.SetActive(false);
		}
		SetStar1Anim();
		_index += 1;
	}

	public void Tick1AnimDone ()
	{
		Invoke("SetTick2Anim" , 0.5f);
		if (!levelcompleteImage.activeSelf)
		{
			levelcompleteImage.SetActive(true);
		}
	}

	void SetTick2Anim ()
	{
		if (currLevelInfo.IsLevelCompletedInTime)
		{
			resultData.levelData[1].tick.gameObject.SetActive(true);
			resultData.levelData[1].cross.gameObject.SetActive(false);
		}
		else
		{
			resultData.levelData[1].cross.gameObject.SetActive(true);
			resultData.levelData[1].tick.gameObject.SetActive(false);
		}
		SetStar2Anim();
		_index += 1;
	}
	
	public void Tick2AnimDone ()
	{
		Invoke("SetTick3Anim" , 0.5f);
	}

	void SetTick3Anim ()
	{
		if (currLevelInfo.StarTaken)
		{
			resultData.levelData[2].tick.gameObject.SetActive(true);
			resultData.levelData[2].cross.gameObject.SetActive(false);
		}
		else
		{
			resultData.levelData[2].cross.gameObject.SetActive(true);
			resultData.levelData[2].tick.gameObject.SetActive(false);
		}
		SetStar3Anim();
	}
	
	public void Tick3AnimDone ()
	{
		Debug.Log("Tick3Anim Done");
	}

	void SetStar1Anim ()
	{
		// A star animates only if it was earned; with StarAchievedCount 2, for example, the first
		// two stars animate and the third stays hidden.
		if (_index == 0 && _index < currLevelInfo.StarAchievedCount)
		{
            if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
            {
                SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_STAR1);
            }
            mySeq = DOTween.Sequence();
			// Scales the star from the 5x set in SetResultStats down to 1 over 0.2s while fading
			// alpha from 0 to 1 over 0.5s, with an OutBack ease on the whole sequence.
			mySeq.Append(imageStar[_index].transform.DOScale(new Vector3(1f , 1f , 1f) , 0.2f))
			.Join(imageStar[_index].DOFade(1f , 0.5f))
			.SetEase(Ease.OutBack)
			.OnComplete( () => {
				Debug.Log("Star1 ANim Done");
			});
		}
	}

	void SetStar2Anim ()
	{
		if (_index == 1 && _index < currLevelInfo.StarAchievedCount)
		{
            if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
            {
                SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_STAR2);
            }
            mySeq = DOTween.Sequence();
			mySeq.Append(imageStar[_index].transform.DOScale(new Vector3(1f , 1f , 1f) , 0.2f))
			.Join(imageStar[_index].DOFade(1f , 0.5f))
			.SetEase(Ease.OutBack)
			.OnComplete( () => {
				Debug.Log("Star2 ANim Done");
			});
		}
	}

	void SetStar3Anim ()
	{
		if (_index == 2 && _index < currLevelInfo.StarAchievedCount)
		{
            if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
            {
                SoundManager.Instance.PlaySfxOneShot(EAudioSource.AUDIO_SOURCE_MENU, EGameSfx.SFX_STAR3);
            }
            mySeq = DOTween.Sequence();
			mySeq.Append(imageStar[_index].transform.DOScale(new Vector3(1f , 1f , 1f) , 0.2f))
			.Join(imageStar[_index].DOFade(1f , 0.5f))
			.SetEase(Ease.OutBack)
			.OnComplete( () => {
				Debug.Log("Star3 ANim Done");
			});
		}
	}

    public void SetResultStats()
    {
        // Level ids wrap after 14, so the level after 14 is 0. The label adds one, so id 0 shows
        // as "Level 1 Unlocked". The message shows only when that level's info reports it as
        // locked.
        int nextLevel = LevelManager.Instance.SelectedLevelId + 1;
        if (nextLevel >= 15)
        {
            nextLevel = 0;
        }
        LevelBase lvlInfo = LevelManager.Instance.GetLevelInfo(nextLevel);
        if (lvlInfo.IsLocked)
        {
            nextLevel += 1;
            levelUnlocked.gameObject.SetActive(true);
            levelUnlocked.text = "Level " + nextLevel + " Unlocked";
        }
        else
        {
            levelUnlocked.gameObject.SetActive(false);
        }

        // Stars start at 5x scale and fully transparent, which is the state the reveal tweens
        // animate from.
        for (int i = 0; i < imageStar.Length; i++)
        {
            imageStar[i].transform.localScale = new Vector3(5f, 5f, 5f);
            imageStar[i].color = new Color(1f, 1f, 1f, 0f);
        }

        // Row 1 is the time objective; its labels receive the taken and required times in seconds,
        // formatted by GameUtils.
        if (currLevelInfo.IsLevelCompletedInTime)
        {
            float completeTime = currLevelInfo.TimeTakenToComplete;
            float requireTime = currLevelInfo.TimeRequiredToComplete;
            resultData.levelData[1].timeTaken.text = GameUtils.getFormattedTimeFromSecond(completeTime);
            resultData.levelData[1].timeRequired.text = GameUtils.getFormattedTimeFromSecond(requireTime);
        }
        else
        {
            float completeTime = currLevelInfo.TimeTakenToComplete;
            float requireTime = currLevelInfo.TimeRequiredToComplete;
            resultData.levelData[1].timeTaken.text = GameUtils.getFormattedTimeFromSecond(completeTime);
            resultData.levelData[1].timeRequired.text = GameUtils.getFormattedTimeFromSecond(requireTime);
        }
    }

	void OnDestroy ()
	{
		// The same delegates registered in Awake are removed here, so the handlers go away with
		// this object.
		EventManager.Instance.UnRegisterEvent("SetTickAnim" , SetTickAnim);
		EventManager.Instance.UnRegisterEvent("Tick1AnimDone" , Tick1AnimDone);
		EventManager.Instance.UnRegisterEvent("Tick2AnimDone" , Tick2AnimDone);
		EventManager.Instance.UnRegisterEvent("Tick3AnimDone" , Tick3AnimDone);
	}

}
