/*
 * Enemy projectile that homes on the avatar and damages it on contact. A plain projectile steps
 * straight toward the avatar's current position. A rocket moves a hidden work point toward the
 * avatar and sits on a small circle around that point, so it spirals in. Hitting PlayerRadius
 * deals 0.04 damage, and SelfDestruct plays an explosion and removes the projectile.
 */
using UnityEngine;

public class FlyingEnemyProjectileBehaviour : MonoBehaviour {

	public bool _Rocket;
	public float _Speed = 10f;
	float _width = 0.2f;
	float _height = 0.2f;
	Vector3 _workPosition;
	Quaternion _workRotation;
	float _counter;

    /////
    // Core functions:
    //  Start  (running-at-beginning initializations)
    //  Update (running-every-frame updates)
    /////
    void Start () {
		if (_Rocket)
		{
			transform.LookAt(GameManager.SingleTon().GetAvatarManager().GetAvatar().transform.position);
			// The radius is up to 0.2 and equal on both axes, so the spiral is circular.
			_width = Random.Range(0f, 0.2f);
			_height = _width;
			_workPosition = transform.position;
			_workRotation = transform.rotation;
		}
	}
	void Update () {
		_counter += Time.deltaTime;
		if (!_Rocket)
		{
			transform.position = Vector3.MoveTowards(transform.position, GameManager.SingleTon().GetAvatarManager().GetAvatar().transform.position, _Speed * Time.deltaTime);
			transform.LookAt(GameManager.SingleTon().GetAvatarManager().GetAvatar().transform.position);
		}
		else 
		{
			_workPosition = Vector3.MoveTowards(_workPosition, GameManager.SingleTon().GetAvatarManager().GetAvatar().transform.position, _Speed * Time.deltaTime);
			float x = Mathf.Cos(_counter) * _width;
			float y = Mathf.Sin(_counter) * _height;
			// The launch rotation places the circle across the initial flight direction. For
			// example, at _counter 0 the offset is _width along the launch right axis.
			Vector3 offset = _workRotation * new Vector3(x, y, 0f);
			transform.position = _workPosition + offset;
		}
	}

	void OnTriggerEnter(Collider other) {
		if (other.CompareTag("PlayerRadius")) {
			GameManager.SingleTon().GetAvatarManager().Damage(0.04f);
			SelfDestruct();
		}
	}

    //////
    // PUBLIC FUNCTIONS
    //  SelfDestruct (spawns particle effect)
    /////
    public void SelfDestruct()
	{
		GameManager.SingleTon().GetParticleManager().PlayParticleEffect(ParticleManager.EffectToPlay.Explosion, transform.position);
		Destroy(gameObject);
	}
}
