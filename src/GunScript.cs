/*
 * Handles a shot on a left click or the device's back button. A ray from the main camera's view
 * centre damages a hit Enemy, or collects a hit gem by adding its GemCollection value and
 * destroying it. It then copies the currency total into GameControl. A bullet is also spawned and
 * pushed along the camera's forward direction, then removed after one second.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class GunScript : MonoBehaviour
{
    public GameObject BulletObject;
    public Transform BulletSpawn;
    public float GunDamage = 30f;
    // Update is called once per frame
    void Update()
    {
        // Runs on the frame the left mouse button goes down, or whenever the device reports
        // backButtonPressed.
        if(Input.GetMouseButtonDown(0) || BaseVRDevice.GetDevice().backButtonPressed)
        {
            //Creates a ray .
            Ray ray = new Ray(Camera.main.transform.position, Camera.main.transform.forward);
            RaycastHit hit;
            // Only the nearest collider on the ray counts, and float.MaxValue leaves the distance
            // unbounded.
            if (Physics.Raycast(ray, out hit, float.MaxValue))
            {
                //Checks if enemy is hit
                if(hit.transform.gameObject.tag == "Enemy")
                {
                    Enemy enemy = hit.transform.gameObject.GetComponent<Enemy>();
                    if(enemy != null)
                    {
                        enemy.TakeDamage(GunDamage);
                    }
                }
                if(hit.transform.gameObject.tag == "Ruby")
                {
                    GemCollection.Instance.AddCurrency(GemCollection.Instance.RubyValue);
                    Destroy(hit.transform.gameObject);
                }
                if(hit.transform.gameObject.tag == "Emerald")
                {
                    GemCollection.Instance.AddCurrency(GemCollection.Instance.EmeraldValue);
                    Destroy(hit.transform.gameObject);
                }
                if(hit.transform.gameObject.tag == "Diamond")
                {
                    GemCollection.Instance.AddCurrency(GemCollection.Instance.DiamondValue);
                    Destroy(hit.transform.gameObject);
                }

                // Runs after any hit, gem or not.
                GameControl.Control.Money = GemCollection.Instance.CurrentCurrency;

            }

            // The bullet is spawned even when the ray hits nothing, and its impulse of 12 has no
            // effect on what the ray already hit.
            Transform camTransform = Camera.main.transform;
            // The bullet starts one unit along world X beside the camera.
            Vector3 bulletStart = camTransform.position + new Vector3(1f, 0f, 0f);
            
            //Creates the bullet GAMEOBJECT
            GameObject bullet = (GameObject)Instantiate(
                BulletObject, bulletStart, camTransform.rotation);

            //Changes the force of said bullet
            bullet.GetComponent<Rigidbody>().AddForce(ray.direction * 12, ForceMode.Impulse);

            //Deletes said bullet after 1 second
            Destroy(bullet, 1.0f);
        }
    }
}
