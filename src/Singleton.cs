using UnityEngine;

/// <summary>
/// Made on first use, on a new GameObject that DontDestroyOnLoad keeps across scenes.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	static T s_instance;

	public static T Instance {
		get {
			if(s_instance == null) {
				GameObject go = new GameObject(typeof(T).Name);
				s_instance = go.AddComponent<T>();
				DontDestroyOnLoad(go);
			}
			return s_instance;
		}
	}
}
