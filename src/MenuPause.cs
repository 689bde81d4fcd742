/*
 * Holds whether play is running or paused; Toggle flips between the two states.
 */
using UnityEngine;

public class MenuPause : MonoBehaviour
{
    public enum States { Playing, Paused }

    public States State;

    public void Toggle()
    {
        State = State == States.Paused ? States.Playing : States.Paused;
    }
}
