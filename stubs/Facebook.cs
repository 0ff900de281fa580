// Stands in for the Facebook SDK for Unity (Facebook.Unity), the sign-in service.
// Here it signs in at once, prints each dialog that was asked for, and answers every call through its callback.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		string RawResult { get; }
	}

	public interface ILoginResult : IResult { }
	public interface IShareResult : IResult { }
	public interface IAppRequestResult : IResult { }
	public interface IAppInviteResult : IResult { }

	public interface IAppLinkResult : IResult
	{
		string Url { get; }
	}

	class Result : ILoginResult, IShareResult, IAppRequestResult, IAppInviteResult, IAppLinkResult
	{
		public string Error { get; set; }
		public bool Cancelled { get; set; }
		public string RawResult { get; set; }
		public string Url { get; set; }
	}

	public static class FB
	{
		const string appLinkUrl = "https://fb.me/app-link";

		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get; private set; }

		internal static void Reset() { IsInitialized = IsLoggedIn = false; }

		/// <summary>
		/// onHideUnity is never called here, whereas the SDK calls it when its own views cover or
		/// uncover the game.
		/// </summary>
		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
		{
			Debug.Log("[Facebook] Init");
			IsInitialized = true;
			if (onInitComplete != null)
				onInitComplete();
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			Debug.Log("[Facebook] LogIn with " + string.Join(", ", permissions));
			IsLoggedIn = true;
			Answer(callback, new Result { RawResult = "{\"logged_in\":true}" });
		}

		public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription, Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
		{
			Debug.Log("[Facebook] FeedShare " + link + " \"" + linkName + "\" \"" + linkCaption + "\" \"" + linkDescription + "\" " + picture);
			Answer(callback, new Result { RawResult = "{\"posted\":true}" });
		}

		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			Debug.Log("[Facebook] AppRequest \"" + message + "\" filters " + (filters == null ? "none" : string.Join(", ", filters)));
			Answer(callback, new Result { RawResult = "{\"request\":true}" });
		}

		/// <summary>
		/// The Url here is always the fixed appLinkUrl, whereas the SDK's GetAppLink reports the
		/// link, if any, that the app was opened with.
		/// </summary>
		public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
		{
			Debug.Log("[Facebook] GetAppLink");
			Answer(callback, new Result { Url = appLinkUrl, RawResult = "{\"url\":\"" + appLinkUrl + "\"}" });
		}

		static void Answer<T>(FacebookDelegate<T> callback, T result) where T : IResult
		{
			if (callback != null)
				callback(result);
		}

		public static class Mobile
		{
			public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
			{
				Debug.Log("[Facebook] AppInvite " + appLinkUrl);
				Answer(callback, new Result { RawResult = "{\"invited\":true}" });
			}
		}
	}
}
