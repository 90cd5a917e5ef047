/*
 * Shows a friend's owned minimons in a scrolling list. SetInfo sets the title from the friend's
 * nick, clears the old rows, and builds _lstMinimon from the master minimon table matched against
 * the server's owned list. It then binds the panel so each row gets its entry and this popup. Rows
 * call back OnMinimonDetailPopup with an id, which is matched against _lstMinimon to open the
 * detail popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FriendMinimonListPopup : LPCommonPopup
{
	[SerializeField]
	private UISysFontLabel _labelName;

	[SerializeField]
	private UIDraggablePanel2 _dragPanel;

	private List<LPGameData.MinimonInfo> _lstMinimon = new List<LPGameData.MinimonInfo>();

	public void OnDestroy()
	{
		DestroyItem();
		_labelName = null;
		_lstMinimon = null;
		_dragPanel = null;
		base.OnDestroy();
	}

	private void DestroyItem()
	{
		_lstMinimon.Clear();
		_dragPanel.RemoveAll();
	}

	private void SetName(string name)
	{
		LPCommon.EllipsisLabel(ref _labelName, name, 150);
		_labelName.TextUpdate();
		Vector3 localPosition = _labelName.transform.localPosition;
		// Centers the label on its origin: a text 120 wide and 30 high moves the label to (-60,
		// 15).
		localPosition.x = (float)(-_labelName.textWidth) / 2f;
		localPosition.y = (float)_labelName.textHeight / 2f;
		_labelName.transform.localPosition = localPosition;
	}

	public void SetInfo(RES_V230_LobbyMinimonDetailInfo msg)
	{
		LPUser value = null;
		if (LPGameData.instance._dicFriendsInfo.TryGetValue(msg.mid, out value))
		{
			SetName(value._nick);
		}
		else
		{
			SetName(string.Empty);
		}
		// Clears entries and rows first, so if UpdateMinimonList returns early the panel is built
		// with zero rows.
		DestroyItem();
		_dragPanel.panel.depth = _panel.depth + 1;
		_dragPanel.transform.localPosition = new Vector3(0f, 0f, 0f);
		_dragPanel.panel.clipOffset = new Vector2(0f, -4f);
		UpdateMinimonList(msg.vecMinimonInfo);
		_dragPanel.Init(_lstMinimon.Count, delegate(LPUIListItem item, int index)
		{
			if (index >= 0 && index < _lstMinimon.Count)
			{
				FriendMinimonListItem component = (FriendMinimonListItem)item;
				component.SetInfo(_lstMinimon[index], this);
			}
		});
	}

	public void UpdateMinimonList(List<LOBBY_PROFILE_MINIMON_INFO> vecMinimonInfo)
	{
		// Without master minimon data, the list is left unchanged.
		if (LPGameData.instance._dicMinimonInfo == null || LPGameData.instance._dicMinimonInfo.Count == 0)
		{
			return;
		}
		_lstMinimon.Clear();
		foreach (int key in LPGameData.instance._dicMinimonInfo.Keys)
		{
			if (key < 3)
			{
				continue;
			}
			LPGameData.MinimonInfo mInfo = new LPGameData.MinimonInfo(LPGameData.instance._dicMinimonInfo[key]);
			mInfo.bGet = false;
			// A linear search for each master id. Only the first match is used, and only owned
			// minimons are added to the list.
			if (vecMinimonInfo != null && vecMinimonInfo.Count > 0)
			{
				foreach (LOBBY_PROFILE_MINIMON_INFO item in vecMinimonInfo)
				{
					if (item.id == key)
					{
						mInfo.bGet = true;
						mInfo.stackCount = item.stackCount;
						mInfo.bEquip = item.equipped;
						break;
					}
				}
			}
			if (mInfo.bGet)
			{
				_lstMinimon.Add(mInfo);
			}
		}
		_lstMinimon.Sort(CompareFunc);
	}

	public int CompareFunc(LPGameData.MinimonInfo a, LPGameData.MinimonInfo b)
	{
		// Sorts by grade from high to low, then by id from low to high. Grades 3 and 5 put the
		// grade 5 entry first; equal grades with ids 7 and 4 put id 4 first. The same reference or
		// a null gives 0.
		if (a != b && a != null && b != null)
		{
			if (a.grade < b.grade)
			{
				return 1;
			}
			if (a.grade > b.grade)
			{
				return -1;
			}
			return (a.id < b.id) ? (-1) : 1;
		}
		return 0;
	}

	public void OnMinimonDetailPopup(int index)
	{
		Logger.Log("OnMinimonDetailPopup : " + index);
		LPGameData.MinimonInfo minimonInfo = null;
		foreach (LPGameData.MinimonInfo item in _lstMinimon)
		{
			// There is no break, so with duplicate ids the last match wins. If nothing matches,
			// null is passed to the detail popup.
			if (item.id == index)
			{
				minimonInfo = item;
			}
		}
		LobbyUIControl.instance._popupMgr.ShowMinimonDetailPopup(minimonInfo, null);
	}

	public void OnButtonPlaySound()
	{
		Logger.Log("OnButtonPlaySound");
	}
}
