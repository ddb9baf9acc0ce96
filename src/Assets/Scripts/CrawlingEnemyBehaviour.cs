/*
 * Drives a ground enemy that walks toward the world origin while turning to face the avatar, and
 * reacts to tagged trigger volumes. Update pushes it down while it is above _walkY, and trigger
 * tags raise or lower that height and fire animator triggers. Touching PlayerRadius marks it dead.
 * Five seconds later SelfDestruct removes it from the level manager and damages the avatar, and a
 * particle effect plays.
 */
using UnityEngine;

public class CrawlingEnemyBehaviour : MonoBehaviour {

	public float speed;

	Rigidbody _rigidBody;
	AnimationState _currentState;
	Animator _animator;
	Vector3 _direction;
	float _timer;
	float _timerJump;
	float _walkY;
	float _deathTimer;
	bool dead;
	bool _isQuitting;

	/// <summary>
	/// Hashed once, so SetTrigger does not hash the parameter names on every call.
	/// </summary>
	private int walkId = Animator.StringToHash("Walk");
	private int jumpId = Animator.StringToHash("Jump");
	private int dieId = Animator.StringToHash("Die");

	enum AnimationState {
		Walk = 0,
		JumpLow = 1, 
		JumpHigh = 2,
		Drop = 3,
		Die
	}

    //////
	// Core functions:
	// 	Start  (running-at-beginning initializations)
	// 	Update (running-every-frame updates)
    /////
	void Start () {

		_rigidBody = GetComponent<Rigidbody>();
		_animator = GetComponent<Animator>();
		_timer = 0;
		_timerJump = 0;
		_walkY = -0.25f;
	}
	
	void Update () {
		// Adds a downward force of 9.81 each frame until the enemy is at or below _walkY. That
		// height starts at -0.25 and is set to 0 by JumpLow volumes.
		if (transform.position.y > _walkY) {
			_rigidBody.AddForce(new Vector3(0, -9.81f, 0));
		}
		if (!dead) {
			Move();
		}
		else
		{
			_deathTimer += Time.deltaTime;
			// Disabling the component stops this branch from running SelfDestruct again on later
			// frames before the delayed Destroy happens.
			if (_deathTimer > 5) {
				SelfDestruct();
				OnDestroy();
				enabled = false;
			}
		}
	}

	/////
	// OnTrigger
	// 	Useful for walking on Steep grounds, gaps
    /////
	void OnTriggerEnter(Collider other) {
		if (other.CompareTag("JumpLow")) {
			_animator.SetTrigger(jumpId);
			_walkY = 0f;
			Jump();
		}
		else if (other.CompareTag("JumpHigh")) {
			_animator.SetTrigger(jumpId);
		}
		else if (other.CompareTag("PlayerRadius"))
		{
			_animator.SetTrigger(dieId);
			dead = true;
		}

		else if (other.CompareTag("Drop")) {
			_walkY = -0.25f;
		}
		else {
			_animator.SetTrigger(walkId);
		}
			
	}

	void OnTriggerExit(Collider other) {
		if (other.CompareTag("JumpLow")) {
			_animator.SetTrigger(jumpId);
		}
		else if (other.CompareTag("JumpHigh")) {
			_animator.SetTrigger(jumpId);
		}
	}

    //////
	// PRIVATE FUNCTIONS
	// 	Move (smoothly transition between positions)
    /////
	void Jump() {

	}

	void Move() {
		// Reads the third child's yaw and sets it 90 degrees lower, so that child turns a quarter
		// turn on every frame the enemy moves.
		var yaw = transform.GetChild(2).transform.rotation.eulerAngles.y;
		transform.GetChild(2).transform.rotation = Quaternion.Euler(0, yaw-90, 0);
		// Faces the avatar on the horizontal plane only by keeping its own height, then turns a
		// further -90 degrees about y.
		transform.LookAt(new Vector3(GameManager.SingleTon().GetAvatarManager().GetAvatar().transform.position.x, transform.position.y, GameManager.SingleTon().GetAvatarManager().GetAvatar().transform.position.z));
		transform.Rotate(new Vector3(0, -90, 0));
		// Moves toward the world origin, not toward the avatar, at speed units per second.
		transform.position = Vector3.MoveTowards(transform.position, new Vector3(0,0,0), speed * Time.deltaTime);
	}

    /////
	// PUBLIC FUNCTIONS
	// 	SelfDestruct (damages the player and kills the enemy)
	// 	OnDestroy (spawns particle system)
    /////
	public void SelfDestruct()
	{
		GameManager.SingleTon().GetLevelManager().KillEnemy(gameObject);
		GameManager.SingleTon().GetAvatarManager().Damage(0.04f);
		
		Destroy(gameObject, 0.2f); 
	}
	private void OnDestroy()
	{
		GameManager.SingleTon().GetParticleManager().PlayParticleEffect(ParticleManager.EffectToPlay.BulletHit, transform.position);
	}
}
