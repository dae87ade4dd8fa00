using UnityEngine;

/// <summary>
/// Lazy singleton, the InAppPurchaser pattern: uses a scene instance if one exists, otherwise
/// creates a new GameObject carrying the component.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	public static T instance_;
	public static T Instance
	{
		get
		{
			if(instance_ == null)
			{
				instance_ = FindObjectOfType(typeof(T)) as T;

				if(instance_ == null)
				{
					GameObject singletonObject = new GameObject(typeof(T).Name);
					instance_ = singletonObject.AddComponent(typeof(T)) as T;
				}
			}
			return instance_;
		}
	}
}
