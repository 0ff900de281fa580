/*
 * Drives an Animator through two bool parameters, raising the one whose index matches the EFuel
 * state and clearing the other.
 */
using UnityEngine;

public class FuelEffectController : MonoBehaviour {

	[SerializeField]
	private Animator fuelAnimatorRef;

	private EFuel _state;

	private string[] strState = {"Idle", "Show"};
	// Use this for initialization
	void Start () {
		if (fuelAnimatorRef == null) {
			Debug.Log ("Animator is NULL");
		}
		else {
			FuelState = EFuel.FUEL_IDLE_ANIM;
		}
	}

	public EFuel FuelState {
		get {
			return _state;
		}
		set {
			_state = value;
			for (int i = 0; i < strState.Length; i++) {
				// An EFuel value that casts to 0 raises "Idle", and one that casts to 1 raises
				// "Show"; any other value clears both.
				if (i == (int)_state) {
					fuelAnimatorRef.SetBool(strState[i], true);
				}
				else {
					fuelAnimatorRef.SetBool(strState[i], false);
				}
			}
		}
	}
}
