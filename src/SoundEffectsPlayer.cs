using UnityEngine;
using System.Linq;

/// <summary>
/// Plays a clip of its list, by name, through its AudioSource.
/// </summary>
public class SoundEffectsPlayer : MonoBehaviourSingleton<SoundEffectsPlayer>
{
    public AudioSource Source;
    public AudioClip[] Clips;

    public void Play(string clipName)
    {
        PlaySpecificPitch(clipName, 1f);
    }

    public void PlaySpecificPitch(string clipName, float pitch)
    {
        Source.pitch = pitch;
        Source.PlayOneShot(Clips.First(clip => clip.name == clipName));
    }
}
