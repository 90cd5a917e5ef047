/*
 * Lists the rubies of a promotion package and handles closing the popup, which may end the current
 * stage. The message's popup type picks one of two variants. InitPopup hides both character
 * objects and clears old rows, then SetInfo builds rows from the locally stored package list.
 * Closing usually asks for confirmation and always clears _nextAction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RubySalePopup : LPCommonPopup
{
	public GameObject _rubyListItem;
	public GameObject _sally;
	public GameObject _leonard;
	public UILabel _period;
	public UIScrollView _scroll;

	public System.Action _nextAction;

	byte _popupType = 0;

	override public void OnDestroy()
	{
		base.OnDestroy();
		_rubyListItem = null;
		_sally = null;
		_leonard = null;
		_scroll = null;
		_period = null;
		_nextAction = null;
	}

	public void InitPopup()
	{
		_sally.SetActive(false);
		_leonard.SetActive(false);

		DestroyItem();
	}

	public void SetInfo(RES_RubyPromotionPopup info)
	{
		_scroll.panel.depth = _panel.depth + 1;				
	    _scroll.transform.localPosition = new Vector3( 2, -130, 0 );
		_scroll.panel.clipOffset	= new Vector2 (0, 0);
		// Scrolling is enabled only when the message lists more than three goods, although the
		// rows themselves come from the local category list.
		_scroll.enabled  = info.rubyGoods.Count > 3;

		_popupType = info.promotionPopupType;
		_sally.SetActive(_popupType == (int)XDef2.RubyShopType.DOUBLE);
		_leonard.SetActive(_popupType == (int)XDef2.RubyShopType.SINGLE);

		List<LPGameData.RubyInfo> lstRubyInfo  = null;

		if (_popupType == (int)XDef2.RubyShopType.DOUBLE)
		{
			Logger.Log("info.expireDate = " + info.expireDate);
			// The Unix epoch is shifted by nine hours, so expireDate, in milliseconds, is shown in
			// UTC+9. A value of 0 would read "01/01 09:00".
			DateTime StartTime = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddHours(9);
			DateTime ExpiresTime = StartTime.AddMilliseconds (info.expireDate);
			_period.text = Localization.Get("lb_rubysale_period") + " ~ " + ExpiresTime.ToString("MM/dd HH:mm");

			lstRubyInfo = LPGameData.instance.GetRubyListByCategory("sally_package");
		}
		else
		{
			lstRubyInfo = LPGameData.instance.GetRubyListByCategory("leonard_package");
		}


		if (lstRubyInfo != null) 
		{
			int index = 0;
			foreach (LPGameData.RubyInfo item in lstRubyInfo)
			{		
				// Rewards are cleared so every row takes the normal layout. _popupType is passed
				// on so a nonzero type gets the split-count display.
				item.reward = 0;
				item.rewardAmount = 0;

				GameObject gameObj = NGUITools.AddChild(_scroll.gameObject, _rubyListItem) as GameObject;
				gameObj.transform.localScale = Vector3.one;
				// Rows are spaced 115 apart, going downward from y 115: 115, 0, -115.
				gameObj.transform.localPosition = new Vector3(0, 115 + (index * -115), 0);
				gameObj.name = "rubyListItem";

				RubyListItem rubyItem = gameObj.GetComponent<RubyListItem>();
				rubyItem.SetInfo(item, index, _popupType);

				index++;
			}
		}

		if (LineSDKController.instance) {
			LineSDKController.instance.RequestAggregatedInfo( true );
		}
	}

	public void OnCloseButtonClicked()
	{
		Speaker.instance.Play (SoundTags.LB_FX_COMMON_CLOSE);

		// Read once at click time, and the dialog callbacks use this captured value.
		bool bShowContinuePopup	= LobbyUIControl.instance._popupMgr.isContinuePopupShown;

		// The double type closes at once unless the continue popup is up. The single type always
		// confirms first. Any other type only plays the sound.
		if (_popupType == (int)XDef2.RubyShopType.DOUBLE)
		{
			if (bShowContinuePopup == true) 
			{
				LPCommonDialog.ShowOkay( Localization.Get ("lb_rubysale_close_sally"), delegate() 
				                        {
					SetDelegate (delegate () {
						StageControl.instance._stage.MissionFail();
					}, false);
					LobbyUIControl.instance._popupMgr.continuePopup.OnClosePopupButtonClicked();
					OnClosePopupButtonClicked();
				},
				                        null, false );	
			}
			else
			{
				OnClosePopupButtonClicked();
			}
		}
		else if (_popupType == (int)XDef2.RubyShopType.SINGLE)
		{
			LPCommonDialog.ShowOkay( Localization.Get ("lb_rubysale_close_leonard"), delegate() 
			                        {
				SetDelegate (delegate () {
					if ( bShowContinuePopup  == true )
					{
						StageControl.instance._stage.MissionFail();
					}
				}, false);
				
				if ( bShowContinuePopup  == true )
				{
					LobbyUIControl.instance._popupMgr.continuePopup.OnClosePopupButtonClicked();
				}
				OnClosePopupButtonClicked();
			},
			                        null, false );
		}

		// Runs on every close attempt, even when a dialog is still pending, so a later
		// CheckNextAction does nothing unless _nextAction is set again.
		_nextAction = null;
	}

	public void CheckNextAction ()
	{
		if (_nextAction != null) {
			_nextAction();
			_nextAction = null;
		}
	}

	public void DestroyItem()
	{
		foreach (Transform child in _scroll.gameObject.transform) {
			// Destroy takes effect at the end of the frame, so old rows are still under the scroll
			// view for the rest of this frame.
			GameObject.Destroy (child.gameObject);
		}
		Resources.UnloadUnusedAssets ();
	}
}
