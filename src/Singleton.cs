/*
 * Lazy singleton for MonoBehaviour types. Instance returns the cached object or finds one in the
 * scene, and creates a new named GameObject with the component only when none exists.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	private static object _lock = new object();

	private static bool applicationIsQuitting = false;
	/// <summary>
	/// Access singleton instance through this propriety.
	/// </summary>
	public static T Instance
	{
		get
		{
			// Returns null while the quitting flag is set, without searching or creating.
			if (applicationIsQuitting) {
				return null;
			}
			
			lock(_lock)
			{
				if (_instance == null)
				{
					_instance = (T) FindObjectOfType(typeof(T));
					
					// With several instances in the scene, the one found first is cached and
					// returned without creating another.
					if ( FindObjectsOfType(typeof(T)).Length > 1 )
					{
						return _instance;
					}
					
					if (_instance == null)
					{
						GameObject singleton = new GameObject();
						_instance = singleton.AddComponent<T>();
						singleton.name = "(singleton) "+ typeof(T).ToString();
					}
				}
				
				return _instance;
			}
		}
	}

	public void OnDestroy () {
	}
	
}
