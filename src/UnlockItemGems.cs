using UnityEngine;

/// <summary>
/// Reads the gem balance against three thresholds each frame.
/// </summary>
public class UnlockItemGems : MonoBehaviour {
	public int unlockGun;
	public int unlockHandWeapon;
	public int unlockItem;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (GemCollection.Instance.CurrentCurrency <= unlockGun)
		{
		}
		if (GemCollection.Instance.CurrentCurrency <= unlockHandWeapon)
		{
		}
		if (GemCollection.Instance.CurrentCurrency <= unlockItem)
		{
		}
	}
}
