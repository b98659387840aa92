/*
 * Shows the gun, pickaxe and dynamite in the cart according to the unlock list in GameControl, and
 * records unlocks there. Indices 0, 1 and 2 stand for these three weapons, both in
 * IsWeaponUnlockedList and in ActivateWeapon.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemInCart : MonoBehaviour {

    public static ItemInCart Instance { get; private set; }

    public GameObject Gun;
    public GameObject PickAxe;
    public GameObject Dynamite;

    public bool GunUnlock;
    public bool PickAxeUnlock;
    public bool DynamiteUnlock;
    public List<GameObject> Weapons = new List<GameObject>();

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Debug.Log("Multiple GemCollectionScripts");
        }
    }

    void Start()
    {
        // IsWeaponUnlockedList must hold at least three entries before this runs.
        Gun.SetActive(GameControl.Control.IsWeaponUnlockedList[0]);
        PickAxe.SetActive(GameControl.Control.IsWeaponUnlockedList[1]);
        Dynamite.SetActive(GameControl.Control.IsWeaponUnlockedList[2]);
    }

	// Update is called once per frame
	void Update () {
        // Thrower sets these flags on a purchase, and they are applied again every frame, so once
        // a flag is set its weapon stays shown and unlocked.
        if (GunUnlock)
        {
            Gun.SetActive(true);
            GameControl.Control.IsWeaponUnlockedList[0] = true;
        }
        if (PickAxeUnlock)
        {
            PickAxe.SetActive(true);
            GameControl.Control.IsWeaponUnlockedList[1] = true;
        }
        if (DynamiteUnlock)
        {
            Dynamite.SetActive(true);
            GameControl.Control.IsWeaponUnlockedList[2] = true;
        }
	}

    public void ActivateWeapon(int index)
    {
        switch (index)
        {
            case 0:
                Gun.SetActive(true);
                GameControl.Control.IsWeaponUnlockedList[0] = true;
                GameControl.Control.CurrentWeapon = 0;
                break;
            case 1:
                GameControl.Control.CurrentWeapon = 1;
                GameControl.Control.IsWeaponUnlockedList[1] = true;
                PickAxe.SetActive(true);
                break;
            case 2:
                GameControl.Control.CurrentWeapon = 2;
                GameControl.Control.IsWeaponUnlockedList[2] = true;
                Dynamite.SetActive(true);
                break;
            default:
                break;
        }

        // CurrentWeapon is also set to index on the object tagged GameController, even for an
        // index outside 0 to 2, which the switch ignores.
        GameObject gameController = GameObject.FindGameObjectWithTag("GameController");
        gameController.GetComponent<GameControl>().CurrentWeapon = index;
    }
}
