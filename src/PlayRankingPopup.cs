/*
 * Shows a level result's ranking notices one after another and lets the player share whichever
 * notice is on screen. Call SetInfo before ShowPopup. SetInfo fills the level label, centres its
 * background and sets the isRankingChange and isLevelOvertaking flags. ShowPopup gives GoToNext to
 * the base popup as its completion callback. Each GoToNext call consumes one flag and plays that
 * notice's sub-popup animation, and the popup closes once no flags remain.
 */
using System;
using UnityEngine;

//플레이 랭킹 변경 공유 팝업
public class PlayRankingPopup : LPCommonPopup
{
	[SerializeField]
	private UILabel _curLevel;

	[SerializeField]
	private UILabel _rewardPoint;

	[SerializeField]
	private UILabel _notice;

	public ResultRankingUpPopup _rankingUpPopup;
	public ResultBeatLevelPopup _beatLevelPopup;
	public GameObject _levelBG;

	private Action _next = null;

	private enum PlayRankingPopupState
	{
		NONE,
		LEVEL_NOTICE,
		RANK_NOTICE,	
	}

	[SerializeField]
	private LPButton _closeButton;
	[SerializeField]
	private LPButton _shareButton;

	[SerializeField]
	private GameObject _goClose;
	[SerializeField]
	private GameObject _goShare;

	private PlayRankingPopupState state = PlayRankingPopupState.NONE;

	public int curLevel {
		get {
			// Parses the label text back to a number, so it relies on the label holding only
			// digits, as the setter writes it.
			return Convert.ToInt32(_curLevel.text);
		}
		set {
			_curLevel.text = value.ToString();
		}
	}

	public string notice {
		get {
			return _notice.text;
		}
		set {
			_notice.text = value;
		}
	}

	private bool _isTreasure = false;
	/// <summary>
	/// Treasure mode hides the share button and moves close to x = 0. Otherwise close sits at x =
	/// -127 beside share.
	/// </summary>
	public bool isTreasure {
		get { return _isTreasure; }
		set	{
			_isTreasure = value;
			if (_isTreasure) {
				_goShare.SetActive (false);
				_goClose.transform.localPosition = new Vector3 (0f, 88, 0f);
			} else {
				_goShare.SetActive (true);
				_goClose.transform.localPosition = new Vector3 (-127, 88, 0f);
			}
		}
	}

	public override void OnDestroy() 
	{
		base.OnDestroy ();

		_curLevel = null;
		_notice = null;
		_rankingUpPopup = null;
		_beatLevelPopup = null;

		_closeButton = null;
		_shareButton = null;

		_goClose = null;
		_goShare = null;
	}

	public override void ShowPopup(Action completed = null, float completedDelay = 0)
	{
		base.ShowPopup (GoToNext, completedDelay);
		SetButtonEnable (false);
	}

	public void SetButtonEnable(bool enabled)
	{
		_shareButton.enabled = enabled;
		_closeButton.enabled = enabled;
	}

	void HideInfo()
	{
		Logger.Log("HideInfo");
		_rankingUpPopup.gameObject.SetActive(false);
		_beatLevelPopup.gameObject.SetActive(false);
		state = PlayRankingPopupState.NONE;
		notice = string.Empty;
	}

	/// <summary>
	/// Buttons stay disabled while the sub-popup animates. state changes only in the animation
	/// callback, so sharing sees the notice only after it has finished playing. Any state other
	/// than the two notices hides everything.
	/// </summary>
	private void ShowInfo(PlayRankingPopupState nextState)
	{
		if(nextState == PlayRankingPopupState.LEVEL_NOTICE) 
		{
			notice = string.Format(Localization.Get("game_result_notice_level"), _beatLevelPopup.othersCnt.ToString());

			SetButtonEnable(false);
			_beatLevelPopup.ShowBeatLevelAni(()=>{
				SetButtonEnable(true);
				state = PlayRankingPopupState.LEVEL_NOTICE;
			});
		}
		else if (nextState == PlayRankingPopupState.RANK_NOTICE) 
		{
			if (isTreasure == false)
				notice = Localization.Get ("game_result_notice_rank");
			else
				notice = Localization.Get ("game_result_notice_rank_b");
			
			SetButtonEnable(false);
			_rankingUpPopup.ShowRankingUpAni(()=>{
				SetButtonEnable(true);
				state = PlayRankingPopupState.RANK_NOTICE;
			});
		} 
		else 
		{
			HideInfo();
		}
	}

	/// <summary>
	/// Normal play result. It turns off treasure mode first, so the share button is visible again.
	/// </summary>
	public void SetInfo(RES_V250_PlayLevelResult result) 
	{
		Logger.Log("RES_V250_PlayLevelResult isRankingChange = " + result.isRankingChange + " isLevelOvertaking = " + result.isLevelOvertaking);
		isTreasure = false;

		curLevel = (int)result.levelId;
		_curLevel.MakePixelPerfect ();
		Logger.Log ("_curLevel.width = " + _curLevel.width);

		var t = _levelBG.gameObject.transform.localPosition;
		// Shifts the background left by half the label width, for example width 61 gives x = -30
		// under integer division.
		t.x = -_curLevel.width / 2;
		_levelBG.gameObject.transform.localPosition = t;

		// A notice plays only if the server flag is set and its payload object is present.
		isRankingChange = result.isRankingChange && result.oPlayRanking != null;
		isLevelOvertaking = result.isLevelOvertaking && result.oLevelOvertaking != null;

		// Because of the else-if, only oPlayRanking is logged when both objects are missing.
		if (result.oPlayRanking == null) {
			LineSDKController.instance.SendNeloLog ("RES_V250_PlayLevelResult", "oPlayRanking is null", 2, 103);
		} else if (result.oLevelOvertaking == null) {
			LineSDKController.instance.SendNeloLog ("RES_V250_PlayLevelResult", "oLevelOvertaking is null", 2, 103);
		}

		if (result.oRankingRewardInfo != null) {
			_rewardPoint.text = result.oRankingRewardInfo.nRewardAmount.ToString ();
		} else {
			LineSDKController.instance.SendNeloLog ("RES_V250_PlayLevelResult", "oRankingRewardInfo is null", 2, 103);
			_rewardPoint.text = string.Empty;
		}

		if (isRankingChange == true) 
			_rankingUpPopup.SetInfo (result);

		if (isLevelOvertaking == true) 
			_beatLevelPopup.SetInfo (result);
	}

	public void SetInfo(RES_TreasureIslandLevelResult result)
	{
		Logger.Log ("RES_TreasureIslandLevelResult prev = " + result.beforeMyRank + " cur = " + result.afterMyRank);
		isTreasure = true;

		curLevel = (int)LPGameData.instance.GetDisplayLevel (result.levelId);
		_curLevel.MakePixelPerfect ();
		Logger.Log ("_curLevel.width = " + _curLevel.width);

		var t = _levelBG.gameObject.transform.localPosition;
		t.x = -_curLevel.width / 2;
		_levelBG.gameObject.transform.localPosition = t;

		// In treasure results, any difference between the before and after rank counts as a
		// change, and level overtaking never plays.
		isRankingChange = !(result.beforeMyRank == result.afterMyRank);
		isLevelOvertaking = false;

		if (isRankingChange == true) 
			_rankingUpPopup.SetInfo (result);
	}

	private bool isRankingChange = false;
	private bool isLevelOvertaking = false;

	/// <summary>
	/// The ranking notice has priority over level overtaking. Each flag is cleared before its
	/// notice plays, so the next call moves on. HideInfo first hides both sub-popups and resets
	/// state.
	/// </summary>
	public void GoToNext() {
		Logger.Log ("GoToNext");
		if(isRankingChange)
		{
			HideInfo ();
			isRankingChange = false;
			_rankingUpPopup.gameObject.SetActive(true);
			ShowInfo(PlayRankingPopupState.RANK_NOTICE);
		}
		else if(isLevelOvertaking)
		{
			HideInfo ();
			isLevelOvertaking = false;
			_beatLevelPopup.gameObject.SetActive(true);
			ShowInfo(PlayRankingPopupState.LEVEL_NOTICE);
		}
		else
		{
			OnClosePopupButtonClicked();
		}
	}
		
	public void OnCloseButtonClicked()
	{
		// The enabled check ignores taps while an animation runs. If GoToNext closes the popup,
		// the buttons stay disabled.
		if(_closeButton.enabled)
		{
			SetButtonEnable (false);
			GoToNext ();
		}
	}

	public void OnShareButtonClicked()
	{
		Logger.Log ("OnShareButtonClicked state = " + state);
		if(_shareButton.enabled)
		{
			SetButtonEnable (false);
			// Uses the state left by the last finished animation to pick which sub-popup shares.
			// With NONE nothing is shared and the buttons stay disabled.
			if(state == PlayRankingPopupState.RANK_NOTICE)
			{
				_rankingUpPopup.ShareRankingUp(_curLevel.text, null, ()=> {
					SetButtonEnable (true);
				});
			}
			else if(state == PlayRankingPopupState.LEVEL_NOTICE)
			{
				_beatLevelPopup.ShareBeatLevel(_curLevel.text, null, ()=> {
					SetButtonEnable (true);
				});
			}
		}
	}

	public void OnPlayButtonSound()
	{
		Logger.Log ("OnPlayButtonSound");
		Speaker.instance.Play (SoundTags.LB_FX_COMMON_CLOSE);
	}
}
