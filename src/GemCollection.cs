/*
 * Keeps the player's gem currency for a scene, starting from the money stored in GameControl.
 */
using UnityEngine;

public class GemCollection : MonoBehaviour {
    public static GemCollection Instance { get; private set; }

    public int CurrentCurrency { get; private set; }

    public int RubyValue = 5;
    public int EmeraldValue = 10;
    public int DiamondValue = 15;

    public void AddCurrency(int currency)
    {
        CurrentCurrency += currency;
    }
    // Use this for initialization
    void Awake () 
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Debug.Log("Multiple GemCollectionScripts");
        }


        // Reads GameControl.Control, so GameControl's Awake must have run first.
        CurrentCurrency = GameControl.Control.Money;
    }

   


}
