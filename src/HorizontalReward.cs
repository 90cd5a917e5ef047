/*
 * Fills in and places a small reward marker beside a level, in one of two layouts: a normal item
 * with a count and grade stars, or a badge for a collect event. Each SetLevelReward overload
 * switches _goNormal and _goZigsaw so that only its own layout is active. It then mirrors the
 * position for a left or right placement, sets the widget depth to 350 and calls ParentHasChanged.
 */
using UnityEngine;
using System.Xml.Serialization;

public class HorizontalReward : MonoBehaviour 
{
    public UITexture    _rewardItem;
    public UILabel      _rewardCount;
    public Transform    _rotate;
    public UIWidget     _widget;
    // zigsaw
    public GameObject   _goNormal;
    public UITexture    _rewardZigsaw;

    public UISprite     _bgZigsaw;
    public GameObject   _goZigsaw;

    public UISprite     _imageStars;

    /// <summary>
    /// Drops every serialized reference when the object is destroyed.
    /// </summary>
    public void OnDestroy()
    {
        _rewardItem = null;
        _rewardCount = null;
        _rotate = null;
        _widget = null;
        _goNormal = null;
        _rewardZigsaw = null;
        _goZigsaw = null;

        _bgZigsaw = null;

        _imageStars = null;
    }

    public void SetLevelReward(uint rewardType, uint rewardAmount, GameMode mod, bool isLeft)
    {
        _goNormal.SetActive(true);
        _goZigsaw.SetActive(false);
        // The same index selects both the grade stars and the item texture in LPGameData.
        int index = (int)rewardType;

        Logger.Log.Invoke("SetLevelReward  rewardType = " + rewardType + ", rewardAmount = " + rewardAmount);
        LPGameData.instance.SetRewardGrade(index, _imageStars, LPGameData.GradeSize.Small);
        LPGameData.instance.SetRewardTexture(index, _rewardItem, false);
        // For example, an amount of 5 shows as "x5".
        _rewardCount.text = "x" + rewardAmount.ToString();
        _rewardItem.transform.localScale = Vector3.one * 0.7f;

        // The sides mirror each other at x = -55 and 55 with the same y of 12. The right side
        // resets the rotation to identity, so a reused marker does not keep the left side's 180° z
        // turn.
        if (isLeft)
        {
            gameObject.transform.localPosition = new Vector3(-55f, 12f, 0.0f);
            _rotate.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 180f));
        }
        else
        {
            gameObject.transform.localPosition = new Vector3(55f, 12f, 0.0f);
            _rotate.localRotation = Quaternion.identity;
        }
        _widget.depth = 350;
        _widget.ParentHasChanged();
    }

    public void SetLevelReward(LPGameData.CollectEventObjectInfo info, bool isLeft)
    {
        _goNormal.SetActive(false);
        _goZigsaw.SetActive(true);

        if (isLeft)
        {
            gameObject.transform.localPosition = new Vector3(-55f, -2f, 0.0f);
            // The right side resets the flip to Nothing, so an earlier left placement does not
            // leave the badge mirrored.
            _bgZigsaw.flip = UISprite.Flip.Horizontally;
        }
        else
        {
            gameObject.transform.localPosition = new Vector3(55f, -2f, 0.0f);
            _bgZigsaw.flip = UISprite.Flip.Nothing;
        }

        // The badge offset also depends on the side: (3, 2) on the left and (-2, 2) on the right.
        _bgZigsaw.transform.localPosition = isLeft ? new Vector2(3f, 2f) : new Vector2(-2f, 2f);

        // Only groups 1, 2 and 3 pick a sprite. Any other value keeps whatever sprite name the
        // badge already had.
        switch (info._group)
        {
            case 1 :      _bgZigsaw.spriteName = "Badge_3star_Lobby"; break;
            case 2 :      _bgZigsaw.spriteName = "Badge_2star_Lobby"; break;
            case 3 :      _bgZigsaw.spriteName = "Badge_1star_Lobby"; break;
        }
        // This runs after the sprite name is set, so the size matches the chosen badge.
        _bgZigsaw.MakePixelPerfect();

        // The collect-event layout shows only the badge, with no reward texture.
        _rewardZigsaw.gameObject.SetActive(false);

        _widget.depth = 350;
        _widget.ParentHasChanged();
    }
}
