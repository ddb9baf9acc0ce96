// Stand-in for the Cardboard SDK for Unity, which no registry serves: the members that src/ calls.
// Here the camera's rotation comes from GyroCam, so CardboardHead and StereoController are plain components.
using UnityEngine;

public class Cardboard : MonoBehaviour
{
	/// <summary>
	/// Gives null when no Cardboard is in the scene, unlike the SDK's own property, which creates
	/// one.
	/// </summary>
	public static Cardboard SDK => (Cardboard)FindObjectOfType(typeof(Cardboard));

	public bool VRModeEnabled;

	// The Cardboard trigger: a screen tap.
	public bool Triggered => Input.GetMouseButtonDown(0);
}

public class CardboardHead : MonoBehaviour
{
}

public class StereoController : MonoBehaviour
{
}
