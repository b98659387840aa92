/*
 * When any collider enters this trigger, logs it and calls LoadNextLevel(2) on the LoadingScreen
 * of the object tagged LoadingUI, or just logs if none exists.
 */
using UnityEngine;

public class ShopContinueButton : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("enter Trigger");
        GameObject loadUI = GameObject.FindGameObjectWithTag("LoadingUI");
        if (loadUI == null)
        {
            Debug.Log("No LoadingUI");
            return;
        }

        loadUI.GetComponent<LoadingScreen>().LoadNextLevel(2);
    }
}
