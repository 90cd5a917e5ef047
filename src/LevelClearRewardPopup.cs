/*
 * Fills a reward popup in one of two layouts. The two SetInfo overloads show the normal layout,
 * set the two description lines for a level-clear reward or an NPC reward, and hand the icon,
 * stars and count to SetReward. SetCollectEventInfo shows the event layout instead, loads a
 * downloaded image for the event type and picks its texts from whether the current map's group is
 * already complete. Each entry point sets _goNormal and _goSnoopy itself, so the layout always
 * matches the last one called.
 */
using UnityEngine;

public class LevelClearRewardPopup : LPCommonPopup
{
    public UITexture    _rewardItem;        // 보상아이템
    public UITexture    _zigsawItem;
    public UISprite     _stars;             // 보상별
    public UILabel      _rewardCount;       // 보상 갯수
    public UILabel      _rewardDescUpper;   // 보상 상단문구
    public UILabel      _rewardDescLower;   // 보상 하단문구
    public GameObject   _goDescBottom;      // 이벤트 보상만 하단 문구
    public GameObject   _goNormal;          // 평상시(1,2,3번)
    public GameObject   _goSnoopy;          // 이벤트(4,5번)

    /// <summary>
    /// Runs the base cleanup first, then drops every widget reference this popup holds.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        _rewardItem         = null;
        _zigsawItem         = null;
        _stars              = null;
        _rewardCount        = null;
        _rewardDescUpper    = null;
        _rewardDescLower    = null;
        _goDescBottom       = null;
        _goNormal           = null;
        _goSnoopy           = null;
    }

    public void SetInfo(uint rewardType, uint rewardAmount)
    {
        _goNormal.SetActive(true);
        _goSnoopy.SetActive(false);

        // The game mode picks the text pair: desc03 and desc04 in Event mode, desc01 and desc02 in
        // every other mode.
        if (LPCommon.instance.GetGameMode() == GameMode.Event)
        {
            _rewardDescUpper.text = Localization.Get("lb_level_clear_reward_desc03");
            _rewardDescLower.text = Localization.Get("lb_level_clear_reward_desc04");
        }
        else
        {
            _rewardDescUpper.text = Localization.Get("lb_level_clear_reward_desc01");
            _rewardDescLower.text = Localization.Get("lb_level_clear_reward_desc02");
        }

        SetReward(rewardType, rewardAmount);
        // The bottom description shows for level-clear rewards; the NPC overload hides it.
        _goDescBottom.SetActive(true);
    }

    public void SetInfo(uint npcId, uint rewardType, uint rewardAmount)
    {
        _goNormal.SetActive(true);
        _goSnoopy.SetActive(false);

        // The id is cast to int for the rival name lookup; in an unchecked context a value above
        // int.MaxValue wraps to a negative id.
        _rewardDescUpper.text = string.Format(Localization.Get("event_npc_popup"), LPGameData.instance.GetRivalName((int)npcId));
        _rewardDescLower.text = Localization.Get("lb_login_stamp_reward_desc");

        SetReward(rewardType, rewardAmount);
        _goDescBottom.SetActive(false);
    }

    public void SetReward(uint rewardType, uint rewardAmount)
    {
        // Icon and grade stars both come from the same reward type, so they always describe the
        // same item.
        LPGameData.instance.SetRewardTexture((int)rewardType, _rewardItem, false);
        LPGameData.instance.SetRewardGrade((int)rewardType, _stars, LPGameData.GradeSize.Medium);
        // An amount of 5 displays as "x5".
        _rewardCount.text = "x" + rewardAmount.ToString();
    }

    public void SetCollectEventInfo(RES_V270_NotifyCollectEventObjectGather msg)
    {
        _goNormal.SetActive(false);
        _goSnoopy.SetActive(true);

        // An empty sprite name clears the texture, so an image from an earlier call does not
        // remain.
        string spriteName = LPGameData.instance.GetCollectEventRewardSprite(msg.eventType, false);
        if (!string.IsNullOrEmpty(spriteName))
        {
            // The cast with as yields null when the loaded asset is not a Texture2D.
            _zigsawItem.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.IMAGEDATA, spriteName) as Texture2D;
            _zigsawItem.MakePixelPerfect();
        }
        else
        {
            _zigsawItem.mainTexture = null;
        }

        // 그룹별 다른 문구 노출
        LPGameData.CollectEventTypeInfo collectEventTypeInfo = LPGameData.instance.GetCollectEventTypeInfo(msg.eventType);
        // If the type info or the map's object info is missing, both description labels keep their
        // earlier text.
        if (collectEventTypeInfo != null)
        {
            LPGameData.CollectEventObjectInfo collectEventObjInfo = collectEventTypeInfo.GetCollectEventObjectInfo(LPCommon.instance.startGameInfo.mapID);
            if (collectEventObjInfo != null)
            {
                // The group is cast to byte to match the list's elements. A group not yet in the
                // completed list gets the a1/b1 texts; a completed group gets a2/b2.
                if (msg.listCompleteGroupId.Contains((byte)collectEventObjInfo._group) == false)
                {
                    _rewardDescUpper.text = Localization.Get("lb_valentain16_popup_a1");
                    _rewardDescLower.text = Localization.Get("lb_valentain16_popup_b1");
                }
                else
                {
                    _rewardDescUpper.text = Localization.Get("lb_valentain16_popup_a2");
                    _rewardDescLower.text = Localization.Get("lb_valentain16_popup_b2");
                }
            }
        }
    }
}
