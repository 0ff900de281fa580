/*
 * Reveals a star by setting its Animator's "show" bool.
 */
using UnityEngine;

public class StarController : MonoBehaviour {

	[SerializeField] Animator animRef;

	void Start () 
	{
		if (animRef == null)
		{
			Debug.Log("Anim is NULL");
			return;
		}
	}

	public void SetShowStar ()
	{
		animRef.SetBool("show" , true);
	}
	
}
