/*
 * Switches the camera between plain and Cardboard stereoscopic view and animates the VR button
 * through its sprite frames. A click flips _isCardboard, and SwitchCardboard passes that flag to
 * whichever Cardboard, StereoController and CardboardHead components the camera object has. Update
 * then moves the button sprite toward the last frame while VR is on and back to the first frame
 * while it is off.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnableCardboard : MonoBehaviour {
	public GameObject CameraGO;
	
	public Image CardboardButtonImage;
	public Sprite[] CardboardSprites;
	
	/// <summary>
	/// Fractional frame position. It moves at 15 frames per second and is truncated to an array
	/// index every frame.
	/// </summary>
	private float _spriteIndex;
	private bool _isCardboard;
	

    /////
    // Core functions:
    //  Start  (running-at-beginning initializations)
    //  Update (running-every-frame updates)
    /////
	void Start () {
		// _isCardboard starts false, so this turns the VR components off at launch.
		SwitchCardboard();
	}
	
	void Update () {
		if (_isCardboard) {
			if (_spriteIndex < CardboardSprites.Length-1) {
				_spriteIndex += Time.deltaTime * 15;
			} else {
				_spriteIndex = CardboardSprites.Length-1;
			}
		} else {
			if (_spriteIndex > 0) {
				_spriteIndex -= Time.deltaTime * 15;
			} else {
				_spriteIndex = 0;
			}
		}
		
		CardboardButtonImage.sprite = CardboardSprites[(int)_spriteIndex];
	}

    /////
    // PUBLIC FUNCTIONS
    //  CardboardButtonClicked (changes between monoscopic and stereoscopic funcitons upon hitting VR Button)
    /////
    public void CardboardButtonClicked()
	{
		_isCardboard = !_isCardboard;
		SwitchCardboard();
	}

    /////
    // PRIVATE FUNCTIONS
    //  SwitchCardboard (switches monoscopic and stereoscopic)
    /////
    private void SwitchCardboard()
	{
		Cardboard cardboard = CameraGO.GetComponent<Cardboard>();
		if (cardboard != null) {
			cardboard.VRModeEnabled = _isCardboard;
			cardboard.enabled = _isCardboard;
		}

		if (CameraGO.GetComponent<StereoController>() != null){
			CameraGO.GetComponent<StereoController>().enabled = _isCardboard;
		}

		if (CameraGO.GetComponent<CardboardHead>() != null){
			CameraGO.GetComponent<CardboardHead>().enabled = _isCardboard;
		}
	}
}
