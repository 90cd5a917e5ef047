/*
 * Builds the ruby shop list from a goods-list message, matched against locally stored product
 * data. UpdateInfo clears old rows, keeps one one-time offer apart from the regular goods,
 * attaches purchase rewards, sorts the rest and adds one RubyListItem per product. It then sets
 * the event tag, the one-time item and the law guide labels. Buying the one-time product only
 * hides its item; any other purchase requests the goods list again. SetInfo sets up the scroll
 * view before calling UpdateInfo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RubyShopPopup : LPCommonPopup
{
	public GameObject _rubyListItem;
	public UIScrollView _scroll;
	public UIGrid _grid;

	public UILabel  _specificGoodsLawGuide;
	public UILabel  _fundingLawGuide;

	public GameObject _eventTag;
	public GameObject _oneTimeItem;
	/// <summary>
	/// One-time offer shown outside the list. It is reset to null on each UpdateInfo and ends up as
	/// the last one-time goods found in the message.
	/// </summary>
	public LPGameData.RubyInfo _oneTimeGoods;
	public UILabel _oneTimeCost;

	override public void OnDestroy()
	{
		base.OnDestroy();
		_rubyListItem = null;
		_scroll = null;
		_grid = null;
		_specificGoodsLawGuide = null;
		_fundingLawGuide = null;
		_eventTag = null;
		_oneTimeItem = null;
		_oneTimeGoods = null;
		_oneTimeCost = null;
	}

	public void InitPopup()
	{		
		_specificGoodsLawGuide.gameObject.SetActive (false);
		_fundingLawGuide.gameObject.SetActive (false);
		_eventTag.SetActive (false);
		_oneTimeItem.SetActive (false);
	}

	public void UpdateInfo(RES_V280_RubyGoodsList info)
	{
		DestroyItem();

		Logger.Log ("info.lstGoods = " + info.rubyGoods.Count);

		int index = 0;
		bool isEventTagShow = false;
		_oneTimeGoods = null;

		List<LPGameData.RubyInfo> lstRubyInfo = new List<LPGameData.RubyInfo>();
		foreach (XDRRubyGoodsComponent rubyInfo in info.rubyGoods) 
		{					
			int id = (int)rubyInfo.rubyGoodsId;
			// Goods whose id is missing from the local table are skipped.
			if (rubyInfo != null && LPGameData.instance._dicRubyInfo.ContainsKey(id)) 
			{
				LPGameData.RubyInfo item = LPGameData.instance._dicRubyInfo[id];				
				if (item.isOneTimeChanceGoods == true) {
					item.reward = 0;
					item.rewardAmount = 0;
					_oneTimeGoods = item;
				} else {
					// Reward fields on the stored entry are rewritten on every update, so a
					// product loses a reward the message no longer carries.
					if (rubyInfo.onPurchaseReward != null) {
						item.reward = rubyInfo.onPurchaseReward.type;
						item.rewardAmount = rubyInfo.onPurchaseReward.amount;
					} else {
						item.reward = 0;
						item.rewardAmount = 0;
					}


					lstRubyInfo.Add (item);
				}
			}
		}

		lstRubyInfo.Sort (LPGameData.instance.CompareFunc);
		foreach (LPGameData.RubyInfo item in lstRubyInfo) {
			GameObject gameObj = NGUITools.AddChild (_grid.gameObject, _rubyListItem) as GameObject;
			gameObj.transform.localScale = Vector3.one;
			gameObj.transform.localPosition = new Vector3 (0, 225 + (index * -115), 0);
			gameObj.name = "rubyListItem";
			// The event tag shows if any row is discounted. SetInfo returns the same flag, so
			// either check can set it.
			if (item.isGoodsDiscount == true) {
				isEventTagShow = true;
			}

			RubyListItem rubyItem = gameObj.GetComponent<RubyListItem> ();
			if (rubyItem.SetInfo (item, index)) {
				isEventTagShow = true;
			}

			index++;
		}

		// Rows are placed by hand first, and repositionNow has the grid lay them out again on its
		// next update.
		_grid.repositionNow = true;
		_eventTag.SetActive (isEventTagShow);

		if (_oneTimeGoods != null) 
		{
			_oneTimeItem.gameObject.SetActive(true);

			_specificGoodsLawGuide.gameObject.SetActive (false);
			_fundingLawGuide.gameObject.SetActive (false);
			// The format "#,###.00" turns 1234.5 into "1,234.50" but 0.99 into ".99", unlike the
			// "#,##0.00" format used in the rows.
			_oneTimeCost.text = LPLocalization.LPLanguage == SystemLanguage.Japanese ? "&" + _oneTimeGoods.price.ToString ("N0") : "$" + _oneTimeGoods.price.ToString ("#,###.00");
		} 
		else
		{
			_oneTimeItem.gameObject.SetActive(false);
			// Law guide labels appear only in Japanese, and only when no one-time offer is shown.
			_specificGoodsLawGuide.gameObject.SetActive ( LPLocalization.LPLanguage == SystemLanguage.Japanese );
			_fundingLawGuide.gameObject.SetActive ( LPLocalization.LPLanguage == SystemLanguage.Japanese );
		}
	}

	public void SetInfo(RES_V280_RubyGoodsList info)
	{
		_scroll.ResetPosition();
		// One depth above the popup's panel, so the list draws over it.
		_scroll.panel.depth = _panel.depth + 1;
		_scroll.transform.localPosition = new Vector3(3, 259, 0);
		_scroll.panel.clipOffset = new Vector2(0, -253);

		UpdateInfo( info );

		if (LineSDKController.instance) {
			LineSDKController.instance.RequestAggregatedInfo( true );
		}
	}

	public void OnPurchasedGoods(string productId)
	{
		// The product id identifies a one-time purchase. Any other purchase sends a new goods-list
		// request instead of changing rows here.
		if (_oneTimeGoods != null && _oneTimeGoods.strProductID == productId)
		{
			_oneTimeItem.gameObject.SetActive(false);
		} 
		else 
		{
			REQ_V280_RubyGoodsList req = new REQ_V280_RubyGoodsList ();
			NetworkController.instance.HttpAsyncCall( req, false, false, false, false );
		}
	}

	public void OnCloseButtonClicked()
	{
		OnClosePopupButtonClicked();
	}

	public void DestroyItem()
	{
		foreach (Transform child in _grid.gameObject.transform) {
			GameObject.Destroy (child.gameObject);
		}
		Resources.UnloadUnusedAssets ();
	}

	public void OnSpecificGoodsLawGuideClicked()
	{	
		LineSDKController.instance.ShowBoardWithTermId("LGAPP_ebiz_rules", _specificGoodsLawGuide.text);
		Speaker.instance.Play (SoundTags.LB_FX_COMMON_OK);
	}

	public void OnFundingLawGuideClicked()
	{
		LineSDKController.instance.ShowBoardWithTermId("LGLP2_sikin", _fundingLawGuide.text);
		Speaker.instance.Play (SoundTags.LB_FX_COMMON_OK);
	}

	public void OnOneTimeItemClicked()
	{
		Speaker.instance.Play (SoundTags.LB_FX_COMMON_OK);

		// The cap check counts both ruby and bonus. The dialog shows them as "ruby+bonus", for
		// example "100+20", and analytics receives their sum.
		if ( LPCommon.instance.ruby + _oneTimeGoods.ruby + _oneTimeGoods.bonus > 99999 )
		{
			LPCommonDialog.ShowOkay( Localization.Get ("lb_rubyshop_exceed"), null, null, false );
			return;
		}

		string strPrice = LPLocalization.LPLanguage == SystemLanguage.Japanese ? _oneTimeGoods.price.ToString("N0") : _oneTimeGoods.price.ToString("#,###.00");
		strPrice =  Localization.Get( "lb_purchase_language_mark" ) + strPrice;

		string purchaseInfoMessage = string.Format( Localization.Get ("lb_rubyshop_purchase"), _oneTimeGoods.ruby.ToString() + "+" + _oneTimeGoods.bonus.ToString(), strPrice );

		string currencycode = LPLocalization.LPLanguage == SystemLanguage.Japanese ? "JPY" : "USD";
		// The purchase is reserved only on OK, while the analytics call after it runs as soon as
		// the dialog opens.
		LPCommonDialog.ShowOkay( purchaseInfoMessage, delegate() {
			LineSDKController.instance.PurchaseReserve(_oneTimeGoods.strProductID);
		}, null, false );

		string contentname = "Ruby_";
		MATController.instance.MATPurchaseRubyShopInfo (contentname, (int)_oneTimeGoods.ruby + (int)_oneTimeGoods.bonus, Convert.ToDouble (_oneTimeGoods.price), currencycode);
	}

}
