/*
 * Shows a timed event popup that offers three packages, keyed cony, edward and brown in the server
 * data. UpdateProductInfo fills each package's price label and goods id from a JSON string.
 * SetInfo either starts a countdown coroutine that runs once a second or, if the event is over,
 * hides the lobby button and shows a closing dialog. Each buy button asks for confirmation, sends
 * a purchase request with its stored goods id and records that id in _lastGoodsID.
 * OnBuyChristmasPackage later turns that id into an item tag for GrowthyController and clears it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class ChristmasPopup : LPCommonPopup
{
	[SerializeField]
	private UITexture _imageBG;
	
	[SerializeField]
	private UILabel _labelEventPeriod;
	
	[SerializeField]
	private UILabel _labelConyPrice;
	
	[SerializeField]
	private UILabel _labelEdwardPrice;

	[SerializeField]
	private UILabel _labelBrownPrice;
	
	
	/// <summary>
	/// Goods ids stay 0 until UpdateProductInfo finds a goods_id entry for that package; the buy
	/// handlers send whatever value is held when the player confirms.
	/// </summary>
	int _conyGoodsID = 0;
	int _edwardGoodsID = 0;
	int _brownGoodsID = 0;

	int _lastGoodsID = 0; //어떤 상품을 터치해서 구매했는지 growthy 이벤트 보내야되서

	
	public void OnDestroy()
	{
		// Clears the assigned texture while _imageBG is still set, then drops every serialized
		// reference before the base cleanup runs.
		_imageBG.mainTexture = null;
		_imageBG = null;
		_labelEventPeriod = null;
		_labelConyPrice = null;
		_labelEdwardPrice = null;
		_labelBrownPrice = null;
		base.OnDestroy();
	}
	
	void Start()
	{
		_imageBG.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.IMAGEDATA, "Event_WD_bg") as Texture2D;
	}
	
	public void UpdateProductInfo(string state)
	{
		Logger.Log(state);

		// Expects a JSON object whose cony, edward and brown entries are themselves objects; each
		// of those keys, and price and goods_id inside them, is optional. Anything missing leaves
		// the earlier label text or id as it was. Convert.ToInt32 turns the parsed number into an
		// int, so a price of 3300 is shown as 3300.
		Dictionary<string, object> responseDict = (Dictionary<string, object>)Json.Deserialize(state);

		if(responseDict.ContainsKey("cony"))
		{
			Dictionary<string, object> info = (Dictionary<string,object>)responseDict["cony"]; 

			if(info.ContainsKey("price"))
			{
				_labelConyPrice.text = Convert.ToInt32(info["price"]).ToString();
			}

			if(info.ContainsKey("goods_id"))
			{
				_conyGoodsID = Convert.ToInt32(info["goods_id"]);
			}
		}

		if(responseDict.ContainsKey("edward"))
		{
			Dictionary<string, object> info = (Dictionary<string,object>)responseDict["edward"]; 
			
			if(info.ContainsKey("price"))
			{
				_labelEdwardPrice.text = Convert.ToInt32(info["price"]).ToString();
			}
			
			if(info.ContainsKey("goods_id"))
			{
				_edwardGoodsID = Convert.ToInt32(info["goods_id"]);
			}
		}

		if(responseDict.ContainsKey("brown"))
		{
			Dictionary<string, object> info = (Dictionary<string,object>)responseDict["brown"]; 
			
			if(info.ContainsKey("price"))
			{
				_labelBrownPrice.text = Convert.ToInt32(info["price"]).ToString();
			}
			
			if(info.ContainsKey("goods_id"))
			{
				_brownGoodsID = Convert.ToInt32(info["goods_id"]);
			}
		}

	}
	
	public void SetInfo()
	{
		LPGameData.EventPlan ep = LPGameData.instance.GetEventPlan("CHRISTMAS");
		
		double etime = ep.endStamp;
		
		if(ep.isEventOngoing)
		{
			// The coroutine is started by name so that StopCoroutine by name can stop it; without
			// this, calling SetInfo twice would run two countdowns writing to the same label.
			StopCoroutine("_UpdateTime");
			StartCoroutine("_UpdateTime", etime);
		}
		else
		{
			if(NewLobbyControl.instance)
			{
				NewLobbyControl.instance.HideChristmasButton();
			}

			LPCommonDialog.ShowOkay(Localization.Get("lb_event_end"), 
			                        ()=>{OnClosePopupButtonClicked();},
			                        ()=>{OnClosePopupButtonClicked();},
			                        false);
		}
	}
	
	IEnumerator _UpdateTime(double endEventTime)
	{
		// End time is the 1970 epoch moved forward nine hours, plus endEventTime milliseconds; for
		// example, 86,400,000 gives 2 January 1970 09:00. The remaining time is then measured
		// against curTimeStamp on each pass.
		DateTime endTime = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddHours(9).AddMilliseconds(endEventTime);
		
		while(true)
		{
			DateTime curTime = LPCommon.instance.curTimeStamp;
			
			TimeSpan remain = endTime - curTime;
			
			// Once the end is reached, the lobby button is hidden and a dialog is shown whose
			// confirm and close callbacks both close this popup; break then ends the coroutine.
			if(remain.TotalMilliseconds <= 0)
			{
				if(NewLobbyControl.instance)
				{
					NewLobbyControl.instance.HideChristmasButton();
				}

				LPCommonDialog.ShowOkay(Localization.Get("lb_event_end"), 
				                        ()=>{OnClosePopupButtonClicked();},
				                        ()=>{OnClosePopupButtonClicked();},
				                        false);
				break;
			}
			
			string strRemain = string.Empty;
			
			// With one or more whole days left, the text shows days and hours, e.g. 1 day 3 hours;
			// under a day, it shows hours and minutes, e.g. 5 hours 20 minutes.
			if(remain.Days > 0)
			{
				strRemain = string.Format(Localization.Get("lb_snoopy_left_time_B"), remain.Days, remain.Hours);
			}
			else
			{
				strRemain = string.Format(Localization.Get("lb_snoopy_left_time_A"), remain.Hours, remain.Minutes);
			}
			
			_labelEventPeriod.text = Localization.Get("lb_christmas_remaintime") + strRemain;
			
			yield return new WaitForSeconds(1f);
		}
	}

	public void OnEdwardButtonClicked()
	{
		// Input is turned back on before the busy check, so a click while a request is pending
		// leaves input on and does nothing else.
		LobbyUIControl.instance.SetEnableInput(true);

		if (NetworkController.isWaitingForResponse)
			return;

		// On confirm, input is disabled, the request goes out with the edward id, and _lastGoodsID
		// is set so OnBuyChristmasPackage can tell which package was bought. The null second
		// callback means closing the dialog changes nothing.
		LPCommonDialog.ShowOkay(Localization.Get("lb_christmas_questionpopup"), 
		                        ()=>{
			LobbyUIControl.instance.SetEnableInput(false);

			REQ_V250_BuyChristmasPackage req = new REQ_V250_BuyChristmasPackage();
			req.goodsId = (uint)_edwardGoodsID;
			
			NetworkController.instance.HttpAsyncCall(req, false, false, false, false);

			_lastGoodsID = _edwardGoodsID;
		}, null, false);
	}

	public void OnConyButtonClicked()
	{
		// Same flow as OnEdwardButtonClicked, using the cony goods id.
		LobbyUIControl.instance.SetEnableInput(true);

		if (NetworkController.isWaitingForResponse)
			return;

		LPCommonDialog.ShowOkay(Localization.Get("lb_christmas_questionpopup"), 
		                        ()=>{
			LobbyUIControl.instance.SetEnableInput(false);

			REQ_V250_BuyChristmasPackage req = new REQ_V250_BuyChristmasPackage();
			req.goodsId = (uint)_conyGoodsID;
			
			NetworkController.instance.HttpAsyncCall(req, false, false, false, false);

			_lastGoodsID = _conyGoodsID;
		}, null, false);
	}

	public void OnBrownButtonClicked()
	{
		// Same flow as OnEdwardButtonClicked, using the brown goods id.
		LobbyUIControl.instance.SetEnableInput(true);

		if (NetworkController.isWaitingForResponse)
			return;

		LPCommonDialog.ShowOkay(Localization.Get("lb_christmas_questionpopup"), 
		                        ()=>{
			LobbyUIControl.instance.SetEnableInput(false);

			REQ_V250_BuyChristmasPackage req = new REQ_V250_BuyChristmasPackage();
			req.goodsId = (uint)_brownGoodsID;
			
			NetworkController.instance.HttpAsyncCall(req, false, false, false, false);

			_lastGoodsID = _brownGoodsID;
		}, null, false);
	}

	public void OnPlaySoundButtonClicked()
	{	
		// Input is turned off here; each buy handler turns it back on at its start, before its own
		// checks.
		LobbyUIControl.instance.SetEnableInput(false);
		
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
	}

	public void OnBuyChristmasPackage()
	{
		// Edward is checked first, then cony, then brown, so if two ids are equal the earlier one
		// decides the tag; an id that matches none of them sends nothing.
		if(_lastGoodsID == _edwardGoodsID)
		{
			GrowthyController.ChristmasPackageItemEvent("ITEM_56");
		}
		else if(_lastGoodsID == _conyGoodsID)
		{
			GrowthyController.ChristmasPackageItemEvent("ITEM_57");
		}
		else if(_lastGoodsID == _brownGoodsID)
		{
			GrowthyController.ChristmasPackageItemEvent("ITEM_58");
		}

		// Cleared after each report, so the next tag depends on the next confirmed purchase.
		_lastGoodsID = 0;
	}
}
