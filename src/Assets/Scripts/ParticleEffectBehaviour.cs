using UnityEngine;

public class ParticleEffectBehaviour : MonoBehaviour {

    /////
    // PUBLIC FUNCTIONS
    //  InitializeParticleEffect (sets the particle effect to duration and destroys itself)
    /////
    public void InitializeParticleEffect (float destroyTimer) {
        // The effect removes itself destroyTimer seconds after this call.
        Destroy(gameObject, destroyTimer);
    }
}
