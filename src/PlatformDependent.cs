using UnityEngine;

// This component destroys itself depending on the selected platform.
public class PlatformDependent : MonoBehaviour 
{
	public OSs OS;
	public enum OSs {Android, iOS, tvOS};
	
	/// <summary>
	/// Only the Android choice keeps the object; iOS and tvOS always destroy it on wake.
	/// </summary>
	private void Awake()
	{
		switch(OS)
		{
			case OSs.Android:
				break;
			case OSs.iOS:
				Destroy(gameObject);
				break;
			case OSs.tvOS:
				Destroy(gameObject);
				break;
		}
	}
}
