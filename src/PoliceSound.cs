/*
 * Enables this object's AudioSource only if the SFX setting is on; the setting is read once in
 * Awake, so later changes are not picked up.
 */
using UnityEngine;

public class PoliceSound : MonoBehaviour {

	AudioSource policeAudio;

	void Awake ()
	{
		policeAudio = transform.GetComponent<AudioSource>();
		if (policeAudio == null)
		{
			Debug.Log("Police Audio is NULL");
		}		
		else if (PlayerPrefsPlus.Instance.GetBool(EKeys.KEY_SFX.ToString()))
		{
			policeAudio.enabled = true;
		}
		else 
		{
			policeAudio.enabled = false;
		}
	}	
	
}
