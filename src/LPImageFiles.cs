using UnityEngine;

// Holds the images of the image, icon and event packs; the event pack carries its event id.
public class LPImageFiles : MonoBehaviour {

	[SerializeField]
	public Texture2D[] _images;

	[SerializeField]
	private uint _id;

	void Awake () {
		DontDestroyOnLoad (this);
	}

	public uint GetID() {
		return _id;
	}

	public Texture2D GetImageData(string name) {
		if (_images != null && _images.Length > 0) {
			foreach (Texture2D image in _images) {
				if (image != null && image.name == name) {
					return image;
				}
			}
		}
		Logger.Log("image is null");
		return null;
	}
}
