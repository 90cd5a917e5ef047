/*
 * Shows the leaderboard popup for one treasure island. Init clears the photo rows, the board list,
 * the drag panel and the reward slots; SetInfo is then called with the island type, score,
 * position, board and member levels. SetInfo fills the island art, the coin and box rewards, the
 * goal progress and the position dividers. It then calls UpdateInfo, which builds the scrolling
 * rank list through TreasureRankListItem, and UpdatePhoto, which places member photos into three
 * rows by level. The close and sound handlers return control to the lobby UI.
 */
using UnityEngine;
using System.Collections.Generic;

public class TreasureRankPopup : LPCommonPopup {

	[SerializeField]
	private UITexture _textureIsland = null;
	[SerializeField]
	private UILabel _labelRewardCoin = null;
	[SerializeField]
	private Transform[] _transPhoto = null;
	[SerializeField]
	private GameObject[] _goRewardBox = null;
	[SerializeField]
	private UILabel[] _labelRewardBox = null;
	[SerializeField]
	private GameObject _goIsland = null;
	[SerializeField]
	private GameObject _goLineCoin = null;
	[SerializeField]
	private GameObject _goLineBox = null;
	[SerializeField]
	private UILabel _labelProgress = null;
	[SerializeField]
	private UIProgressBar _progress = null;
	/// <summary>
	/// Backing value for rewardCoin, whose setter also writes the formatted label, so 12000 becomes
	/// "x12,000".
	/// </summary>
	double _rewardCoin = 0;

	public double rewardCoin {
		get {
			return _rewardCoin;
		}
		set {
			_rewardCoin = value;
			_labelRewardCoin.text = string.Format ("x{0}", _rewardCoin.ToString ("n0"));
		}
	}

	[SerializeField]
	private UIDraggablePanel2 _dragPanel = null;

	[SerializeField]
	private HorizontalPhotoBox _photoA = null;
	[SerializeField]
	private HorizontalPhotoBox _photoB = null;
	[SerializeField]
	private HorizontalPhotoBox _photoC = null;

    /// <summary>
    /// Init clears this list and SetInfo appends to it, so Init has to run before each SetInfo or
    /// rows pile up.
    /// </summary>
    List<XDRTreasureIslandRankInfo> _leaderBoard = new List<XDRTreasureIslandRankInfo> ();
	int _islandType = 0;
	double _curScore = 0; 

	[SerializeField]
	private GameObject[] _goLine = null;


    public override void OnDestroy()
    {
        base.OnDestroy();

		// Runs before the photo boxes are nulled, because it dereferences all three.
		RemoveAllPhoto();

		_photoA = null;
		_photoB = null;
		_photoC = null;
		if (_dragPanel !=null) {
			_dragPanel.RemoveAll ();
			_dragPanel = null;
		}
		if (_leaderBoard != null) {
			_leaderBoard.Clear ();
			_leaderBoard = null;
		}

		_textureIsland = null;
		_labelRewardCoin = null;
		_transPhoto = null;
		_goRewardBox = null;
		_goIsland = null;
		_goLineCoin = null;
		_goLineBox = null;
		_labelRewardBox = null;
		_labelProgress = null;
		_progress = null;
		_goLine = null;
    }

	public void RemoveAllPhoto()
	{
		_photoA.RemoveAll ();
		_photoB.RemoveAll ();
		_photoC.RemoveAll ();
	}

	public void Init()
	{
		RemoveAllPhoto ();
		_leaderBoard.Clear();
		_dragPanel.RemoveAll ();

		foreach (var item in _goRewardBox) {
			item.SetActive (false);
		}
		_goIsland.SetActive (false);
		_goLineCoin.SetActive (false);
		_goLineBox.SetActive (false);

		_labelProgress.text = string.Format ("{0} / {1}", 0, 0);
		_progress.value = 0;
	}

	public void SetInfo(int islandType, double curscore, int curPos,List<XDRTreasureIslandRankInfo> leaderBoard,Dictionary<string, uint> membersLastActivityLevelId)
    {

		Logger.Log ("curPos : " + curPos);
		// Divider i is shown once curPos reaches i + 1, so curPos 2 shows dividers 0 and 1 and
		// hides 2; _goLine needs at least three entries.
		for (int i = 0; i < 3; i++) {
			_goLine [i].SetActive (curPos >= (i + 1) );
		}

		_goIsland.SetActive (true);
		// Island art is loaded by a three-digit zero-padded id, so type 7 loads
		// "TreasureIsland_007".
		_textureIsland.mainTexture = LPDownload.instance.Load (LPDownload.eResourceType.IMAGEDATA, string.Format("TreasureIsland_{0:000}",islandType)) as Texture2D;
		_leaderBoard.AddRange (leaderBoard);
		// info is dereferenced with no null check, so the island type must exist in game data.
		LPGameData.IslandInfo info =LPGameData.instance.GetIslandInfoByType(islandType);
		if (info._totalCoin > 0) {
			_goLineCoin.SetActive (true);
			rewardCoin = info._totalCoin;
		}
		if (info.totalBoxCount > 0) {
			_goLineBox.SetActive (true);
			// Box grades map to slots 1 to 5, gold through wood; slot 0 is never turned on here,
			// only turned off in Init.
			if (info.goldCount > 0) {
				_goRewardBox [1].SetActive (true);
				_labelRewardBox [1].text = string.Format ("x{0}", info.goldCount);
			}
			if (info.silverCount > 0) {
				_goRewardBox [2].SetActive (true);
				_labelRewardBox [2].text = string.Format ("x{0}", info.silverCount);
			}
			if (info.bronzeCount > 0) {
				_goRewardBox [3].SetActive (true);
				_labelRewardBox [3].text = string.Format ("x{0}", info.bronzeCount);
			}
			if (info.stoneCount > 0) {
				_goRewardBox [4].SetActive (true);
				_labelRewardBox [4].text = string.Format ("x{0}", info.stoneCount);
			}
			if (info.woodCount > 0) {
				_goRewardBox [5].SetActive (true);
				_labelRewardBox [5].text = string.Format ("x{0}", info.woodCount);
			}
		}

		// Active slots are stacked upward from y = -123 in 50-unit steps, starting at slot 5. With
		// only gold and wood active, wood sits at -123 and gold at -73.
		Vector3 initPos = new Vector3 (183,-123,0);
		for (int i = 5; i >= 0 ; i--) {
			if (_goRewardBox[i].activeSelf == true) {
				_goRewardBox [i].transform.localPosition = initPos;
				initPos.y += 50f;
			}
		}

		// Progress is curscore over the island goal; a goal of 0 leaves the bar empty.
		if (info._goal > 0) {
			_progress.value = (float)curscore / (long)info._goal;
		} else {
			_progress.value = 0;
		}
		_labelProgress.text = string.Format ("{0} / {1}", curscore, info._goal);
		UpdateInfo ();
		UpdatePhoto (islandType, membersLastActivityLevelId);
    }

	public void UpdateInfo()
    {
		Logger.Log ("_leaderBoard.Count  :" + _leaderBoard.Count);

		// The highest point on the board is handed to every row to scale its bar; an empty board
		// leaves it at 0.
		long topPoint = 0;

		foreach (var item in _leaderBoard) 
		{
			if (item.point > topPoint)
			{
				topPoint = (long)item.point;
			}
		}
			

		_dragPanel.transform.localPosition = new Vector3 (4, -58, 0);
		// Placed one depth above the popup's own panel so the list draws over it.
		_dragPanel.panel.depth = _panel.depth + 1;
		_dragPanel.panel.clipOffset = new Vector2 (0, 12);
        // The callback fills whichever item the panel hands it for an index and ignores
        // out-of-range indices; only the last index hides its divider.
        _dragPanel.Init(_leaderBoard.Count, (item, index) =>
            {
                if (index >= 0 && index < _leaderBoard.Count)
                {
                    TreasureRankListItem mailItem = (TreasureRankListItem)item;
					mailItem.SetInfo(_leaderBoard[index], topPoint,index == _leaderBoard.Count -1);
                }
            });
		_dragPanel.ResetPosition ();
    }

	public void UpdatePhoto(int islandType, Dictionary<string, uint> membersLastActivityLevelId)
	{
		// Cleared first, so any group with no members ends up empty; without island info, all rows
		// simply stay cleared.
		RemoveAllPhoto ();

		List<string> listFirstMid = new List<string>();//3단계를 만족하지 못한경우는 측정 불가
		List<string> listSecondMid = new List<string> ();
		List<string> listThirdMid = new List<string> ();

		LPGameData.IslandInfo islandInfo =LPGameData.instance.GetIslandInfoByType(islandType);
		if (islandInfo != null) {
			double sLevelIndex = islandInfo._levelinfo.firstLevel;
			// Members are grouped by how many levels past the island's first level their last
			// activity is. A gap of 0, 1 or 2 goes to photo row A, B or C, and any other gap is
			// logged and dropped. For example, with a first level of 10, a member at level 12 has
			// a gap of 2 and goes to _photoC.
			foreach (var islandUserInfo in membersLastActivityLevelId.Keys) {
				double gap = membersLastActivityLevelId [islandUserInfo];
				gap -= sLevelIndex;
				if (gap >= 0 && gap < 3) {
					switch((int)gap){
					case 0: listFirstMid.Add(islandUserInfo);break;
					case 1: listSecondMid.Add(islandUserInfo);break;
					case 2: listThirdMid.Add(islandUserInfo);break;
					};
				}
				else
				{
					Logger.Log(string.Format("Out of Range first : {0} , Level : {1}", sLevelIndex,membersLastActivityLevelId[islandUserInfo]));
				}
			}

			if(listFirstMid.Count>0)
				_photoA.SetPhoto (listFirstMid, HorizontalPhotoBox.ArrangeType.Normal, HorizontalPhoto.FrameType.Normal, false, false);

			if(listSecondMid.Count>0)
				_photoB.SetPhoto (listSecondMid, HorizontalPhotoBox.ArrangeType.Normal, HorizontalPhoto.FrameType.Normal, false, false);

			if(listThirdMid.Count>0)
				_photoC.SetPhoto (listThirdMid, HorizontalPhotoBox.ArrangeType.Normal, HorizontalPhoto.FrameType.Normal, false, false);
		}
	}

    public void OnCloseButtonClicked()
    {
        Logger.Log("OnCloseButtonClicked");

        // The lobby UI refresh is registered as the popup's delegate before the close call.
        SetDelegate(() => {
            if (LobbyUIControl.instance)
            {
                LobbyUIControl.instance.UpdateUIState();
            }}, false);

        OnClosePopupButtonClicked();
    }

	public void OnPlaySound()
	{
		Logger.Log("OnPlaySound");
		// Lobby input is switched off before the confirm sound plays.
		LobbyUIControl.instance.SetEnableInput(false);
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
	}
}
