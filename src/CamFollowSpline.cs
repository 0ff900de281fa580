/*
 * Keeps the camera at the offset from the target captured in Start, following the target's
 * movement each frame and facing it, without turning with it.
 */
using UnityEngine;

public class CamFollowSpline : MonoBehaviour {

	public Transform target;
	private Transform transformRef;
	private Vector3 distance;

	void Start () {
		transformRef = this.transform;
		distance = target.position - transformRef.position;
	}

	private void Update () {
		this.transform.position = target.position - distance;
		this.transform.LookAt(target);
	}
}
