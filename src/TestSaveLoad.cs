/*
 * A click switches between two loading scenes: 1LoadingScene loads build index 1 and 2LoadingScene
 * loads index 0, through the LoadingScreen on the object tagged LoadingUI.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class TestSaveLoad : MonoBehaviour {

	// Update is called once per frame
	void Update ()
	{
		if(Input.GetMouseButtonDown(0))
		{
            if (SceneManager.GetActiveScene().name == "1LoadingScene")
            {
                GameObject.FindGameObjectWithTag("LoadingUI").GetComponent<LoadingScreen>().LoadNextLevel(1);
            }
            else if (SceneManager.GetActiveScene().name == "2LoadingScene")
            {
                GameObject.FindGameObjectWithTag("LoadingUI").GetComponent<LoadingScreen>().LoadNextLevel(0);
            }
		}
	}
}
