/*
 * Mirrors the left scroll. Setting ScrollState turns on only the animator bool whose index equals
 * the enum value and clears the others. scrollRightHideDone returns the state to DEFAULT, which
 * lets MainMenuController's toggle show the menu again.
 */
using UnityEngine;


public class MenuRightScroll : MonoBehaviour {

    [SerializeField]
    private Animator animatorRef = null;

    

    private EScroll _state = EScroll.SCROLL_DEFAULT;

    /// <summary>
    /// The order must follow EScroll's integer values, because the setter matches states to names
    /// by index.
    /// </summary>
    internal string[] strState = new string[]{
          "default",
          "show",
          "hide"
    };

	// Use this for initialization
	void Start () {

        if (animatorRef == null)
        {
            Debug.Log("Animator is NULL");
            return;
        }

        ScrollState = EScroll.SCROLL_DEFAULT;

	}

    public EScroll ScrollState {
        get { return _state; } 
        set {
            _state = value;

            for (int i = 0; i < strState.Length; i++)
            {
                if (i == (int)_state)
                {
                    animatorRef.SetBool(strState[i], true);
                }
                else
                {
                    animatorRef.SetBool(strState[i], false);
                }
            }
        }
    }

    public void scrollRightHideDone() {
        ScrollState = EScroll.SCROLL_DEFAULT;
    }
}
