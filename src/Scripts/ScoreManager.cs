/*
 * Keeps a running integer score that AddScore increases, GetScore reads and Reset zeroes.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour {

	int _score = 0;

	void Start () 
	{
	
	}

	void Update () 
	{
	
	}

	public void AddScore(int score)
	{
		_score += score;
	}

	public int GetScore()
	{
		return _score;
	}
    

	public void Reset()
	{
		_score = 0;
	}
}
