using UnityEngine;

public class AvatarManager : MonoBehaviour {

    /// <summary>
    /// Health runs from 0 to 1.
    /// </summary>
    private const float MAXHEALTH = 1f;

    public GameObject _Avatar;

    private float _currentHealth = MAXHEALTH;
    private float _regen = 0.025f;

    public GameObject GetAvatar()
    {
        return _Avatar;
    }


    /////
    // PUBLIC FUNCTIONS
    //  Damage (Decrements health as player gets hit by bullets)
    //  Reset (sets health to 1)
    //  GetHealth (getter for health)
    /////
    public void Damage(float damage)
    {
        _currentHealth -= damage;
        // GameOver is called on every hit taken at or below zero, not just the first one.
        if (_currentHealth <= 0)
        {
            Debug.Log(_currentHealth);
            GameManager.SingleTon().GameOver();
        }
    }

    public void Reset()
    {
        _currentHealth = MAXHEALTH;
    }

    public float GetHealth()
    {
        return _currentHealth;
    }



    //////
    // Core functions:
    //  Update (running-every-frame updates, regenerates health over time)
    /////
    void Update()
    {
        if (_currentHealth < MAXHEALTH)
        {
            // At 0.025 per second, going from 0 to full takes 40 s. There is no clamp, so health
            // can end a frame slightly above MAXHEALTH.
            _currentHealth += _regen * Time.deltaTime;
        }
    }
}
