/*
 * Shows how many treasure boxes of each grade the player holds, as a scrolling list, and links to
 * the box info popup and the minimon ingredient screen. UpdateKey caches each grade's item id from
 * LPGameData once. UpdateTreasureList then uses those ids to read remaining counts from the
 * inventory into _lstRemain. SetInfo runs both steps and builds the drag panel, whose per-row
 * callback hands each count to a TreasureBoxListItem. UpdateInfo later refreshes only the counts
 * and rows.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 보물상자 목록 팝업
/// TreasureIslandPopup 에서 호출됨
/// </summary>
public class TreasureBoxPopup : LPCommonPopup
{
	[SerializeField]
	private UIButton _btnGo;
	[SerializeField]
	private UIDraggablePanel2 _dragPanel;

	/// <summary>
	/// Item ids per box grade, filled by UpdateKey; they stay 0 until item info has loaded.
	/// </summary>
	private ushort _platinumKey;
	private ushort _goldKey;
	private ushort _silverKey;
	private ushort _bronzeKey;
	private ushort _stoneKey;
	private ushort _woodKey;

	/// <summary>
	/// Remaining count per row, always five entries in the order gold, silver, bronze, stone, wood;
	/// the drag panel reads rows from it by index.
	/// </summary>
	private List<int> _lstRemain = new List<int>();
	/// <summary>
	/// Set once the ids are read, so later UpdateKey calls are no-ops for the rest of this popup's
	/// life.
	/// </summary>
	private bool hasKeyUpdated = false;


	/// <summary>
	/// Maps 0–5 to the cached ids, with 0 being the START-grade id and 5 wood; any other index
	/// returns 0.
	/// </summary>
	public int GetItemID(int index)
	{
		ushort result = 0;

		switch (index)
		{
		case 0: result = this._platinumKey; break;
		case 1: result = this._goldKey; break;
		case 2: result = this._silverKey; break;
		case 3: result = this._bronzeKey; break;
		case 4: result = this._stoneKey; break;
		case 5: result = this._woodKey; break;
		default: break;
		}
		return result;
	}

	public void UpdateKey()
	{
		// Returns early while _dicItemInfo is empty, leaving hasKeyUpdated false so a later call
		// can still fill the ids.
		if (this.hasKeyUpdated || LPGameData.instance._dicItemInfo.Count == 0) return;

		this._platinumKey = LPGameData.instance.GetTreasureBoxItemId (LPGameData.TreasureBoxGrade.START);
		this._goldKey = LPGameData.instance.GetTreasureBoxItemId (LPGameData.TreasureBoxGrade.Gold);
		this._silverKey = LPGameData.instance.GetTreasureBoxItemId (LPGameData.TreasureBoxGrade.Silver);
		this._bronzeKey = LPGameData.instance.GetTreasureBoxItemId (LPGameData.TreasureBoxGrade.Bronze);
		this._stoneKey = LPGameData.instance.GetTreasureBoxItemId (LPGameData.TreasureBoxGrade.Stone);
		this._woodKey = LPGameData.instance.GetTreasureBoxItemId (LPGameData.TreasureBoxGrade.Wood);

		this.hasKeyUpdated = true;
	}

	public override void OnDestroy ()
	{
		base.OnDestroy ();

		// Null checks let this teardown tolerate references that were never assigned or were
		// already cleared.
		if (_dragPanel != null)
		{
			_dragPanel.RemoveAll();
			_dragPanel = null;
		}

		if (_lstRemain != null)
		{
			_lstRemain.Clear();
			_lstRemain = null;
		}
		_btnGo = null;
	}

	private void Start()
	{
		EventDelegate.Set(_btnGo.onClick, OnInfoButtonClicked);
	}

	public void SetInfo()
	{
		// The ids must be loaded before UpdateTreasureList uses them as inventory keys.
		UpdateKey ();
		UpdateTreasureList();

		_dragPanel.RemoveAll();
		_dragPanel.transform.localPosition = new Vector3(0f, 50f, 0f);
		// Draws the list one depth step above this popup's own panel.
		_dragPanel.panel.depth = _panel.depth + 1;

		_dragPanel.panel.clipOffset = new Vector2(0f, -20f);

		_dragPanel.Init
		(
			_lstRemain.Count,
			(item, index) =>
			{
				// Ignores callbacks for rows outside the current count list.
				if (index >= 0 && index < _lstRemain.Count)
				{
					var _item = (TreasureBoxListItem)item;
					_item.SetInfo(index, _lstRemain[index], this);
				}
			},
			null
		);
	}

	public void UpdateInfo()
	{
		UpdateTreasureList();

		// Keeps the existing panel and only tells it the new row count, unlike SetInfo, which
		// clears and rebuilds it.
		_dragPanel.UpdateItem(_lstRemain.Count);
	}

	public void UpdateTreasureList()
	{
		Logger.Log ("UpdateTreasureList");

		// Each grade that is missing from the inventory contributes 0, so the list length stays at
		// five; for example, holding only 3 silver gives 0,3,0,0,0.
		_lstRemain.Clear();

		if (LPGameData.instance._dicInventory.ContainsKey(_goldKey))
			_lstRemain.Add( (int)LPGameData.instance._dicInventory[_goldKey].nRemainCount);
		else
			_lstRemain.Add(0);
		if (LPGameData.instance._dicInventory.ContainsKey(_silverKey))
			_lstRemain.Add( (int)LPGameData.instance._dicInventory[_silverKey].nRemainCount);
		else
			_lstRemain.Add(0);
		if (LPGameData.instance._dicInventory.ContainsKey(_bronzeKey))
			_lstRemain.Add( (int)LPGameData.instance._dicInventory[_bronzeKey].nRemainCount);
		else
			_lstRemain.Add(0);
		if (LPGameData.instance._dicInventory.ContainsKey(_stoneKey))
			_lstRemain.Add( (int)LPGameData.instance._dicInventory[_stoneKey].nRemainCount);
		else
			_lstRemain.Add(0);
		if (LPGameData.instance._dicInventory.ContainsKey(_woodKey))
			_lstRemain.Add( (int)LPGameData.instance._dicInventory[_woodKey].nRemainCount);
		else
			_lstRemain.Add(0);
	}

	#region button action.
	public void OnInfoButtonClicked()
	{
		Logger.Log ("OnInfoButtonClicked");
		LobbyUIControl.instance._popupMgr.ShowTreasureBoxInfoPopup(null);
	}

	public void OnCloseButtonClicked()
	{
		Logger.Log("OnCloseButtonClicked");
		// Hands SetDelegate a callback that refreshes the lobby UI state, then closes.
		SetDelegate(delegate() {
			if (LobbyUIControl.instance)
				LobbyUIControl.instance.UpdateUIState();
		});
		OnClosePopupButtonClicked();
	}

	public void OnPlaySound()
	{
		Logger.Log("OnPlaySound");
		// Blocks lobby input; OnIngredientButtonClicked turns it back on.
		LobbyUIControl.instance.SetEnableInput(false);
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
	}

	public void OnIngredientButtonClicked()
	{
		Logger.Log("OnIngredientButtonClicked");
		LobbyUIControl.instance.SetEnableInput(true);
		// When the minimon list is already open, the ingredient view is triggered on it directly
		// and this popup closes.
		if (LobbyUIControl.instance._popupMgr.isMinimonListPopupShown)
		{
			LobbyUIControl.instance._popupMgr.minimonListPopup.OnButtonIngredientClicked();
			OnClosePopupButtonClicked();
		}
		else
		{
			// Otherwise a one-shot show action is registered that opens the ingredient view and
			// then clears itself, and the close callback opens the minimon screen so that action
			// runs there.
			LobbyUIControl.instance._popupMgr.minimonListPopup.SetShowAction(delegate(MinimonListPopup popup) {
				popup.OnButtonIngredientClicked();
				popup.SetShowAction(null);
			});
			SetDelegate(delegate() {
				LobbyUIControl.instance.OnMinimonButtonClicked();
			});
			OnClosePopupButtonClicked();
		}
	}
	#endregion
}
