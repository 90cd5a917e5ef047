/*
 * Plays the opening animation for one treasure box, then reveals its rewards one at a time.
 * SetInfo copies the rewards from the server message and sets the total, which also resets the
 * remaining counter. It then starts _showOpen, which picks box sprites from the item's param1,
 * runs the open, effect and halo animations, and shows the first reward. Each press of the next
 * button runs _showNext for the following reward; once the list is empty, the close button appears
 * and next closes the popup. Coroutines are started by name so that OnClosePopupButtonClicked can
 * stop them by name.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 보물섬 해금 성공 : 획일 보상 한개씩 출력
/// </summary>
public class TreasureBoxResultPopup : LPCommonPopup
{
	[SerializeField]
	private UITexture _textureReward;
	[SerializeField]
	private UILabel _labelReward;
	[SerializeField]
	private UILabel _labelRemain;
	[SerializeField]
	private UISprite _spriteGrade;
	[SerializeField]
	private GameObject _nextButton;
	[SerializeField]
	private GameObject _closeButton;
	[SerializeField]
	private GameObject _anchor;

	[SerializeField]
	private Animation _animOpen;
	[SerializeField]
	private Animation _animResult;

	[SerializeField]
	private UISprite _spriteBox;
	[SerializeField]
	private UISpriteAnimation _spriteAnimOpen;
	[SerializeField]
	private UISpriteAnimation _spriteAnimEffect;

	[SerializeField]
	private GameObject _goHalo;
	[SerializeField]
	private GameObject _goOpen;
	[SerializeField]
	private GameObject _goResult;

	/// <summary>
	/// Holds the opened item's param1, which selects the box sprite set.
	/// </summary>
	private int _type;
	private int _remain;
	private int _total;

	/// <summary>
	/// Rewards not yet shown; the head is removed as each one is revealed.
	/// </summary>
	private List<XDRFixedReward> _listResult = new List<XDRFixedReward>();

	/// <summary>
	/// Setting this also rewrites the label as "remain: shown-count/total"; with 3 rewards it reads
	/// 3/3 at first, then 2/3 after the first reveal.
	/// </summary>
	private int remain
	{
		set { this._remain = value; this._labelRemain.text = string.Format ("{0} :  [FF4900]{1}[FFFFFF]/{2}", Localization.Get ("lb_treasurebox_remain"), this._remain, this._total); }
		get { return this._remain; }
	}

	private int total
	{
		// Setting the total resets the remaining counter to the same value.
		set { this._total = value; this.remain = this._total; }
		get { return this._total; }
	}

	private void OnDestroy()
	{
		_textureReward = null;
		_labelReward = null;
		_labelRemain= null;
		_animOpen= null;
		_animResult= null;
		_spriteBox = null;
		_spriteAnimOpen= null;
		_spriteAnimEffect= null;
		_goHalo= null;
		_goOpen= null;
		_goResult= null;
		_spriteGrade= null;
		_nextButton= null;
		_closeButton  = null;
		_anchor  = null;

		if(_listResult!=null){
			_listResult.Clear();
			_listResult=null;
		}
		base.OnDestroy();
	}

	/// <summary>
	/// Returns the popup to its closed-box state: animations stopped, results hidden and the open
	/// view visible.
	/// </summary>
	public void Init()
	{
		_animOpen.Stop();
		_animResult.Stop();

		_spriteAnimOpen.StopAnimation();

		_listResult.Clear();

		_anchor.SetActive(false);
		_spriteGrade.gameObject.SetActive(false);
		_goOpen.SetActive(true);
		_goResult.SetActive(false);
		_goHalo.SetActive(false);
	}

	/// <summary>
	/// Sets the grade sprite, texture and name for one reward id; if no reward info exists, it
	/// logs, leaves the previous visuals and returns false.
	/// </summary>
	private bool SetReward(uint index)
	{
		var info = LPGameData.instance.GetRewardInfo(index);
		if (info == null)
		{
			Logger.Log("Can't find reward : " + index);
			return false;
		}
		LPGameData.instance.SetRewardGrade((int)index, _spriteGrade, LPGameData.GradeSize.Large);
		LPGameData.instance.SetRewardTexture((int)index, _textureReward, false);
		_labelReward.text = LPGameData.instance.GetRewardName(index);
		return true;
	}

	public void SetInfo(RES_RewardGatherNotify msg)
	{
		Logger.Log("MinimonGachaPopup : UpdateInfo " + msg.rewards.Count);

		_listResult.Clear();

		// With no rewards, only the counter is zeroed and no animation starts.
		if (msg.rewards.Count > 0)
		{
			_listResult.AddRange(msg.rewards);

			this.total = _listResult.Count;
			var itemInfo = LPGameData.instance.GetItemInfo((int)msg.itemId);
			if (itemInfo != null)
			{
				_type = itemInfo.param1;
				// Started by string so that StopCoroutine("_showOpen") in the close handler can
				// stop it.
				StartCoroutine("_showOpen", _type);
			}
			else
			{
				Logger.LogError("RES_RewardGatherNotify.itemId is unknown.");
			}
		}
		else
		{
			this.total = 0;
			Logger.LogError("RES_RewardGatherNotify.rewards.Count is zero.");
		}
	}

	private IEnumerator _showOpen(int index)
	{
		int count = _listResult.Count;
		// Input has not been disabled yet, so an early exit leaves it as it was.
		if(count == 0)
		{
			Logger.Log("has no Reward");
			yield break;
		}
		// Lobby input stays off for the whole sequence and is turned back on at either exit below.
		LobbyUIControl.instance.SetEnableInput(false);
		_goOpen.SetActive(true);
		_goResult.SetActive(false);

		_spriteAnimEffect.gameObject.SetActive(false);

		// Unknown param1 values fall back to the wood sprites.
		switch (index)
		{
		case 10001:
			this._spriteBox.spriteName = "TreasureIsland_Platinum_000";
			this._spriteAnimOpen.namePrefix = "TreasureIsland_Platinum_00";
			break;
		case 10002:
			this._spriteBox.spriteName = "TreasureIsland_Gold_000";
			this._spriteAnimOpen.namePrefix = "TreasureIsland_Gold_00";
			break;
		case 10003:
			this._spriteBox.spriteName = "TreasureIsland_Silver_000";
			this._spriteAnimOpen.namePrefix = "TreasureIsland_Silver_00";
			break;
		case 10004:
			this._spriteBox.spriteName = "TreasureIsland_Bronze_000";
			this._spriteAnimOpen.namePrefix = "TreasureIsland_Bronze_00";
			break;
		case 10005:
			this._spriteBox.spriteName = "TreasureIsland_Stone_000";
			this._spriteAnimOpen.namePrefix = "TreasureIsland_Stone_00";
			break;
		case 10006:
			this._spriteBox.spriteName = "TreasureIsland_Wood_000";
			this._spriteAnimOpen.namePrefix = "TreasureIsland_Wood_00";
			break;
		default:
			this._spriteBox.spriteName = "TreasureIsland_Wood_000";
			this._spriteAnimOpen.namePrefix = "TreasureIsland_Wood_00";
			break;
		}
		// Resizes the box sprite to match the newly chosen frame.
		this._spriteBox.MakePixelPerfect();

		Speaker.instance.Play(SoundTags.IG_FX_OPEN_TREASUREBOX);
		this._animOpen.Play("treasurebox_open");
		yield return new WaitForSeconds(0.5f);

		_spriteAnimEffect.gameObject.SetActive(true);
		_spriteAnimEffect.Reset();
		// Measures how long the effect animation runs so the next wait can use up the rest of the
		// open clip; for example, with a 2.0 s clip and 0.8 s of effect, it waits 1.2 s more.
		float time = 0;
		while(_spriteAnimEffect.isPlaying)
		{
			time += Time.deltaTime;
			yield return null;
		}
		_spriteAnimEffect.StopAnimation();

		_spriteAnimEffect.gameObject.SetActive(false);

		yield return new WaitForSeconds(_animOpen["treasurebox_open"].length - time);
		this._spriteAnimOpen.Reset();
		this._goHalo.SetActive(true);
		Speaker.instance.Play(SoundTags.IG_FX_OPEN_TREASUREBOX2);
		while (_spriteAnimOpen.isPlaying)
		{
			yield return null;
		}
		_spriteAnimOpen.StopAnimation();
		yield return new WaitForSeconds(0.3f);
		// Moves the open animation's transform to y=500 before the result view is shown.
		_animOpen.transform.localPosition = new Vector3(0f, 500f, 0f);

		_goOpen.SetActive(false);
		_goResult.SetActive(true);
		_nextButton.SetActive(false);
		_closeButton.SetActive(false);
		// Shows the result view and waits one frame before turning the anchor on.
		yield return null;
		_anchor.SetActive(true);

		// Shows the head reward and removes it, so remain becomes the number still unseen.
		SetReward((uint)_listResult[0].type);
		_listResult.RemoveAt(0);
		this.remain = _listResult.Count;
		_anchor.SetActive(true);
		_animResult.Play("result_scale");
		Speaker.instance.Play(SoundTags.IG_FX_MINIMON_GACHA2_RESULT);
		yield return new WaitForSeconds(_animResult["result_scale"].length);
		_animResult.Stop();

		// Next always becomes visible; close appears only after the last reward, when next also
		// closes the popup.
		_nextButton.SetActive(true);
		if (_listResult.Count > 0)
		{
			_closeButton.SetActive(false);
			LobbyUIControl.instance.SetEnableInput(true);
			yield break;
		}

		_closeButton.SetActive(true);
		_listResult.Clear();
		LobbyUIControl.instance.SetEnableInput(true);
	}

	/// <summary>
	/// Reveals the next queued reward in the same way as the end of _showOpen, but without the box
	/// animation.
	/// </summary>
	private IEnumerator _showNext()
	{
		int count = _listResult.Count;
		if (count == 0)
		{
			Logger.Log("has no Reward");
			yield break;
		}

		_goOpen.SetActive(false);
		_goResult.SetActive(true);

		_nextButton.SetActive(false);
		_closeButton.SetActive(false);
		LobbyUIControl.instance.SetEnableInput( false);
		yield return null;
		_anchor.SetActive(true);

		SetReward((uint)_listResult[0].type);
		_listResult.RemoveAt(0);
		this.remain = _listResult.Count;
		_anchor.SetActive(true);
		_animResult.Play("result_scale");
		Speaker.instance.Play(SoundTags.IG_FX_MINIMON_GACHA2_RESULT);
		yield return new WaitForSeconds(_animResult["result_scale"].length);
		_animResult.Stop();

		_nextButton.SetActive(true);
		if (_listResult.Count > 0)
		{
			_closeButton.SetActive(false);
			LobbyUIControl.instance.SetEnableInput( true);
			yield break;
		}
		_closeButton.SetActive(true);
		_listResult.Clear();
		LobbyUIControl.instance.SetEnableInput( true);
	}

	#region button action
	public void OnButtonPlaySound()
	{
		Logger.Log("OnButtonPlaySound");
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		LobbyUIControl.instance.SetEnableInput(false);
	}

	public void OnOkButtonPlaySound()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
	}

	/// <summary>
	/// Ignored while a network response is pending.
	/// </summary>
	public void OnNextButtonClicked()
	{
		if(NetworkController.isWaitingForResponse)
		{
			return;
		}

		if (_listResult.Count > 0)
		{
			// Started by name to match the StopCoroutine call in the close handler.
			StartCoroutine("_showNext");
		}
		else
		{
			OnClosePopupButtonClicked();
		}
	}

	public void OnClosePopupButtonClicked()
	{
		if(NetworkController.isWaitingForResponse)
		{
			return;
		}

		// Stops any reveal in progress before the base close, which leaves any remaining rewards
		// unshown.
		StopCoroutine("_showOpen");
		StopCoroutine("_showNext");
		base.OnClosePopupButtonClicked();
	}
	#endregion
}
