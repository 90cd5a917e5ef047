/*
 * Shows one day slot of a weekly mission: open or closed state, reward icon and count, today or
 * inactive styling, a lucky bag marker and a clear or fail stamp. Clicking reports the slot's
 * Index through _onButtonClick.
 */
using UnityEngine;
using System;

public class WeeklyMissionItem : MonoBehaviour
{
    // methods ------------------------------
    public int Index { set { _index = value; } }
    public bool isSelected
    { 
        // Reads false when no _selected object is assigned.
        get { return _selected != null ? _selected.activeSelf : false; }

        set { if (_selected != null) _selected.SetActive(value); }
    }

    /// <summary>
    /// Receives _index, which is -1 if Index was never set.
    /// </summary>
    public Action<int> _onButtonClick;
    
    public void Set(uint type, uint count, bool isOpen, bool isToday, bool isClear, bool hasLuckyBag = false)
    {
        _open.SetActive(isOpen);
        _closed.SetActive(!isOpen);
        _buttonContents.isEnabled = isOpen;

        // A closed slot only toggles open, closed and the button; reward, stamp and markers keep
        // their earlier state.
        if (isOpen == false)
            return;

        LPGameData.instance.SetRewardTexture((int)type, _spriteReward);
        LPGameData.instance.SetRewardGrade((int)type, _stars, LPGameData.GradeSize.Medium);
        _labelCount.text = string.Format("X{0}", count);

        _today.SetActive(isToday);
        _inactive.SetActive(!isToday);
        _luckybag.SetActive(hasLuckyBag);

        // Stamp choice: cleared shows the clear stamp, an uncleared day that is not today shows
        // the fail stamp, and today while uncleared hides the stamp.
        if (isClear)
        {
            _spriteResult.gameObject.SetActive(true);
            _spriteResult.spriteName = "stamp_missionclear";
            _spriteResult.MakePixelPerfect();
        }
        else if (isToday == false)
        {
            _spriteResult.gameObject.SetActive(true);
            _spriteResult.spriteName = "stamp_missionfail";
            _spriteResult.MakePixelPerfect();
        }
        else
        {
            _spriteResult.gameObject.SetActive(false);
        }
    }

    public void OnButtonClicked()
    {
        if (_onButtonClick != null)
            _onButtonClick(_index);
    }

    private void OnDestroy()
    {
        _onButtonClick      = null;

        _open               = null;
        _closed             = null;
        _inactive           = null;
        _today              = null;
        _selected           = null;
        _luckybag           = null;
        _spriteReward       = null;
        _stars              = null;
        _labelCount         = null;
        _spriteResult       = null;
        _buttonContents     = null;
    }

    // Array item ---------------------------
    
    [SerializeField] private GameObject _open;
    [SerializeField] private GameObject _closed;
    [SerializeField] private GameObject _inactive;
    [SerializeField] private GameObject _today;
    [SerializeField] private GameObject _selected;
    [SerializeField] private GameObject _luckybag;
    [SerializeField] private UITexture _spriteReward;
    [SerializeField] private UISprite _stars;
    [SerializeField] private UILabel _labelCount;
    [SerializeField] private UISprite _spriteResult;
    [SerializeField] private UIButton _buttonContents;

    private int _index = -1;
}
