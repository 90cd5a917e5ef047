/*
 * Draws one row of the treasure island list, putting content in either a left or a right layout
 * depending on whether the row index is even. Index 0 of every paired array is used on even rows
 * and index 1 on odd rows, and the unused side is blanked. SetInfo fills the island image, name,
 * box count, coin total, the friend photos or a no-friends marker, and a joined marker. The enter
 * button either requests the island list and opens the join popup, opens details for the joined
 * island, or shows a refusal message.
 */
using UnityEngine;

/// <summary>
/// 보물섬 목록 항목
/// TreasureIslandPopup 에서 호출됨
/// </summary>
public class TreasureIslandListItem : LPUIListItem
{
	[SerializeField]
	private TreasureIslandPopup _popup;

	[SerializeField]
	private UITexture[] _textureIsland;
	[SerializeField]
	private UILabel[] _labelName;
	[SerializeField]
	private UILabel[] _labelBox;
	[SerializeField]
	private UILabel[] _labelCoin;

	[SerializeField]
	private HorizontalPhotoBox[] _photoBox;

	[SerializeField]
	private GameObject _goLeft;
	[SerializeField]
	private GameObject _goRight;

	[SerializeField]
	private GameObject[] _goNoFriends;

	[SerializeField]
	private GameObject[] _goJoined;

	/// <summary>
	/// Set in SetInfo and used as the request parameter when entering.
	/// </summary>
	private int _islandType;

	private bool _isEven;
	public bool isEven
	{
		get { return this._isEven; }
		// True shows _goLeft and hides _goRight; false does the opposite.
		set
		{
			this._isEven = value;
			if (_isEven)
			{
				this._goLeft.SetActive(true);
				this._goRight.SetActive(false);
			}
			else
			{
				this._goLeft.SetActive(false);
				this._goRight.SetActive(true);
			}
		}
	}

	/// <summary>
	/// True when the joined type passed in by the list popup equals this island's type.
	/// </summary>
	public bool _isJoined;

	private void OnDestroy ()
	{
		RemoveAll();

		this._popup = null;
		this._textureIsland = null;
		this._labelName = null;
		this._labelBox = null;
		this._labelCoin = null;
		this._goLeft = null;
		this._goRight = null;
		this._goNoFriends = null;
		this._goJoined = null;
	}

	/// <summary>
	/// Clears both photo boxes so photos from an earlier row are not left over when this item is
	/// reused.
	/// </summary>
	private void RemoveAll()
	{
		this._photoBox[0].RemoveAll();
		this._photoBox[1].RemoveAll();
	}

	public void SetInfo(int index, int joinedType, LPGameData.IslandInfo info, TreasureIslandPopup popup)
	{
		RemoveAll();

		_popup = popup;
		_islandType = info._islandType;

		// Row 0 uses the left layout, row 1 the right, and so on.
		isEven = (index % 2 == 0 );

		var lstFriend = info.GetFriendsOnIsland();

		Logger.Log("joinedType  : " + joinedType + ", _islandType : " + _islandType);
		_isJoined = joinedType == info._islandType;

		if (_isEven)
		{
			// The image name pads the type to three digits, for example type 7 loads
			// TreasureIsland_007.
			this._textureIsland[0].mainTexture = (
					LPDownload.instance.Load(LPDownload.eResourceType.IMAGEDATA,
						string.Format ("TreasureIsland_{0:000}", info._islandType))
					as Texture2D);
			this._textureIsland[1].mainTexture = null;
			this._labelName[0].text = Localization.Get(info._strName);
			this._labelName[1].text = string.Empty;
			this._labelBox[0].text = info.totalBoxCount.ToString();
			this._labelBox[1].text = string.Empty;
			// "n0" formats the total with group separators and no decimals, for example 12345
			// becomes 12,345 in cultures that use commas.
			this._labelCoin[0].text = info._totalCoin.ToString("n0");
			this._labelCoin[1].text = string.Empty;
			if(lstFriend.Count > 0)
			{
				this._photoBox[0].gameObject.SetActive(true);
				// Both no-friends markers are hidden whenever there are friends to show.
				this._goNoFriends[0].SetActive(false);
				this._goNoFriends[1].SetActive(false);
				this._photoBox[0].SetPhoto(lstFriend, HorizontalPhotoBox.ArrangeType.Five, HorizontalPhoto.FrameType.None, isEven);
			}
			else
			{
				this._photoBox[0].gameObject.SetActive(false);
				this._goNoFriends[0].SetActive(true);
				this._goNoFriends[1].SetActive(false);
			}
			this._goJoined[0].SetActive(_isJoined);
		}
		else
		{
			this._textureIsland[0].mainTexture = null;
			this._textureIsland[1].mainTexture = (
				LPDownload.instance.Load(LPDownload.eResourceType.IMAGEDATA,
					string.Format("TreasureIsland_{0:000}", info._islandType))
				as Texture2D);
			this._labelName[0].text = string.Empty;
			this._labelName[1].text = Localization.Get(info._strName);
			this._labelBox[0].text = string.Empty;
			this._labelBox[1].text = info.totalBoxCount.ToString();
			this._labelCoin[0].text = string.Empty;
			this._labelCoin[1].text = info._totalCoin.ToString("n0");
			if(lstFriend.Count > 0)
			{
				this._photoBox[1].gameObject.SetActive(true);
				this._goNoFriends[0].SetActive(false);
				this._goNoFriends[1].SetActive(false);
				this._photoBox[1].SetPhoto(lstFriend, HorizontalPhotoBox.ArrangeType.Five, HorizontalPhoto.FrameType.None, isEven);
			}
			else
			{
				this._photoBox[1].gameObject.SetActive(false);
				this._goNoFriends[0].SetActive(false);
				this._goNoFriends[1].SetActive(true);
			}
			this._goJoined[1].SetActive(_isJoined);
		}
	}

	#region button action
	public void OnEnterButtonClicked()
	{
		Logger.Log("OnEnterButtonClicked");
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		// The branch order matters: isIslandFinished is checked before the joined state, so a
		// joined island still goes to the join flow when that flag is set.
		if (LPCommon.instance.isIslandFinished)
		{
			LobbyUIControl.instance.SetEnableInput(false);
			REQ_TreasureIslandList req = new REQ_TreasureIslandList();
			req.treasureIslandTypeId = _islandType;
			NetworkController.instance.HttpAsyncCall(req, false, false, true, false);
			// Registers what to do on the response: update the island data, then open the join
			// popup for this island type.
			LPPopupController.instance.AddNextOnRes(
				req,
				(msg) =>
				{
					LPGameData.instance.UpdateIslandInfo(msg as RES_TreasureIslandList);
					LobbyUIControl.instance._popupMgr.ShowTreasureJoinPopup(_islandType, null);
				});
		}
		else if (_isJoined)
		{
			LobbyUIControl.instance.RequestTreasureIslandDetailInfo();
		}
		else
		{
			// Reached when islands are not finished and this island is not the joined one.
			LPCommonDialog.ShowOkay(Localization.Get ("lb_treasure_joinedalready_b"), null, null, false); 
		}
	}
	#endregion
}
