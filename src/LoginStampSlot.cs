/*
 * Draws one stamp slot. Two SetStampSlot overloads turn different reward records into the same
 * four values for SetSlotInfo. SetSlotInfo picks the background sprite, depth and stamp or effect
 * visibility by STAMP_TYPE, then SetReward fills in the reward texture, grade stars and count.
 */
using UnityEngine;

public class LoginStampSlot : MonoBehaviour
{
	public UISprite				_bg;
	public UITexture			_rewardItem;
	public UISprite				_stars;
	public UILabel				_rewardCount;
	public GameObject			_stamp;
	public GameObject			_bonusEff;

	void OnDestroy()
	{
		_bg				= null;
		_rewardItem		= null;
		_stars			= null;
		_rewardCount	= null;
		_stamp			= null;
		_bonusEff		= null;
	}

	public void SetStampSlot(StampReward info, STAMP_TYPE stampType)
	{
		SetSlotInfo(info.isReceived, stampType, info.reward.rewardType, info.reward.rewardAmount);
	}

	public void SetStampSlot(XDRNewbieStampReward info, STAMP_TYPE stampType)
	{
		SetSlotInfo(info.isRewarded, stampType, (uint)info.type, (uint)info.amount);
	}

	private void SetSlotInfo(bool isReceived, STAMP_TYPE stampType, uint rewardType, uint rewardAmount)
	{
		// Depth and the optional objects are reset first, so a reused slot keeps nothing from its
		// previous state. _stamp and _bonusEff may be unassigned, hence the checks.
		_bg.depth = 2;
		if (_stamp)
			_stamp.SetActive(false);
		if (_bonusEff)
			_bonusEff.SetActive(false);

		if (stampType == STAMP_TYPE.PAST)
		{
			_bg.spriteName = "StampbgPastday";
			// PAST slots get a higher depth, and show the stamp only if the reward was also
			// received.
			_bg.depth = 5;
			if (isReceived && _stamp)
				_stamp.SetActive(true);
		}
		else if (stampType == STAMP_TYPE.TODAY)
		{
			_bg.spriteName = "StampbgPresentday";
			if (_bonusEff)
				_bonusEff.SetActive(true);
		}
		else
		{
			_bg.spriteName = "StampbgFutureday";
		}

		SetReward(rewardType, rewardAmount);
	}

	public void SetReward(uint rewardType, uint rewardAmount)
	{
		LPGameData.instance.SetRewardTexture((int)rewardType, _rewardItem);
		LPGameData.instance.SetRewardGrade((int)rewardType, _stars, LPGameData.GradeSize.Small);
		// An amount of 3 shows as "x3".
		_rewardCount.text = "x" + rewardAmount.ToString();
	}
}
