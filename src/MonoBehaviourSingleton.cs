using UnityEngine;

/// <summary>
/// Lazily resolves the single scene instance of T, falling back to a prefab from GlobalPrefabs or a
/// hidden new object when none exists.
/// </summary>
public class MonoBehaviourSingleton<T> : MonoBehaviour where T : Component
{
	static T _instance;
	
	public static T Instance
	{
		get
		{
			if(_instance == null)
			{
				//search for previously existing instance
				
				T[] instances = FindObjectsOfType(typeof(T)) as T[];
				if(instances.Length > 0)
				{
					_instance = instances[0];
				}
				
				//check for double instantiation error
				if(instances.Length > 1)
				{
					Debug.LogError("There is more than one " + typeof(T).Name + " in the scene.");
				}
				
				//instantiate new object if previous one didn't exist
				if(_instance == null)
				{
					// The prefab is looked up by the type's name, so the dictionary key must match
					// T's class name exactly; with no such prefab, obj stays null.
					GlobalPrefabs.Prefabs.TryGetValue( typeof(T).Name, out GameObject prefab );
					GameObject obj = prefab != null ? Instantiate( prefab ) : null;
					
					// Notice the following does NOT use the Prefab version of the script!!!!
						if(obj != null)
						{
							_instance = obj.GetComponent<T>();
						}
						else
						{
							// if prefab not found
							obj = new GameObject();
							// The fallback object is hidden and not saved with the scene, so it
							// never shows up in the hierarchy.
							obj.hideFlags = HideFlags.HideAndDontSave;
							_instance = obj.AddComponent<T>();
						}
				}
			}
			
			return _instance;
		}
	}
}
