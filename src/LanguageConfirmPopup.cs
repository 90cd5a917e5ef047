/*
 * Shows a confirmation whose text sprites match the chosen language, stores the caller's OK and
 * deny actions, runs the matching one when a button is pressed, and then hides itself.
 */
using UnityEngine;
using System;

public class LanguageConfirmPopup : MonoBehaviour
{
	public UISprite _langText;
	public UISprite _OKText;

	private System.Action _deny;
	private System.Action _ok;

	void Destroy()
	{
		_langText = null;
		_OKText = null;
	}

	public void ShowLanguageConfirmPopup(LPLanguage lang, System.Action ok = null, System.Action deny = null)
	{
		_ok = ok;
		_deny = deny;

		this.gameObject.SetActive(true);

		string lang_UI_string = "text_start_language_";
		string ok_UI_string = "text_ok_";

		// Country codes are en, jp, kr, tw and th; English and any other language use en.
		string country = "en";
		if( LPLanguage.Japanese == lang ) 
		{
			country = "jp";
		}
		else if( LPLanguage.Korean == lang )
		{
			country = "kr";
		}
		else if( LPLanguage.Chinese == lang )
		{
			country = "tw";
		}
		else if( LPLanguage.Thai == lang )
		{
			country = "th";
		}
		
		_langText.spriteName = lang_UI_string + country;
		_langText.MakePixelPerfect();
		
		_OKText.spriteName = ok_UI_string + country;
		_OKText.MakePixelPerfect();
	}

	public void OnOKButtonClicked()
	{
		if(_ok != null)
		{
			_ok();
		}
		// Only the action that ran is cleared; the other stays set until it is replaced.
		_ok = null;
		
		this.gameObject.SetActive(false);
	}

	public void OnDenyButtonClicked()
	{
		if(_deny != null)
		{
			_deny();
		}
		_deny = null;
		
		this.gameObject.SetActive(false);
	}
}
