/*
 * Wraps the EventSystem's focus for the menu. SetSelected looks up the object configured for a
 * popup value, GetSelected reports the current focus, and SetLastSelected gives focus back to a
 * given object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MenuTvEventHandler : MonoBehaviour
{

    [SerializeField]
    private EventSystem eventSystemRef = null;

    [SerializeField]
    private MenuSelected[] menuSelected;

    // Use this for initialization
    void Start()
    {
        if (eventSystemRef == null)
        {
            Debug.Log("EventSystem is NULL");
            return;
        }
    }

    public void SetSelected(EMenuPopScreen _pop)
    {

        for (int i = 0; i < menuSelected.Length; i++)
        {
            // Every match is applied in turn, so if several entries share a popup value, the last
            // one ends up selected.
            if (menuSelected[i].screenPop == _pop)
            {
                eventSystemRef.SetSelectedGameObject(menuSelected[i].obj);
            }
        }

    }

    public GameObject GetSelected()
    {
        return eventSystemRef.currentSelectedGameObject;
    }

    public void SetLastSelected(GameObject _obj)
    {
        eventSystemRef.SetSelectedGameObject(_obj);
    }
}
