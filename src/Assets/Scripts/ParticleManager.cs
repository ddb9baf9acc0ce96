/*
 * Spawns a particle prefab picked by an EffectToPlay value at a world position with no rotation,
 * then passes a lifetime to the new instance's ParticleEffectBehaviour through
 * InitializeParticleEffect. One overload takes the timer from the caller, and the other always
 * uses 5f. Each prefab must carry a ParticleEffectBehaviour, because the GetComponent result is
 * used without a check.
 */
using UnityEngine;

public class ParticleManager : MonoBehaviour
{

    public GameObject _Explosion;
    public GameObject _BulletHit;
    public GameObject _BulletHitBlack;
    /// <summary>
    /// Holds the last instance spawned, except by the explosion case of the untimed overload, which
    /// uses a local.
    /// </summary>
    private GameObject _Effect = null;

    /// <summary>
    /// Each value selects one prefab field in both switches, so a new value needs a case in each
    /// overload or it spawns nothing.
    /// </summary>
    public enum EffectToPlay
    {
        Explosion,
        BulletHit,
        BulletHitBlack

        //Add in more effects as needed here
    }

    public void PlayParticleEffect(EffectToPlay e, Vector3 position, float timer)
    {

        switch (e)
        {
            case EffectToPlay.Explosion:
                _Effect = Instantiate(_Explosion, position, Quaternion.identity) as GameObject;
                _Effect.GetComponent<ParticleEffectBehaviour>().InitializeParticleEffect(timer);
                break;

            case EffectToPlay.BulletHit:
                _Effect = Instantiate(_BulletHit, position, Quaternion.identity) as GameObject;
                _Effect.GetComponent<ParticleEffectBehaviour>().InitializeParticleEffect(timer);
                break;

            case EffectToPlay.BulletHitBlack:
                _Effect = Instantiate(_BulletHitBlack, position, Quaternion.identity) as GameObject;
                _Effect.GetComponent<ParticleEffectBehaviour>().InitializeParticleEffect(timer);
                break;

             
        }
    }

    /// <summary>
    /// Behaves the same as PlayParticleEffect(e, position, 5f).
    /// </summary>
    public void PlayParticleEffect(EffectToPlay e, Vector3 position)
    {

        switch (e)
        {
            case EffectToPlay.Explosion:
                GameObject effect = Instantiate(_Explosion, position, Quaternion.identity) as GameObject;
                effect.GetComponent<ParticleEffectBehaviour>().InitializeParticleEffect(5f);
                break;

            case EffectToPlay.BulletHit:
                _Effect = Instantiate(_BulletHit, position, Quaternion.identity) as GameObject;
                _Effect.GetComponent<ParticleEffectBehaviour>().InitializeParticleEffect(5f);
                break;

            case EffectToPlay.BulletHitBlack:
                _Effect = Instantiate(_BulletHitBlack, position, Quaternion.identity) as GameObject;
                _Effect.GetComponent<ParticleEffectBehaviour>().InitializeParticleEffect(5f);
                break;
        }
    }
}
