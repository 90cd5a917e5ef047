/*
 * Keeps a serialized set of text assets alive across scene loads and returns one by its asset
 * name.
 */
using UnityEngine;

public class LPTextFiles : MonoBehaviour {

	[SerializeField]
	public TextAsset[] _textFiles;

	void Awake () {
		DontDestroyOnLoad (this);
	}

	public TextAsset GetTextData(string name) {
		if (_textFiles != null && _textFiles.Length > 0) {
			foreach (TextAsset lpText in _textFiles) {
				// The first match wins, and null slots are skipped.
				if (lpText != null && lpText.name == name) {
					return lpText;
				}
			}
		}
		Logger.Log("text is null");
		return null;
	}
}
