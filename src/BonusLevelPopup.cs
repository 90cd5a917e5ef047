using UnityEngine;

/// <summary>Shows the reward of a bonus level; closing it runs the next step.</summary>
public class BonusLevelPopup : LPCommonPopup
{
	public UILabel _labelReward;

	public void InitPopup(int reward, System.Action next)
	{
		_labelReward.text = reward.ToString();
		SetDelegate(next);
	}

	public void OnOkay()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
		OnClosePopupButtonClicked();
	}
}
