/*
 * Finds an existing T in the scene on first access to Instance and caches it. When there is none,
 * it logs an error, returns null, and searches again on the next access.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	protected static T instance;
	
	/// <summary>
	/// Returns the instance of this singleton.
	/// </summary>
	public static T Instance {
		get {
			if(instance == null) {
				instance = (T) FindObjectOfType(typeof(T));
				
				if (instance == null) {
					Debug.LogError("An instance of " + typeof(T) + 
					               " is needed in the scene, but there is none.");
				}
			}
			
			return instance;
		}
	}
}
