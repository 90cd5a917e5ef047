/*
 * Shows one reusable message dialog in one of three button layouts: okay, yes/no, or a single
 * button with caller-supplied text. Each static Show method switches the layout objects on the
 * shared instance, then calls ShowDialog, which stores the two callbacks, activates the object and
 * fills one of two message labels. OnOkay and OnDeny hide the dialog and run the matching stored
 * callback. The instance is only assigned in Awake, so Show calls need the dialog object to have
 * awoken first.
 */
using UnityEngine;
using System;

public class LPCommonDialog : LPCommonPopup
{
	/// <summary>
	/// Static Show methods use this without a null check.
	/// </summary>
	private static LPCommonDialog _instance;
	public static LPCommonDialog instance { get { return _instance; } }

	#region widgets

	public UILabel					_message;
	public UISysFontLabel			_sysMessage;
	public GameObject				_okStyle;
	public GameObject				_yesnoStyle;
	public GameObject				_customButtonStyle;
	public GameObject				_closeBtn;
	public UILabel					_yesLabel;
	public UILabel					_noLabel;
	public UILabel					_customButtonLabel;
	public UISprite					_customButtonImage;
	public BoxCollider				_customButtonCollider;

	#endregion

	#region actions

	/// <summary>
	/// Only the callbacks from the latest Show call are kept, because each call overwrites both.
	/// </summary>
	private Action			_okay, _deny;

	#endregion

	public override void Awake()
	{
		_instance = this;
		DontDestroyOnLoad(this);

		base.Awake();
	}

	private void Start()
	{
		gameObject.SetActive(false);
	}

	public static void ShowOkay(string msg, Action okay = null, Action deny = null, bool isSysFont = false)
	{
		instance._okStyle.SetActive(true);
		instance._yesnoStyle.SetActive(false);
		instance._customButtonStyle.SetActive(false);
		instance._closeBtn.SetActive(true);
		instance.ShowDialog(msg, okay, deny, isSysFont);
	}

	public static void ShowYesNo(string msg, Action yes, Action no = null, string yesKey = "msg_btn_yes", string noKey = "msg_btn_no")
	{
		instance._okStyle.SetActive(false);
		instance._yesnoStyle.SetActive(true);
		instance._customButtonStyle.SetActive(false);
		instance._closeBtn.SetActive(false);
		SetYesNoLebal(yesKey, noKey);
		instance.ShowDialog(msg, yes, no);
	}

	public static void ShowCustomOKay(string msg, string ok, Action yes, Action no)
	{
		instance._okStyle.SetActive(false);
		instance._yesnoStyle.SetActive(false);
		instance._customButtonStyle.SetActive(true);
		instance._closeBtn.SetActive(false);

		instance._customButtonLabel.text = ok;
		instance._customButtonLabel.AssumeNaturalSize();
		// The button width follows the label: a 120-wide label gives a 200-wide sprite and a 200
		// by 76 collider.
		var size = new Vector2(instance._customButtonLabel.width + 80, 76);
		instance._customButtonImage.width = (int)size.x;
		instance._customButtonCollider.size = size;

		instance.ShowDialog(msg, yes, no);
	}

	public static string EmptyMessageString()
	{
		return string.Empty;
	}

	/// <summary>
	/// ShowYesNo passes its keys here on every call, so the labels go back to the default keys
	/// unless the caller overrides them.
	/// </summary>
	public static void SetYesNoLebal(string yesKey = "msg_btn_yes", string noKey = "msg_btn_no")
	{
		instance._yesLabel.text = Localization.Get(yesKey);
		instance._noLabel.text = Localization.Get(noKey);
	}
	
	public static void ShowErrorPopup(string msg, Action okay, Action deny = null)
	{
		instance._okStyle.SetActive(true);
		instance._yesnoStyle.SetActive(false);
		instance._customButtonStyle.SetActive(false);
		instance._closeBtn.SetActive(true);
		instance.ShowDialog(msg, okay, deny);
	}

	public static void ShowForcedOkay(string msg, Action okay, Action deny = null)
	{
		instance._okStyle.SetActive(true);
		instance._yesnoStyle.SetActive(false);
		instance._customButtonStyle.SetActive(false);
		instance._closeBtn.SetActive(false);	// 강제 종료의 경우 버튼이 하나만 보인다.
		instance.ShowDialog(msg, okay, deny);
	}

	private void ShowDialog(string msg, Action okay, Action deny, bool isSysFont = false)
	{
		if (LobbyUIControl.instance)
		{
			LobbyUIControl.instance.SetEnableInput(true);
		}

		gameObject.SetActive(true);
		gameObject.transform.localPosition = Vector3.zero;
		_okay = okay;
		_deny = deny;

		// Only one label holds text at a time, and the other is cleared so an earlier message does
		// not stay visible.
		if (isSysFont)
		{
			_sysMessage.text = msg;
			_message.text = string.Empty;

			// TextUpdate runs first so that textWidth and textHeight measure the new text. For a
			// 200 by 40 text, x = 5 - 100 = -95 and y = 45 + 20 = 65.
			_sysMessage.TextUpdate();
			var pos = _sysMessage.transform.localPosition;
			pos.x = 5.0f - (_sysMessage.textWidth / 2.0f);
			pos.y = 45.0f + (_sysMessage.textHeight / 2.0f);
			_sysMessage.transform.localPosition = pos;
		}
		else
		{
			_sysMessage.text = string.Empty;
			_message.text = msg;
		}
	}

	public void OnDeny()
	{
		// The okay layout without a close button, as set by ShowForcedOkay, ignores deny, so it
		// closes only through OnOkay.
		if (instance._okStyle.activeSelf && !instance._closeBtn.activeSelf)
		{
			return;
		}
		
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
		gameObject.SetActive(false);
		if (_deny != null)
			_deny();
	}

	public void OnOkay()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
		// The dialog is hidden before the callback runs. A callback that opens another dialog
		// therefore leaves that dialog active.
		gameObject.SetActive(false);
		if (_okay != null)
			_okay();
	}
}
