using UnityEngine;

public class EndLevelMenu : MonoBehaviour
{
    /// <summary>
    /// Set once the menu's animation has played.
    /// </summary>
    public bool AnimDone;
}
