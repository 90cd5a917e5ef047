/*
 * Shows a two-track milestone reward popup. SetInfo formats the event period and then rebuilds
 * each track from its server data. Rebuilding a track works the same way for both: record each
 * goal count, take the largest goal as the track total, and set the progress bar and
 * "current/total" label. It then hides every reward slot, shows up to five, and places each one
 * along the bar in proportion to its goal. Mission one takes its current count as the largest
 * nAchive across its entries. Mission two reads its count from currentInviteCount, and
 * UpdateCurAchiveCountTwo can change that count later.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using XDR;

public class ThirdAnniversaryPopup : LPCommonPopup
{
	/// <summary>
	/// Slot x positions are scaled against this width. The slot for the largest goal sits 5 units
	/// inside its right end.
	/// </summary>
	private const int PROGRESS_WIDTH = 336;

	[SerializeField] private UITexture _imageBG;
	[SerializeField] private UILabel _labelEventPeriod;

	[SerializeField] private UIProgressBar _progressMissionOne;
	[SerializeField] private GameObject _progressBarMissionOne;
	[SerializeField] private UILabel _progressLabelMissionOne;
	[SerializeField] private InviteRewardItem[] _missionOne;

	[SerializeField] private UIProgressBar _progressMissionTwo;
	[SerializeField] private GameObject _progressBarMissionTwo;
	[SerializeField] private UILabel _progressLabelMissionTwo;
	[SerializeField] private InviteRewardItem[] _missionTwo;

	/// <summary>
	/// Goal counts kept in slot order, so position i in the list is slot i. SetAchiveInfoOne/Two
	/// search these lists when they are called without an index.
	/// </summary>
	private List<int> _lstMissionOneGoalCnt = new List<int>();
	private List<int> _lstMissionTwoGoalCnt = new List<int>();

	// Mission One Info
	private int curAchiveCntOne;
	private int totalGoalCntOne;
	
	// Mission Two Info
	private int curAchiveCntTwo;
	private int totalGoalCntTwo;

	private bool isEventOver;

	/// <summary>
	/// Drops the widget references and empties the goal lists before the base popup cleanup runs.
	/// </summary>
	public void OnDestroy()
	{
		_imageBG.mainTexture = null;
		_imageBG = null;
		
		_labelEventPeriod = null;

		_progressMissionOne = null;
		_progressBarMissionOne = null;
		_progressLabelMissionOne = null;
		_missionOne = null;

		_progressMissionTwo = null;
		_progressBarMissionTwo = null;
		_progressLabelMissionTwo = null;
		_missionTwo = null;

		if (_lstMissionOneGoalCnt != null)
		{
			_lstMissionOneGoalCnt.Clear();
			_lstMissionOneGoalCnt = null;
		}

		if (_lstMissionTwoGoalCnt != null)
		{
			_lstMissionTwoGoalCnt.Clear();
			_lstMissionTwoGoalCnt = null;
		}
		base.OnDestroy();
	}

	private void Start()
	{
		// Loads the background from the download cache by its resource key. The `as` cast gives
		// null if the loaded object is not a Texture2D.
		_imageBG.mainTexture = (Texture) (LPDownload.instance.Load(LPDownload.eResourceType.IMAGEDATA, "Event_Line3_Bg") as Texture2D);
	}
	
	public void SetInfo(RES_LineGame3rdAnniversaryPopupInfo msg)
	{
		// The dates are milliseconds since the Unix epoch, shifted by 9 hours. For example, a
		// value of 0 becomes 1970-01-01 09:00. Only the month and day go into the label.
		DateTime begin = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddHours(9).AddMilliseconds(msg.beginDate);
		DateTime end = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddHours(9).AddMilliseconds(msg.endDate);		
		
		_labelEventPeriod.text = String.Format(Localization.Get("lb_third_anniversary_event_period"), begin.Month, begin.Day, end.Month, end.Day);
		
		UpdateMissionOne(msg.inviteProgress);
		UpdateMissionTwo(msg.wakeUpProgress);
	}

	//////////////////////////////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////////////////////////////
	//////////////										//////////////////////////////
	////////////// Mission One (Invite Friends)			//////////////////////////////
	//////////////										//////////////////////////////
	//////////////////////////////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////////////////////////////
	
	public void UpdateMissionOne(List<COMMON_PROMOTION_ACHIVEMENT> achivements)
	{
		// Resets the totals and the goal list so that a repeated call does not carry over values
		// from the previous data.
		curAchiveCntOne = 0;
		totalGoalCntOne = 0;
		_lstMissionOneGoalCnt.Clear();

		foreach (var reward in achivements)
		{
			Logger.Log("reward.nGoal = " + reward.nGoal);
			
			_lstMissionOneGoalCnt.Add((int) reward.nGoal);
			// For goals 3, 5 and 10 with nAchive 4, the total becomes 10 and the current count
			// becomes 4.
			totalGoalCntOne = Mathf.Max((int)reward.nGoal, totalGoalCntOne);
			curAchiveCntOne = Mathf.Max((int)reward.nAchive, curAchiveCntOne);
		}
		
		UpdateMissionOneProgress();

		foreach (var item in _missionOne)
		{
			item.gameObject.SetActive(false);
		}
		
		// Slots are filled in server order and stop at five, which matches the 0–4 range that
		// SetAchiveInfoOne accepts.
		int cnt = 0;
		foreach (var reward in achivements)
		{
			_missionOne[cnt].gameObject.SetActive(true);
			UpdateMissionOneAchiveInfo(reward, cnt);
			cnt++;

			if (cnt == 5)
			{
				break;
			}
		}
	}
	
	public void UpdateMissionOneProgress()
	{
		_progressMissionOne.value = (float)curAchiveCntOne / (float)totalGoalCntOne;
		
		// The bar object is hidden only when the value is exactly zero.
		_progressBarMissionOne.SetActive(_progressMissionOne.value != 0);
		
		// The label caps the current count at the total, so a current count of 12 against a goal
		// of 10 shows "10/10".
		_progressLabelMissionOne.text = Mathf.Min(curAchiveCntOne, totalGoalCntOne).ToString() + "/" + totalGoalCntOne.ToString();
	}

	/// <summary>
	/// Fills one slot, raises the current count if this entry reports more, and redraws the bar.
	/// The slot's reached flag uses the count from before that raise. Inside UpdateMissionOne the
	/// maximum is already computed, so the two agree there. An index of -1 means the slot is found
	/// by its goal.
	/// </summary>
	public void UpdateMissionOneAchiveInfo(COMMON_PROMOTION_ACHIVEMENT reward, int index = -1)
	{
		Logger.Log("UpdateMissionOneAchiveInfo reward type = " + reward.nCommonRewardType + " goalcnt = " + reward.nGoal + " reward.nAchive = " + reward.nAchive + " curAchiveCnt = " + curAchiveCntOne);
		
		SetAchiveInfoOne(reward.nCommonRewardType, (int) reward.nRewardAmount, (int)reward.nGoal, index);
		
		if (curAchiveCntOne < reward.nAchive)
		{
			curAchiveCntOne = (int)reward.nAchive;
		}
		
		UpdateMissionOneProgress();
	}
	
	private void SetAchiveInfoOne(uint type, int rewardAmount, int goalCnt, int index = -1)
	{
		// With no index given, the code picks the first slot whose goal equals goalCnt. If none
		// matches, index stays -1 and the guard below returns.
		if (index == -1)
		{
			for (int i = 0; i < _lstMissionOneGoalCnt.Count; i++)
			{
				if (_lstMissionOneGoalCnt[i] == goalCnt)
				{
					index = i;
					break;
				}
			}
		}	

		Logger.Log("UpdateAchiveInfo index = " + index);
		
		if (index < 0 || index > 4)
		{
			return;
		}
		
		// The last argument marks the reward as reached once the current count is at or above the
		// slot's goal.
		_missionOne[index].SetReward(type, rewardAmount, goalCnt, curAchiveCntOne >= goalCnt);
		
		Vector3 pos = _missionOne[index].transform.localPosition;
		// With a total of 10, a goal of 5 gives x = 336/10*5+5 = 173, and the goal of 10 itself
		// gives 331.
		if (totalGoalCntOne == goalCnt)
		{
			pos.x = PROGRESS_WIDTH - 5;
		}
		else
		{
			pos.x = (float) PROGRESS_WIDTH / totalGoalCntOne * goalCnt + 5;
		}

		_missionOne[index].transform.localPosition = pos;
	}
	
	//////////////////////////////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////////////////////////////
	//////////////										//////////////////////////////
	////////////// Mission Two (Wake Up Friends)		//////////////////////////////
	//////////////										//////////////////////////////
	//////////////////////////////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////////////////////////////
	
	public void UpdateMissionTwo(RES_V170_WakeUpFriendsEventInfo info)
	{
		// Goals come from the dictionary keys, so the slot order follows the order in which the
		// dictionary enumerates them.
		curAchiveCntTwo = 0;
		totalGoalCntTwo = 0;
		_lstMissionTwoGoalCnt.Clear();

		foreach (var goal in info.rewardOfGoals.Keys)
		{
			Logger.Log("goal = " + goal);
			
			_lstMissionTwoGoalCnt.Add((int) goal);
			if (totalGoalCntTwo < (int)goal)
			{
				totalGoalCntTwo = (int)goal;
			}
		}

		// Unlike mission one, the current count is taken directly from the server value rather
		// than as a maximum over entries.
		curAchiveCntTwo = (int)info.currentInviteCount;

		UpdateMissionTwoProgress();
		
		foreach (var item in _missionTwo)
		{
			item.gameObject.SetActive(false);
		}

		int cnt = 0;
		
		Logger.Log("_lstMissionTwoGoalCnt = " + _lstMissionTwoGoalCnt.Count);
		
		foreach (var goalCnt in _lstMissionTwoGoalCnt)
		{
			_missionTwo[cnt].gameObject.SetActive(true);
			// The reward is fetched again from the dictionary using the goal as the key.
			UpdateMissionTwoAchiveInfo(info.rewardOfGoals[(uint)goalCnt], goalCnt, cnt);
			
			cnt++;

			if (cnt == 5)
			{
				break;
			}
		}
		
		UpdateMissionTwoProgress();
	}

	public void UpdateMissionTwoProgress()
	{
		_progressMissionTwo.value = (float)curAchiveCntTwo / (float)totalGoalCntTwo;
		
		_progressBarMissionTwo.SetActive(_progressMissionTwo.value != 0);
		
		_progressLabelMissionTwo.text = Mathf.Min(curAchiveCntTwo, totalGoalCntTwo).ToString() + "/" + totalGoalCntTwo.ToString();
	}

	public void UpdateMissionTwoAchiveInfo(XDRFixedReward reward, int goal, int index = -1)
	{
		Logger.Log("UpdateMissionTwoAchiveInfo reward type = " + reward.type + " goal = " + goal + " reward.nAchive = " + reward.amount + " curAchiveCnt = " + curAchiveCntTwo);
		
		SetAchiveInfoTwo((uint)reward.type, reward.amount, goal, index);
	}
	
	/// <summary>
	/// Replaces the count, calls UpdateChecked on every slot (hidden ones included), and redraws
	/// the bar. Slot positions are left unchanged.
	/// </summary>
	public void UpdateCurAchiveCountTwo(int count)
	{
		curAchiveCntTwo = count;
		foreach (var reward in _missionTwo)
		{
			reward.UpdateChecked(curAchiveCntTwo);
		}
		
		UpdateMissionTwoProgress();
	}
	
	private void SetAchiveInfoTwo(uint type, int rewardAmount, int goalCnt, int index = -1)
	{
		if (index == -1)
		{
			for (int i = 0; i < _lstMissionTwoGoalCnt.Count; i++)
			{
				if (_lstMissionTwoGoalCnt[i] == goalCnt)
				{
					index = i;
					break;
				}
			}
		}	

		Logger.Log("UpdateAchiveInfo index = " + index);
		
		if (index < 0 || index > 4)
		{
			return;
		}
		
		// A slot counts as reached when curAchiveCntTwo is at or above its goal, the same test
		// mission one uses.
		_missionTwo[index].SetReward(type, rewardAmount, goalCnt, curAchiveCntTwo >= goalCnt);
		
		Vector3 pos = _missionTwo[index].transform.localPosition;
		if (totalGoalCntTwo == goalCnt)
		{
			pos.x = PROGRESS_WIDTH - 5;
		}
		else
		{
			pos.x = (float) PROGRESS_WIDTH / totalGoalCntTwo * goalCnt + 5;
		}

		_missionTwo[index].transform.localPosition = pos;
	}
	
	/// <summary>
	/// These button handlers only forward to the lobby controllers.
	/// </summary>
	public void OnInviteButtonClicked()
	{
		LobbyUIControl.instance.OnFriendButtonClicked();
	}

	public void OnComebackButtonClicked()
	{
		NewLobbyControl.instance.OnWakeUpButtonClicked();
	}
	
	public void OnCompetitionButtonClicked()
	{
		NewLobbyControl.instance.OnCompetitionButtonClicked();
	}

	public void OnPlaySoundButtonClicked()
	{
	}
}
