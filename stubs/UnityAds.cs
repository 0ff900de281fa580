// Stands in for Unity Ads (UnityEngine.Advertisements), the ad service. Here an ad is ready while the network
// is reachable, and showing one prints it and finishes at once.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isSupported
		{
			get { return true; }
		}

		public static void Initialize(string gameId, bool testMode)
		{
			Debug.Log("[Ads] Initialize " + gameId + (testMode ? " (test mode)" : ""));
		}

		public static bool IsReady(string placementId)
		{
			return Application.internetReachability != NetworkReachability.NotReachable;
		}

		public static void Show(string placementId)
		{
			Show(placementId, null);
		}

		public static void Show(string placementId, ShowOptions options)
		{
			Debug.Log("[Ads] Show " + (placementId ?? "default"));
			if (options != null && options.resultCallback != null)
				options.resultCallback(ShowResult.Finished);
		}
	}
}
