/*
 * Builds the heart shop popup from the server's heart goods list. SetInfo stores the event ids and
 * subscription days, derives canRefill, then picks one layout: unlimited hearts, the single normal
 * product with the heart status panel, or a list of time-based products built from prefabs.
 * ShowButton then reveals the request, invite and mail buttons and lays out their icons one frame
 * later, only once. Click handlers confirm with the player and send buy, refill, friend-list or
 * promotion requests. InitPopup clears old list rows through DestroyItem and resets the optional
 * sections.
 */
using System;
using System.Collections;
using UnityEngine;

public class HeartShopPopup : LPCommonPopup
{
	public GameObject _heartEnough;

	public GameObject _heartNotEnough;

	public GameObject _heartRefill;

	public UILabel _remainDays;

	public UILabel _remainingTime;

	public UIButton _buyHeartBtn;

	public GameObject _buyHeart;

	public GameObject _unlimitedHeart;

	public UISprite _requestIcon;

	public UILabel _requestLabel;

	public UIButton _requestBtn;

	public UISprite _inviteIcon;

	public UILabel _inviteLabel;

	public UIButton _inviteBtn;

	public UIButton _mailBtn;

	public GameObject _mailbg;

	public UILabel _mailCount;

	public GameObject _normalHeartSale;

	public GameObject _normalHeartNoSale;

	public GameObject _normalHeartRefill;

	public UILabel _normalHeartCount;

	public UILabel _saleHeartPrice;

	public UILabel _saleHeartDiscountPrice;

	public UILabel _nosaleHeartPrice;

	public GameObject _heartshopDesc;

	public GameObject _heartNormalObj;

	public GameObject _heartUnLimitedObj;

	public GameObject _eventDeco;

	public UIScrollView _scroll;

	public GameObject _eventTag;

	private int _goodsId;

	private bool isEnabledTimebaseHeartEvent;

	private string timebaseHeartEventId;

	private string heartSaleEventId;

	private int heartSubscriptionRemainDays;

	/// <summary>
	/// True when subscription days remain and today's exchange is unused; it replaces both the
	/// heart status panel and the normal product view with the refill panel.
	/// </summary>
	private bool canRefill;

	/// <summary>
	/// Set once SetButtons has run, so later ShowButton calls skip the one-frame layout pass.
	/// </summary>
	private bool isButtonSet;

	public override void OnDestroy()
	{
		base.OnDestroy();
		_heartEnough = null;
		_heartNotEnough = null;
		_heartRefill = null;
		_remainingTime = null;
		_buyHeartBtn = null;
		_buyHeart = null;
		_unlimitedHeart = null;
		_requestIcon = null;
		_requestLabel = null;
		_eventTag = null;
		_normalHeartSale = null;
		_normalHeartNoSale = null;
		_normalHeartRefill = null;
		_normalHeartCount = null;
		_saleHeartPrice = null;
		_saleHeartDiscountPrice = null;
		_nosaleHeartPrice = null;
		_heartshopDesc = null;
		_scroll = null;
		_requestBtn = null;
		_inviteIcon = null;
		_inviteLabel = null;
		_inviteBtn = null;
		_mailBtn = null;
		_mailbg = null;
		_mailCount = null;
		_heartNormalObj = null;
		_heartUnLimitedObj = null;
		_eventDeco = null;
	}

	public void InitPopup()
	{
		DestroyItem();
		base.gameObject.SetActive(true);
		_heartshopDesc.SetActive(false);
		_buyHeart.SetActive(false);
		_unlimitedHeart.SetActive(false);
		_eventDeco.SetActive(false);
		_requestBtn.gameObject.SetActive(false);
		_inviteBtn.gameObject.SetActive(false);
		_mailBtn.gameObject.SetActive(false);
		// Leaves the popup inactive with every optional section hidden; the next SetInfo turns on
		// only the ones it needs.
		base.gameObject.SetActive(false);
	}

	public void SetHeartPurchaseEnable(bool enable)
	{
		// While a timebase event is active these three panels are left as they are.
		if (isEnabledTimebaseHeartEvent)
		{
			return;
		}
		if (canRefill)
		{
			_heartEnough.SetActive(false);
			_heartNotEnough.SetActive(false);
			_heartRefill.SetActive(true);
		}
		else if (enable)
		{
			_heartEnough.SetActive(false);
			_heartNotEnough.SetActive(true);
			_heartRefill.SetActive(false);
			// The countdown is shown only while a refill timer is running; e.g. 95 seconds shows
			// 01:35.
			if (LPCommon.instance.remainingForHeart > 0)
			{
				TimeSpan timeSpan = TimeSpan.FromSeconds(LPCommon.instance.remainingForHeart);
				string text = string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
				_remainingTime.text = text;
				StopCoroutine(UpdateHeartTime());
				StartCoroutine(UpdateHeartTime());
			}
		}
		else
		{
			_heartEnough.SetActive(true);
			_heartNotEnough.SetActive(false);
			_heartRefill.SetActive(false);
		}
	}

	public void SetNormalGoods(RES_V190_HeartGoodsList info)
	{
		_buyHeart.SetActive(true);
		if (canRefill)
		{
			_normalHeartNoSale.SetActive(false);
			_normalHeartSale.SetActive(false);
			_normalHeartRefill.SetActive(true);
			return;
		}
		HeartGoodsData heartGoodsData = null;
		// Uses the first type 1 entry in the dictionary's enumeration order as the normal product
		// id.
		foreach (int key in LPGameData.instance._dictHeartData.Keys)
		{
			heartGoodsData = LPGameData.instance._dictHeartData[key];
			if (heartGoodsData.heartType == 1)
			{
				_goodsId = key;
				break;
			}
		}
		if (heartGoodsData == null)
		{
			Logger.Log("SetNormalGoods : Can't find heartdata.");
			return;
		}
		HeartGoods_V130 goods = null;
		// The server list must also contain that id, since its sale price is needed when a sale
		// event is on.
		foreach (HeartGoods_V130 heartGoods in info.heartGoodsList)
		{
			if (heartGoods.id == _goodsId)
			{
				goods = heartGoods;
				break;
			}
		}
		if (goods == null)
		{
			Logger.Log("SetNormalGoods : Can't find goods.");
			return;
		}
		// With a sale event the catalog price is shown next to the server's sale price; without
		// one only the catalog price appears.
		if (!string.IsNullOrEmpty(info.heartSaleEventId))
		{
			_normalHeartNoSale.SetActive(false);
			_normalHeartSale.SetActive(true);
			_normalHeartRefill.SetActive(false);
			_saleHeartPrice.text = heartGoodsData.price.ToString();
			_saleHeartDiscountPrice.text = goods.salePrice.ToString();
		}
		else
		{
			_normalHeartNoSale.SetActive(true);
			_normalHeartSale.SetActive(false);
			_normalHeartRefill.SetActive(false);
			_nosaleHeartPrice.text = heartGoodsData.price.ToString();
		}
		// _goodsId is the id that OnBuyHeartButtonClicked later sends.
		_goodsId = goods.id;
	}

	public void SetTimeBaseGoods(RES_V190_HeartGoodsList info)
	{
		float scrollY = 60f;
		float clipHeight = 510f;
		float startY = 0f;
		_buyHeart.SetActive(false);
		// 2 items put the scroll at y -65 with a 250 clip and first row at 50; 3 items use -10,
		// 365 and 110; 4 or more use 40, 510 and 195; any other count keeps 60, 510 and 0.
		if (info.heartGoodsList.Count == 2)
		{
			scrollY = -65f;
			clipHeight = 250f;
			startY = 50f;
			_eventDeco.SetActive(true);
			_heartshopDesc.SetActive(true);
		}
		else if (info.heartGoodsList.Count == 3)
		{
			scrollY = -10f;
			clipHeight = 365f;
			startY = 110f;
			_eventDeco.SetActive(true);
		}
		else if (info.heartGoodsList.Count >= 4)
		{
			scrollY = 40f;
			clipHeight = 510f;
			startY = 195f;
		}
		// The scroll panel sits one depth above this popup's panel so the rows draw on top of it.
		_scroll.panel.depth = _panel.depth + 1;
		_scroll.transform.localPosition = new Vector3(3f, scrollY, 0f);
		Vector4 baseClipRegion = _scroll.panel.baseClipRegion;
		baseClipRegion.w = clipHeight;
		_scroll.panel.baseClipRegion = baseClipRegion;
		// The clip offset is reset so a rebuilt list starts at the top.
		_scroll.panel.clipOffset = new Vector2(0f, 0f);
		// Dragging is enabled only above four rows; four rows 120 apart fit in the 510 clip, so 5
		// rows scroll and 4 don't.
		_scroll.enabled = info.heartGoodsList.Count > 4;
		int index = 0;
		foreach (HeartGoods_V130 heartGoods in info.heartGoodsList)
		{
			GameObject gameObject = null;
			if (LPGameData.instance._dictHeartData.ContainsKey(heartGoods.id))
			{
				Logger.Log("_dictHeartData.ContainsKey id = " + heartGoods.id);
				HeartGoodsData heartGoodsData = LPGameData.instance._dictHeartData[heartGoods.id];
				if (heartGoodsData.heartType == 1)
				{
					gameObject = NGUITools.AddChild(_scroll.gameObject, _heartNormalObj);
					gameObject.transform.localScale = Vector3.one;
					// Rows go 120 units downward from startY; with startY 110 the row at index 2
					// sits at -130.
					gameObject.transform.localPosition = new Vector3(0f, startY + (float)index * -120f, 0f);
					gameObject.name = "heartListItem";
				}
				else
				{
					gameObject = NGUITools.AddChild(_scroll.gameObject, _heartUnLimitedObj);
					gameObject.transform.localScale = Vector3.one;
					gameObject.transform.localPosition = new Vector3(0f, startY + (float)index * -120f, 0f);
					gameObject.name = "heartListItem";
				}
				HeartShopListItem component = gameObject.GetComponent<HeartShopListItem>();
				component.SetInfo(heartGoods, heartGoodsData, info.timebaseHeartEventId, info.heartSaleEventId);
			}
			else
			{
				Logger.Log("_dictHeartData.Key not exist!!! = " + heartGoods.id);
			}
			// The index also advances for ids missing from the dictionary, leaving an empty slot
			// where that row would have been.
			index++;
		}
	}

	public void SetUnlimitHeart()
	{
		_buyHeart.SetActive(false);
		_unlimitedHeart.SetActive(true);
	}

	public void ShowButton()
	{
		_requestBtn.gameObject.SetActive(true);
		_inviteBtn.gameObject.SetActive(true);
		_mailBtn.gameObject.SetActive(true);
		SetMailCount(LPCommon.instance.mailCount);
		if (!isButtonSet)
		{
			// Started one frame after the buttons are activated, before label sizes are measured.
			StartCoroutine("_setButtons");
		}
	}

	private IEnumerator _setButtons()
	{
		yield return null;
		SetButtons();
	}

	public void SetButtons()
	{
		_requestLabel.AssumeNaturalSize();
		Vector3 localPosition = _requestIcon.transform.localPosition;
		// Centres each icon and label pair: the icon moves left by half the label's natural width,
		// e.g. a 120 wide label puts it at x -60, and the label moves right by a quarter of the
		// icon's width.
		localPosition.x = (float)(-_requestLabel.width) / 2f;
		_requestIcon.transform.localPosition = localPosition;
		localPosition = _requestLabel.transform.localPosition;
		localPosition.x = (float)_requestIcon.width / 4f;
		_requestLabel.transform.localPosition = localPosition;
		_inviteLabel.AssumeNaturalSize();
		localPosition = _inviteIcon.transform.localPosition;
		localPosition.x = (float)(-_inviteLabel.width) / 2f;
		_inviteIcon.transform.localPosition = localPosition;
		localPosition = _requestLabel.transform.localPosition;
		localPosition.x = (float)_inviteIcon.width / 4f;
		_inviteLabel.transform.localPosition = localPosition;
		isButtonSet = true;
	}

	public void SetInfo(RES_V190_HeartGoodsList info)
	{
		Logger.Log("RES_V190_HeartGoodsList isEnabledTimebaseHeartEvent = " + info.timebaseHeartEventId + " isEnabledHeartSaleEvent = " + info.heartSaleEventId + " heartGoodsList.count = " + info.heartGoodsList.Count + ", heartSubscriptionRemainDays = " + info.heartSubscriptionRemainDays + ", isExchangedToday = " + info.isExchangedToday + ", isInfiniteHeartTime = " + info.isInfiniteHeartTime);
		timebaseHeartEventId = info.timebaseHeartEventId;
		heartSaleEventId = info.heartSaleEventId;
		heartSubscriptionRemainDays = info.heartSubscriptionRemainDays;
		// E.g. 10 remaining days with no exchange today gives true; 0 days, or an exchange already
		// made, gives false.
		canRefill = heartSubscriptionRemainDays > 0 && !info.isExchangedToday;
		isEnabledTimebaseHeartEvent = !string.IsNullOrEmpty(info.timebaseHeartEventId);
		_eventTag.SetActive(isEnabledTimebaseHeartEvent);
		_remainDays.text = string.Format(Localization.Get("lb_brown_remaindays"), heartSubscriptionRemainDays);
		bool isInfiniteHeartTime = info.isInfiniteHeartTime;
		// Unlimited hearts take priority; refill or no timebase event shows the normal product;
		// only a timebase event without refill shows the product list.
		if (isInfiniteHeartTime)
		{
			SetUnlimitHeart();
		}
		else if (canRefill || !isEnabledTimebaseHeartEvent)
		{
			// The not-enough panel and its timer appear when the player has no hearts left.
			SetHeartPurchaseEnable(LPCommon.instance.heartCount <= 0);
			SetNormalGoods(info);
		}
		else
		{
			SetTimeBaseGoods(info);
		}
		ShowButton();
	}

	private IEnumerator UpdateHeartTime()
	{
		yield return null;
		// Refreshes every half second and stops once the timer reaches zero or the heart count
		// rises above zero.
		while (LPCommon.instance.remainingForHeart > 0 && LPCommon.instance.heartCount <= 0)
		{
			yield return new WaitForSeconds(0.5f);
			TimeSpan t = TimeSpan.FromSeconds(LPCommon.instance.remainingForHeart);
			string s = string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);
			_remainingTime.text = s;
		}
	}

	public void OnBuyHeartButtonClicked()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		Logger.Log("LPCommon.instance.ruby = " + LPCommon.instance.ruby);
		string confirmMessage = Localization.Get("lobby_buy_heart");
		LPCommonDialog.ShowOkay(confirmMessage, delegate
		{
			REQ_V130_BuyHeartGoods request = new REQ_V130_BuyHeartGoods();
			request.userNo = LPCommon.instance.user._number;
			request.nHeartGoodsId = _goodsId;
			request.heartSaleEventId = heartSaleEventId;
			request.timebaseHeartEventId = timebaseHeartEventId;
			NetworkController.instance.HttpAsyncCall(request);
		});
	}

	public void OnRequestHeartClicked()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		// Without a login, this button and the invite button lead the player to log in instead of
		// sending a request.
		if (LPCommon.instance.lineLogin)
		{
			REQ_GetSentPresentFriends request = new REQ_GetSentPresentFriends();
			request.nUserNo = LPCommon.instance.user._number;
			request.nMailType = 2;
			NetworkController.instance.HttpAsyncCall(request);
		}
		else
		{
			LineSDKController.instance.LeadLineLogin();
		}
	}

	public void OnInviteButtonClicked()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		if (LPCommon.instance.lineLogin)
		{
			REQ_GetInvitedFriends request = new REQ_GetInvitedFriends();
			request.nUserNo = LPCommon.instance.user._number;
			NetworkController.instance.HttpAsyncCall(request);
		}
		else
		{
			LineSDKController.instance.LeadLineLogin();
		}
	}

	public void OnMailButtonClicked()
	{
		if ((bool)LobbyUIControl.instance)
		{
			LobbyUIControl.instance.OnMessageButtonClicked();
		}
	}

	public void OnRefillButtonClicked()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		// A refill is offered only when the player has no hearts; otherwise an error dialog is
		// shown.
		if (LPCommon.instance.heartCount <= 0)
		{
			string confirmMessage = string.Format(Localization.Get("lb_brown_ask_refill"), heartSubscriptionRemainDays);
			LPCommonDialog.ShowOkay(confirmMessage, delegate
			{
				// Lobby input is disabled only after the player confirms, just before the refill
				// request is sent.
				LobbyUIControl.instance.SetEnableInput(false);
				REQ_V180_HeartExchangeUsingSubscription request = new REQ_V180_HeartExchangeUsingSubscription();
				NetworkController.instance.HttpAsyncCall(request);
			});
		}
		else
		{
			LPCommonDialog.ShowOkay(Localization.Get("lb_error_max_heart"));
		}
	}

	private void OnPlayButtonSound()
	{
		Logger.Log("OnPlayButtonSound");
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
	}

	public void DestroyItem()
	{
		foreach (Transform item in _scroll.gameObject.transform)
		{
			UnityEngine.Object.Destroy(item.gameObject);
		}
		Resources.UnloadUnusedAssets();
	}

	public void OnCloseButtonClicked()
	{
		OnClosePopupButtonClicked();
		// The close count is kept in PlayerPrefs across sessions; every 30th close sends a
		// promotion request and resets it, e.g. a stored 29 becomes 30 and triggers it.
		int closeCount = PlayerPrefs.GetInt("heartShopClose", 0);
		closeCount++;
		if (closeCount % 30 == 0)
		{
			REQ_RubyPromotionPopup request = new REQ_RubyPromotionPopup();
			request.userNo = LPCommon.instance.user._number;
			request.promotionPopupType = 2u;
			request.messageSequence = 0L;
			NetworkController.instance.HttpAsyncCall(request);
			closeCount = 0;
		}
		PlayerPrefs.SetInt("heartShopClose", closeCount);
	}

	public void SetMailCount(int count)
	{
		// A count of zero or less hides the badge instead of showing a number.
		if (count <= 0)
		{
			_mailbg.SetActive(false);
			return;
		}
		_mailbg.SetActive(true);
		_mailCount.text = count.ToString();
	}
}
