/*
 * Confirmation popup that swaps its message and OK-button sprites to match a chosen language, then
 * runs one of two caller callbacks before closing through the base popup.
 */
using System;
using UnityEngine;

/// <summary>
/// 言語を変更する
/// </summary>
public class LanguageChangePopup : LPCommonPopup
{
	public UISprite _message;		// おなじみのメッセージ
	public UISprite _okMessage;		// okボタンのメッセージ

	private Action _okay;
	private Action _deny;

	/// <summary>
	/// 指定された言語でポップアップの表示を初期化する
	/// </summary>
	public void InitPopup( LPLanguage selectLang, Action okay, Action deny )
	{
		this.gameObject.transform.localPosition = Vector3.zero;

		// A language without a case leaves the sprites as they were.
		switch( selectLang )
		{
		case LPLanguage.Japanese:
			_message.spriteName = "text_changelanguage_jp";
			_okMessage.spriteName = "text_ok_jp";
			break;
		case LPLanguage.English:
			_message.spriteName = "text_changelanguage_en";
			_okMessage.spriteName = "text_ok_en";
			break;
		case LPLanguage.Chinese:
			_message.spriteName = "text_changelanguage_tw";
			_okMessage.spriteName = "text_ok_tw";
			break;
		case LPLanguage.Thai:
			_message.spriteName = "text_changelanguage_th";
			_okMessage.spriteName = "text_ok_th";
			break;
		case LPLanguage.Korean:
			_message.spriteName = "text_changelanguage_kr";
			_okMessage.spriteName = "text_ok_kr";
			break;
		}
		// Resizes each widget to the native size of its newly set sprite.
		_message.MakePixelPerfect();
		_okMessage.MakePixelPerfect();

		_okay = okay;
		_deny = deny;
	}

	public void OnOkay()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		if (_okay != null)
		{
			// The callback runs before the base close call, and OnClose follows the same order
			// with the deny callback.
			_okay();
		}
		OnClosePopupButtonClicked();
	}

	public void OnClose()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
		if (_deny != null)
		{
			_deny();
		}
		OnClosePopupButtonClicked();
	}
}
