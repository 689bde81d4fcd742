using UnityEngine;
using System;

/// <summary>
/// Marks a prefab as poolable; raising PoolElementActionFinished sends it back to its pool.
/// </summary>
public class PoolElement : MonoBehaviour
{
    public event EventHandler<PoolManager.PoolElementActionFinishedEventArgs> PoolElementActionFinished;

    /// <summary>
    /// Called by the pool each time it hands this element out.
    /// </summary>
    public virtual void OnPopped()
    {
    }

    /// <summary>
    /// Call when the element's action is done; the sender is its GameObject, as Pool expects.
    /// </summary>
    public void ActionFinished()
    {
        PoolElementActionFinished?.Invoke(gameObject, new PoolManager.PoolElementActionFinishedEventArgs());
    }
}
