using UnityEngine;

/// <summary>
/// One row in the text tool's key list; pressing it previews that key.
/// </summary>
public class KeyListItem : LPUIListItem {
	#region variables
	public TextTool	_tool	= null;
	public UILabel	_key	= null;
	#endregion

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	void OnDestroy() {
		_tool = null;
		_key = null;
	}
	
	/// <summary>
	/// Sets the item.
	/// </summary>
	/// <param name='tool'>Tool.</param>
	/// <param name='key'>Key.</param>
	public void SetItem(TextTool tool, string key) {
		this._tool = tool;
		_key.text = key;
	}
	
	/// <summary>
	/// Raises the button push event.
	/// </summary>
	public void OnButtonPush() {
		if(_tool != null) {
			// The label text is the key itself, so the row needs no other state.
			_tool.UpdateContents(_key.text);
		}
	}
}
