using UnityEngine;


/* The enemy is based on the navmesh
 * it has a attack range and 
 * if player in attack range enemy will stop to attack player.
 * attack damage and attack interval properties 
 * control what it deals.
 */
public class Enemy : MonoBehaviour {

	public float AttackRange = 5f;
	public float AttackDamage = 12f;
	public float AttackInterval = 1f;
	public float MaxHealth = 100;

	GameObject _cam;
	NavMeshAgent _agent;

	float _currentAttackTime;
	float _currentHealth;

	/// <summary>
	/// Starting the timer at the interval means the first attack lands as soon as the player is in
	/// range.
	/// </summary>
	void Start () {
		_currentAttackTime = AttackInterval;
		_currentHealth = MaxHealth;
		_cam = Camera.main.gameObject;

		_agent = gameObject.GetComponent<NavMeshAgent> ();

		if (_agent == null) {
			Debug.LogWarning("No navmesh attached to enemy");		
		}
	}

	void Update () {
		_agent.destination = _cam.transform.position;

		if (Vector3.Distance (transform.position, _cam.transform.position) <= AttackRange) {
			_currentAttackTime += Time.deltaTime;
			// In range, the enemy stops by aiming at its own position.
			_agent.destination = transform.position;
			
			if (_currentAttackTime >= AttackInterval) {
				_currentAttackTime = 0;

				//attack player;
				_cam.GetComponent<PlayerInfo>().TakeDamage(AttackDamage);
			}
		}

		if(_currentHealth <= 0)
		{
			//die
			Destroy (gameObject);
			// Destroy takes effect at the end of the frame, so this call still runs.
			SpawnManager.Manager.DeadCount();
		}

	}





	public void TakeDamage(float damage) {
		_currentHealth -= damage;
	}
}
