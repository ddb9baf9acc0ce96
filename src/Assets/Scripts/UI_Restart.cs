using UnityEngine;
using UnityEngine.SceneManagement;

public class UI_Restart : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{	
	}

	/// <summary>
	/// Puts wave spawning and then the score back to their starting values.
	/// </summary>
	public void Restart()
	{
        GameManager.SingleTon().GetLevelManager().Reset();
        GameManager.SingleTon().GetScoreManager().Reset();
    }


}
