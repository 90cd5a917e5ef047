/*
 * Kept alive across scene loads, it returns the first prefab in _objects whose name matches, or
 * logs and returns null when none does.
 */
using UnityEngine;

// Holds the minimon prefabs of the minimon pack.
public class LPMinimonPrefabFiles : MonoBehaviour {

	[SerializeField]
	public GameObject[] _objects;

	void Awake () {
		DontDestroyOnLoad (this);
	}

	public GameObject GetMinimonPrefabData(string name) {
		if (_objects != null && _objects.Length > 0) {
			foreach (GameObject obj in _objects) {
				if (obj != null && obj.name == name) {
					return obj;
				}
			}
		}
		Logger.Log("minimon prefab is null");
		return null;
	}
}
