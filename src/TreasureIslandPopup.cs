/*
 * Lists treasure islands in a scrolling panel and hosts buttons for help, the treasure box popup
 * and messages. UpdateInfo copies the island list from LPGameData, rebuilds the drag panel and
 * passes the joined type to each TreasureIslandListItem. Opening the popup switches to the island
 * music, and closing it refreshes lobby UI state and restores the lobby music.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 보물섬 목록 팝업
/// LobbyUIControl 에서 호출됨
/// </summary>
public class TreasureIslandPopup : LPCommonPopup
{
	[SerializeField]
	private UIPanel _upperPanel;
	[SerializeField]
	private UIDraggablePanel2 _dragPanel;

	/// <summary>
	/// Snapshot of LPGameData's island list; rows index into it.
	/// </summary>
	private List<LPGameData.IslandInfo> _lstIsland = new List<LPGameData.IslandInfo>();

	public override void ShowPopup(System.Action completed = null, float completedDelay = 0)
	{
		base.ShowPopup(completed, completedDelay);

		Speaker.instance.PlayMusic(SoundTags.BGM_IslandLobby);
	}

	public void OnDestroy ()
	{
		if (_lstIsland != null)
		{
			_lstIsland.Clear();
			_lstIsland = null;
		}
		if (this._dragPanel != null)
		{
			this._dragPanel.RemoveAll();
			this._dragPanel = null;
		}
		base.OnDestroy();
	}

	/// <summary>
	/// Only forwards to UpdateInfo with the same type.
	/// </summary>
	public void SetInfo(int type=0)
	{
			UpdateInfo(type);
	}

	/// <summary>
	/// type is the joined island type given to every row; the default 0 is compared with each
	/// island's type the same way as any other value.
	/// </summary>
	public void UpdateInfo(int type=0)
	{
		_lstIsland.Clear();
		_lstIsland.AddRange (LPGameData.instance.GetIslandList ());

		_dragPanel.RemoveAll();
		_dragPanel.transform.localPosition = new Vector3(0f, -265f, 0f);
		// The list draws above this popup's panel, and _upperPanel one step higher so it stays
		// over the scrolled rows.
		_dragPanel.panel.depth = this._panel.depth + 1;
		_upperPanel.depth = this._panel.depth+2;

		_dragPanel.panel.clipOffset = new Vector2(0f, 0f);

		_dragPanel.Init
		(
			_lstIsland.Count,
			(item, index) =>
			{
				// Ignores callbacks for rows outside the current island list.
				if (index >= 0 && index < _lstIsland.Count)
				{
					var _item = (TreasureIslandListItem)item;
					_item.SetInfo(index, type, _lstIsland[index], this);
				}
			},
			null
		);
	}

	#region button action
	public void OnCloseButtonClicked()
	{
		Logger.Log("OnCloseButtonClicked");
		SetDelegate(delegate() {
			if (LobbyUIControl.instance)
				LobbyUIControl.instance.UpdateUIState();

			Speaker.instance.PlayMusic(SoundTags.LobbyMusic);
		});
		OnClosePopupButtonClicked();
	}

	/// <summary>
	/// Only writes a log entry.
	/// </summary>
	public void OnCoinButtonClicked()
	{
		Logger.Log("OnShipButtonClicked");
	}

	public void OnPlaySound()
	{
		Logger.Log("OnPlaySound");
		LobbyUIControl.instance.SetEnableInput(false);
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
	}

	public void OnInfoButtonClicked()
	{
		Logger.Log ("OnInfoButtonClicked");
		LobbyUIControl.instance.SetEnableInput(true);
		LineSDKController.instance.ShowBoardWithTermId("LGLP2_TreasureIsland", Localization.Get("lobby_help"));
	}

	public void OnButtonTreasureBox()
	{
		Logger.Log("OnButtonTreasureBox");
		LobbyUIControl.instance.SetEnableInput(false);
		LobbyUIControl.instance._popupMgr.ShowTreasureBoxPopup(null);
		// Sets the lobby UI state to None after asking for the treasure box popup.
		LobbyUIControl.instance.uiState = UIState.None;
	}

	public void OnButtonCreate()
	{
		Logger.Log("OnButtonCreate");
		LobbyUIControl.instance.OnMessageButtonClicked();
	}

	#endregion
}
