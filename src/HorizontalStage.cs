/*
 * Shows one horizontal stage of the lobby map and lets its level data be edited. SetStageData
 * clears what the stage showed before, then takes gate, bonus, level buttons, roads and
 * decorations from the flyweights and places them along the road. The road value is set from the
 * player's last level. GotoStart, GotoGate and GotoNext animate roadControl.value along the road
 * with the _move coroutine, then hand off to Arrived or PlayNextLevel. Those either show popups
 * through _controller or send a play request, and they clear NewLobbyControl.instance.blockInput
 * where their branch ends. In the editor (NewStageLevelTool.instance present), the Save methods
 * write the current children back into the same HorizontalStageData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HorizontalStage : LPUIListItem
{
    #region Variables
    public HorizontalStageController _controller;                                                       // Stage controller
    /// <summary>
    /// Pooled objects acquired by SetStageData outside edit mode. RemoveAllObjects gives them back
    /// to the flyweights in one pass. In edit mode this list stays empty, and the
    /// RemoveAllDecos/BGs/Anis/Sprites/Balloons methods walk the transforms instead.
    /// </summary>
    public List<GameObject> _lstObject = new List<GameObject>();										// Objects
    /// <summary>
    /// Gate, bonus and level buttons, in the order SetStageData creates them. GetButton,
    /// GetBonusButton, SaveButtonData and the gold effect all search this list.
    /// </summary>
    List<HorizontalButton> _lstButton = new List<HorizontalButton>();                                   // Buttons
    /// <summary>
    /// Data this stage was built from. The Set* editor methods and the Save methods write back into
    /// this same object.
    /// </summary>
    private HorizontalStageData _stageData;                                                             // Stage data
    [SerializeField] private UITexture _introImage;                                                     // Intro image
    [SerializeField] private UITexture _level;                                                          // Level
    [SerializeField] public GameObject _boardLevel;                                                     // Level board
    [SerializeField] public GameObject _boardIntro;                                                     // Intro board
	[SerializeField] public HorizontalRoadController roadControl;										// Road controller 
	[SerializeField] public HorizontalPhotoBox _myPhotoBox;									            // My photo box
    #endregion

    #region Properties
    public HorizontalStageData GetStageData()
    {
        return _stageData;
    }

    /// <summary>
    /// Auto-property with no logic, not read anywhere in this class.
    /// </summary>
    public int selectLevel
    {
        get;
        set;
    }

    private int _curLevel;
    public int curLevel
    {
        get
        {
            return _curLevel;
        }
        // Writes happen only on a real change, and the new value is mirrored into
        // LPCommon.instance.curLevel when that singleton exists.
        set
        {
            if (_curLevel == value)
                return;
            
            _curLevel = value;

            if (LPCommon.instance != null)
                LPCommon.instance.curLevel = _curLevel;
        }
    }

    public Transform buttonTrans
    {
        get
        {
            return _buttonTrans;
        }
    }
    [SerializeField] private Transform _buttonTrans;

    public Transform decoTrans
    {
        get
        {
            return _decoTrans;
        }
    }
    [SerializeField] private Transform _decoTrans;

    public Transform BGTrans
    {
        get
        {
            return _BGTrans;
        }
    }
    [SerializeField] private Transform _BGTrans;
    
    public Transform balloonTrans
    {
        get
        {
            return _balloonTrans;
        }
    }
    [SerializeField] private Transform _balloonTrans;

    public Transform aniTrans
    {
        get
        {
            return _aniTrans;
        }
    }
    [SerializeField] private Transform _aniTrans;

    public Transform spriteTrans
    {
        get
        {
            return _spriteTrans;
        }
    }
    [SerializeField] private Transform _spriteTrans;
    
    public Transform introDecoTrans
    {
        get
        {
            return _introDecoTrans;
        }
    }
    [SerializeField] private Transform _introDecoTrans;

    public Transform introBalloonTrans
    {
        get
        {
            return _introBalloonTrans;
        }
    }
    [SerializeField] private Transform _introBalloonTrans;

    public Transform introAniTrans
    {
        get
        {
            return _introAniTrans;
        }
    }
    [SerializeField] private Transform _introAniTrans;

    public Transform introSpriteTrans
    {
        get
        {
            return _introSpriteTrans;
        }
    }
    [SerializeField] private Transform _introSpriteTrans;
    
    public GameObject _chapterImage;
    public GameObject _comingsoonImage;
    public GameObject _bottomDesc;
    [SerializeField] private UILabel _chapter;
    [SerializeField] private UILabel _title;
    private HorizontalStageAllGoldEff _allGoldEff;

    public bool isLocked
    {
        get
        {
            return _isLocked;
        }
        set
        {
            _isLocked = value;
        }
    }
	private bool _isLocked = true;

    public bool isLevelView
    {
        get
        {
            return _isLevelView;
        }
        // Assigning always toggles the two boards as opposites: true shows _boardLevel and hides
        // _boardIntro. SetStageData assigns this only in edit mode.
        set
        {
            _isLevelView = value;

            _boardLevel.SetActive(_isLevelView);
            _boardIntro.SetActive(!_isLevelView);
        }
    }
    private bool _isLevelView;

    public bool isContentsShown
    {
        get
        {
            return _isContentsShown;
        }
        // Repeated assignments of the same value return early, so _contents is only touched on a
        // change. The field starts true to match a visible _contents.
        set
        {
            if (_isContentsShown == value)
                return;

            _isContentsShown = value;

            _contents.SetActive(_isContentsShown);
        }
    }
    [SerializeField] private GameObject _contents;
    private bool _isContentsShown = true;

    public bool isButtonShown
    {
        get
        {
            return _isButtonShown;
        }
        // Only a repeated true is skipped; assigning false always runs the body again.
        // SetStageData relies on this: its final false hides the buttons and the gold effect even
        // when the flag was already false. The gold effect is toggled before the null check on
        // _lstButton.
        set
        {
            if (value == true && _isButtonShown == value)
                return;

            _isButtonShown = value;

            if (_allGoldEff != null)
            {
                _allGoldEff.ActivateAllGoldEff(_isButtonShown);
            }

            if (_lstButton == null)
                return;

            foreach (var item in _lstButton)
            {
                item.ActivateButton(_isButtonShown);
            }
        }
    }
    private bool _isButtonShown;

    /// <summary>
    /// Set by Start. CheckStarted holds callbacks until then, so they never run before Unity has
    /// called Start.
    /// </summary>
    private bool isStarted = false;
    #endregion

    #region LifeCycle
    void Start()
    {
        isStarted = true;
    }

    /// <summary>
    /// Polls once per frame until Start has run, then invokes next if it is not null.
    /// </summary>
    IEnumerator _checkStarted(System.Action next)
    {
        while (isStarted == false)
        {
            yield return null;
        }

        if(next != null)
            next();
    }

    /// <summary>
    /// Stops the pending coroutine by its string name first, so only the most recent callback
    /// waits. A callback queued earlier that has not run yet is discarded.
    /// </summary>
    void CheckStarted(System.Action next)
    {
        StopCoroutine("_checkStarted");
        StartCoroutine("_checkStarted", next);
    }

    public void InitButtonAnim()
    {
        foreach (var item in _lstButton)
        {
            item.InitButtonAnim();
        }
    }

    /// <summary>
    /// Toggles the effect object. When showing, it passes the current buttons and roads, so call
    /// this after SetStageData has filled them. It does nothing if no effect was created.
    /// </summary>
    public void ShowAllGoldEff(bool show)
    {
        if (_allGoldEff != null)
        {
            _allGoldEff.gameObject.SetActive(show);

            if (show)
                _allGoldEff.ShowAllGoldEff(_lstButton, roadControl.GetRoads());
        }
    }

    public bool isAllGoldGrade
    {
        get
        {
            // False when no stage data has been set yet.
            return _stageData == null ? false : _stageData.isAllGoldGrade;
        }
    }

    /// <summary>
    /// Moves from level -1 (road value 0) to the gate (level 0, the gate's value). Arrived(0, 0,
    /// false, false) then opens the gate button but leaves blockInput unchanged, because level is
    /// 0. next runs half a second later.
    /// </summary>
    public void GotoGate(System.Action next)
    {
        int start = -1;
        int dest = 0;

        StartCoroutine(_move(start, dest, 0.65f, 0.0f, true, delegate() {
            Arrived(0, 0, false, false);

            if (next != null)
            {
                StartCoroutine(_delay(0.5f, delegate() {
                    next();
                }));
            }
        }));
    }

    
    /// <summary>
    /// Blocks input, opens the gate after 0.5 s, and in parallel moves from the gate to startLevel
    /// after the same 0.5 s delay. Arrived gets stage 0 and gotoNextLevel true. When startLevel is
    /// within this stage, a play request for it follows and input stays blocked.
    /// </summary>
    public void GotoStart()
    {
        Logger.Log("GotoStart!!!!! ");
        int start = 0;
        int dest = _stageData.startLevel;

        NewLobbyControl.instance.blockInput = true;

        StartCoroutine(_delay(0.5f, delegate() {
            var button = GetButton(start) as HorizontalGate;
            
            if (button)
            {
                button.OpenGate();
                button.SetPhoto(start, false);
            }
        }));

        StartCoroutine(_move(start, dest, 0.65f, 0.5f, true, delegate () {
			Arrived(start, dest, true, false);
        }));
        
    }

    public void GotoNext()
    {
        // All the progress values are copied into locals here. CheckMoveLevel clears the flags on
        // info right after this call returns, and the delayed callbacks still see the values from
        // before.
        var info = LPCommon.instance.playInfo[GameMode.Normal];

        if (info == null)
        {
            Logger.Log("PlayInfo is null.");
            return;
        }

        var isReceived = info.isLevelGiftsReceived;
        var play = info.gotoNextLevel;
        // The bonus opening only plays when the stage is all gold and the previous grade was below
        // 3, so it plays once, on the run that earns the last gold.
        var isBonusOpen = isAllGoldGrade && info.prevGrade < 3;
        var nextLevel = info.selectLevel + 1;
        var nextStage = _stageData.index + 1;
        var start = info.lastLevel;
        var dest = info.lastUnlockLevel;

        NewLobbyControl.instance.blockInput = true;
        // Waits for the lobby to report isAllReady, then 3 more seconds, before any movement
        // starts.
        StartCoroutine(_checkLobby(delegate() {
            StartCoroutine(_delay(3.0f, delegate() {
                // A dest of -1 skips the road move entirely. Then the code either opens the bonus,
                // plays the next level, or just unblocks input.
                if (dest != -1)
                {
                    // The photo only travels when the destination does not exceed
                    // stageInfo.lastMapID. Beyond that, the road still animates but the photo box
                    // is not shown.
                    bool canMyPhotoMove = dest <= LPCommon.instance.stageInfo.lastMapID;
                    // Called before GetButton and the move, but start and dest were already
                    // captured above, so the animation uses the values from before the update.
                    info.UpdateLastLevel();

                    var button = GetButton(start);
                    if (button == null)
                    {
                        Logger.Log("Cant find level button by index : " + start);
                        // Input is released here because this path returns without any animation
                        // that would release it later.
                        NewLobbyControl.instance.blockInput = false;
                        return;
                    }

                    if (isBonusOpen)
                    {
                        OpenBonusLevel(delegate () {
                            if (canMyPhotoMove)
                            {
                                StartCoroutine(_delay(0.05f, delegate () {
                                    button.SetPhoto(start, false);
                                }));
                            }
                            // On the bonus path, arrival skips Arrived: it shows the gold effect,
                            // unblocks input and asks the controller to update the next stage's
                            // index.
                            StartCoroutine(_move(start, dest, 0.65f, 0.0f, canMyPhotoMove, delegate () {
                                ShowAllGoldEff(true);
                                NewLobbyControl.instance.blockInput = false;
                                _controller.UpdateStageByIndex(_stageData.index + 1);
                            }));
                        });

                        return;
                    }

                    if (canMyPhotoMove)
                    {
                        StartCoroutine(_delay(0.05f, delegate () {
                            button.SetPhoto(start, false);
                        }));
                    }

                    // Arrived is given the next stage index and selectLevel + 1. Example:
                    // selectLevel 12 in stage 3 gives Arrived(4, 13, ...). That is handled inside
                    // this stage if 13 is at most endLevel, otherwise it goes to stage 4.
                    StartCoroutine(_move(start, dest, 0.65f, 0.0f, canMyPhotoMove, delegate () {
                        Arrived(nextStage, nextLevel, play, isReceived);
                    }));
                }
                else
                {
                    if (isBonusOpen)
                    {
                        OpenBonusLevel(delegate () {
                            ShowAllGoldEff(true);
                            NewLobbyControl.instance.blockInput = false;
                        });
                    }
                    else if (play)
                    {
                        PlayNextLevel(nextStage, nextLevel);
                    }
                    else
                    {
                        NewLobbyControl.instance.blockInput = false;
                    }
                }
            }));
        }));
    }
    #endregion

    #region Methods
    /// <summary>
    /// Releases the effect component itself to the flyweights, if the lobby and the flyweights
    /// exist, and always drops the reference. SetStageData can then create a fresh one.
    /// </summary>
    public void RemoveAllGoldEff()
    {
        if (_allGoldEff != null)
        {
            if (NewLobbyControl.instance && NewLobbyControl.instance.flyweights)
                NewLobbyControl.instance.flyweights.Release(_allGoldEff);

            _allGoldEff = null;
        }
    }

    IEnumerator _checkLobby(System.Action next)
    {
        // Yields once per frame while the lobby is not ready. When it is already ready, next runs
        // at once in the same frame.
        if (NewLobbyControl.instance.isAllReady == false)
        {
            while (NewLobbyControl.instance.isAllReady == false)
            {
                yield return null;
            }
        }

        if (next != null)
            next();
    }

    IEnumerator _delay(float delay, System.Action next)
    {
        yield return new WaitForSeconds(delay);

        if (next != null)
            next();
    }

    /// <summary>
    /// Drives roadControl.value from GetValue(start) to GetValue(dest) in 0.02 s steps. time is at
    /// least 0.02. Example: from 0.2 to 0.5 over 0.65 s gives unit = 0.3 × 0.02 / 0.65 ≈ 0.0092,
    /// about 33 steps. The loop only runs while the value is below to. The final assignment snaps
    /// to the exact target.
    /// </summary>
    public IEnumerator _move(int start, int dest, float time, float delay, bool canMyPhotoMove, System.Action next = null)
	{
		time = Mathf.Max(0.02f, time);

        float from = GetValue(start);
        float to = GetValue(dest);
        float unit = (to - from) * 0.02f / time; 

        yield return new WaitForSeconds(delay);

        if (canMyPhotoMove)
        {
            //Show my photo move icon
            _myPhotoBox.ShowMyPhoto(true);
        }

        while (roadControl.value < to)
        {
            yield return new WaitForSeconds(0.02f);
            roadControl.value += unit;
        }

        roadControl.value = to;

        // next runs before the photo icon is hidden, and the icon is hidden one frame later. So a
        // callback that starts a new move still overlaps with the icon for a frame.
        if (next != null)
            next();
        
        yield return null;

        if (canMyPhotoMove)
        {
            //Hide my photo move icon
            _myPhotoBox.ShowMyPhoto(false);
        }
    }

    /// <summary>
    /// Handles arrival at level in stage. A level inside this stage opens its button and either
    /// plays it after 0.5 s or unblocks input; level 0 (the gate) leaves input untouched. A level
    /// past endLevel scrolls the controller to the stage when it exists. It plays there when that
    /// stage is unlocked and play was requested. Otherwise it runs the gate opening and
    /// gift/chapter popups before unblocking.
    /// </summary>
    void Arrived(int stage, int level, bool gotoNextLevel, bool isLevelGiftsReceived)
    {

        if (level <= _stageData.endLevel)
        {
            var button = GetButton(level);
            if (button != null)
            {
                // Enables the button only if it is still disabled, then plays the open effect and
                // places the photo on it.
                if (button.IsEnabled == false)
                    button.SetEnable(true);

                button.ShowOpenEffect();
                button.SetPhoto(level, true);
            }

			if (gotoNextLevel == true)
			{
				StartCoroutine(_delay(0.5f, delegate() {
					RequestPlayLevelMain(level);
				}));
			}
			else if (level != 0)
			{
                NewLobbyControl.instance.blockInput = false;
            }
        }
        else if (stage < _controller.GetCount())
        {
            // A level above stageInfo.lastMapID only scrolls the view there and releases input. No
            // gate or play request follows.
            if (level > LPCommon.instance.stageInfo.lastMapID)
            {
                _controller.GoToPosition(stage, 10.0f, delegate() {
                    NewLobbyControl.instance.blockInput = false;
                });

                return;
            }
            
            if (_controller.IsLocked(stage) == false && gotoNextLevel == true)
            {
                _controller.GoToPosition(stage, 10.0f, delegate() {
                    RequestPlayLevelMain(level);
                });
            }
            else
            {
                _controller.GoToPosition(stage, 10.0f, delegate() {

                    // The last stage in the controller gets no gate animation; input is just
                    // released after the scroll.
                    if (stage < _controller.GetCount() - 1)
                    {
                        _controller.GotoGate(stage, delegate() {
                            if (gotoNextLevel == true)
                            {
                                // When both flags are set, the gift popup comes first, then the
                                // chapter popup; input is released only after the last popup
                                // closes.
                                if (isLevelGiftsReceived)
                                {
                                    LobbyUIControl.instance._popupMgr.ShowGotGiftPopup(stage, delegate {
                                        _controller.ShowChapterPopup(delegate() {
                                            NewLobbyControl.instance.blockInput = false;   
                                        });
                                    });
                                }
                                else
                                {
                                    _controller.ShowChapterPopup(delegate() {
                                        NewLobbyControl.instance.blockInput = false;
                                    });
                                }
                            }
                            else if (isLevelGiftsReceived)
                            {
                                LobbyUIControl.instance._popupMgr.ShowGotGiftPopup(stage, delegate {
                                    NewLobbyControl.instance.blockInput = false;   
                                });
                            }
                            else
                            {
                                NewLobbyControl.instance.blockInput = false;    
                            }
                        });

                    }
                    else
                    {
                        NewLobbyControl.instance.blockInput = false;
                    }
                });
            }
        }
        else
        {
            NewLobbyControl.instance.blockInput = false;
        }
    }

    /// <summary>
    /// Follows the same branching as Arrived but without button effects or the gift popup. It is
    /// used when GotoNext has no road to animate.
    /// </summary>
    void PlayNextLevel(int stage, int level)
    {
        if (level <= _stageData.endLevel)
        {
            StartCoroutine(_delay(0.5f, delegate() {
                RequestPlayLevelMain(level);
            }));
        }
        else if (stage < _controller.GetCount())
        {
            if (level > LPCommon.instance.stageInfo.lastMapID)
            {
                _controller.GoToPosition(stage, 10.0f, delegate() {
                    NewLobbyControl.instance.blockInput = false;
                });

                return;
            }
            
            if (_controller.IsLocked(stage) == false)
            {
                _controller.GoToPosition(stage, 10.0f, delegate() {
                    RequestPlayLevelMain(level);
                });
            }
            else
            {
                _controller.GoToPosition(stage, 10.0f, delegate() {

                    if (stage < _controller.GetCount() - 1)
                    {
                        _controller.GotoGate(stage, delegate() {
                            _controller.ShowChapterPopup(delegate() {
                                NewLobbyControl.instance.blockInput = false;
                            });
                        });

                    }
                    else
                    {
                        NewLobbyControl.instance.blockInput = false;
                    }
                });
            }
        }
        else
        {
            NewLobbyControl.instance.blockInput = false;
        }
    }

    /// <summary>
    /// The lobby plays the bonus-opening sequence over this stage's buttons. Afterwards the bonus
    /// button's line is connected over 1 s, and next runs straight away without waiting for that
    /// line.
    /// </summary>
    public void OpenBonusLevel(System.Action next)
    {
        NewLobbyControl.instance.ShowOpenBonusLevel(_lstButton, delegate () {
            var bonusButton = GetBonusButton();
            if (bonusButton != null)
            {
                bonusButton.ConnectLine(1.0f, null);
            }

            if (next != null)
                next();
        });
    }

    /// <summary>
    /// Drops every reference and empties both lists. Pooled objects are not released here; that is
    /// done by the RemoveAll methods.
    /// </summary>
    void OnDestroy()
    {
		_stageData = null;
		_introImage = null;
		_level = null;
        _boardLevel = null;
        _boardIntro = null;
		roadControl = null;
		_myPhotoBox = null;
		_controller = null;
		_buttonTrans = null;
		_decoTrans = null;
		_balloonTrans = null;
        _aniTrans = null;
        _spriteTrans = null;
        _introDecoTrans = null;
		_introBalloonTrans = null;
        _introAniTrans = null;
        _introSpriteTrans = null;
        _chapterImage = null;
        _comingsoonImage = null;
        _bottomDesc = null;
        _lstButton.Clear();
        _lstButton = null;
        _lstObject.Clear();
        _lstObject = null;
    }

    /// <summary>
    /// Turns a level number into a road position. -1 gives 0, and 0 gives the gate's value (0
    /// without a gate). Any other level uses the matching entry in lstLevel. A level not found
    /// gives 1 when past endLevel, else 0. Example: endLevel 20 and level 21 gives 1.0, the road's
    /// end.
    /// </summary>
    public float GetValue(int level)
    {
        if (_stageData == null)
            return 0.0f;

        if (level == -1)
        {
            return 0.0f;
        }
        else if (level == 0)
        {
            return _stageData.gate == null ? 0.0f : _stageData.gate.value;
        }
        else
        {
            foreach (var item in _stageData.lstLevel)
            {
                if (item.level == level)
                {
                    return item.value;
                }
            }

            if (level > _stageData.endLevel)
            {
                return 1.0f;
            }

            return 0.0f;
        }
    }
   
    /// <summary>
    /// Runs after Start through CheckStarted. Only the stage the controller reports as current
    /// shows its buttons.
    /// </summary>
    public void OnUpdatePosition()
    {
        CheckStarted(delegate() {
            if (_controller == null || _stageData == null || roadControl == null)
                return;

            if (_controller.GetCurrentIndex() == _stageData.index)
            {
                isButtonShown = true;

                if (NewStageLevelTool.instance == null)
                {
                    var info = LPCommon.instance.playInfo[GameMode.Normal];
                    var lastLevel = info == null ? 0 : Mathf.Max(info.lastLevel, info.lastUnlockLevel);
                    // The arrow is removed for the last two stages or when the player's furthest
                    // level is past this stage. Example: with 10 stages, index 8 satisfies 8 >= 8
                    // and loses the arrow.
                    if (_stageData.index >= _controller.GetCount() - 2 || _stageData.endLevel < lastLevel)
                        roadControl.RemoveArrow();
                    else
                        roadControl.AddArrow();
                }
            }
            else
            {
                isButtonShown = false;

                if (NewStageLevelTool.instance == null)
                {
                    roadControl.RemoveArrow();
                }
            }
        });
    }

    public string GetChapterText()
    {
        return _stageData == null ? null : _stageData.chapter;
    }

    public string GetTitleText()
    {
        return _stageData == null ? null : _stageData.title;
    }

    public Color GetTitleColor()
    {
        // Falls back to opaque white when no stage data is set.
        return _stageData == null ? new Color32(255, 255, 255, 255) : _stageData.titleColor;
    }

    public Color GetTitleShadow()
    {
        return _stageData == null ? new Color32(255, 255, 255, 255) : _stageData.titleShadow;
    }

    /// <summary>
    /// The label and the stage data are updated together, so a later SaveStageData keeps the edited
    /// chapter.
    /// </summary>
    public void SetChapterText(string chapter)
    {
        if (_stageData == null || _chapter == null)
            return;

        _chapter.text = chapter;
        _stageData.chapter = chapter;
    }

    public void SetTitleText(string title)
    {
        if (_stageData == null)
            return;

        // The label shows the localized text, but the raw key is what is stored back into the
        // stage data.
        _title.text = Localization.Get(title);
        _stageData.title = title;
    }

    public void SetTitleColor(Color32 color)
    {
        if (_stageData == null)
            return;

        _stageData.titleColor = color;
        _title.color = color;
    }

    public void SetTitleShadow(Color32 color)
    {
        if (_stageData == null)
            return;

        _stageData.titleShadow = color;
        _title.effectColor = color;
    }

    public int GetStartLevel()
    {
        if (_stageData != null)
        {
            return _stageData.startLevel;
        }

        return 0;
    }


    /// <summary>
    /// Releases each surviving button's GameObject when the lobby and the flyweights exist. The
    /// list is cleared either way, so buttons are not released twice.
    /// </summary>
    public void RemoveAllButtons()
    {
        if (_lstButton == null)
            return;

        if (NewLobbyControl.instance && NewLobbyControl.instance.flyweights)
        {
            foreach (var item in _lstButton)
            {
                if (item)
                    NewLobbyControl.instance.flyweights.Release(item.gameObject);
            }
        }

        _lstButton.Clear();
    }

    public void RemoveAllRoads()
    {
        roadControl.RemoveAll();
    }

    /// <summary>
    /// Edit-mode cleanup. It finds decorations by component under both the main and intro
    /// transforms, inactive ones included, since they are not tracked in _lstObject.
    /// </summary>
    public void RemoveAllDecos()
    {
        if (NewLobbyControl.instance == null)
            return;

        if (_decoTrans.GetChildCount() > 0)
        {
            var decolist = _decoTrans.GetComponentsInChildren<HorizontalDeco>(true);
            foreach (var item in decolist)
            {
                NewLobbyControl.instance.flyweights.Release(item.gameObject);
            }
        }

        if (_introDecoTrans.GetChildCount() > 0)
        {
            var decolist = _introDecoTrans.GetComponentsInChildren<HorizontalDeco>(true);
            foreach (var item in decolist)
            {
                NewLobbyControl.instance.flyweights.Release(item.gameObject);
            }
        }
    }

    public void RemoveAllBGs()
    {
        if (NewLobbyControl.instance == null)
            return;

        if (_BGTrans.GetChildCount() > 0)
        {
            var bglist = _BGTrans.GetComponentsInChildren<HorizontalBG>(true);
            foreach (var item in bglist)
            {
                NewLobbyControl.instance.flyweights.Release(item.gameObject);
            }
        }
    }

    public void RemoveAllAnis()
    {
        if (NewLobbyControl.instance == null)
            return;

        if (_aniTrans.GetChildCount() > 0)
        {
            var aniList = _aniTrans.GetComponentsInChildren<HorizontalAni>(true);
            foreach (var item in aniList)
            {
                NewLobbyControl.instance.flyweights.Release(item.gameObject);
            }
        }

        if (_introAniTrans.GetChildCount() > 0)
        {
            var aniList = _introAniTrans.GetComponentsInChildren<HorizontalAni>(true);
            foreach (var item in aniList)
            {
                NewLobbyControl.instance.flyweights.Release(item.gameObject);
            }
        }
    }

    public void RemoveAllSprites()
    {
        if (NewLobbyControl.instance == null)
            return;

        if (_spriteTrans.GetChildCount() > 0)
        {
            var spriteList = _spriteTrans.GetComponentsInChildren<HorizontalSprite>(true);
            foreach (var item in spriteList)
            {
                NewLobbyControl.instance.flyweights.Release(item.gameObject);
            }
        }

        if (_introSpriteTrans.GetChildCount() > 0)
        {
            var spriteList = _introSpriteTrans.GetComponentsInChildren<HorizontalSprite>(true);
            foreach (var item in spriteList)
            {
                NewLobbyControl.instance.flyweights.Release(item.gameObject);
            }
        }
    }

    /// <summary>
    /// Only the intro transform is searched; SetStageData places balloons under _introBalloonTrans
    /// only.
    /// </summary>
    public void RemoveAllBalloons()
    {
        if (NewLobbyControl.instance == null)
            return;

        if (_introBalloonTrans.GetChildCount() > 0)
        {
            var balloonlist = _introBalloonTrans.GetComponentsInChildren<HorizontalBalloon>(true);
            foreach (var item in balloonlist)
            {
                NewLobbyControl.instance.flyweights.Release(item.gameObject);
            }
        }
    }

    public void RemoveAllObjects()
    {
        if (_lstObject == null)
            return;

        if (NewLobbyControl.instance && NewLobbyControl.instance.flyweights)
        {
            foreach (var item in _lstObject)
            {
                if (item)
                    NewLobbyControl.instance.flyweights.Release(item);
            }
        }

        _lstObject.Clear();
    }

    /// <summary>
    /// Outside edit mode, tracked objects are released through _lstObject, and the gold-effect
    /// reference is simply dropped because the effect sits in that list. In edit mode each
    /// transform is swept and the gold effect is released on its own.
    /// </summary>
    public void RemoveAll()
    {
        _myPhotoBox.RemoveAll();

        RemoveAllRoads();
        RemoveAllButtons();

        if (NewStageLevelTool.instance == null)
        {
            RemoveAllObjects();
            _allGoldEff = null;
        }
        else
        {
            RemoveAllDecos();

            RemoveAllBGs();

            RemoveAllAnis();

            RemoveAllSprites();

            RemoveAllBalloons();

            RemoveAllGoldEff();
        }

        StopCoroutine("_moveLevel");
        StopCoroutine("_moveStage");
    }

    public void ShowChapterPopup(System.Action next)
    {
        _controller.ShowChapterPopup(_stageData, next);
    }

    /// <summary>
    /// Rebuilds the whole stage. It stores the data, clears the old objects, fills labels, creates
    /// roads, buttons, decorations and intro objects, and sets the road position. It ends by hiding
    /// the buttons. A null argument leaves the stage unchanged.
    /// </summary>
    public void SetStageData(HorizontalStageData stageData, bool isComingsoon, bool isLevel)
    {
        if (stageData == null)
            return;

        _stageData = stageData;

        RemoveAll();

        _title.text = Localization.Get(_stageData.title);
        _title.color = _stageData.titleColor;
        _title.effectColor = _stageData.titleShadow;
        _chapter.text = _stageData.chapter;

        isLocked = _stageData.isLocked;

        var info = LPCommon.instance.playInfo[GameMode.Normal];
        // -1 when there is no play info. It uses whichever is further, the last level played or
        // the last level unlocked.
        var lastLevel = info == null ? -1 : Mathf.Max(info.lastLevel, info.lastUnlockLevel);
        var isEdit = NewStageLevelTool.instance != null;

        if (isEdit)
            isLevelView = isLevel;

        if (isComingsoon)
        {
            _chapterImage.SetActive(false);
            _comingsoonImage.SetActive(true);
            _bottomDesc.SetActive(true);

            if (!isEdit)
                _boardIntro.SetActive(true);
        }
        else
        {
            _chapterImage.SetActive(true);
            _comingsoonImage.SetActive(false);
            _bottomDesc.SetActive(false);

            if (!isEdit)
                _boardIntro.SetActive(false);

            // Roads are added before any button, because gate and level positions come from
            // roadControl.GetPosition.
            foreach (var item in _stageData.lstRoad)
            {
                roadControl.AddRoad(item, NewLobbyControl.indexer.HorizontalRoad);
            }
            
            // The gate is only built for stages after the first one (index > 0).
            if (_stageData.gate != null && _stageData.index > 0)
            {
                var go = (GameObject)NewLobbyControl.instance.flyweights.Acquire((int)NewLobbyControl.indexer.HorizontalGate);
                if (go != null)
                {
                    _stageData.gate.pos = roadControl.GetPosition(_stageData.gate.value);
                    var gate = go.GetComponent<HorizontalGate>();
                    gate.Init(_stageData.gate, _buttonTrans, this);
                    _lstButton.Add(gate);
                }
            }

            if (_stageData.bonus != null)
            {
                var go = (GameObject)NewLobbyControl.instance.flyweights.Acquire((int)NewLobbyControl.indexer.HorizontalBonus);
                if (go != null)
                {
                    var bonus = go.GetComponent<HorizontalBonus>();
                    bonus.Init(_stageData.bonus, _buttonTrans, this);
                    // The bonus is enabled only when the stage is all gold and
                    // info.canShowGoldMedal is false.
                    bonus.SetEnable(info == null ? false : isAllGoldGrade && info.canShowGoldMedal == false);
                    _lstButton.Add(bonus);
                }
            }

            for (int i = 0; i < _stageData.lstLevel.Count; i++)
            {
                var item = _stageData.lstLevel[i];
                var go = (GameObject)NewLobbyControl.instance.flyweights.Acquire((int)NewLobbyControl.indexer.HorizontalLevel);
                if (go == null)
                    continue;

				item.pos = roadControl.GetPosition(item.value);

                var button = go.GetComponent<HorizontalLevel>();
                button.Init(item, _buttonTrans, this);

                // A collect-event reward takes priority over a level reward. A level reward is
                // attached only while the level's medal is 0. Both receive whether the button's x
                // position exceeds 130.
                if (LPGameData.instance.isCollectEventLevel(item.level))
                {
                    button.SetLevelReward(LPGameData.instance.GetCollectEventObjectInfo(item.level), item.pos.x > 130);
                }
                else if (item.medal == 0 && LPGameData.instance._dicLevelRewardInfo.ContainsKey((uint)item.level))
                {
                    button.SetLevelReward(LPGameData.instance._dicLevelRewardInfo[(uint)item.level], GameMode.Normal, item.pos.x > 130);
                }

                _lstButton.Add(button);
            }
            
            foreach (var item in _stageData.lstDeco)
            {
                var go = (GameObject)NewLobbyControl.instance.flyweights.Acquire((int)NewLobbyControl.indexer.HorizontalDeco);
                if (go == null)
                    continue;

                var btn = go.GetComponent<HorizontalDeco>();
                btn.Init(item, _decoTrans, null);

				// Tracked only outside edit mode, matching the split cleanup in RemoveAll. The
				// same rule applies to each pooled object below.
				if (!isEdit)
					_lstObject.Add(go);
            }

            foreach (var item in _stageData.lstBG)
            {
                var go = (GameObject)NewLobbyControl.instance.flyweights.Acquire((int)NewLobbyControl.indexer.HorizontalBG);
                if (go == null)
                    continue;

                var btn = go.GetComponent<HorizontalBG>();
                btn.Init(item, _BGTrans, null);

                if (!isEdit)
                    _lstObject.Add(go);
            }

            foreach (var item in _stageData.lstAni)
            {
                var go = (GameObject)NewLobbyControl.instance.flyweights.Acquire((int)NewLobbyControl.indexer.HorizontalAni);
                if (go == null)
                    continue;

                var ani = go.GetComponent<HorizontalAni>();
                ani.Init(item, _aniTrans, null);

				if (!isEdit)
					_lstObject.Add(go);
            }

            foreach (var item in _stageData.lstSprite)
            {
                var go = (GameObject)NewLobbyControl.instance.flyweights.Acquire((int)NewLobbyControl.indexer.HorizontalSprite);
                if (go == null)
                    continue;

                var sprite = go.GetComponent<HorizontalSprite>();
                sprite.Init(item, _spriteTrans, null);

				if (!isEdit)
					_lstObject.Add(go);
            }

            if (isAllGoldGrade)
            {
                var go = (GameObject)NewLobbyControl.instance.flyweights.Acquire((int)NewLobbyControl.indexer.HorizontalStageAllGoldEff);
                // Attached to this stage at its local origin with unit scale before InitGoldEff
                // runs.
                go.transform.parent = gameObject.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;

                _allGoldEff = go.GetComponent<HorizontalStageAllGoldEff>();
                _allGoldEff.InitGoldEff();

                if (isAllGoldGrade && info.canShowGoldMedal == false)
                {
                    ShowAllGoldEff(true);
                }
                else
                {
                    ShowAllGoldEff(false);
                }

                if (!isEdit)
                    _lstObject.Add(go);
            }
            else
            {
                ShowAllGoldEff(false);
            }
		}

		// Intro content is built for coming-soon stages and for every stage in edit mode.
		if (isComingsoon || isEdit)
		{
            if (isEdit)
            {
                _introImage.mainTexture = _stageData.introTexture;
            }
            else if (isComingsoon && _stageData.intro != string.Empty)
            {
                // The downloaded texture is cached on the stage data, so later rebuilds skip
                // LPDownload.
                if (_stageData.introTexture == null)
                {
                    var texture = LPDownload.instance.Load(LPDownload.eResourceType.CHAPTER, _stageData.intro) as Texture2D;
                    if (texture == null)
                    {
                        // On a failed load the dialog sends both of its actions to login.
                        // Returning here skips the intro objects, the road value and the final
                        // button hiding.
                        LPCommonDialog.ShowOkay(Localization.Get("lb_invalid_file"), () => LPCommon.instance.GotoLogin(), () => LPCommon.instance.GotoLogin(), false);
                        _stageData.introTexture = null;
                        _introImage.mainTexture = null;
                        return;
                    }

                    _stageData.introTexture = texture;
                }

                _introImage.mainTexture = _stageData.introTexture;
            }

            foreach (var item in _stageData.lstIntroDeco)
            {
                var go = (GameObject)NewLobbyControl.instance.flyweights.Acquire((int)NewLobbyControl.indexer.HorizontalDeco);
                if (go == null)
                    continue;

				var btn = go.GetComponent<HorizontalDeco>();
				btn.Init(item, _introDecoTrans, null);

				if (!isEdit)
					_lstObject.Add(go);
			}

            foreach (var item in _stageData.lstIntroAni)
            {
                var go = (GameObject)NewLobbyControl.instance.flyweights.Acquire((int)NewLobbyControl.indexer.HorizontalAni);
                if (go == null)
                    continue;

                var ani = go.GetComponent<HorizontalAni>();
                ani.Init(item, _introAniTrans, null);

                if (!isEdit)
                    _lstObject.Add(go);
            }

            foreach (var item in _stageData.lstIntroSprite)
            {
                var go = (GameObject)NewLobbyControl.instance.flyweights.Acquire((int)NewLobbyControl.indexer.HorizontalSprite);
                if (go == null)
                    continue;

                var sprite = go.GetComponent<HorizontalSprite>();
                sprite.Init(item, _introSpriteTrans, null);

                if (!isEdit)
                    _lstObject.Add(go);
            }

			foreach (var item in _stageData.lstIntroBalloon)
			{
				var go = (GameObject)NewLobbyControl.instance.flyweights.Acquire((int)NewLobbyControl.indexer.HorizontalBalloon);
				if (go == null)
					continue;

				var balloon = go.GetComponent<HorizontalBalloon>();
				balloon.Init(item, _introBalloonTrans, null);
				balloon.isSpriteShown = false;	// sprite가 보이지 않도록

                if (!isEdit)
                    _lstObject.Add(go);
            }
        }

        if (isEdit)
        {
            roadControl.value = 1.0f;
        }
        else
        {
            // When the stage is locked and is the one holding the player's last level, the road
            // stops at the gate; otherwise it stops at that last level's position.
            if (isLocked && Index == _controller.GetStageIndex(info.lastLevel))
                roadControl.value = GetValue(0);
            else
                roadControl.value = GetValue(info.lastLevel);
        }

        // Setting false always runs the setter, so buttons and the gold effect start hidden until
        // OnUpdatePosition shows them.
        isButtonShown = false;
    }

    public void CheckMoveLevel()
    {
        if (NewStageLevelTool.instance == null)
        {
            var info = LPCommon.instance.playInfo[GameMode.Normal];
            // GotoNext is triggered only when the selected level belongs to this stage. Its
            // one-shot flags are cleared after it has copied them.
            if (info.selectLevel >= _stageData.startLevel && info.selectLevel <= _stageData.endLevel)
            {
                GotoNext();

                info.isLevelGiftsReceived = false;
                info.gotoNextLevel = false;
            }
        }
    }

	/// <summary>
	/// Index 0 returns the first gate found. Any other index returns the level button whose index
	/// matches, or null.
	/// </summary>
	public HorizontalButton GetButton(int index)
	{
		foreach (var item in _lstButton)
		{
            if (index == 0)
            {
                var gate = item as HorizontalGate;
                if (gate == null)
                    continue;

                return gate;
            }
            else
            {
                var button = item as HorizontalLevel;
                if (button == null)
                    continue;

                if (button.index == index)
                    return button;
            }
		}

		return null;
	}

    public HorizontalBonus GetBonusButton()
    {
        foreach (var item in _lstButton)
        {
            var button = item as HorizontalBonus;
            if (button == null)
                continue;

            return button;
        }

        return null;
    }


    public void SaveStageData()
    {
        Logger.Log("SaveStageData");
        SaveButtonData();
        SaveRoadData();
        SaveDecoData();
        SaveBGData();
        SaveAniData();
        SaveSpriteData();

		SaveIntroDecoData();
		SaveIntroAniData();
        SaveIntroSpriteData();
        SaveIntroBalloonData();
    }

    /// <summary>
    /// Rebuilds gate, bonus and level data from the buttons, matching each entry's exact runtime
    /// type. If several gates or bonuses are present, the last one in the list is kept.
    /// </summary>
    public void SaveButtonData()
    {
		_stageData.gate = null;
        _stageData.bonus = null;
		_stageData.lstLevel.Clear();

        foreach (var item in _lstButton)
        {
            var data = item.GetData();
            if (data.GetType() == typeof(LevelData))
            {
                _stageData.lstLevel.Add(data as LevelData);
            }
            else if (data.GetType() == typeof(GateData))
            {
                _stageData.gate = data as GateData;
            }
            else if (data.GetType() == typeof(BonusData))
            {
                _stageData.bonus = data as BonusData;
            }
        }
    }

	/// <summary>
	/// Copies each road's data from roadControl in index order after clearing the stored list, so
	/// the count ends up equal to GetRoadCount.
	/// </summary>
	public void SaveRoadData()
	{
		_stageData.lstRoad.Clear();

		int count = roadControl.GetRoadCount();
		if (count == 0)
            return;

		for (int i = 0; i < count; i++)
		{
			RoadData data = roadControl.GetData(i);
			_stageData.lstRoad.Add(data);
		}
	}

    /// <summary>
    /// Gathers decorations under _decoTrans, inactive ones included, in hierarchy order. The later
    /// Save methods work the same way on their own transforms and lists.
    /// </summary>
    public void SaveDecoData()
    {
        _stageData.lstDeco.Clear();

        var decolist = _decoTrans.GetComponentsInChildren<HorizontalDeco>(true);
        if (decolist == null)
            return;

        foreach (var item in decolist)
        {
            DecoData data = (DecoData)item.GetData();
            _stageData.lstDeco.Add(data);
        }
    }

    public void SaveBGData()
    {
        _stageData.lstBG.Clear();

        var bglist = _BGTrans.GetComponentsInChildren<HorizontalBG>(true);
        if (bglist == null)
            return;

        foreach (var item in bglist)
        {
            DecoData data = (DecoData)item.GetData();
            _stageData.lstBG.Add(data);
        }
    }

	public void SaveIntroDecoData()
	{
		_stageData.lstIntroDeco.Clear();

		var decolist = _introDecoTrans.GetComponentsInChildren<HorizontalDeco>(true);
		if (decolist == null)
			return;

		foreach (var item in decolist)
		{
			DecoData data = (DecoData)item.GetData();
			_stageData.lstIntroDeco.Add(data);
		}
	}

    public void SaveAniData()
    {
        _stageData.lstAni.Clear();

        var alist = _aniTrans.GetComponentsInChildren<HorizontalAni>(true);
        if (alist == null)
            return;

        foreach (var item in alist)
        {
            AniData data = (AniData)item.GetData();
            _stageData.lstAni.Add(data);
        }
    }

    public void SaveIntroAniData()
    {
        _stageData.lstIntroAni.Clear();

        var alist = _introAniTrans.GetComponentsInChildren<HorizontalAni>(true);
        if (alist == null)
            return;

        foreach (var item in alist)
        {
            AniData data = (AniData)item.GetData();
            _stageData.lstIntroAni.Add(data);
        }
    }

    public void SaveSpriteData()
    {
        _stageData.lstSprite.Clear();

        var slist = _spriteTrans.GetComponentsInChildren<HorizontalSprite>(true);
        if (slist == null)
            return;

        foreach (var item in slist)
        {
            SpriteData data = (SpriteData)item.GetData();
            _stageData.lstSprite.Add(data);
        }
    }

    public void SaveIntroSpriteData()
    {
        _stageData.lstIntroSprite.Clear();

        var slist = _introSpriteTrans.GetComponentsInChildren<HorizontalSprite>(true);
        if (slist == null)
            return;

        foreach (var item in slist)
        {
            SpriteData data = (SpriteData)item.GetData();
            _stageData.lstIntroSprite.Add(data);
        }
    }

	public void SaveIntroBalloonData()
	{
		_stageData.lstIntroBalloon.Clear();

		var slist = _introBalloonTrans.GetComponentsInChildren<HorizontalBalloon>(true);
		if (slist == null)
			return;

		foreach (var item in slist)
		{
			BalloonData data = (BalloonData)item.GetData();
			_stageData.lstIntroBalloon.Add(data);
		}
	}

	/// <summary>
	/// Marks the normal-mode play as the last level when level equals endLevel, and clears that
	/// flag for the event and treasure modes. It keeps input blocked and sends the request with
	/// level narrowed to ushort.
	/// </summary>
	public void RequestPlayLevelMain(int level)
	{
		LPCommon.instance.playInfo[GameMode.Normal].isLastLevel = (level == _stageData.endLevel);
		LPCommon.instance.playInfo[GameMode.Event].isLastLevel = false;
		LPCommon.instance.playInfo[GameMode.Treasure].isLastLevel = false;

        NewLobbyControl.instance.blockInput = true;

        REQ_PlayLevelMain reqMsg = new REQ_PlayLevelMain();
		reqMsg.nUserNo = LPCommon.instance.user._number;
		reqMsg.nPlayLevel = (ushort)level;
		NetworkController.instance.HttpAsyncCall(reqMsg, false, false, true, false);
	}

    // 보너스레밸 플레이 요청
    public void RequestPlayBonusLevelMain(int bonusLevel)
    {
		// The bonus level is never marked as a last level in any mode.
		LPCommon.instance.playInfo[GameMode.Normal].isLastLevel = false;
		LPCommon.instance.playInfo[GameMode.Event].isLastLevel = false;
		LPCommon.instance.playInfo[GameMode.Treasure].isLastLevel = false;

        REQ_V120_PlayBonusLevelMain reqMsg = new REQ_V120_PlayBonusLevelMain();
        reqMsg.nUserNo = LPCommon.instance.user._number;
        reqMsg.nPlayBonusLevel = (ushort)bonusLevel;
        NetworkController.instance.HttpAsyncCall(reqMsg, false, false, true, false);
    }

    /// <summary>
    /// Same flag reset as the bonus play request; only the message type differs.
    /// </summary>
    public void RequestPlayBonusLevelReward(int bonusLevel)
    {
		LPCommon.instance.playInfo[GameMode.Normal].isLastLevel = false;
		LPCommon.instance.playInfo[GameMode.Event].isLastLevel = false;
		LPCommon.instance.playInfo[GameMode.Treasure].isLastLevel = false;

        REQ_V120_PlayBonusLevelReward reqMsg = new REQ_V120_PlayBonusLevelReward();
        reqMsg.nUserNo = LPCommon.instance.user._number;
        reqMsg.nPlayBonusLevel = (ushort)bonusLevel;
        NetworkController.instance.HttpAsyncCall(reqMsg, false, false, true, false);
    }

    #endregion
}
