/*
 * Fires a bullet from the Cardboard head when the VR trigger is pressed in VR mode, no more than
 * once per _GlobalCooldown seconds. The bullet spawns at an offset rotated into head space and is
 * pushed along the head's forward direction with Force.
 */
using UnityEngine;

public class ShootingBehaviour : MonoBehaviour {

    public float Force = 100f;
    public GameObject testObj;
    public float _Counter;
    public float _GlobalCooldown = 0.05f;
    Vector3 _vrShooterOffset;

    /////
    // Core functions:
    //  Start  (running-at-beginning initializations)
    //  Update (running-every-frame updates)
    /////
    void Start () {
        // Head-space offset that places the spawn point to the right of, below and ahead of the
        // view.
        _vrShooterOffset = new Vector3(0.35f, -0.4f, 1.8f);
    }
    void Update () {

        _Counter += Time.deltaTime;

        if (Cardboard.SDK.VRModeEnabled && Cardboard.SDK.Triggered && _GlobalCooldown <= _Counter)
        {
            _Counter = 0;
            Vector3 rot = Cardboard.SDK.GetComponentInChildren<CardboardHead>().gameObject.transform.rotation.eulerAngles;
            // Tilts the bullet 90 degrees about x relative to the head.
            rot.x = rot.x + 90;

            Vector3 offset = Cardboard.SDK.GetComponentInChildren<CardboardHead>().gameObject.transform.rotation * _vrShooterOffset;

            var bullet = Instantiate(testObj, Cardboard.SDK.GetComponentInChildren<CardboardHead>().gameObject.transform.position + offset, Quaternion.Euler(rot)) as GameObject;
            bullet.GetComponent<Rigidbody>().AddForce(Cardboard.SDK.GetComponentInChildren<CardboardHead>().gameObject.transform.forward * Force);
        }
    }
}
