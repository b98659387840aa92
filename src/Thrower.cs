/*
 * On each click, casts a ray along the camera's view. If the ray hits a shop item, it buys the
 * weapon; otherwise it throws a copy of the current throw object toward the aimed point. A
 * purchase takes the cost from both GemCollection and GameControl.Money and makes the bought
 * weapon the throw object.
 */
using UnityEngine;

public class Thrower : MonoBehaviour {

    public GameObject ThrowObject;
	public float ThrowForce = 2f;
	public float ThrowDistance = 30f;
	public float ArcOffset = 2f;

	private float _destroyTime = 3f;
    private Vector3 _throwDirection;

	private bool	_canThrow = true;

	// Use this for initialization
	void Start () {
        
        // 4 means no weapon is chosen; any other value indexes ItemInCart.Weapons.
        if (GameControl.Control.CurrentWeapon != 4 ) 
        {
            GameObject throwThisWeapon = ItemInCart.Instance.Weapons[GameControl.Control.CurrentWeapon];
            if (throwThisWeapon != null)
            {
                SetThrowObject(throwThisWeapon);
            }
        }
	}
	
	// Update is called once per frame
	void Update () {

		if (Input.GetMouseButtonDown (0) && ThrowObject != null) {

            Throw();
		}
	}

    void Throw()
    {
        float newThrowDist = ThrowDistance;
        float arcOffset = ArcOffset;

        Ray ray = new Ray(Camera.main.transform.position, Camera.main.transform.forward);
        RaycastHit rayHit;

        if (Physics.Raycast(ray, out rayHit, ThrowDistance))
        {
			// Aiming at an enemy shortens the target to the hit distance and lowers the arc to
			// 65%.
			if (rayHit.transform.gameObject.tag == "Enemy") 
			{
				newThrowDist = rayHit.distance;
				arcOffset = ArcOffset * 0.65f;
			}

            ShopItem shopItem = rayHit.transform.gameObject.GetComponent<ShopItem>();

            // The cost is compared with the scene's GemCollection total, then taken from both
            // totals; e.g. 20 gems and a cost of 15 leave 5.
            if (shopItem != null && GemCollection.Instance.CurrentCurrency >= shopItem.Cost)
            {
                ItemInCart.Instance.ActivateWeapon(shopItem.WeaponIndex);
                GemCollection.Instance.AddCurrency(-(int)shopItem.Cost);
                GameControl.Control.Money -= (int)shopItem.Cost;
                SetThrowObject(ItemInCart.Instance.Weapons[shopItem.WeaponIndex]);
                GameControl.Control.CurrentWeapon = shopItem.WeaponIndex;

                // unlock object ext
                if (rayHit.transform.gameObject.tag == "Gun")
                {
                    // The tag decides which weapon slot becomes the throw object and which unlock
                    // flag ItemInCart applies; the shop object is then hidden.
                    SetThrowObject(ItemInCart.Instance.Weapons[0]);
                    ItemInCart.Instance.GunUnlock = true;
                    rayHit.transform.gameObject.SetActive(false);
                }
                else if (rayHit.transform.gameObject.tag == "PickAxe")
                {
                    SetThrowObject(ItemInCart.Instance.Weapons[1]);
                    ItemInCart.Instance.PickAxeUnlock = true;
                    rayHit.transform.gameObject.SetActive(false);
                }
                else if (rayHit.transform.gameObject.tag == "Dynamite")
                {
                    SetThrowObject(ItemInCart.Instance.Weapons[2]);
                    ItemInCart.Instance.DynamiteUnlock = true;
                    rayHit.transform.gameObject.SetActive(false);
                }

                // return to do not throw weapon
                return;
            }
        }


		if (!_canThrow || ThrowObject == null)	
            return;

		// The spawn point is 60% of the way across the screen, 3 pixels up from the bottom and
		// half a unit in front of the camera.
		Vector3 aimPoint = new Vector3 (Screen.width * 0.6f, 3f, 0.5f);

		Vector3 location = Camera.main.ScreenToWorldPoint(aimPoint);
		Vector3 target = Camera.main.transform.position + newThrowDist * Camera.main.transform.forward;

		_throwDirection = Vector3.Normalize (target - location);
		// The lift is added after normalizing, so with ArcOffset 2 and ThrowForce 2 the direction
		// gains 1 in y, and the impulse ends up larger than ThrowForce.
		_throwDirection.y += arcOffset / ThrowForce;

		GameObject projectileGO = Instantiate (ThrowObject.gameObject, location, Quaternion.identity) as GameObject;
		projectileGO.GetComponent<Rigidbody>().AddForce(_throwDirection * ThrowForce, ForceMode.Impulse);
		
		// This timed destroy is what triggers DynamiteExplodingScript's OnDestroy on a projectile
		// that carries it.
		Destroy (projectileGO, _destroyTime);
	}

	public void SetThrowObject(GameObject newObject) {
		// A null argument is ignored and the current throw object is kept.
		if (newObject != null)
			ThrowObject = newObject;
	}

	public void EnableThrowing(bool value) {
		_canThrow = value;
	}


}
