using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Lives on the main camera: enemies and the HUD look it up there.
/// </summary>
public class PlayerInfo : MonoBehaviour {

	public float CurrentHealth;
	public float MaxHealth = 150f;

	// Use this for initialization
	void Start () {
		CurrentHealth = MaxHealth;
	}
	
	// Update is called once per frame
	void Update () {
		// Health at or below zero reloads scene 0 on every frame it holds.
		if(CurrentHealth <= 0)
		{
			Debug.Log ("dead");
			SceneManager.LoadScene(0);
		}
	}

	public void TakeDamage(float amount)
	{
		CurrentHealth -= amount;
		Debug.Log ("Player Took Damage");
	}
}
