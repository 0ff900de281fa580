/*
 * Plays the serialized siren AudioSource whenever the "PlayBankSiren" event is fired through
 * EventManager, but only while the SFX preference is on.
 */
using UnityEngine;

public class BankManager : MonoBehaviour {

	[SerializeField]
	private AudioSource bankSirenAudio;

	private void Start () {
		if (bankSirenAudio == null) {
			Debug.Log ("Audio is NULL");
		}

		// This relies on EventManager.Instance being set by now; OnDestroy removes the same
		// listener so the event no longer reaches a destroyed object.
		EventManager.Instance.RegisterEvent ("PlayBankSiren", PlayBankSiren);
	}

	private void PlayBankSiren () {
		if (PlayerPrefsPlus.Instance.GetBool (EKeys.KEY_SFX.ToString ())) {
			bankSirenAudio.Play();
		}
	}

	private void StopBankSiren () {
		if (PlayerPrefsPlus.Instance.GetBool (EKeys.KEY_SFX.ToString ())) {
			bankSirenAudio.Stop();
		}

	}

	private void OnDestroy () {
		EventManager.Instance.UnRegisterEvent ("PlayBankSiren", PlayBankSiren);
	}
}
