using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;

public class FacebookManager : MonoBehaviour
{
	//Private Static Instance Variable of Self
	private static FacebookManager _instance;

	//Flag for UserLoggin
	private bool IsFBLoggedIn{ get; set; }

	//AppLink Url for InviteCall
	private string AppLinkURL{ get; set; }

	//Title of Game Content
	[SerializeField] private string GameTitle = string.Empty;
	//Caption of Game Content
	[SerializeField] private string Caption = string.Empty;
	//Desc of Game Content
	[SerializeField] private string Description = string.Empty;

	bool bInitLater = false;

	//Start function from Unity's MonoBehavior
	void Start()
	{
		if (Instance == null) {
			DontDestroyOnLoad (this.gameObject);
			Instance = this;
			Initialize ();
		}
		else if(Instance != this)
			Destroy(this.gameObject);
	}

	private void Initialize() {
		if (InternetReachability.Instance.isInternetAvailable ()) {
			InitFB ();
		}
	}

	public static FacebookManager Instance {
		get { return _instance; }
		private set { _instance = value; }
	}
	
	//Method to Initialize FB SDK
	public void InitFB()
	{
		if (!FB.IsInitialized)
			FB.Init(InitCallback, OnHideUnity);
		else
			IsFBLoggedIn = FB.IsLoggedIn;
	}

	//Callback for Init Function
	private void InitCallback ()
	{
		FB.GetAppLink(DealWithApplink);
		if (FB.IsLoggedIn) {
			Debug.Log ("FB Logged In");
		}
		else {
			Debug.Log ("FB not Logged In");
		}
		IsFBLoggedIn = FB.IsLoggedIn;
		if(bInitLater) {
			bInitLater = false;
			ShareOnFB();
		}
	}

	#region Share Function
	//Method for On Pressing Like Button
	public void ShareOnFB()
	{
		if (InternetReachability.Instance.isInternetAvailable ()) {
			if (FB.IsInitialized) {
				//Not Logged					
				if (!FB.IsLoggedIn) {
					Debug.Log ("FB LogInWithReadPermissions");
					List <string> perms = new List<string>(){"public_profile", "email", "user_friends"};
					FB.LogInWithReadPermissions (perms, AuthCallback);
				}
				//Logged In
				else {
					Debug.Log ("FB FeedShare1");
					FeedShare();
				}
			}
			else {
				//Init FB Once Again
				Debug.Log ("if Fb Not Initialized!!!..then Init here");
				bInitLater = true;
				Initialize();
			}
		}
		else {
			Debug.Log ("Not Connected To Internet!!!");
		}
	}
	
	//Callback for Share
	private void AuthCallback (ILoginResult result)
	{
		if (result.Error != null) {
			Debug.Log (result.Error);
		}
		else {
			//Login Sucess		
			if(FB.IsLoggedIn)
			{
				Debug.Log("FB FeedShare0");
				IsFBLoggedIn = true;
				FeedShare();
				Debug.Log ("FB Logged In");
			}
			else {
				Debug.Log ("FB not Logged In");
			}
		}
	}
	#endregion

	#region App Link
	//Callback Function
	public void DealWithApplink(IAppLinkResult result)
	{
		if (!string.IsNullOrEmpty (result.Url)) {
			AppLinkURL = result.Url;
		}		
	}
	#endregion

	#region Feed Share
	//Call FeedShara Dialog
	private void FeedShare()
	{
		Description = "I've just played Run Bob Run and cleared level " + (LevelManager.Instance.SelectedLevelId + 1) + ".\n" + " Unlock cool cars, collect goodies and earn gems as you play though this amazing Action Puzzle Game.\n" + " So spread the word and join the fun. Download Now!!!";

		FB.FeedShare ( 
			toId : string.Empty, 
			link : new System.Uri ("https://share.example/app"), 
			linkName : GameTitle, 
			linkCaption : Caption, 
			linkDescription : Description, 
			picture : new System.Uri ("http://images.example/share.jpg"), 
			mediaSource : "https://video.example/trailer", 
			callback : ShareCallBack
			);
	}

	//Callback for FeedShare
	private void ShareCallBack (IResult result)
	{
		if (result.Cancelled == true)
			return;
		else if (!string.IsNullOrEmpty (result.Error))
			return;
		else if (!string.IsNullOrEmpty (result.RawResult))
			return;
	}
	#endregion

	#region Invite
	public void InviteOnFB()
	{
		if (string.IsNullOrEmpty (AppLinkURL)) {
			//No App Link yet...Init FB Once Again, which asks for it
			Debug.Log ("No App Link for Invite!!!");
			Initialize ();
			return;
		}
		FB.Mobile.AppInvite (new System.Uri (AppLinkURL), null, InviteCallBack);
	}

	//Invite Callback
	private void InviteCallBack (IResult result)
	{
		if (result.Cancelled == true) {
			Debug.Log ("Invite Cancelled");
		}
		else if (!string.IsNullOrEmpty (result.Error)) {
			Debug.Log ("Error on Invite");
		}
		else if (!string.IsNullOrEmpty (result.RawResult)) {
			Debug.Log ("Success on Invite");
		}
	}
	#endregion

	#region ShareWith User
	//Share With Users
	public void ShareWithUsers()
	{	
		string title = string.Empty;
		List <object> filters = new List<object> ();
		filters.Add ("app_users");

		FB.AppRequest (
			message : title,
			filters : filters,
			data : null,
			title : null,
			callback : SharewithUsers
		);
	}

	//SharewithUser Callback
	private void SharewithUsers(IAppRequestResult result) 
	{
		if (result.Cancelled == true) {
			Debug.Log ("SharewithUsers Cancelled");
		}
		else if (!string.IsNullOrEmpty (result.Error)) {
			Debug.Log ("Error on SharewithUsers");
		}
		else if (!string.IsNullOrEmpty (result.RawResult)) {
			Debug.Log ("Success on SharewithUsers");
		}
	}
	#endregion

	#region OnHide
	//On Hide Unity Dialog
	private void OnHideUnity (bool isGameShown)
	{
		//Check If Event is HIde
		if (!isGameShown)
			Time.timeScale = 0;
		//If Show && Game Paused
		else
			Time.timeScale = 1;
	}
	#endregion

}
