using UnityEngine;

/// <summary>
/// The particle systems anchored to an animated part.
/// </summary>
public class AnimationAnchors : MonoBehaviour
{
    public ParticleSystem[] Particles;

    public void StopParticle(int index)
    {
        Particles[index].Stop();
    }
}
