/*
 * Lays out welcome rewards in fixed slots: every slot is first cleared, the first ruby-type reward
 * goes to slot 0, the first reward of type 11 to slot 1, and the rest in list order to slots 2 and
 * up. Placed rewards are removed from the list the caller passed in, so after the call it holds
 * only what didn't fit. For example, [type 11, ruby, C, D] with four slots gives slot 0 the ruby,
 * slot 1 the type 11 reward, then C and D.
 */
#region

using System.Collections.Generic;
using UnityEngine;

#endregion

public class WelcomeGiftPopup : LPCommonPopup
{
    public UITexture[] _rewardItem;
    public UISprite[] _stars;
    public UILabel[] _rewardCount;

    public override void OnDestroy()
    {
        base.OnDestroy();
        _rewardItem = null;
        _stars = null;
        _rewardCount = null;
    }

    public void SetInfo(List<XDRFixedReward> rewards)
    {
        foreach (var image in _rewardItem)
        {
            image.gameObject.SetActive(false);
        }

        foreach (var count in _rewardCount)
        {
            count.text = string.Empty;
        }

        // Only the first ruby is taken here; a second ruby reward falls through to the general
        // slots. If there is no ruby, slot 0 stays hidden.
        for (int i = 0; i < rewards.Count; ++i)
        {
            if (LPGameData.instance.isRuby((uint)rewards[i].type))
            {
                SetReward(0, rewards[i].type, rewards[i].amount);
                rewards.RemoveAt(i);
                break;
            }
        }
        
        for (int i = 0; i < rewards.Count; ++i)
        {
            if (rewards[i].type == 11)
            {
                SetReward(1, rewards[i].type, rewards[i].amount);
                rewards.RemoveAt(i);
                break;
            }
        }

        for (int i = 2; i < _rewardItem.Length; ++i)
        {
            if (rewards.Count > 0)
            {
                SetReward(i, rewards[0].type, rewards[0].amount);
                rewards.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// Ruby types and the two listed reward types get the texture flag false and a medium grade;
    /// all other types get true and a small grade. The count text is written only if a count label
    /// exists at index.
    /// </summary>
    public void SetReward(int index, int rewardType, int rewardAmount)
    {
        if (LPGameData.instance.isRuby((uint) rewardType))
        {
            LPGameData.instance.SetRewardTexture(rewardType, _rewardItem[index], false);
            LPGameData.instance.SetRewardGrade(rewardType, _stars[index], LPGameData.GradeSize.Medium);
        }
        else
        {
            switch ((CommonRewardType) rewardType)
            {
                case CommonRewardType.CRT_RUBY:
                case CommonRewardType.CRT_TIMEBASE_FREEHEART_1HOUR:
                    LPGameData.instance.SetRewardTexture(rewardType, _rewardItem[index], false);
                    LPGameData.instance.SetRewardGrade(rewardType, _stars[index], LPGameData.GradeSize.Medium);
                    break;
                default:
                    LPGameData.instance.SetRewardTexture(rewardType, _rewardItem[index], true);
                    LPGameData.instance.SetRewardGrade(rewardType, _stars[index], LPGameData.GradeSize.Small);
                    break;
            }
        }

        if (_rewardCount.Length > index)
        {
            _rewardCount[index].text = "x" + rewardAmount;
        }
    }
}
