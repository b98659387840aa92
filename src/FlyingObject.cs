/*
 * Handles a thrown object's collisions. It spins about its x axis until its first contact, damages
 * an enemy that it hits fast enough, and turns any gem it touches into currency, which is then
 * copied into the persistent money total.
 */
using UnityEngine;

public class FlyingObject : MonoBehaviour
{
    private float _hitForceDestroy = 0.5f;//use magitude if hit with high force destroy enemy
    public float HitDamage = 50f;

    private float _rotationSpeed = 10f;
    private bool _rotate = true;

    void OnCollisionEnter(Collision collision)
    {
        // Any contact, not only with an enemy, stops the spin for good.
        _rotate = false;

        if (collision.collider.tag == "Enemy")
        {
            if(collision.relativeVelocity.magnitude >= _hitForceDestroy)
            {
                
                // Damage needs both a relative speed of at least 0.5 and an Enemy component on the
                // hit object.
                Enemy enemyScript = collision.collider.gameObject.GetComponent<Enemy>();
                
                if (enemyScript != null)
                {
                    enemyScript.TakeDamage(HitDamage);
                }
            }
        }

        if (collision.collider.transform.gameObject.tag == "Ruby")
        {
            GemCollection.Instance.AddCurrency(GemCollection.Instance.RubyValue);
            Destroy(collision.collider.transform.gameObject);
        }
        if (collision.collider.transform.gameObject.tag == "Emerald")
        {
            GemCollection.Instance.AddCurrency(GemCollection.Instance.EmeraldValue);
            Destroy(collision.collider.transform.gameObject);
        }
        if (collision.collider.transform.gameObject.tag == "Diamond")
        {
            GemCollection.Instance.AddCurrency(GemCollection.Instance.DiamondValue);
            Destroy(collision.collider.transform.gameObject);
        }
        // Runs on every collision, gem or not, so GameControl.Money always matches GemCollection's
        // total afterward.
        GameControl.Control.Money = GemCollection.Instance.CurrentCurrency;
    }

    void Update()
    {
        if (_rotate)
        {
            gameObject.transform.Rotate(new Vector3(_rotationSpeed, 0, 0));
        }
    }
}
