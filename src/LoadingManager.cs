using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/* Loads Game Scene and Loading Screen */
public class LoadingManager : MonoBehaviour {

	/* Name of the scene which you want to load */
	public static string sceneToLoad;

    [SerializeField]
    Text textDescription;

    [SerializeField]
    string[] data;

    void Start ()
    {
        InvokeRepeating("SwitchDescription",0f,3f);
        StartCoroutine (DisplayLoadingBar ());
	}

    void SwitchDescription()
    {
        int random = Random.Range(0, data.Length);
        textDescription.text = data[random];
    }

	IEnumerator DisplayLoadingBar ()	{

		yield return new WaitForSeconds (4f);

        // To Set Scene Id
        GameManager.Instance.CurrentSceneId = sceneToLoad;

        AsyncOperation async = SceneManager.LoadSceneAsync (sceneToLoad);
		while (!async.isDone) {
			yield return null;
		}
    }

    void OnDestroy()
    {
        CancelInvoke();
    }
}
