/*
 * Drives a collection event popup with three reward slots, indexed 0 to 2, fed by collect event
 * type 2. SetInfo first hides every slot element, then writes the event period label. It then
 * switches on each slot's widgets from its group's completed and reward-received flags and loads
 * one minimon image per group. Once UpdateData has set their ids, the three buttons send reward
 * requests for groups 1, 2 and 3. OnReceiveReward moves the returned group's slot to its opened
 * state and shows a reward popup for the first reward entry.
 */
using UnityEngine;
using System;

public class CollectMinimonPopup : LPCommonPopup
{
	[SerializeField]
	private UITexture _imageBG;
	
	[SerializeField]
	private UILabel _labelEventPeriod;
	
	[SerializeField]
	private UITexture[] _textureMinimon;
	
	[SerializeField]
	private GameObject[] _goMinimonFrame;
	
	[SerializeField]
	private UIButton[] _buttonOPen;
	
	[SerializeField]
	private GameObject[] _goOPen;
	
	[SerializeField]
	private GameObject[] _goAlreadyOpen;

	[SerializeField]
	private GameObject[] _goCheckMail;

	[SerializeField]
	private GameObject _goBloom;
	
	/// <summary>
	/// Group ids sent by the three, two and one buttons; UpdateData sets them to 1, 2 and 3 when
	/// those groups are present, and until then they hold 0.
	/// </summary>
	uint _threeID;
	uint _twoID;
	uint _oneID;

	/// <summary>
	/// Event type used for every lookup and request; SetInfo fixes it to 2.
	/// </summary>
	int _type;

	
	public void OnDestroy()
	{
		_imageBG.mainTexture = null;
		_imageBG = null;
		_labelEventPeriod = null;
		
		// Each texture is cleared before the array reference is dropped; the null check covers an
		// array that was never assigned.
		if(_textureMinimon != null)
		{
			foreach(UITexture ut in _textureMinimon)
			{
				ut.mainTexture = null;
			}
			
			_textureMinimon = null;
		}
		
		_goMinimonFrame = null;
		_buttonOPen = null;
		_goOPen = null;
		_goAlreadyOpen = null;
		_goCheckMail = null;
		_goBloom = null;
		base.OnDestroy();
	}
	
	void Start()
	{
		_imageBG.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.IMAGEDATA, "Event_MinimonCollection_bg") as Texture2D;
	}
	
	void UpdatePeriod()
	{
		// Both times start at the 1970 epoch plus nine hours, then receive the plan's start and
		// playable stamps in milliseconds, so a startStamp of 0 reads as 1 January. The label
		// shows the month and day of each.
		DateTime stime = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddHours(9);
		DateTime etime = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddHours(9);
		
		LPGameData.EventPlan ep = LPGameData.instance.GetEventPlan(_type);
		
		// With no plan, the label keeps its earlier text. With a plan, it shows the date range
		// while isEventPlayable holds for the type, and the end text after that.
		if(ep != null)
		{
			Logger.Log("begin = " + ep.startStamp);
			stime = stime.AddMilliseconds(ep.startStamp);
			Logger.Log("stime = " + stime.ToLongDateString());
			
			Logger.Log("end = " + ep.playableStamp);
			etime = etime.AddMilliseconds(ep.playableStamp);
			Logger.Log("etime = " + etime.ToLongDateString());
			
			if(LPGameData.instance.isEventPlayable(_type))
			{
				_labelEventPeriod.text = string.Format(Localization.Get("lb_third_anniversary_event_period"), stime.Month, stime.Day, etime.Month, etime.Day);
			}
			else
			{
				_labelEventPeriod.text = Localization.Get("lb_event_end");
			}
		}
	}
	
	public void Init()
	{
		// Hides every button and marker, so a group missing from the data stays hidden after
		// UpdateData.
		foreach(UIButton go in _buttonOPen)
		{
			go.gameObject.SetActive(false);
		}
		
		foreach(GameObject go in _goMinimonFrame)
		{
			go.gameObject.SetActive(false);
		}
		
		foreach(GameObject go in _goOPen)
		{
			go.SetActive(false);
		}
		
		foreach(GameObject go in _goAlreadyOpen)
		{
			go.SetActive(false);
		}

		foreach(GameObject go in _goCheckMail)
		{
			go.SetActive(false);
		}
	}
	
	public void SetInfo()
	{
		// Init must run before UpdateData, and _type must be set before UpdatePeriod and
		// UpdateData read it.
		Init ();

		_type = 2;

		UpdatePeriod();
		
		UpdateData();
	}
	
	public void UpdateData()
	{
		// Without type info, nothing is shown beyond what Init already hid.
		LPGameData.CollectEventTypeInfo cetype = LPGameData.instance.GetCollectEventTypeInfo(_type);
		
		if(cetype == null)
		{
			return;
		}
		
		foreach(int group in cetype._dict.Keys)
		{
			LPGameData.CollectEventGroupInfo cegroup = cetype._dict[group];
			
			// Groups 1, 2 and 3 fill slots 0, 1 and 2; any other group number is skipped. In each
			// slot, the button is visible until the reward is received and is clickable only once
			// the group is complete. The frame shows when complete but unclaimed, open shows when
			// complete, and already-open and check-mail show when complete and claimed.
			switch(group)
			{
			case 1:
				_buttonOPen[0].gameObject.SetActive(!cegroup._isRewardReceived);
				_buttonOPen[0].isEnabled = cegroup._isCompleted;
				_goMinimonFrame[0].SetActive(cegroup._isCompleted && !cegroup._isRewardReceived);
				_goOPen[0].SetActive(cegroup._isCompleted);

				_goAlreadyOpen[0].SetActive(cegroup._isCompleted && cegroup._isRewardReceived);
				_goCheckMail[0].SetActive(cegroup._isCompleted && cegroup._isRewardReceived); //상자만 오픈된 상태

				_threeID = 1;

				// Only the first key of the group's dictionary is used; {0:000} pads it, so key 7
				// loads m_007_Big. Group 1 uses the Big image, while groups 2 and 3 use the Normal
				// one.
				foreach(int key in cegroup._dict.Keys)
				{
					Logger.Log("value = " + key);
					_textureMinimon[0].mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.MINIMON_IMAGEDATA, string.Format("m_{0:000}_Big", key)) as Texture2D;
					_textureMinimon[0].MakePixelPerfect();
					break;
				}
				
				break;
				
			case 2:
				_buttonOPen[1].gameObject.SetActive(!cegroup._isRewardReceived);
				_buttonOPen[1].isEnabled = cegroup._isCompleted;
				_goMinimonFrame[1].SetActive(cegroup._isCompleted && !cegroup._isRewardReceived);
				_goOPen[1].SetActive(cegroup._isCompleted);

				_goAlreadyOpen[1].SetActive(cegroup._isCompleted && cegroup._isRewardReceived);
				_goCheckMail[1].SetActive(cegroup._isCompleted && cegroup._isRewardReceived); //상자만 오픈된 상태

				_twoID = 2;

				foreach(int key in cegroup._dict.Keys)
				{
					Logger.Log("value = " + key);
					_textureMinimon[1].mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.MINIMON_IMAGEDATA, string.Format("m_{0:000}_Normal", key)) as Texture2D;
					_textureMinimon[1].MakePixelPerfect();
					break;
				}
				
				break;
				
			case 3:
				_buttonOPen[2].gameObject.SetActive(!cegroup._isRewardReceived);
				_buttonOPen[2].isEnabled = cegroup._isCompleted;
				_goMinimonFrame[2].SetActive(cegroup._isCompleted && !cegroup._isRewardReceived);
				_goOPen[2].SetActive(cegroup._isCompleted);

				_goAlreadyOpen[2].SetActive(cegroup._isCompleted && cegroup._isRewardReceived);
				_goCheckMail[2].SetActive(cegroup._isCompleted && cegroup._isRewardReceived); //상자만 오픈된 상태

				_oneID = 3;

				foreach(int key in cegroup._dict.Keys)
				{
					Logger.Log("value = " + key);
					_textureMinimon[2].mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.MINIMON_IMAGEDATA, string.Format("m_{0:000}_Normal", key)) as Texture2D;
					_textureMinimon[2].MakePixelPerfect();
					break;
				}
				
				break;
			}
		}
	}

	public void ShowMinimonListPopup()
	{
		// Turns off the bloom effect that ShowBloom turns on, then disables input and opens the
		// minimon list popup.
		_goBloom.SetActive(false);

		LobbyUIControl.instance.SetEnableInput(false);

		LobbyUIControl.instance._popupMgr.ShowMinimonListPopup(null);
	}

	public void ShowBloom()
	{
		_goBloom.SetActive(true);
	}

	public override void OnClosePopupButtonClicked()
	{
		// After the base close, the stage contents are shown again if a HorizontalStageController
		// exists.
		base.OnClosePopupButtonClicked();

		if(HorizontalStageController.instance)
		{
			HorizontalStageController.instance.ShowContents(true);
		}
	}

	void RequestCollectEventReceiveReward(uint group)
	{
		// Returns with nothing changed while another request is pending, so input is left as it
		// was.
		if (NetworkController.isWaitingForResponse)
		{
			return;
		}

		LobbyUIControl.instance.SetEnableInput(false);
		
		REQ_V270_CollectEventReceiveReward req = new REQ_V270_CollectEventReceiveReward();
		// Type and group are narrowed to byte for the request.
		req.eventType = (byte)_type;
		req.groupId = (byte)group;
		NetworkController.instance.HttpAsyncCall(req, false, false, false, false);
	}

	public void OnThreeButtonClicked()
	{	
		RequestCollectEventReceiveReward(_threeID);
	}
	
	public void OnTwoButtonClicked()
	{	
		RequestCollectEventReceiveReward(_twoID);
	}
	
	public void OnOneButtonClicked()
	{	
		RequestCollectEventReceiveReward(_oneID);
	}

	public void OnReceiveReward(RES_V270_CollectEventReceiveReward msg)
	{
		LPGameData.RewardInfo rinfo = null;
		ushort count = 0;
		
		// Only the first reward entry is read. With no entries, rinfo stays null and no reward
		// popup is shown, though the slot below still updates.
		foreach(ushort key in msg.rewardIdAndCount.Keys)
		{
			rinfo = LPGameData.instance.GetRewardInfo(key);
			count = msg.rewardIdAndCount[key];
			break;
		}
		
		// Gives the group's slot the same state UpdateData gives a complete, claimed group: button
		// and frame hidden, already-open and check-mail shown.
		switch(msg.groupId)
		{
		case 1:
			_buttonOPen[0].gameObject.SetActive(false);
			_goMinimonFrame[0].SetActive(false);
			_goAlreadyOpen[0].SetActive(true);
			_goCheckMail[0].SetActive(true);
			break;
		case 2:
			_buttonOPen[1].gameObject.SetActive(false);
			_goMinimonFrame[1].SetActive(false);
			_goAlreadyOpen[1].SetActive(true);
			_goCheckMail[1].SetActive(true);
			break;
		case 3:
			_buttonOPen[2].gameObject.SetActive(false);
			_goMinimonFrame[2].SetActive(false);
			_goAlreadyOpen[2].SetActive(true);
			_goCheckMail[2].SetActive(true);
			break;
		}
		
		if(rinfo != null)
		{
			// Popup index is (eventType - 1) * 3 + groupId; for example, type 2 with group 3 gives
			// 6. The message joins the localized reward name, X and the count, so a count of 5
			// gives the name followed by X5.
			LobbyUIControl.instance._popupMgr.ShowLuckyBagRewardPopup(
				(msg.eventType -  1) * 3 + msg.groupId
				, 
				string.Format(Localization.Get("lb_luckybag_getresult_popup"), Localization.Get(rinfo.strKey) + "X" + count),
				null);
		}
	}

	public void OnPlaySoundButtonClicked()
	{
		// Only disables input and plays the confirm sound; nothing here turns input back on.
		LobbyUIControl.instance.SetEnableInput(false);
		
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
	}
}
