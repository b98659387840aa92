using UnityEngine;

public class DynamiteExplodingScript : MonoBehaviour {
    public int Radius;
    public int Damage;
    public ParticleSystem ExplodingParticle;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Explodes on destroy, which includes Thrower's 3 s timeout, but not when its scene is unloaded.
    /// Damage hits every collider tagged Enemy within Radius.
    /// </summary>
    void OnDestroy()
    {
        if (!gameObject.scene.isLoaded)
            return;

        Collider[] hits = Physics.OverlapSphere(transform.position, Radius);

        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].gameObject.tag == "Enemy")
            {
                hits[i].GetComponent<Enemy>().TakeDamage(Damage);
            }
        }

        ParticleSystem clone = Instantiate(ExplodingParticle, transform.position, Quaternion.identity) as ParticleSystem;
        clone.Play(true);
        DestroyObject(clone.gameObject, 5);

       
    }
}
