using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonMenu : MonoBehaviour
{
    /// <summary>
    /// Leaves the level for the map.
    /// </summary>
    public static void ExitButton()
    {
        SceneManager.LoadScene("Map");
    }
}
