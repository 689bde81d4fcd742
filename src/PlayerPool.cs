/*
 * Pop returns the first child under this object after reactivating it, or null when it has no
 * children.
 */
using UnityEngine;

public class PlayerPool : MonoBehaviourSingleton<PlayerPool>
{
    public GameObject Pop()
    {
        var poolObject = transform.childCount > 0 ? transform.GetChild(0) : null;

        if(poolObject == null)
            return null;

        var gameObject = poolObject.gameObject;
        gameObject.SetActive(true);
        return gameObject;
    }
}
