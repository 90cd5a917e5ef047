/*
 * Drives one level button on the lobby map, for either a normal stage or an event stage. Init
 * stores the medal and index (the index also sets the game mode), decides whether the player photo
 * shows, and then calls SetEnable. SetEnable picks the visible number label and chooses whether to
 * show the medal sprite. If the player has just returned from this level, it plays a medal-up or
 * glow effect. A click records the current medal in the mode's playInfo before requesting play,
 * which is what lets the later return compare the old medal with the new one. Reward badges come
 * from the lobby's object pool and are released before each replacement.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HorizontalLevel : HorizontalButton 
{
    [SerializeField]
    private UILabel _brownLabel;
    [SerializeField]
    private UILabel _whiteLabel;
    [SerializeField]
    private UILabel _eventLabel;

    [SerializeField]
    private UILabel _goldLabel;
    [SerializeField]
    private UILabel _silverLabel;
    [SerializeField]
    private UILabel _bronzeLabel;

    /// <summary>
    /// Only one of the five number labels is visible at a time, and the currentLabel setter hides
    /// the one it replaces.
    /// </summary>
    private UILabel _currentLabel;

    public HorizontalEventStage _event;
    private HorizontalReward _reward;
    private GameMode _mode;
    private int _index;

    public GameObject _friend;
    public GameObject _weeklyMission;
    public GameObject _rouletteMission;
    public GameObject _current;

    [SerializeField]
    public UISprite _grade;
    [SerializeField]
    public UISprite _light;

    public Transform _anchor;
    private int _medal;

    public List<string> _lstFriends = new List<string>();

    /// <summary>
    /// Setting a label puts it two steps above the button. In event mode the number counts from the
    /// first event level: an index equal to EVENT_MIN_LEVEL shows "1". Modes other than Normal and
    /// Event hide the label.
    /// </summary>
    public UILabel currentLabel
    {
        get
        {
            return _currentLabel;
        }
        set
        {
            if (_currentLabel != null)
            {
                _currentLabel.gameObject.SetActive(false);
            }

            _currentLabel = value;

            if (_currentLabel != null)
            {
                // label depth 설정
                _currentLabel.depth = depth + 2;

                if (_mode == GameMode.Event)
                {
                    currentLabel.text = (_index - LPCommon.EVENT_MIN_LEVEL + 1).ToString();
                    _currentLabel.gameObject.SetActive(true);
                }
                else if (_mode == GameMode.Normal)
                {
                    currentLabel.text = _index.ToString();
                    _currentLabel.gameObject.SetActive(true);
                }
                else
                {
                    _currentLabel.gameObject.SetActive(false);
                }
            }

        }
    }

    public int index
    {
        get
        {
            return _index;
        }
        // Setting the index also recomputes _mode, which SetEnable and UpdateSpriteTexture read.
        // For that reason Init sets index before it calls SetEnable.
        set
        {
            _index = value;
            _mode = LPCommon.instance.GetGameModeByLevel(_index);

            if (currentLabel != null)
            {
                if (_mode == GameMode.Event)
                {
                    currentLabel.text = (_index - LPCommon.EVENT_MIN_LEVEL + 1).ToString();
                    _currentLabel.gameObject.SetActive(true);
                }
                else if (_mode == GameMode.Normal)
                {
                    currentLabel.text = _index.ToString();
                    _currentLabel.gameObject.SetActive(true);
                }
                else
                {
                    _currentLabel.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// A disabled button, or any button under the editor tool, uses the base texture and hides the
    /// current-stage marker. Otherwise, event levels get the event texture with the marker shown.
    /// </summary>
    public override void UpdateSpriteTexture()
    {
        // Sprite 변경시 teture만 변경한다.

        if(!btn.isEnabled || NewStageLevelTool.instance != null)
        {
            base.UpdateSpriteTexture();
            _current.SetActive(false);
            return;
        }

        if (_mode != GameMode.Event)
        {
            SetSpriteTexture("map_ch01_num_bg_me");
            _current.SetActive(false);
        }
        else
        {
            SetSpriteTexture("Event_btn_stage");

            _current.SetActive(true);
        }
    }

    public string grade
    {
        get
        {
            return _grade.spriteName;
        }
        set
        {
            // Returning early when the name is unchanged means MakePixelPerfect only resizes the
            // sprite on a real change.
            if (_grade.spriteName == value)
            {
                return;
            }

            _grade.spriteName = value;
            _grade.MakePixelPerfect();
        }
    }

    public UISprite light
    {
        get
        {
            return _light;
        }
    }

    public override int depth
    {
        get
        {
            return base.depth;
        }
        // The layers stack as button, medal one above, then the glow and the number label both two
        // above.
        set
        {
            base.depth = value;
            _grade.depth = value + 1;
            _light.depth = value + 2;

            if (currentLabel != null)
                currentLabel.depth = value + 2; // 글자 라벨
        }
    }

    public int medal
    {
        get
        {
            return _medal;
        }
        set
        {
            _medal = value;
            // The sprite order is reversed: medal 1 uses "medal3" and medal 3 uses "medal1". Any
            // other value, including 0, leaves the current grade sprite as it is.
            switch (_medal)
            {
                case 1:
                    grade = @"map_num_bg_medal3";
                    break;
                case 2:
                    grade = @"map_num_bg_medal2";
                    break;
                case 3:
                    grade = @"map_num_bg_medal1";
                    break;
            }
        }
    }

    //버튼 클릭 가능 상태로 만든다.
    public override void SetEnable(bool enable)
    {
        // 돌아왔을때 체크
        base.SetEnable(enable);

        UpdateSpriteTexture();

        // The roulette marker shows when this level number is in the game data's roulette list.
        _rouletteMission.SetActive(LPGameData.instance._lstRoulette.Contains((uint)index));

        LPCommon.PlayInfo playInfo = LPCommon.instance.playInfo[_mode];
        // This branch is for a cleared, enabled level. The medal picks the label: bronze for 1,
        // silver for 2, gold for 3.
        if (btn.isEnabled && medal > 0)
        {//성공한 스테이지. grade 이미지를 보여줌.
            switch (medal)
            {
                case 1:
                    currentLabel = _bronzeLabel;
                    break;
                case 2:
                    currentLabel = _silverLabel;
                    break;
                case 3:
                    currentLabel = _goldLabel;
                    break;
            }

            if (NewStageLevelTool.instance == null)
            {
                _light.gameObject.SetActive(false);

                // After returning to the lobby, only the level that was just played can animate.
                // If it was completed with a better medal than the one recorded at click time (for
                // example 1 before and 3 now), the medal is hidden and then animated in. Otherwise
                // it shows at once with a glow.
                if (LPCommon.instance.hasCameBackLobby)
                {
                    if (_mode != GameMode.Event)
                    {
                        if (playInfo != null && playInfo.selectLevel == index)
                        {//등급이 상승했을 경우.
                            if (playInfo.isCompleteLevel && playInfo.prevGrade < medal)
                            {
                                _grade.gameObject.SetActive(false);
                                sprite.gameObject.SetActive(true);
                                ShowGradeEffect();
                            }
                            else
                            {//일반.. 
                                _grade.gameObject.SetActive(true);
                                sprite.gameObject.SetActive(false);

                                ShowLightEffect();
                            }
                        }
                        else
                        {
                            _grade.gameObject.SetActive(true);
                            sprite.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        // The event branch follows the same rules as the normal branch, but it
                        // keeps the base sprite visible with the event road background behind the
                        // medal.
                        if (playInfo != null && playInfo.selectLevel == index)
                        {//등급이 상승했을 경우.
                            if (playInfo.isCompleteLevel && playInfo.prevGrade < medal)
                            {
                                _grade.gameObject.SetActive(false);
                                sprite.gameObject.SetActive(true);
                                ShowGradeEffect();
                            }
                            else
                            {//일반.. 
                                _grade.gameObject.SetActive(true);

                                sprite.gameObject.SetActive(true);
                                _current.SetActive(false);
                                SetSpriteTexture("Event_road_bg");
                                ShowLightEffect();
                            }
                        }
                        else
                        {
                            _grade.gameObject.SetActive(true);

                            sprite.gameObject.SetActive(true);
                            _current.SetActive(false);
                            SetSpriteTexture("Event_road_bg");
                        }
                    }
                }
                else
                {
                    _grade.gameObject.SetActive(true);
                    if (_mode != GameMode.Event)
                    {
                        sprite.gameObject.SetActive(false);
                    }
                    else
                    {
                        sprite.gameObject.SetActive(true);
                        _current.SetActive(false);
                        SetSpriteTexture("Event_road_bg");
                    }
                }
            }
            else
            {
                _grade.gameObject.SetActive(true);
            }
        }
        else
        {
            // This branch is for an uncleared or disabled level: no medal and no glow. A lastLevel
            // of -1 when playInfo is missing keeps the highlight off.
            sprite.gameObject.SetActive(true);
            _grade.gameObject.SetActive(false);
            _light.gameObject.SetActive(false);
            int lastLevel = playInfo != null ? playInfo.lastLevel : -1;
            if (lastLevel == index && enable)
            {//하이라이트
                if (_mode != GameMode.Event)
                {
                    currentLabel = _whiteLabel;
                }
                else
                {
                    currentLabel = _eventLabel;
                }
            }
            else
            {
                // When the level is not highlighted, the label follows the sprite name's "_white"
                // or "_brown" suffix and falls back to brown.
                if (_mode != GameMode.Event)
                {
                    if (spriteName.EndsWith("_white"))
                    {
                        currentLabel = _whiteLabel;
                    }
                    else if (spriteName.EndsWith("_brown"))
                    {
                        currentLabel = _brownLabel;
                    }
                    else
                    {
                        currentLabel = _brownLabel;
                    }
                }
                else
                {
                    currentLabel = _eventLabel;
                }
            }
        }
    }

    public override void ShowOpenEffect()
    {
        StartCoroutine("_showOpenEffect"); 
    }
    /// <summary>
    /// Same borrowed burst effect as the gate: it waits one frame, attaches a pooled animation
    /// under this button, waits for it to finish, and then returns it to the pool.
    /// </summary>
    IEnumerator _showOpenEffect()
    {
        yield return null;

        Speaker.instance.Play(SoundTags.IG_FX_MEDAL);

        if (NewLobbyControl.instance && NewLobbyControl.instance.flyweights)
        {
            GameObject go = (GameObject)NewLobbyControl.instance.flyweights.Acquire(10);
            if (go != null)
            {
                go.transform.parent = this.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                UISprite sp = go.GetComponent<UISprite>();
                sp.ParentHasChanged();

                UISpriteAnimation sa = go.GetComponent<UISpriteAnimation>();
                sa.Reset();

                while(sa.isPlaying)
                {
                    yield return null;
                }
                sa.StopAnimation();
            }
            else
            {
                Logger.Log("HorizontalMedalEffect is null !!!!!!!!!!!!!!!!!!!!");
            }

            if(NewLobbyControl.instance.flyweights)
            {
                NewLobbyControl.instance.flyweights.Release(go);
            }
        }
    }

    public void ShowGradeEffect()
    {
        StartCoroutine("_showGradeEffect");
    }
    /// <summary>
    /// Waits until the lobby reports it is fully ready, then another 2 seconds, so the animation is
    /// seen. It plays "medal" and starts the burst 0.3 seconds later. After that it hides the base
    /// sprite for normal levels, or swaps it to the road background for event levels.
    /// </summary>
    IEnumerator _showGradeEffect()
    {
        if (!NewLobbyControl.instance.isAllReady)
        {
            while (!NewLobbyControl.instance.isAllReady)
            {
                yield return null;
            }
        }
        yield return new WaitForSeconds(2f);

        if (_mode != GameMode.Event)
        {
            _grade.gameObject.SetActive(true);
            Animation ani = _grade.GetComponent<Animation>();
            if (ani)
            {
                ani.Play("medal");
            }

            yield return new WaitForSeconds(0.3f);

            ShowOpenEffect();

            sprite.gameObject.SetActive(false);
        }
        else
        {
            _grade.gameObject.SetActive(true);
            Animation ani = _grade.GetComponent<Animation>();
            if (ani)
            {
                ani.Play("medal");
            }

            yield return new WaitForSeconds(0.3f);

            ShowOpenEffect();

            sprite.gameObject.SetActive(true);
            _current.SetActive(false);
            SetSpriteTexture("Event_road_bg");
        }
    }

    public void ShowLightEffect()
    {
        StartCoroutine("_showLightEffect");
    }
    /// <summary>
    /// Hiding the glow at the end covers both cases, whether the clip ran for its full length or no
    /// Animation was found.
    /// </summary>
    IEnumerator _showLightEffect()
    {
        if (!NewLobbyControl.instance.isAllReady)
        {
            while (!NewLobbyControl.instance.isAllReady)
            {
                yield return null;
            }
        }
        yield return new WaitForSeconds(2f); 
        
        _light.gameObject.SetActive(true);
        Animation ani = _light.GetComponent<Animation>();
        if (ani != null)
        {
            ani.Play("medal_light");
            yield return new WaitForSeconds(ani["medal_light"].length);
        }
        _light.gameObject.SetActive(false); // 켜져있을수도 있으니까.
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        _rouletteMission = null;
        _grade = null;
        _currentLabel = null;
        _brownLabel = null;
        _whiteLabel = null;
        _eventLabel = null;
        _goldLabel = null;
        _silverLabel = null;
        _bronzeLabel = null;
        _light = null;
        _reward = null;
        _anchor = null;
        _friend = null;
        _weeklyMission = null;
        _current = null;
    }

    #region override

    public override void Init(LobbyData data, Transform anchor, HorizontalStage stage = null)
    {
        base.Init(data, anchor, stage);

        if (data != null)
        {
            LevelData level = (LevelData)data;

            medal = level.medal;
            index = level.level;

            _weeklyMission.SetActive(level.isDestMission);

            _lstFriends.Clear();

            if (NewStageLevelTool.instance == null)
            {
                // On a locked stage every level is shown disabled, with no photo.
                if (_stage.isLocked)
                {
                    SetPhoto(index, false);
                    SetEnable(false);
                }
                else
                {
                    // The && binds tighter than ||. The photo shows on the player's last level, or
                    // on the stage's lastMapID level once the player has reached it. For example,
                    // with lastMapID 100 and lastLevel 120, level 100 shows the photo.
                    SetPhoto(index,
                        index == LPCommon.instance.lastLevel ||
                        index == LPCommon.instance.stageInfo.lastMapID && LPCommon.instance.lastLevel >= LPCommon.instance.stageInfo.lastMapID);

                    // A level is playable when the player's last level has reached it.
                    SetEnable(LPCommon.instance.lastLevel >= level.level);
                }
            }
            else
            {
                SetEnable(true);
            }
        }
        else
        {
            _grade.gameObject.SetActive(false);
        }
    }

    public void Init(LobbyData data, Transform anchor, HorizontalEventStage evt = null)
    {
        base.Init(data, anchor);

        _event = evt;

        if (data != null)
        {
            LevelData level = (LevelData)data;

            medal = level.medal;
            index = level.level;

            _weeklyMission.SetActive(level.isDestMission);
            _rouletteMission.SetActive(level.isRouletteMission);

            _lstFriends.Clear();

            // The photo shows on the current event level, or on EVENT_MAX_LEVEL when lastEvent is
            // one past it, which happens after the final event level.
            SetPhoto(index,
                index == LPCommon.instance.lastEvent ||
                index == LPCommon.EVENT_MAX_LEVEL && index == (LPCommon.instance.lastEvent - 1));

            SetEnable(LPCommon.instance.lastEvent >= index);

            ShowButton();
        }
        else
        {
            _grade.gameObject.SetActive(false);
        }
    }

    public override LobbyData MakeNewData()
    {
        return new LevelData();
    }

    public override LobbyData GetData()
    {
        LevelData level = (LevelData)base.GetData();
        // Writes the button's index back into the data, so the saved level matches what is
        // displayed.
        level.level = index;

        return level;
    }

    public override void RemoveAll()
    {
		base.RemoveAll();
        RemoveReward();
    }

    public void RemoveReward()
    {
        // The reference is cleared even when the pool is gone, so the badge is never released
        // twice.
        if (_reward != null)
        {
            if (NewLobbyControl.instance && NewLobbyControl.instance.flyweights)
            {
                NewLobbyControl.instance.flyweights.Release(_reward);
            }
            _reward = null;
        }
    }

    #endregion

    #region Stage

    public void OnButtonClickedLevel()
    {
        Logger.Log("OnButtonClickedLevel");

        // Clicks are ignored in the editor tool and while lobby input is blocked. Modes other than
        // Normal and Event start nothing.
        if (NewStageLevelTool.instance != null || NewLobbyControl.instance.blockInput)
        {
            return;
        }

        switch (_mode)
        {
            case GameMode.Normal:
                StartCoroutine(OnPlayLevel());
                break;
            case GameMode.Event:
                StartCoroutine(OnPlayEvent());
                break;
        }
    }

    IEnumerator OnPlayLevel()
    {
        Speaker.instance.Play(SoundTags.IG_FX_LEVEL_CLICK);

        Animation ani = GetComponent<Animation>();
        if(ani)
        {
            ani.Play();
        }

        if (_stage != null)
        {
            _stage.RequestPlayLevelMain(index);

            // Saves the medal held before play, so SetEnable can detect an improvement when the
            // player returns.
            LPCommon.instance.playInfo[GameMode.Normal].prevGrade = medal;
        }

        yield return null;
    }

    IEnumerator OnPlayEvent()
    {
        Speaker.instance.Play(SoundTags.IG_FX_LEVEL_CLICK);

        Animation ani = GetComponent<Animation>();
        if(ani)
        {
            ani.Play();
        }

        if (_event != null)
        {
            // This is the event counterpart of OnPlayLevel. It stores the pre-play medal in the
            // Event playInfo.
            _event.RequestPlayEventMain(index);

            LPCommon.instance.playInfo[GameMode.Event].prevGrade = medal;
        }

        yield return null;
    }

    public override void OnMouseMove()
    {
    }

    public override void OnButtonDelete()
    {
    }

    #endregion

    public void SetLevelReward(XDRFixedReward info, GameMode mod = GameMode.Normal, bool isLeft = false)
    {
        // Releases any existing badge first, so each button holds at most one pooled reward.
        RemoveReward();

        GameObject go = (GameObject)NewLobbyControl.instance.flyweights.Acquire(12);
        // The badge is parented under the button object and its scale is reset, so it follows the
        // button and keeps its size.
        go.transform.parent = btn.gameObject.transform;
        go.transform.localScale = Vector3.one;
        _reward = go.GetComponent<HorizontalReward>();
        _reward.SetLevelReward((uint)info.type, (uint)info.amount, mod, isLeft);
    }

    public void SetLevelReward(LEVEL_CLEAR_REWARD_INFO info, GameMode mod = GameMode.Normal, bool isLeft = false)
    {
        RemoveReward();

        GameObject go = (GameObject)NewLobbyControl.instance.flyweights.Acquire(12);
        go.transform.parent = btn.gameObject.transform;
        go.transform.localScale = Vector3.one;
        _reward = go.GetComponent<HorizontalReward>();
        _reward.SetLevelReward(info.nCommonRewardType, info.nRewardAmount, mod, isLeft);
    }

    public void SetLevelReward(LPGameData.CollectEventObjectInfo info, bool isLeft = false)
    {
        // This overload takes an event collection reward, which carries no game mode.
        RemoveReward();

        GameObject go = (GameObject)NewLobbyControl.instance.flyweights.Acquire(12);
        go.transform.parent = btn.gameObject.transform;
        go.transform.localScale = Vector3.one;
        _reward = go.GetComponent<HorizontalReward>();
        _reward.SetLevelReward(info, isLeft);
    }
}
