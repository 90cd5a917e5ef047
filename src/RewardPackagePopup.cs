/*
 * Shows up to eight reward slots for either a newcomer reward message or a returning-player reward
 * message, then closes on OK. Both SetInfo overloads use the same slot layout and differ only in
 * which header object is visible and the grade icon size.
 */
using UnityEngine;

public class RewardPackagePopup : LPCommonPopup
{
	public GameObject _goNew;
	public GameObject _goComeback;

	public UITexture[] _textures;
	public UISprite[] _grades;
	public UILabel[] _counts;

	override public void OnDestroy()
	{
		base.OnDestroy();
		_goNew = null;
		_goComeback = null;
		_textures = null;
		_grades = null;
		_counts = null;
	}

	public void SetInfo(RES_WelcomeNewbieRewardNotify msg)
	{
		_goNew.SetActive(true);
		_goComeback.SetActive(false);
		// Slot i is filled while i is below the reward count and hidden otherwise, so three
		// rewards fill slots 0 to 2 and clear slots 3 to 7. Rewards past the eighth are never
		// shown, and each array needs at least eight entries.
		for (int i=0; i<8; i++)
		{
			if (msg.rewards.Count > i)
			{
				_textures[i].gameObject.SetActive(true);
				LPGameData.instance.SetRewardTexture(msg.rewards[i].type, _textures[i], false);
				_grades[i].gameObject.SetActive(true);
				LPGameData.instance.SetRewardGrade(msg.rewards[i].type, _grades[i], LPGameData.GradeSize.Medium);
				_counts[i].text = string.Format("*{0}", msg.rewards[i].amount);
			}
			else
			{
				_textures[i].gameObject.SetActive(false);
				_grades[i].gameObject.SetActive(false);
				_counts[i].text = string.Empty;
			}
		}
	}

	public void SetInfo(RES_V170_NotifyWakeUpReward msg)
	{
		Logger.Log("RES_V170_NotifyWakeUpReward");
		_goNew.SetActive(false);
		_goComeback.SetActive(true);
		// Same slot loop as the newcomer overload, with the comeback header shown and the smaller
		// grade icon.
		for (int i=0; i<8; i++)
		{
			if (msg.rewards.Count > i)
			{
				_textures[i].gameObject.SetActive(true);
				LPGameData.instance.SetRewardTexture(msg.rewards[i].type, _textures[i], false);
				_grades[i].gameObject.SetActive(true);
				LPGameData.instance.SetRewardGrade(msg.rewards[i].type, _grades[i], LPGameData.GradeSize.Small);
				_counts[i].text = string.Format("*{0}", msg.rewards[i].amount);
			}
			else
			{
				_textures[i].gameObject.SetActive(false);
				_grades[i].gameObject.SetActive(false);
				_counts[i].text = string.Empty;
			}
		}
	}

	public void OnOkayButtonClicked()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		OnClosePopupButtonClicked();
	}
}
