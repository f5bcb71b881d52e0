/*
 * On first access, creates a GameObject named after T, adds T to it and keeps it across scene
 * loads. The scene is never searched, so a T already placed there is not what Instance returns.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour {

	protected static T instance;

	public static T Instance
	{

		get
		{
			return getInstance();
		}
	}

	public static T getInstance(){

		if(instance == null){
			GameObject singleton = new GameObject(typeof(T).ToString());
			instance = singleton.AddComponent<T>();
			DontDestroyOnLoad(instance.gameObject);
		}
		return instance;

	}
}
