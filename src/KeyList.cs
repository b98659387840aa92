using UnityEngine;

public class KeyList : MonoBehaviour {

    /// <summary>
    /// The key transforms, handed out as the array itself.
    /// </summary>
    public Transform[] KeyArr;
    
    public Transform[] GetKeys() { return KeyArr; }
    //just needed a reference for key creation;
}
