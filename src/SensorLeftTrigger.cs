/*
 * While a Barrier-tagged collider stays in this trigger, pushes the parent right at 5 units per
 * second in its local space.
 */
using UnityEngine;

public class SensorLeftTrigger : MonoBehaviour {

	Transform transformRef;

	void Start () 
	{
		transformRef = transform.parent;
	}

	void OnTriggerStay (Collider _other)
	{
		if (_other.CompareTag("Barrier"))
		{
			transformRef.Translate(Vector3.right * 5f * Time.deltaTime);
		}
	}	
}
