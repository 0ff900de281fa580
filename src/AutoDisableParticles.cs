using UnityEngine;
using System.Collections;

/// <summary>
/// This script is used to auto disable after playing once.
/// Just attach this to any particle to auto disable particle
/// </summary>
public class AutoDisableParticles : MonoBehaviour {

	private ParticleSystem particleSystemRef;

	public void Start() {
		particleSystemRef = GetComponent<ParticleSystem> ();
		if (particleSystemRef == null) {
			Debug.Log ("Particle is NULL");
		}
		else {
			StartCoroutine ("TrackParticle");
		}
	}

	private IEnumerator TrackParticle () {
		yield return new WaitForSeconds (particleSystemRef.duration);		
     	particleSystemRef.Stop ();
		gameObject.SetActive (false);
	}
}
