// Stands in for the OneSignal push-notification SDK. Here it only prints its set-up; no notification ever arrives.
using System.Collections.Generic;
using UnityEngine;

public static class OneSignal
{
	public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);

	public static void Init(string appId, string googleProjectNumber, NotificationReceived handler)
	{
		Debug.Log("[OneSignal] Init " + appId + " " + googleProjectNumber);
	}
}
