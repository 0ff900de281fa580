/*
 * Activates every assigned GameObject once when the component starts.
 */
using UnityEngine;

public class ActiveObjects : MonoBehaviour
{
    [SerializeField]
    GameObject[] obj;

    void Start ()
    {
       for(int i = 0;i<obj.Length;i++)
       {
            obj[i].SetActive(true);
       }
	}
}
