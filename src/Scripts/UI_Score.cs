using UnityEngine;

public class UI_Score : MonoBehaviour {

    public GameObject _UI;
    private int _score;

    // Use this for initialization
    void Awake () {
        // _score is still 0 here, so the label reads "Score: 0" until the first Update.
        _UI.GetComponent<UnityEngine.UI.Text>().text = "Score: " + _score.ToString();
    }
	
	// Update is called once per frame
	void Update () {
        _score = GameManager.SingleTon().GetScoreManager().GetScore();
        _UI.GetComponent<UnityEngine.UI.Text>().text = "Score: " + _score.ToString();
	}
}
