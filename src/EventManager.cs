using UnityEngine;
using System.Collections.Generic;

public class EventManager : MonoBehaviour {

	private Dictionary <string, UnityEngine.Events.UnityEvent> eventDictionary;

	private static EventManager _instance;

	//Awake is called when the script is first initialized....before ANY start function is called.
	void Awake() {
		//Check if instance already exists
		if(Instance == null) {
			//If not, set instance to this
			DontDestroyOnLoad(this.gameObject);
			Instance = this;
			Init();
		}
		//If instance already exists and it's not this:
		else if(Instance != this)
			//Destroy this, this enforces our singleton pattern so there can only be one instance of EventManager.
			Destroy(this.gameObject);
	}

	public static EventManager Instance {
		get { return _instance; }
		private set { _instance = value; }
	}

	void Init() {
		if (eventDictionary == null) {
			eventDictionary = new Dictionary<string, UnityEngine.Events.UnityEvent> ();
		}
	}

	public void RegisterEvent (string eventName, UnityEngine.Events.UnityAction listener) {
		UnityEngine.Events.UnityEvent thisEvent = null;
		if (Instance.eventDictionary.TryGetValue(eventName, out thisEvent)) {
			thisEvent.AddListener (listener);
		}
		else {
			thisEvent = new UnityEngine.Events.UnityEvent ();
			thisEvent.AddListener (listener);
			Instance.eventDictionary.Add(eventName, thisEvent);
		}
	}

	public void UnRegisterEvent (string eventName, UnityEngine.Events.UnityAction listener) {
		if(Instance == null)
			return;

		UnityEngine.Events.UnityEvent thisEvent = null;
		if (Instance.eventDictionary.TryGetValue(eventName, out thisEvent)) {
			thisEvent.RemoveListener (listener);
		}
	}
	
	public void ExecuteEvent (string eventName) {
		UnityEngine.Events.UnityEvent thisEvent = null;
		if (Instance.eventDictionary.TryGetValue (eventName, out thisEvent)) {
			thisEvent.Invoke ();
		}
	}

}
