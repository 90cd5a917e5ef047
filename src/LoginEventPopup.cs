/*
 * Shows a lobby popup with a message and one of two title objects chosen by the event type, and
 * runs a stored continuation when it closes. InitPopup must run first, because it stores the
 * continuation with SetDelegate. OnOkay closes the popup itself only while LPCommon's attendEvent
 * is set. In that case it uses the inherited close flag as a guard, optionally shrinks the popup,
 * deactivates and unregisters it, and then calls DoDelegate. Otherwise it leaves closing to the
 * base handler.
 */
using UnityEngine;

public class LoginEventPopup : LPCommonPopup
{
	public UILabel _message;
	public GameObject _loginEvtTitle;
	public GameObject _attentEvtTitle;

	public override void OnDestroy()
	{
		base.OnDestroy();
		_message		= null;
		_loginEvtTitle	= null;
		_attentEvtTitle	= null;
	}

	public void InitPopup(string msg, System.Action next, LOGIN_EVT type)
	{
		if (LobbyUIControl.instance)
			LobbyUIControl.instance.SetEnableInput(true);
		gameObject.SetActive(true);
		gameObject.transform.localPosition = Vector3.zero;

		// Only the title matching the type is shown, and any other LOGIN_EVT value hides both
		// titles.
		_loginEvtTitle.SetActive(type == LOGIN_EVT.EVT_LOGIN);
		_attentEvtTitle.SetActive(type == LOGIN_EVT.EVT_ATTEND);

		SetDelegate(next);
		_message.text = msg;
	}

	public void OnOkay()
	{
		if (LPCommon.instance.attendEvent != null)
		{
			// The close flag set below makes a second click return here instead of starting
			// another close.
			if (gameObject.activeSelf == false || close) return;
			Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
			LobbyUIControl.instance._popupMgr._closePopup = null;
			close = true;
	
			if (_scaleEff)
			{
				// The close has two steps: 0.1 s linear to 0.98 scale, then 0.35 s cubic ease-in
				// to zero. Only after that does the popup deactivate and run the delegate.
				AnimateScale.Do(_popup, EZAnimation.ANIM_MODE.To, Vector3.one, new Vector3(0.98f, 0.98f, 0.98f), EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), 0.1f, 0f, null, (onFinished) => {
					AnimateScale.Do(_popup, EZAnimation.ANIM_MODE.To, _popup.transform.localScale, Vector3.zero, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.CubicEaseIn), 0.35f, 0f, null, (onFinished2) => {
						gameObject.SetActive(false);
						PopupManager.curtainDepthChange = false;
						LobbyUIControl.instance._popupMgr.RemoveEnablePopup(this);
						DoDelegate();
					});
				});
			}
			else
			{
				gameObject.SetActive(false);
				PopupManager.curtainDepthChange = false;
				LobbyUIControl.instance._popupMgr.RemoveEnablePopup(this);
				DoDelegate();
			}
		}
		else
		{
			OnClosePopupButtonClicked();
		}
	}
}
