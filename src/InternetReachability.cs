/*
 * A singleton that survives scene loads and reports whether the device has any network
 * reachability. A second instance destroys its own GameObject in Awake.
 */
using UnityEngine;

public class InternetReachability : MonoBehaviour
{
	private static InternetReachability _instance;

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

	public static InternetReachability Instance
	{
		get { return _instance; }
		private set { _instance = value; }
	}

	public bool isInternetAvailable()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}
