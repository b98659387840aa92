using UnityEngine;

public class SpawnPoint : MonoBehaviour {

    /// <summary>
    /// assign Minecart Enemy for spawning
    /// </summary>
    public GameObject Enemy;

    /// <summary>
    /// Assign BigEnemy for spawning
    /// </summary>
    public GameObject BigEnemy;

    /// <summary>
    /// private field for controling the spawning from manager
    /// </summary>
    private bool _canSpawn;

    /// <summary>
    /// Adds this Spawnpoint to the ManagerList
    /// </summary>
    void Start()
    {
        SpawnManager.Manager.SpawnList.Add(this);
    }

    /// <summary>
    /// Check if and what to spawn
    /// </summary>
    void Update()
    {
        if (_canSpawn)
        {
            // Gives values 0 to 2, so a BigEnemy spawns about one time in three when it is set.
            int random = Random.Range(0, 3);
            if (BigEnemy == null)
            {
                // With no BigEnemy, this forces the normal Enemy.
                random = 1;
            }
            GameObject spawnObject;
            if (random == 0)
            {
                spawnObject = BigEnemy;
            }
            else
            {
                spawnObject = Enemy;
            }
            Instantiate(spawnObject.gameObject, transform.position, transform.rotation);
            // Cleared after one spawn so that each CanSpawn(true) yields a single enemy.
            _canSpawn = false;
        }
    }

    /// <summary>
    /// allows the manager to manipulate spawning
    /// </summary>
    public void CanSpawn(bool spawn)
    {
        _canSpawn = spawn;
    }
}
