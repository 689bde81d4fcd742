/*
 * Keeps this object at a fixed offset from reference; the offset is measured at Start or when
 * CalculateOffset is called.
 */
using UnityEngine;

public class PositionFollow : MonoBehaviour 
{
	public Transform reference;
	
	private Vector3 offset;
	
	void Start()
	{
		CalculateOffset();
	}

	void Update () 
	{
		transform.position = reference.position - offset;
	}
	
	public void CalculateOffset()
	{
		offset = reference.position - transform.position;
	}
}
