/*
 * Flying enemy that rises from 20 units below where it was placed, then hovers in an ellipse
 * around that spot and fires from alternating sockets. Start makes it face the avatar and stores
 * the placed spot as the target. Update moves it toward a point on the ellipse at _LaunchSpeed. It
 * starts shooting only after it reaches the target height. SelfDestruct removes it from the level
 * and adds 100 score, and destruction plays an effect unless the app is quitting.
 */
using UnityEngine;

public class FlyingEnemyBehaviour : MonoBehaviour {

	public GameObject _ProjectilePrefab;
	public Transform _SocketLeft;
	public Transform _SocketRight;
	public float _Speed = 5f;
	public float _LaunchSpeed = 2.5f;
	public Vector2 _WidthRange = new Vector2(1f, 2f);
	public Vector2 _HeightRange = new Vector2(1f, 2f);

	float _shootInterval;
	float _counter;
	Vector3 _targetLocation;
	Vector3 _spawnLocation;
	Quaternion _spawnRotation;
    float _timeElapsed;
	float _width;
	float _height;
	bool _inLocation;
	bool _isQuitting;
	bool _leftGun = true;

    /////
    // Core functions:
    //  Start  (running-at-beginning initializations)
    //  Update (running-every-frame updates)
    /////
    void Start () {
        _shootInterval = 6;
		_counter = 0;
        _timeElapsed = 0;
		_width = Random.Range(_WidthRange.x, _WidthRange.y);
        _height = Random.Range(_HeightRange.x, _HeightRange.y);
		transform.LookAt(GameManager.SingleTon().GetAvatarManager().GetAvatar().transform.position);
		_targetLocation = transform.position;
		_spawnRotation = transform.rotation;
		_spawnLocation = _targetLocation;
        _spawnLocation.y = _targetLocation.y - 20f;
		transform.position = _spawnLocation;
    }
    void Update () {
        // This counter runs _Speed times faster than real time. With the default speed of 5, the
        // first interval of 6 passes after 1.2 seconds.
        _counter += Time.deltaTime * _Speed;
        _timeElapsed += Time.deltaTime;

        float x = _targetLocation.x + Mathf.Cos(_timeElapsed) * _width;
        float y = _targetLocation.y + Mathf.Sin(_timeElapsed) * _height;
        // Depth stays as it is; only x and y follow the ellipse of _width by _height.
        float z = transform.position.z;

        transform.position = Vector3.MoveTowards(transform.position, new Vector3(x, y, z), _LaunchSpeed * Time.deltaTime);
		if (_inLocation)
		{
			if (_counter >= _shootInterval)
			{
				Shoot();
				_counter = 0f;
				_shootInterval = Random.Range(5f, 7f);
			}
		}
		else 
		{
			// Becomes ready to shoot once it first climbs to the placed height. After that this
			// check no longer runs.
			if (transform.position.y >= _targetLocation.y)
			{
				_inLocation = true;
			}
		}
	}

    /////
    // PRIVATE FUNCTIONS
    //  Shoot (Drone fires laser)
    /////
    private void Shoot()
	{
		if (_leftGun)
		{
			Instantiate(_ProjectilePrefab, _SocketLeft.position, transform.rotation);
		}
		else 
		{
			Instantiate(_ProjectilePrefab, _SocketRight.position, transform.rotation);
		}
		// Alternates guns, so consecutive shots come from the left socket and then the right.
		_leftGun = !_leftGun;
	}

    /////
    // PUBLIC FUNCTIONS
    //  SelfDestruct (adds score and destroys the drone)
    //  OnDestroy (spawns particle system)
    /////
    public void SelfDestruct()
	{
		GameManager.SingleTon().GetLevelManager().KillEnemy(gameObject);
		GameManager.SingleTon().GetScoreManager().AddScore(100);
		Destroy(gameObject, 0.5f);
	}
	private void OnDestroy()
	{
		if (!_isQuitting)
			GameManager.SingleTon().GetParticleManager().PlayParticleEffect(ParticleManager.EffectToPlay.BulletHit, transform.position);
	}
	/// <summary>
	/// Set when the app quits, so OnDestroy does not spawn effects while everything is being torn
	/// down.
	/// </summary>
	private void OnApplicationQuit()
	{
		_isQuitting = true;
	}
}
