/*
 * Drives the end-of-level result popup for three game modes (normal, event and bonus). One of
 * SetLevelInfo, SetBonusInfo or SetEventInfo is called first: through InitPopup it picks the mode
 * layout and title, then it sets up a hidden clear or fail state in which buttons are scaled to
 * zero and disabled and counters are zeroed. ShowResultEff is called afterwards and runs a
 * coroutine that plays the title, medal and counter effects and grows the buttons in. Only at the
 * end does it re-enable the buttons, the close button included, and it runs the caller's callback
 * part way through. The button handlers then set the LPCommon navigation flags and either close
 * the popup, restart the level or send a purchase request to skip the failed level.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using XDR;

public class LevelResultPopup : LPCommonPopup
{	
	public UIScrollView _scroll;
	public UILabel _curLevel;
	public Counter _countScore;
	/// <summary>
	/// Target value for _countScore, stored by SetScore and counted up from zero in
	/// ShowClearLevelEff (normal mode only).
	/// </summary>
	private int _score;
	public Counter[] _countCoin;
	/// <summary>
	/// Target value for every active _countCoin counter, stored by SetCoin and counted up in
	/// ShowClearLevelEff (bonus mode only).
	/// </summary>
	private int _coin;
	
	public UIButton _nextLevelButton;
	public UIButton _retryLevelButton;
	public UIButton _restartLevelButton;
	public UIButton _bonusLevelButton;
	public UIButton _menualButton;
	public UIButton _jumpButton;
	public UIButton _closeButton;
	public UIButton _eventOKButton;

	public Animation _clearTitleAni;
	public Animation _clearMedalAni;
	public Animation _failTitleAni;
	public Animation _haloAni;
	
	public GameObject _normalTitle;
	public GameObject _normalContents;
	public GameObject _normalBottom;

	public GameObject _bonusTitle;
	public GameObject _bonusContents;
	public GameObject _bonusBottom;
	
	public GameObject _anchorClear;
	public GameObject _anchorFail;
	public GameObject _anchorHalo;
	
	public GameObject[] _clearButtonAni;
	public GameObject[] _failButtonAni;
	public GameObject[] _bonusMedalAni;

	public UISprite _clearMedal;
	public UISprite _lightFail;
	
	public GameObject _lineLogin;
	public GameObject _emptyRank;
	public GameObject _rankingListItem;
	
	public UIGrid _grid;
	public UISprite _levelTitle;
	public UISprite _eventTitle;

	public UISprite _heartBreak;
	public UISpriteAnimation _heartBreakAnim;
	public ParticleSystem _clearParicle;

    public UILabel _eventDesciption;
    public GameObject _eventClearPoint;
	public GameObject _eventBottom;

	public GameObject _minimon;
	public GameObject _scaleMinimon;
	public UITexture _imageMinimon;

	public GameObject _minimonBonus;
	public GameObject _scaleMinimonBonus;
	public UILabel _labelRatio;
	public Counter _countBonus;
	
	public UILabel _clearPoint;

	#region thief event Image
	[SerializeField]
	private GameObject _goFailImage = null;
	
	[SerializeField]
	private GameObject _goFailImageThiefEvent = null;
	
	[SerializeField]
	private GameObject _goCompleteImage = null;
	
	[SerializeField]
	private GameObject _goCompleteImageThiefEvent = null;
	#endregion

	private int _level;
	/// <summary>
	/// Bonus medal count clamped to 0..4 by SetBonusInfo; InitComplete shows the bonus medal
	/// objects whose index is below it.
	/// </summary>
	private int _prevMedal;
	/// <summary>
	/// Set from the event result and read by OnEventOKButtonClicked to decide whether an
	/// end-of-event dialog comes before returning to the lobby.
	/// </summary>
	private uint _clearRewardAmount;

	/// <summary>
	/// Goods number of the level-skip item, stored by InitFail and sent by RequestJumpLevel; 0 when
	/// the fail result carried no skip goods.
	/// </summary>
	private uint _goodsNo;

	private GameMode _mode;
	/// <summary>
	/// Setting the mode switches which title, contents and bottom groups are visible, so it must
	/// run before any mode-specific setup. Event uses the normal title and contents but hides the
	/// normal bottom. Bonus turns the halo animation off and lifts its anchor to y = 50 instead of
	/// 10.
	/// </summary>
	public GameMode mode {
		get {
			return _mode;
		}

		set {
			_mode = value;
			switch (mode) {
			case GameMode.Normal:
				_normalTitle.SetActive(true);
				_normalContents.SetActive(true);
				_normalBottom.SetActive(true);

				_bonusTitle.SetActive(false);
				_bonusContents.SetActive(false);
				_bonusBottom.SetActive(false);

				_eventBottom.SetActive(false);

				_haloAni.enabled = true;
				_anchorHalo.SetActive(true);
				_anchorHalo.transform.localPosition = new Vector3(0, 10, 0);
				break;
			case GameMode.Event:
				_normalTitle.SetActive(true);
				_normalContents.SetActive(true);
				_normalBottom.SetActive(false);

				_bonusTitle.SetActive(false);
				_bonusContents.SetActive(false);
				_bonusBottom.SetActive(false);

				_eventBottom.SetActive(false);

				_haloAni.enabled = true;
				_anchorHalo.SetActive(true);
				_anchorHalo.transform.localPosition = new Vector3(0, 10, 0);
				break;
			case GameMode.Bonus: 
				_normalTitle.SetActive(false);
				_normalContents.SetActive(false);
				_normalBottom.SetActive(false);

				_bonusTitle.SetActive(true);
				_bonusContents.SetActive(true);
				_bonusBottom.SetActive(true);

				_eventBottom.SetActive(false);

				_haloAni.enabled = false;
				_anchorHalo.SetActive(true);
				_anchorHalo.transform.localPosition = new Vector3(0, 50, 0);
				break;
			}
		}
	}

	[SerializeField]
	private UILabel _jumpingCostLabel;
	/// <summary>
	/// The label text doubles as the stored value, so the getter parses whatever the setter last
	/// wrote. A positive cost shows the jump button and hides _menualButton; zero or less does the
	/// reverse. InitFail and ShowClearLevelEff rely on this same test to pick which button to stop
	/// and re-enable.
	/// </summary>
	public int jumpingCost {
		get {
			return Convert.ToInt32(_jumpingCostLabel.text);
		}

		set {
			_jumpingCostLabel.text = value.ToString();
			if(value > 0) {
				_menualButton.gameObject.SetActive(false);
				_jumpButton.gameObject.SetActive(true);
			} else {
				_menualButton.gameObject.SetActive(true);
				_jumpButton.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Cleared and dropped in OnDestroy; no other method in this class touches it.
	/// </summary>
	public LinkedList<Action> _lstResultNext = new LinkedList<Action>();

	/// <summary>
	/// Runs base teardown first, then releases the serialized references, nulling the elements of
	/// the animation arrays one by one and clearing the action list.
	/// </summary>
	public override void OnDestroy ()
	{
		base.OnDestroy ();

		_scroll = null;
		_curLevel = null;
		_countScore = null;
		_countCoin = null;

		_nextLevelButton = null;
		_retryLevelButton = null;
		_restartLevelButton = null;
		_bonusLevelButton = null;
		_menualButton = null;
		_jumpButton = null;
		_closeButton = null;
		
		_jumpingCostLabel = null;

		_eventOKButton = null;

		_clearTitleAni = null;
		_clearMedalAni = null;
		_failTitleAni = null;
		_haloAni = null;

		_normalTitle = null;
		_bonusTitle = null;
		_eventTitle = null;
		_normalContents = null;
		_bonusContents = null;
		_normalBottom = null;
		_bonusBottom = null;
		_eventBottom = null;
		_anchorClear = null;
		_anchorFail = null;
		_anchorHalo = null;
		if(_clearButtonAni != null) {
			for(int i = 0; i < _clearButtonAni.Length; i++) {
				_clearButtonAni[i] = null;
			}
		}
		if(_failButtonAni != null) {
			for(int i = 0; i < _failButtonAni.Length; i++) {
				_failButtonAni[i] = null;
			}
		}
		if(_bonusMedalAni != null) {
			for(int i = 0; i < _bonusMedalAni.Length; i++) {
				_bonusMedalAni[i] = null;
			}
		}

		_lineLogin = null;
		_emptyRank = null;
		_rankingListItem = null;
		_grid = null;

		_levelTitle = null;
		_clearMedal = null;
		_lightFail = null;
		_heartBreak = null;
		_heartBreakAnim = null;
		_clearParicle = null;

        _eventDesciption = null;
        _eventClearPoint = null;

		_minimon = null;
		_scaleMinimon = null;
		_imageMinimon = null;

		_minimonBonus = null;
		_scaleMinimonBonus = null;
		_labelRatio = null;
		_countBonus = null;
		
		_clearPoint = null;

		if(_lstResultNext != null) {
			_lstResultNext.Clear();
			_lstResultNext = null;
		}
	}
	
	/// <summary>
	/// Shared first step of the three Set*Info methods. It empties the ranking grid, locks the
	/// close button until ShowClearLevelEff finishes, and sets mode from the level id. Bonus mode
	/// skips the level title.
	/// </summary>
	public void InitPopup(int level)
	{
		DestroyItem();
		_closeButton.enabled = false;
		_level = level;
		mode = LPCommon.instance.GetGameModeByLevel(_level);
		switch (mode) {
		case GameMode.Bonus: {
			break;
		}
		case GameMode.Normal:
		case GameMode.Event: {
			RefreshTitle(_level);
			break;
		}
		}
	}

	/// <summary>
	/// Event levels are numbered from the event's first level, so an index equal to
	/// LPCommon.EVENT_MIN_LEVEL shows "1". The title is shifted left by half the number's width and
	/// the number sits to its right. For example, with a 40-wide label and a 110-wide title, the
	/// title goes to x = -20 and the number to -20 + 110 / 2.2 = 30.
	/// </summary>
	public void RefreshTitle(int index)
	{
		if(mode == GameMode.Event){
			_curLevel.text = (index - LPCommon.EVENT_MIN_LEVEL + 1).ToString();	
		}
		else{
			_curLevel.text = (index).ToString();	
		}		
		_curLevel.AssumeNaturalSize();
		Vector3 localPos = Vector3.zero;
		switch (mode) {
		case GameMode.Normal: {
			_levelTitle.gameObject.SetActive(true);
			_eventTitle.gameObject.SetActive(false);

			localPos = _levelTitle.transform.localPosition;
			localPos.x = -_curLevel.width / 2f;
			_levelTitle.transform.localPosition = localPos;
			localPos.x += _levelTitle.width / 2.2f;
			_curLevel.transform.localPosition = localPos;
			break;
		}
		case GameMode.Event: {
			_levelTitle.gameObject.SetActive(false);
			_eventTitle.gameObject.SetActive(true);

			localPos = _eventTitle.transform.localPosition;
			localPos.x = -_curLevel.width / 2f;
			_eventTitle.transform.localPosition = localPos;
			localPos.x += _levelTitle.width / 2.2f;
			_curLevel.transform.localPosition = localPos;
			break;
		}
		}
	}
	
	/// <summary>
	/// Each call first resets the minimon to its default position and hides both minimon groups, so
	/// a fail result always leaves them hidden. On a clear with an equipped minimon, its "_Normal"
	/// texture is shown. Normal mode with a positive bonus also shows the bonus ratio as a
	/// percentage and counts the bonus from 0 over 0.8 s. Bonus mode moves the minimon to the right
	/// instead, and event mode keeps the default spot.
	/// </summary>
	public void ShowMinimon(bool isComplete)
	{
		_minimon.transform.localPosition = new Vector3(96, -94, 0);
		_minimon.SetActive(false);
		_minimonBonus.SetActive(false);
		if (isComplete) {
			
			LPGameData.MinimonInfo minimonInfo = LPGameData.instance.GetEquippedMinimon();
			if (minimonInfo != null) {
				_minimon.SetActive(true);
				
				_imageMinimon.mainTexture = LPGameData.instance.GetMinimonTexture(minimonInfo.prefabName + "_Normal");
				_imageMinimon.MakePixelPerfect();
				
				if (_mode == GameMode.Normal && Scoreboard.instance.minimonBonus > 0) {
					_minimonBonus.SetActive(true);
					if (Scoreboard.instance) {
						_labelRatio.text = Scoreboard.instance.minimonBonusRatio.ToString() + "%";
						_countBonus.Count(0, Scoreboard.instance.minimonBonus, 0.8f);
					}
				}
				else if (_mode == GameMode.Bonus) {
					_minimon.transform.localPosition = new Vector3(211, -26, 0);
				}
			}
		}
	}
		
	/// <summary>
	/// Normal-level result. On a fail, skip goods are passed to InitFail only when the server flags
	/// the level as skippable; InitFail treats null goods as a zero jump cost.
	/// </summary>
	public void SetLevelInfo(RES_V250_PlayLevelResult info) {

		InitPopup((int)info.levelId);
		ShowMinimon(info.isComplete);
		if (info.isComplete) {
			InitComplete(mode);
			SetScore((byte)info.medal, info.score);
		} else {
			Logger.Log.Invoke("info.isLevelSkip = " + info.isLevelSkip);
			if (info.isLevelSkip) {
				GAMEGOODS_V120 goods = info.levelSkipGoods;
				if (goods == null) {
					Logger.Log.Invoke("isLevelSkip is true, but can't find goods info.");
				}
				InitFail(goods);
			} else {
				InitFail();
			}
		}
		InitScroll();
	}

	/// <summary>
	/// Bonus-level result. _prevMedal must be set before InitComplete, which reads it to show the
	/// earned medal slots; a medal of 2 activates slots 0 and 1.
	/// </summary>
	public void SetBonusInfo(RES_V200_BonusLevelResult info) {

		InitPopup((int)info.levelId);
		ShowMinimon(info.isComplete);
		if (info.isComplete) {
			_prevMedal = Mathf.Clamp((int)info.medal, 0, 4);
			InitComplete(mode);
			SetCoin(info.rewardAmount);
		} else {
			InitFail();
		}
		InitScroll();
	}
	
	/// <summary>
	/// Event-level result. The description text differs between clear and fail, and the clear
	/// reward amount is kept for the OK button.
	/// </summary>
	public void SetEventInfo(RES_V200_EventLevelResult info) {

		Logger.Log.Invoke("SetEventInfo = isComplete > " + info.isComplete);

		InitPopup((int)info.levelId);
		ShowMinimon(info.isComplete);
		_clearRewardAmount = info.clearRewardAmount;
		if (info.isComplete) {
			InitComplete(mode);
			SetScore((byte)info.medal, info.score, info.clearPoint);
			_eventDesciption.text = Localization.Get("lb_demon_event_desc_03");
		} else {
			InitFail();
			_eventDesciption.text = Localization.Get("lb_demon_event_desc_02");
		}
		InitScroll();
	}

	/// <summary>
	/// Puts the clear view in its pre-animation state. Minimon groups and buttons get zero scale so
	/// ShowClearLevelEff can grow them from zero to one, and the buttons stay disabled until that
	/// coroutine re-enables them. Both complete images are hidden here, and the coroutine later
	/// activates the one matching the thief check.
	/// </summary>
	private void InitComplete(GameMode mode)
	{
		Logger.Log.Invoke("InitComplete");

		Speaker.instance.Play(SoundTags.LB_FX_MISSION_CLEAR_POPUP);

		_scaleMinimon.transform.localScale = Vector3.zero;
		_scaleMinimonBonus.transform.localScale = Vector3.zero;
		if(mode == GameMode.Bonus) {
			for (int i = 0; i < _bonusMedalAni.Length; ++i) {
				_bonusMedalAni[i].SetActive(_prevMedal > i);
			}
			_bonusLevelButton.transform.localScale = Vector3.zero;
			_bonusLevelButton.enabled = false;
		} else {
			for(int i = 0 ; i < _clearButtonAni.Length; i++) {
				_clearButtonAni[i].transform.localScale = Vector3.zero;
			}
			_nextLevelButton.enabled = false;
			_restartLevelButton.enabled = false;
		}
		_anchorClear.gameObject.SetActive(true);
		_anchorFail.gameObject.SetActive(false);
		_anchorHalo.SetActive(false);
		_clearTitleAni.gameObject.SetActive(false);
		_clearMedalAni.gameObject.SetActive(false);

		if (_goCompleteImage != null)
		{
			_goCompleteImage.SetActive(false);
		}

		if (_goCompleteImageThiefEvent != null)
		{
			_goCompleteImageThiefEvent.SetActive(false);
		}
	}

	/// <summary>
	/// Puts the fail view in its pre-animation state. jumpingCost is assigned before the button
	/// checks below because its getter decides which of the jump and _menualButton buttons gets
	/// disabled. The fail light starts almost transparent, and the heart sprite is reset to its
	/// first frame with its animation off until the fail branch of ShowClearLevelEff restarts it.
	/// </summary>
	private void InitFail(GAMEGOODS_V120 goods = null) {

		Logger.Log.Invoke("InitFail");

		Speaker.instance.Play(SoundTags.LB_FX_MISSION_FAIL_POPUP);

		if(goods != null) {
			Logger.Log.Invoke("jumpingCost = " + goods.price);
			jumpingCost = (int)goods.price;
			_goodsNo = goods.no;
		} else {
			Logger.Log.Invoke("goods is null");
			jumpingCost = 0;
			_goodsNo = 0;
		}

		for(int i = 0; i < _failButtonAni.Length; i++) {
			_failButtonAni[i].transform.localScale = Vector3.zero;
		}
		_lightFail.color = new Color(1f,1f,1f,0.01f);
		_retryLevelButton.enabled = false;
		_retryLevelButton.GetComponent<Animation>().Stop();
		if(jumpingCost > 0) {
			_jumpButton.enabled = false;
			_jumpButton.GetComponent<Animation>().Stop();
		} else {
			_menualButton.enabled = false;
			_menualButton.GetComponent<Animation>().Stop();
		}
		_heartBreakAnim.enabled = false;
		_heartBreak.spriteName = "failheart00";
		_heartBreak.MakePixelPerfect();
		_anchorClear.gameObject.SetActive(false);
		_anchorFail.gameObject.SetActive(true);
		_failTitleAni.gameObject.SetActive(false);

		// The thief variant of the fail image is chosen from the level's mission data; either
		// image may be unassigned, hence the null checks.
		if (isThiefEvent(_level))
		{
			if (_goFailImage != null)
			{
				_goFailImage.SetActive(false);
			}
			
			if (_goFailImageThiefEvent != null)
			{
				_goFailImageThiefEvent.SetActive(true);
			}
		}
		else
		{
			if (_goFailImage != null)
			{
				_goFailImage.SetActive(true);
			}
			
			if (_goFailImageThiefEvent != null)
			{
				_goFailImageThiefEvent.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Only stores the amount and zeros every coin counter; the count-up runs later in
	/// ShowClearLevelEff, and only on counters that are active.
	/// </summary>
	private void SetCoin(uint coin)
	{
		_coin = (int)coin;
		foreach (Counter count in _countCoin) {
			count.text = "0";
		}
	}
	
	/// <summary>
	/// Event mode replaces the score counter with a clear-point line. On the last event level, a
	/// zero-scaled OK button replaces next and restart and is grown in by ShowClearLevelEff. Medal
	/// 1, 2 or 3 picks the bronze, silver or full clear sprite; any other value leaves the sprite
	/// unchanged.
	/// </summary>
	private void SetScore(byte medal, uint score, uint clearPoint = 0) {

		if(mode == GameMode.Event){
			_countScore.gameObject.SetActive(false);
            _eventClearPoint.SetActive(true);
            _clearPoint.text = Localization.Get("lb_result_event_clear_point") + " : " + clearPoint.ToString();
        } 
        else if(mode == GameMode.Normal){
            _eventClearPoint.SetActive(false);
			_countScore.gameObject.SetActive(true);
		}

		if(mode == GameMode.Event && LPCommon.instance.playInfo[GameMode.Event].isLastLevel)
        {
			_restartLevelButton.gameObject.SetActive(false);
			_nextLevelButton.gameObject.SetActive(false);
			_eventOKButton.gameObject.SetActive(true);
			_eventOKButton.gameObject.transform.localScale = Vector3.zero;
		}else{
			_restartLevelButton.gameObject.SetActive(true);
			_nextLevelButton.gameObject.SetActive(true);	
			_eventOKButton.gameObject.SetActive(false);
		}
		
		_score = (int)score;
		_countScore.text = "0";
		switch (medal) {
		case 1: {
			_clearMedal.spriteName = "medal_clear_bronz";
			break;
		}
		case 2: {
			_clearMedal.spriteName = "medal_clear_silver";
			break;
		}
		case 3: {
			_clearMedal.spriteName = "medal_clear";
			break;
		}
		}
	}
	
	/// <summary>
	/// Same title layout as the normal branch of RefreshTitle, but it sizes the label with
	/// MakePixelPerfect and ignores mode.
	/// </summary>
	private void SetCurLevel(int level) {
		_curLevel.text = level.ToString();
		_curLevel.MakePixelPerfect();
		Vector3 localPos = _levelTitle.transform.localPosition;
		localPos.x = -_curLevel.width / 2f;
		_levelTitle.transform.localPosition = localPos;
		localPos.x += _levelTitle.width / 2.2f;
		_curLevel.transform.localPosition = localPos;
	}
	
	/// <summary>
	/// Puts the scroll panel one depth above the popup's own panel and zeroes both its position and
	/// its clip offset, so the list starts at its origin after each rebuild.
	/// </summary>
	private void InitScroll()
	{
		_scroll.ResetPosition();
		_scroll.panel.depth = _panel.depth + 1;
		
		_scroll.transform.localPosition = Vector3.zero;
		_scroll.panel.clipOffset = new Vector2(0f, 0f);
	}
	
	/// <summary>
	/// Rebuilds the ranking grid from scratch. A null list is logged and leaves the grid empty. If
	/// the user is not logged in, the login prompt is shown instead of a list. Otherwise there are
	/// at least ten slots spaced 145 apart: with 3 friends, slots 1 to 3 show their scores and 4 to
	/// 10 show numbered empty users, and with 12 friends all 12 are shown.
	/// </summary>
	public void ShowLevelRanking(List<FRIEND_LEVEL_SCORE_RANKINGINFO> lstFriendLevelScoreRanking)
	{
		DestroyItem();

		if (lstFriendLevelScoreRanking == null)
		{
			LineSDKController.instance.SendNeloLog("ShowLevelRanking", "lstFriendLevelScoreRanking is null ", 2, 103);
			return;
		}

		if (LPCommon.instance.lineLogin) {
			if (lstFriendLevelScoreRanking.Count == 0) {
				_emptyRank.SetActive(true);
				_lineLogin.SetActive(false);
			} else {
				_emptyRank.SetActive(false);
				_lineLogin.SetActive(false);
				Logger.Log.Invoke("lstFriendLevelScoreRanking.Count = " + lstFriendLevelScoreRanking.Count);
				
				int max = lstFriendLevelScoreRanking.Count > 10?lstFriendLevelScoreRanking.Count:10;
				
				for(int i = 0; i < max; i++)
				{
					GameObject obj = NGUITools.AddChild(_grid.gameObject, _rankingListItem);
					obj.transform.localPosition = new Vector3(i * 145, 0, 0);
					LevelRankingListItem item = obj.GetComponent<LevelRankingListItem>();
				
					if (i < lstFriendLevelScoreRanking.Count) {
						item.SetInfo(lstFriendLevelScoreRanking[i]);
					} else {
						item.EmptyUser(i+1);
					}

				}
			}
		} else {
			_emptyRank.SetActive(false);
			_lineLogin.SetActive(true);
		}
		InitScroll();

	}

	/// <summary>
	/// Must follow one of the Set*Info calls, which leave the buttons hidden and disabled; a
	/// positive nMedal plays the clear sequence and zero or less plays the fail sequence. next runs
	/// once the buttons have started growing, and the buttons become clickable 0.5 s after that.
	/// </summary>
	public void ShowResultEff(int nMedal, Action next)
	{
		StartCoroutine(ShowClearLevelEff(nMedal, next));
	}
	
	private IEnumerator ShowClearLevelEff(int nMedal, Action next)
	{
		// Waits one frame before any effect starts.
		yield return null;

		if (_goFailImageThiefEvent != null && _goFailImageThiefEvent.activeSelf)
		{
			Animation[] anims = _goFailImageThiefEvent.GetComponentsInChildren<Animation>();
			foreach (Animation anim in anims)
			{
				anim.Play();
			}
		}

		if (nMedal > 0) {
			_clearTitleAni.gameObject.SetActive(true);
			_clearTitleAni.Play();
			_clearMedalAni.gameObject.SetActive(true);
			_clearMedalAni.Play();
			if (mode == GameMode.Bonus) {
				foreach (Counter count in _countCoin) {
					if (count.gameObject.activeSelf) {
						count.Count(0, _coin, 0.8f);
					}
				}
			} else if (mode == GameMode.Normal) {
				_countScore.Count(0, _score, 0.8f);
			}
		} else {
			_failTitleAni.gameObject.SetActive(true);
			_failTitleAni.Play();
		}
		yield return new WaitForSeconds(0.2f);
		if (nMedal > 0) {
			_clearParicle.Play();
			if (mode == GameMode.Bonus) {
				// prevGrade is fixed at 0, so all nMedal bonus medals replay from the first, each
				// 0.2 s after the previous one with its own sound; a slot without an Animation is
				// skipped without a wait.
				int prevGrade = 0;
				if (nMedal > prevGrade) {
					for (int i = prevGrade; i < nMedal; ++i) {
						Animation ani = _bonusMedalAni[i].GetComponent<Animation>();
						if (ani != null) {
							yield return new WaitForSeconds(0.2f);
							_bonusMedalAni[i].gameObject.SetActive(true);
							ani.Play("medal_bonus");
							Speaker.instance.Play(SoundTags.IG_FX_BONUS_MEDAL);
						}
					}
				}
				
				yield return new WaitForSeconds(0.1f);
				// Each shown element starts 0.1 s after the previous one. With the minimon shown
				// and no bonus panel, the minimon starts at 0.1 s and the bonus button at 0.2 s,
				// and the wait of 0.2 s means next runs as the last grow-in begins.
				float delay = 0;
				if (_minimon.activeSelf) {
					delay += 0.1f;
					AnimateScale.Do(_scaleMinimon, EZAnimation.ANIM_MODE.By, Vector3.zero, Vector3.one, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.QuadraticOut), 0.3f, delay, null, null);
				}
				if (_minimonBonus.activeSelf) {
					delay += 0.1f;
					AnimateScale.Do(_scaleMinimonBonus, EZAnimation.ANIM_MODE.By, Vector3.zero, Vector3.one, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.QuadraticOut), 0.3f, delay, null, null);
				}
				delay += 0.1f;
				AnimateScale.Do(_bonusLevelButton.gameObject, EZAnimation.ANIM_MODE.By, Vector3.zero, Vector3.one, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.QuadraticOut), 0.3f, delay, null, null);
				yield return new WaitForSeconds(delay);
				if (next != null) {
					next();
				}
				yield return new WaitForSeconds(0.5f);
				_bonusLevelButton.enabled = true;
			} else {
				// On the last event level only the minimon groups and the OK button grow in, and
				// the next and restart buttons, already hidden by SetScore, are still enabled
				// below.
				if (_eventOKButton.gameObject.activeSelf) {
                    float delay = 0;
					if (_minimon.activeSelf) {
						delay += 0.1f;
						AnimateScale.Do(_scaleMinimon, EZAnimation.ANIM_MODE.By, Vector3.zero, Vector3.one, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.QuadraticOut), 0.3f, delay, null, null);
					}
					if (_minimonBonus.activeSelf) {
						delay += 0.1f;
						AnimateScale.Do(_scaleMinimonBonus, EZAnimation.ANIM_MODE.By, Vector3.zero, Vector3.one, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.QuadraticOut), 0.3f, delay, null, null);
					}
                    delay += 0.1f;
                    AnimateScale.Do(_eventOKButton.gameObject, EZAnimation.ANIM_MODE.By, Vector3.zero, Vector3.one, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.QuadraticOut), 0.3f, delay, null, null);
                    yield return new WaitForSeconds(delay);
				}
				else{
					float delay = 0;
					if (_minimon.activeSelf) {
						delay += 0.1f;
						AnimateScale.Do(_scaleMinimon, EZAnimation.ANIM_MODE.By, Vector3.zero, Vector3.one, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.QuadraticOut), 0.3f, delay, null, null);
					}
					if (_minimonBonus.activeSelf) {
						delay += 0.1f;
						AnimateScale.Do(_scaleMinimonBonus, EZAnimation.ANIM_MODE.By, Vector3.zero, Vector3.one, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.QuadraticOut), 0.3f, delay, null, null);
					}
					// With both minimon groups shown and three clear buttons, the delays are 0.1
					// and 0.2 for the minimon groups, then 0.3, 0.4 and 0.5 for the buttons, so
					// next runs after 0.5 s.
					for(int i = 0 ; i < _clearButtonAni.Length; i++) {
						delay += 0.1f;
						AnimateScale.Do(_clearButtonAni[i], EZAnimation.ANIM_MODE.By, Vector3.zero, Vector3.one, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.QuadraticOut), 0.3f, delay, null, null);
					}
					yield return new WaitForSeconds(delay);
				}
				if (next != null) {
					next();
				}
				yield return new WaitForSeconds(0.5f);
				_nextLevelButton.enabled = true;
				_restartLevelButton.enabled = true;
			}

			// The complete image is picked only now, after the buttons, and the thief variant's
			// child animations are played as it appears.
			if (isThiefEvent(_level))
			{
				if (_goCompleteImage != null)
				{
					_goCompleteImage.SetActive(false);
				}
				
				if (_goCompleteImageThiefEvent != null)
				{
					_goCompleteImageThiefEvent.SetActive(true);
					
					Animation[] anims = _goCompleteImageThiefEvent.GetComponentsInChildren<Animation>();
					foreach (Animation anim in anims)
					{
						anim.Play();
					}
				}
			}
			else
			{
				if (_goCompleteImage != null)
				{
					_goCompleteImage.SetActive(true);
				}
				
				if (_goCompleteImageThiefEvent != null)
				{
					_goCompleteImageThiefEvent.SetActive(false);
				}
			}
		} else {
			// Fail buttons grow in 0.1 s apart (0, 0.1, 0.2 for three) while the heart-break
			// animation restarts; next runs after 0.5 s and the buttons unlock 0.5 s later.
			for(int i = 0 ; i < _failButtonAni.Length; i++) {
				AnimateScale.Do(_failButtonAni[i], EZAnimation.ANIM_MODE.By, Vector3.zero, Vector3.one, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.QuadraticOut), 0.3f, 0.1f*i, null, null);
			}
			_heartBreakAnim.enabled = true;
			_heartBreakAnim.Reset();
			yield return new WaitForSeconds(0.5f);
			if (next != null) {
				next();
			}
			yield return new WaitForSeconds(0.5f);
            _retryLevelButton.enabled = true;
            // Re-enables whichever of the jump and _menualButton buttons InitFail disabled, using
            // the same cost test.
            if (jumpingCost > 0) {
				_jumpButton.enabled = true;
			} else {
				_menualButton.enabled = true;
			}
		}
		// Reached at the end of both branches, so the popup can be closed only once the whole
		// sequence has run.
		_closeButton.enabled = true;
	}
	
	/// <summary>
	/// Walks the children from last to first because DestroyImmediate detaches each child at once,
	/// which would shift the indices of a forward loop.
	/// </summary>
	private void DestroyItem ()
	{
		if(_grid != null && _grid.gameObject.gameObject != null)
		{
			for(int i = _grid.gameObject.transform.childCount - 1; i >= 0; i--)
			{
				Transform t = _grid.gameObject.transform.GetChild(i);
				if(t != null)
				{
					UnityEngine.Object.DestroyImmediate(t.gameObject);
				}
			}
		}
	}

	private static Action _next;
	/// <summary>
	/// Sets the inherited _doOnlyDelegate flag and closes the popup through the base class. The
	/// next-level or next-event flag is raised only when goNext is true and LPCommon.CanGotoNext
	/// allows it. Event mode uses the event flag, the other modes use the level flag, and the
	/// treasure flag is always cleared.
	/// </summary>
	public void GoToLobby(bool goNext)
	{
		_doOnlyDelegate = true;

		_clearParicle.Clear();
		switch (mode) {
		case GameMode.Normal:
		case GameMode.Bonus: {
			LPCommon.instance.gotoNextLevel = LPCommon.instance.CanGotoNext() && goNext;
			LPCommon.instance.gotoNextEvent = false;
			break;
		}
		case GameMode.Event: {
			LPCommon.instance.gotoNextLevel = false;
			LPCommon.instance.gotoNextEvent = LPCommon.instance.CanGotoNext() && goNext;
			break;
		}
		}
		LPCommon.instance.gotoNextTreasure = false;
		OnClosePopupButtonClicked();
	}

	/// <summary>
	/// The delegate is cleared before jumping to the current level, but only when the popup
	/// controller exists; the navigation flags are reset either way.
	/// </summary>
	public void RestartCurrentLevel()
	{
		if (LPPopupController.instance) {
			SetDelegate(null);
			LPPopupController.instance.GotoCurrentLevel();
		}
		LPCommon.instance.gotoNextLevel = false;
		LPCommon.instance.gotoNextEvent = false;
		LPCommon.instance.gotoNextTreasure = false;
		_clearParicle.Clear();
	}
	
	/// <summary>
	/// Every click handler below, except OnLineLoginClicked, returns early while a network response
	/// is pending.
	/// </summary>
	public void OnLevelMainButtonClicked() {
		Logger.Log.Invoke("OnLevelMainButtonClicked");
		if (NetworkController.isWaitingForResponse) {
			return;
		}
		GoToLobby(false);
	}

	public void OnNextLevelButtonClicked()	{
		if (NetworkController.isWaitingForResponse) {
			return;
		}
		LobbyUIControl.instance.SetEnableInput(false);
		
		GoToLobby(true);
	}

	public void OnRestartLevelButtonClicked() {
		if (NetworkController.isWaitingForResponse) {
			return;
		}

		Speaker.instance.ResumeMusic();
		Logger.Log.Invoke("OnRestartLevelButtonClicked >> enable");
		LobbyUIControl.instance.SetEnableInput(false);
		RestartCurrentLevel();
	}

	//event
	public void OnEventOKButtonClicked()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		if (NetworkController.isWaitingForResponse) {
			return;
		}

		if(_clearRewardAmount > 0)
		{
			string tt = Localization.Get("lb_event_end_level");
			LPCommonDialog.ShowOkay(tt, ()=>{GoToLobby(false);}, ()=>{GoToLobby(false);}, false);
		}
		else
		{
			GoToLobby(false);
		}
	}

	public void OnRetryLevelButtonClicked()	{
		if (NetworkController.isWaitingForResponse) {
			return;
		}
		
		Speaker.instance.ResumeMusic();
		Logger.Log.Invoke("OnRetryLevelButtonClicked >> enable");
		LobbyUIControl.instance.SetEnableInput(false);
		RestartCurrentLevel();
	}
	
	public void OnMenualButtonClicked()
	{
		if (NetworkController.isWaitingForResponse) {
			return;
		}
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		LineSDKController.instance.ShowBoardWithTermId("LGLP2_capture", "TIP");
	}

	/// <summary>
	/// With fewer rubies than jumpingCost, the shortage dialog offers the ruby shop. Otherwise a
	/// confirmation formatted with the cost calls RequestJumpLevel.
	/// </summary>
	public void OnJumpLevelButtonClicked()	{
		Logger.Log.Invoke("OnJumpLevelButtonClicked");

		if (NetworkController.isWaitingForResponse) {
			return;
		}
		
		if(LPCommon.instance.ruby < jumpingCost) {
			LPCommonDialog.ShowOkay(Localization.Get("lobby_shortage_of_ruby"), delegate  {
				LobbyUIControl.instance.OnRubyShopButtonClicked();
			}, null, false);
		} else {
			string tt = string.Format(Localization.Get("game_result_confirm_skip"),jumpingCost);
			LPCommonDialog.ShowOkay(tt, RequestJumpLevel, null, false);
		}
	}

	/// <summary>
	/// Buys the skip goods recorded by InitFail for the map being played.
	/// </summary>
	private void RequestJumpLevel() {

		REQ_V130_BuyGameItemGoods req = new REQ_V130_BuyGameItemGoods();
		req.userNo = LPCommon.instance.user._number;
		req.goodsNo = _goodsNo;
		req.nPlayLevel = (ushort)LPCommon.instance.startGameInfo.mapID;
		req.discountEventId = string.Empty;
		req.bonusEventId = string.Empty;
		NetworkController.instance.HttpAsyncCall(req, false, false);
	}
	
	public void OnButtonRetrySound()
	{
		Logger.Log.Invoke("OnButtonRetrySound");
		Speaker.instance.Play(SoundTags.LB_FX_PLAYBUTTON);
	}
	
	public void OnButtonSound()
	{
		Logger.Log.Invoke("OnButtonSound");
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
	}

	public void OnLineLoginClicked()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		LineSDKController.instance.LeadLineLogin();
	}

	/// <summary>
	/// The mission is looked up at level - 1. A level counts as a thief event only when its
	/// condition parses to ThiefClear and the list stored under that condition's own key holds an
	/// entry with a positive threshold in category ThiefD, ThiefE or ThiefF. The loop returns on
	/// the first such entry, and any other mission, or a missing list, gives false.
	/// </summary>
	private bool isThiefEvent(int level)
	{
		Dictionary<string, object> mission = (Dictionary<string, object>)LPCommon.instance.GetMission(level - 1);
		if (mission != null)
		{
			string condition = (string)mission["condition"];
			MissionType missionType = (MissionType)EnumHelper.Parse(typeof(MissionType), condition);
			
			if (missionType == MissionType.ThiefClear)
			{
				List<object> lstCond = mission[condition] as List<object>;
				if (lstCond != null)
				{
					foreach (object obj in lstCond)
					{
						Dictionary<string, object> data = (Dictionary<string, object>)obj;
						
						string category = (string)data["category"];
						ThiefCategory thiefCategory = (ThiefCategory)EnumHelper.Parse(typeof(ThiefCategory), category);
						
						int threshold = Convert.ToInt32(data["threshold"]);
						
						if (threshold > 0)
						{
							switch (thiefCategory)
							{
							case ThiefCategory.ThiefD:
							case ThiefCategory.ThiefE:
							case ThiefCategory.ThiefF:
								return true;
							}
						}
					}
				}				
			}
		}
		return false;
	}
}
