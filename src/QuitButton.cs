/*
 * Logs, then quits the application when any collision enters this object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class QuitButton : MonoBehaviour
{
    private void OnCollisionEnter()
    {
        Debug.Log("Exit Game");
        Application.Quit();
    }
}
