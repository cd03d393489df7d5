/*
 * A generic singleton base. The static instance is found by a scene search on first access or on
 * Awake, and an error is logged if no object of that type exists.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour{
	static T _instance;

	public static T instance {
		get {
			if(_instance == null){
				// FindObjectOfType searches the whole scene. The result is cached, so later reads
				// skip the search until the object is destroyed.
				_instance = (T)FindObjectOfType(typeof(T));
				if(_instance == null){
					Debug.LogError(typeof(T)+"is nothing");
				}
			}
			return _instance;			
		}
	}
	public static bool IsInstanceEmpty()
	{
	 // Checks the cache without searching the scene.
	 return _instance == null;
	}

	protected bool _isRedy;
	public bool isRedy{
		get{
			return _isRedy;
		}
	}

	void Awake () {
		if(_instance == null){
			_instance = (T)FindObjectOfType(typeof(T));
			if(_instance == null){
				Debug.LogError(typeof(T)+"is nothing");
			}
		}
	}
}
