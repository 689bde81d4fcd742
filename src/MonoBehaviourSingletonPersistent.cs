/*
 * Keeps the first instance to wake across scene loads and destroys the GameObject of any later
 * duplicate.
 */
using UnityEngine;

public class MonoBehaviourSingletonPersistent<T> : MonoBehaviour where T : Component
{	
	public static T Instance { get; private set; }	
	
	public virtual void Awake()
	{
		if(Instance == null)
		{
			Instance = this as T;
			DontDestroyOnLoad(this);
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
