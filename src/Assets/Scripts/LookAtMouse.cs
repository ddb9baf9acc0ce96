using UnityEngine;

public class LookAtMouse : MonoBehaviour {

	public float speed;
    
    /////
    // Core functions:
    //  FixedUpdate (makes the gun look where the mouse is pointing)
    /////
	void FixedUpdate () {

		
		// The mouse ray is cast onto a horizontal plane through the gun. If the ray misses the
		// plane, the rotation is left unchanged.
		Plane groundPlane = new Plane(Vector3.up, transform.position);
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		float rayDistance;
		if (groundPlane.Raycast(ray, out rayDistance)){
			Vector3 p = ray.GetPoint(rayDistance);
			Quaternion newRotation = Quaternion.LookRotation(p-transform.position);
			// Inside FixedUpdate, Time.deltaTime returns the fixed step, so turning is eased per
			// physics step.
			transform.rotation = Quaternion.Slerp(transform.rotation,newRotation,speed * Time.deltaTime);
		}
	}
}
