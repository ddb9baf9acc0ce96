using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs enemy waves. A wave starts after _timeBetweenWaves seconds without one. Drones and
/// helicopters then spawn on separate timers until both have reached their per-wave totals.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public GameObject _DronePrefab;
    public GameObject _HelicopterPrefab;
    public GameObject _WalkerPrefab;

    private List<Vector3> _spawnLocationsHelicopter = new List<Vector3>();
    private List<Vector3> _spawnLocationsWalker = new List<Vector3>();

    public bool _SpawnWalkers = false;

    //time between waves--
    private float _timeBetweenWaves = 5;
    /// <summary>
    /// Starts equal to _timeBetweenWaves, so the first wave begins on the first Update without any
    /// wait.
    /// </summary>
    private float _timeBetweenWavesTimer = 5;
    //-------------------------------
    //--spawning variables for drone and helicopter--
    private const float MIN_ENEMY_SPAWN_INTERVAL = 1f;
    /// <summary>
    /// The caps are floats so that fractional per-wave increases accumulate. The int counts compare
    /// against them as ceilings: a cap of 2.7 allows spawns at counts 0, 1 and 2, which is 3
    /// enemies.
    /// </summary>
    private struct spawnInformation
    {
        public float _intervalCounter;                      //counter for current timer

        public float _enemyActiveIncreasePerWave;           //increase per wave of current enemies in field
        public float _enemySpawnedIncreasePerWave;          //increase per wave of enemies spawned total
        public int _currentEnemyActiveCount;                //current enemies in field
        public int _currentEnemySpawnedCount;               //current enemies total sapwned 
        public float _maxEnemyActiveCount;                  //max enemies in field
        public float _maxEnemySpawnedCount;                 //max enemies total spawnned

        public float _enemySpawnInterval;                   //time in between spawning
        public float _enemySpawnIntervalIncrease;           //spawn increase
        public bool _spawn;                                 //can spawn
    }

    private spawnInformation _DroneSpawn;
    private spawnInformation _HelicopterSpawn;
    
    private bool _isWaveActive = false;
    private int _currentWave = 0;                           //currentwave
    //-------------------------------------------------
    
    //public so it can be accessed by the gameobject this script is an attribute of
    public void KillEnemy(GameObject enemy)
    {
        // Enemies are matched by tag. Any other tag only reaches the wave-end check below.
        if (enemy.tag == "FlyingEnemy")
        {
            //update spawninfo
            _HelicopterSpawn._currentEnemyActiveCount--;
            Debug.Log(_HelicopterSpawn._currentEnemySpawnedCount + "   " + _HelicopterSpawn._maxEnemySpawnedCount);
            // _spawn is cleared only here, on a kill. The wave therefore cannot end until an enemy
            // dies after its type's quota has been spawned.
            if (_HelicopterSpawn._currentEnemySpawnedCount >= _HelicopterSpawn._maxEnemySpawnedCount)
            {
                _HelicopterSpawn._spawn = false;
            }
        }

        if (enemy.tag == "Drone")
        {
            //update spawninfo
            _DroneSpawn._currentEnemyActiveCount--;
            //if current amount spawned is equal or greater than max stop spawning
            Debug.Log(_DroneSpawn._currentEnemySpawnedCount + "   " + _DroneSpawn._maxEnemySpawnedCount);
            if (_DroneSpawn._currentEnemySpawnedCount >= _DroneSpawn._maxEnemySpawnedCount)
            {
                //stop spawning
                _DroneSpawn._spawn = false;
            }
        }

        //if drone and helicopter stopped spawning end wave
        if (!_HelicopterSpawn._spawn && !_DroneSpawn._spawn)
        {
            // The wave ends only when both types have stopped. The between-waves timer was zeroed
            // when the wave started and resumes counting in Update.
            _isWaveActive = false;
        }
    }

    /// <summary>
    /// Appends the positions of the children of the named scene objects. A missing object leaves
    /// its list empty, and a second call duplicates the entries.
    /// </summary>
    public void Initialize()
    {
        GameObject _spawnLocHelic = GameObject.Find("EnemySpawnLocations");
        if (_spawnLocHelic != null)
        {
            // Iterate through all children of enem y spawn locations and add location to vector 
            foreach (Transform child in _spawnLocHelic.transform)
            {
                // SpawnEnemy indexes this list, so it needs at least one entry before a helicopter
                // spawns.
                _spawnLocationsHelicopter.Add(child.gameObject.transform.position);
            }
        }

        GameObject _spawnLocWalk = GameObject.Find("WalkerSpawns");
        if (_spawnLocWalk != null)
        {
            // Iterate through all children of walker spawn locations and add location to vector 
            foreach (Transform child in _spawnLocWalk.transform)
            {
                _spawnLocationsWalker.Add(child.gameObject.transform.position);
            }
        }
    }
   
    public void AttemptStartWave()
    {
        Debug.Log("Timer: " + _timeBetweenWavesTimer+" out of "+ _timeBetweenWaves);
        // Resetting the timer to 0 makes the next gap a full _timeBetweenWaves.
        if (_timeBetweenWavesTimer >= _timeBetweenWaves && !_isWaveActive)
        {
            NextWave();
            _timeBetweenWavesTimer = 0;
        }
    }

    //reset all data
    public void Reset()
    {
        // Resets neither _currentWave, the between-waves timer nor the spawn location lists.
        _DroneSpawn._intervalCounter = 0;                       //counter for current timer

        _DroneSpawn._enemyActiveIncreasePerWave = 0.2f;           //increase per wave of current enemies in field
        _DroneSpawn._enemySpawnedIncreasePerWave = 0.7f;          //increase per wave of enemies spawned total
        _DroneSpawn._currentEnemyActiveCount = 0;                 //current enemies in field
        _DroneSpawn._currentEnemySpawnedCount = 0;                //current enemies total spawnned
        _DroneSpawn._maxEnemyActiveCount = 2;                  //max enemies in field
        // NextWave raises the cap before any spawn, so wave 1 allows 2 + 0.7 = 2.7, which means 3
        // drones. Helicopters get 1 + 0.3 = 1.3, which means 2.
        _DroneSpawn._maxEnemySpawnedCount = 2;                 //max enemies total spawnned

        _DroneSpawn._enemySpawnInterval = 8f;          //time in between spawning
        _DroneSpawn._enemySpawnIntervalIncrease = -0.25f;         //spawn increase
        // While false, AttemptSpawnEnemy never spawns. Only NextWave sets it true.
        _DroneSpawn._spawn = false;                               //can spawn


        _HelicopterSpawn._intervalCounter = 0;                       //counter for current timer

        _HelicopterSpawn._enemyActiveIncreasePerWave = 0.2f;           //increase per wave of current enemies in field
        _HelicopterSpawn._enemySpawnedIncreasePerWave = 0.3f;          //increase per wave of enemies spawned total
        _HelicopterSpawn._currentEnemyActiveCount = 0;                 //current enemies in field
        _HelicopterSpawn._currentEnemySpawnedCount = 0;                //current enemies total spawnned
        _HelicopterSpawn._maxEnemyActiveCount = 1;                  //max enemies in field
        _HelicopterSpawn._maxEnemySpawnedCount = 1;                 //max enemies total spawnned

        _HelicopterSpawn._enemySpawnInterval = 10f;          //time in between spawning
        _HelicopterSpawn._enemySpawnIntervalIncrease = -0.5f;         //spawn increase
        _HelicopterSpawn._spawn = false;                               //can spawn

        _isWaveActive = false;
    }
    
    /// <summary>
    /// Runs only during an active wave. The counter is not cleared in NextWave, so time banked at
    /// the end of one wave carries into the next.
    /// </summary>
    private void AttemptSpawnEnemy(GameObject prefab)
    {
        
        // The prefab must be tagged "FlyingEnemy" or "Drone". Any other tag spawns nothing.
        if (prefab.tag == "FlyingEnemy")
        {
            _HelicopterSpawn._intervalCounter += Time.deltaTime;                       //running timer
            //attempt spawn if the timer is up, have not exceeded max enemy count and can spawn
            if (_HelicopterSpawn._intervalCounter >= _HelicopterSpawn._enemySpawnInterval && _HelicopterSpawn._currentEnemyActiveCount < _HelicopterSpawn._maxEnemyActiveCount && _HelicopterSpawn._spawn)
            {
                // The counter keeps growing while the active cap is full, so the next spawn comes
                // on the first frame a slot frees.
                _HelicopterSpawn._intervalCounter = 0;                                         //reset timer
                SpawnEnemy(prefab);                                                             //spawn
            }
        }
        if (prefab.tag == "Drone")
        {
            _DroneSpawn._intervalCounter += Time.deltaTime;                       //running timer
                                                                                  //attempt spawn if the timer is up, have not exceeded max enemy count and can spawn
            if (_DroneSpawn._intervalCounter >= _DroneSpawn._enemySpawnInterval && _DroneSpawn._currentEnemyActiveCount < _DroneSpawn._maxEnemyActiveCount && _DroneSpawn._spawn)
            {
                _DroneSpawn._intervalCounter = 0;                                          //reset timer
                SpawnEnemy(prefab);                                                        //spawn
            }
        }
        
    }
   
    void Update()
    {
        if (!_isWaveActive)
        {
            _timeBetweenWavesTimer += Time.deltaTime;
             AttemptStartWave();
        }
        // Kept separate from the block above, so a wave started this frame is already processed in
        // the same frame.
        if (_isWaveActive)
        {
            AttemptSpawnEnemy(_DronePrefab);
            AttemptSpawnEnemy(_HelicopterPrefab);
        }
    }
    private void NextWave()
    {
        _currentWave++;
        _DroneSpawn._maxEnemyActiveCount += _DroneSpawn._enemyActiveIncreasePerWave;
        _DroneSpawn._maxEnemySpawnedCount += _DroneSpawn._enemySpawnedIncreasePerWave;
        _DroneSpawn._maxEnemyActiveCount += _DroneSpawn._enemyActiveIncreasePerWave;
        // The counts restart each wave, so enemies still alive from the previous wave no longer
        // count toward the caps.
        _DroneSpawn._currentEnemyActiveCount = 0;
        _DroneSpawn._currentEnemySpawnedCount = 0;
        _DroneSpawn._spawn = true;
        // The interval shrinks only while the result stays at least 1. For drones this is 8 − 0.25
        // per wave, which stops at 1 after 28 waves.
        if (MIN_ENEMY_SPAWN_INTERVAL <= _DroneSpawn._enemySpawnInterval+ _DroneSpawn._enemySpawnIntervalIncrease)
        {                                                                                                                 //overflow control
            _DroneSpawn._enemySpawnInterval += _DroneSpawn._enemySpawnIntervalIncrease;
        }
        _HelicopterSpawn._maxEnemyActiveCount += _HelicopterSpawn._enemyActiveIncreasePerWave;
        _HelicopterSpawn._maxEnemySpawnedCount += _HelicopterSpawn._enemySpawnedIncreasePerWave;
        _HelicopterSpawn._maxEnemyActiveCount += _HelicopterSpawn._enemyActiveIncreasePerWave;
        _HelicopterSpawn._currentEnemyActiveCount = 0;
        _HelicopterSpawn._currentEnemySpawnedCount = 0;
        _HelicopterSpawn._spawn = true;
        // Helicopters go from 10 in steps of −0.5 and reach the floor of 1 after 18 waves.
        if (MIN_ENEMY_SPAWN_INTERVAL <= _HelicopterSpawn._enemySpawnInterval + _HelicopterSpawn._enemySpawnIntervalIncrease)
        {                                                                                                                    //overflow protection
            _HelicopterSpawn._enemySpawnInterval += _HelicopterSpawn._enemySpawnIntervalIncrease;
        }
        // Walkers ignore the counts and caps. When _SpawnWalkers is set, one walker appears per
        // point in every wave.
        foreach (Vector3 walkerSpawn in _spawnLocationsWalker)
            if (_SpawnWalkers) Instantiate(_WalkerPrefab, walkerSpawn, Quaternion.identity);   //one walker at each walker spawn point

        _isWaveActive = true;
    }

    private void SpawnEnemy(GameObject prefab)
    {
        if(prefab.tag == "Drone" && _DroneSpawn._currentEnemySpawnedCount < _DroneSpawn._maxEnemySpawnedCount)
        {
            _DroneSpawn._currentEnemyActiveCount++;
            Debug.Log(_DroneSpawn._currentEnemyActiveCount);
            _DroneSpawn._currentEnemySpawnedCount++;
            // Every drone appears at Vector3.one.
            Instantiate(prefab, Vector3.one, Quaternion.identity);
        }
        
        if(prefab.tag == "FlyingEnemy")
        {
            _HelicopterSpawn._currentEnemyActiveCount++;
            _HelicopterSpawn._currentEnemySpawnedCount++;
            int randIndex = Random.Range(0, _spawnLocationsHelicopter.Count);
            // Puts the helicopter exactly 5 units from the chosen point in a random direction,
            // which may be below it.
            Vector3 randPos = Random.onUnitSphere * 5;                                                       //randomised spawn location
            Instantiate(prefab, _spawnLocationsHelicopter[randIndex] + randPos, Quaternion.identity);
        }
    }

    void Start()
    {
        // Start runs after every Awake, so the spawn data is set before the first Update.
        Reset();
    }

	// Use this for initialization
	void Awake ()
    {
        // Time.timeScale persists across scene loads. This undoes the 0 set at game over.
        Time.timeScale = 1.0f;
        
    }
}
