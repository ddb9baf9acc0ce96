using UnityEngine;

public class RocketBehaviour : MonoBehaviour {

    Vector3 _startLocation;

    /////
    // Core functions:
    //  Start  (running-at-beginning initializations)
    /////
    void Start () {
		// The starting position is recorded before the first frame.
		_startLocation = transform.position;
	}

}
