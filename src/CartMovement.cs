/*
 * Moves the cart along the chain of key objects in CartPath, one segment at a time, and turns it
 * toward each key's rotation as it nears that key. Start scales the speeds by the wave number,
 * then calls StartCart, which calls CustomStart and CalculateForNextKey to aim at the first key.
 * Update then calls MoveToNextKey each frame until the last key is passed. An optional pause at
 * one key holds the cart until SkipCart is called, and FinishCart and StopCart end the ride.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CartMovement : MonoBehaviour {

    public GameObject[] CartPath;
    public float CartSpeed = 10f;

    public float MaxSpeed = 15f;
    public float MinSpeed = 7f;
    public float FlattenSpeedTime = 3f;
    public float Acceleration = 1f;
    public float Decelleration = 1f;
    public float WaveSpeedMultiplier = 0.1f;
    private GameObject _nextKey;
    private GameObject _prevKey;
    private GameObject _scndKey;

    private float _pathLength;

    private int _keyIndex; // index of the next key

    public bool PauseCart;
    public int PauseAtKey;
    private bool _isPaused;
    private bool _pauseTriggered;

    private float _defaultSpeed;

    private bool _startCart;
    private bool _cartEnd;

    private bool _finishingCinematics;

    private AudioSource _MineCartRide;

    private GameObject _cart;

    Vector3 _nextKeyDirection = Vector3.one;
    Quaternion _originalCartRot = Quaternion.identity;

    // Use this for initialization
    void Start()
    {
        // Keys only mark positions and rotations, so their MeshRenderer is removed to hide them.
        for (int i = 0; i < CartPath.Length; i++)
        {
            Destroy(CartPath[i].GetComponent("MeshRenderer"));
        }

        // Must be set before StartCart below, which reads _cart's rotation.
        _cart = gameObject;

		// Each wave adds the same amount to all three speeds; e.g. wave 3 with multiplier 0.1
		// turns 10, 15 and 7 into 10.3, 15.3 and 7.3.
		CartSpeed += GameControl.Control.WaveNumber * WaveSpeedMultiplier;
        MaxSpeed += GameControl.Control.WaveNumber * WaveSpeedMultiplier;
        MinSpeed += GameControl.Control.WaveNumber * WaveSpeedMultiplier;

        // Captured after wave scaling; on flat segments MoveToNextKey keeps speed within 5% of
        // this value.
        _defaultSpeed = CartSpeed;

        _MineCartRide = GetComponent<AudioSource>();

		StartCart ();
    }


    void CustomStart()
    {
        if (CartPath.Length == 0)
        {
            Debug.LogWarning("No Cart path created, no movement will be executed!");
        }
        else if (CartPath.Length == 1)
        {
            Debug.LogError("Not enough keys in cart path, need at least 2, please add another key.");
        }
        else
        {
            // With index 0, CalculateForNextKey moves CartPath[1] into _prevKey and targets
            // CartPath[0], so the first segment length is the distance between the first two keys.
            _keyIndex = 0;
            _nextKey = CartPath[1];
			CalculateForNextKey();
        }
    }
	
	// Update is called once per frame
	void Update () {
		// Moving takes priority. Once _startCart is false, FinishCart is retried each frame while
		// _finishingCinematics is set, so an ending that was held by a pause completes on the
		// frame after SkipCart.
		if (_startCart && !_cartEnd)
        {
            MoveToNextKey();
        }
        else if (_finishingCinematics)
        {
            FinishCart();
        }
	}
    
    void MoveToNextKey()
    {
        // While paused the cart keeps its position and its audio is paused; the Play call below
        // resumes the audio once _isPaused clears.
        if (PauseCart && _isPaused)
        {
            _MineCartRide.Pause();
            return;
        }
        if (!_MineCartRide.isPlaying)
        {
            _MineCartRide.Play();
        }

        // Only the vertical part of the unit direction picks the case: lower than -0.1 speeds up
        // and higher than 0.1 slows down. On flatter segments with a default of 10, speed changes
        // only when it is outside 9.5 to 10.5.
        if (_nextKeyDirection.y < -0.1)
        {
            AccelerateCart(Acceleration);
        }
        else if (_nextKeyDirection.y > 0.1)
        {
            DecellerateCart(Decelleration);
        }
        else if (CartSpeed > _defaultSpeed + _defaultSpeed * 0.05)
        {
            DecellerateCart(Decelleration);
        }
        else if (CartSpeed < _defaultSpeed - _defaultSpeed * 0.05)
        {
            AccelerateCart(Acceleration);
        }

        Vector3 movement = _nextKeyDirection * CartSpeed * Time.deltaTime;
        // Distance is measured before this frame's move, so the arrival test and the rotation both
        // use the position from the start of the frame.
        float distanceToKey = Vector3.Distance(_cart.transform.position, _nextKey.transform.position);

        _cart.transform.position += movement;

        // This is the fraction of the segment already covered; e.g. a segment length of 10 with 4
        // left gives 0.6. Quaternion.Lerp clamps t, so a negative value keeps the starting
        // rotation.
        float percentToNextKey = 1 - (distanceToKey / _pathLength);
        _cart.transform.rotation = Quaternion.Lerp(_originalCartRot, _nextKey.transform.rotation, percentToNextKey);

        // The arrival margin is one frame's step, so the cart can't pass a key without reaching it.
        if (distanceToKey < 0.05 + CartSpeed * Time.deltaTime)
        {
            _keyIndex++;
           
            // Reaching the last key ends the ride.
            if (_keyIndex < CartPath.Length)
            {
                CalculateForNextKey();
                
            }
            else
            {
                // If FinishCart calls StopCart, StopCart clears _finishingCinematics. Setting it
                // again here makes Update call FinishCart on the next frame, which then stops the
                // cart or keeps waiting while paused.
                FinishCart();
                _finishingCinematics = true;
                _startCart = false;
            }
        }

        // this block is for the 'pause at x key' for when we need to stop for cinematic reasons.
        if (_keyIndex == PauseAtKey && !_pauseTriggered && PauseCart)
        {
            // _pauseTriggered lets the pause fire only once, so the cart doesn't stop at this key
            // again after SkipCart.
            _isPaused = true;
            _pauseTriggered = true;
        }
    }

	void CalculateForNextKey() {
		// The current rotation becomes the start of the next rotation blend.
		_originalCartRot = _cart.transform.rotation;

        _prevKey = _nextKey;
		_nextKey = CartPath[_keyIndex];
        // The last key has no key after it.
        _scndKey = _keyIndex + 1 < CartPath.Length ? CartPath[_keyIndex + 1] : null;

		_pathLength = Vector3.Distance(_prevKey.transform.position, _nextKey.transform.position);

		// The direction is taken from the cart's actual position, not from the previous key, so
		// any overshoot past a key is corrected on the next segment.
		_nextKeyDirection = _nextKey.transform.position - _cart.transform.position;
		_nextKeyDirection = _nextKeyDirection.normalized;

		// Targeting the final key sets this flag while the cart is still moving, so CartFinished
		// returns true for the whole last segment.
		if (_keyIndex == CartPath.Length - 1) 
        {
			_finishingCinematics = true;
		}
    }

    /// <summary>
    /// Start the Cart.
    /// </summary>
    public void StartCart()
    {
        _originalCartRot = _cart.transform.rotation;

        CustomStart();
        _startCart = true;
        _cartEnd = false;
        
    }

    public void FinishCart()
    {
        Debug.Log("Finished");
		// A pending pause holds off the finish; Update calls this again each frame.
		if (PauseCart && _isPaused)
        {
            Debug.Log("paused");
            return;
        }

		StopCart();
    }

    public void StopCart()
    {
        _startCart = false;
		_cartEnd = true;

		_finishingCinematics = false;
    }

    public void SkipCart()
    {
        _isPaused = false;
    }

	public bool GetCartIsPaused()
	{
		return _isPaused;
	}

    public void AccelerateCart(float value)
    {
        // The limit is checked before the step, so speed can end up to one frame's step above
        // MaxSpeed; DecellerateCart does the same at MinSpeed.
        if (CartSpeed < MaxSpeed)
        {
            CartSpeed += value * Time.deltaTime;
        }
    }
    public void DecellerateCart(float value)
    {
        if (CartSpeed > MinSpeed)
        {
            CartSpeed -= value * Time.deltaTime;
        }
    }

    public void SetCartSpeed(float value)
    {
        CartSpeed = value;
    }

    public bool CartFinished()
    {
        return _finishingCinematics;
    }
}
