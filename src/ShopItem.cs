/*
 * Holds a weapon index and a cost, defaulting to 20, for a shop entry.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour
{
    public int WeaponIndex;
	public float Cost = 20f;
}
