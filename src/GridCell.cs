using UnityEngine;

/// <summary>
/// One tile of the board; its Animator plays the press feedback and the click.
/// </summary>
public class GridCell : MonoBehaviour
{
    public Sweeper.Types Type;
    public bool IsFlagged;

    [HideInInspector]
    public DeathMarker ThisMarker;

    public bool IsSpecial()
    {
        return Type == Sweeper.Types.Special;
    }

    public void ToggleFlag()
    {
        IsFlagged = !IsFlagged;
    }

    public void Feedback(string state)
    {
        GetComponent<Animator>().CrossFadeInFixedTime(state, 0f);
    }

    public void CellClicked()
    {
        Feedback("click");
    }
}
