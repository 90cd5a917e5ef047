using UnityEngine;

public class ToolTipListItem : MonoBehaviour {

	public UISprite _sprite;
	public UILabel _desc;
	public UILabel _key;

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Fills one tooltip row. All three widgets must be assigned in the inspector.
	/// </summary>
	public void SetToolTip (string spriteName, string desc, string key) {
		_sprite.spriteName = spriteName;
		_desc.text = desc;
		_key.text = key;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
