/*
 * Drives a popup where the player spends friend coins to open an oven and get a gacha result.
 * SetInfo takes the server's open-enable response, fills the price labels and chooses the
 * effective price from the discount key. OnFriendPointGachaClicked checks the coin balance against
 * that price, starts the cookie animation, locks the buttons and sends an open request carrying
 * both event keys. ShowFriendPointGacha is a separate later step: it plays the open animation and
 * moves the shared gacha result popup under the lobby anchor. Buttons stay locked until
 * UnlockButton is called or five seconds pass.
 */
using System.Collections;
using UnityEngine;

public class FriendPointPopup : LPCommonPopup
{
	public UILabel _priceLabel;

	public UILabel _discPriceLabel;

	public UILabel _prevPriceLabel;

	private int _price;

	private int _discPrice;

	[SerializeField]
	private GameObject _priceAnchor;

	[SerializeField]
	private GameObject _discPriceAnchor;

	private long _discountEventKey;

	[SerializeField]
	private GameObject _event;

	private long _chanceEventKey;

	/// <summary>
	/// Price that the click handler compares with the coin balance; SetInfo replaces it with either
	/// the normal or the discounted price.
	/// </summary>
	private int _openPrice = 300;

	public UISprite _cookieSprite;

	public UISpriteAnimation _cookieSpriteAnimation;

	public UIButton _openButton;

	public UIButton _closeButton;

	public UIButton _infoButton;

	public int price
	{
		get
		{
			return _price;
		}
		set
		{
			_price = value;
			_priceLabel.text = "X" + _price;
			// The previous-price label gets the same undiscounted value, so the discounted view
			// can show the old price beside the new one.
			_prevPriceLabel.text = "X" + _price;
		}
	}

	public int discPrice
	{
		get
		{
			return _discPrice;
		}
		set
		{
			_discPrice = value;
			_discPriceLabel.text = "X" + _discPrice;
		}
	}

	public long discountEventKey
	{
		get
		{
			return _discountEventKey;
		}
		set
		{
			_discountEventKey = value;
			// A key of zero shows the normal price anchor and a positive key shows the discounted
			// one; a negative key leaves both hidden.
			_priceAnchor.SetActive(_discountEventKey == 0);
			_discPriceAnchor.SetActive(_discountEventKey > 0);
		}
	}

	public long chanceEventKey
	{
		get
		{
			return _chanceEventKey;
		}
		set
		{
			_chanceEventKey = value;
			_event.SetActive(false);
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		_priceLabel = null;
		_discPriceLabel = null;
		_prevPriceLabel = null;
		_priceAnchor = null;
		_discPriceAnchor = null;
		_cookieSpriteAnimation = null;
		_cookieSprite = null;
		_openButton = null;
		_closeButton = null;
		_infoButton = null;
	}

	private void Start()
	{
		_cookieSpriteAnimation.StopAnimation();
		_cookieSprite.spriteName = "oven_fortune01";
		_cookieSprite.MakePixelPerfect();
	}

	public void SetInfo(RES_V120_TreasureBoxOpenEnableInfo msg)
	{
		Speaker.instance.PlayLoop(SoundTags.IG_FX_OVEN);
		Logger.Log("OpenPrice = " + msg.nOpenPrice + ", DiscountedPrice = " + msg.nDiscountedOpenPrice);
		price = msg.nOpenPrice;
		discPrice = msg.nDiscountedOpenPrice;
		discountEventKey = msg.discountEventKey;
		chanceEventKey = msg.chanceEventKey;
		_cookieSpriteAnimation.StopAnimation();
		// Runs after the properties have stored their values; e.g. key 0, price 300, discPrice 200
		// gives 300, while key 5 with the same prices gives 200.
		_openPrice = ((discountEventKey <= 0) ? price : discPrice);
	}

	public void OnFriendPointGachaClicked()
	{
		Logger.Log("OnFriendPointGachaClicked");
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		// A balance equal to the effective price is allowed; only a lower balance stops here with
		// a shortage dialog and no request.
		if (LPCommon.instance.friendCoin < _openPrice)
		{
			string okayMessage = Localization.Get("lobby_shortage_of_coin");
			LPCommonDialog.ShowOkay(okayMessage);
			return;
		}
		_cookieSpriteAnimation.enabled = true;
		_cookieSpriteAnimation.Start();
		// Disabling the buttons before sending stops further clicks from sending another open
		// request while they stay locked.
		LockButton();
		REQ_V120_TreasureBoxOpen request = new REQ_V120_TreasureBoxOpen();
		request.nUserNo = LPCommon.instance.user._number;
		request.chanceEventKey = chanceEventKey;
		request.discountEventKey = discountEventKey;
		NetworkController.instance.HttpAsyncCall(request);
	}

	private void LockButton()
	{
		_openButton.isEnabled = false;
		_closeButton.isEnabled = false;
		_infoButton.isEnabled = false;
		// Any earlier pending unlock is cancelled so the five-second timer restarts from this
		// call.
		if (IsInvoking("UnlockButton"))
		{
			CancelInvoke("UnlockButton");
		}
		Invoke("UnlockButton", 5f);
	}

	public void UnlockButton()
	{
		_openButton.isEnabled = true;
		_closeButton.isEnabled = true;
		_infoButton.isEnabled = true;
		// Cancelling here stops a pending timed unlock from firing again after UnlockButton has
		// been called directly.
		if (IsInvoking("UnlockButton"))
		{
			CancelInvoke("UnlockButton");
		}
	}

	public void ShowFriendPointGacha()
	{
		StartCoroutine(_showFriendGacha());
	}

	private IEnumerator _showFriendGacha()
	{
		// Waits one frame, then half a second before the oven opens and another half second before
		// the result popup is shown.
		yield return null;
		yield return new WaitForSeconds(0.5f);
		CookieOpen();
		yield return new WaitForSeconds(0.5f);
		// The shared result object is reparented under the lobby anchor before it is told to
		// display.
		LobbyUIControl.instance._popupMgr.gachaResult.transform.parent = LobbyUIControl.instance._anchor;
		LobbyUIControl.instance._popupMgr.gachaResult.setTest();
	}

	public void CookieOpen()
	{
		_cookieSpriteAnimation.Reset();
		Speaker.instance.Play(SoundTags.IG_FX_OVENOPEN);
	}

	public void CookieReset()
	{
		_cookieSpriteAnimation.StopAnimation();
		_cookieSprite.spriteName = "oven_fortune01";
		_cookieSprite.MakePixelPerfect();
	}

	public void OvenInfoButtonClicked()
	{
		Logger.Log("OvenInfoButtonClicked");
		LineSDKController.instance.ShowBoardWithTermId("LGLP2_oven", Localization.Get("lb_name_gameoven"));
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
	}

	public override void OnClosePopupButtonClicked()
	{
		// Sets the static curtain flag before the base close runs and stops the oven loop that
		// SetInfo started.
		PopupManager.curtainDepthChange = true;
		Speaker.instance.StopLoop(SoundTags.IG_FX_OVEN);
		base.OnClosePopupButtonClicked();
	}
}
