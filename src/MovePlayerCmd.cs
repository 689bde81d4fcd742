using UnityEngine;

/// <summary>
/// Moves Grid.PlayerObject from start to end over a short fixed time, then raises
/// animationEndedEvent.
/// </summary>
public class MovePlayerCmd
{
    const float MoveTime = 0.25f;

    Vector3 mStart;
    Vector3 mEnd;

    public event System.Action animationEndedEvent;

    public MovePlayerCmd(Vector3 start, Vector3 end)
    {
        mStart = start;
        mEnd = end;
    }

    public void Execute()
    {
        Grid.PlayerObject.transform.position = mStart;
        LeanTween.move(Grid.PlayerObject, mEnd, MoveTime).setOnComplete(() => animationEndedEvent?.Invoke());
    }
}
