using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Text tool.
/// </summary>
public class TextTool : MonoBehaviour {
	/// <summary>
	/// key UI input.
	/// </summary>
	public UIInput	_key = null;
	/// <summary>
	/// The width.
	/// </summary>
	public UIInput	_width = null;
	/// <summary>
	/// The height.
	/// </summary>
	public UIInput	_height = null;
	/// <summary>
	/// The size of the font.
	/// </summary>
	public UIInput	_fontSize = null;
	/// <summary>
	/// The x.
	/// </summary>
	public UIInput	_x = null;
	/// <summary>
	/// The y.
	/// </summary>
	public UIInput	_y = null;
	
	/// <summary>
	/// area.
	/// </summary>
	public UISprite	_area = null;
	
	/// <summary>
	/// contents.
	/// </summary>
	public UILabel[] _contents = null;
	/// <summary>
	/// Only one of these two stays visible at a time and shows the current alignment: On means
	/// left, Off means centre.
	/// </summary>
	public UIButton _AlignmentOn = null;
	public UIButton _AlignmentOff = null;
	
	/// <summary>
	/// UIDraggablePanel2 list.
	/// </summary>
	public UIDraggablePanel2 _dragPanel = null;
	
	/// <summary>
	/// language.
	/// </summary>
	private SystemLanguage _language = SystemLanguage.Korean;
	
	/// <summary>
	/// language key.
	/// </summary>
	private List<string> _lstKey =null;
	
	/// <summary>
	/// previous key.
	/// </summary>
	private string _prevKey = string.Empty;
	
	void OnDestroy() {
		_key = null;
		_width = null;
		_height = null;
		_fontSize = null;
		_x = null;
		_y = null;
		_area = null;
		_contents = null;
		_dragPanel = null;
		_AlignmentOff = null;
		_AlignmentOn = null;
		if(_lstKey != null) {
			_lstKey.Clear();
			_lstKey = null;
		}
	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start() {
		EventDelegate.Set(_key.onSubmit, OnSubmitKey);
		EventDelegate.Set(_width.onSubmit, OnSubmitSize);
		EventDelegate.Set(_height.onSubmit, OnSubmitSize);
		EventDelegate.Set(_fontSize.onSubmit, OnSubmitFontSize);
		EventDelegate.Set(_x.onSubmit, OnSubmitSpace);
		EventDelegate.Set(_y.onSubmit, OnSubmitSpace);
		_AlignmentOn.gameObject.SetActive(false);
		_AlignmentOff.gameObject.SetActive(true);
		OnPushDefault();
		// Localization may not have loaded yet, so the keys are collected in a coroutine.
		StartCoroutine(SetKeyList());
	}
	
	public void SetListBox() {
		_dragPanel.panel.clipOffset = new Vector2(0f, 0f);
		_dragPanel.Init(_lstKey.Count, delegate(LPUIListItem item, int index) {
			if(index >= 0 && _lstKey.Count > index) {
				KeyListItem keyListItem = item as KeyListItem;
				if(keyListItem != null) {
					keyListItem.SetItem(this, _lstKey[index]);
				}
			}}
		);
		_dragPanel.ResetPosition();
	}
	
	IEnumerator SetKeyList() {
		Logger.Log("test = " + Localization.Get("msg_btn_yes"));
		if(_lstKey != null) {
			_lstKey.Clear();
			_lstKey = null;	
		}
		
		_lstKey = Localization.GetKeys();
		// Polls one frame at a time until Localization returns keys; it waits forever if it never
		// does.
		while(_lstKey == null) {
			yield return null;
			_lstKey = Localization.GetKeys();
		}

		SetListBox();
		yield return null;		
	}
	
	/// <summary>
	/// Raises the submit space event.
	/// </summary>
	public void OnSubmitSpace() {
		UpdateSpace();
	}
	
	/// <summary>
	/// Updates the space.
	/// </summary>
	void UpdateSpace() {
		int x = 0, y = 0;
		// If either value fails to parse, every field is reset to its default instead of applying
		// half the change.
		bool isValue = (int.TryParse(_x.value, out x) && int.TryParse(_y.value, out y));
		if(isValue == false) {
			OnPushDefault();
			return;
		}
					
		for(int i = 0; i < _contents.Length; ++i) {
			_contents[i].spacingX = x;
			_contents[i].spacingY = y;
		}
	}
	
	/// <summary>
	/// Raises the submit key event.
	/// </summary>
	public void OnSubmitKey() {
		string key = _key.value;
		UpdateContents(key);
	}

	/// <summary>
	/// Raises the submit size event.
	/// </summary>
	public void OnSubmitSize() {
		UpdateAreaSize();
	}

	/// <summary>
	/// Updates the size of the area.
	/// </summary>
	void UpdateAreaSize() {
		int width = 0, height = 0;
		bool isValue = (int.TryParse(_width.value, out width) && int.TryParse(_height.value, out height));
		if(isValue == false) {
			OnPushDefault();
			return;
		}
		
		_area.width = width;
		_area.height = height;
	}
	
	/// <summary>
	/// Raises the submit font size event.
	/// </summary>
	public void OnSubmitFontSize() {
		UpdateFontSize();
	}
	
	/// <summary>
	/// Updates the size of the content font.
	/// </summary>
	void UpdateFontSize() {
		int fontSize = 0;
		Logger.Log("_fontSize.value = " + _fontSize.value);
		bool isValue = int.TryParse(_fontSize.value, out fontSize);
		if(isValue == false) {
			OnPushDefault();
			return;
		}
		
		for(int i = 0; i < _contents.Length; ++i) {
			_contents[i].fontSize = fontSize;
		}
	}
	
	/// <summary>
	/// Updates the contents.
	/// </summary>
	public void UpdateContents(string key = null) {
		string text = string.Empty;
		if(key != null) {
			_prevKey = key;
			text = Localization.Get(key);
		}
		else if(string.IsNullOrEmpty(_prevKey) == false) {
			text = Localization.Get(_prevKey);
		}
		
		// Echoes the key back so the field matches what is displayed, including clicks in the key
		// list.
		_key.value = _prevKey;
		
		switch(_language) {
			case SystemLanguage.Korean:
				_contents[0].text = text;
				_contents[0].gameObject.SetActive(true);
				break;
			case SystemLanguage.Japanese:
				_contents[1].text = text;
				_contents[1].gameObject.SetActive(true);
				break;
			case SystemLanguage.English:
				_contents[2].text = text;
				_contents[2].gameObject.SetActive(true);
				break;
			case SystemLanguage.Chinese:
				_contents[3].text = text;
				_contents[3].gameObject.SetActive(true);
				break;
			case SystemLanguage.Thai:
				_contents[4].text = text;
				_contents[4].gameObject.SetActive(true);
				break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// Gets the name of the seleted toggle.
	/// </summary>
	/// <returns>The seleted toggle name.</returns>
	/// <param name="group">Group.</param>
	private string GetSeletedToggleName(int group) {
        UIToggle toggle = UIToggle.GetActiveToggle(group);
        if(toggle == null) {
            Logger.Log("MapToolInfo : Selected toggle is none.");
            return string.Empty;
        }

        string typeName = toggle.gameObject.name;
        // Takes the text after "For" plus one more character. If "For" is missing the index
        // becomes 3.
        int idx = typeName.IndexOf("For") + 4;
        typeName = typeName.Substring(idx);
        return typeName;
    }
	
	/// <summary>
	/// Raises the change language event.
	/// </summary>
	public void OnChangeLanguage() {
		string language = GetSeletedToggleName(1);
		if(string.IsNullOrEmpty(language)) return;
		for(int i = 0; i < _contents.Length; ++i) {
			_contents[i].text = string.Empty;
			_contents[i].gameObject.SetActive(false);
		}
		
		// Anything outside the five supported languages falls back to Korean.
		_language = (SystemLanguage) EnumHelper.Parse(typeof(SystemLanguage), language);
		switch(_language) {
			case SystemLanguage.Japanese:
			case SystemLanguage.Korean:
			case SystemLanguage.Chinese:
			case SystemLanguage.English:
			case SystemLanguage.Thai:
				LPLocalization.LPLanguage = _language;
				break;
				
			// Korean defult
			default:
				LPLocalization.LPLanguage = SystemLanguage.Korean;
				break;
		}
		
		LPLocalization.UpdateTextAssetForTextTool();
		
		// The reload runs a frame later so the updated text asset is used.
		StartCoroutine("_updateContents");
	}
	
	IEnumerator _updateContents() {
		yield return null;		
		UpdateContents();
	}
	
	/// <summary>
	/// Raises the default button clicked event.
	/// </summary>
	public void OnPushDefault() {
		// Default preview: a 518×314 area, font size 31, no spacing.
		_width.value = "518";
		_height.value = "314";
		_fontSize.value = "31";
		_x.value = "0";
		_y.value = "0";
		
		UpdateAreaSize();
		UpdateFontSize();
		UpdateContents();
		// Runs after the fields are filled, so it always parses and never calls back into this
		// method.
		UpdateSpace();
	}
	
	public void OnButtonLeftAlignment() {
		_AlignmentOn.gameObject.SetActive(true);
		_AlignmentOff.gameObject.SetActive(false);
		
		foreach(UILabel label in _contents) {
			label.alignment = NGUIText.Alignment.Left;
			label.transform.localPosition = Vector3.zero;
		}
	}
	
	public void OnButtonCenterAlignment() {
		_AlignmentOn.gameObject.SetActive(false);
		_AlignmentOff.gameObject.SetActive(true);
		
		foreach(UILabel label in _contents) {
			label.alignment = NGUIText.Alignment.Center;
			label.transform.localPosition = Vector3.zero;
		}
	}
}
