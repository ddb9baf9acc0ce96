using UnityEngine;

public class BulletBehaviour : MonoBehaviour {

    /////
    // OnTrigger
    //  OnTriggerEnter (kills the drone or helicopter it hits, and is destroyed)
    /////
	void OnTriggerEnter(Collider other) {
		if (other.CompareTag("Drone")) {
			other.GetComponent<DroneBehaviour>().SelfDestruct();
			Destroy(gameObject);
		}
		else if (other.CompareTag("FlyingEnemy")) {
			other.GetComponent<FlyingEnemyBehaviour>().SelfDestruct();
			Destroy(gameObject);
		}
	}
}
