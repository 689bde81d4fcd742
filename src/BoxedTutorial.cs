using UnityEngine;

/// <summary>
/// The tutorial window of boxed pages.
/// </summary>
public class BoxedTutorial : MonoBehaviour
{
    public bool WindowActive;

    public void Hide()
    {
        WindowActive = false;
    }
}
