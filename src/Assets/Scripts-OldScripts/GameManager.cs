/*
 * Central hub that stays alive across scene loads. Awake caches the sound, level, score, avatar
 * and particle managers attached to the same object, and other scripts reach them through the
 * static SingleTon lookup. Reset clears nearby enemies and resets the level, score and avatar
 * state.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

	private static GameManager _gm;

	ScoreManager _scoreManager;
    LevelManager _levelManager;
    SoundManager _soundManager;
    AvatarManager _avatarManager;
    ParticleManager _particleManager;
	ScoreManager _scorreManager;

    public LayerMask _EnemyLayer;

    /// <summary>
    /// Finds the scene's GameManager on first use and caches it. Unity's bool check also treats a
    /// destroyed instance as missing, so in that case it is looked up again.
    /// </summary>
    public static GameManager SingleTon()
    {
        if (!_gm)
        {
            _gm = FindObjectOfType(typeof(GameManager)) as GameManager;
        }

        return _gm;
    }

    public SoundManager GetSoundManager()
    {
        return _soundManager;
    }

    public LevelManager GetLevelManager()
    {
        return _levelManager;
    }

    public AvatarManager GetAvatarManager()
    {
        return _avatarManager;
    }

    public ParticleManager GetParticleManager()
    {
        return _particleManager;
    }
	public ScoreManager GetScoreManager()
	{
		return _scoreManager;
	}

    public void GameOver()
    {
      
    }

    //////
	// Core Functions
	// 	Awake (connecting scripts together upon game start)
	// 	Update (Updates while the game is running)
	/////
    void Awake()
    {
        Time.timeScale = 1f;
        // Wipes every saved preference on each launch, so no stored value carries over between
        // runs.
        PlayerPrefs.DeleteAll();
        DontDestroyOnLoad(gameObject);
        _soundManager = GetComponent<SoundManager>();
        _levelManager = GetComponent<LevelManager>();
		_scoreManager = GetComponent<ScoreManager>();
        _avatarManager = GetComponent<AvatarManager>();
        _particleManager = GetComponent<ParticleManager>();

        // Relies on the components fetched above, so a LevelManager must sit on this same object.
        _levelManager.Initialize();
    }

    void Update()
    {
    }

    //////
	// PUBLIC FUNCTIONS
	// 	Reset (Restarts the entire game)
	/////
    public void Reset()
    {
        // Destroys the object of every collider on the enemy layer within 100 units of this
        // object.
        Collider[] cols = Physics.OverlapSphere(transform.position, 100, _EnemyLayer);
        foreach (Collider col in cols)
        {
            Destroy(col.gameObject);
        }

        SingleTon().GetLevelManager().Reset();
		SingleTon().GetScoreManager().Reset();
		SingleTon().GetAvatarManager().Reset();
        Time.timeScale = 1f;
    }
}
