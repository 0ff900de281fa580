using UnityEngine;

public class GameManager : MonoBehaviour
{
	//Current Scene ID
	private string _currSceneId = string.Empty;

	//Singleton
	private static GameManager _instance;

	//Game State Variable
	private EGameState _gameState;

	//Variables for Invite & Auto Login
	[HideInInspector]
	public bool bLogInSuccess = false;
	[HideInInspector]
	public bool bInviteClicked = false;

	//Public Variable Referral Count
	private int _refCount;

	[HideInInspector]
	public Transform lastCheckPoint = null;

	[HideInInspector]
	public Transform pickupPoint = null;

	[HideInInspector]
	public int gamePlayedCount = 0;

	//Called when Script is Loaded
	void Start() {
		if(Instance == null) {
			DontDestroyOnLoad(this.gameObject);
			Instance = this;
			Initialize();
		}
		else if(Instance != this) 
			Destroy(this.gameObject);
	}

	//Initialize Data on Loading for First Time
	private void Initialize() {
		if(!PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_FIRST_LAUNCH_DONE.ToString())) {
			Debug.Log("** New User **");
			ResetAllNewUser();
		}
		else if(PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_VERSION.ToString()) < 1112) {
			Debug.Log("** Old User **");
			ResetAllOldUser();
		}
		else {
			Debug.Log("** Nothing Set **");
		}
	}

	public static GameManager Instance {
		get { return _instance; }
		private set { _instance = value; }
	}

	//ReferralCount
	public int ReferralCount {
		get {			
			return _refCount;
		}
		set {
			_refCount = value;
			if(_refCount < 0) 
				_refCount = 0;
		}
	}

	//GameState
	public EGameState GameState {
		get {
			return _gameState;
		}
		
		set {
			_gameState = value;
		}
	}

	//CurrentSceneId
	public string CurrentSceneId {
		get {
			return _currSceneId;
		}
		set {
			_currSceneId = value;
		}
	}

	//Method to Load Scene
	public void LoadScene(string _sceneId) {
		//Set Property for Current SceneId
		CurrentSceneId = _sceneId;
		//Load Scene
		UnityEngine.SceneManagement.SceneManager.LoadScene(_sceneId);
	}

	//Method to Set Background Music
	public void StartGameMusic(EGameMusic _id) {
		SoundManager.Instance.PlayBackgroundMusic(_id);	
	}

	//Method to Pause Game
	public void PauseGame() {
		Time.timeScale = 0;
	}

	//Method to Resume
	public void ResumeGame() {
		Time.timeScale = 1;
	}

	//Method to Load Fresh Builds
	public void ResetAllNewUser() {
		PlayerPrefsPlus.Instance.SetupNewDatabase();
		PlayerPrefsPlus.Instance.SetBool(EKeys.KEY_FIRST_LAUNCH_DONE.ToString(), true);
		PlayerPrefsPlus.Instance.DisplayAll();
		LevelManager.Instance.SetupLevelDefault();
	}
	
	//Method to Load Once updated Versions
	public void ResetAllOldUser() {
		PlayerPrefsPlus.Instance.SetupOldDatabase();
		LevelManager.Instance.SetupLevelCustom();
	}
}
