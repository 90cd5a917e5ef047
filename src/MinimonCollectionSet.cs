/*
 * Shows one collection set as a row in the popup's scroll view. SetInfo resets the first four
 * slots and places each minimon by how far its grade is below the set's max grade. It also sets
 * the reward icon and amount, and chooses the button and cleared states from the set's rewarded
 * and cleared flags. Reward clicks from the slots pass through OnButtonRewardClicked. That method
 * either explains that the set is not complete or forwards the id to the popup.
 */
using UnityEngine;

public class MinimonCollectionSet : LPUIListItem
{
    [SerializeField]
    MinimonCollectionPopup _popup;
    [SerializeField]
    private MinimonCollectionItem[] _lstMinimon;
    [SerializeField]
    private LPButton _button;
    [SerializeField]
    private GameObject _goClear;
    [SerializeField]
    private UITexture _imageReward;
    [SerializeField]
    private UILabel _labelReward;
    
    private int _index;
    private bool _isRewarded;
    private bool _isCleared;
    private string _minimonName = string.Empty;

    void OnDestroy()
    {
        _popup = null;
        _lstMinimon = null;
        _button = null;
        _goClear = null;
        _imageReward = null;
        _labelReward = null;
    }

    public void Init()
    {
        _index = -1;
        _isRewarded = false;
        _isCleared = false;
        _button.isEnabled = false;
        _goClear.SetActive(false);
    }

    public void SetInfo(LPGameData.CollectionInfo info, MinimonCollectionPopup popup)
    {
        _popup = popup;
        Init();
        for (int i=0; i<4; i++)
        {
            _lstMinimon[i].Init();
        }

        foreach (int i in info._dicCollection.Keys)
        {
            // Slot 0 holds the max-grade minimon. For example, with max grade 4, grade 4 goes to
            // slot 0 and grade 1 goes to slot 3. Grade 0 gives 4, which is outside four slots and
            // is logged instead.
            int idx = info._maxGrade - info._dicCollection[i].grade;
            if (idx == 0)
            {
                // The name of the max-grade minimon is kept for the "not complete" dialog.
                var minimon = LPGameData.instance.GetMinimon(i);
                if (minimon != null)
                {
                    _minimonName = minimon.GetName();
                }
                else
                {
                    _minimonName = string.Empty;
                }
            }
            if (idx >= 0 && idx < _lstMinimon.Length)
            {
                _lstMinimon[idx].SetInfo(info._dicCollection[i], this);
            }
            else
            {
                Logger.Log("setId = " + info._setid + ", maxGrade = " + info._maxGrade + ", grade = " + info._dicCollection[i].grade);
            }
            
        }
        LPGameData.instance.SetRewardTexture(info._rewardType, _imageReward, true);
        _labelReward.text = string.Format("x{0}", info._rewardAmount.ToString());

        _isRewarded = info.isRewarded;
        _isCleared = info.isCleared;
        // The button is disabled only when the set is both cleared and rewarded. An uncleared set
        // keeps the button enabled so that a click can explain what is missing.
        _button.isEnabled = (!_isCleared || (!_isRewarded && _isCleared));
        if (_isRewarded && _isCleared)
        {
            _imageReward.color = Color.gray;
            _labelReward.color = new Color(0.5f, 0.5f, 0f);
            _goClear.SetActive(true);
        }
        else
        {
            _imageReward.color = Color.white;
            _labelReward.color = Color.yellow;
            _goClear.SetActive(false);
        }
    }

    public void OnPlaySoundButtonClicked()
    {
        LobbyUIControl.instance.SetEnableInput(false);
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
    }

    /// <summary>
    /// index is a minimon id passed up from a slot, not a row index.
    /// </summary>
    public void OnButtonRewardClicked(int index)
    {
        Logger.Log("OnButtonRewardClicked : " + index);
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        if (!_isCleared)
        {
            LPCommonDialog.ShowOkay(string.Format(Localization.Get("lb_minimoncollection_popup_notenoughmax"), _minimonName));
        }
        else
        {
            _popup.OnButtonRewardClicked(index);
        }
    }
}
