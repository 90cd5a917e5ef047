/*
 * Popup for two parallel event tracks whose fields are named for Snoopy and Woodstock. For each
 * track, a time-based slider fills toward an end time. Once full, it enables a button that sends a
 * REQ_V220_MinimonProductionSkillUse request. A per-minute coroutine shows the time left and
 * switches to the over state when the event ends. Every loop is started by string name so
 * StopCoroutine by the same name can restart or end it. The server reply is logged by reward type
 * and shown in a dialog.
 */
using System;
using System.Collections;
using UnityEngine;
using XDR;

public class SnoopyEventPopup : LPCommonPopup
{
	[SerializeField]
	private UILabel _labelEventPeriod;
	
	
	// 스누피
	[SerializeField]
	private GameObject _goSnoopy;
	
	[SerializeField]
	private GameObject _goSnoopyZigsaw;
	
	[SerializeField]
	private GameObject _goSnoopyIng;
	
	[SerializeField]
	private GameObject _goSnoopyLevels;
	
	[SerializeField]
	private GameObject _goSnoopyRemainDate;
	
	[SerializeField]
	private GameObject _goSnoopyOver;
	
	[SerializeField]
	private GameObject _goSnoopyTouch;
	
	[SerializeField]
	private SnoopyEventLevel[] _lstSnoopyLevels;
	
	[SerializeField]
	private GameObject[] _lstSnoopyZigsaws;
	
	[SerializeField]
	private Animation _animSnoopyCollected;
	
	[SerializeField]
	private UISlider _progressSnoopy;
	
	[SerializeField]
	private UILabel _labelSnoopyRemainTime;
	
	[SerializeField]
	private UILabel _labelSnoopyRemainDate;
	
	[SerializeField]
	private UIButton _btnSnoopy;
	
	
	// 우드스탁
	[SerializeField]
	private GameObject _goWoodstock;
	
	[SerializeField]
	private GameObject _goWoodstockZigsaw;
	
	[SerializeField]
	private GameObject _goWoodstockIng;
	
	[SerializeField]
	private GameObject _goWoodstockLevels;
	
	[SerializeField]
	private GameObject _goWoodstockRemainDate;
	
	[SerializeField]
	private GameObject _goWoodstockOver;
	
	[SerializeField]
	private GameObject _goWoodstockTouch;
	
	[SerializeField]
	private SnoopyEventLevel[] _lstWoodstockLevels;
	
	[SerializeField]
	private GameObject[] _lstWoodstockZigsaws;
	
	[SerializeField]
	private Animation _animWoodstockCollected;
	
	[SerializeField]
	private UISlider _progressWoodstock;
	
	[SerializeField]
	private UILabel _labelWoodstockRemainTime;
	
	[SerializeField]
	private UILabel _labelWoodstockRemainDate;
	
	[SerializeField]
	private UIButton _btnWoodstock;


	// RewardAll
	[SerializeField]
	private UISpriteAnimation _completeSnoopy;
	
	[SerializeField]
	private UISpriteAnimation _completeWoodstock;


	// 기타
	private bool isEventOver;

	
	public void OnDestroy()
	{
		_labelEventPeriod = null;
		
		_goSnoopy = null;
		_goSnoopyZigsaw = null;
		_goSnoopyIng = null;
		_goSnoopyLevels = null;
		_goSnoopyRemainDate = null;
		_goSnoopyOver = null;
		_lstSnoopyLevels = null;
		_lstSnoopyZigsaws = null;
		_animSnoopyCollected = null;
		_progressSnoopy = null;
		_labelSnoopyRemainTime = null;
		_goSnoopyTouch = null;
		_labelSnoopyRemainDate = null;
		_btnSnoopy = null;
		
		_goWoodstock = null;
		_goWoodstockZigsaw = null;
		_goWoodstockIng = null;
		_goWoodstockLevels = null;
		_goWoodstockRemainDate = null;
		_goWoodstockOver = null;
		_lstWoodstockLevels = null;
		_lstWoodstockZigsaws = null;
		_animWoodstockCollected = null;
		_progressWoodstock = null;
		_labelWoodstockRemainTime = null;
		_goWoodstockTouch = null;
		_labelWoodstockRemainDate = null;
		_btnWoodstock = null;
		
		_completeSnoopy = null;
		_completeWoodstock = null;
		// Base cleanup runs last, after this class has dropped its references.
		base.OnDestroy();
	}

	// 스누피랑 우드스탁 동시 이벤트 기간입니다.
	
	void HideAll()
	{
		// Resets both tracks: completion sprites hidden, each level entry returned to its Init
		// placeholder, and each jigsaw piece hidden.
		_completeSnoopy.gameObject.SetActive(false);
		for(int i=0;i<_lstSnoopyLevels.Length;++i) {
			_lstSnoopyLevels[i].enabled = true;
			_lstSnoopyLevels[i].Init();
		}
		for(int i=0;i<_lstSnoopyZigsaws.Length;++i) {
			_lstSnoopyZigsaws[i].SetActive(false);
		}

		_completeWoodstock.gameObject.SetActive(false);
		for(int i=0;i<_lstWoodstockLevels.Length;++i) {
			_lstWoodstockLevels[i].enabled = true;
			_lstWoodstockLevels[i].Init();
		}
		for(int i=0;i<_lstWoodstockZigsaws.Length;++i) {
			_lstWoodstockZigsaws[i].SetActive(false);
		}
	}

	
	/// <summary>
	/// Passed as both callbacks of the reward dialog in OnMinimonProductionSkillUse.
	/// </summary>
	public void SetInfo()
	{
	}
	
	
	public void UpdatePeriod()
	{
	}
	
	/// <summary>
	/// Waits one second, shows the track and plays the completion sprite and clip, then waits the
	/// clip's length before hiding the jigsaw group and stopping the sprite.
	/// </summary>
	IEnumerator _allSnoopyZigsawCollected()
	{
		yield return new WaitForSeconds(1f);
		
		_goSnoopy.SetActive(true);
		_completeSnoopy.gameObject.SetActive(true);
		_completeSnoopy.Reset();
		_completeSnoopy.Start();
		_animSnoopyCollected.Play("snoopy_collected");
		
		yield return new WaitForSeconds(_animSnoopyCollected["snoopy_collected"].length);

		_goSnoopyZigsaw.SetActive(false);
		_completeSnoopy.StopAnimation();
		_completeSnoopy.gameObject.SetActive(false);
	}
	
	IEnumerator _allWoodstockZigsawCollected()
	{
		yield return new WaitForSeconds(1f);
		
		_goWoodstock.SetActive(true);
		_completeWoodstock.gameObject.SetActive(true);
		_completeWoodstock.Reset();
		_completeWoodstock.Start();
		// The Woodstock track plays the clip named snoopy_collected on its own Animation
		// component.
		_animWoodstockCollected.Play("snoopy_collected");
		
		yield return new WaitForSeconds(_animWoodstockCollected["snoopy_collected"].length);
		
		_goWoodstockZigsaw.SetActive(false);
		_completeWoodstock.StopAnimation();
		_completeWoodstock.gameObject.SetActive(false);
	}

	/// <summary>
	/// Times are in milliseconds on the same clock as LPCommon.instance.curTime, since differences
	/// of them go to TimeSpan.FromMilliseconds.
	/// </summary>
	double _timeSliderStartA;
	double _timeSliderEndA;

	public void SetSliderA(double start, double end)
	{
		_timeSliderStartA = start;
		_timeSliderEndA = end;
		
		// Stop then start by name restarts the loop, so only one slider loop runs for this track;
		// Unity's StopCoroutine by string only stops coroutines started by string.
		StopCoroutine ("_setSliderA");
		StartCoroutine ("_setSliderA");
	}
	
	public IEnumerator _setSliderA()
	{
		// Refreshes once per second until UpdateSliderA reports the slider full.
		while (!UpdateSliderA ())
		{
			Logger.Log("_setSliderA tick");
			yield return new WaitForSeconds(1f);
		}
	}

	public bool UpdateSliderA()
	{
		// Fraction of the interval elapsed: start 0, end 3,600,000, curTime 900,000 gives 0.25; a
		// zero or negative span counts as full, and the clamp covers times before start or after
		// end.
		float value = (_timeSliderEndA - _timeSliderStartA) > 0 ? (float)(LPCommon.instance.curTime - _timeSliderStartA) / (float)(_timeSliderEndA - _timeSliderStartA) : 1f;
		value = Mathf.Clamp01(value);
		_progressSnoopy.value = value;

		// While filling, the button is disabled, the touch hint hidden and the countdown shown;
		// the activeSelf checks avoid redundant SetActive calls each tick.
		if (value < 1f)
		{
			_btnSnoopy.isEnabled = false;
			
			if(_goSnoopyTouch.activeSelf) {
				_goSnoopyTouch.SetActive(false);
			}
			
			if(!_labelSnoopyRemainTime.gameObject.activeSelf)
			{
				_labelSnoopyRemainTime.gameObject.SetActive(true);
			}
			
			double delta = _timeSliderEndA - LPCommon.instance.curTime;
			if(delta < 0)
				delta = 0;
			
			// Only Hours, Minutes and Seconds are shown, so whole days are dropped: 90,000,000 ms
			// (25 hours) reads 01:00:00.
			TimeSpan timeSpan = TimeSpan.FromMilliseconds(delta);
			_labelSnoopyRemainTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
			return false;
		}
		else
		{
			// When full, the button and touch hint are enabled and the countdown hidden; returning
			// true ends the polling loop.
			_btnSnoopy.isEnabled = true;
			
			if(!_goSnoopyTouch.activeSelf) {
				_goSnoopyTouch.SetActive(true);
			}
			
			if(_labelSnoopyRemainTime.gameObject.activeSelf)
			{
				_labelSnoopyRemainTime.gameObject.SetActive(false);
			}
		}

		return true;
	}
	
	double _timeSliderStartB;
	double _timeSliderEndB;
	
	/// <summary>
	/// Same scheme as SetSliderA for the second track, driving _progressWoodstock and
	/// _btnWoodstock.
	/// </summary>
	public void SetSliderB(double start, double end)
	{
		_timeSliderStartB = start;
		_timeSliderEndB = end;
		
		StopCoroutine ("_setSliderB");
		StartCoroutine ("_setSliderB");
	}
	
	public IEnumerator _setSliderB()
	{
		while (!UpdateSliderB ())
		{
			Logger.Log("_setSliderB Tick");
			yield return new WaitForSeconds(1f);
		}
	}
	
	public bool UpdateSliderB()
	{
		// Same fraction as in UpdateSliderA, using the second track's start and end.
		float value = (_timeSliderEndB - _timeSliderStartB) > 0 ? (float)(LPCommon.instance.curTime - _timeSliderStartB) / (float)(_timeSliderEndB - _timeSliderStartB) : 1f;
		value = Mathf.Clamp01(value);
		_progressWoodstock.value = value;
		
		if (value < 1f)
		{
			_btnWoodstock.isEnabled = false;
			
			if(_goWoodstockTouch.activeSelf) {
				_goWoodstockTouch.SetActive(false);
			}
			
			if(!_labelWoodstockRemainTime.gameObject.activeSelf)
			{
				_labelWoodstockRemainTime.gameObject.SetActive(true);
			}

			double delta = _timeSliderEndB - LPCommon.instance.curTime;
			if(delta < 0)
				delta = 0;

			TimeSpan timeSpan = TimeSpan.FromMilliseconds(delta);
			_labelWoodstockRemainTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
			return false;
		}
		else
		{
			_btnWoodstock.isEnabled = true;
			
			if(!_goWoodstockTouch.activeSelf) {
				_goWoodstockTouch.SetActive(true);
			}
			
			if(_labelWoodstockRemainTime.gameObject.activeSelf)
			{
				_labelWoodstockRemainTime.gameObject.SetActive(false);
			}
		}
		
		return true;
	}

	public void SetSnoopy(double end)
	{
		StopCoroutine ("_setSnoopy");
		// The end time goes through the string overload of StartCoroutine, which accepts one
		// argument, so the same name can later stop it.
		StartCoroutine ("_setSnoopy", end);
	}
	
	public IEnumerator _setSnoopy(double end)
	{
		// Checks once a minute until the event end is reached.
		while (!UpdateSnoopy (end))
		{
			yield return new WaitForSeconds(60f);
		}
	}
	
	public bool UpdateSnoopy(double end)
	{
		// Negative time is clamped to zero, so the else branch covers both exactly-now and past
		// end times.
		double delta = end - LPCommon.instance.curTime;
		if(delta < 0)
			delta = 0;
		
		if(delta > 0)
		{
			Logger.Log("UpdateSnoopy delta > 0");
			
			if(!_goSnoopyIng.activeSelf) {
				_goSnoopyIng.SetActive(true);
			}
			if(_goSnoopyOver.activeSelf) {
				_goSnoopyOver.SetActive(false);
			}
			
			TimeSpan timeSpan = TimeSpan.FromMilliseconds(delta);
			// At a day or more, format B gets days and hours; otherwise, format A gets hours and
			// minutes. For example, 90,000,000 ms gives days 1, hours 1.
			if(timeSpan.Days > 0) {
				_labelSnoopyRemainDate.text = string.Format(Localization.Get("lb_snoopy_left_time_B"), timeSpan.Days, timeSpan.Hours);
			} else {
				_labelSnoopyRemainDate.text = string.Format(Localization.Get("lb_snoopy_left_time_A"), timeSpan.Hours, timeSpan.Minutes);
			}

			return false;
		}
		else
		{
			Logger.Log("UpdateSnoopy delta <= 0");

			if(_goSnoopyIng.activeSelf) {
				_goSnoopyIng.SetActive(false);
			}
			if(!_goSnoopyOver.activeSelf) {
				_goSnoopyOver.SetActive(true);
			}
			
			// Ending the event also stops slider A's loop, leaving that slider and button in their
			// last state.
			StopCoroutine ("_setSliderA");
			return true;
		}
	}
	
	public void SetWoodstock(double end)
	{
		StopCoroutine ("_setWoodstock");
		StartCoroutine ("_setWoodstock", end);
	}
	
	public IEnumerator _setWoodstock(double end)
	{
		while (!UpdateWoodstock (end))
		{
			yield return new WaitForSeconds(60f);
		}
	}
	
	public bool UpdateWoodstock(double end)
	{
		double delta = end - LPCommon.instance.curTime;
		if(delta < 0)
			delta = 0;
		
		if(delta > 0)
		{
			Logger.Log("UpdateWoodstock delta > 0");
			
			if(!_goWoodstockIng.activeSelf) {
				_goWoodstockIng.SetActive(true);
			}
			if(_goWoodstockOver.activeSelf) {
				_goWoodstockOver.SetActive(false);
			}
			TimeSpan timeSpan = TimeSpan.FromMilliseconds(delta);
			
			if(timeSpan.Days > 0) {
				_labelWoodstockRemainDate.text = string.Format(Localization.Get("lb_snoopy_left_time_B"), timeSpan.Days, timeSpan.Hours);
			} else {
				_labelWoodstockRemainDate.text = string.Format(Localization.Get("lb_snoopy_left_time_A"), timeSpan.Hours, timeSpan.Minutes);
			}
			return false;
		}
		else
		{
			Logger.Log("UpdateWoodstock delta <= 0");
			
			if(_goWoodstockIng.activeSelf) {
				_goWoodstockIng.SetActive(false);
			}
			if(!_goWoodstockOver.activeSelf) {
				_goWoodstockOver.SetActive(true);
			}

			// Ends slider B's loop just as UpdateSnoopy ends slider A's.
			StopCoroutine ("_setSliderB");
			
			return true;
		}
	}
	
	public void OnButtonClickLevel(int index)
	{
		Logger.Log("OnButtonClickLevel = " + index);
		
		// Index 0 comes from an entry still in its Init placeholder state.
		if(isEventOver || index == 0)
		{
			LPCommonDialog.ShowOkay(Localization.Get("lb_level_clear_reward_zigsaw_E"), null, null, false);
			return;
		}
		
		// Input is disabled now and re-enabled only in GoToPosition's completion callback inside
		// the action handed to SetDelegate, so it stays off while the stage view scrolls to the
		// chosen level.
		LobbyUIControl.instance.SetEnableInput(false);
		
		SetDelegate(() => {
			LobbyUIControl.instance.uiState = UIState.TopNBottom;
			HorizontalStageController.instance.GoToPosition(HorizontalStageController.instance.GetStageIndex(index), 10f, () => {
				LobbyUIControl.instance.SetEnableInput(true);
			});
		} , false);
		
		OnClosePopupButtonClicked();
	}
	
	public override void OnClosePopupButtonClicked() {
		base.OnClosePopupButtonClicked();
		
		// The Unity object check skips this when no stage controller exists.
		if(HorizontalStageController.instance)
			HorizontalStageController.instance.ShowContents(true);
	}
	
	public void OnButtonClickSnoopy()
	{
		// Clicks are ignored while the lobby blocks input.
		if( NewLobbyControl.instance && NewLobbyControl.instance.blockInput )
			return;
		
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		
		// The Snoopy request is sent only when heartCount is below 5; otherwise a hearts-full
		// dialog shows. The Woodstock button has no such check.
		if(LPCommon.instance.heartCount < 5)
		{
			REQ_V220_MinimonProductionSkillUse req = new REQ_V220_MinimonProductionSkillUse();
			req.minimonDescId = (int)MINIMON_DESC_ID.SNOOPY;
			NetworkController.instance.HttpAsyncCall(req as IMessage, false, false, false, false);
		}
		else
		{
			LPCommonDialog.ShowOkay(Localization.Get("lb_hearts_already_full"), null, null, false);
		}
	}
	
	public void OnButtonClickWoodstock()
	{
		if( NewLobbyControl.instance && NewLobbyControl.instance.blockInput )
			return;
		
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		
		REQ_V220_MinimonProductionSkillUse req = new REQ_V220_MinimonProductionSkillUse();
		req.minimonDescId = (int)MINIMON_DESC_ID.WOODSTOCK;
		NetworkController.instance.HttpAsyncCall(req as IMessage, false, false, false, false);
	}
	
	public void OnMinimonProductionSkillUse(RES_V220_MinimonProductionSkillUse msg)
	{
		// Friend coin, heart and ruby rewards are logged with the amount and the current balance;
		// any other reward is logged as an item event with the last level.
		switch((CommonRewardType)msg.rewardId) {
		case CommonRewardType.CRT_FRIEND_COIN:
			GrowthyController.MoneyLogMinimonProductCoin(msg.rewardAmount.ToString(), LPCommon.instance.friendCoin.ToString());
			break;
		case CommonRewardType.CRT_HEART:
			GrowthyController.MoneyLogMinimonProductCoin(msg.rewardAmount.ToString(), LPCommon.instance.heartCount.ToString());
			break;
		case CommonRewardType.CRT_RUBY:
			GrowthyController.MoneyLogMinimonProductCoin(msg.rewardAmount.ToString(), LPCommon.instance.ruby.ToString());
			break;
		default:
			GrowthyController.CommonRewardItemEvent(LPCommon.instance.lastLevel, msg.rewardId, msg.rewardAmount, string.Empty);
			break;
		}
		
		// The dialog text is built from the reward's name and the amount received.
		LPCommonDialog.ShowOkay(string.Format(Localization.Get("lb_product_item"), LPGameData.instance.GetRewardName((uint)msg.rewardId), msg.rewardAmount), SetInfo, SetInfo, false);
	}
}
