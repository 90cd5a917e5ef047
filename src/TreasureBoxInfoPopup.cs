/*
 * Shows the rewards and levels for five kinds of treasure box, one tab per box. Setting tab moves
 * the tab art and rebuilds the seven-per-row reward grid from the LPGameData table. It also sends
 * a request for the level ids whose handler here is OnSpecificIngredientContainsLevelIds, which
 * fills the level list. Picking a level asks for confirmation, then closes open popups and scrolls
 * the stage map to that level.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using XDR;

public class TreasureBoxInfoPopup : LPCommonPopup
{
	public enum SelectedTab
	{
		GOLD,
		SILVER,
		BRONZE,
		STONE,
		WOOD
	};
	
	[SerializeField] private UIDraggablePanel2 _dragPanelReward;
	[SerializeField] private UIDraggablePanel2 _dragPanelLevel;
	
	[SerializeField] private GameObject[] _lstOpen;
	[SerializeField] private GameObject[] _lstClosed;
	
	[SerializeField] private GameObject[] _lstTab;
	
	[SerializeField] private UIButton _btnClose;

	private List<int> _lstReward = new List<int>();
	private List<int> _lstLevel = new List<int>();
	
	/// <summary>
	/// Starts as WOOD so that Start's assignment of GOLD differs from it and runs the setter.
	/// </summary>
	private SelectedTab _tab = SelectedTab.WOOD;
	
	public SelectedTab tab
	{
		get
		{
			return _tab;
		}
		set
		{
			// Selecting the tab that is already shown returns early, so nothing is rebuilt and no
			// request is sent.
			if(_tab == value)
			{
				return;
			}
			_tab = value;
			
			switch(_tab)
			{
				case SelectedTab.GOLD:
					UpdateTab(0);
					break;
				case SelectedTab.SILVER:
					UpdateTab(1);
					break;
				case SelectedTab.BRONZE:
					UpdateTab(2);
					break;
				case SelectedTab.STONE:
					UpdateTab(3);
					break;
				case SelectedTab.WOOD:
					UpdateTab(4);
					break;
			}
			
			UpdateRewardInfo();
			ReqLevelList();
		}
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		if(_dragPanelReward != null)
 		{
			_dragPanelReward.RemoveAll();
			_dragPanelReward = null;
		}

		if(_dragPanelLevel != null)
 		{
			_dragPanelLevel.RemoveAll();
			_dragPanelLevel = null;
		}

		if(_lstReward != null)
		{
			_lstReward.Clear();
			_lstReward = null;
		}
		
		if(_lstLevel != null)
		{
			_lstLevel.Clear();
			_lstLevel = null;
		}
		
		_lstOpen = null;
		_lstClosed = null;
		
		_lstTab = null;
		
		_btnClose = null;
	}

	public void Start()
	{
		EventDelegate.Set(_btnClose.onClick, OnClosePopupButtonClicked);
		
		tab = SelectedTab.GOLD;
	}
	
	/// <summary>
	/// Turns on the open art only for the selected index and the closed art for every other index.
	/// Tabs are laid out from x = -181, stepping 92 after the selected tab and after the tab just
	/// before it, and 78 after the others. For index 1 this gives x = -181, -89, 3, 81, 159.
	/// </summary>
	public void UpdateTab(int index)
	{
		int cnt = 0;
		foreach(var item in _lstOpen)
		{
			item.SetActive((cnt == index));
			cnt++;
		}
		
		cnt = 0;
		foreach(var item in _lstClosed)
		{
			item.SetActive((cnt != index));
			cnt++;
		}
		
		Vector2 pos = new Vector2(-181, 0);
		
		for(int i = 0; i < _lstTab.Length; i++)
		{
			_lstTab[i].transform.localPosition = pos;
			if(index == i || index == i + 1)
			{
				pos.x += 92f;
			}
			else
			{
				pos.x += 78f;
			}
		}
	}
	
	public void UpdateRewardList()
	{
		_lstReward.Clear();
		
		// Each tab reads its own key, 10002 to 10006. If the key is missing, the list is left
		// empty.
		switch(tab)
		{
			case SelectedTab.GOLD:
				if(LPGameData.instance._dicTreasureBoxInfo.ContainsKey(10002))
				{
					_lstReward.AddRange(LPGameData.instance._dicTreasureBoxInfo[10002]);
				}
				break;
			case SelectedTab.SILVER:
				if(LPGameData.instance._dicTreasureBoxInfo.ContainsKey(10003))
				{
					_lstReward.AddRange(LPGameData.instance._dicTreasureBoxInfo[10003]);
				}
				break;
			case SelectedTab.BRONZE:
				if(LPGameData.instance._dicTreasureBoxInfo.ContainsKey(10004))
				{
					_lstReward.AddRange(LPGameData.instance._dicTreasureBoxInfo[10004]);
				}
				break;
			case SelectedTab.STONE:
				if(LPGameData.instance._dicTreasureBoxInfo.ContainsKey(10005))
				{
					_lstReward.AddRange(LPGameData.instance._dicTreasureBoxInfo[10005]);
				}
				break;
			case SelectedTab.WOOD:
				if(LPGameData.instance._dicTreasureBoxInfo.ContainsKey(10006))
				{
					_lstReward.AddRange(LPGameData.instance._dicTreasureBoxInfo[10006]);
				}
				break;
		}
	}
	
	public void UpdateRewardInfo()
	{
		UpdateRewardList();
		
		// Rewards are shown in rows of seven. With 16 rewards, remain is 2 and lineCount is 3.
		// Rows 0 and 1 take seven rewards each, and row 2 takes items 14–15 with the flag set to
		// true.
		int remain = _lstReward.Count % 7;
		
		int lineCount = remain > 0 ? _lstReward.Count / 7 + 1 : _lstReward.Count / 7;
		
		Logger.Log("remain  : " + remain + ", lineCount : " + lineCount);
		
		_dragPanelReward.RemoveAll();
		_dragPanelReward.transform.localPosition = new Vector3(-15, 28);
		// Puts the scroll panel one depth above this popup's panel, and resets its position and
		// clip offset before the rows are created.
		_dragPanelReward.panel.depth = _panel.depth + 1;
		_dragPanelReward.panel.clipOffset = new Vector2(0, 0);

		_dragPanelReward.Init(lineCount,
							  delegate (LPUIListItem item, int index) {
								  if(0 <= index && index < lineCount)
								  {
									  TreasureBoxRewardListItem newItem = (TreasureBoxRewardListItem)item;
									  
									  if(index == lineCount - 1 && remain > 0)
									  {
										  newItem.SetInfo(_lstReward.GetRange(index * 7, remain), true);
									  }
									  else
									  {
										  newItem.SetInfo(_lstReward.GetRange(index * 7, 7), false);
									  }
								  }
							  }, 
							  null);
	}
	
	public void ReqLevelList()
	{
		LobbyUIControl.instance.SetEnableInput(false);
		
		int itemID = 0;
		
		// Each tab maps to an ingredient id from 35 to 39.
		switch(tab)
		{
			case SelectedTab.GOLD:
				itemID = 35;
				break;
			case SelectedTab.SILVER:
				itemID = 36;
				break;
			case SelectedTab.BRONZE:
				itemID = 37;
				break;
			case SelectedTab.STONE:
				itemID = 38;
				break;
			case SelectedTab.WOOD:
				itemID = 39;
				break;
		}
		
		REQ_SpecificIngredientContainsLevelIds req = new REQ_SpecificIngredientContainsLevelIds();
		req.ingrId = (uint)itemID;
		NetworkController.instance.HttpAsyncCall(req, false, false);
	}
	
	public void OnSpecificIngredientContainsLevelIds(RES_SpecificIngredientContainsLevelIds msg)
	{
		Logger.Log("RES_SpecificIngredientContainsLevelIds");
		// Replaces the previous tab's levels with the ids from this response.
		_lstLevel.Clear();
		foreach(var id in msg.ids)
		{
			Logger.Log("id = " + id);
			_lstLevel.Add((int) id);
		}
		
		UpdateLevelInfo();
	}
	
	public void UpdateLevelInfo()
	{
		_dragPanelLevel.RemoveAll();
		_dragPanelLevel.transform.localPosition = new Vector3(140, -443);
		_dragPanelLevel.panel.depth = _panel.depth + 1;
		_dragPanelLevel.panel.clipOffset = new Vector2(0, 0);

		_dragPanelLevel.Init(_lstLevel.Count,
							  delegate (LPUIListItem item, int index) {
								  if(0 <= index && index < _lstLevel.Count)
								  {
									  TreasureBoxLevelListItem newItem = (TreasureBoxLevelListItem)item;
								      // Each row gets this popup so that a click can report its
								      // level back to it.
								      newItem.SetInfo(_lstLevel[index], this);
								  }
							  }, 
							  null);
	}
	public void OnLevelButtonClicked(int level)
	{
		Logger.Log("OnLevelButtonClicked : " + level);
		
		// The move happens only if the player confirms the dialog.
		LPCommonDialog.ShowOkay(Localization.Get("lb_treasurebox_move"), delegate { TraceLevels(level); }, null, false);
	}
	
	private void TraceLevels(int level)
	{
		Logger.Log("TraceLevels");
		// Does nothing when no HorizontalStageController exists.
		if(HorizontalStageController.instance)
		{
			LobbyUIControl.instance.SetEnableInput(false);
			
			// After every open popup has closed, the code switches the UI state, shows the stage
			// map, and scrolls to the level's stage index using 10f. Input is turned back on when
			// the scroll finishes.
			LobbyUIControl.instance._popupMgr.CloseAllEnablePopup(delegate() {
				
				LobbyUIControl.instance.uiState = UIState.TopNBottom;
				HorizontalStageController.instance.ShowContents(true);
	            HorizontalStageController.instance.GoToPosition( HorizontalStageController.instance.GetStageIndex(level), 10f, delegate() {
					
					LobbyUIControl.instance.SetEnableInput(true);
				});
			});
		}
	}
	
	/// <summary>
	/// The tab buttons only assign tab, so clicking the tab that is already shown changes nothing.
	/// </summary>
	public void OnGoldButtonClicked()
	{
		Logger.Log("OnGoldButtonClicked");
		
		tab = SelectedTab.GOLD;
	}
	
	public void OnSilverButtonClicked()
	{
		Logger.Log("OnSilverButtonClicked");
		
		tab = SelectedTab.SILVER;
	}
	
	public void OnBronzeButtonClicked()
	{
		Logger.Log("OnBronzeButtonClicked");
		
		tab = SelectedTab.BRONZE;
	}
	
	public void OnStoneButtonClicked()
	{
		Logger.Log("OnStoneButtonClicked");
		
		tab = SelectedTab.STONE;
	}
	
	public void OnWoodButtonClicked()
	{
		Logger.Log("OnWoodButtonClicked");
		
		tab = SelectedTab.WOOD;
	}
}
