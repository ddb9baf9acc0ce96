using UnityEngine;

public class UI_GameOver : MonoBehaviour {

	public Canvas _CanvasGameOver;
	private float _health;

	// Use this for initialization
	void Start () 
	{
        _CanvasGameOver.enabled = false;
    }
	
	// Update is called once per frame
	void Update () 
	{
        _health = GameManager.SingleTon().GetAvatarManager().GetHealth();
		//Health has reached the lower bounds and game is over
		if(_health <= 0)
		 {
            // A timeScale of 0 stops every deltaTime-driven timer, including the wave and spawn
            // timers. LevelManager.Awake sets it back to 1.
            Time.timeScale = 0f;
            _CanvasGameOver.enabled = true;
        }

        if (_CanvasGameOver.enabled)
        {
            // && binds before ||, so a mouse click restarts even outside VR mode.
            if (Cardboard.SDK.VRModeEnabled && Cardboard.SDK.Triggered || Input.GetMouseButtonDown(0))
            {
                GameManager.SingleTon().Reset();
                _CanvasGameOver.enabled = false;
            }
        }
	}
}
