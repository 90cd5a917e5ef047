/*
 * Collects a 12-character coupon code from the on-screen keyboard and sends it to the server.
 * popupKeyBoard starts a coroutine that opens the keyboard and raises the popup. While the
 * keyboard is visible, every 0.1 s it cuts the input to 12 characters, drops anything that is not
 * an ASCII letter or digit, and mirrors the result into _couponNumber padded with "_ ".
 * CouponOkButtonClicked sends only an exactly 12-character code and keeps OK disabled until
 * CancelWait runs.
 */
using System.Collections;
using UnityEngine;

public class CouponInputPopup : LPCommonPopup
{
	public UILabel _couponNumber;
	public UIButton _okButton;
	public string _keyboardText = string.Empty;
	TouchScreenKeyboard keyboard;

	public override void OnDestroy()
	{
		base.OnDestroy();

		_couponNumber = null;
		_okButton = null;
	}

	IEnumerator _KeyPadUp()
	{

		// Waits one frame before opening the keyboard.
		yield return null;

		keyboard = TouchScreenKeyboard.Open(_keyboardText);
		yield return new WaitForSeconds(0.1f);
		
		// 팝업을 키보드 사이즈만큼 올린다.
		_popupTrans.localPosition = new Vector3(0.0f, 200.0f, 0.0f);

		while (TouchScreenKeyboard.visible == true)
		{
			yield return new WaitForSeconds(0.1f);

			if (keyboard.text != _keyboardText)
			{
				// 글자수 열두 자 제한
				if (keyboard.text.Length > 12)
				{
					keyboard.text = keyboard.text.Remove(12);
				}

				// 입력한 글자
				_keyboardText = keyboard.text;
				Logger.Log("_keyboardText = " + _keyboardText);

				// 인풋한 문자 중 영문과 숫자를 제외시킨다.
				for (int i = _keyboardText.Length - 1; i >= 0; --i)
				{
					Logger.Log("_keyboardText["+i+"] = " + _keyboardText[i]);
					// Accepts ASCII digits, uppercase and lowercase letters. Walking from the end
					// means Remove never shifts a character not yet checked; for example, "a1-B"
					// becomes "a1B".
					if((_keyboardText[i] >= 48 && _keyboardText[i] <= 57)
						|| (_keyboardText[i] >= 65 && _keyboardText[i] <= 90)
						|| (_keyboardText[i] >= 97 && _keyboardText[i] <= 122))
					{
						Logger.Log("pass");
					}
					else
					{
						Logger.Log("not pass");
						_keyboardText = _keyboardText.Remove(i, 1);
						// Writing back keeps keyboard.text equal to _keyboardText, so the next
						// poll only reacts to new typing.
						keyboard.text = _keyboardText;
						Logger.Log("_keyboardText = " + _keyboardText);
					}
				}

				// UI 인풋에 카피
				_couponNumber.text = string.Empty;
				// Always produces twelve positions, for example "AB12" followed by eight "_ "
				// placeholders.
				for (int i = 0; i < 12; ++i)
				{
					if (_keyboardText.Length > i)
						_couponNumber.text += _keyboardText[i];
					else
						_couponNumber.text += "_ ";
				}

			}
		}

		// 팝업을 원래 위치로 돌린다
		_popupTrans.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
	}

	public void popupKeyBoard()
	{
		StartCoroutine(_KeyPadUp());
	}

	public void CouponOkButtonClicked()
	{
		Logger.Log("CouponOkButtonClicked");

		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

		// 입력한 글자가 아직 포맷검사를 하지 않았지만 12자리가 아닐 경우 쿠폰 사용 잘못된 것으로 처리
		if (_keyboardText.Length != 12)
		{
			Logger.Log("wrong coupon");
			LPCommonDialog.ShowOkay(Localization.Get("lb_coupon_notfill"));
			return;
		}

		// 네트워크 웨이팅 타임을 5초로 설정
		_okButton.isEnabled = false;
		// CancelWait re-enables OK after five seconds if nothing calls it sooner.
		Invoke("CancelWait", 5.0f);

		REQ_UseCoupon msg = new REQ_UseCoupon();
		msg.nUserNo = LPCommon.instance.user._number;
		msg.strCouponNumber = _keyboardText;

		NetworkController.instance.HttpAsyncCall(msg, false, false, false, false);
	}
	
	/// <summary>
	/// Can be called before the timer fires; it then cancels the pending timed call so it does not
	/// run again.
	/// </summary>
	public void CancelWait()
	{
		_okButton.isEnabled = true;
		if(IsInvoking("CancelWait"))
		{
			CancelInvoke("CancelWait");
		}
	}
}
