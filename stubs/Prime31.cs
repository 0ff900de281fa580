// Stands in for Prime31's P31Prefs (preferences synced to the cloud). Here it stores through UnityEngine.PlayerPrefs.
using UnityEngine;

namespace Prime31
{
	public static class P31Prefs
	{
		public static void setString(string key, string val)
		{
			PlayerPrefs.SetString(key, val);
		}

		public static string getString(string key)
		{
			return PlayerPrefs.GetString(key);
		}
	}
}
