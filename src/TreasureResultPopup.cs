/*
 * Shows the end-of-event result for a treasure island from the server's end notification. SetInfo
 * loads the localized island title and shows the clear or failed message for the player's rank. It
 * counts the player's coin and treasure-box rewards, animates those counts and collects board
 * members with no user data yet. It then either builds the rank list right away or only after that
 * user data is fetched. UpdateInfo fills the list with TreasureRankListItem rows and resets the
 * scroll one second later through a coroutine, and closing restores the lobby state depending on
 * which popups are open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TreasureResultPopup : LPCommonPopup {

	[SerializeField]
	private UITexture _textureTitle = null;

	[SerializeField]
	private GameObject _goClear = null;
	[SerializeField]
	private GameObject _goFailed = null;

	[SerializeField]
	private UIScrollView _scroll = null;
	[SerializeField]
	private UILabel[] _labelDesc = null;
	[SerializeField]
	private Counter _countCoin = null;
	[SerializeField]
	private Counter _countBox = null;
	[SerializeField]
	private GameObject[] _goReward = null;
	[SerializeField]
	public UIDraggablePanel2 _dragPanel = null;
	[SerializeField]
	private GameObject _goResult = null;

	

	/// <summary>
	/// Rows for the drag panel; Init clears it and SetInfo appends the notification's board.
	/// </summary>
	List<XDRTreasureIslandRankInfo> _leaderBoard = new List<XDRTreasureIslandRankInfo> ();

    public override void OnDestroy()
    {
        base.OnDestroy();

		if (_dragPanel != null) {
			_dragPanel.RemoveAll ();
			_dragPanel = null; 
		}

		if (_leaderBoard != null) {
			_leaderBoard.Clear ();
			_leaderBoard = null;
		}

		_textureTitle = null;
		_goClear = null;
		_goFailed = null;
		_scroll = null;
		_countCoin = null;
		_countBox = null;
		_goResult = null;
		_labelDesc = null;
		_goReward = null;
    }

	public void Init()
	{
		_goResult.SetActive (false);
		_leaderBoard.Clear ();
		_dragPanel.RemoveAll ();
	}

	public void SetInfo(RES_TreasureIslandEndNotify msg)
	{
		// Japanese gets the "_JP" title image and every other language gets "_EN", so island 3 in
		// English loads "Island_name_03_EN".
		if (LPLocalization.LPLanguage == SystemLanguage.Japanese) {
			_textureTitle.mainTexture = LPDownload.instance.Load (LPDownload.eResourceType.IMAGEDATA, string.Format ("Island_name_{0:00}_JP", msg.islandTypeId)) as Texture2D;
		} else {
			_textureTitle.mainTexture = LPDownload.instance.Load (LPDownload.eResourceType.IMAGEDATA, string.Format ("Island_name_{0:00}_EN", msg.islandTypeId)) as Texture2D;
		}
		_textureTitle.MakePixelPerfect ();

		_goResult.SetActive (true);
		_leaderBoard.AddRange (msg.leaderBoard);
		var myRank = msg.myRank;
		if (msg.isSuccess) {
			_goClear.SetActive (true);
			_goFailed.SetActive (false);
			string rankstr = string.Empty;
			// Ranks 1 to 3 have their own keys; other ranks build "lb_treasure_{rank}th", so rank
			// 4 gives "lb_treasure_4th". With no own-rank entry the key is empty.
			switch (myRank != null ? myRank.rank : 0) {
			case 1:
				rankstr = "lb_treasure_1st";
				break;
			case 2:
				rankstr = "lb_treasure_2nd";
				break;
			case 3:
				rankstr = "lb_treasure_3rd";
				break;
			default:
				rankstr = myRank != null ? string.Format ("lb_treasure_{0}th", msg.myRank.rank.ToString ()) : string.Empty;
				break;
			}
			_labelDesc [0].text = string.Format (Localization.Get ("lb_treasure_clear"), Localization.Get (string.Format ("lb_island_{0:000}", msg.islandTypeId)), Localization.Get (rankstr));
		} else {
			_goClear.SetActive (false);
			_goFailed.SetActive (true);
			// The coin variant of the fail message is used only when the player still earned
			// coins.
			if (myRank != null && myRank.coin > 0) {
				_labelDesc [1].text = string.Format (Localization.Get ("lb_treasure_fail_b"), myRank.coin);
			} else {
				_labelDesc [1].text = Localization.Get ("lb_treasure_fail");
			}
		}

		// Boxes are summed from "Treasurebox" rewards as in TreasureRankListItem, and coins are
		// taken straight from the own-rank entry.
		int totalCountBox =0;
		int totalCoins =0;
		if (myRank != null) {
			Logger.Log ("rank.coin : " + myRank.coin);
			totalCoins = (int)myRank.coin;
			foreach (var item in myRank.rewards)
			{
				var rewardInfo =LPGameData.instance.GetRewardInfo((uint)item.type);
				if(rewardInfo != null)
				{
					LPGameData.ItemInfo info =LPGameData.instance.GetItemInfo(rewardInfo.itemType);
					if(info != null)
					{
						if(info.strType == "Treasurebox")
							totalCountBox += item.amount;
					}
				}
			}
		}
		_goReward [0].SetActive (totalCoins > 0);
		_goReward [1].SetActive (totalCountBox > 0);
		// When both rewards are shown they sit side by side; a single one is centred at x 0. Each
		// counter runs from 0 up to its total.
		if (_goReward [0].activeSelf && _goReward [1].activeSelf) {
			_goReward [0].transform.localPosition = new Vector3 (-65.5f, 48, 0);
			_goReward [1].transform.localPosition = new Vector3 (83f, 48, 0);
			_countCoin.Count (0, totalCoins, 1f);
			_countBox.Count (0, totalCountBox, 1f);
		} else if (_goReward [0].activeSelf) {
			_goReward [0].transform.localPosition = new Vector3 (0, 48, 0);
			_countCoin.Count (0, totalCoins, 1f);
		} else if (_goReward [1].activeSelf) {
			_goReward [1].transform.localPosition = new Vector3 (0, 48, 0);
			_countBox.Count (0, totalCountBox, 1f);
		}
		//추가되어야 할 FriendInfo는. 1. 신규 참가 2. 삭제된 수도 보험 = Island중 user정보로 체크
		List<string> listAddFriendsInfo = new List<string> ();
		// Mids that are neither the player's own nor already in the friends info table need their
		// user data fetched.
		foreach (var item in _leaderBoard) {
			Logger.Log ("item.mid : " + item.mid);
			if (!LPCommon.instance.isMIDMine (item.mid) && !LPGameData.instance._dicFriendsInfo.ContainsKey (item.mid)) {
				listAddFriendsInfo.Add (item.mid);
			}
		}

		// If the treasure level result popup is already showing, the list is built at once and
		// nothing is fetched. Otherwise rows are built only after a successful fetch, and a failed
		// fetch shows an error dialog and no list.
		if (LobbyUIControl.instance._popupMgr.isTreasureLevelResultPopupShown) {
			UpdateInfo ();
		} else {
			LPGameData.instance.UpdateIslandUserInfo (listAddFriendsInfo, (isSuccess) => {
				if (isSuccess) {
					UpdateInfo ();
				} else {
					LPCommonDialog.ShowOkay (Localization.Get("lobby_request_fail"), null, null, false);
				}});
		}
	}

	public void UpdateInfo()
	{	
		long topPoint = 0;

		foreach (var item in _leaderBoard) 
		{
			if (item.point > topPoint)
			{
				topPoint = (long)item.point;
			}
		}
			
		// Rows are filled the same way as in TreasureRankPopup.UpdateInfo, but with a different
		// panel offset and clip.
		_dragPanel.transform.localPosition = new Vector3 (4, -66, 0);
		_dragPanel.panel.depth = _panel.depth + 1;
		_dragPanel.panel.clipOffset = new Vector2 (0, 0);
		_dragPanel.Init(_leaderBoard.Count, (item, index) =>
			{
				if (index >= 0 && index < _leaderBoard.Count)
				{
					TreasureRankListItem mailItem = (TreasureRankListItem)item;
					mailItem.SetInfo(_leaderBoard[index], topPoint,index == _leaderBoard.Count -1);
				}
			});
		// Started by name, so it can also be stopped by that name; ResetPosition runs one second
		// after Init.
		StartCoroutine ("UpdatePosition");
	}
	IEnumerator UpdatePosition()
	{
		yield return new WaitForSeconds (1);
		_dragPanel.ResetPosition ();
	}

    public void OnCloseButtonClicked()
    {
        Logger.Log("OnCloseButtonClicked");

        SetDelegate(() => {
            if (LobbyUIControl.instance)
            {
                // With the treasure main popup open, every open popup is closed and the lobby
                // returns to TopNBottom; otherwise only the UI state is refreshed.
                if (LobbyUIControl.instance._popupMgr.isTreasureMainPopupShown)
                {
                    LobbyUIControl.instance._popupMgr.CloseAllEnablePopup(() =>
                        {
                            LobbyUIControl.instance.uiState = UIState.TopNBottom;
                        });
                }
                else
                {
                    LobbyUIControl.instance.UpdateUIState();
                }
            }}, false);

        OnClosePopupButtonClicked();
    }

	public void OnPlaySound()
	{

		Logger.Log("OnPlaySound");
		LobbyUIControl.instance.SetEnableInput(false);
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
	}
}
