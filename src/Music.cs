/*
 * Keeps this object across scene loads; each Start overwrites the static Instance.
 */
using UnityEngine;

public class Music : MonoBehaviour {
	public static GameObject Instance;

	public void Start() {
		Instance = gameObject;
		DontDestroyOnLoad(gameObject);
	}
	
}
