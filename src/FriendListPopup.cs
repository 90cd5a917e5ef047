/*
 * Shows one of four friend lists (invite, gift, James, wake-up) in a shared scrolling panel. The
 * caller first sets the event flags, then calls the matching Init method, which picks the titles,
 * groups and panel layout and fills the set of mids whose rows start disabled. Next, SetInfo with
 * the list type binds the row prefab and the delegate that fills each row. _lstDisable and
 * rewardCnt are shared by these steps and read each time a row is filled. UpdateDisableList
 * records a finished send and tells every live row to check whether it should grey out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FriendListPopup : LPCommonPopup
{
	public GameObject _giftListItem;

	public GameObject _friendListItem;

	public GameObject _wakeupListItem;

	public GameObject _jamesListItem;

	public UIDraggablePanel2 _dragPanel;

	public GameObject _inviteGroup;

	public GameObject _giftGroup;

	public InviteEvent _inviteEvent;

	public GameObject _jamesEvent;

	public GameObject _friendsList;

	public GameObject _noFriends;

	public GameObject _eventTag;

	public GameObject _titleFriend;

	public GameObject _titleWakeup;

	/// <summary>
	/// The reward shown on invite and wake-up rows. It is set by InitFriendsPopup or
	/// InitDormancyListPopup and read each time a row is filled, not captured once.
	/// </summary>
	private int rewardCnt;

	/// <summary>
	/// Must be set by SetEvent before InitFriendsPopup and SetInfo, because both read it to choose
	/// the shorter clipped layout.
	/// </summary>
	private bool _eventOpen;

	private bool _wakeUpFriendOpen;

	/// <summary>
	/// Set by the Init methods: 1 invite, 2 gift, 3 wake-up, 4 James. Only 2 changes how the popup
	/// closes.
	/// </summary>
	private byte _popupType;

	/// <summary>
	/// Mids whose rows show a disabled send button. Rows test membership with Contains, so a
	/// duplicate entry has no extra effect.
	/// </summary>
	private List<string> _lstDisable = new List<string>();

	private List<string> _lstWakeUp = new List<string>();

	public override void OnDestroy()
	{
		base.OnDestroy();
		_giftListItem = null;
		_friendListItem = null;
		_wakeupListItem = null;
		_jamesListItem = null;
		_dragPanel = null;
		_inviteGroup = null;
		_giftGroup = null;
		_inviteEvent = null;
		_jamesEvent = null;
		_eventTag = null;
		_friendsList = null;
		_noFriends = null;
		_lstDisable.Clear();
		_lstDisable = null;
		_lstWakeUp.Clear();
		_lstWakeUp = null;
		_titleFriend = null;
		_titleWakeup = null;
	}

	public void InitGiftPopup(List<string> lstFriendMidList)
	{
		_popupType = 2;
		_titleFriend.SetActive(true);
		_titleWakeup.SetActive(false);
		// An empty friend list shows the no-friends view and returns before _lstDisable is
		// cleared, so entries from an earlier Init remain.
		if (LPGameData.instance._lstGameFriends.Count == 0)
		{
			_friendsList.SetActive(false);
			_noFriends.SetActive(true);
			return;
		}
		_friendsList.SetActive(true);
		_noFriends.SetActive(false);
		_lstDisable.Clear();
		_inviteGroup.SetActive(false);
		_giftGroup.SetActive(true);
		// Full-height layout: the panel sits at y 0 with a clip height of 580. The event layouts
		// use y -88 with a height of 440 instead.
		_dragPanel.transform.localPosition = new Vector3(10f, 0f, 0f);
		Vector4 baseClipRegion = _dragPanel.panel.baseClipRegion;
		baseClipRegion.w = 580f;
		_dragPanel.panel.baseClipRegion = baseClipRegion;
		_jamesEvent.SetActive(false);
		_inviteEvent.gameObject.SetActive(false);
		for (int i = 0; i < lstFriendMidList.Count; i++)
		{
			_lstDisable.Add(lstFriendMidList[i]);
		}
	}

	public void InitJamesPopup(List<string> lstFriendMidList)
	{
		_popupType = 4;
		_titleFriend.SetActive(true);
		_titleWakeup.SetActive(false);
		if (LPGameData.instance._lstGameFriends.Count == 0)
		{
			_friendsList.SetActive(false);
			_noFriends.SetActive(true);
			return;
		}
		_friendsList.SetActive(true);
		_noFriends.SetActive(false);
		_lstDisable.Clear();
		_inviteGroup.SetActive(false);
		_giftGroup.SetActive(true);
		// Differs from the gift setup only in the panel y of -88 and the shown James event object.
		// SetInfo with JAMES later moves the panel to y -55 with a height of 488.
		_dragPanel.transform.localPosition = new Vector3(10f, -88f, 0f);
		Vector4 baseClipRegion = _dragPanel.panel.baseClipRegion;
		baseClipRegion.w = 580f;
		_dragPanel.panel.baseClipRegion = baseClipRegion;
		_jamesEvent.SetActive(true);
		_inviteEvent.gameObject.SetActive(false);
		for (int i = 0; i < lstFriendMidList.Count; i++)
		{
			_lstDisable.Add(lstFriendMidList[i]);
		}
	}

	public void InitFriendsPopup(RES_GetInvitedFriends info)
	{
		Logger.Log("InitPopup ");
		_popupType = 1;
		_titleFriend.SetActive(true);
		_titleWakeup.SetActive(false);
		if (LPGameData.instance._lstInviteFriends.Count == 0)
		{
			_friendsList.SetActive(false);
			_noFriends.SetActive(true);
			// Unlike the gift and James setups, the event tag here still follows the flag when the
			// list is empty.
			_eventTag.SetActive(_eventOpen);
			return;
		}
		_friendsList.SetActive(true);
		_noFriends.SetActive(false);
		// Must be set before SetInfo builds rows, because the row delegate reads it then.
		rewardCnt = (int)info.nRewardAmount;
		_lstDisable.Clear();
		_inviteGroup.SetActive(true);
		_giftGroup.SetActive(false);
		Logger.Log("_eventOpen = " + _eventOpen);
		if (_eventOpen)
		{
			_dragPanel.transform.localPosition = new Vector3(10f, -88f, 0f);
			Vector4 baseClipRegion = _dragPanel.panel.baseClipRegion;
			baseClipRegion.w = 440f;
			_dragPanel.panel.baseClipRegion = baseClipRegion;
		}
		else
		{
			_dragPanel.transform.localPosition = new Vector3(10f, 0f, 0f);
			Vector4 baseClipRegion = _dragPanel.panel.baseClipRegion;
			baseClipRegion.w = 580f;
			_dragPanel.panel.baseClipRegion = baseClipRegion;
		}
		_jamesEvent.SetActive(false);
		_inviteEvent.gameObject.SetActive(_eventOpen);
		_eventTag.SetActive(_eventOpen);
		Logger.Log(" info.lstFriendMidList count = " + info.lstFriendMidList.Count);
		for (int i = 0; i < info.lstFriendMidList.Count; i++)
		{
			Logger.Log("info.lstFriendMidList[i] = " + info.lstFriendMidList[i]);
			_lstDisable.Add(info.lstFriendMidList[i]);
		}
	}

	public void InitDormancyListPopup(List<string> lstWakeUp, List<string> lstAlreadyInvited, int defaultReward)
	{
		_popupType = 3;
		_titleFriend.SetActive(false);
		_titleWakeup.SetActive(true);
		// This empties the list object passed by the previous call, unless the same list is passed
		// again. The new list is kept by reference, not copied, so later changes by the caller show
		// up in the rows.
		if (_lstWakeUp != lstWakeUp)
		{
			_lstWakeUp.Clear();
		}
		_lstWakeUp = lstWakeUp;
		if (lstWakeUp.Count == 0)
		{
			_friendsList.SetActive(false);
			_noFriends.SetActive(true);
			_eventTag.SetActive(_wakeUpFriendOpen);
			return;
		}
		_friendsList.SetActive(true);
		_noFriends.SetActive(false);
		// One reward value is used for every wake-up row.
		rewardCnt = defaultReward;
		_lstDisable.Clear();
		_inviteGroup.SetActive(false);
		_giftGroup.SetActive(false);
		if (_wakeUpFriendOpen)
		{
			_dragPanel.transform.localPosition = new Vector3(10f, -88f, 0f);
			Vector4 baseClipRegion = _dragPanel.panel.baseClipRegion;
			baseClipRegion.w = 440f;
			_dragPanel.panel.baseClipRegion = baseClipRegion;
		}
		else
		{
			_dragPanel.transform.localPosition = new Vector3(10f, 0f, 0f);
			Vector4 baseClipRegion = _dragPanel.panel.baseClipRegion;
			baseClipRegion.w = 580f;
			_dragPanel.panel.baseClipRegion = baseClipRegion;
		}
		_jamesEvent.SetActive(false);
		_inviteEvent.gameObject.SetActive(_wakeUpFriendOpen);
		_eventTag.SetActive(_wakeUpFriendOpen);
		Logger.Log(" lstAlreadyInvited count = " + lstAlreadyInvited.Count);
		for (int i = 0; i < lstAlreadyInvited.Count; i++)
		{
			Logger.Log("lstAlreadyInvited[i] = " + lstAlreadyInvited[i]);
			_lstDisable.Add(lstAlreadyInvited[i]);
		}
	}

	public void SetEvent(bool bOpen)
	{
		_eventOpen = bOpen;
	}

	public void SetWakeUpFriendEvent(bool bOpen)
	{
		_wakeUpFriendOpen = bOpen;
	}

	public void SetEventInfo(COMMON_PROMOTION_MASTER info)
	{
		_inviteEvent.SetEventInfo(info);
	}

	public void SetWakeUpFriendEventInfo(RES_V170_WakeUpFriendsEventInfo info)
	{
		_inviteEvent.SetWakeUpEventInfo(info);
	}

	public void SetInfo(FL_POPUP_TYPE type)
	{
		Logger.Log("SetInfo FL_POPUP_TYPE = " + type);
		// The layout is chosen again here from the type and the current flags, overriding the Init
		// method's choice. INVITE or WAKEUP with its event open gives y -88 and height 440. JAMES
		// gives y -55 and height 488. Every other case, including GIFT, gives y 0 and height 580.
		if ((_eventOpen && type == FL_POPUP_TYPE.INVITE) || (_wakeUpFriendOpen && type == FL_POPUP_TYPE.WAKEUP))
		{
			_dragPanel.transform.localPosition = new Vector3(10f, -88f, 0f);
			Vector4 baseClipRegion = _dragPanel.panel.baseClipRegion;
			baseClipRegion.w = 440f;
			_dragPanel.panel.baseClipRegion = baseClipRegion;
		}
		else if (type == FL_POPUP_TYPE.JAMES)
		{
			_dragPanel.transform.localPosition = new Vector3(10f, -55f, 0f);
			Vector4 baseClipRegion = _dragPanel.panel.baseClipRegion;
			baseClipRegion.w = 488f;
			_dragPanel.panel.baseClipRegion = baseClipRegion;
		}
		else
		{
			_dragPanel.transform.localPosition = new Vector3(10f, 0f, 0f);
			Vector4 baseClipRegion = _dragPanel.panel.baseClipRegion;
			baseClipRegion.w = 580f;
			_dragPanel.panel.baseClipRegion = baseClipRegion;
		}
		// Keeps the scrolling list drawn above the popup's own panel.
		_dragPanel.panel.depth = _panel.depth + 1;
		// Clears any scroll offset left from an earlier showing before the rows are rebuilt.
		_dragPanel.panel.clipOffset = new Vector2(0f, 0f);
		if (type == FL_POPUP_TYPE.GIFT)
		{
			_dragPanel.TemplatePrefab = _giftListItem;
			// The row count is taken now, but the delegate checks bounds again each time it fills
			// a row.
			_dragPanel.Init(LPGameData.instance._lstGameFriends.Count, delegate(LPUIListItem item, int index)
			{
				if (index >= 0 && LPGameData.instance._lstGameFriends.Count > index)
				{
					GiftListItem component = (GiftListItem)item;
					string arg = LPGameData.instance._lstGameFriends[index];
					component.SetInfo(arg, _lstDisable.Contains(arg));
				}
			});
		}
		else if (type == FL_POPUP_TYPE.JAMES)
		{
			_dragPanel.TemplatePrefab = _jamesListItem;
			_dragPanel.Init(LPGameData.instance._lstGameFriends.Count, delegate(LPUIListItem item, int index)
			{
				if (index >= 0 && LPGameData.instance._lstGameFriends.Count > index)
				{
					JamesListItem component = (JamesListItem)item;
					string arg = LPGameData.instance._lstGameFriends[index];
					component.SetInfo(arg, _lstDisable.Contains(arg));
				}
			});
		}
		else if (type == FL_POPUP_TYPE.WAKEUP)
		{
			_dragPanel.TemplatePrefab = _wakeupListItem;
			// Uses the caller's list kept by InitDormancyListPopup, not shared game data.
			_dragPanel.Init(_lstWakeUp.Count, delegate(LPUIListItem item, int index)
			{
				if (index >= 0 && _lstWakeUp.Count > index)
				{
					WakeupListItem component = (WakeupListItem)item;
					string arg = _lstWakeUp[index];
					component.SetInfo(arg, rewardCnt, _lstDisable.Contains(arg));
				}
			});
		}
		else
		{
			// Any type other than GIFT, JAMES or WAKEUP, including INVITE, uses invite rows and
			// _lstInviteFriends.
			_dragPanel.TemplatePrefab = _friendListItem;
			_dragPanel.Init(LPGameData.instance._lstInviteFriends.Count, delegate(LPUIListItem item, int index)
			{
				if (index >= 0 && LPGameData.instance._lstInviteFriends.Count > index)
				{
					FriendListItem component = (FriendListItem)item;
					string arg = LPGameData.instance._lstInviteFriends[index];
					component.SetInfo(arg, rewardCnt, _lstDisable.Contains(arg));
				}
			});
		}
		_dragPanel.ResetPosition();
	}

	public void DestroyItem()
	{
		_lstDisable.Clear();
		_dragPanel.RemoveAll();
		// Runs after the rows are removed, so assets used only by those rows can be unloaded.
		Resources.UnloadUnusedAssets();
	}

	public void OnCloseButtonClicked()
	{
		Logger.Log("OnCloseButtonClicked");
		// Only the gift popup (type 2) shows an alert and closes after it is confirmed; the others
		// close at once.
		if (_popupType == 2)
		{
			string desc = Localization.Get("lb_gift_popup_alert");
			LPCommonDialog.ShowOkay(desc, delegate
			{
				OnClosePopupButtonClicked();
			});
		}
		else
		{
			OnClosePopupButtonClicked();
		}
	}

	public void UpdateDisableList(string mid, FL_POPUP_TYPE type)
	{
		if (mid == null)
		{
			return;
		}
		Logger.Log("UpdateDisableList type = " + type + " mid = " + mid);
		// Mids not in the friend dictionary are ignored completely and are not added to the
		// disable list either.
		if (LPGameData.instance._dicFriendsInfo.ContainsKey(mid))
		{
			_lstDisable.Add(mid);
			if (type == FL_POPUP_TYPE.INVITE)
			{
				for (int i = 0; i < _dragPanel.mList.Count; i++)
				{
					FriendListItem friendListItem = (FriendListItem)_dragPanel.mList[i];
					friendListItem.SendSuccess(mid);
				}
			}
			else if (type == FL_POPUP_TYPE.WAKEUP)
			{
				for (int j = 0; j < _dragPanel.mList.Count; j++)
				{
					WakeupListItem wakeupListItem = (WakeupListItem)_dragPanel.mList[j];
					wakeupListItem.SendSuccess(mid);
				}
			}
			else
			{
				// The cast assumes the rows were built by SetInfo with a matching type. Every type
				// other than INVITE or WAKEUP is handled as gift rows.
				for (int k = 0; k < _dragPanel.mList.Count; k++)
				{
					GiftListItem giftListItem = (GiftListItem)_dragPanel.mList[k];
					giftListItem.SendSuccess(mid);
				}
			}
		}
	}
}
