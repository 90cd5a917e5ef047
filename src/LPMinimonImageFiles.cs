/*
 * Kept alive across scene loads, it returns the first texture in _images whose name matches, or
 * logs and returns null when none does.
 */
using UnityEngine;

// Holds the minimon images of the minimon pack.
public class LPMinimonImageFiles : MonoBehaviour {

	[SerializeField]
	public Texture2D[] _images;

	void Awake () {
		DontDestroyOnLoad (this);
	}

	public Texture2D GetMinimonImageData(string name) {
		if (_images != null && _images.Length > 0) {
			foreach (Texture2D image in _images) {
				if (image != null && image.name == name) {
					return image;
				}
			}
		}
		Logger.Log("minimon image is null");
		return null;
	}
}
