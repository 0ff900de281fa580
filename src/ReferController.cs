/*
 * Fades back to the main menu scene when its back button is clicked.
 */
using UnityEngine;

public class ReferController : MonoBehaviour {

	// Use this for initialization
	void Start () {
       
	}

    public void BackClicked()
    {
        Fader.Instance.FadeAndLoad(Util.GetEnumDescription(EScenes.SCENE_MAINMENU), false);
    }

}
