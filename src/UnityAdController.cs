/*
 * A singleton that survives scene loads and wraps the Unity Ads API. Start initializes ads with
 * the serialized game id, with test mode off, but only when ads are supported. Plain video ads are
 * shown with no callback. Rewarded ads report to HandleShowResult, where only a finished view
 * raises the ReviveVehicle event.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdController : MonoBehaviour
{
	private static UnityAdController _instance;

	[SerializeField]
	private string gameId;

	void Awake()
	{
		if(Instance == null)
		{
			DontDestroyOnLoad(this.gameObject);
			Instance = this;
		}
		else if(Instance != this)
		{
			Destroy(this.gameObject);
		}
	}

	public static UnityAdController Instance
	{
		get { return _instance; }
		private set { _instance = value; }
	}

	void Start()
	{
		if(string.IsNullOrEmpty(gameId))
		{
			Debug.Log("Game Id is NULL");
		}
		else if(Advertisement.isSupported)
		{
			Advertisement.Initialize(gameId, false);
		}
	}

	public bool isAdReady()
	{
		// This checks readiness for the rewarded placement only, not the plain one that ShowAd
		// uses.
		return Advertisement.IsReady("rewardedVideo");
	}

	public void ShowAd()
	{
		if(Advertisement.IsReady("video"))
		{
			Advertisement.Show("video");
		}
	}

	public void ShowRewardedAd()
	{
		if(Advertisement.IsReady("rewardedVideo"))
		{
			ShowOptions options = new ShowOptions();
			options.resultCallback = HandleShowResult;
			Advertisement.Show("rewardedVideo", options);
		}
		else
		{
			Debug.Log("Ad not Ready");
		}
	}

	private void HandleShowResult(ShowResult result)
	{
		switch(result)
		{
			case ShowResult.Finished:
				EventManager.Instance.ExecuteEvent("ReviveVehicle");
				break;
			case ShowResult.Skipped:
				Debug.Log("Ad Skipped");
				break;
			case ShowResult.Failed:
				Debug.Log("Ad Failed");
				break;
		}
	}
}
