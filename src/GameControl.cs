/*
 * Holds game state that survives scene loads as a single instance, and saves or loads the reached
 * wave number as a high score in a small binary file under the persistent data path.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;


public class GameControl : MonoBehaviour 
{
    public static GameControl Control;
    public int Money;
    public List<bool> IsWeaponUnlockedList = new List<bool>();
    public int CurrentWeapon = 4;
    public int WaveNumber;
    public int PreviousHighScore;
    // Use this for initialization
    void Awake () 
    {
        // The first instance persists across scenes; any later copy in a newly loaded scene
        // destroys itself.
        if (Control == null)
        {
            DontDestroyOnLoad(gameObject);
            Control = this;
        }
        else if (Control != this)
        {
            Destroy(gameObject);
        }

        // 4 is the no-weapon value that Thrower checks before it picks a weapon.
        CurrentWeapon = 4;
    }

    public void Save()
    {
        FileStream file = File.Create(Application.persistentDataPath + "/playerInfo.dat");
        BinaryWriter writer = new BinaryWriter(file);
        PlayerData data = new PlayerData();
        data.PreviousHighScore = Control.WaveNumber;

        // The file holds only this one 4-byte integer, which Load reads back with ReadInt32.
        writer.Write(data.PreviousHighScore);
        writer.Flush();
        file.Close();
    }

    public void Load()
    {
        if (File.Exists(Application.persistentDataPath + "/playerInfo.dat"))
        {
            FileStream file = File.Open(Application.persistentDataPath + "/playerInfo.dat", FileMode.Open);
            BinaryReader reader = new BinaryReader(file);
            PlayerData data = new PlayerData();
            data.PreviousHighScore = reader.ReadInt32();
            
            file.Close();

            PreviousHighScore = data.PreviousHighScore;
        }
    }

    [System.Serializable]
    class PlayerData
    {
        public int PreviousHighScore;
    }    
}
