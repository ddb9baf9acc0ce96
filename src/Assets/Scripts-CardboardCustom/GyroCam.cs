using UnityEngine;

/// <summary>
/// Moves gyroscopically supported camera
/// </summary>
public class GyroCam : MonoBehaviour {
	private Quaternion startRot = Quaternion.Euler(0,180,0);

	/// <summary>
	/// Set in Awake, so the last GyroCam to wake is the one held here.
	/// </summary>
	public static GyroCam Instance;

	float _pctFolow = 1;

	public GameObject GyroButtonGO;
	public bool ManualInput = false;
	private Vector2 _prevInput;
	private Quaternion _hardSetQuat = Quaternion.identity;
	private Quaternion _manualGyro = Quaternion.identity;
	private Vector3 _manualEuler = Vector3.zero;
	private float _stopManualTimer = 0;
	private Quaternion _initRotation = Quaternion.Euler(0,180,0);

	private bool _followGyro = true;
	public bool FollowGyro { get { return _followGyro; } set { _followGyro = value; } }

	void Awake() {
		Instance = this;
		// The gyro is enabled here so that Update can read attitude.
		Input.gyro.enabled = true;//Enable gyro

		// Without a gyroscope the toggle button is hidden and manual input is forced; SetGyroInput
		// never leaves manual mode then, because the hand-back in Update needs supportsGyroscope.
		if (!SystemInfo.supportsGyroscope) {
			GyroButtonGO.SetActive (false);
			ManualInput = true;
		}
	}

	/// <summary>
	/// Converts right-hand system to unity left-hand system
	/// </summary>
	private static Quaternion ConvertRotation(Quaternion q) {
		return Quaternion.Euler(90, 0, 0) * new Quaternion(q.x, q.y, -q.z, -q.w);
	}
	
	public void HardSetRotation(Quaternion rot) {
		// Update multiplies by _initRotation again, so a full hard set shows _initRotation twice,
		// then rot.
		_hardSetQuat = _initRotation * rot;//Cache offset from front
		FollowGyro = false;//Stop updating from gyro
	}

	public void SetGyroInput() {
		if (ManualInput) {
			// Starts a one-second blend from manual to gyro in Update.
			_stopManualTimer = 1;
		}
	}

	public void SetManualInput() {
		if (ManualInput) {
			return;
		}
		_stopManualTimer = 0;
		ManualInput = true;
		var euler = transform.rotation.eulerAngles;
		// The 180 on y matches the yaw of _initRotation, so manual control picks up roughly where
		// the camera is facing.
		euler = new Vector3(euler.x, euler.y + 180, euler.z);//Offset y by 180
		_manualGyro = Quaternion.Euler(euler);
		euler.z = 0;//Remove z component
		_manualEuler = euler;
		
		// eulerAngles gives 0..360, so a pitch of 350 becomes -10 before clamping.
		if (_manualEuler.x > 90) {
			_manualEuler.x = _manualEuler.x-360;//Handle wraparound issues
		}
		_manualEuler.x = Mathf.Clamp(_manualEuler.x, -90, 90);//Prevent the camera from flipping
	}

    /////
    // Core functions:
    //  Update (running-every-frame updates)
    /////
    public void Update() {
		if (Input.GetMouseButtonDown(0)) {
			_prevInput = Input.mousePosition;
		}
		else if (Input.GetMouseButton(0)) {
			var currInput = (Vector2)Input.mousePosition;
			var inputDelta = currInput - _prevInput;
			
			if (ManualInput) {
				// _prevInput is set only on press, so the delta is measured from the press point.
				// Holding still away from that point keeps turning, faster the farther the drag.
				_manualEuler.y += inputDelta.x * Time.deltaTime * (1/5f);//Arbitrarily chosen sensitivity
				_manualEuler.x -= inputDelta.y * Time.deltaTime * (1/5f);//Arbitrarily chosen sensitivity
				_manualEuler.x = Mathf.Clamp(_manualEuler.x, -90, 90);//Prevent the camera from flipping
			}
		}

		Quaternion newRot;
		if (ManualInput) {
			// Each frame it moves about 3*deltaTime of the remaining way, so the smoothing depends
			// on frame rate.
			_manualGyro = Quaternion.Lerp (_manualGyro, Quaternion.Euler(_manualEuler), Time.deltaTime*3);//Smooths camera
			newRot = _manualGyro;
			
			if (_stopManualTimer > 0) {
				_stopManualTimer -= Time.deltaTime;

				if (SystemInfo.supportsGyroscope) {
				if (_stopManualTimer <= 1) {
					// The timer runs from 1 to 0. At 1 the view is fully manual and at 0 it is
					// fully gyro.
					newRot = Quaternion.Lerp(ConvertRotation(Input.gyro.attitude), newRot, _stopManualTimer);//Eases gyro input in
				}
				if (_stopManualTimer <= 0) {
					ManualInput = false;//Stop mouse input when transition has finished
				}
				}
			}
		}
		else {
			newRot = ConvertRotation(Input.gyro.attitude);//Gets gyro orientation
		}

		// _pctFolow eases toward 1 while following the gyro and toward 0 after a hard set. It
		// snaps within 0.001 because the lerp only nears the target.
		if (FollowGyro && _pctFolow < 1) {
			_pctFolow = Mathf.Lerp (_pctFolow, 1, Time.deltaTime * 6);
			if (Mathf.Abs(_pctFolow - 1) <= 0.001f) {
				_pctFolow = 1;
			}
		}
		else if (!FollowGyro && _pctFolow > 0) {
			_pctFolow = Mathf.Lerp (_pctFolow, 0, Time.deltaTime * 6);
			if (Mathf.Abs(_pctFolow - 0) <= 0.001f) {
				_pctFolow = 0;
			}
		}
		
		_pctFolow = Mathf.Clamp01(_pctFolow);
		// 0 shows the hard-set rotation and 1 shows the live gyro or manual rotation.
		transform.rotation = _initRotation * Quaternion.Lerp(_hardSetQuat, newRot, _pctFolow);
	}
}
