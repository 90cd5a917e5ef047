/*
 * Drives an invite-event panel made of a progress slider and up to three reward markers. The
 * slider shows the current achieved count over the largest goal, and each marker sits along the
 * bar at its goal's share of the bar width. SetEventInfo and SetWakeUpEventInfo each reset the
 * shared counters and goal list, fill them from their own data, then lay out the first three
 * rewards and refresh the progress. SetAchiveInfo searches the goal list built in that first pass
 * when no slot index is given, so the list has to be filled before any lookup by goal.
 */
using UnityEngine;
using System.Collections.Generic;


public class InviteEvent : MonoBehaviour {
    /// <summary>
    /// Width in local units that markers are spread over; the largest goal sits 5 units short of
    /// it, and the other goals sit 5 units past their proportional spot.
    /// </summary>
    const int PROGRESS_WIDTH = 420;
	public UISlider _progress;
	public GameObject _progressBar;
	public UILabel _progressLabel;

	public UILabel _eventDesc;

	public UILabel[] _rewardCnt;
	public UILabel[] _inviteGoalCnt;
	public GameObject[] _rewardPoint;
	public UITexture[] _rewardIcon;
	public UISprite[] _rewardGrade;

	int curAchiveCnt = 0;
	/// <summary>
	/// Largest goal in the current data, used as the progress denominator and as the goal that maps
	/// to the end of the bar.
	/// </summary>
	int totalGoalCnt = 0;
	/// <summary>
	/// Goals kept in data order; a goal's position in this list is its slot index.
	/// </summary>
	List<int> _lstGoalCnt = new List<int>();


	void OnDestroy()
	{
		_progress = null;
		_progressBar = null;
		_progressLabel = null;
		_eventDesc = null;
		for (int i = 0; i < _rewardCnt.Length; i++)
		{
			_rewardCnt[i] = null;
		}
		for (int i = 0; i < _inviteGoalCnt.Length; i++)
		{
			_inviteGoalCnt[i] = null;
		}
		for (int i = 0; i < _rewardPoint.Length; i++)
		{
			_rewardPoint[i] = null;
		}
		for (int i = 0; i < _rewardIcon.Length; i++)
		{
			_rewardIcon[i] = null;
		}
		for (int i = 0; i < _rewardGrade.Length; i++)
		{
			_rewardGrade[i] = null;
		}
		_lstGoalCnt.Clear();
		_lstGoalCnt = null;
	}

	public void SetEventInfo(COMMON_PROMOTION_MASTER eventInfo)
	{
		curAchiveCnt = 0;
		totalGoalCnt = 0;
		_lstGoalCnt.Clear();
		//progress 구하기 위해서 실제 달성수와 목표값을 먼저 구한다.
		foreach (COMMON_PROMOTION_ACHIVEMENT reward in eventInfo.evtAchiveReward)
		{
			Logger.Log("reward.nGoal = " + reward.nGoal);
			_lstGoalCnt.Add((int)reward.nGoal);
			if(totalGoalCnt < (int)reward.nGoal)
			{
				totalGoalCnt = (int)reward.nGoal;
			}
			if(curAchiveCnt < (int)reward.nAchive)
			{
				curAchiveCnt = (int)reward.nAchive;
			}
		}
		
		int i = 0;
		// Only the first three rewards are laid out, matching SetAchiveInfo, which ignores slots
		// above 2. Passing i skips the lookup by goal.
		foreach (COMMON_PROMOTION_ACHIVEMENT reward in eventInfo.evtAchiveReward)
		{
			UpdateAchiveInfo(reward, i);
			i++;
			if(i == 3)
				break;
		}
		
        _eventDesc.text = Localization.Get("lb_event_invite");


		UpdateProgress();
	}
	

	public void UpdateProgress()
	{
		// Example: 3 achieved with a largest goal of 10 gives 0.3. The label clamps the count, so
		// 12 of 10 shows "10/10".
		_progress.value = (float)curAchiveCnt / (float)totalGoalCnt;
		// The bar object is hidden only when the value is exactly zero.
		_progressBar.SetActive(_progress.value == 0 ? false : true);
		_progressLabel.text = Mathf.Min(curAchiveCnt, totalGoalCnt) + "/" + totalGoalCnt;
	}

	/// <summary>
	/// Lays out one reward slot, then raises the achieved count when this reward's count is higher
	/// and returns true only in that case; progress is refreshed either way. An index of -1 finds
	/// the slot by matching the goal in _lstGoalCnt.
	/// </summary>
	public bool UpdateAchiveInfo(COMMON_PROMOTION_ACHIVEMENT reward, int index = -1)
	{
		Logger.Log("reward type = " + reward.nCommonRewardType + " goalcnt = " + reward.nGoal + " reward.nAchive = " + reward.nAchive + " curAchiveCnt = " + curAchiveCnt);

		bool achived = false;
		SetAchiveInfo(reward.nCommonRewardType, (int)reward.nRewardAmount, (int)reward.nGoal, index);
		if(curAchiveCnt < reward.nAchive)
		{			
			curAchiveCnt = (int)reward.nAchive;
			achived = true;
		}
		UpdateProgress();
		
		return achived;
	}

    public void SetWakeUpEventInfo(RES_V170_WakeUpFriendsEventInfo info)
    {
		curAchiveCnt = 0;
		totalGoalCnt = 0;
		_lstGoalCnt.Clear();
		//progress 구하기 위해서 실제 달성수와 목표값을 먼저 구한다.
		foreach (uint goalCnt in info.rewardOfGoals.Keys)
		{
			Logger.Log("goal = " + goalCnt);
			_lstGoalCnt.Add((int)goalCnt);
	    	if(totalGoalCnt < (int)goalCnt)
    		{
    			totalGoalCnt = (int)goalCnt;
    		}
		}

		// Here the achieved count comes straight from the invite count, not from the largest
		// per-reward value used by SetEventInfo.
		curAchiveCnt = (int)info.currentInviteCount;

		int i = 0;
    	// Walks the goal list rather than the dictionary, so each slot index matches the goal's
    	// list position; the goal is cast back to the key type to fetch its reward.
    	foreach (int goalCnt in _lstGoalCnt)
        {
            UpdateAchiveInfo(info.rewardOfGoals[(uint)goalCnt], goalCnt, i);
			i++;
			if(i == 3)
				break;
		}

        _eventDesc.text = Localization.Get("lb_event_wakeup_desc");

   		UpdateProgress();
    }

	/// <summary>
	/// Lays out a slot without changing the achieved count or the progress.
	/// </summary>
	public void UpdateAchiveInfo(XDRFixedReward reward, int goalCnt, int index = -1)
	{
		Logger.Log("reward type = " + reward.type + " goalcnt = " + goalCnt + " reward.nAchive = ");

		SetAchiveInfo((uint)reward.type, reward.amount, goalCnt, index);
	}

	public void SetCurAchiveCount(int count)
	{
		curAchiveCnt = count;
	}

	void SetAchiveInfo(uint type, int rewardAmount, int goalCnt, int index = -1)
	{
		// With no index, the first slot whose goal equals goalCnt is used; an unmatched goal keeps
		// -1 and returns before any widget is touched.
		if(index == -1)
		{
			for (int i = 0; i < _lstGoalCnt.Count; i++) 
			{
				if(_lstGoalCnt[i] == goalCnt)
				{
					index = i;
					break;
				}
			}
		}
		Logger.Log("UpdateAchiveInfo index = " + index);
		if(index < 0 || index > 2)
			return;

		_rewardCnt[index].text = rewardAmount.ToString();
		_rewardCnt[index].MakePixelPerfect();

		_inviteGoalCnt[index].text = goalCnt.ToString() + Localization.Get("lb_event_friend_invite");

		LPGameData.instance.SetRewardTexture((int)type, _rewardIcon[index], true);
		LPGameData.instance.SetRewardGrade((int)type, _rewardGrade[index], LPGameData.GradeSize.Small);
		
		_rewardIcon[index].width = 32;
		_rewardIcon[index].height = 32;
		_rewardIcon[index].transform.localScale = Vector3.one;
		_rewardGrade[index].transform.localScale = Vector2.one * 0.7f;

		Vector3 pos = _rewardPoint[index].transform.localPosition;

		// Example: goal 5 with a largest goal of 10 puts the marker at 420 / 10 * 5 + 5 = 215,
		// while the largest goal goes to 415.
		if(totalGoalCnt == goalCnt)
		{
			pos.x = PROGRESS_WIDTH - 5;
		}else
		{
			pos.x = (float)PROGRESS_WIDTH / (float)totalGoalCnt * (float)goalCnt + 5;
		}
		_rewardPoint[index].transform.localPosition = pos;

		pos = _rewardIcon[index].transform.localPosition;
		// The icon's x is set to minus half the count label's width.
		pos.x = -(_rewardCnt[index].width / 2f);
		_rewardIcon[index].transform.localPosition = pos;


	}
}
