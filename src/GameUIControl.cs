/*
 * Runs the in-game puzzle HUD as a scene singleton. It turns the pause, item and minimon buttons
 * on and off, and passes turn, score, coin and mission values to a Background component that it
 * owns. Overlay sequences (notifications, combo popups, the no-more-moves panel and fireworks)
 * each run in a coroutine started by name, so they can be stopped and restarted by that name.
 * _notiCategory and _notiCompleter track the single notification in flight. Item buttons call
 * UseItem on StageControl's stage, and UpdateEvent asks LPGameData which item event badges to
 * show.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameUIControl : MonoBehaviour
{
    [SerializeField] private Sprite _curtain = null;
    [SerializeField] private Sprite _effectCurtain = null;
    /// <summary>
    /// Overlay that TutorialTransOn activates and plays; it is only hidden by TutorialTransOff.
    /// </summary>
    [SerializeField] private Animator _tutorialTransparency = null;
    [SerializeField] private Background _background = null;

    [SerializeField] private PackedSprite _spriteCombo = null;
    [SerializeField] private PackedSprite _spriteClear = null;
    [SerializeField] private PackedSprite _spriteFail = null;
    [SerializeField] private PackedSprite _spriteCloud = null;
    [SerializeField] private PackedSprite _spriteParty = null;

    [SerializeField] private PackedSprite _spriteNoMoreMove = null;
    [SerializeField] private PackedSprite _spriteNoMoreMoveBG = null;
    [SerializeField] private GameObject _noMoreMove = null;

    /// <summary>
    /// The magic, swap and bomb-trigger curtains are shown and hidden only by their matching
    /// Show*Curtain methods below.
    /// </summary>
    [SerializeField] private GameObject _magicCurtain = null;
    [SerializeField] private GameObject _swapCurtain = null;
    [SerializeField] private BombTrigger _bombTriggerCurtain = null;
    [SerializeField] private GameObject _partyTimeAni = null;

    public EZUIButton _pauseButton = null;

    public EZUIButton _itemHammerButton = null;
    public EZUIButton _itemRainbowButton = null;
    public EZUIButton _itemMovePlusButton = null;
    public EZUIButton _itemRefreshButton = null;
    public EZUIButton _itemMagicSwapButton = null;
    public EZUIButton _itemBombTriggerButton = null;

    public EZUIButton _minimonButton = null;
    public BoxCollider _colliderMinimon = null;

    public SpriteText _itemHammerCount = null;
    public SpriteText _itemRainbowCount = null;
    public SpriteText _itemMovePlusCount = null;
    public SpriteText _itemRefreshCount = null;
    public SpriteText _itemMagicSwapCount = null;
    public SpriteText _itemBombTriggerCount = null;

    public PackedSprite _spriteHammerItemEvent = null;
    public PackedSprite _spriteMagicwandItemEvent = null;
    public PackedSprite _spriteMovePlusItemEvent = null;
    public PackedSprite _spriteRefreshItemEvent = null;
    public PackedSprite _spriteMagicSwapItemEvent = null;
    public PackedSprite _spriteBombTriggerItemEvent = null;

    /// <summary>
    /// Callback of the notification currently shown. It receives false when the notification is
    /// replaced or rejected, and true when its sequence finishes.
    /// </summary>
    private System.Action<bool> _notiCompleter = null;
    private System.Action _notiAction = null;
    /// <summary>
    /// None means no notification sequence is running, and ShowNotification uses it to choose
    /// between starting fresh, replacing or rejecting.
    /// </summary>
    private Notification _notiCategory = Notification.None;

    /// <summary>
    /// Four pooled firework objects, one per fixed screen spot. A slot is filled by _firework and
    /// returned to the stage pool and set to null by ReleaseFireWork.
    /// </summary>
    private GameObject[] _fire = new GameObject[4];

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null both before this component wakes and
    /// after it is destroyed.
    /// </summary>
    public static GameUIControl instance { get; private set; }

    // for creation
    public Sprite curtain { get { return _curtain; } }
    public Sprite effectCurtain { get { return _effectCurtain; } }
    public Animator tutorialTransparency { get { return _tutorialTransparency; } }

    public void TutorialTransOn()
    {
        // Returning early when the overlay is already visible keeps a repeated call from
        // restarting the clip from its first frame.
        if(_tutorialTransparency.gameObject.activeSelf == true)
            return;

        _tutorialTransparency.gameObject.SetActive(true);
        _tutorialTransparency.Play("tutorialTransparency");
    }
	
	public void TutorialTransOff()
	{
		_tutorialTransparency.gameObject.SetActive(false);
	}

    /// <summary>
    /// The setter calls Initialize on the assigned value, so it must not be given null.
    /// LoadBackground relies on it to initialise a freshly loaded background.
    /// </summary>
    public Background background {
        get {
            return _background;
        }
        set {
            _background = value;

            // init
            _background.Initialize();
        }
    }

    // Background side
    public float skillProgress {
        set {
            // The Unity object truth test also skips a background that has been destroyed but not
            // yet set to null.
            if (background)
            {
                background.skillProgress = value;
            }
        }
    }

    // Unity
    void Awake()
    {
        instance = this;
    }
    
	// Use this for initialization
	void Start ()
    {
        // All buttons begin non-interactive. Initialize, or EnableAllButtons elsewhere, makes them
        // usable once play is ready.
        DisableAllButtons();

        _curtain.gameObject.SetActive(false);
        _effectCurtain.gameObject.SetActive(false);

        _minimonButton.gameObject.SetActive(true);
        // When a MapInfoTool instance exists, the pause and item buttons are hidden. Only the
        // minimon button stays visible in both cases.
        if (MapInfoTool.instance == null)
        {
            _pauseButton.gameObject.SetActive(true);
            _itemHammerButton.gameObject.SetActive(true);
            _itemRainbowButton.gameObject.SetActive(true);
            _itemMovePlusButton.gameObject.SetActive(true);
            _itemRefreshButton.gameObject.SetActive(true);
            _itemMagicSwapButton.gameObject.SetActive(true);
            _itemBombTriggerButton.gameObject.SetActive(true);
        }
        else
        {
            _pauseButton.gameObject.SetActive(false);
            _itemHammerButton.gameObject.SetActive(false);
            _itemRainbowButton.gameObject.SetActive(false);
            _itemMovePlusButton.gameObject.SetActive(false);
            _itemRefreshButton.gameObject.SetActive(false);
            _itemMagicSwapButton.gameObject.SetActive(false);
            _itemBombTriggerButton.gameObject.SetActive(false);
        }

        // Badge state is refreshed once on start. Callers must call UpdateEvent again to reflect
        // later changes.
        UpdateEvent();
		
		// The rest of Start rescales the tutorial UI root and only applies when a tutorial root
		// exists.
		if(Tutorial_Root.instance == null)
            return;

		
        if (Tutorial_Root.instance.root == null)
        {
            Logger.LogWarning("UICameraResizer - can't find UIRoot Component.");
            return;
        }

        // 카메라의 비율에 가변적으로 동작한다.
        var screenRatio = (float)Screen.height / (float)Screen.width;
        // The base height-to-width ratio of 1.5 matches a 640x960 layout. Screens that are taller
        // than this get a larger manualHeight, and wider or equal screens are left unchanged.
        var defaultRatio = 1.5f;
        
        Logger.LogWarning("screenRatio = " + screenRatio + ", defaultRatio = " + defaultRatio);

        // UIRoot의 manualHeight의 값을 조절한다.
        // 커질수록 화면이 줄어듬.
        if (defaultRatio < screenRatio)
        {
            // Worked example: on a 1080x1920 screen, screenRatio is 1.777…, so correctScale is
            // 1.185…. A manualHeight of 960 then becomes FloorToInt(1137.7), which is 1137.
            var correctScale = screenRatio / defaultRatio;
            Tutorial_Root.instance.root.manualHeight = Mathf.FloorToInt(Tutorial_Root.instance.root.manualHeight * correctScale);
        }
	}

    void OnDestroy()
    {
        // Clearing the static instance lets other code's null checks on GameUIControl.instance
        // fail after the scene unloads. The field resets that follow drop the references this
        // component held.
        instance = null;
        _curtain = null;
        _effectCurtain = null;
        _tutorialTransparency = null;
        _background = null;

        _spriteCombo = null;
        _spriteClear = null;
        _spriteFail = null;
        _spriteCloud = null;
        _spriteParty = null;

        _spriteNoMoreMove = null;
        _spriteNoMoreMoveBG = null;
        _noMoreMove = null;

        _magicCurtain = null;
        _swapCurtain = null;
        _bombTriggerCurtain = null;
        _partyTimeAni = null;

        _pauseButton = null;

        _itemHammerButton = null;
        _itemRainbowButton = null;
        _itemMovePlusButton = null;
        _itemRefreshButton = null;
        _itemMagicSwapButton = null;
        _itemBombTriggerButton = null;

        _minimonButton = null;

        _itemHammerCount = null;
        _itemRainbowCount = null;
        _itemMovePlusCount = null;
        _itemRefreshCount = null;
        _itemMagicSwapCount = null;
        _itemBombTriggerCount = null;

        _spriteHammerItemEvent = null;
        _spriteMagicwandItemEvent = null;
        _spriteMovePlusItemEvent = null;
        _spriteRefreshItemEvent = null;
        _spriteMagicSwapItemEvent = null;
        _spriteBombTriggerItemEvent = null;

        _notiCompleter = null;
        _notiAction = null;

        _colliderMinimon = null;
    }

    // public
    public void Initialize()
    {
        // EnableAllButtons reads StageControl.instance, so Initialize must only run once the stage
        // controller exists.
        EnableAllButtons();
        _curtain.gameObject.SetActive(false);

        // The pending completer is dropped without being called, so a notification interrupted by
        // Initialize never reports to its caller.
        _notiCompleter = null;
        _notiCategory = Notification.None;

        if (_background != null)
        {
            _background.Initialize();
        }
    }

    public bool LoadBackground(string path)
    {
        if (_background != null)
        {
            // DestroyImmediate removes the old background in this frame, so it never overlaps the
            // new one. The field is then cleared so a failure below leaves no stale reference.
            DestroyImmediate(_background.gameObject);
            _background = null;
        }

        GameObject go = LPUtilities.Instantiate(path);
        if (go == null)
        {
            Logger.Log("Loading background is failed. : " + path);
            return false;
        }

        go.transform.parent = this.transform;
        // The z of 100 places the background behind HUD elements that sit at smaller z values,
        // such as the item buttons at -10.
        go.transform.localPosition = new Vector3(0.0f, 0.0f, 100.0f);

        Background background = (Background)go.GetComponent(typeof(Background));
        // If the prefab lacks a Background, the instantiated object stays parented under this
        // transform while background stays null and the method returns false.
        if (background == null)
        {
            Logger.LogError("Can't find Background component.");
            return false;
        }

        // Assigning through the property, not the field, is what runs Background.Initialize on the
        // new instance.
        this.background = background;
        return true;
    }

    public void ShowSwapCurtain(bool show)
    {
        _swapCurtain.SetActive(show);
    }

    public void ShowMagicCurtain(bool show)
    {
        _magicCurtain.SetActive(show);
    }

    public void ShowBombTriggerCurtain(bool show, System.Action next = null)        
    {
        if (show)
        {
            // The curtain is activated before ShowBombTrigger and deactivated only after
            // HideBombTrigger, so both calls run on an active object. next is handed to the
            // curtain unchanged.
            _bombTriggerCurtain.gameObject.SetActive(true);
            _bombTriggerCurtain.ShowBombTrigger(next);
        }
        else
        {
            _bombTriggerCurtain.HideBombTrigger();
            _bombTriggerCurtain.gameObject.SetActive(false);
        }
    }

    public Vector3 GetTurnPosition()
    {
        if (background)
        {
            return background.GetTurnPosition();
        }
        // Vector3.zero is returned when no background is loaded, so callers get the world origin
        // instead of an exception.
        return Vector3.zero;
    }

    public void HighlightTurn(bool highlight)
    {
        if (background)
        {
            background.HighlightTurn(highlight);
        }
    }

    public void ShowNoMoreMove(System.Action next)
    {
        // The panel only becomes active after the 0.8 s wait inside the coroutine. A second call
        // during that wait therefore stops the first run, and only the latest next is called. A
        // call made while the panel is visible skips the panel and runs next at once.
        if (_noMoreMove.gameObject.activeSelf == false)
        {
            StopCoroutine("_showNoMoreMove");
            StartCoroutine("_showNoMoreMove", next);
        }
        else if (next != null)
        {
            next();
        }
    }

    private System.Collections.IEnumerator _showNoMoreMove(System.Action next)
    {
        yield return new WaitForSeconds(0.8f);

        _noMoreMove.gameObject.SetActive(true);

        // Each supported language picks its own frame in row 0 and a background height. Any other
        // language keeps whatever frame and size were set last.
        switch (LPLocalization.LPLanguage)
        {
            case SystemLanguage.English:
                _spriteNoMoreMove.SetFrame(0, 0);
                _spriteNoMoreMoveBG.SetSize(600, 150);
                break;

            case SystemLanguage.Japanese:
                _spriteNoMoreMove.SetFrame(0, 1);
                _spriteNoMoreMoveBG.SetSize(600, 144);
                break;

            case SystemLanguage.Korean:
                _spriteNoMoreMove.SetFrame(0, 2);
                _spriteNoMoreMoveBG.SetSize(600, 146);
                break;

            case SystemLanguage.Thai:
                _spriteNoMoreMove.SetFrame(0, 3);
                _spriteNoMoreMoveBG.SetSize(600, 99);
                break;

            case SystemLanguage.Chinese:
                _spriteNoMoreMove.SetFrame(0, 4);
                _spriteNoMoreMoveBG.SetSize(600, 100);
                break;
        }

        var ani = (Animation)_noMoreMove.GetComponent(typeof(Animation));
        if (ani != null)
        {
            ani.Play();
            // The wait matches the NoMoreMoves clip's length, so the panel hides and next runs
            // just as the clip ends. Without an Animation component, both happen immediately.
            yield return new WaitForSeconds(ani["NoMoreMoves"].length);
        }

        _noMoreMove.gameObject.SetActive(false);

        if (next != null)
        {
            next();
        }
    }

    public void ShowNotification(Notification noti, System.Action<bool> completer)
    {
        Logger.Log("ShowNotification : " + noti);

        // A combo popup is cut off and its scale reset so it never overlaps a notification.
        if (_spriteCombo.gameObject.activeSelf)
        {
            StopCoroutine("_showCombo");
            _spriteCombo.gameObject.transform.localScale = Vector3.one;
            _spriteCombo.gameObject.SetActive(false);
        }

        Logger.Log("_notiCategory : " + _notiCategory);
        // Idle: the new notification starts at once and its completer is stored.
        if (_notiCategory == Notification.None)
        {
            _notiCategory = noti;
            _notiCompleter = completer;
            StartCoroutine("_showNotification");
            return;
        }

        // A different notification replaces the running one. Party-time fireworks are stopped and
        // returned to the pool, and the old completer is told false before the new sequence
        // starts.
        if (_notiCategory != noti)
        {
            if (_notiCategory == Notification.PartyTime)
            {
                StopCoroutine("_firework");
                ReleaseFireWork();
            }

            if (_notiCompleter != null)
            {
                _notiCompleter(false);
                _notiCompleter = null;
            }

            StopCoroutine("_showNotification");
            _notiCategory = noti;
            _notiCompleter = completer;
            StartCoroutine("_showNotification");
        }
        else
        {
            // The same notification already running is not restarted, and the new caller is told
            // false at once while the original completer stays pending.
            if (completer != null)
                completer(false);
        }
    }

    private System.Collections.IEnumerator _showNotification()
    {
        Logger.Log("_showNotification Start");

        // All three banners and the curtain are hidden first, because a replaced sequence may have
        // been stopped while one of them was visible.
        _spriteClear.gameObject.SetActive(false);
        _spriteFail.gameObject.SetActive(false);
        _spriteParty.gameObject.SetActive(false);
        _curtain.gameObject.SetActive(false);

        // Party time starts without delay, while clear and fail wait 0.8 s. For example, a clear
        // banner appears 0.8 s after the call, and its completer fires after that plus the
        // Notification clip's length.
        if (_notiCategory != Notification.PartyTime)
            yield return new WaitForSeconds(0.8f);

        GameObject go = null;
        switch (_notiCategory)
        {
            case Notification.MissionClear:
                Speaker.instance.Play(SoundTags.IG_FX_LEVEL_CLEAR);

                go = _spriteClear.gameObject;
                // Fireworks run in their own named coroutine, so they carry on after this sequence
                // ends or is stopped.
                StartCoroutine("_firework");
                break;

            case Notification.MissionFail:
                Speaker.instance.Play(SoundTags.IG_FX_LEVEL_FAIL);

                go = _spriteFail.gameObject;
                break;

            case Notification.PartyTime:
                Speaker.instance.Play(SoundTags.IG_FX_PARTYTIME);

                go = _spriteParty.gameObject;
                break;

            default:
                break;
        }

        go.SetActive(true);
        _curtain.gameObject.SetActive(true);

        var ani = (Animation)go.GetComponent(typeof(Animation));
        if (ani != null)
        {
            ani.Play();
            yield return new WaitForSeconds(ani["Notification"].length);
        }

        go.SetActive(false);
        // For party time, the pooled fireworks are returned, and after 0.5 s the effect curtain is
        // switched on. Nothing here hides it again.
        if (_notiCategory == Notification.PartyTime)
        {
            ReleaseFireWork();
            yield return new WaitForSeconds(0.5f);
            _effectCurtain.gameObject.SetActive(true);
        }

        _curtain.gameObject.SetActive(false);

        // The category is reset before the completer runs, so a completer that calls
        // ShowNotification takes the idle path instead of being rejected.
        _notiCategory = Notification.None;

        if (_notiCompleter != null)
        {
            _notiCompleter(true);
        }

        Logger.Log("_showNotification End");
    }

    private System.Collections.IEnumerator _firework()
    {
        // Without a stage there is no pool to draw fireworks from, and the coroutine ends without
        // showing anything.
        var stage = StageControl.instance._stage;
        if (stage)
        {
            _partyTimeAni.SetActive(true);
            // After a 1 s lead-in, each of the four fireworks follows 0.2 s apart, so the last one
            // starts 1.8 s after the coroutine begins.
            yield return new WaitForSeconds(1.0f);

            Animation ani = null;
            for (var i = 0; i < _fire.Length; ++i)
            {
                yield return new WaitForSeconds(0.2f);

                // A slot that is still filled from an earlier run is reused rather than acquired
                // again, so the pool is never drawn from twice for one slot.
                if (_fire[i] == null)
                {
                    _fire[i] = (GameObject)stage.flyweights.Acquire(55);
                }
                switch (i)
                {
                    case 0:
                        _fire[i].transform.position = new Vector3(472, 169, -310);
                        break;
                    case 1:
                        _fire[i].transform.position = new Vector3(190, 272, -310);
                        break;
                    case 2:
                        _fire[i].transform.position = new Vector3(142, -340, -310);
                        break;
                    case 3:
                        _fire[i].transform.position = new Vector3(452, -189, -310);
                        break;
                }

                var ps = _fire[i].GetComponent<PackedSprite>();
                // The slot index also selects the frame, so each of the four spots shows its own
                // firework frame.
                ps.SetFrame("fire", i);

                ani = _fire[i].GetComponent<Animation>();
                if (ani)
                {
                    ani.Play("FireWork");
                }
            }
        }
    }

    public void ReleaseFireWork()
    {
        _partyTimeAni.SetActive(false);

        var stage = StageControl.instance._stage;
        // The bound of 4 matches the length of _fire. Each slot is returned to the stage pool and
        // nulled, so the next _firework acquires fresh objects.
        for (int i = 0; i < 4; ++i)
        {
            if (_fire[i])
            {
                stage.flyweights.Release(_fire[i]);
                _fire[i] = null;
            }
        }
    }

    public void ShowCombo(Combo effect)
    {
        // Restarting cancels a popup still in progress, and the scale is reset in case the
        // interrupted animation left the sprite resized.
        StopCoroutine("_showCombo");
        _spriteCombo.gameObject.transform.localScale = Vector3.one;
        StartCoroutine("_showCombo", effect);
    }

    private System.Collections.IEnumerator _showCombo(Combo effect)
    {
        _spriteCombo.gameObject.SetActive(true);

        // Each combo level sets its frame and sound together. A Combo value outside these five
        // keeps the previous frame and plays no sound.
        switch (effect)
        {
            case Combo.Nice:
                _spriteCombo.SetFrame("Combo", 0);
                Speaker.instance.Play(SoundTags.IG_FX_COMBOSOUND_3COMBO);
                break;

            case Combo.Good:
                _spriteCombo.SetFrame("Combo", 1);
                Speaker.instance.Play(SoundTags.IG_FX_COMBOSOUND_4COMBO);
                break;

            case Combo.Great:
                _spriteCombo.SetFrame("Combo", 2);
                Speaker.instance.Play(SoundTags.IG_FX_COMBOSOUND_5COMBO);
                break;

            case Combo.Excellent:
                _spriteCombo.SetFrame("Combo", 3);
                Speaker.instance.Play(SoundTags.IG_FX_COMBOSOUND_6COMBO);
                break;

            case Combo.Awesome:
                _spriteCombo.SetFrame("Combo", 4);
                Speaker.instance.Play(SoundTags.IG_FX_COMBOSOUND_7COMBO);
                break;
        }

        var ani = (Animation)_spriteCombo.gameObject.GetComponent(typeof(Animation));
        if (ani != null)
        {
            ani.Play();
            yield return new WaitForSeconds(ani["Combo"].length);
        }

        _spriteCombo.gameObject.SetActive(false);
    }

    public void StartGameUI()
    {
        // StartGameUI shows the four background panels together, and does nothing beyond logging
        // when no background is loaded.
        if (background == null)
        {
            Logger.Log("Background is null.");
            return;
        }

        background.ShowMinimon();
        background.ShowMissionBoard();
        background.ShowTurnBoard();
        background.ShowScorePak();
    }

    public void SetTurn(int turn, bool immediately = false)
    {
        // This and the setters below only forward to the background. Some log when it is missing
        // (as an error or a plain log) and SetCoin and SetMissionType stay silent, but none of
        // them throws.
        if (background == null)
        {
            Logger.LogError("Background is null.");
            return;
        }

        background.SetTurn(turn, immediately);
    }

    public void SetCoin(int coin)
    {
        if (background == null)
        {
            return;
        }

        background.SetCoin(coin);
    }

    public void SetScore(int score)
    {
        if (background == null)
        {
            Logger.Log("Background is null.");
            return;
        }

        background.SetScore(score);
    }

    public void SetBonusScore(int bonus)
    {
        if (background == null)
        {
            Logger.Log("Background is null.");
            return;
        }

        background.SetBonusScore(bonus);
    }

    public void SetGrade(int gradeA, int gradeB, int gradeC)
    {
        if (background == null)
        {
            Logger.Log("Background is null.");
            return;
        }

        background.SetGrade(gradeA, gradeB, gradeC);
    }

    public void SetMissionType(MissionType type)
    {
        if (background == null)
        {
            return;
        }

        background.SetMissionType(type);
    }

    public void SetMissionBlock(MissionType type, List<Mission.Objective> list)
    {
        if (background == null)
        {
            Logger.LogError("Background is null.");
            return;
        }

        background.SetMissionBlock(type, list);
    }

    public void SetMissionChoco(int count)
    {
        if (background == null)
        {
            Logger.LogError("Background is null.");
            return;
        }

        background.SetMissionChoco(count);
    }

    public void SetMissionScore(int score, int destScore)
    {
        if (background == null)
        {
            Logger.LogError("Background is null.");
            return;
        }

        background.SetMissionScore(score, destScore);
    }

    public void SetMissionBoss(BossCategory category, int cur, int total)
    {
        if (background == null)
        {
            Logger.LogError("Background is null.");
            return;
        }

        background.SetMissionBoss(category, cur, total);
    }

    public void SetMissionThief(List<Mission.Objective> list)
    {
        if (background == null)
        {
            Logger.LogError("Background is null.");
            return;
        }

        background.SetMissionThief(list);
    }

    public void SetMissionChainman(int remain, int total)
    {
        if (background == null)
        {
            Logger.LogError("Background is null.");
            return;
        }

        background.SetMissionChainman(remain, total);
    }

    // Event
    public void OnButtonItemA()
    {
        // Each OnButtonItem handler maps one letter to one in-game item type: A Hammer, B
        // MagicWand, C PlusTurn, D Refresh, E MagicSwap, F BombTrigger. They assume StageControl
        // and its stage exist.
        Logger.Log("OnButtonItemA");

        StageControl.instance._stage.UseItem(Stage.ItemTypeInGame.Hammer);
    }

    public void OnButtonItemB()
    {
        Logger.Log("OnButtonItemB");

        StageControl.instance._stage.UseItem(Stage.ItemTypeInGame.MagicWand);
    }

    public void OnButtonItemC()
    {
        Logger.Log("OnButtonItemC");

        StageControl.instance._stage.UseItem(Stage.ItemTypeInGame.PlusTurn);
    }
    public void OnButtonItemD()
    {
        Logger.Log("OnButtonItemD");

        StageControl.instance._stage.UseItem(Stage.ItemTypeInGame.Refresh);
    }

    public void OnButtonItemE()
    {
        Logger.Log("OnButtonItemE");

        StageControl.instance._stage.UseItem(Stage.ItemTypeInGame.MagicSwap);
    }

    public void OnButtonItemF()
    {
        Logger.Log("OnButtonItemF");

        StageControl.instance._stage.UseItem(Stage.ItemTypeInGame.BombTrigger);
    }

    public void OnButtonSetting()
    {
        // The pause popup lives on the lobby UI, so without it the button does nothing.
        if (LobbyUIControl.instance == null)
            return;

        // 인게임 배경 준비중에 PauseButton을 눌러 먹통 문제 해결
        if (StageControl.instance && StageControl.instance._stage.isBusy == true)
            return;

        // 튜토리얼 클리어후 퍼즐씬 버튼 조작하면 화면이 이상해지는 버그
        if (StageControl.instance)
        {
            // RetryPlayCharge runs before the pause popup opens. The popup is then shown with
            // false as its argument.
            StageControl.instance.RetryPlayCharge();
        }
        Logger.Log("OnButtonSetting");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        LobbyUIControl.instance.ShowPausePopup(false);
    }

    public void OnButtonMinimon()
    {
        Logger.Log("OnButtonMinimon");

        var info = LPGameData.instance.GetEquippedMinimon();
        // All three must hold: a minimon is equipped, the skill progress is shown, and the
        // description UI exists. Otherwise the tap is ignored silently.
        if (info != null 
            && StageControl.instance.isSkillProgressShown() 
            && GameNGUIControl.instance)
        {
            Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

            // The collider and every button stay disabled while the skill description is open. The
            // delegate passed to ShowSkillDesc restores them, so input comes back only through
            // that callback.
            _colliderMinimon.enabled = false;
            DisableAllButtons();
            GameNGUIControl.instance.ShowSkillDesc(info.id, delegate
            {
                _colliderMinimon.enabled = true;
                EnableAllButtons();
            });
        }
    }

    public void DisableAllButtons()
    {
        Logger.Log("DisableAllButtons");

        _pauseButton.controlIsEnabled = false;

        _itemHammerButton.controlIsEnabled = false;
        _itemRainbowButton.controlIsEnabled = false;
        _itemMovePlusButton.controlIsEnabled = false;
        _itemRefreshButton.controlIsEnabled = false;
        _itemMagicSwapButton.controlIsEnabled = false;
        _itemBombTriggerButton.controlIsEnabled = false;

        _minimonButton.controlIsEnabled = false;

        if (background != null)
        {
            // Turning off the background's how-to-clear flag together with the buttons keeps that
            // panel from being used while input is locked.
            background.isHowToClearActive = false;
        }
    }


    /// <summary>
    /// This and the three Except variants below leave one item button enabled and pull it forward
    /// to z -300, so it sits in front of the other HUD elements. EnableAllButtons later puts it
    /// back at z -10.
    /// </summary>
    public void DiableAllButtonsExceptHammer()
    {
        Logger.Log("DiableAllButtonsExceptHammer");

        _pauseButton.controlIsEnabled = false;

        _itemHammerButton.controlIsEnabled = true;
        _itemRainbowButton.controlIsEnabled = false;
        _itemMovePlusButton.controlIsEnabled = false;
        _itemRefreshButton.controlIsEnabled = false;
        _itemMagicSwapButton.controlIsEnabled = false;
        _itemBombTriggerButton.controlIsEnabled = false;

        _minimonButton.controlIsEnabled = false;

        if (background != null)
        {
            background.isHowToClearActive = false;
        }

        Vector3 localPosition = _itemHammerButton.gameObject.transform.localPosition;
        localPosition.z = -300.0f;
        _itemHammerButton.gameObject.transform.localPosition = localPosition;
    }

    public void DiableAllButtonsExceptMagic()
    {
        Logger.Log("DiableAllButtonsExceptMagic");

        _pauseButton.controlIsEnabled = false;

        _itemHammerButton.controlIsEnabled = false;
        _itemRainbowButton.controlIsEnabled = true;
        _itemMovePlusButton.controlIsEnabled = false;
        _itemRefreshButton.controlIsEnabled = false;
        _itemMagicSwapButton.controlIsEnabled = false;
        _itemBombTriggerButton.controlIsEnabled = false;

        _minimonButton.controlIsEnabled = false;

        if (background != null)
        {
            background.isHowToClearActive = false;
        }
        Vector3 localPosition = _itemRainbowButton.gameObject.transform.localPosition;
        localPosition.z = -300.0f;
        _itemRainbowButton.gameObject.transform.localPosition = localPosition;
    }

    public void DiableAllButtonsExceptSwap()
    {
        Logger.Log("DiableAllButtonsExceptSwap");

        _pauseButton.controlIsEnabled = false;

        _itemHammerButton.controlIsEnabled = false;
        _itemRainbowButton.controlIsEnabled = false;
        _itemMovePlusButton.controlIsEnabled = false;
        _itemRefreshButton.controlIsEnabled = false;
        _itemMagicSwapButton.controlIsEnabled = true;
        _itemBombTriggerButton.controlIsEnabled = false;

        _minimonButton.controlIsEnabled = false;

        if (background != null)
        {
            background.isHowToClearActive = false;
        }
        Vector3 localPosition = _itemMagicSwapButton.gameObject.transform.localPosition;
        localPosition.z = -300.0f;
        _itemMagicSwapButton.gameObject.transform.localPosition = localPosition;
    }

    public void DiableAllButtonsExceptBombTrigger()
    {
        Logger.Log("DiableAllButtonsExceptBombTrigger");

        _pauseButton.controlIsEnabled = false;

        _itemHammerButton.controlIsEnabled = false;
        _itemRainbowButton.controlIsEnabled = false;
        _itemMovePlusButton.controlIsEnabled = false;
        _itemRefreshButton.controlIsEnabled = false;
        _itemMagicSwapButton.controlIsEnabled = false;
        _itemBombTriggerButton.controlIsEnabled = true;

        _minimonButton.controlIsEnabled = false ;

        if (background != null)
        {
            background.isHowToClearActive = false;
        }
        Vector3 localPosition = _itemBombTriggerButton.gameObject.transform.localPosition;
        localPosition.z = -300.0f;
        _itemBombTriggerButton.gameObject.transform.localPosition = localPosition;
    }

    public void EnableAllButtons()
    {
        Logger.Log("EnableAllButtons");

        _pauseButton.controlIsEnabled = true;

        _itemHammerButton.controlIsEnabled = true;
        _itemRainbowButton.controlIsEnabled = true;
        _itemMovePlusButton.controlIsEnabled = true;
        _itemRefreshButton.controlIsEnabled = true;
        _itemMagicSwapButton.controlIsEnabled = true;
        _itemBombTriggerButton.controlIsEnabled = true;

        // The minimon button is enabled only while the stage shows skill progress, so
        // EnableAllButtons does not always enable all seven buttons.
        if (StageControl.instance.isSkillProgressShown())
        {
            _minimonButton.controlIsEnabled = true;
        }
        else
        {
            _minimonButton.controlIsEnabled = false;
        }

        if (background != null)
        {
            background.isHowToClearActive = true;
        }

        // Only the four buttons that the DiableAllButtonsExcept* methods move are reset to z -10.
        // The move-plus and refresh buttons keep whatever z they already had.
        Vector3 localPosition = _itemHammerButton.gameObject.transform.localPosition;
        localPosition.z = -10.0f;
        _itemHammerButton.gameObject.transform.localPosition = localPosition;

        localPosition = _itemRainbowButton.gameObject.transform.localPosition;
        localPosition.z = -10.0f;
        _itemRainbowButton.gameObject.transform.localPosition = localPosition;

        localPosition = _itemMagicSwapButton.gameObject.transform.localPosition;
        localPosition.z = -10.0f;
        _itemMagicSwapButton.gameObject.transform.localPosition = localPosition;

        localPosition = _itemBombTriggerButton.gameObject.transform.localPosition;
        localPosition.z = -10.0f;
        _itemBombTriggerButton.gameObject.transform.localPosition = localPosition;
    }

    public void UpdateEvent()
    {
        // Each of the six calls pairs one item event sprite with an id. It supplies three
        // delegates: the first shows the badge with frame 1, the second shows it with frame 0, and
        // the third hides it. The activeSelf checks avoid redundant SetActive calls, and which
        // delegate runs is decided by LPGameData.
        LPGameData.instance.AdjustGoodsEventByItemType(
            5, 2,
            delegate
            {
                if (!_spriteHammerItemEvent.gameObject.activeSelf)
                {
                    _spriteHammerItemEvent.gameObject.SetActive(true);
                }
                _spriteHammerItemEvent.SetFrame(0, 1);
            },
            delegate
            {
                if (!_spriteHammerItemEvent.gameObject.activeSelf)
                {
                    _spriteHammerItemEvent.gameObject.SetActive(true);
                }
                _spriteHammerItemEvent.SetFrame(0, 0);
            },
            delegate
            {
                if (_spriteHammerItemEvent.gameObject.activeSelf)
                {
                    _spriteHammerItemEvent.gameObject.SetActive(false);
                }
            }
        );

        // Same pattern for the magic-wand badge. The first argument is the only difference apart
        // from the sprite that is touched.
        LPGameData.instance.AdjustGoodsEventByItemType(
            7, 2,
            delegate
            {
                if (!_spriteMagicwandItemEvent.gameObject.activeSelf)
                {
                    _spriteMagicwandItemEvent.gameObject.SetActive(true);
                }
                _spriteMagicwandItemEvent.SetFrame(0, 1);
            },
            delegate
            {
                if (!_spriteMagicwandItemEvent.gameObject.activeSelf)
                {
                    _spriteMagicwandItemEvent.gameObject.SetActive(true);
                }
                _spriteMagicwandItemEvent.SetFrame(0, 0);

            },
            delegate
            {
                if (_spriteMagicwandItemEvent.gameObject.activeSelf)
                {
                    _spriteMagicwandItemEvent.gameObject.SetActive(false);
                }
            }
        );

        // Same pattern for the move-plus badge.
        LPGameData.instance.AdjustGoodsEventByItemType(
            2, 2,
            delegate
            {
                if (!_spriteMovePlusItemEvent.gameObject.activeSelf)
                {
                    _spriteMovePlusItemEvent.gameObject.SetActive(true);
                }
                _spriteMovePlusItemEvent.SetFrame(0, 1);
            },
            delegate
            {
                if (!_spriteMovePlusItemEvent.gameObject.activeSelf)
                {
                    _spriteMovePlusItemEvent.gameObject.SetActive(true);
                }
                _spriteMovePlusItemEvent.SetFrame(0, 0);

            },
            delegate
            {
                if (_spriteMovePlusItemEvent.gameObject.activeSelf)
                {
                    _spriteMovePlusItemEvent.gameObject.SetActive(false);
                }
            }
        );

        // Same pattern for the refresh badge.
        LPGameData.instance.AdjustGoodsEventByItemType(
            6, 2,
            delegate
            {
                if (!_spriteRefreshItemEvent.gameObject.activeSelf)
                {
                    _spriteRefreshItemEvent.gameObject.SetActive(true);
                }
                _spriteRefreshItemEvent.SetFrame(0, 1);
            },
            delegate
            {
                if (!_spriteRefreshItemEvent.gameObject.activeSelf)
                {
                    _spriteRefreshItemEvent.gameObject.SetActive(true);
                }
                _spriteRefreshItemEvent.SetFrame(0, 0);

            },
            delegate
            {
                if (_spriteRefreshItemEvent.gameObject.activeSelf)
                {
                    _spriteRefreshItemEvent.gameObject.SetActive(false);
                }
            }
        );

        // Same pattern for the magic-swap badge.
        LPGameData.instance.AdjustGoodsEventByItemType(
            12, 2,
            delegate
            {
                if (!_spriteMagicSwapItemEvent.gameObject.activeSelf)
                {
                    _spriteMagicSwapItemEvent.gameObject.SetActive(true);
                }
                _spriteMagicSwapItemEvent.SetFrame(0, 1);
            },
            delegate
            {
                if (!_spriteMagicSwapItemEvent.gameObject.activeSelf)
                {
                    _spriteMagicSwapItemEvent.gameObject.SetActive(true);
                }
                _spriteMagicSwapItemEvent.SetFrame(0, 0);
            },
            delegate
            {
                if (_spriteMagicSwapItemEvent.gameObject.activeSelf)
                {
                    _spriteMagicSwapItemEvent.gameObject.SetActive(false);
                }
            }
        );

        // Same pattern for the bomb-trigger badge, which is the last of the six refreshed on each
        // call.
        LPGameData.instance.AdjustGoodsEventByItemType(
            13, 2,
            delegate
            {
                if (!_spriteBombTriggerItemEvent.gameObject.activeSelf)
                {
                    _spriteBombTriggerItemEvent.gameObject.SetActive(true);
                }
                _spriteBombTriggerItemEvent.SetFrame(0, 1);
            },
            delegate
            {
                if (!_spriteBombTriggerItemEvent.gameObject.activeSelf)
                {
                    _spriteBombTriggerItemEvent.gameObject.SetActive(true);
                }
                _spriteBombTriggerItemEvent.SetFrame(0, 0);
            },
            delegate
            {
                if (_spriteBombTriggerItemEvent.gameObject.activeSelf)
                {
                    _spriteBombTriggerItemEvent.gameObject.SetActive(false);
                }
            }
        );
    }
}
