/*
 * Lets the user pick a language. Each language handler sets selectLang, highlights the buttons,
 * and opens the confirmation after 0.2 seconds. Confirming saves the choice as the LPLanguage
 * member name, which Intro compares with SystemLanguage names, runs the closed callback once, and
 * hides the popup. Denying resets the choice to None and clears the highlight.
 */
using System;
using UnityEngine;

public class LanguageSettingPopup : MonoBehaviour
{
	public UISprite[] _languageButtons;	//Japanese, English, Chinese, Thailand, Korean
	public GameObject[] _languageSelRound;

	public LanguageConfirmPopup _confirmPopup;
	
	protected Action _closed;

	private LPLanguage selectLang = LPLanguage.None;

	void Start()
	{
		_confirmPopup.gameObject.SetActive(false);
	}

	public void SetDelegate(Action closed)
	{
		_closed = closed;
	}

	private void SelectLanguage()
	{
		if( this._languageButtons.Length != this._languageSelRound.Length )
		{
			Logger.LogError( "Select Language Error!!!!!" );
			return;
		}

		for( int i = 0; i < this._languageButtons.Length; ++i )
		{				
			// Buttons are matched by index to LPLanguage's integer values, so the array order must
			// follow the enum's order.
			if( i == (int)selectLang )
			{
				this._languageButtons[i].spriteName = "set_SelectOn_btn";

				this._languageSelRound[i].SetActive( true );
			}
			else
			{
				this._languageButtons[i].spriteName = "set_SelectOff_btn";
				this._languageSelRound[i].SetActive( false );
			}
		}
	}

	private void ShowLanguageConfirmPopup()
	{	
		this._confirmPopup.ShowLanguageConfirmPopup( selectLang, () =>
		                                     	{
		                                     		OnCloseButtonClicked();
		                                     	}, () =>
		                                     	{
		                                     		selectLang = LPLanguage.None;
		                                     		SelectLanguage();
		                                     	} );
	
	}

	public void OnSelectLanguageButtonClicked()
	{
		SelectLanguage();
		
		// Invoke finds the method by its name string, so renaming ShowLanguageConfirmPopup breaks
		// this delayed call.
		this.Invoke( "ShowLanguageConfirmPopup", 0.2f );
	}

	private void OnLangJapaneseButtonClicked()
	{
		Logger.Log("OnLangJapaneseButtonClicked");
		selectLang = LPLanguage.Japanese;
		OnSelectLanguageButtonClicked();
	}

	private void OnLangEnglishButtonClicked()
	{
		Logger.Log("OnLangEnglishButtonClicked");
		selectLang = LPLanguage.English;
		OnSelectLanguageButtonClicked();
	}

	private void OnLangTaiwanButtonClicked()
	{
		Logger.Log("OnLangTaiwanButtonClicked");
		selectLang = LPLanguage.Chinese;
		OnSelectLanguageButtonClicked();
	}

	private void OnLangThailandButtonClicked()
	{	
		Logger.Log("OnLangThailandButtonClicked");
		selectLang = LPLanguage.Thai;
		OnSelectLanguageButtonClicked();
	}

	private void OnLangKoreanButtonClicked()
	{
		Logger.Log("OnLangKoreanButtonClicked");
		selectLang = LPLanguage.Korean;
		OnSelectLanguageButtonClicked();
	}

	public void OnCloseButtonClicked()
	{
		PlayerPrefs.SetString( "LPLanguage", selectLang.ToString() );
	
		if (_closed != null)
		{
			_closed();
			// Cleared after it runs so a second close cannot start loading again.
			_closed = null;
		}

		PlayerPrefs.Save();
		this.Invoke( "HidePopup", 0.2f );
	}

	public void HidePopup()
	{
		this.gameObject.SetActive(false);
	}
}
