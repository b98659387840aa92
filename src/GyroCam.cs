/*
 * Turns the camera from the device gyroscope or from mouse or touch drags, and blends between the
 * two. Update builds a rotation from one of these sources and mixes it with the rotation fixed by
 * HardSetRotation, using a follow weight that eases toward 1 or 0. It then applies the result
 * after a 180° turn about y.
 */
using UnityEngine;

public class GyroCam : MonoBehaviour {

	public bool		ManualInput;

	private float 		_stopManualTimer;
	private Vector2		_prevInput;
	private bool		_followGyro = true;

	Quaternion startRot = Quaternion.Euler(0, 180, 0);
	public GameObject GyroButtonGO;

	public bool FollowGyro {
		get {
			return _followGyro;
		}
		set {
			_followGyro = value;
		}
	}

	float _pctFolow = 1;
	Quaternion _hardSetQuat = Quaternion.identity;
	Vector3		_manualEuler = Vector3.zero;
	Quaternion	_initRotation = Quaternion.Euler(0, 180, 0);
	Quaternion _manualGyro = Quaternion.identity;

	public static GyroCam Instance;

	void Awake() {
		Instance = this;
		Input.gyro.enabled = true;

		// Without a gyroscope the toggle button is hidden and drag control is forced on.
		if (!SystemInfo.supportsGyroscope) {
			GyroButtonGO.SetActive(false);
			ManualInput = true;
		}
	}

	private static Quaternion ConvertRotation(Quaternion q)
	{
		// Negates z and w of the device attitude and tilts the result 90° about x so it can be
		// applied to the camera.
		return Quaternion.Euler(90f, 0f, 0) * new Quaternion(q.x, q.y, -q.z, -q.w);	
	}
	
	public void HardSetRotation(Quaternion rot) {
		_hardSetQuat = _initRotation * rot;
		FollowGyro = false;
	}

	public void SetGyroInput() {
		if (ManualInput) {
			// Starts a one-second handover in Update from the manual rotation back to the
			// gyroscope.
			_stopManualTimer = 1;
		}
	}

	public void SetManualInput() {
		if (ManualInput)
			return;

		_stopManualTimer = 0;
		ManualInput = true;
		Vector3 eulerRot = transform.rotation.eulerAngles;
		eulerRot = new Vector3(eulerRot.x, eulerRot.y + 180, eulerRot.z); //offset gyro and manual start
		_manualGyro = Quaternion.Euler(eulerRot);
		eulerRot.z = 0;
		_manualEuler = eulerRot;

		// Euler x comes in the range 0 to 360, so e.g. 350 becomes -10 before it is clamped to
		// ±90.
		if (_manualEuler.x > 90)
			_manualEuler.x = _manualEuler.x - 360;

		_manualEuler.x = Mathf.Clamp (_manualEuler.x, -90, 90);
	}

	// Update is called once per frame
	public void Update() {
		Quaternion gyroRot;

		if (Input.GetMouseButtonDown(0)) {
			_prevInput = Input.mousePosition;
		} 
		else if (Input.GetMouseButton (0)) {
			Vector2 newTouch = Input.mousePosition;
			Vector2 delta = newTouch - _prevInput;

			if (ManualInput)
			{
				// Delta is measured from the press point, since _prevInput is set only on press,
				// so holding the pointer away from that point keeps turning; 100 pixels at 60 fps
				// turns about 0.33° per frame.
				_manualEuler.y += delta.x * Time.deltaTime * 0.2f;
				_manualEuler.x -= delta.y * Time.deltaTime * 0.2f;
				_manualEuler.x = Mathf.Clamp (_manualEuler.x, -90, 90);
			}
		}

		//handle manual input vs gyro
		if (ManualInput)
		{
			_manualGyro = Quaternion.Lerp (_manualGyro, Quaternion.Euler (_manualEuler), Time.deltaTime * 3);
			gyroRot = _manualGyro;

			if (_stopManualTimer > 0)
			{
				_stopManualTimer -= Time.deltaTime;
				if (SystemInfo.supportsGyroscope)
				{
					if (_stopManualTimer <= 1)
						gyroRot = Quaternion.Lerp (ConvertRotation (Input.gyro.attitude), gyroRot, _stopManualTimer);

					if (_stopManualTimer <= 0)
						ManualInput = false;
				}
			}
		}
		else
		{
			gyroRot = ConvertRotation (Input.gyro.attitude);
		}

		//handle follow gyro attitude vs hardset rotation

		if (FollowGyro && _pctFolow < 1)
		{
			// Moves about 10% of the remaining gap per frame at 60 fps and snaps to the end once
			// within 0.001.
			_pctFolow = Mathf.Lerp (_pctFolow, 1, Time.deltaTime * 6);

			if (Mathf.Abs (_pctFolow - 1) <= 0.001f)
				_pctFolow = 1;
		}
		else if (!FollowGyro && _pctFolow > 0)
		{
			_pctFolow = Mathf.Lerp (_pctFolow, 0, Time.deltaTime * 6);

			if (Mathf.Abs (_pctFolow) <= 0.001f)
				_pctFolow = 0;
		}

		_pctFolow = Mathf.Clamp01 (_pctFolow); //incase out of range, 
		transform.rotation = _initRotation; 
		transform.rotation *= Quaternion.Lerp (_hardSetQuat, gyroRot, _pctFolow); //do hardSetQuat first to offset rotation of camera.
	}
}
