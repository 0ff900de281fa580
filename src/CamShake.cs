/*
 * Jitters the camera's local position around where it sat when enabled, for as long as the shake
 * counter is positive, then restores that position and disables itself.
 */
using UnityEngine;

public class CamShake : MonoBehaviour {

	[SerializeField]
	Transform camTransform;

	[SerializeField]
	public float shakeAmount = 0.7f;
	
	[SerializeField]
	public float decreaseFactor = 1.0f;
	
	[SerializeField]
	public float shake;
	
	Vector3 originalPos;
	
	void Awake(){
		camTransform = transform;
	}
	
	void OnEnable(){
		originalPos = camTransform.localPosition;
	}
	
	void Update(){
		if(shake > 0){
			camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
			// The counter drops by decreaseFactor per second, so shake 0.5 with factor 1 lasts
			// about half a second.
			shake -= Time.deltaTime * decreaseFactor;
		}
		else{
			shake = 0f;
			camTransform.localPosition = originalPos;
			this.enabled = false;
		}
	}
}
