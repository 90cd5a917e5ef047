/*
 * Shows a week of daily missions, one per weekday button, with the weekly reward and a countdown
 * to the end time the server sends. SetInfo stores the mission list, fills the reward widgets,
 * lets UpdateMissionList fill the buttons and open today's mission, and restarts the once-a-second
 * _UpdateTime loop. A button click goes through OnButtonClickMission to SetMissionInfo, which
 * rebuilds the detail panel and sets _curMission, _isToday and _missionDesc. The countdown, the
 * info button and the level tracing all read those three fields. Start must run before clicks
 * arrive, and SetInfo must run before SetMissionInfo, since SetMissionInfo indexes _missionList.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using XDR;

#endregion

public class WeeklyMissionPopup : LPCommonPopup
{
    [SerializeField] private UILabel _labelDay;
    [SerializeField] private UILabel _labelRemain;
    [SerializeField] private UILabel _labelDesc;
    [SerializeField] private UILabel _labelCondition;
    [SerializeField] private UILabel _labelDayLetter;
    [SerializeField] private GameObject[] _missions;
    [SerializeField] private WeeklyMissionItem[] _buttons;
    [SerializeField] private GameObject[] _missionImages;
    [SerializeField] private UISprite[] _spriteBlock;
    [SerializeField] private UITexture _spriteReward;
    [SerializeField] private UISprite _stars;
    [SerializeField] private UILabel _labelReward;
    [SerializeField] private GameObject _foreground;
    [SerializeField] private WeeklyMissionLevel[] _levels;
    [SerializeField] private UISlider _progressbar;
    [SerializeField] private UILabel _labelProgress;
    [SerializeField] private GameObject _buttonInfo;
    [SerializeField] private GameObject _buttonSearch;
    [SerializeField] private GameObject _title;
    
    /// <summary>
    /// Server missions in weekday order: entry 0 is Monday and entry 6 is Sunday, matching the
    /// button index and GetToday.
    /// </summary>
    private List<XDRMissionInstance> _missionList;
    private XDRMissionInstance _curMission;
    /// <summary>
    /// True when the shown mission is today's; it switches the countdown text, the search button
    /// and the image offsets.
    /// </summary>
    private bool _isToday;

    /// <summary>
    /// Help text for the last mission shown, passed to the info popup by OnButtonClickInfo; a
    /// mission type with no matching case leaves the previous text here.
    /// </summary>
    private string _missionDesc = string.Empty;

    private void OnDestroy()
    {
        // The ticking coroutine is stopped first because it writes to the labels that are cleared
        // below; stopping by name matches the by-name start in SetInfo.
        StopCoroutine("_UpdateTime");
        
        base.OnDestroy();

        _labelDay = null;
        _labelRemain = null;
        _labelDesc = null;
        _labelCondition = null;
        _labelDayLetter = null;
        _progressbar = null;
        _labelProgress = null;
        _buttonInfo = null;
        _buttonSearch = null;
        _foreground = null;
        _spriteReward = null;
        _stars = null;
        _labelReward = null;
        _title = null;
        
        _curMission = null;

        if(_missions != null)
        {
            for (var i = 0; i < _missions.Length; i++)
                _missions[i] = null;
            _missions = null;
        }

        if (_buttons != null)
        {
            for (var i = 0; i < _buttons.Length; i++)
                _buttons[i] = null;
            _buttons = null;
        }

        if(_missionImages != null)
        {
            for (var i = 0; i < _missionImages.Length; i++)
                _missionImages[i] = null;
            _missionImages = null;
        }

        if (_levels != null)
        {
            for (var i = 0; i < _levels.Length; i++)
                _levels[i] = null;
            _levels = null;
        }

        if (_spriteBlock != null)
        {
            for (var i = 0; i < _spriteBlock.Length; i++)
                _spriteBlock[i] = null;
            _spriteBlock = null;
        }

        if(_missionList != null)
        {
            for(var i = 0; i < _missionList.Count; i++)
            {
                _missionList[i] = null;
            }

            _missionList = null;
        }
    }

    private void Start()
    {
        // Each button learns its own index here, and that index comes back through
        // OnButtonClickMission as the mission to show.
        for (var i = 0; i < _buttons.Length; ++i)
        {
            _buttons[i].Index = i;
            _buttons[i]._onButtonClick = OnButtonClickMission;
        }
    }

    /// <summary>
    /// Entry point with the server's weekly status; an empty or null list stops before the reward,
    /// buttons or countdown are touched.
    /// </summary>
    public void SetInfo(RES_V200_WeeklyMissionStatus msg)
    {
        // Stores the current day of the month under this PlayerPrefs key before anything else,
        // even when the list turns out empty.
        PlayerPrefs.SetInt("WeeklyMission.Level", LPCommon.instance.curTimeStamp.Day);
        
        _missionList = msg.missionList;
        if (_missionList == null || _missionList.Count == 0) return;
        
        Logger.Log.Invoke("msg.rewardTypeId = " + (CommonRewardType) msg.rewardTypeId);
        // The reward grade and texture are chosen by reward type; the amount is shown only when
        // SetRewardTexture returns true, otherwise the label is blanked.
        LPGameData.instance.SetRewardGrade((int) msg.rewardTypeId, _stars, LPGameData.GradeSize.Medium);

        if (LPGameData.instance.SetRewardTexture((int) msg.rewardTypeId, _spriteReward, false))
        {
            _labelReward.text = msg.rewardAmount.ToString();
        }
        else
        {
            _labelReward.text = string.Empty;
        }
        
        UpdateMissionList();
        // Unity's StopCoroutine(string) only stops coroutines started by name, so this matching
        // pair leaves a single countdown running when SetInfo is called again.
        StopCoroutine("_UpdateTime");
        StartCoroutine("_UpdateTime", msg.endTimeMills);
    }

    /// <summary>
    /// Maps DayOfWeek, where Sunday is 0, onto a Monday-first index: Wednesday (3) gives 2,
    /// Saturday (6) gives 5 and Sunday gives 6.
    /// </summary>
    public int GetToday()
    {
        var dayOfWeek = LPCommon.instance.curTimeStamp.DayOfWeek;
        return dayOfWeek == DayOfWeek.Sunday ? 6 : (int) dayOfWeek - 1;
    }

    public bool isEventPeriod(int today, int index)
    {
        return false;
    }

    /// <summary>
    /// Fills every button from the list and opens today's mission; it also runs on each day change,
    /// so the panel jumps back to the new day.
    /// </summary>
    private void UpdateMissionList()
    {
        if (_missionList == null || _missionList.Count == 0) return;

        var today = GetToday();
        var index = 0;
        foreach (var mission in _missionList)
        {
            // Missions beyond the number of buttons are skipped. If the list has no entry at
            // today's index, no detail panel is opened.
            if (index < _buttons.Length)
            {
                if (today == index)
                {
                    SetMissionInfo(index);
                }

                // The third argument is true only when lastLevel exceeds 35 and the day is today
                // or earlier; for example, with today 2, buttons 0–2 get true and 3–6 get false.
                _buttons[index].Set(
                    mission.rewardTypeId,
                    mission.rewardAmount,
                    LPCommon.instance.lastLevel > 35 && !(today < index),
                    today == index, 
                    mission.isComplete, 
                    isEventPeriod(today, index)
                );
            }

            ++index;
        }
    }

    /// <summary>
    /// Runs forever at one-second steps and ends only through the renewal break; endEventTime is in
    /// milliseconds.
    /// </summary>
    private IEnumerator _UpdateTime(double endEventTime)
    {
        // The end time is the milliseconds added to midnight 1970-01-01 shifted by nine hours, and
        // it is compared against LPCommon's timestamp.
        var endTime = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddHours(9).AddMilliseconds(endEventTime);
        var curDay = LPCommon.instance.curTimeStamp.DayOfWeek;
        while (true)
        {
            var curTime = LPCommon.instance.curTimeStamp;
            var remain = endTime - curTime;
            // Work beyond the labels happens only when the weekday differs from the one last seen,
            // not on every tick.
            if (curDay != curTime.DayOfWeek)
            {
                curDay = curTime.DayOfWeek;
                // Once the end time has passed at a day change, a dialog whose confirm and close
                // paths both close this popup is shown, and the loop exits.
                if (remain.TotalMilliseconds <= 0)
                {
                    LPCommonDialog.ShowOkay(Localization.Get("lb_weekly_mission_renewal"), OnClosePopupButtonClicked, OnClosePopupButtonClicked, false);
                    break;
                }

                // On a normal day change the buttons are rebuilt, which moves the selection and
                // the unlock state to the new day.
                UpdateMissionList();
            }

            // Hours and Minutes are TimeSpan components, not totals: 1 day 3 h 20 min left shows 3
            // and 20 here, while the description below shows 1 and 3.
            if (_isToday == true)
            {
                _labelRemain.text = string.Format(Localization.Get("lb_weekly_mission_left_time"), remain.Hours, remain.Minutes);
            }
            else
            {
                _labelRemain.text = Localization.Get("lb_weekly_mission_ended");
            }

            _labelDesc.text = string.Format(Localization.Get("lb_weekly_mission_desc"), remain.Days, remain.Hours);
            yield return new WaitForSeconds(1.0f);
        }
    }

    /// <summary>
    /// Rebuilds the detail area for one weekday: it hides every panel and image, then turns on only
    /// the ones the mission's type and subtype select.
    /// </summary>
    private void SetMissionInfo(int index)
    {
        // The bound is the mission list, not the buttons, so a button with no mission behind it
        // does nothing.
        if (index < 0 || index >= _missionList.Count) return;

        // Viewing any day other than today marks it ended at once; the countdown keeps writing the
        // same text each tick while _isToday is false.
        _isToday = index == GetToday();
        if (!_isToday)
        {
            _labelRemain.text = Localization.Get("lb_weekly_mission_ended");
        }

        switch (index)
        {
            case 0:
                _labelDay.text = Localization.Get("lb_weekly_mission_long_mon");
                break;
            case 1:
                _labelDay.text = Localization.Get("lb_weekly_mission_long_tue");
                break;
            case 2:
                _labelDay.text = Localization.Get("lb_weekly_mission_long_wed");
                break;
            case 3:
                _labelDay.text = Localization.Get("lb_weekly_mission_long_thu");
                break;
            case 4:
                _labelDay.text = Localization.Get("lb_weekly_mission_long_fri");
                break;
            case 5:
                _labelDay.text = Localization.Get("lb_weekly_mission_long_sat");
                break;
            case 6:
                _labelDay.text = Localization.Get("lb_weekly_mission_long_sun");
                break;
        }

        // Exactly one button is marked selected, the one at index.
        for (var i = 0; i < _buttons.Length; ++i)
        {
            _buttons[i].isSelected = i == index;
        }

        // Every panel and image is reset before the switch so that parts from the previously shown
        // mission don't stay visible; the search button is reset too.
        foreach (var mission in _missions)
        {
            mission.SetActive(false);
        }

        foreach (var missionImage in _missionImages)
        {
            missionImage.SetActive(false);
        }

        _buttonSearch.SetActive(false);
        _curMission = _missionList[index];
        // Details show only when lastLevel exceeds 35; otherwise the else branch hides the title
        // and info button and shows the third panel instead.
        if (LPCommon.instance.lastLevel > 35)
        {
            _title.SetActive(true);
            _buttonInfo.SetActive(true);
            XDRMissionType missionType = (XDRMissionType)(System.Int32)_curMission.missionType;

            switch ((int)missionType)
            {
                // A level-clear mission shows up to three level widgets, each marked cleared when
                // clearedLevels contains its target level.
                case (int)XDRMissionType.SPECIFIC_LEVEL_CLEAR:
                    _missions[0].SetActive(true);
                    // The layout depends on the target count: one widget centred, two side by side
                    // at x = ±104, three as two on top with the third centred below. A count
                    // outside 1–3 matches no case and leaves the widgets as they were.
                    switch (_curMission.targetLevels.Count)
                    {
                        case 1:
                            _levels[0].gameObject.SetActive(true);
                            _levels[1].gameObject.SetActive(false);
                            _levels[2].gameObject.SetActive(false);
                            _levels[0].transform.localPosition = new Vector3(0.0f, -20.0f, 0.0f);
                            _levels[0].transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                            _levels[0].Set(_curMission.targetLevels[0], _curMission.clearedLevels.Contains(_curMission.targetLevels[0]));
                            break;
                        case 2:
                            _levels[0].gameObject.SetActive(true);
                            _levels[1].gameObject.SetActive(true);
                            _levels[2].gameObject.SetActive(false);
                            _levels[0].transform.localPosition = new Vector3(-104.0f, -20.0f, 0.0f);
                            _levels[1].transform.localPosition = new Vector3(104.0f, -20.0f, 0.0f);
                            _levels[0].Set(_curMission.targetLevels[0], _curMission.clearedLevels.Contains(_curMission.targetLevels[0]));
                            _levels[1].Set(_curMission.targetLevels[1], _curMission.clearedLevels.Contains(_curMission.targetLevels[1]));
                            break;
                        case 3:
                            _levels[0].gameObject.SetActive(true);
                            _levels[1].gameObject.SetActive(true);
                            _levels[2].gameObject.SetActive(true);
                            _levels[0].transform.localPosition = new Vector3(-104.0f, 11.0f, 0.0f);
                            _levels[1].transform.localPosition = new Vector3(104.0f, 11.0f, 0.0f);
                            _levels[2].transform.localPosition = new Vector3(0.0f, -50.0f, 0.0f);
                            _levels[0].Set(_curMission.targetLevels[0], _curMission.clearedLevels.Contains(_curMission.targetLevels[0]));
                            _levels[1].Set(_curMission.targetLevels[1], _curMission.clearedLevels.Contains(_curMission.targetLevels[1]));
                            _levels[2].Set(_curMission.targetLevels[2], _curMission.clearedLevels.Contains(_curMission.targetLevels[2]));
                            break;
                    }
                    _missionDesc = Localization.Get("lb_weekly_mission_help11");
                    break;
                // Every other type shares the progress panel; progress is clamped to [0, goal], so
                // progress 150 with goal 100 shows "100/100" and a full bar.
                default:
                    _missions[1].SetActive(true);
                    int progress = Mathf.Clamp((int)_curMission.progress, 0, (int)_curMission.goal);
                    _progressbar.value = (float)progress / _curMission.goal;
                    // The foreground object is shown only when the bar value is above zero.
                    _foreground.SetActive(_progressbar.value > 0);
                    _labelProgress.text = $"{progress}/{_curMission.goal}";

                    switch (missionType)
                    {
                        // Block-clear missions pick an image by block type. The six plain blocks
                        // and rainbow reuse image 0 with a swapped sprite, while stripe and flower
                        // have their own images.
                        case XDRMissionType.BLOCK_DELETE:
                            switch ((XDRBlockType)(System.Int32)_curMission.blockType)
                            {
                                case XDRBlockType.SALLY:
                                    _missionImages[0].SetActive(true);
                                    _spriteBlock[0].spriteName = "block_01";
                                    // NGUI's MakePixelPerfect resizes the sprite to the native
                                    // size of the newly set sprite.
                                    _spriteBlock[0].MakePixelPerfect();
                                    _labelCondition.text = Localization.Get("lb_weekly_mission_block_clear_001");
                                    _missionDesc = Localization.Get("lb_weekly_mission_help1");
                                    break;
                                case XDRBlockType.BROWN:
                                    _missionImages[0].SetActive(true);
                                    _spriteBlock[0].spriteName = "block_02";
                                    _spriteBlock[0].MakePixelPerfect();
                                    _labelCondition.text = Localization.Get("lb_weekly_mission_block_clear_002");
                                    _missionDesc = Localization.Get("lb_weekly_mission_help1");
                                    break;
                                case XDRBlockType.LEONARD:
                                    _missionImages[0].SetActive(true);
                                    _spriteBlock[0].spriteName = "block_03";
                                    _spriteBlock[0].MakePixelPerfect();
                                    _labelCondition.text = Localization.Get("lb_weekly_mission_block_clear_003");
                                    _missionDesc = Localization.Get("lb_weekly_mission_help1");
                                    break;
                                case XDRBlockType.JESSICA:
                                    _missionImages[0].SetActive(true);
                                    _spriteBlock[0].spriteName = "block_04";
                                    _spriteBlock[0].MakePixelPerfect();
                                    _labelCondition.text = Localization.Get("lb_weekly_mission_block_clear_004");
                                    _missionDesc = Localization.Get("lb_weekly_mission_help1");
                                    break;
                                case XDRBlockType.MOON:
                                    _missionImages[0].SetActive(true);
                                    _spriteBlock[0].spriteName = "block_05";
                                    _spriteBlock[0].MakePixelPerfect();
                                    _labelCondition.text = Localization.Get("lb_weekly_mission_block_clear_005");
                                    _missionDesc = Localization.Get("lb_weekly_mission_help1");
                                    break;
                                case XDRBlockType.CONY:
                                    _missionImages[0].SetActive(true);
                                    _spriteBlock[0].spriteName = "block_06";
                                    _spriteBlock[0].MakePixelPerfect();
                                    _labelCondition.text = Localization.Get("lb_weekly_mission_block_clear_006");
                                    _missionDesc = Localization.Get("lb_weekly_mission_help1");
                                    break;
                                case XDRBlockType.STRIPE:
                                    _missionImages[2].SetActive(true);
                                    _labelCondition.text = Localization.Get("lb_weekly_mission_block_clear_stripe");
                                    _missionDesc = Localization.Get("lb_weekly_mission_help2");
                                    break;
                                case XDRBlockType.FLOWER:
                                    _missionImages[3].SetActive(true);
                                    _labelCondition.text = Localization.Get("lb_weekly_mission_block_clear_flower");
                                    _missionDesc = Localization.Get("lb_weekly_mission_help3");
                                    break;
                                case XDRBlockType.RAINBOW:
                                    _missionImages[0].SetActive(true);
                                    _spriteBlock[0].spriteName = "block_item_rainbow";
                                    _spriteBlock[0].MakePixelPerfect();
                                    _labelCondition.text = Localization.Get("lb_weekly_mission_block_clear_rainbow");
                                    _missionDesc = Localization.Get("lb_weekly_mission_help4");
                                    break;
                            }
                            break;
                        // Combo missions use image 1 with two sprite slots, one per block in the
                        // combination; several combos share the same help text.
                        case XDRMissionType.BLOCK_HYPER:
                            switch ((XDRCombinationBlockType)(System.Int32)_curMission.hyperType)
                            {
                                case XDRCombinationBlockType.STRIPExSTRIPE:
                                    _missionImages[1].SetActive(true);
                                    _spriteBlock[1].spriteName = "block_stripes";
                                    _spriteBlock[2].spriteName = "block_stripes";
                                    _spriteBlock[1].MakePixelPerfect();
                                    _spriteBlock[2].MakePixelPerfect();
                                    _labelCondition.text = Localization.Get("lb_weekly_mission_hyper_combo_001");
                                    _missionDesc = Localization.Get("lb_weekly_mission_help5");
                                    break;
                                case XDRCombinationBlockType.STRIPExFLOWER:
                                    _missionImages[1].SetActive(true);
                                    _spriteBlock[1].spriteName = "block_stripes";
                                    _spriteBlock[2].spriteName = "block_08_triangle";
                                    _spriteBlock[1].MakePixelPerfect();
                                    _spriteBlock[2].MakePixelPerfect();
                                    _labelCondition.text = Localization.Get("lb_weekly_mission_hyper_combo_002");
                                    _missionDesc = Localization.Get("lb_weekly_mission_help6");
                                    break;
                                case XDRCombinationBlockType.STRIPExRAINBOW:
                                    _missionImages[1].SetActive(true);
                                    _spriteBlock[1].spriteName = "block_stripes";
                                    _spriteBlock[2].spriteName = "block_item_rainbow";
                                    _spriteBlock[1].MakePixelPerfect();
                                    _spriteBlock[2].MakePixelPerfect();
                                    _labelCondition.text = Localization.Get("lb_weekly_mission_hyper_combo_003");
                                    _missionDesc = Localization.Get("lb_weekly_mission_help5");
                                    break;
                                case XDRCombinationBlockType.FLOWERxFLOWER:
                                    _missionImages[1].SetActive(true);
                                    _spriteBlock[1].spriteName = "block_08_triangle";
                                    _spriteBlock[2].spriteName = "block_flower";
                                    _spriteBlock[1].MakePixelPerfect();
                                    _spriteBlock[2].MakePixelPerfect();
                                    _labelCondition.text = Localization.Get("lb_weekly_mission_hyper_combo_004");
                                    _missionDesc = Localization.Get("lb_weekly_mission_help7");
                                    break;
                                case XDRCombinationBlockType.FLOWERxRAINBOW:
                                    _missionImages[1].SetActive(true);
                                    _spriteBlock[1].spriteName = "block_08_triangle";
                                    _spriteBlock[2].spriteName = "block_item_rainbow";
                                    _spriteBlock[1].MakePixelPerfect();
                                    _spriteBlock[2].MakePixelPerfect();
                                    _labelCondition.text = Localization.Get("lb_weekly_mission_hyper_combo_005");
                                    _missionDesc = Localization.Get("lb_weekly_mission_help7");
                                    break;
                                case XDRCombinationBlockType.RAINBOWxRAINBOW:
                                    _missionImages[1].SetActive(true);
                                    _spriteBlock[1].spriteName = "block_item_rainbow";
                                    _spriteBlock[2].spriteName = "block_item_rainbow";
                                    _spriteBlock[1].MakePixelPerfect();
                                    _spriteBlock[2].MakePixelPerfect();
                                    _labelCondition.text = Localization.Get("lb_weekly_mission_hyper_combo_006");
                                    _missionDesc = Localization.Get("lb_weekly_mission_help5");
                                    break;
                            }
                            break;
                        // Conditional level clears choose an image by the condition string; a
                        // string with no case shows no image and keeps the old texts.
                        case XDRMissionType.CODITIONAL_LEVEL_CLEAR:
                            switch (_curMission.targetLevelCondition)
                            {
                                case "dayletter":
                                    _missionImages[5].SetActive(true);
                                    // The image sits 20 units up when today's mission is shown and
                                    // 2.5 units up otherwise; the search button appears only for
                                    // today.
                                    if (_isToday == true)
                                    {
                                        _missionImages[5].transform.localPosition = new Vector3(0.0f, 20.0f, 0.0f);
                                    }
                                    else
                                    {
                                        _missionImages[5].transform.localPosition = new Vector3(0.0f, 2.5f, 0.0f);
                                    }
                                    _buttonSearch.SetActive(_isToday);
                                    // The shown digit is the last digit of the day of the month:
                                    // the 23rd gives 3, and the 10th gives 0.
                                    int letter = LPCommon.instance.curTimeStamp.Day % 10;
                                    _labelDayLetter.text = letter.ToString();
                                    _labelCondition.text = string.Format(Localization.Get("lb_weekly_mission_level_clear_number"), _curMission.missionLevelRangeBegin.ToString(), letter.ToString());
                                    _missionDesc = Localization.Get("lb_weekly_mission_help12");
                                    break;
                                case "ice":
                                    _missionImages[4].SetActive(true);
                                    if (_isToday == true)
                                    {
                                        _missionImages[4].transform.localPosition = new Vector3(0.0f, 20.0f, 0.0f);
                                    }
                                    else
                                    {
                                        _missionImages[4].transform.localPosition = new Vector3(0.0f, 2.5f, 0.0f);
                                    }
                                    _buttonSearch.SetActive(_isToday);
                                    _labelCondition.text = string.Format(Localization.Get("lb_weekly_mission_level_clear_ice"), _curMission.missionLevelRangeBegin.ToString());
                                    _missionDesc = Localization.Get("lb_weekly_mission_help14");
                                    break;
                                case "key":
                                    _missionImages[6].SetActive(true);
                                    if (_isToday == true)
                                    {
                                        _missionImages[6].transform.localPosition = new Vector3(0.0f, 20.0f, 0.0f);
                                    }
                                    else
                                    {
                                        _missionImages[6].transform.localPosition = new Vector3(0.0f, 2.5f, 0.0f);
                                    }
                                    _buttonSearch.SetActive(_isToday);
                                    _labelCondition.text = string.Format(Localization.Get("lb_weekly_mission_level_clear_key"), _curMission.missionLevelRangeBegin.ToString());
                                    _missionDesc = Localization.Get("lb_weekly_mission_help13");
                                    break;
                            }
                            break;
                        // The score, medal and point missions each have their own image; the medal
                        // text uses the goal, while the point text uses missionLevelRangeBegin.
                        case XDRMissionType.POINT_GATHERING:
                            _missionImages[7].SetActive(true);
                            _labelCondition.text = Localization.Get("lb_weekly_mission_gather_score");
                            _missionDesc = Localization.Get("lb_weekly_mission_help8");
                            break;
                        case XDRMissionType.RENEW_MEDAL:
                            _missionImages[8].SetActive(true);
                            _labelCondition.text = string.Format(Localization.Get("lb_weekly_mission_overtake_medal"), _curMission.goal.ToString());
                            _missionDesc = Localization.Get("lb_weekly_mission_help10");
                            break;
                        case XDRMissionType.RENEW_POINT:
                            _missionImages[9].SetActive(true);
                            _labelCondition.text = string.Format(Localization.Get("lb_weekly_mission_overtake_score"), _curMission.missionLevelRangeBegin.ToString());
                            _missionDesc = Localization.Get("lb_weekly_mission_help9");
                            break;
                    }
                    break;
            }
        }
        else
        {
            _title.SetActive(false);
            _buttonInfo.SetActive(false);
            
            _missions[2].SetActive(true);
        }
    }
    
    /// <summary>
    /// Click target wired to every day button in Start; it shows that day's mission without
    /// changing which day is today.
    /// </summary>
    public void OnButtonClickMission(int index)
    {
        Logger.Log.Invoke("WeeklyMissionPopup OnButtonClick : " + index);
        SetMissionInfo(index);
    }

    /// <summary>
    /// Opens the info popup with the help text chosen by the most recent SetMissionInfo call.
    /// </summary>
    public void OnButtonClickInfo()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        LobbyUIControl.instance._popupMgr.ShowWeeklyMissionInfoPopup(_missionDesc);
    }

    /// <summary>
    /// Highlights the weekly levels on the stage, then closes this popup and any open level start
    /// popup before running next.
    /// </summary>
    private void TraceLevels(Action next)
    {
        UpdateLevels();
        // The callback is registered before this popup's close handler runs. When a level start
        // popup is open, that popup gets its own callback that resets its UI and runs next, and is
        // then closed; otherwise next runs directly.
        SetDelegate(() =>
        {
            if (HorizontalStageController.instance)
            {
                if (LobbyUIControl.instance._popupMgr.isLevelStartPopupShown)
                {
                    LobbyUIControl.instance._popupMgr.levelStartPopup.SetDelegate(() =>
                    {
                        LobbyUIControl.instance._popupMgr.levelStartPopup.SetDefaultUI();
                        next?.Invoke();
                    }, false);
                    LobbyUIControl.instance._popupMgr.levelStartPopup.OnClosePopupButtonClicked();
                }
                else
                {
                    next?.Invoke();
                }
            }
            else
            {
                next?.Invoke();
            }
        }, false);
        OnClosePopupButtonClicked();
    }

    /// <summary>
    /// Input is disabled here and turned back on only in GoToPosition's completion callback, after
    /// both popups are closed and the stage has moved to the level's stage index.
    /// </summary>
    public void OnButtonClickLevel(int index)
    {
        Logger.Log.Invoke("OnButtonClickLevel = " + index);

        // Without the lobby or the stage controller, nothing happens and input stays enabled.
        if (LobbyUIControl.instance == null || HorizontalStageController.instance == null) return;
        LobbyUIControl.instance.SetEnableInput(false);
        TraceLevels(() =>
        {
            HorizontalStageController.instance.GoToPosition(HorizontalStageController.instance.GetStageIndex(index), 10, () =>
            {
                LobbyUIControl.instance.SetEnableInput(true);
            });
        });
    }

    /// <summary>
    /// Both dialog callbacks are identical, so confirming and closing the dialog lead to the same
    /// level highlight with input blocked until it ends.
    /// </summary>
    public void OnButtonClickHighlight()
    {
        LPCommonDialog.ShowOkay(
            Localization.Get("lb_mission_level_popup"),
            () =>
            {
                LobbyUIControl.instance.SetEnableInput(false);
                TraceLevels(() =>
                {
                    LobbyUIControl.instance.SetEnableInput(true);
                });
            },
            () =>
            {
                LobbyUIControl.instance.SetEnableInput(false);
                TraceLevels(() =>
                {
                    LobbyUIControl.instance.SetEnableInput(true);
                });
            },
            false);
    }

    /// <summary>
    /// The stage is updated only for today's mission and only when a current mission and a stage
    /// controller exist.
    /// </summary>
    public void UpdateLevels()
    {
        if (_isToday && _curMission != null && HorizontalStageController.instance)
        {
            HorizontalStageController.instance.UpdateWeeklyLevels(_curMission);
        }
    }
}
