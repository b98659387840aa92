/*
 * Shows a loading screen while a scene loads in the background by build index.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class LoadingScreen : MonoBehaviour {

    public GameObject LoadingScreenText;
    public GameObject LoadingBackground;

    void Start()
    {
        LoadingScreenText.SetActive(false);
        LoadingBackground.SetActive(false);
    }

    public void LoadNextLevel(int lvl)
    {
        StartCoroutine(DisplayLoadingScreen(lvl));
    }

    IEnumerator DisplayLoadingScreen(int lvl)
    {
        LoadingScreenText.SetActive(true);
        LoadingBackground.SetActive(true);
        // The coroutine yields once per frame until loading completes; the loaded scene then
        // replaces the current one.
        AsyncOperation async = SceneManager.LoadSceneAsync(lvl);
        while (!async.isDone)
        {
            yield return null;
        }
    }
}
