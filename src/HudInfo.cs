using UnityEngine;
using UnityEngine.UI;

public class HudInfo : MonoBehaviour {

    Text hudText;

	// Use this for initialization
	void Start () {
        hudText = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
        // Rebuilt each frame from shared state and the camera's PlayerInfo.
        hudText.text = "Money: " + GameControl.Control.Money + '\n';
        hudText.text += "HP: " + Camera.main.GetComponent<PlayerInfo>().CurrentHealth + '\n';
        hudText.text += "WaveNumber: " + GameControl.Control.WaveNumber; 
    }
}
