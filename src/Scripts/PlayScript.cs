using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayScript : MonoBehaviour
{
	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update ()
    {
	    // Only a Cardboard trigger in VR mode loads the game scene. Other input is ignored.
	    if( Cardboard.SDK.VRModeEnabled && Cardboard.SDK.Triggered )
        {
            SceneManager.LoadScene("VrFinalScene");
        }
	}
}
