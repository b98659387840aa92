/*
 * On any collision, finds the object tagged LoadingUI and calls LoadNextLevel(1) on its
 * LoadingScreen; if no such object exists, it only logs.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayButton : MonoBehaviour
{
    private void OnCollisionEnter()
    {
        GameObject loadUI = GameObject.FindGameObjectWithTag("LoadingUI");
        if (loadUI == null)
        {
            Debug.Log("No LoadingUI");
            return;
        }

        loadUI.GetComponent<LoadingScreen>().LoadNextLevel(1);
    }
}
