// Stand-in for the maker's shared library: the live component of type T, else a new kept GameObject with one.
using UnityEngine;

public class BehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour {
	static T instance_;

	public static T instance {
		get {
			if (instance_ == null) {
				instance_ = FindObjectOfType<T>();
			}
			if (instance_ == null) {
				GameObject go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				instance_ = go.AddComponent<T>();
			}
			return instance_;
		}
	}
}
