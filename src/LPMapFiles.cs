/*
 * Survives scene loads and returns a level TextAsset by exact name, logging and returning null
 * when nothing matches.
 */
using UnityEngine;

// Holds the level files of the map pack.
public class LPMapFiles : MonoBehaviour {

	[SerializeField]
	public TextAsset[] _maps;

	void Awake () {
		DontDestroyOnLoad (this);
	}

	public TextAsset GetMapData(string name) {
		if (_maps != null && _maps.Length > 0) {
			// On duplicate names the earliest array entry wins; null entries are skipped.
			foreach (TextAsset map in _maps) {
				if (map != null && map.name == name) {
					return map;
				}
			}
		}
		Logger.Log("map is null");
		return null;
	}
}
