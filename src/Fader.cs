using UnityEngine;
using DG.Tweening;

public class Fader : MonoBehaviour {
	
	private static Fader _instance;

	[SerializeField]
	private UnityEngine.UI.Image fadeImage;

	[SerializeField]
	private Color fadeColor;

	[SerializeField]
	private float fadeSpeed;

	//Called first before anything
	void Awake() {
		if(Instance == null) {
			DontDestroyOnLoad(this.gameObject);
			Instance = this;
			Initialize();
		}
		else if(Instance != this) 
			Destroy(this.gameObject);
	}

	public static Fader Instance {
		get { return _instance; }
		private set { _instance = value; }
	}

	//Initialize New Values
	void Initialize() {
		this.gameObject.SetActive(true);
		if(fadeColor.Equals(Color.clear)) {
			Debug.LogError("Color not Set");
		}
		if(fadeImage == null) {
			Debug.LogError("Image is NULL");
		}
		else {
			fadeImage.color = fadeColor;
		}		
		if(fadeSpeed <= 0f) {
			Debug.Log("Fade Time is Invalid");
		}
		FadeOut(fadeSpeed);
	}

	//FadeOut Screen so that we can see Game With FadeOut Effect
	private void FadeOut(float _fadeSpeed) {
		//Make Screen Un-Interactable
		SceneTouchEnableAfterLoad(false);
		fadeImage.DOFade(0, _fadeSpeed).SetEase(Ease.OutSine).OnComplete(() => {
			//Make screen Interactable
			SceneTouchEnableAfterLoad(true);
			this.gameObject.SetActive(false);
		});
	}

	//Return Screen to FadeIn State i.e. Just don't show game objects
	private void FadeIn(float _fadeSpeed) {
		fadeImage.DOFade(1, _fadeSpeed).SetEase(Ease.InSine).OnComplete(() => {
			//Maintain This state Whatever State
		});
	}

	//FadeAndLoad Screen with or w/o loading screen
	public void FadeAndLoad(string _levelLoad, bool _useLoadingScreen = false) {
		this.gameObject.SetActive(true);

		if(_useLoadingScreen) {
			fadeImage.DOFade(1, fadeSpeed).SetEase(Ease.InSine).OnComplete(() => {
				LoadingManager.sceneToLoad = _levelLoad;
				GameManager.Instance.LoadScene(Util.GetEnumDescription(EScenes.SCENE_LOADING));
			});
		}
		else {
			fadeImage.DOFade(1, fadeSpeed).SetEase(Ease.InSine).OnComplete(() => {
				GameManager.Instance.LoadScene(_levelLoad);
			});
		}
	}

	//OnCALL_BACK When Level is Switched
	void OnLevelWasLoaded(int _level) {			
		FadeOut(fadeSpeed);
	}

	//Make Unable Interactable
	private void SceneTouchEnableAfterLoad (bool _value) {
		//Find All Game Objects "Canvas"
		GameObject[] go = GameObject.FindGameObjectsWithTag ("Canvas");
		//Check for Tag
		if (go == null) {
			Debug.Log ("Tag Canvas is NULL");
		}
		//Interate & Set Value
		for (int i = 0; i < go.Length; i++) {
			go [i].GetComponent<CanvasGroup> ().interactable = _value;
			go [i].GetComponent<CanvasGroup> ().blocksRaycasts = _value;
		}
	}
}
