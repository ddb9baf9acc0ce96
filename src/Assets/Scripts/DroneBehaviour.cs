using UnityEngine;

public class DroneBehaviour : MonoBehaviour {

	public GameObject _ProjectilePrefab;

	float _timeElapsed;
	float _distance;
	float _minDistance = 10f;
	float _shootInterval = 0.5f;
	Vector3 _centerPosition;
	float _counter;
	float _startHeight;
	float _targetHeight;
	bool _shooting;
	bool _isQuitting;

    /////
    // Core functions:
    //  Start  (running-at-beginning initializations)
    //  Update (running-every-frame updates)
    /////
    void Start () {
		// Random start angle in radians, 0 to 1, so drones do not line up.
		_timeElapsed = Random.Range(0f, 1f);
		// The centre is taken once, so the drone circles where the avatar stood when the drone
		// spawned.
		_centerPosition = GameManager.SingleTon().GetAvatarManager().GetAvatar().transform.position;
		// The orbit radius starts at 30–40 and shrinks by 1 per second down to _minDistance.
		_distance = Random.Range(30f, 40f);
		_startHeight = -5f;
		_targetHeight = 5f;

		// Always use this before Update Loop starts
		UpdatePosition();
	}
	void Update () {
		// Angular speed is 1/(d/10+3) rad/s: 1/7 at d=40 and 1/4 at d=10.
		_timeElapsed += Time.deltaTime / (_distance / _minDistance + 3);
		_counter += Time.deltaTime;

		if (_distance > _minDistance)
		{
			_distance -= Time.deltaTime;
		}
		// Fires every 0.5 s from spawn; _shooting is not checked.
		if (_counter >= _shootInterval)
		{
			Shoot();
			_counter = 0;
		}
		UpdatePosition();
	}

    //////
    // PRIVATE FUNCTIONS
    //  Shoot (module that tells drone how and when to shoot)
    //  UpdatePosition (has the drone look towards it's target)
    /////
    private void Shoot()
	{
		// Spawns the projectile 2 units ahead along the drone's facing.
		Instantiate(_ProjectilePrefab, transform.position + transform.forward * 2, transform.rotation);
	}

	void UpdatePosition()
	{
		float x = _centerPosition.x + Mathf.Cos(_timeElapsed) * _distance;
		float z = _centerPosition.z + Mathf.Sin(_timeElapsed) * _distance;

		if (_startHeight >= 0)
		{
			_shooting = true;
		}
		// Rises 1 unit per second from -5 toward 5, taking about 10 s; the last frame can
		// overshoot.
		if (_startHeight < _targetHeight)
		{
			_startHeight = _startHeight + Time.deltaTime;
		}

		transform.position = new Vector3(x, _startHeight, z);

		// Drone is always looking at the player
		transform.LookAt(GameManager.SingleTon().GetAvatarManager().GetAvatar().transform.position);
	} 

    //////
    // PUBLIC FUNCTIONS
    //  SelfDestruct (adds score and kills the drone)
    //  OnDestroy (spawns particle system)
    /////
    public void SelfDestruct()
	{
		GameManager.SingleTon().GetLevelManager().KillEnemy(gameObject);
		GameManager.SingleTon().GetScoreManager().AddScore(100);

		Destroy(gameObject, 0.2f);
	}
	private void OnDestroy()
	{
		// OnApplicationQuit runs before objects are destroyed at quit, so no effect is spawned
		// during shutdown.
		if (!_isQuitting)
			GameManager.SingleTon().GetParticleManager().PlayParticleEffect(ParticleManager.EffectToPlay.BulletHit, transform.position);
	}
	private void OnApplicationQuit()
	{
		_isQuitting = true;
	}


}
