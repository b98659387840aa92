using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton; only the first instance becomes Manager, any later one only logs.
/// </summary>
public class SpawnManager : MonoBehaviour
{
    public static SpawnManager Manager { get; private set; }

    /// <summary>
    /// Amount of Allowed Enemies alive at the same time
    /// </summary>
    public int MaxAmountAlive;

    [HideInInspector]
    public List<SpawnPoint> SpawnList = new List<SpawnPoint>();

    /// <summary>
    /// (getInt) Max for MinecartSpawning
    /// </summary>
    public int MaxSpawningTime;

    /// <summary>
    /// (getInt) Min for MinecartSpawning
    /// </summary>
    public int MinSpawningTime;

    /// <summary>
    /// Private for how many alive right now, evaluate with MaxAmountAlive
    /// </summary>
    private int _alive;

    /// <summary>
    /// private for the randomTime before spawning
    /// </summary>
    private int _spawningTime;

    /// <summary>
    /// public for how many Kills there have been
    /// </summary>
    public int KillCount;

    /// <summary>
    /// how many kills does the game need to go to the shop
    /// </summary>
    public int KillsToNextWave = 15;

    /// <summary>
    /// assigns instance if there is none.
    /// </summary>
    void Awake()
    {
        if (Manager == null)
        {
            Manager = this;
        }
        else
        {
            Debug.Log("Multiple SpawnManagers");
        }
    }

    /// <summary>
    /// initialize basics
    /// </summary>
    void Start()
    {
        // Every scene load with a SpawnManager counts as a new wave.
        GameControl.Control.WaveNumber++;
        GiveRandomTime();
    }

    /// <summary>
    /// every frame cHeck for allowed spawn conditions
    /// </summary>
    void Update()
    {
        // Random.Range with int arguments excludes the maximum, so this gives 1 to Count; the
        // minus one at the spawn call maps it to 0 to Count-1. With no spawn points it is 1, so
        // indexing fails.
        int randomIndex = Random.Range(1, SpawnList.Count + 1);
        // The spawn timer counts frames, not seconds.
        _spawningTime--;
        if (KillCount >= KillsToNextWave)
        {
            // After the kill goal the cart skips ahead each frame until CartFinished, then the
            // level reloads.
            CartMovement cm = GameObject.FindGameObjectWithTag("Player").GetComponent<CartMovement>();
            cm.SkipCart();
            if (cm.CartFinished() == true)
            {
                GameObject loadUI = GameObject.FindGameObjectWithTag("LoadingUI");

                loadUI.GetComponent<LoadingScreen>().LoadNextLevel(1);
            }
            
            return;
        }

        // Once kills plus living enemies reach the goal, no more spawns are needed, because each
        // living enemy counts as a future kill.
        if ((KillCount + _alive) >= KillsToNextWave)
        {
            for (int i = 0; i < SpawnList.Count; i++)
            {
                // Destroy on a component removes the SpawnPoint script only; its GameObject stays.
                Destroy(SpawnList[i]);
            }
            return;
        }

        if (_alive < MaxAmountAlive && _spawningTime <= 0)
        {
            SpawnList[(randomIndex - 1)].CanSpawn(true);
            GiveRandomTime();
            _alive++;
        }
    }

    /// <summary>
    /// called when killed
    /// </summary>
    public void DeadCount()
    {
        _alive--;
        KillCount++;
    }

    /// <summary>
    /// private method for the random Time generated using Max min
    /// </summary>
    private void GiveRandomTime()
    {
        // The int overload excludes MaxSpawningTime; e.g. Min 60, Max 120 gives 60 to 119 frames.
        _spawningTime = Random.Range(MinSpawningTime, MaxSpawningTime);
    }
}
