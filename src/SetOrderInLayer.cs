/*
 * Applies the serialized sorting order to this object's Renderer on Awake and whenever ApplyOrder
 * is called.
 */
using UnityEngine;

public class SetOrderInLayer : MonoBehaviour 
{
    [SerializeField]
    private int _sortingOrder;

	private void Awake()
	{
	    ApplyOrder();
	}
	    
	public void ApplyOrder()
	{
        GetComponent<Renderer>().sortingOrder = _sortingOrder;
    }
}
