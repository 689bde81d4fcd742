using UnityEngine;

/// <summary>
/// The character's Animators: its body and the broom it rides.
/// </summary>
public class CharacterAnimation : MonoBehaviour
{
    public Animator BodyAnimator;
    public Animator BroomAnimator;
}
