/*
 * Edits stage maps for each game mode through a Unity UI. It keeps an ordered list of GameMapInfo
 * entries, loads one entry at a time into a StageControl, and mirrors that control's settings and
 * the Scoreboard mission goals in NGUI input fields. Read takes a binary index file holding a
 * count and one version per map, then loads each JSON map file from MapData until one is missing;
 * Import appends more maps from an Import folder. Edits reach _controls and the mission through
 * onSubmit handlers, and SubmitAll pushes every field again before a save or a play run. Write
 * snapshots the selected map into its entry, rewrites only entries flagged isChanged, deletes map
 * files numbered past the list, then rewrites the index file, a unified JSON summary and a CSV
 * summary. The static instance, _curMapIndex (-1 when nothing is selected) and _modeToggle, which
 * picks every file name, are the state these methods share.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

using UnityEngine;
using MiniJSON;

/// <summary>
/// Awake registers the component as the static instance, and Start wires every input field to its
/// submit handler. Because Start reads onSubmit from each assigned field, a field left unassigned
/// in the inspector makes Start throw a NullReferenceException before the remaining handlers are
/// wired.
/// </summary>
public class MapInfoTool : MonoBehaviour
{
    const float _heightMission = 80f;
    /// <summary>
    /// Holds the editable stage settings. LoadMapData fills it from an entry's dictionary, Write
    /// returns its settings as a dictionary, Initialize clears it, and each OnSubmit handler writes
    /// one of its properties.
    /// </summary>
    public StageControl _controls;
    public UILabel _titleLabel;
    public UILabel _villageLabel;
    public UILabel _selectMapIndex;
    public UILabel _selectMapTurn;
    public UILabel _playLabel;
    public UILabel _modeLabel;
    public UILabel _backgroundLabel;

	// ADD MapInfo UI 
	public UILabel _firstDescLabel;
	public UILabel _secondDescLabel;
	public UILabel _systemDescLabel;
	public UILabel _minimonDescription;

    public GameObject _gameMapItem;
    public GameObject _backgroundItem;
    public GameObject _toolTipItem;
    public UIScrollView _scrollForStage;
    public UIScrollView _scrollForBackground;
    public UIScrollView _scrollForTooltip;
    public UIScrollView _scrollForMission;
    public UIDraggablePanel2 _dragPanelForStage;
    public UIGrid _dragPanelForBackground;
    public UIGrid _dragPanelForTooltip;
    public UIGrid _dragPanelForMission;
    public GameObject _village;
    public GameObject _viewSelectStage;
    public GameObject _viewSetOption;
    public GameObject _viewSetMissions;
    public GameObject _viewShowToolTip;
    public GameObject _viewSelectBackground;
    public GameObject _viewSetGameProperties;
    public GameObject _itemBlocks;
    public GameObject _itemCupcakes;
    public GameObject _itemEggs;
    public GameObject _itemHyperBlocks;
    public GameObject _itemScores;
    public GameObject _itemThief;
    public GameObject _itemBoss;
    public GameObject _itemChainman;
    float _heightBlocks;
    float _heightCupcakes;
    float _heightScores;

    /// <summary>
    /// Container of the event offset field. The modeToggle setter shows it only in Event mode, the
    /// one mode whose unified start number comes from _eventOffset rather than a fixed number.
    /// </summary>
    public GameObject _objEventOffset;
    public UIInput _inputEventOffset;
    public UIInput _inputMaxCategory;
    public UIInput _inputMisteryLevel;
    public UIInput _inputMagicPotLevel;
    public UIInput _inputPlayTurn;
    public UIInput _inputMaxBombTimer;
    public UIInput _inputMinBombTimer;
    public UIInput _inputBombRatio;
    public UIInput _inputWindmillRatio;
    public UIInput _inputMisteryRatio;
    public UIInput _inputChameleonRatio;
    public UIInput _inputCupCakeRatio;
    public UIInput _inputCupCakeTurn;
    public UIInput _inputTurnJewelRatio;
    public UIInput _inputTurnJewelTurn;
    public UIInput _inputTurnJewelLimit;
    public UIInput _inputTurnJewelMax;
    public UIInput _inputCoinJewelRatio;
    public UIInput _inputCoinJewelTurn;
    public UIInput _inputCoinJewelLimit;
    public UIInput _inputCoinJewelMax;
    public UIInput _inputBombTurnJewelRatio;
    public UIInput _inputBombTurnJewelTurn;
    public UIInput _inputBombTurnJewelLimit;
    public UIInput _inputBombTurnJewelMax;
    public UIInput _inputBujangTurn;
    public UIInput _inputCBRatio;
    public UIInput _inputCWRatio;
    public UIInput _inputCCRatio;
    public UIInput _inputChainmanRatio;
    public UIInput _inputGatpa;
    public UIInput _inputTutorialIndex;
    public UIInput _inputMinimon;
    public UIInput _inputControlledCategoryCount;
    public UIInput _inputControlledCategoryRatio;

    /// <summary>
    /// The slot counts match the switch cases in the Refresh methods: three cupcakes, three eggs,
    /// seven block colors, nine hyper kinds, six thieves and eight bosses. The submit handlers give
    /// slot i the enum value i steps past the first member, so slot order has to follow the enum
    /// order.
    /// </summary>
    public UIInput[] _inputScore = new UIInput[3];
    public UIInput[] _inputCupcake = new UIInput[3];
    public UIInput[] _inputEgg = new UIInput[3];
    public UIInput[] _inputBlock = new UIInput[7];
    public UIInput[] _inputHyperBlock = new UIInput[9];
    public UIInput[] _inputThief = new UIInput[6];
    public UIInput[] _inputBoss = new UIInput[8];
    /// <summary>
    /// A single goal field. OnSubmitChainman sends its number to the mission as the value under
    /// "total".
    /// </summary>
    public UIInput _inputChainman;

    /// <summary>
    /// These are the save, load, import and mode buttons. The playToggle setter hides all four
    /// while a map is being played, so nothing can be saved or reloaded mid-run.
    /// </summary>
    public GameObject _saveButton;
    public GameObject _loadButton;
    public GameObject _importButton;
    public GameObject _modeButton;

    /// <summary>
    /// Position of the selected entry in _lstGameMap, or -1 when none is selected. Write, PlayGame
    /// and SaveGameMapInfo refuse to work at -1, and InitGameMap and RemoveGameMapInfo put it back
    /// to -1.
    /// </summary>
    int _curMapIndex = -1;
    /// <summary>
    /// First level number that WriteUnifiedMapInfo writes for Event mode. ReadUnifiedMapInfo loads
    /// it at startup, and OnSubmitEventOffset clamps user input to 20001..30000.
    /// </summary>
    int _eventOffset;
    /// <summary>
    /// Upper bound for each block goal slot in OnSubmitGoalBlock; larger input is cut down to this
    /// value.
    /// </summary>
    [SerializeField]
    int _maxBlockCount = 200;
    /// <summary>
    /// Upper bound for each boss slot in both OnSubmitBossClear overloads, applied with Mathf.Clamp
    /// from 0.
    /// </summary>
    [SerializeField]
    int _maxBossHP = 100;
    /// <summary>
    /// Upper bound for each cupcake goal slot in OnSubmitGoalCupcake.
    /// </summary>
    [SerializeField]
    int _maxCupCakeCount = 200;
    /// <summary>
    /// Upper bound for each hyper goal slot in OnSubmitGoalHyperBlock.
    /// </summary>
    [SerializeField]
    int _maxHyperCount = 200;
    /// <summary>
    /// Cap for the maximum bomb timer in OnSubmitBombTimer. The minimum is then capped at whatever
    /// the maximum became.
    /// </summary>
    public int _maxBombTimer = 100;
    /// <summary>
    /// Backing field for playToggle. Other code reads and writes it through the property, so the
    /// labels, the preview flag and the hidden buttons stay in step.
    /// </summary>
    bool _playToggle = false;
    /// <summary>
    /// One-shot flag. SelectMissionToggle sets it just before it switches a mission toggle on in
    /// code. OnChangeMissionType clears it and returns once without calling AddMission, so a
    /// programmatic toggle change does not replace the loaded mission with a fresh one.
    /// </summary>
    bool preventChangeMissionTypeEvent = false;
    /// <summary>
    /// Chooses which file set every read and write uses: mapdata_N, mapdata_bonus_N,
    /// mapdata_event_N or mapdata_treasure_N, plus the matching index and unified files.
    /// </summary>
    GameMode _modeToggle = GameMode.Normal;

    /// <summary>
    /// List position is the map order. Entry i is saved as file i+1, and SyncListToScrollItem
    /// rewrites each mapIndex to its position after any reordering.
    /// </summary>
    List<GameMapInfo> _lstGameMap = new List<GameMapInfo>();
    /// <summary>
    /// Rows built by ShowViewtoSelectBackground; they are destroyed and rebuilt each time that view
    /// opens.
    /// </summary>
    List<BackgroundListItem> _lstBackground = new List<BackgroundListItem>();
    /// <summary>
    /// Rows built once by ReadToolTipInfo. A non-empty list stops it from loading again until
    /// RemoveToolTip clears the list.
    /// </summary>
    List<ToolTipListItem> _lstToolTip = new List<ToolTipListItem>();

    public static MapInfoTool instance { get; private set; }

    void Awake()
    {
        // Each Awake overwrites instance, so if two copies exist in a scene the one that wakes
        // later is the one other code reaches.
        instance = this;
    }
    public int curMapIndex { get { return _curMapIndex; } }
    public int maxBlockCount { get { return _maxBlockCount; } set { _maxBlockCount = value; } }
    public int maxCupCakeCount { get { return _maxCupCakeCount; } set { _maxCupCakeCount = value; } }
    public int maxHyperCount { get { return _maxHyperCount; } set { _maxHyperCount = value; } }
    public int maxBombTimer { get { return _maxBombTimer; } set { _maxBombTimer = value; } }
    /// <summary>
    /// Setting the property does more than store the flag. It switches the label between STOP and
    /// PLAY, puts the stage into preview when not playing, and hides the four file and mode buttons
    /// while playing.
    /// </summary>
    public bool playToggle
    {
        get
        {
            return _playToggle;
        }
        set
        {
            _playToggle = value;
            if (_playToggle)
            {
                _playLabel.text = "STOP";
            }
            else
            {
                _playLabel.text = "PLAY";
            }
            _controls._stage.preView = !_playToggle;
            _saveButton.SetActive(!_playToggle);
            _loadButton.SetActive(!_playToggle);
            _importButton.SetActive(!_playToggle);
            _modeButton.SetActive(!_playToggle);
        }
    }
    /// <summary>
    /// Frees unreferenced assets and forces a collection. PlayGame calls it before each start or
    /// stop, and OnSkillButtonClicked calls it before switching tools.
    /// </summary>
    public void Collection()
    {
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }
    /// <summary>
    /// Changing the mode relabels the button, shows the event offset only for Event, and then calls
    /// Read. Read clears the stage and the whole in-memory list, so edits not yet saved with Write
    /// are lost on every mode change.
    /// </summary>
    public GameMode modeToggle
    {
        get
        {
            return _modeToggle;
        }
        set
        {
            // Stored before Read runs, because Read picks its index file and map file names from
            // _modeToggle.
            _modeToggle = value;
            switch (_modeToggle)
            {
            case GameMode.Normal:
                _modeLabel.text = "Normal";
				_objEventOffset.SetActive( false );
                break;
            case GameMode.Bonus:
                _modeLabel.text = "Bonus";
				_objEventOffset.SetActive( false );
				break;
            case GameMode.Event:
                _modeLabel.text = "Event";
				_objEventOffset.SetActive( true );
				break;
            case GameMode.Treasure:
                _modeLabel.text = "Treasure";
                _objEventOffset.SetActive(false);
                break;
            }
            // Reloads the list for the new mode from disk.
            this.Read();
        }
    }

    /// <summary>
    /// Opens on the stage list view, wires every input to its handler, loads the event offset and
    /// initializes text data. The map list itself is filled only when Read runs, which happens
    /// through the modeToggle setter.
    /// </summary>
    void Start()
    {
        _viewSelectStage.SetActive(true);
        _viewSetOption.SetActive(false);
        _viewSetMissions.SetActive(false);
        _viewShowToolTip.SetActive(false);

        _heightCupcakes = 85f;
        _heightBlocks = 180f;
        // Only the score goal group starts visible. ArrageMissions later turns on the group that
        // matches the mission type.
        _itemScores.SetActive(true);
        _itemCupcakes.SetActive(false);
        _itemEggs.SetActive(false);
        _itemBlocks.SetActive(false);
        _itemHyperBlocks.SetActive(false);


        // NGUI's EventDelegate.Set clears the field's onSubmit list before adding the handler, so
        // each field ends up with exactly the one handler set here.
        EventDelegate.Set(this._inputEventOffset.onSubmit, this.OnSubmitEventOffset);
        EventDelegate.Set(this._inputMaxCategory.onSubmit, OnSubmitMaxCategory);
        EventDelegate.Set(this._inputMisteryLevel.onSubmit, OnSubmitMisteryLevel);
        EventDelegate.Set(this._inputMagicPotLevel.onSubmit, OnSubmitMagicPotLevel);
        EventDelegate.Set(this._inputPlayTurn.onSubmit, OnSubmitPlayTurn);
        // Both bomb timer fields share one handler because the minimum is validated against the
        // maximum, so both values are re-read on either submit.
        EventDelegate.Set(this._inputMaxBombTimer.onSubmit, OnSubmitBombTimer);
        EventDelegate.Set(this._inputMinBombTimer.onSubmit, OnSubmitBombTimer);
        EventDelegate.Set(this._inputBombRatio.onSubmit, OnSubmitBombRatio);
        EventDelegate.Set(this._inputWindmillRatio.onSubmit, OnSubmitWindmillRatio);
        EventDelegate.Set(this._inputMisteryRatio.onSubmit, OnSubmitMisteryRatio);
        EventDelegate.Set(this._inputChameleonRatio.onSubmit, OnSubmitChameleonRatio);
        EventDelegate.Set(this._inputCupCakeRatio.onSubmit, OnSubmitCupCakeRatio);
        EventDelegate.Set(this._inputCupCakeTurn.onSubmit, OnSubmitCupCakeTurn);
        EventDelegate.Set(this._inputTurnJewelRatio.onSubmit, OnSubmitTurnJewelRatio);
        EventDelegate.Set(this._inputTurnJewelTurn.onSubmit, OnSubmitTurnJewelTurn);
        EventDelegate.Set(this._inputTurnJewelLimit.onSubmit, OnSubmitTurnJewelLimit);
        EventDelegate.Set(this._inputTurnJewelMax.onSubmit, OnSubmitTurnJewelMax);
        EventDelegate.Set(this._inputCoinJewelRatio.onSubmit, OnSubmitCoinJewelRatio);
        EventDelegate.Set(this._inputCoinJewelTurn.onSubmit, OnSubmitCoinJewelTurn);
        EventDelegate.Set(this._inputCoinJewelLimit.onSubmit, OnSubmitCoinJewelLimit);
        EventDelegate.Set(this._inputCoinJewelMax.onSubmit, OnSubmitCoinJewelMax);
        EventDelegate.Set(this._inputBombTurnJewelRatio.onSubmit, OnSubmitBombTurnJewelRatio);
        EventDelegate.Set(this._inputBombTurnJewelTurn.onSubmit, OnSubmitBombTurnJewelTurn);
        EventDelegate.Set(this._inputBombTurnJewelLimit.onSubmit, OnSubmitBombTurnJewelLimit);
        EventDelegate.Set(this._inputBombTurnJewelMax.onSubmit, OnSubmitBombTurnJewelMax);
        EventDelegate.Set(this._inputBujangTurn.onSubmit, OnSubmitBujangTurn);
        // The three conveyor fields share one handler that compares each field with _controls and
        // writes back only the values that differ.
        EventDelegate.Set(this._inputCBRatio.onSubmit, OnSubmitConveyorRatio);
        EventDelegate.Set(this._inputCWRatio.onSubmit, OnSubmitConveyorRatio);
        EventDelegate.Set(this._inputCCRatio.onSubmit, OnSubmitConveyorRatio);
        EventDelegate.Set(this._inputChainmanRatio.onSubmit, OnSubmitChainmanRatio);
        EventDelegate.Set(this._inputGatpa.onSubmit, OnSubmitGatpa);
        EventDelegate.Set(this._inputTutorialIndex.onSubmit, OnSubmitTutorialIndex);
        EventDelegate.Set(this._inputMinimon.onSubmit, OnSubmitMinimon);
        // Count and ratio share a handler that updates _controls only when both fields hold text.
        EventDelegate.Set(this._inputControlledCategoryCount.onSubmit, OnSubmitControlledCategory);
        EventDelegate.Set(this._inputControlledCategoryRatio.onSubmit, OnSubmitControlledCategory);
        

        // Every slot in a goal array shares one handler, and that handler re-reads all slots of
        // the group, so editing any slot resubmits the whole group.
        foreach (UIInput input in _inputScore) EventDelegate.Set(input.onSubmit, OnSubmitGoalScore);
        foreach (UIInput input in _inputCupcake) EventDelegate.Set(input.onSubmit, OnSubmitGoalCupcake);
        foreach (UIInput input in _inputEgg) EventDelegate.Set(input.onSubmit, OnSubmitGoalEggClear);
        foreach (UIInput input in _inputBlock) EventDelegate.Set(input.onSubmit, OnSubmitGoalBlock);
        foreach (UIInput input in _inputHyperBlock) EventDelegate.Set(input.onSubmit, OnSubmitGoalHyperBlock);
        foreach (UIInput input in _inputThief) EventDelegate.Set(input.onSubmit, OnSubmitGoalThief);
        // Each boss slot gets its own wrapper that passes its index, because
        // OnSubmitBossClear(int) keeps only the edited slot and resets every other non-empty slot
        // to 0.
        EventDelegate.Set(this._inputBoss[0].onSubmit, OnSubmitBossClearA);
        EventDelegate.Set(this._inputBoss[1].onSubmit, OnSubmitBossClearB);
        EventDelegate.Set(this._inputBoss[2].onSubmit, OnSubmitBossClearC);
        EventDelegate.Set(this._inputBoss[3].onSubmit, OnSubmitBossClearD);
        EventDelegate.Set(this._inputBoss[4].onSubmit, OnSubmitBossClearE);
        EventDelegate.Set(this._inputBoss[5].onSubmit, OnSubmitBossClearF);
        EventDelegate.Set(this._inputBoss[6].onSubmit, OnSubmitBossClearG);
        EventDelegate.Set(this._inputBoss[7].onSubmit, OnSubmitBossClearH);
        EventDelegate.Set(this._inputChainman.onSubmit, OnSubmitChainman);

        // Fills _eventOffset and its field from the Event unified file before any save can write
        // it back.
        ReadUnifiedMapInfo();

        
        LPGameData.instance.InitTextData();
    }

    /// <summary>
    /// Builds the stage list panel. It renumbers the entries first, resets the panel position and
    /// clip offset so the list starts from its first row, and then gives the panel the row count
    /// plus a callback that fills each row on request.
    /// </summary>
    public void InitMapList()
    {
        Logger.Log("InitMapList()");

        this.SyncListToScrollItem();
        _dragPanelForStage.transform.localPosition = new Vector3(0f, -37f, 0f);
        _dragPanelForStage.panel.clipOffset = Vector2.zero;

        _dragPanelForStage.Init(_lstGameMap.Count,
            delegate (LPUIListItem item, int index)
            {
                // The panel can ask for an index outside the list, so rows out of range are left
                // as they are.
                if (index >= 0 && index < _lstGameMap.Count)
                {
                    GameMapListItem litem = (GameMapListItem)item;
                    litem.index = _lstGameMap[index].mapIndex;
                    litem.nickName = _lstGameMap[index].nickName;
                    // The row shows the mission name followed by the version in parentheses.
                    litem.mission = _lstGameMap[index].strMission + "(" + _lstGameMap[index].version + ")";
                }
            });
    }


    /// <summary>
    /// Renumbers the entries and refreshes the visible rows without changing the panel's row count;
    /// used after moves and swaps, where the count stays the same.
    /// </summary>
    public void UpdateMapList()
    {
        this.SyncListToScrollItem();
        _dragPanelForStage.UpdateItem();
    }

    /// <summary>
    /// Same as the overload above, but it also gives the panel a new row count; used after an add
    /// or a remove.
    /// </summary>
    public void UpdateMapList(int count)
    {
        this.SyncListToScrollItem();
        _dragPanelForStage.UpdateItem(count);
    }

    /// <summary>
    /// Destroys every row object under the stage panel, then asks Unity to unload assets that are
    /// no longer referenced.
    /// </summary>
    void DestroyMapList()
    {
        foreach (Transform child in _dragPanelForStage.gameObject.transform)
        {
            UnityEngine.Object.Destroy(child.gameObject);
        }
        Resources.UnloadUnusedAssets();
    }

	/// <summary>
	/// Fills the two free-text description labels.
	/// </summary>
	public void SetDescLabel( string first, string second ) 
	{
		_firstDescLabel.text = first;
		_secondDescLabel.text = second;
	}

	/// <summary>
	/// Status line for save and import results. The leading [FF0000] and [00FF00] in callers are
	/// NGUI color tags that show red or green text.
	/// </summary>
	public void SetSystemLabel( string text ) 
	{
		_systemDescLabel.text = text;
	}

	/// <summary>
	/// Called by OnSubmitMinimon with the localized skill text or a fallback message.
	/// </summary>
	public void SetMinimonDescriptionLabel( string text ) 
	{
		_minimonDescription.text=text;
	}

    /// <summary>
    /// Pushes the current text of the listed fields into _controls and the mission, so values typed
    /// without pressing submit still count. SaveGameMapInfo and PlayGame call it first. Fields not
    /// listed here, such as the coin jewel, conveyor and magic pot fields, reach _controls only
    /// through their own onSubmit.
    /// </summary>
    void SubmitAll()
    {
        Logger.Log("MapToolInfo : SubmitAll");
        OnSubmitMaxCategory();
        OnSubmitMisteryLevel();
        OnSubmitPlayTurn();
        OnSubmitGoalScore();
        OnSubmitGoalCupcake();
        OnSubmitGoalEggClear();
        OnSubmitGoalBlock();
        OnSubmitGoalHyperBlock();
        OnSubmitGoalThief();
        // The overload with no index keeps every boss slot, unlike the per-slot version wired to
        // the fields.
        OnSubmitBossClear();
        OnSubmitBombTimer();
        OnSubmitBombRatio();
        OnSubmitWindmillRatio();
        OnSubmitMisteryRatio();
        OnSubmitChameleonRatio();
        OnSubmitCupCakeRatio();
        OnSubmitCupCakeTurn();
        OnSubmitTurnJewelRatio();
        OnSubmitTurnJewelTurn();
        OnSubmitTurnJewelLimit();
        OnSubmitTurnJewelMax();
        OnSubmitBujangTurn();
        OnSubmitTutorialIndex();
        // Redraws the mission display after the goal handlers above have changed the mission.
        Scoreboard.instance.mission.UpdateUI();
    }

    /// <summary>
    /// Makes mapIndex equal to list position, so entry i matches file mapdata_(i+1) and the row
    /// label after removals and moves.
    /// </summary>
    void SyncListToScrollItem()
    {
        for (int i = 0; i < _lstGameMap.Count; i++)
        {
            _lstGameMap[i].mapIndex = i;
        }
    }

    /// <summary>
    /// Removal waits for a yes in the dialog. It first deselects and clears the stage, because
    /// _curMapIndex could point at the removed entry or shift. Files on disk change only when Write
    /// runs, and Write deletes files numbered past the new count.
    /// </summary>
    public void RemoveGameMap(int index)
    {
        // Logs with index+1 because map files and row labels are numbered from 1.
        Logger.Log("MapToolInfo : map_" + (index + 1) + " is removed : " + _lstGameMap[index].nickName);
        LPCommonDialog.ShowYesNo("Are you really want to\nremove this map : " + _lstGameMap[index].nickName, () =>
        {
            // Clears the stage and sets _curMapIndex to -1 before the list shrinks.
            this.InitGameMap();
            _lstGameMap.RemoveAt(index);
            this.SyncListToScrollItem();
            UpdateMapList(_lstGameMap.Count);
            _villageLabel.text = "Total Map : " + _lstGameMap.Count;
        });
    }

    /// <summary>
    /// Renames an entry and flags it for Write. A null list or an index past the end is ignored,
    /// and so is a name equal to the current one; in that case isChanged is left as it is.
    /// </summary>
    public void ChangeNickName(int index, string nickName)
    {
        if (_lstGameMap == null || index >= _lstGameMap.Count)
            return;
        if (_lstGameMap[index].nickName == nickName)
            return;
        Logger.Log("MapToolInfo : ChangeNickName");
        _lstGameMap[index].nickName = nickName;
        // Write rewrites only flagged entries, so without this flag a rename would not reach the
        // file.
        _lstGameMap[index].isChanged = true;
    }

    /// <summary>
    /// Moves the entry at index to in front of the entry that was at dest, after a confirmation
    /// dialog. Equal or out-of-range indices do nothing. The dialog's cancel callback only
    /// refreshes the list rows.
    /// </summary>
    public void SubmitIndex(int index, int dest)
    {
        if (index == dest)
            return;
        if (index < 0 || index >= _lstGameMap.Count)
            return;
        if (dest < 0 || dest >= _lstGameMap.Count)
            return;
        Logger.Log("MapToolInfo : Index of map_" + (index + 1) + " is changed from " + index + " to " + dest);
        // The dialog shows dest+1 because rows are labeled from 1.
        LPCommonDialog.ShowYesNo("Are you really want to\ninsert " + _lstGameMap[index].nickName + " at " + (dest + 1), () =>
        {
            this.InitGameMap();
            Logger.Log("MapToolInfo : index = " + index + " dest = " + dest);
            GameMapInfo gmi = _lstGameMap[index];
            _lstGameMap.RemoveAt(index);
            // RemoveAt shifts every later entry down by one, so a dest past the removed slot drops
            // by one. Example with A B C D E: index 1 and dest 3 removes B to give A C D E, dest
            // becomes 2, and the result is A C B D E. Index 3 and dest 1 keeps dest 1 and gives A
            // D B C E.
            dest = index > dest ? dest : dest - 1;
            _lstGameMap.Insert(dest, gmi);
            UpdateMapList();
        }, () => { this.UpdateMapList(); });
    }

    /// <summary>
    /// Builds a version from the local date as two-digit year, month and day. Saves made on the
    /// same day get the same version, so version comparisons in Read cannot tell them apart.
    /// </summary>
    public string GetVersion()
    {
        System.DateTime now = System.DateTime.Now;
        return now.ToString("yyMMdd");
    }

    /// <summary>
    /// Clears the stage, resets every field to defaults and then to the cleared controls, and marks
    /// that no map is selected.
    /// </summary>
    public void InitGameMap()
    {
        _controls.Initialize();
        this.RefreshAll();
        _titleLabel.text = "Map is not selected.";
        _curMapIndex = -1;
        // Shows -1 here, while a selected map shows its index plus 1.
        _selectMapIndex.text = "Index : " + _curMapIndex;
        _selectMapTurn.text = "Turn  :0";
    }

    /// <summary>
    /// Appends a placeholder entry named NewStage at the end of the list and updates the total
    /// label. The stage is cleared first so no map stays selected.
    /// </summary>
    void AddGameMap()
    {
        this.InitGameMap();
        GameMapInfo gmi = new GameMapInfo();
        int count = _lstGameMap.Count;
        gmi.mapIndex = count;
        gmi.nickName = "NewStage";
        gmi.strMission = "NewMission";
        _lstGameMap.Add(gmi);
        count = _lstGameMap.Count;
        _villageLabel.text = "Total Map : " + count;
        // If this is the first entry since startup the panel has never been set up, so it is built
        // now; otherwise only its count is updated.
        if (!_dragPanelForStage.isInitialized)
        {
            this.InitMapList();
        }
        UpdateMapList(count);
        Logger.Log("MapToolInfo : map_" + count + " is added");
    }

    /// <summary>
    /// Loads an entry into the stage. It is ignored until the stage reports started, and a click on
    /// the already selected map does nothing, so edits made to it are kept. Afterwards play is
    /// stopped.
    /// </summary>
    public void SelectGameMap(int mapindex)
    {
        // Before the stage is started, loading into it is refused.
        if (!_controls._stage.started)
        {
            return;
        }
        if (mapindex == _curMapIndex)
        {
            Logger.Log("MapToolInfo : This map is already selected.");
            return;
        }
        LoadMapData(mapindex);
        this.RefreshAll();
        // The setter puts the stage back into preview and shows the file buttons again.
        playToggle = false;
    }

    /// <summary>
    /// Swaps an entry with the one above it, after confirmation; index 0 has nothing above it and
    /// is ignored. Both the nicknames and the map data are swapped. Both entries are flagged for
    /// saving only through ChangeNickName, which flags an entry only when its name actually
    /// changes.
    /// </summary>
    public void ChangeWithUpperItem(int mapindex)
    {
        if (mapindex > 0)
        {
            LPCommonDialog.ShowYesNo("Are you really want to\nexchange " + _lstGameMap[mapindex].nickName + " for " + _lstGameMap[mapindex - 1].nickName, () =>
            {
                this.InitGameMap();
                Logger.Log("MapToolInfo : Index of map_" + (mapindex + 1) + " is changed from " + (mapindex + 1) + " to " + (mapindex));
                // The upper name is kept before ChangeNickName overwrites it.
                string tempNickName = _lstGameMap[mapindex - 1].nickName;
                this.ChangeNickName((mapindex - 1),_lstGameMap[mapindex].nickName );
                this.ChangeNickName(mapindex, tempNickName);
                // The upper entry's data is held before SetMapData overwrites it, so the lower
                // entry can receive it.
                Dictionary<string, object> tempMapData = _lstGameMap[mapindex - 1].GetMapData();
                _lstGameMap[mapindex - 1].SetMapData( _lstGameMap[mapindex].GetMapData() );
                _lstGameMap[mapindex].SetMapData(tempMapData);
                UpdateMapList();
            });
        }
    }
    /// <summary>
    /// Mirror of ChangeWithUpperItem toward the next entry; the last entry has nothing below it and
    /// is ignored.
    /// </summary>
    public void ChangeWithLowerItem(int mapindex)
    {
        // Only this upper bound is checked; the index is not checked against 0 here.
        if (mapindex < _lstGameMap.Count - 1)
        {
            LPCommonDialog.ShowYesNo("Are you really want to\nexchange " + _lstGameMap[mapindex].nickName + " for " + _lstGameMap[mapindex + 1].nickName, () =>
            {
                this.InitGameMap();
                Logger.Log("MapToolInfo : Index of map_" + (mapindex + 1) + " is changed from " + (mapindex + 1) + " to " + (mapindex + 2));
                string tempNickName = _lstGameMap[mapindex + 1].nickName;
                this.ChangeNickName( mapindex+1,_lstGameMap[mapindex].nickName );
                this.ChangeNickName(mapindex,tempNickName);
                Dictionary<string, object> tempMapData = _lstGameMap[mapindex].GetMapData();
                _lstGameMap[mapindex].SetMapData( _lstGameMap[mapindex + 1].GetMapData() );
                _lstGameMap[mapindex + 1].SetMapData(tempMapData);
                UpdateMapList();
            });
        }
    }
    /// <summary>
    /// Selects the entry without a bounds check and loads its data into _controls. The labels show
    /// the 1-based index and the turn count that the loaded data set.
    /// </summary>
    public void LoadMapData(int mapindex)
    {
        _curMapIndex = mapindex;
        _controls.LoadMapData( _lstGameMap[_curMapIndex].GetMapData() );
        _titleLabel.text = _lstGameMap[_curMapIndex].nickName;
        // A selected map shows its index plus 1, so the first map reads "Index : 1".
        _selectMapIndex.text = "Index : " + (_curMapIndex + 1);
        _selectMapTurn.text = "Turn : " + _controls.turnInitializer;
    }

    /// <summary>
    /// Re-shows the village object; nothing here hides this tool.
    /// </summary>
    void OnBackButtonClicked()
    {
        _village.SetActive(true);
    }
    /// <summary>
    /// Loads every map file of the given mode into a new list and leaves _lstGameMap alone;
    /// WriteUnifiedMapInfoCSV uses it for each mode. It counts from file 1 upward and stops at the
    /// first file that is missing or has no "stage" key. Example: files 1 to 3 present and file 4
    /// missing give three entries.
    /// </summary>
    List<GameMapInfo> ReadMapInfo(GameMode mode)
    {
        List<GameMapInfo> gmis = new List<GameMapInfo>();

        int index = 0;
        while (true)
        {
            Dictionary<string, object> stageData = null;
            string strFileName = string.Empty;
            string filepath = string.Empty;

            switch (mode)
            {
            case GameMode.Normal:
                strFileName = "mapdata_" + (index + 1) + ".txt";
                break;
            case GameMode.Bonus:
                strFileName = "mapdata_bonus_" + (index + 1) + ".txt";
                break;
            case GameMode.Event:
                strFileName = "mapdata_event_" + (index + 1) + ".txt";
                break;
            case GameMode.Treasure:
                strFileName = "mapdata_treasure_" + (index + 1) + ".txt";
                break;
            default:
                break;
            }
            // A mode outside the four cases leaves the name empty, so the loop ends with whatever
            // it has gathered so far.
            if (strFileName == string.Empty)
            {
                break;
            }
            filepath = "MapData/" + strFileName;
            // A missing file is the normal end of the sequence, not an error.
            if (!File.Exists(filepath))
            {
                Logger.Log("MapToolInfo : Cant find " + filepath);
                break;
            }
            string curfile = File.ReadAllText(filepath);
            if (curfile == null)
            {
                Logger.Log("MapToolInfo : Cant read " + filepath);
                break;
            }
            stageData = (Dictionary<string, object>)Json.Deserialize(curfile);
            object value;
            GameMapInfo gmi = new GameMapInfo();

            // An entry is kept only when the file has a "stage" object. A file without one ends
            // the loop, and no later file is read.
            if (stageData.TryGetValue("stage", out value))
            {
                Dictionary<string, object> stage = (Dictionary<string, object>)value;
                gmi.SetMapData(stage);
                gmis.Add(gmi);
            }
            else break;
            // The file's "index", "version" and "nick" are applied after the entry is added; each
            // is optional.
            if (stageData.TryGetValue("index", out value))
            {
                int t = Convert.ToInt32(value);
                gmi.mapIndex = t;
            }
            if (stageData.TryGetValue("version", out value))
            {
                // Write stores the version as a JSON string, so it is cast to string before
                // Convert parses it; a numeric version in the file would make this cast throw.
                int v = Convert.ToInt32((string)value);
                gmi.version = v;
            }
            if (stageData.TryGetValue("nick", out value))
            {
                gmi.nickName = (string)value;
            }
            index++;
        }
        return gmis;
    }
    /// <summary>
    /// Loads one map file of the current mode and appends it to _lstGameMap. It returns false when
    /// the file is missing or has no "stage", and the callers' loops stop there. The version
    /// argument comes from the index file; when it equals the file's own version, the entry is
    /// marked unchanged.
    /// </summary>
    bool ReadMapInfo(int index, int version, bool isImport = false)
    {
        Dictionary<string, object> stageData = null;
        string strFileName = string.Empty;
        string filepath = string.Empty;
        switch (_modeToggle)
        {
        case GameMode.Normal:
            strFileName = "mapdata_" + (index + 1) + ".txt";
            break;
        case GameMode.Bonus:
            strFileName = "mapdata_bonus_" + (index + 1) + ".txt";
            break;
        case GameMode.Event:
            strFileName = "mapdata_event_" + (index + 1) + ".txt";
            break;
        case GameMode.Treasure:
            strFileName = "mapdata_treasure_" + (index + 1) + ".txt";
            break;
        default:
            break;
        }
        // Import reads the same file names from the Import folder instead of MapData.
        if (isImport)
        {
            filepath = "Import/" + strFileName;
        }
        else
        {
            filepath = "MapData/" + strFileName;
        }
        if (!File.Exists(filepath))
        {
            Logger.Log("MapToolInfo : Cant find " + filepath);
            return false;
        }
        string curfile = File.ReadAllText(filepath);
        if (curfile == null)
        {
            Logger.Log("MapToolInfo : Cant read " + filepath);
            return false;
        }
        stageData = (Dictionary<string, object>)Json.Deserialize(curfile);
        object value;
        GameMapInfo gmi = new GameMapInfo();

        if (stageData.TryGetValue("stage", out value))
        {
            Dictionary<string, object> stage = (Dictionary<string, object>)value;
            gmi.SetMapData(stage);
            // The entry is appended before "index", "version" and "nick" are read, so it stays in
            // the list even if a later field is absent.
            _lstGameMap.Add(gmi);
        }
        else return false;
        if (stageData.TryGetValue("index", out value))
        {
            int t = Convert.ToInt32(value);
            gmi.mapIndex = t;
        }
        if (stageData.TryGetValue("version", out value))
        {
            int v = Convert.ToInt32((string)value);
            gmi.version = v;
            // Only a match clears isChanged; otherwise the flag keeps the value a new GameMapInfo
            // starts with. Import passes -1, which a version produced by GetVersion does not
            // equal.
            if (version == v)
            {
                gmi.isChanged = false;
            }
        }
        if (stageData.TryGetValue("nick", out value))
        {
            gmi.nickName = (string)value;
        }
        return true;
    }

    /// <summary>
    /// Replaces the in-memory list with the saved maps of the current mode. It reads the mode's
    /// index file for the count and per-map versions, then loads map files in order. If there is no
    /// index file, the empty list is shown.
    /// </summary>
    public void Read()
    {
        // Clears the stage and discards every entry before loading, so any unsaved edits are
        // dropped.
        this.InitGameMap();
        RemoveGameMapInfo();
        BinaryReader reader;
        Stream fStream = null;
        
        string strFileName = string.Empty;
        switch (_modeToggle)
        {
        case GameMode.Normal:
            strFileName = "MapData/MapInfo.bytes";
            break;
        case GameMode.Bonus:
            strFileName = "MapData/BonusInfo.bytes";
            break;
        case GameMode.Event:
            strFileName = "MapData/EventInfo.bytes";
            break;
        case GameMode.Treasure:
            strFileName = "MapData/TreasureInfo.bytes";
            break;
        default:
            break;
        }
        FileInfo f = new FileInfo(strFileName);
        // With no index file no map files are read, even if they exist.
        if (!f.Exists)
        {
            Logger.Log("MapToolInfo : Cant find MapInfo.bytes");
            this.InitMapList();
            return;
        }

        try
        {
            // The whole file goes into a MemoryStream, so the file on disk is not held open while
            // it is parsed.
            byte[] buff = File.ReadAllBytes(strFileName);
            fStream = new MemoryStream(buff);
            reader = new BinaryReader(fStream);
        }
        catch (IOException e)
        {
            Logger.Log(e.Message + "\n Cannot open file.");
            return;
        }
        try
        {
            // The layout is an int count followed by one int version per map, as WriteMapInfo
            // writes it. With a count of 0 there is no version to read, so the next read throws
            // EndOfStreamException, an IOException, and the catch below returns before the list is
            // shown.
            int count = reader.ReadInt32();
            int i = 0;
            int version = reader.ReadInt32();
            // Map i comes from file i+1 and is paired with the i-th version; once the versions run
            // out, -1 is passed instead. Example: a count of 2 with files 1 to 3 present. File 1
            // gets the first version and file 2 the second, file 3 gets -1, and the loop stops at
            // the missing file 4. So files past the count still load.
            while (ReadMapInfo(i, version))
            {
                i++;
                // Reading a version past the count would run off the end of the stream, so -1
                // stands in for the rest.
                if (i < count)
                {
                    version = reader.ReadInt32();
                }
                else
                {
                    version = -1;
                }
            }
        }
        catch (IOException e)
        {
            Logger.Log(e.Message + "\n Cannot read from file.");
            return;
        }
        // Reached only when no IOException was thrown; the early returns above leave the reader
        // for the collector.
        reader.Close();
        _villageLabel.text = "Total Map : " + _lstGameMap.Count;
        this.InitMapList();
    }

    /// <summary>
    /// After confirmation, appends maps from Import/ to the end of the current list, reading the
    /// current mode's file names from 1 until one is missing. Maps must already be loaded, and the
    /// Import directory must exist. The imported entries are renumbered when InitMapList runs.
    /// </summary>
    public void Import()
    {
        Logger.Log("Import");
        LPCommonDialog.ShowYesNo("Are you really want to\nimport map files", () =>
        {
            // Importing into an empty list is refused with a red status message, so Read has to
            // run first.
            if (_lstGameMap.Count == 0)
            {
                this.SetSystemLabel("[FF0000]Firstly, please load maps.");
                return;
            }
            DirectoryInfo f = new DirectoryInfo("Import");
            if (!f.Exists)
            {
                this.SetSystemLabel("[FF0000]Can't find Import directory.");
                return;
            }
            // Clears the stage and deselects before the list grows.
            this.InitGameMap();
            int i = 0;
            int version = -1;
            try
            {
                // The -1 version means no imported entry is marked unchanged by the version check.
                while (ReadMapInfo(i, version, true))
                {
                    i++;
                }
            }
            catch (IOException e)
            {
                Logger.Log(e.Message + "\n Cannot read from file.");
                return;
            }
            _villageLabel.text = "Total Map : " + _lstGameMap.Count;
            this.InitMapList();
            this.SetSystemLabel("[00FF00]Import is completed");
        });
    }
    /// <summary>
    /// Rewrites the current mode's index file: the list count, then each entry's version in list
    /// order. This is the same layout Read expects. FileMode.Create truncates an existing file.
    /// </summary>
    public void WriteMapInfo()
    {
        BinaryWriter writer;

        string strFileName = string.Empty;
        switch (_modeToggle)
        {
        case GameMode.Normal:
            strFileName = "MapData/MapInfo.bytes";
            break;
        case GameMode.Bonus:
            strFileName = "MapData/BonusInfo.bytes";
            break;
        case GameMode.Event:
            strFileName = "MapData/EventInfo.bytes";
            break;
        case GameMode.Treasure:
            strFileName = "MapData/TreasureInfo.bytes";
            break;
        default:
            break;
        }

        try
        {
            // A failure to open the file is shown in red in the status label and ends the method;
            // nothing is written.
            writer = new BinaryWriter(new FileStream(strFileName, FileMode.Create));
        }
        catch (IOException e)
        {
            this.SetSystemLabel("[FF0000]" + e.Message);
            Logger.Log(e.Message + "\n Cannot create file.");
            return;
        }
        if (writer != null)
        {
            try
            {
                // Each version comes from the entry's in-memory value; Write updates it for
                // changed entries just before calling this.
                writer.Write(this._lstGameMap.Count);
                for (int i = 0; i < _lstGameMap.Count; i++)
                {
                    writer.Write(_lstGameMap[i].version);

                }
            }
            catch (IOException e)
            {
                this.SetSystemLabel("[FF0000]" + e.Message);
                Logger.Log(e.Message + "\n Cannot write to file.");
                return;
            }
            writer.Close();
        }
    }
    /// <summary>
    /// Saves the current mode. The steps run in this order: write the CSV summary, check that a map
    /// is selected and not playing, copy the stage into the selected entry, write each flagged
    /// entry's JSON file, delete map files numbered past the list, then write the index file and
    /// the unified summary. Any failed check or IOException stops it with a red message.
    /// </summary>
    void Write()
    {
        Logger.Log("Write");
        this.SetSystemLabel(string.Empty);
        if (!Directory.Exists("MapData"))
        {
            Directory.CreateDirectory("MapData");
        }
        // The CSV is built from the files already on disk, before this save writes anything, and
        // it is written even when a later check stops the save.
        if (!WriteUnifiedMapInfoCSV())
        {
            Logger.Log("MapToolInfo : Save is failed.");
            return;
        }
        if (_curMapIndex == -1)
        {
            this.SetSystemLabel("[FF0000]Please select map files to save.");
            Logger.Log("MapToolInfo : Save is failed.");
            return;
        }
        // Saving is refused while playing or before the stage starts, so the saved data is the
        // edited layout and not a run in progress.
        if (!_controls._stage.started || playToggle)
        {
            this.SetSystemLabel("[FF0000]Please stop playing to save files.");
            Logger.Log("MapToolInfo : Save is failed.");
            return;
        }
        // Runs SubmitAll and copies _controls into the selected entry; an index outside the list
        // fails here.
        if (!this.SaveGameMapInfo(_curMapIndex))
        {
            this.SetSystemLabel("[FF0000]Index is wrong. : " + _curMapIndex);
            Logger.Log("MapToolInfo : Save is failed.");
            return;
        }
        // Every file written in this save gets the same date version.
        string v = GetVersion();
        try
        {
            string strFileName = string.Empty;
            string filepath = string.Empty;
            for (int i = 0; i < _lstGameMap.Count; i++)
            {
                GameMapInfo gmi = _lstGameMap[i];
                // Unflagged entries keep their existing files untouched.
                if (gmi.isChanged == false)
                {
                    continue;
                }
                gmi.isChanged = false;
                Dictionary<string, object> root = new Dictionary<string, object>();
                Dictionary<string, object> stageData = gmi.GetMapData();
                // The in-memory version becomes the int form, while the JSON gets the string form,
                // which is what ReadMapInfo parses back.
                gmi.version = Convert.ToInt32(v);
                root["index"] = gmi.mapIndex;
                root["nick"] = gmi.nickName;
                root["version"] = v;
                root["stage"] = stageData;
                string strJson = MiniJSON.Json.Serialize(root);
                switch (_modeToggle)
                {
                case GameMode.Normal:
                    strFileName = "mapdata_" + (i + 1) + ".txt";
                    break;
                case GameMode.Bonus:
                    strFileName = "mapdata_bonus_" + (i + 1) + ".txt";
                    break;
                case GameMode.Event:
                    strFileName = "mapdata_event_" + (i + 1) + ".txt";
                    break;
                case GameMode.Treasure:
                    strFileName = "mapdata_treasure_" + (i + 1) + ".txt";
                    break;
                default:
                    break;
                }
                filepath = "MapData/" + strFileName;
                StreamWriter sw = File.CreateText(filepath);
                sw.Write(strJson);
                sw.Close();
            }
            // Deletes the files of this mode numbered past the list, going upward until a number
            // has no file. Example: with 8 entries and files up to 10 on disk, files 9 and 10 go,
            // and the loop stops at the missing 11. The .meta companion is deleted too;
            // File.Delete does not throw when that file is absent.
            int j = _lstGameMap.Count;
            while (true)
            {
                switch (_modeToggle)
                {
                case GameMode.Normal:
                    filepath = "MapData/mapdata_" + (j + 1) + ".txt";
                    break;
                case GameMode.Bonus:
                    filepath = "MapData/mapdata_bonus_" + (j + 1) + ".txt";
                    break;
                case GameMode.Event:
                    filepath = "MapData/mapdata_event_" + (j + 1) + ".txt";
                    break;
                case GameMode.Treasure:
                    filepath = "MapData/mapdata_treasure_" + (j + 1) + ".txt";
                    break;
                default:
                    break;
                }
                FileInfo t = new FileInfo(filepath);
                if (t.Exists)
                {
                    File.Delete(filepath);
                    File.Delete(filepath + ".meta");
                    j++;
                }
                else
                {
                    break;
                }
            }
        }
        catch (IOException e)
        {
            this.SetSystemLabel("[FF0000]" + e.Message);
            Logger.Log(e.Message + "\n Cannot write to file.");
            return;
        }
        // The index file is written after the map files, so the versions it records include the
        // ones set above.
        WriteMapInfo();
        WriteUnifiedMapInfo();
        this.SetSystemLabel("[00FF00]Save is completed");
        Logger.Log("MapToolInfo : Save is completed.");
    }
    /// <summary>
    /// Builds MapData/gameinfo.csv covering every mode from Normal up to MAX. Each mode adds five
    /// columns: turn, three score thresholds and the tutorial index. Rows are numbered from 1. Any
    /// exception while writing shows red text and returns false, which stops Write.
    /// </summary>
    bool WriteUnifiedMapInfoCSV()
    {
        List<string> lines = new List<string>();
        string filepath = "MapData/gameinfo.csv";
        lines.Add("Index");
        for (int i = (int)GameMode.Normal; i < (int)GameMode.MAX; i++)
        {
            string modeName = Enum.GetName(typeof(GameMode), i);
            // The header gets the mode name and four empty cells per mode, to head that mode's
            // five columns.
            lines[0] += "," + modeName + ",,,,";
            List<GameMapInfo> listmap = this.ReadMapInfo((GameMode)i);
            // A mode may have fewer maps than rows already made, so the loop runs over the larger
            // count and appends an empty cell for the missing maps. Example: Normal with 3 maps
            // makes rows 1 to 3, and a Bonus with 1 map still walks all 3 rows.
            int maxLength = Mathf.Max(listmap.Count, lines.Count-1);
            for (int j = 0; j < maxLength; j++)
            {
                string l = string.Empty;
                if (listmap.Count > j)
                {
                    GameMapInfo mapinfo = listmap[j];
                    Dictionary<string, object> mapData = mapinfo.GetMapData();
                    if (mapData != null)
                    {
                        object value;
                        // The three scores come from the "scores" list and must have at least
                        // three items, or indexing throws.
                        if (mapData.TryGetValue("clearCondition", out value))
                        {
                            Dictionary<string, object> clearCondition = (Dictionary<string, object>)value;
                            List<object> temp = (List<object>)clearCondition["scores"];
                            l = mapData["turn"] + "," + temp[0] + "," + temp[1] + "," + temp[2] + "," + mapData["tutorialIndex"];
                        }
                        else
                        {
                            // Without a clear condition the row gets the map's turn, 5000 for each
                            // score and -1 for the tutorial index; a map with no data gets 50
                            // turns with the same other defaults.
                            l = (mapData["turn"] + "," + 5000 + "," + 5000 + "," + 5000 + "," + -1);
                        }
                    }
                    else
                    {
                        l = (50 + "," + 5000 + "," + 5000 + "," + 5000 + "," + -1);
                    }
                }
                else
                {
                    l = "";
                }

                // Rows already made by an earlier mode get this mode's cells appended; extra rows
                // are created with their number first.
                if (lines.Count > j + 1)
                {
                    lines[j + 1] += "," + l;
                }
                else
                {
                    lines.Add(((j + 1) + "," + l));
                }
            }
        }
        StringBuilder sb = new StringBuilder();
        for( int i = 0; i < lines.Count; i++ )
        {
            sb.AppendLine(lines[i]);
        }
        Logger.Log(sb);
        try
        {
            // The whole file is replaced on every save.
            File.WriteAllText(filepath, sb.ToString());
        }
        catch (Exception e)
        {
            this.SetSystemLabel("[FF0000]" + e.Message);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Appends one line describing the finished run to MapData/playinfo.csv. The header line is
    /// added only when the file does not exist yet. The row's column order follows the header's
    /// order, so a column added to one must be added to the other at the same place.
    /// </summary>
    public void WritePlayInfo()
    {
        List<string> lines = new List<string>();
        string filepath = "MapData/playinfo.csv";
        // Writing the header only for a new file keeps earlier rows and avoids repeating the
        // header on each append.
        if (!File.Exists(filepath))
        {
            lines.Add("Time,Level,Complete,Score,RemainTurn, Yellow,Brown,Green,Blue,White,Pink,Red,Stripe,Flower,Rainbow,StripeXStripe,FlowerXFlower,RainbowXRainbow,StripeXFlower,StripeXRainbow,FlowerXRainbow,HyperSummation,TurnRatio,CoinRatio,BombRatio,WindmillRatio,ForturnRatio,ChameleonRatio,TotalCoin");
        }
        Stage.History history = StageControl.instance._stage._history;
        // Time, level title, whether the goal was achieved, score, remaining turns, seven block
        // counts, nine hyper counts and their sum, six ratios written with a percent sign, and the
        // coin total with the word coin.
        string totalStr = System.DateTime.Now.ToString("yyyy.MM.dd HH:mm") + "," + _titleLabel.text + "," + Scoreboard.instance.IsAchieved() + "," + Scoreboard.instance.score + "," + Scoreboard.instance.clearTurn + "," +
            history.GetCount(Category.Yellow) + "," + history.GetCount(Category.Brown) + "," + history.GetCount(Category.Green) + "," + history.GetCount(Category.Blue) + "," + history.GetCount(Category.White) + "," + history.GetCount(Category.Pink) + "," + history.GetCount(Category.Red) + "," +
            history.GetCount(HyperCategory.Four) + "," + history.GetCount(HyperCategory.T) + "," + history.GetCount(HyperCategory.I) + "," + history.GetCount(HyperCategory.CombFF) + "," + history.GetCount(HyperCategory.CombLX) + "," + history.GetCount(HyperCategory.CombII) + "," + history.GetCount(HyperCategory.CombFT) + "," + history.GetCount(HyperCategory.CombFI) + "," + history.GetCount(HyperCategory.CombLI) + "," + history.GetHyperSummation() + "," + history.GetTurnRatio() + "%," + history.GetCoinRatio() + "%,"+history.GetBombRatio()+"%,"+history.GetBaramRatio()+"%,"+history.GetMisteryRatio()+"%,"+history.GetChamelRatio()+"%,"+ StageControl.instance.coin + "coin";
        lines.Add(totalStr);
        
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < lines.Count; i++)
        {
            sb.AppendLine(lines[i]);
        }
        Logger.Log(sb);
        // AppendAllText creates the file if needed and leaves earlier rows in place.
        File.AppendAllText(filepath, sb.ToString());
    }

    /// <summary>
    /// Loads only the "start" value from the Event unified file into _eventOffset and its field, so
    /// a save in Event mode keeps the stored offset. The value is not clamped here; clamping
    /// happens only when the field is submitted.
    /// </summary>
    void ReadUnifiedMapInfo()
    {
        string filepath = "MapData/UnifiedEventMapInfo.txt";
        
        if (!File.Exists(filepath))
        {
            Logger.Log("MapToolInfo : Cant find " + filepath);
            return;
        }
        string strFile = File.ReadAllText(filepath);
        if (strFile == null)
        {
            Logger.Log("MapToolInfo : Cant read " + filepath);
            return;
        }
        Dictionary<string, object> root = (Dictionary<string, object>)Json.Deserialize(strFile);
        object value;
        // A file without "start" leaves _eventOffset at 0.
        if (root.TryGetValue("start", out value))
        {
            _eventOffset = Convert.ToInt32(value);
            _inputEventOffset.value = _eventOffset.ToString();
        }
    }
    /// <summary>
    /// Writes the unified JSON summary for the current mode: version, mode, a start number, and one
    /// entry per map with its clear condition, level, turn count and max category.
    /// </summary>
    void WriteUnifiedMapInfo()
    {
        string v = GetVersion();
        try
        {
            string strFileName = string.Empty;
            string filepath = string.Empty;
            Dictionary<string, object> root = new Dictionary<string, object>();
            root["version"] = v;
            root["mode"] = modeToggle;
            // The start number is fixed per mode (1 for Normal, 10001 for Bonus, 40001 for
            // Treasure) except in Event mode, which uses the submitted offset; an unknown mode
            // falls back to 1.
            switch (_modeToggle)
            {
                case GameMode.Normal:
                    root["start"] = 1;
                    break;
                case GameMode.Bonus:
                    root["start"] = 10001;
                    break;
                case GameMode.Event:
                    root["start"] = _eventOffset;
                    break;
                case GameMode.Treasure:
                    root["start"] = 40001;
                    break;
                default:
                    root["start"] = 1;
                    break;
            }
            List<object> levelData = new List<object>();
            for (int i = 0; i < _lstGameMap.Count; i++)
            {
                GameMapInfo gmi = _lstGameMap[i];
                Dictionary<string, object> levelInfo = new Dictionary<string, object>();
                Dictionary<string, object> mapData = gmi.GetMapData();
                if (mapData != null)
                {
                    object value;
                    // A map with no clear condition is listed as GoalScore.
                    if (mapData.TryGetValue("clearCondition", out value))
                    {
                        Dictionary<string, object> clearCondition = (Dictionary<string, object>)value;
                        levelInfo["condition"] = clearCondition["condition"];
                    }
                    else
                    {
                        levelInfo["condition"] = "GoalScore";
                    }
                    // level is the entry's mapIndex; "turn" and "maxCategory" must be present in
                    // the map data, or the indexing throws a KeyNotFoundException, which this
                    // IOException catch does not handle.
                    levelInfo["level"] = gmi.mapIndex;
                    levelInfo["turn"] = mapData["turn"];
                    levelInfo["maxCategory"] = mapData["maxCategory"];
                }
                else
                {
                    // A map with no data gets GoalScore, level i+1, 50 turns and 6 categories.
                    levelInfo["condition"] = "GoalScore";
                    levelInfo["level"] = (i+1);
                    levelInfo["turn"] = 50;
                    levelInfo["maxCategory"] = 6;
                }
                levelData.Add(levelInfo);
            }
            root["levels"] = levelData;
            // The file name follows the mode, with UnifiedMapInfo.txt for Normal.
            switch (_modeToggle)
            {
            case GameMode.Normal:
                strFileName = "UnifiedMapInfo.txt";
                break;
            case GameMode.Bonus:
                strFileName = "UnifiedBonusMapInfo.txt";
                break;
            case GameMode.Event:
                strFileName = "UnifiedEventMapInfo.txt";
                break;
            case GameMode.Treasure:
                strFileName = "UnifiedTreasureMapInfo.txt";
                break;
            default:
                break;
            }
            filepath = "MapData/" + strFileName;
            string strJson = MiniJSON.Json.Serialize(root);
            StreamWriter sw = File.CreateText(filepath);
            sw.Write(strJson);
            sw.Close();
        }
        catch (IOException e)
        {
            this.SetSystemLabel("[FF0000]" + e.Message);
            Logger.Log(e.Message + "\n Cannot write to file.");
            return;
        }
        Logger.Log("MapToolInfo : WriteTurnInfo is completed.");
    }

    /// <summary>
    /// Rebuilds the background picker from the prefab files on disk. The path is relative to the
    /// working directory, so the list is filled only when that folder exists there; otherwise
    /// GetFiles throws.
    /// </summary>
    void ShowViewtoSelectBackground()
    {
        foreach (BackgroundListItem item in _lstBackground)
        {
            UnityEngine.Object.Destroy(item.gameObject);
        }
        this._lstBackground.Clear();
        // Old rows are destroyed first so opening the view twice does not duplicate them.
        DirectoryInfo dir = new DirectoryInfo("Assets/Resources/Prefabs/Background/");
        foreach (FileInfo f in dir.GetFiles("*.prefab"))
        {
            GameObject item = NGUITools.AddChild(_dragPanelForBackground.gameObject, _backgroundItem);
            item.name = "BackgroundListItem";

            BackgroundListItem toolTip = item.GetComponent<BackgroundListItem>();
            // The extension is cut at the first dot, so a file named Bg_2.prefab becomes Bg_2,
            // which SelectBackground later prefixes with the Resources folder path.
            toolTip.fileName = f.Name.Remove(f.Name.IndexOf("."));
            _lstBackground.Add(toolTip);
        }
        // Asks the grid to lay the new rows out on its next update.
        _dragPanelForBackground.repositionNow = true;
    }

    /// <summary>
    /// Copies the stage into the entry at index after submitting every field, and returns false for
    /// -1 or an index past the end.
    /// </summary>
    bool SaveGameMapInfo(int index)
    {
        if (index != -1 &&  _lstGameMap.Count > index)
        {
            this.SubmitAll();
            // _controls.Write returns the stage as a dictionary; the entry's previous data is
            // replaced by it.
            Dictionary<string, object> mapData = _controls.Write();
            _lstGameMap[index].SetMapData( mapData );
            Logger.Log("MapToolInfo : map_" + index + " is saved");
            return true;
        }
        Logger.Log("MapToolInfo : map index is wrong");
        return false;
    }

    /// <summary>
    /// Lets each entry drop its data before the list is cleared, and deselects the map.
    /// </summary>
    void RemoveGameMapInfo()
    {
        foreach (GameMapInfo gmi in this._lstGameMap)
        {
            gmi.RemoveMapData();
        }
        _lstGameMap.Clear();
        this._curMapIndex = -1;
    }
    /// <summary>
    /// Starts or stops a run of the selected map. It does nothing before the stage starts or with
    /// no map selected. Stopping reloads the map from its list entry, so changes made since the
    /// last save into the entry are replaced by that saved data.
    /// </summary>
    void PlayGame(bool value)
    {
        if (!this._controls._stage.started) return;
        if (this._curMapIndex == -1) return;
        // While the stage still has a pending event, a stop request is ignored.
        if (playToggle && this._controls._stage.HasEvent()) return;
        this.Collection();
        if (value)
        {
            // Starting resets the jewel ready counter, pushes all fields and the minimon choice,
            // then sets up stage objects and the game UI in that order.
            Jewel.readyCount = 0;
            this.SubmitAll();
            this.OnSubmitMinimon();
            _controls._stage.makeHoneyTurn = true;
            _controls._stage.InitStageObjects();
            _controls.StartGameUI();
        }
        else
        {
            // Stopping reloads the entry and refreshes the fields from it.
            this.LoadMapData(this._curMapIndex);
            this.RefreshAll();
            // If the missions view is open, its toggle and item groups are matched to the reloaded
            // mission.
            if (_viewSetMissions.activeSelf)
            {
                SelectMissionToggle(Scoreboard.instance.missionType);
            }
        }
        this.playToggle = value;
    }
    void OnPlayButtonClicked()
    {
        PlayGame(!playToggle);
    }
    /// <summary>
    /// Cycles the mode Normal, Bonus, Event, Treasure and back to Normal. Each step goes through
    /// the modeToggle setter, which reloads the list from disk.
    /// </summary>
    void OnToggleButtonClicked()
    {
        // Mode changes are refused during play, since they reload everything.
        if (playToggle) return;
        switch (_modeToggle)
        {
            case GameMode.Normal:
                modeToggle = GameMode.Bonus;
                break;
            case GameMode.Bonus:
				modeToggle = GameMode.Event;
               	break;
            case GameMode.Event:
                modeToggle = GameMode.Treasure;
                break;
            case GameMode.Treasure:
                modeToggle = GameMode.Normal;
                break;
            default:
				modeToggle = GameMode.Normal;
                break;
        }
    }
    /// <summary>
    /// Each tab handler turns on its own views and turns off the rest.
    /// </summary>
    void OnSelectStageTapClicked()
    {
        Logger.Log("MapToolInfo : OnSelectStageTapClicked");
        _viewSelectStage.SetActive(true);
        this._viewSetOption.SetActive(false);
        this._viewSetMissions.SetActive(false);
        this._viewShowToolTip.SetActive(false);
        this._viewSelectBackground.SetActive(false);
        this._viewSetGameProperties.SetActive(false);
    }
    /// <summary>
    /// The options tab also shows the game properties panel and sets the chameleon, cupcake and
    /// turn jewel toggles from _controls.
    /// </summary>
    void OnSetOptionTapClicked()
    {
        Logger.Log("MapToolInfo : OnSetOptionTapClicked");
        _viewSelectStage.SetActive(false);
        this._viewSetOption.SetActive(true);
        this._viewSetMissions.SetActive(false);
        this._viewShowToolTip.SetActive(false);
        this._viewSelectBackground.SetActive(false);
        this._viewSetGameProperties.SetActive(true);

        // The toggles are set from _controls so the view matches the loaded map when it opens.
        this.SelectChameleonToggle(this._controls.canChangeToAllCategories);
        this.SelectCupCakeToggle(this._controls.cupCakeCategory);
        this.SelectTurnJewelToggle(this._controls.turnJewelCategory);
    }
    /// <summary>
    /// Opening the missions tab selects the toggle for the current mission type and lays out its
    /// goal fields.
    /// </summary>
    void OnSetMissionTapClicked()
    {
        Logger.Log("MapToolInfo : OnSetMissionTapClicked");
        _viewSelectStage.SetActive(false);
        this._viewSetOption.SetActive(false);
        this._viewSetMissions.SetActive(true);
        this._viewShowToolTip.SetActive(false);
        this._viewSelectBackground.SetActive(false);
        this._viewSetGameProperties.SetActive(false);
        this.SelectMissionToggle(Scoreboard.instance.missionType);
    }
    /// <summary>
    /// Writes defaults into every field first and then overwrites them from _controls and the
    /// mission. Goal groups for other mission types therefore show 0 instead of values left over
    /// from the previous map.
    /// </summary>
    void RefreshAll()
    {
        Logger.Log("RefreshAll");
        this.Initialize();
        this.RefreshOptions();
        this.RefreshMissions();
    }
    void Initialize()
    {
        this.InitOptions();
        this.InitMissions();
    }
    /// <summary>
    /// The default text for each option field. These values show only until RefreshOptions
    /// overwrites them from _controls in the same RefreshAll call.
    /// </summary>
    void InitOptions()
    {
        _inputMaxCategory.value = "7";
        _inputMisteryLevel.value = "1";
        _inputMagicPotLevel.value = "1";
        _inputPlayTurn.value = "50";
        _backgroundLabel.text = "Prefabs/Background/Bg_2";
        _inputMaxBombTimer.value = "10";
        _inputMinBombTimer.value = "9";
        _inputBombRatio.value = "0";
        _inputWindmillRatio.value = "0";
        _inputMisteryRatio.value = "0";
        _inputChameleonRatio.value = "0";
        _inputCupCakeRatio.value = "0";
        _inputCupCakeTurn.value = "0";
        _inputTurnJewelRatio.value = "0";
        _inputTurnJewelTurn.value = "0";
        _inputTurnJewelLimit.value = "-1";
        _inputTurnJewelMax.value = "1";
        _inputCoinJewelRatio.value = "0";
        _inputCoinJewelTurn.value = "0";
        _inputCoinJewelLimit.value = "-1";
        _inputCoinJewelMax.value = "1";
        _inputBombTurnJewelRatio.value = "0";
        _inputBombTurnJewelTurn.value = "0";
        _inputBombTurnJewelLimit.value = "-1";
        _inputBombTurnJewelMax.value = "1";
        _inputBujangTurn.value = "0";
        _inputCBRatio.value = "0";
        _inputCWRatio.value = "0";
        _inputCCRatio.value = "0";
        _inputChainmanRatio.value = "1";
        _inputGatpa.value = "2000";
        _inputTutorialIndex.value = "-1";
        _inputControlledCategoryCount.value = "0";
        _inputControlledCategoryRatio.value = "0";
    }
    /// <summary>
    /// Shows _controls' current values in the option fields; it runs after InitOptions in
    /// RefreshAll.
    /// </summary>
    void RefreshOptions()
    {
        _inputMaxCategory.value = _controls.maxCategory.ToString();
        _inputMisteryLevel.value = _controls.misteryGrade.ToString();
        _inputMagicPotLevel.value = _controls.magicpotGrade.ToString();
        _inputPlayTurn.value = _controls.turnInitializer.ToString();
        _backgroundLabel.text = _controls.backgroundPath;
        _inputMaxBombTimer.value = _controls.maxBombTimer.ToString();
        _inputMinBombTimer.value = _controls.minBombTimer.ToString();
        _inputBombRatio.value = _controls.bombRatio.ToString();
        _inputWindmillRatio.value = _controls.windmillRatio.ToString();
        _inputMisteryRatio.value = _controls.misteryRatio.ToString();
        _inputChameleonRatio.value = _controls.chameleonRatio.ToString();
        _inputCupCakeRatio.value = _controls.cupCakeRatio.ToString();
        _inputCupCakeTurn.value = _controls.cupCakeTurn.ToString();
        _inputTurnJewelRatio.value = _controls.turnJewelRatio.ToString();
        _inputTurnJewelTurn.value = _controls.turnJewelTurn.ToString();
        _inputTurnJewelLimit.value = _controls.turnJewelLimit.ToString();
        _inputTurnJewelMax.value = _controls.turnJewelMax.ToString();
        _inputCoinJewelRatio.value = _controls.coinJewelRatio.ToString();
        _inputCoinJewelTurn.value = _controls.coinJewelTurn.ToString();
        _inputCoinJewelLimit.value = _controls.coinJewelLimit.ToString();
        _inputCoinJewelMax.value = _controls.coinJewelMax.ToString();
        _inputBombTurnJewelRatio.value = _controls.bombTurnJewelRatio.ToString();
        _inputBombTurnJewelTurn.value = _controls.bombTurnJewelTurn.ToString();
        _inputBombTurnJewelLimit.value = _controls.bombTurnJewelLimit.ToString();
        _inputBombTurnJewelMax.value = _controls.bombTurnJewelMax.ToString();
        _inputBujangTurn.value = _controls.bujangTurn.ToString();
        _inputCBRatio.value = _controls.conveyorBombRatio.ToString();
        _inputCWRatio.value = _controls.conveyorWindmillRatio.ToString();
        _inputCCRatio.value = _controls.conveyorChamleonRatio.ToString();
        _inputChainmanRatio.value = _controls.chainmanCount.ToString();
        _inputGatpa.value = _controls.gatpaRatio.ToString();
        _inputTutorialIndex.value = _controls.tutorialIndex.ToString();

        _inputControlledCategoryCount.value = _controls.controlledCategoryCount.ToString();
        _inputControlledCategoryRatio.value = _controls.controlledCategoryRatio.ToString();
    }

    /// <summary>
    /// Sets every goal slot to 0; SetMissions then fills only the current type's group.
    /// </summary>
    void InitMissions()
    {
        string threshold = "0";
        foreach (UIInput input in _inputScore) input.value = threshold;
        foreach (UIInput input in _inputCupcake) input.value = threshold;
        foreach (UIInput input in _inputEgg) input.value = threshold;
        foreach (UIInput input in _inputBlock) input.value = threshold;
        foreach (UIInput input in _inputHyperBlock) input.value = threshold;
        foreach (UIInput input in _inputThief) input.value = threshold;
        foreach (UIInput input in _inputBoss) input.value = threshold;
        _inputChainman.value = threshold;
    }
    void RefreshMissions()
    {
        SetMissions(Scoreboard.instance.missionType);
    }
    /// <summary>
    /// Turns on the group 3 toggle whose object name ends with All or Two. The Select methods
    /// locate toggles by group number (1 mission, 2 cupcake, 3 chameleon, 4 turn jewel, 5 coin
    /// jewel, 6 bomb turn jewel) and by the name ending, and they stop at the first match.
    /// </summary>
    void SelectChameleonToggle(bool canChangeToAllCategories)
    {
        string name = canChangeToAllCategories ? "All" : "Two";
        foreach (UIToggle toggle in UIToggle.list)
        {
            if (toggle.group == 3 && toggle.gameObject.name.EndsWith(name))
            {
                toggle.value = true;
                break;
            }
        }
    }
    /// <summary>
    /// Turns on the cupcake toggle whose object name ends with the category's enum name.
    /// </summary>
    void SelectCupCakeToggle(CupCakeCategory category)
    {
        string name = Enum.GetName(typeof(CupCakeCategory), category);
        if (name == string.Empty)
        {
            Logger.LogError("Category is wrong. : " + category);
            return;
        }
        foreach (UIToggle toggle in UIToggle.list)
        {
            if (toggle.group == 2 && toggle.gameObject.name.EndsWith(name))
            {
                toggle.value = true;
                break;
            }
        }
    }
    void SelectTurnJewelToggle(TurnJewelCategory category)
    {
        string name = Enum.GetName(typeof(TurnJewelCategory), category);
        if (name == string.Empty)
        {
            Logger.LogError("Category is wrong. : " + category);
            return;
        }
        foreach (UIToggle toggle in UIToggle.list)
        {
            if (toggle.group == 4 && toggle.gameObject.name.EndsWith(name))
            {
                toggle.value = true;
                break;
            }
        }
    }
    void SelectCoinJewelToggle(CoinJewelCategory category)
    {
        string name = Enum.GetName(typeof(CoinJewelCategory), category);
        if (name == string.Empty)
        {
            Logger.LogError("Category is wrong. : " + category);
            return;
        }
        foreach (UIToggle toggle in UIToggle.list)
        {
            if (toggle.group == 5 && toggle.gameObject.name.EndsWith(name))
            {
                toggle.value = true;
                break;
            }
        }
    }
    void SelectBombTurnJewelToggle(BombTurnJewelCategory category)
    {
        string name = Enum.GetName(typeof(BombTurnJewelCategory), category);
        if (name == string.Empty)
        {
            Logger.LogError("Category is wrong. : " + category);
            return;
        }
        foreach (UIToggle toggle in UIToggle.list)
        {
            if (toggle.group == 6 && toggle.gameObject.name.EndsWith(name))
            {
                toggle.value = true;
                break;
            }
        }
    }
    /// <summary>
    /// Turns on the mission toggle for the type and arranges the goal fields. It sets
    /// preventChangeMissionTypeEvent only when the toggle actually goes from off to on here, so the
    /// next OnChangeMissionType keeps the current mission instead of adding a new one.
    /// </summary>
    void SelectMissionToggle(MissionType type)
    {
        Logger.Log("MapToolInfo : SelectMissionToggle = " + type);
        string name = Enum.GetName(typeof(MissionType), type);
        if (name == string.Empty)
        {
            Logger.LogError("Condition is wrong. : " + type);
            return;
        }
        foreach (UIToggle toggle in UIToggle.list)
        {
            if (toggle.group == 1 && toggle.gameObject.name.EndsWith(name))
            {
                Logger.Log("toggle.value : " + toggle.value);
                // An already-on toggle does not change, so the flag is not set for it.
                if (toggle.value == false)
                {
                    preventChangeMissionTypeEvent = true;
                    toggle.value = true;
                }
                Logger.Log("preventChangeMissionTypeEvent : " + preventChangeMissionTypeEvent);
                ArrageMissions(type);
                break;
            }
        }
    }

    /// <summary>
    /// The score thresholds are refreshed for every type; the other goal groups are refreshed only
    /// for their own type, and other types refresh nothing more.
    /// </summary>
    void SetMissions(MissionType type)
    {
        Logger.Log("MapToolInfo : SetMissions = " + type);
        this.RefreshScore();
        switch (type)
        {
        case MissionType.CakeMove:
            this.RefreshCupcake();
            break;
        case MissionType.EggClear:
            this.RefreshEgg();
            break;
        case MissionType.BlockClear:
            this.RefreshBlock();
            break;
        case MissionType.HyperClear:
            this.RefreshHyperBlock();
            break;
        case MissionType.BossClear:
            this.RefreshBoss();
            break;
        case MissionType.ThiefClear:
            this.RefreshThief();
            break;
        case MissionType.ChainmanClear:
            this.RefreshChainman();
            break;
        default:
            break;
        }
    }

    /// <summary>
    /// Shows only the goal group for the type. GoalScore and JellyClear show none of these groups,
    /// leaving only the score group visible. The grid is then re-laid out and the scroll view is
    /// set back to the start.
    /// </summary>
    void ArrageMissions(MissionType type)
    {
        switch (type)
        {
        case MissionType.GoalScore:
            _itemCupcakes.SetActive(false);
            _itemEggs.SetActive(false);
            _itemBlocks.SetActive(false);
            _itemHyperBlocks.SetActive(false);
            _itemThief.SetActive(false);
            _itemBoss.SetActive(false);
            _itemChainman.SetActive(false);
            break;
        case MissionType.CakeMove:
            _itemCupcakes.SetActive(true);
            _itemEggs.SetActive(false);
            _itemBlocks.SetActive(false);
            _itemHyperBlocks.SetActive(false);
            _itemThief.SetActive(false);
            _itemBoss.SetActive(false);
            _itemChainman.SetActive(false);
            break;
        case MissionType.EggClear:
            _itemCupcakes.SetActive(false);
            _itemEggs.SetActive(true);
            _itemBlocks.SetActive(false);
            _itemHyperBlocks.SetActive(false);
            _itemThief.SetActive(false);
            _itemBoss.SetActive(false);
            _itemChainman.SetActive(false);
            break;
        case MissionType.JellyClear:
            _itemCupcakes.SetActive(false);
            _itemEggs.SetActive(false);
            _itemBlocks.SetActive(false);
            _itemHyperBlocks.SetActive(false);
            _itemThief.SetActive(false);
            _itemBoss.SetActive(false);
            _itemChainman.SetActive(false);
            break;
        case MissionType.BlockClear:
            _itemCupcakes.SetActive(false);
            _itemEggs.SetActive(false);
            _itemBlocks.SetActive(true);
            _itemHyperBlocks.SetActive(false);
            _itemThief.SetActive(false);
            _itemBoss.SetActive(false);
            _itemChainman.SetActive(false);
            break;
        case MissionType.HyperClear:
            _itemCupcakes.SetActive(false);
            _itemEggs.SetActive(false);
            _itemBlocks.SetActive(false);
            _itemHyperBlocks.SetActive(true);
            _itemThief.SetActive(false);
            _itemBoss.SetActive(false);
            _itemChainman.SetActive(false);
            break;
        case MissionType.BossClear:
            _itemCupcakes.SetActive(false);
            _itemEggs.SetActive(false);
            _itemBlocks.SetActive(false);
            _itemHyperBlocks.SetActive(false);
            _itemThief.SetActive(false);
            _itemBoss.SetActive(true);
            _itemChainman.SetActive(false);
            break;
        case MissionType.ThiefClear:
            _itemCupcakes.SetActive(false);
            _itemEggs.SetActive(false);
            _itemBlocks.SetActive(false);
            _itemHyperBlocks.SetActive(false);
            _itemThief.SetActive(true);
            _itemBoss.SetActive(false);
            _itemChainman.SetActive(false);
            break;
        case MissionType.ChainmanClear:
            _itemCupcakes.SetActive(false);
            _itemEggs.SetActive(false);
            _itemBlocks.SetActive(false);
            _itemHyperBlocks.SetActive(false);
            _itemThief.SetActive(false);
            _itemBoss.SetActive(false);
            _itemChainman.SetActive(true);
            break;
        default:
            break;
        }
        // Repositioning right away keeps the hidden groups from leaving gaps in the grid.
        this._dragPanelForMission.Reposition();
        _scrollForMission.SetDragAmount(0f, 0f, false);
        _scrollForMission.SetDragAmount(0f, 0f, true);
    }

    /// <summary>
    /// The three score thresholds come straight from the Scoreboard grade points.
    /// </summary>
    void RefreshScore()
    {
        Logger.Log("MapToolInfo" + Scoreboard.instance.gradePointOne + " " + Scoreboard.instance.gradePointTwo + " " + Scoreboard.instance.gradePointThree);
        _inputScore[0].value = Scoreboard.instance.gradePointOne.ToString();
        _inputScore[1].value = Scoreboard.instance.gradePointTwo.ToString();
        _inputScore[2].value = Scoreboard.instance.gradePointThree.ToString();
    }
    /// <summary>
    /// Fills the cupcake slots from the current mission if it is a CakeMove. Any other mission
    /// type, or no list from Write, leaves the fields unchanged.
    /// </summary>
    void RefreshCupcake()
    {
        CakeMove cm = Scoreboard.instance.mission as CakeMove;
        if (cm == null)
        {
            return;
        }
        List<object> value = cm.Write() as List<object>;
        if (value == null)
        {
            return;
        }
        // Slots are zeroed first, so categories absent from the mission show 0.
        foreach (UIInput input in _inputCupcake) input.value = "0";
        foreach (object objCategory in value)
        {
            Dictionary<string, object> t = (Dictionary<string, object>)objCategory;
            // The unboxing casts expect int values for both category and threshold; a boxed long
            // or string from Write would throw InvalidCastException.
            Equipment category = (Equipment)(int)t["category"];
            int threshold = (int)t["threshold"];
            Logger.Log("MapToolInfo : RefreshCupcake category = " + category + " threshold = " + threshold);
            switch (category)
            {
            case Equipment.CupCake1:
                _inputCupcake[0].value = threshold.ToString();
                break;
            case Equipment.CupCake2:
                _inputCupcake[1].value = threshold.ToString();
                break;
            case Equipment.CupCake3:
                _inputCupcake[2].value = threshold.ToString();
                break;
            default:
                break;
            }
        }
    }
    /// <summary>
    /// Fills the three egg slots from an EggClear mission, in the same zero-then-fill way as the
    /// cupcake slots.
    /// </summary>
    void RefreshEgg()
    {
        EggClear ec = Scoreboard.instance.mission as EggClear;
        if (ec == null)
        {
            Logger.Log("ec is null");
            return;
        }
        List<object> value = ec.Write() as List<object>;
        if (value == null)
        {
            return;
        }
        foreach (UIInput input in _inputEgg) input.value = "0";
        foreach (object objCategory in value)
        {
            Dictionary<string, object> t = (Dictionary<string, object>)objCategory;
            Egg.EGG_CATEGORY category = (Egg.EGG_CATEGORY)(int)t["category"];
            int threshold = (int)t["threshold"];
            Logger.Log("MapToolInfo : RefreshEgg category = " + category + " threshold = " + threshold);
            switch (category)
            {
            case Egg.EGG_CATEGORY.SALLY:
                _inputEgg[0].value = threshold.ToString();
                break;
            case Egg.EGG_CATEGORY.EDWARD:
                _inputEgg[1].value = threshold.ToString();
                break;
            case Egg.EGG_CATEGORY.LEONARD:
                _inputEgg[2].value = threshold.ToString();
                break;
            default:
                break;
            }
        }
    }
    /// <summary>
    /// Fills the seven block slots, Yellow through Red, from a BlockClear mission.
    /// </summary>
    void RefreshBlock()
    {
        BlockClear bc = Scoreboard.instance.mission as BlockClear;
        if (bc == null)
        {
            return;
        }
        List<object> value = bc.Write() as List<object>;
        if (value == null)
        {
            return;
        }
        foreach (UIInput input in _inputBlock) input.value = "0";
        foreach (object objCategory in value)
        {
            Dictionary<string, object> t = (Dictionary<string, object>)objCategory;
            Category category = (Category)(int)t["category"];
            int threshold = (int)t["threshold"];
            switch (category)
            {
            case Category.Yellow:
                _inputBlock[0].value = threshold.ToString();
                break;
            case Category.Brown:
                _inputBlock[1].value = threshold.ToString();
                break;
            case Category.Green:
                _inputBlock[2].value = threshold.ToString();
                break;
            case Category.Blue:
                _inputBlock[3].value = threshold.ToString();
                break;
            case Category.White:
                _inputBlock[4].value = threshold.ToString();
                break;
            case Category.Pink:
                _inputBlock[5].value = threshold.ToString();
                break;
            case Category.Red:
                _inputBlock[6].value = threshold.ToString();
                break;
            default:
                break;
            }
        }
    }
    /// <summary>
    /// Hyper slot order here is Four, I, T, CombFF, CombFI, CombFT, CombII, CombLI, CombLX, the
    /// same order the submit handler's switch uses.
    /// </summary>
    void RefreshHyperBlock()
    {
        HyperClear hc = Scoreboard.instance.mission as HyperClear;
        if (hc == null)
        {
            return;
        }
        List<object> value = hc.Write() as List<object>;
        if (value == null)
        {
            return;
        }
        foreach (UIInput input in _inputHyperBlock) input.value = "0";
        foreach (object objCategory in value)
        {
            Dictionary<string, object> t = (Dictionary<string, object>)objCategory;
            HyperCategory category = (HyperCategory)(int)t["category"];
            int threshold = (int)t["threshold"];
            switch (category)
            {
            case HyperCategory.Four:
                _inputHyperBlock[0].value = threshold.ToString();
                break;
            case HyperCategory.I:
                _inputHyperBlock[1].value = threshold.ToString();
                break;
            case HyperCategory.T:
                _inputHyperBlock[2].value = threshold.ToString();
                break;
            case HyperCategory.CombFF:
                _inputHyperBlock[3].value = threshold.ToString();
                break;
            case HyperCategory.CombFI:
                _inputHyperBlock[4].value = threshold.ToString();
                break;
            case HyperCategory.CombFT:
                _inputHyperBlock[5].value = threshold.ToString();
                break;
            case HyperCategory.CombII:
                _inputHyperBlock[6].value = threshold.ToString();
                break;
            case HyperCategory.CombLI:
                _inputHyperBlock[7].value = threshold.ToString();
                break;
            case HyperCategory.CombLX:
                _inputHyperBlock[8].value = threshold.ToString();
                break;
            default:
                break;
            }
        }
    }
    /// <summary>
    /// Fills the six thief slots from a ThiefClear mission.
    /// </summary>
    void RefreshThief()
    {
        ThiefClear tc = Scoreboard.instance.mission as ThiefClear;
        if (tc == null)
        {
            return;
        }
        List<object> value = tc.Write() as List<object>;
        if (value == null)
        {
            return;
        }
        foreach (UIInput input in _inputThief) input.value = "0";
        foreach (object objCategory in value)
        {
            Dictionary<string, object> t = (Dictionary<string, object>)objCategory;
            ThiefCategory category = (ThiefCategory)(int)t["category"];
            int threshold = (int)t["threshold"];
            switch (category)
            {
            case ThiefCategory.ThiefA:
                _inputThief[0].value = threshold.ToString();
                break;
            case ThiefCategory.ThiefB:
                _inputThief[1].value = threshold.ToString();
                break;
            case ThiefCategory.ThiefC:
                _inputThief[2].value = threshold.ToString();
                break;
            case ThiefCategory.ThiefD:
                _inputThief[3].value = threshold.ToString();
                break;
            case ThiefCategory.ThiefE:
                _inputThief[4].value = threshold.ToString();
                break;
            case ThiefCategory.ThiefF:
                _inputThief[5].value = threshold.ToString();
                break;
            default:
                break;
            }
        }
    }
    /// <summary>
    /// Fills the eight boss slots from a BossClear mission; the submit handlers keep one boss at a
    /// time, so usually one slot is non-zero.
    /// </summary>
    void RefreshBoss()
    {
        BossClear bc = Scoreboard.instance.mission as BossClear;
        if (bc == null)
        {
            return;
        }
        List<object> value = bc.Write() as List<object>;
        if (value == null)
        {
            return;
        }
        foreach (UIInput input in _inputBoss) input.value = "0";
        foreach (object objCategory in value)
        {
            Dictionary<string, object> t = (Dictionary<string, object>)objCategory;
            BossCategory category = (BossCategory)(int)t["category"];
            int threshold = (int)t["threshold"];
            switch (category)
            {
            case BossCategory.Oni:
                _inputBoss[0].value = threshold.ToString();
                break;
            case BossCategory.Sally:
                _inputBoss[1].value = threshold.ToString();
                break;
            case BossCategory.Brown:
                _inputBoss[2].value = threshold.ToString();
                break;
            case BossCategory.Edward:
                _inputBoss[3].value = threshold.ToString();
                break;
            case BossCategory.Moon:
                _inputBoss[4].value = threshold.ToString();
                break;
            case BossCategory.Cony:
                _inputBoss[5].value = threshold.ToString();
                break;
            case BossCategory.Star:
                _inputBoss[6].value = threshold.ToString();
                break;
            case BossCategory.Ninja:
                _inputBoss[7].value = threshold.ToString();
                break;
            default:
                break;
            }
        }
    }
    /// <summary>
    /// Shows the chainman mission's "total" in its field; this mission writes a dictionary instead
    /// of a list.
    /// </summary>
    void RefreshChainman()
    {
        Logger.Log("RefreshChainman");
        ChainmanClear cc = Scoreboard.instance.mission as ChainmanClear;
        if (cc == null)
        {
            return;
        }
        Logger.Log("RefreshChainman 1");
        Dictionary<string, object> value = cc.Write() as Dictionary<string,object>;
        if (value == null)
        {
            return;
        }
        Logger.Log("RefreshChainman 2");
        object temp = null;
        // Without a "total" key the field keeps what it had.
        if (value.TryGetValue("total", out temp))
        {
            _inputChainman.value = temp.ToString();
            Logger.Log("RefreshChainman 3 : " + temp);
        }
        Logger.Log("RefreshChainman End");
    }

    /// <summary>
    /// Opens the tooltip tab and loads the tooltip list the first time.
    /// </summary>
    void OnShowToolTipTapClicked()
    {
        Logger.Log("MapToolInfo : OnShowToolTipTapClicked");
        _viewSelectStage.SetActive(false);
        this._viewSetOption.SetActive(false);
        this._viewSetMissions.SetActive(false);
        this._viewShowToolTip.SetActive(true);
        this._viewSelectBackground.SetActive(false);
        this._viewSetGameProperties.SetActive(false);
        this.ReadToolTipInfo();
    }

    /// <summary>
    /// Builds one row per entry in ./tooltipdata.txt, read from the working directory. Each entry
    /// needs "image", "desc" and "key", or the indexing throws.
    /// </summary>
    private void ReadToolTipInfo()
    {
        // Rows already built are reused.
        if (_lstToolTip.Count > 0)
        {
            return;
        }
        Dictionary<string, object> root = null;
        // A missing file makes ReadAllText throw.
        string f = System.IO.File.ReadAllText("./tooltipdata.txt");
        root = (Dictionary<string, object>)Json.Deserialize(f);
        object value;
        if (root.TryGetValue("tooltip", out value))
        {
            List<object> tooltips = (List<object>)value;
            for (int i = 0; i < tooltips.Count; i++)
            {
                Dictionary<string, object> tooltip = (Dictionary<string, object>)tooltips[i];
                string image = (string)tooltip["image"];
                string desc = (string)tooltip["desc"];
                string key = (string)tooltip["key"];
                GameObject item = NGUITools.AddChild(_dragPanelForTooltip.gameObject, _toolTipItem);
                item.name = "ToolTipListItem";

                ToolTipListItem toolTip = item.GetComponent<ToolTipListItem>();
                toolTip.SetToolTip(image, desc, key);
                _lstToolTip.Add(toolTip);
            }
            _dragPanelForTooltip.repositionNow = true;
        }
    }

    /// <summary>
    /// Destroys the rows and clears the list so ReadToolTipInfo will load again.
    /// </summary>
    void RemoveToolTip()
    {
        if (_lstToolTip == null)
        {
            return;
        }
        foreach (ToolTipListItem item in _lstToolTip)
        {
            UnityEngine.Object.Destroy(item.gameObject);
        }
        _lstToolTip.Clear();
    }

    /// <summary>
    /// Swaps the game properties panel for the background picker and rebuilds its rows.
    /// </summary>
    void OnSelectBackgroundButtonClicked()
    {
        _viewSelectBackground.SetActive(true);
        this._viewSetGameProperties.SetActive(false);
        this.ShowViewtoSelectBackground();
    }
    /// <summary>
    /// Stores the chosen background as a Resources path under Prefabs/Background and goes back to
    /// the properties panel.
    /// </summary>
    public void SelectBackground( string back )
    {
        Logger.Log("MapToolInfo : SelectBackground = " + back);

        _viewSelectBackground.SetActive(false);
        this._viewSetGameProperties.SetActive(true);
        _controls.backgroundPath = "Prefabs/Background/" + back;
        _backgroundLabel.text = _controls.backgroundPath;
    }

	/// <summary>
	/// Clamps the event start number to 20001..30000 and shows the result. Example: 500 becomes
	/// 20001, and 35000 becomes 30000. Non-numeric text makes Convert.ToInt32 throw
	/// FormatException, as in every handler below.
	/// </summary>
	public void OnSubmitEventOffset()
	{
		Logger.Log("MapToolInfo : OnSubmitEventOffset");
		string t = _inputEventOffset.value;
		if (t != string.Empty)
		{
			// The clamp applies only on submit; a value loaded by ReadUnifiedMapInfo is kept as
			// stored.
			_eventOffset = Mathf.Clamp(System.Convert.ToInt32(t), 20001, 30000);
			_inputEventOffset.value = _eventOffset.ToString();
		}
	}

    /// <summary>
    /// Empty text is ignored. The field is then set from _controls' value, so it shows what was
    /// stored.
    /// </summary>
    public void OnSubmitMaxCategory()
    {
        Logger.Log("MapToolInfo : OnSubmitMaxCategory");
        string v = _inputMaxCategory.value;
        if (v != string.Empty)
        {
            _controls.maxCategory = System.Convert.ToInt32(v);
            _inputMaxCategory.value = _controls.maxCategory.ToString();
        }
    }

    /// <summary>
    /// Same empty-check-then-echo pattern for the mystery grade.
    /// </summary>
    void OnSubmitMisteryLevel()
    {
        Logger.Log("MapToolInfo : OnSubmitMisteryLevel");
        string v = _inputMisteryLevel.value;
        if (v != string.Empty)
        {
            _controls.misteryGrade = System.Convert.ToInt32(v);
            _inputMisteryLevel.value = _controls.misteryGrade.ToString();
        }
    }
    void OnSubmitMagicPotLevel()
    {
        Logger.Log("MapToolInfo : OnSubmitMagicPotLevel");
        string v = _inputMagicPotLevel.value;
        if (v != string.Empty)
        {
            _controls.magicpotGrade = System.Convert.ToInt32(v);
            _inputMagicPotLevel.value = _controls.magicpotGrade.ToString();
        }
    }
    /// <summary>
    /// Sets both the starting turn count and the current turn, so the stage and the turn label
    /// agree right away.
    /// </summary>
    void OnSubmitPlayTurn()
    {
        Logger.Log("MapToolInfo : OnSubmitPlayTurn Start");
        string v = _inputPlayTurn.value;
        if (v != string.Empty)
        {
            _controls.turnInitializer = System.Convert.ToInt32(v);
            // The current turn follows the new starting value at once instead of waiting for a
            // restart.
            _controls.turn = _controls.turnInitializer;
            _inputPlayTurn.value = _controls.turnInitializer.ToString();
            _selectMapTurn.text = "Turn : " + _controls.turnInitializer;
        }
        else
        {
            Logger.Log("text is empty");
        }
        Logger.Log("MapToolInfo : OnSubmitPlayTurn End");
    }
    /// <summary>
    /// Both fields must hold text. The maximum is capped at maxBombTimer, and the minimum at the
    /// resulting maximum. Example with the cap at 100: 150 and 120 become 100 and 100, while 10 and
    /// 20 become 10 and 10.
    /// </summary>
    void OnSubmitBombTimer()
    {
        Logger.Log("MapToolInfo : OnSubmitMaxBombTimer");
        string v = _inputMaxBombTimer.value;
        string v2 = _inputMinBombTimer.value;
        if (v != string.Empty && v2 != string.Empty)
        {
            int t = Convert.ToInt32(v);
            int t2 = Convert.ToInt32(v2);
            // Capping the maximum first lets the minimum be compared against the final maximum.
            t = Mathf.Min(this.maxBombTimer, t);
            t2 = Mathf.Min(t, t2);
            _controls.maxBombTimer = t;
            _controls.minBombTimer = t2;
            _inputMaxBombTimer.value = t.ToString();
            _inputMinBombTimer.value = t2.ToString();
        }
    }

    /// <summary>
    /// Empty text is ignored; otherwise the value is stored and echoed back.
    /// </summary>
    void OnSubmitBombRatio()
    {
        Logger.Log("MapToolInfo : OnSubmitBombRatio");
        string v = _inputBombRatio.value;
        if (v != string.Empty)
        {
            _controls.bombRatio = Convert.ToInt32(v);
            _inputBombRatio.value = _controls.bombRatio.ToString();
        }
    }

    void OnSubmitWindmillRatio()
    {
        Logger.Log("MapToolInfo : OnSubmitWindmillRatio");
        string v = _inputWindmillRatio.value;
        if (v != string.Empty)
        {
            _controls.windmillRatio = Convert.ToInt32(v);
            _inputWindmillRatio.value = _controls.windmillRatio.ToString();
        }
    }

    void OnSubmitMisteryRatio()
    {
        Logger.Log("MapToolInfo : OnSubmitMisteryRatio");
        string v = _inputMisteryRatio.value;
        if (v != string.Empty)
        {
            _controls.misteryRatio = Convert.ToInt32(v);
            _inputMisteryRatio.value = _controls.misteryRatio.ToString();
        }
    }

    void OnSubmitChameleonRatio()
    {
        Logger.Log("MapToolInfo : OnSubmitChameleonRatio");
        string v = _inputChameleonRatio.value;
        if (v != string.Empty)
        {
            _controls.chameleonRatio = Convert.ToInt32(v);
            _inputChameleonRatio.value = _controls.chameleonRatio.ToString();
        }
    }

    /// <summary>
    /// A positive ratio also turns on the Ratio cupcake toggle, so the option panel shows which way
    /// cupcakes are produced.
    /// </summary>
    void OnSubmitCupCakeRatio()
    {
        Logger.Log("MapToolInfo : OnSubmitCupCakeRatio");
        string v = _inputCupCakeRatio.value;
        if (v != string.Empty)
        {
            _controls.cupCakeRatio = Convert.ToInt32(v);
            _inputCupCakeRatio.value = _controls.cupCakeRatio.ToString();
            // Zero or less leaves the toggle as it is.
            if (_controls.cupCakeRatio > 0)
            {
                SelectCupCakeToggle(CupCakeCategory.Ratio);
            }
        }
    }

    void OnSubmitCupCakeTurn()
    {
        Logger.Log("MapToolInfo : OnSubmitCupCakeTurn");
        string v = _inputCupCakeTurn.value;
        if (v != string.Empty)
        {
            _controls.cupCakeTurn = Convert.ToInt32(v);
            _inputCupCakeTurn.value = _controls.cupCakeTurn.ToString();
            if (_controls.cupCakeTurn > 0)
            {
                SelectCupCakeToggle(CupCakeCategory.Turn);
            }
        }
    }
    void OnSubmitTurnJewelRatio()
    {
        Logger.Log("MapToolInfo : OnSubmitTurnJewelRatio");
        string v = _inputTurnJewelRatio.value;
        if (v != string.Empty)
        {
            _controls.turnJewelRatio = Convert.ToInt32(v);
            _inputTurnJewelRatio.value = _controls.turnJewelRatio.ToString();
            if (_controls.turnJewelRatio > 0)
            {
                SelectTurnJewelToggle(TurnJewelCategory.Ratio);
            }
        }
    }

    void OnSubmitTurnJewelTurn()
    {
        Logger.Log("MapToolInfo : OnSubmitTurnJewelTurn");
        string v = _inputTurnJewelTurn.value;
        if (v != string.Empty)
        {
            _controls.turnJewelTurn = Convert.ToInt32(v);
            _inputTurnJewelTurn.value = _controls.turnJewelTurn.ToString();
            if (_controls.turnJewelTurn > 0)
            {
                SelectTurnJewelToggle(TurnJewelCategory.Turn);
            }
        }
    }

    /// <summary>
    /// Any limit above -1 turns on the Turn toggle; -1 is the default and the value the Ratio
    /// choice writes back.
    /// </summary>
    void OnSubmitTurnJewelLimit()
    {
        Logger.Log("MapToolInfo : OnSubmitTurnJewelLimit");
        string v = _inputTurnJewelLimit.value;
        if (v != string.Empty)
        {
            _controls.turnJewelLimit = Convert.ToInt32(v);
            _inputTurnJewelLimit.value = _controls.turnJewelLimit.ToString();
            // 0 counts as a set limit here, since only -1 is excluded.
            if (_controls.turnJewelLimit > -1)
            {
                SelectTurnJewelToggle(TurnJewelCategory.Turn);
            }
        }
    }

    /// <summary>
    /// Plain store and echo, with no toggle change.
    /// </summary>
    void OnSubmitTurnJewelMax()
    {
        Logger.Log("MapToolInfo : OnSubmitTurnJewelMax");
        string v = _inputTurnJewelMax.value;
        if (v != string.Empty)
        {
            _controls.turnJewelMax = Convert.ToInt32(v);
            _inputTurnJewelMax.value = _controls.turnJewelMax.ToString();
        }
    }
    /// <summary>
    /// Same pattern as the turn jewel ratio, using the bomb turn jewel toggle group.
    /// </summary>
    void OnSubmitBombTurnJewelRatio()
    {
        Logger.Log("MapToolInfo : OnSubmitBombTurnJewelRatio");
        string v = _inputBombTurnJewelRatio.value;
        if (v != string.Empty)
        {
            _controls.bombTurnJewelRatio = Convert.ToInt32(v);
            _inputBombTurnJewelRatio.value = _controls.bombTurnJewelRatio.ToString();
            if (_controls.bombTurnJewelRatio > 0)
            {
                SelectBombTurnJewelToggle(BombTurnJewelCategory.Ratio);
            }
        }
    }

    void OnSubmitBombTurnJewelTurn()
    {
        Logger.Log("MapToolInfo : OnSubmitBombTurnJewelTurn");
        string v = _inputBombTurnJewelTurn.value;
        if (v != string.Empty)
        {
            _controls.bombTurnJewelTurn = Convert.ToInt32(v);
            _inputBombTurnJewelTurn.value = _controls.bombTurnJewelTurn.ToString();
            if (_controls.bombTurnJewelTurn > 0)
            {
                SelectBombTurnJewelToggle(BombTurnJewelCategory.Turn);
            }
        }
    }

    /// <summary>
    /// As with the turn jewel limit, any value above -1 selects Turn.
    /// </summary>
    void OnSubmitBombTurnJewelLimit()
    {
        Logger.Log("MapToolInfo : OnSubmitBombTurnJewelLimit");
        string v = _inputBombTurnJewelLimit.value;
        if (v != string.Empty)
        {
            _controls.bombTurnJewelLimit = Convert.ToInt32(v);
            _inputBombTurnJewelLimit.value = _controls.bombTurnJewelLimit.ToString();
            if (_controls.bombTurnJewelLimit > -1)
            {
                SelectBombTurnJewelToggle(BombTurnJewelCategory.Turn);
            }
        }
    }

    void OnSubmitBombTurnJewelMax()
    {
        Logger.Log("MapToolInfo : OnSubmitBombTurnJewelMax");
        string v = _inputBombTurnJewelMax.value;
        if (v != string.Empty)
        {
            _controls.bombTurnJewelMax = Convert.ToInt32(v);
            _inputBombTurnJewelMax.value = _controls.bombTurnJewelMax.ToString();
        }
    }
    /// <summary>
    /// Same pattern for the coin jewel, using toggle group 5.
    /// </summary>
    void OnSubmitCoinJewelRatio()
    {
        Logger.Log("MapToolInfo : OnSubmitCoinJewelRatio");
        string v = _inputCoinJewelRatio.value;
        if (v != string.Empty)
        {
            _controls.coinJewelRatio = Convert.ToInt32(v);
            _inputCoinJewelRatio.value = _controls.coinJewelRatio.ToString();
            if (_controls.coinJewelRatio > 0)
            {
                SelectCoinJewelToggle(CoinJewelCategory.Ratio);
            }
        }
    }

    void OnSubmitCoinJewelTurn()
    {
        Logger.Log("MapToolInfo : OnSubmitCoinJewelTurn");
        string v = _inputCoinJewelTurn.value;
        if (v != string.Empty)
        {
            _controls.coinJewelTurn = Convert.ToInt32(v);
            _inputCoinJewelTurn.value = _controls.coinJewelTurn.ToString();
            if (_controls.coinJewelTurn > 0)
            {
                SelectCoinJewelToggle(CoinJewelCategory.Turn);
            }
        }
    }

    /// <summary>
    /// Any coin jewel limit above -1 selects the Turn toggle.
    /// </summary>
    void OnSubmitCoinJewelLimit()
    {
        Logger.Log("MapToolInfo : OnSubmitCoinJewelLimit");
        string v = _inputCoinJewelLimit.value;
        if (v != string.Empty)
        {
            _controls.coinJewelLimit = Convert.ToInt32(v);
            _inputCoinJewelLimit.value = _controls.coinJewelLimit.ToString();
            if (_controls.coinJewelLimit > -1)
            {
                SelectCoinJewelToggle(CoinJewelCategory.Turn);
            }
        }
    }

    void OnSubmitCoinJewelMax()
    {
        Logger.Log("MapToolInfo : OnSubmitCoinJewelMax");
        string v = _inputCoinJewelMax.value;
        if (v != string.Empty)
        {
            _controls.coinJewelMax = Convert.ToInt32(v);
            _inputCoinJewelMax.value = _controls.coinJewelMax.ToString();
        }
    }
    /// <summary>
    /// Store and echo for the bujang turn value.
    /// </summary>
    void OnSubmitBujangTurn()
    {
        Logger.Log("MapToolInfo : OnSubmitBujangTurn");
        string v = _inputBujangTurn.value;
        if (v != string.Empty)
        {
            _controls.bujangTurn = Convert.ToInt32(v);
            _inputBujangTurn.value = _controls.bujangTurn.ToString();
        }
    }

    /// <summary>
    /// The tutorial index default is -1 in InitOptions and in the CSV summary.
    /// </summary>
    void OnSubmitTutorialIndex()
    {
        Logger.Log("MapToolInfo : OnSubmittutorialIndex");
        string v = _inputTutorialIndex.value;
        if (v != string.Empty)
        {
            _controls.tutorialIndex = Convert.ToInt32(v);
            _inputTutorialIndex.value = _controls.tutorialIndex.ToString();
        }
    }

    /// <summary>
    /// Parses all three conveyor fields without an empty check, so an empty field throws
    /// FormatException. Only values that differ from _controls are stored and echoed.
    /// </summary>
    void OnSubmitConveyorRatio()
    {
        Logger.Log("MapToolInfo : OnSubmitConveyorRatio");
        int cbRatio = Convert.ToInt32(_inputCBRatio.value);
        int cwRatio = Convert.ToInt32(_inputCWRatio.value);
        int ccRatio = Convert.ToInt32(_inputCCRatio.value);
        // Each ratio is compared on its own, so one edit leaves the other two untouched.
        if (cbRatio != _controls.conveyorBombRatio)
        {
            _controls.conveyorBombRatio = cbRatio;
            _inputCBRatio.value = _controls.conveyorBombRatio.ToString();
        }
        if (cwRatio != _controls.conveyorWindmillRatio)
        {
            _controls.conveyorWindmillRatio = cwRatio;
            _inputCWRatio.value = _controls.conveyorWindmillRatio.ToString();
        }
        if (ccRatio != _controls.conveyorChamleonRatio)
        {
            _controls.conveyorChamleonRatio = ccRatio;
            _inputCCRatio.value = _controls.conveyorChamleonRatio.ToString();
        }
    }

    /// <summary>
    /// The chainman ratio field writes _controls.chainmanCount.
    /// </summary>
    void OnSubmitChainmanRatio()
    {
        Logger.Log("MapToolInfo : OnSubmitChainmanRatio");
        string v = _inputChainmanRatio.value;
        if (string.IsNullOrEmpty(v) == false)
        {
            _controls.chainmanCount = Convert.ToInt32(v);
            _inputChainmanRatio.value = _controls.chainmanCount.ToString();
        }
    }

    /// <summary>
    /// The gatpa field writes gatpaRatio; InitOptions gives it a default of 2000.
    /// </summary>
    void OnSubmitGatpa()
    {
        Logger.Log("MapToolInfo : OnSubmitGatpa");
        string v = _inputGatpa.value;
        if (string.IsNullOrEmpty(v) == false)
        {
            _controls.gatpaRatio = Convert.ToInt32(v);
            _inputGatpa.value = _controls.gatpaRatio.ToString();
        }
    }

    /// <summary>
    /// All three score fields must hold text. Scoreboard.SetGradePoint receives the values by
    /// reference, and the fields show whatever values come back.
    /// </summary>
    void OnSubmitGoalScore()
    {
        Logger.Log("MapToolInfo : OnSubmitGoalScore");
        string sc1 = _inputScore[0].value;
        string sc2 = _inputScore[1].value;
        string sc3 = _inputScore[2].value;
        if (sc1 != string.Empty && sc2 != string.Empty && sc3 != string.Empty)
        {
            int v1 = Convert.ToInt32(sc1);
            int v2 = Convert.ToInt32(sc2);
            int v3 = Convert.ToInt32(sc3);
            // The fields are set from the ref values after the call, so any adjustment made by
            // SetGradePoint is shown.
            Scoreboard.instance.SetGradePoint(ref v1, ref v2, ref v3);
            _inputScore[0].value = v1.ToString();
            _inputScore[1].value = v2.ToString();
            _inputScore[2].value = v3.ToString();
        }
    }

    /// <summary>
    /// Sends the cupcake goals to a CakeMove mission. Each slot is clamped to 0.._maxCupCakeCount,
    /// and non-zero slots become entries with a long threshold and the enum name found by counting
    /// from CupCake1. Example with a limit of 200: 5, 0 and 300 give two entries, 5 and 200, and
    /// the middle slot is left out.
    /// </summary>
    void OnSubmitGoalCupcake()
    {
        Logger.Log("MapToolInfo : OnSubmitGoalCupcake");
        int threshold;
        string v;
        List<object> list = new List<object>();
        int iCategory = (int)Equipment.CupCake1;
        foreach (UIInput input in _inputCupcake)
        {
            v = input.value;
            if (v != string.Empty)
            {
                threshold = Convert.ToInt32(v);
                // A negative value is raised to 0 before the cap, so it ends up as 0 and is
                // skipped.
                threshold = Mathf.Max(threshold, 0);
                threshold = Mathf.Min(threshold, _maxCupCakeCount);
                input.value = threshold.ToString();
                if (threshold > 0)
                {
                    Dictionary<string, object> temp = new Dictionary<string, object>();
                    // Thresholds go in as long and categories as enum names, unlike the ints
                    // RefreshCupcake reads back; the mission's Read and Write handle that
                    // conversion.
                    temp["threshold"] = (long)threshold;
                    temp["category"] = Enum.GetName(typeof(Equipment), iCategory);
                    list.Add(temp);
                }
            }
            iCategory++;
        }
        // When every slot is 0 the mission is not called, so its earlier goals stay as they were.
        if (list.Count > 0)
        {
            CakeMove cm = Scoreboard.instance.mission as CakeMove;
            if (cm != null)
            {
                cm.Read(list);
            }
        }
    }

    /// <summary>
    /// Sends up to three egg goals, each clamped to 0..50, to an EggClear mission, starting from
    /// the first egg category and counting up.
    /// </summary>
    void OnSubmitGoalEggClear()
    {
        Logger.Log("MapToolInfo : OnSubmitGoalEggClear");
        int threshold;
        string v;
        List<object> list = new List<object>();
        int iCategory = (int)Egg.EGG_CATEGORY.SALLY;
        foreach (UIInput input in _inputEgg)
        {
            v = input.value;
            Logger.Log("text = " + v);
            if (v != string.Empty)
            {
                threshold = Convert.ToInt32(v);
                // Eggs use a fixed cap of 50 instead of one of the serialized limits.
                threshold = Mathf.Clamp(threshold, 0, 50);
                input.value = threshold.ToString();
                if (threshold > 0)
                {
                    Dictionary<string, object> temp = new Dictionary<string, object>();
                    temp["threshold"] = (long)threshold;
                    temp["category"] = Enum.GetName(typeof(Egg.EGG_CATEGORY), iCategory);
                    list.Add(temp);
                }
            }
            iCategory++;
        }
        Logger.Log("Count = " + list.Count);
        if (list.Count > 0)
        {
            EggClear ec = Scoreboard.instance.mission as EggClear;
            if (ec != null)
            {
                ec.Read(list);
            }
        }
    }

    /// <summary>
    /// Sends the seven block goals, counted from Yellow and capped at _maxBlockCount, to a
    /// BlockClear mission.
    /// </summary>
    void OnSubmitGoalBlock()
    {
        Logger.Log("MapToolInfo : OnSubmitGoalBlock");
        int threshold;
        string v;
        List<object> list = new List<object>();
        int iCategory = (int)Category.Yellow;
        foreach (UIInput input in _inputBlock)
        {
            v = input.value;
            if (v != string.Empty)
            {
                threshold = Convert.ToInt32(v);
                threshold = Mathf.Max(threshold, 0);
                threshold = Mathf.Min(threshold, _maxBlockCount);
                input.value = threshold.ToString();
                if (threshold > 0)
                {
                    Dictionary<string, object> temp = new Dictionary<string, object>();
                    temp["threshold"] = (long)threshold;
                    temp["category"] = Enum.GetName(typeof(Category), iCategory);
                    list.Add(temp);
                }
            }
            iCategory++;
        }
        if (list.Count > 0)
        {
            BlockClear bc = Scoreboard.instance.mission as BlockClear;
            if (bc != null)
            {
                bc.Read(list);
            }
        }
    }

    /// <summary>
    /// Sends the nine hyper goals to a HyperClear mission, capped at _maxHyperCount.
    /// </summary>
    void OnSubmitGoalHyperBlock()
    {
        Logger.Log("MapToolInfo : OnSubmitGoalHyperBlock");
        int threshold;
        string v;
        List<object> list = new List<object>();
        int iCategory = (int)HyperCategory.Four;
        foreach (UIInput input in _inputHyperBlock)
        {
            v = input.value;
            if (v != string.Empty)
            {
                threshold = Convert.ToInt32(v);
                threshold = Mathf.Max(threshold, 0);
                threshold = Mathf.Min(threshold, _maxHyperCount);
                input.value = threshold.ToString();
                if (threshold > 0)
                {
                    Dictionary<string, object> temp = new Dictionary<string, object>();
                    temp["threshold"] = (long)threshold;
                    // The switch picks the same name Enum.GetName would return for iCategory. A
                    // slot past the last case is logged, and its entry is added without a
                    // category.
                    switch (iCategory)
                    {
                    case (int)HyperCategory.Four:
                        temp["category"] = Enum.GetName(typeof(HyperCategory), HyperCategory.Four);
                        break;
                    case (int)HyperCategory.I:
                        temp["category"] = Enum.GetName(typeof(HyperCategory), HyperCategory.I);
                        break;
                    case (int)HyperCategory.T:
                        temp["category"] = Enum.GetName(typeof(HyperCategory), HyperCategory.T);
                        break;
                    case (int)HyperCategory.CombFF:
                        temp["category"] = Enum.GetName(typeof(HyperCategory), HyperCategory.CombFF);
                        break;
                    case (int)HyperCategory.CombFI:
                        temp["category"] = Enum.GetName(typeof(HyperCategory), HyperCategory.CombFI);
                        break;
                    case (int)HyperCategory.CombFT:
                        temp["category"] = Enum.GetName(typeof(HyperCategory), HyperCategory.CombFT);
                        break;
                    case (int)HyperCategory.CombII:
                        temp["category"] = Enum.GetName(typeof(HyperCategory), HyperCategory.CombII);
                        break;
                    case (int)HyperCategory.CombLI:
                        temp["category"] = Enum.GetName(typeof(HyperCategory), HyperCategory.CombLI);
                        break;
                    case (int)HyperCategory.CombLX:
                        temp["category"] = Enum.GetName(typeof(HyperCategory), HyperCategory.CombLX);
                        break;
                    default:
                        Logger.LogError("HyperCategory is wrong");
                        break;
                    }
                    list.Add(temp);
                }
            }
            iCategory++;
        }
        if (list.Count > 0)
        {
            HyperClear hc = Scoreboard.instance.mission as HyperClear;
            if (hc != null)
            {
                hc.Read(list);
            }
        }
    }

    /// <summary>
    /// Sends the six thief goals to a ThiefClear mission; every thief is capped at 20.
    /// </summary>
    void OnSubmitGoalThief()
    {
        Logger.Log("MapToolInfo : OnSubmitGoalThief");
        int threshold;
        string v;
        List<object> list = new List<object>();
        int iCategory = (int)ThiefCategory.ThiefA;
        foreach (UIInput input in _inputThief)
        {
            v = input.value;
            if (v != string.Empty)
            {
                threshold = Convert.ToInt32(v);
                threshold = Mathf.Max(threshold, 0);
                // Each case applies the same cap of 20; a slot outside the six cases keeps its
                // value uncapped.
                switch (iCategory)
                {
                    case (int)ThiefCategory.ThiefA:
                        threshold = Mathf.Min(threshold, 20);
                        break;
                    case (int)ThiefCategory.ThiefB:
                        threshold = Mathf.Min(threshold, 20);
                        break;
                    case (int)ThiefCategory.ThiefC:
                        threshold = Mathf.Min(threshold, 20);
                        break;
                    case (int)ThiefCategory.ThiefD:
                        threshold = Mathf.Min(threshold, 20);
                        break;
                    case (int)ThiefCategory.ThiefE:
                        threshold = Mathf.Min(threshold, 20);
                        break;
                    case (int)ThiefCategory.ThiefF:
                        threshold = Mathf.Min(threshold, 20);
                        break;
                }
                input.value = threshold.ToString();
                if (threshold > 0)
                {
                    Dictionary<string, object> temp = new Dictionary<string, object>();
                    temp["threshold"] = (long)threshold;
                    switch (iCategory)
                    {
                        case (int)ThiefCategory.ThiefA:
                            temp["category"] = Enum.GetName(typeof(ThiefCategory), ThiefCategory.ThiefA);
                            break;
                        case (int)ThiefCategory.ThiefB:
                            temp["category"] = Enum.GetName(typeof(ThiefCategory), ThiefCategory.ThiefB);
                            break;
                        case (int)ThiefCategory.ThiefC:
                            temp["category"] = Enum.GetName(typeof(ThiefCategory), ThiefCategory.ThiefC);
                            break;
                        case (int)ThiefCategory.ThiefD:
                            temp["category"] = Enum.GetName(typeof(ThiefCategory), ThiefCategory.ThiefD);
                            break;
                        case (int)ThiefCategory.ThiefE:
                            temp["category"] = Enum.GetName(typeof(ThiefCategory), ThiefCategory.ThiefE);
                            break;
                        case (int)ThiefCategory.ThiefF:
                            temp["category"] = Enum.GetName(typeof(ThiefCategory), ThiefCategory.ThiefF);
                            break;
                        default:
                            Logger.LogError("ThiefCategory is wrong");
                            break;
                    }
                    list.Add(temp);
                }
            }
            iCategory++;
        }
        if (list.Count > 0)
        {
            ThiefClear tc = Scoreboard.instance.mission as ThiefClear;
            if (tc != null)
            {
                tc.Read(list);
            }
        }
    }

    /// <summary>
    /// Each wrapper passes its slot number to OnSubmitBossClear(int).
    /// </summary>
    void OnSubmitBossClearA() { OnSubmitBossClear(0); }
    void OnSubmitBossClearB() { OnSubmitBossClear(1); }
    void OnSubmitBossClearC() { OnSubmitBossClear(2); }
    void OnSubmitBossClearD() { OnSubmitBossClear(3); }
    void OnSubmitBossClearE() { OnSubmitBossClear(4); }
    void OnSubmitBossClearF() { OnSubmitBossClear(5); }
    void OnSubmitBossClearG() { OnSubmitBossClear(6); }
    void OnSubmitBossClearH() { OnSubmitBossClear(7); }
    /// <summary>
    /// Keeps only the edited boss slot, clamped to 0.._maxBossHP, and resets every other non-empty
    /// slot to 0, so a mission holds one boss at a time. Example with a limit of 100: slot 2 set to
    /// 150 becomes 100, and the other slots become 0. An edited value of 0 clears every field but
    /// leaves the mission unchanged.
    /// </summary>
    void OnSubmitBossClear(int index)
    {
        Logger.Log("MapToolInfo : OnSubmitBossClear");
        int threshold;
        List<object> list = new List<object>();
        int iCategory = (int)BossCategory.Oni;
        foreach (UIInput input in _inputBoss)
        {
            string str = input.value;
            if (str != string.Empty)
            {
                // The slot number is matched against the category counter, so slot order must
                // follow BossCategory starting from its first member.
                if (index == iCategory)
                {
                    threshold = Convert.ToInt32(str);
                    threshold = Mathf.Clamp(threshold, 0, _maxBossHP);
                    input.value = threshold.ToString();
                    if (threshold > 0)
                    {
                        Dictionary<string, object> temp = new Dictionary<string, object>();
                        temp["threshold"] = (long)threshold;
                        switch (iCategory)
                        {
                        case (int)BossCategory.Oni:
                            temp["category"] = Enum.GetName(typeof(BossCategory), BossCategory.Oni);
                            break;
                        case (int)BossCategory.Sally:
                            temp["category"] = Enum.GetName(typeof(BossCategory), BossCategory.Sally);
                            break;
                        case (int)BossCategory.Brown:
                            temp["category"] = Enum.GetName(typeof(BossCategory), BossCategory.Brown);
                            break;
                        case (int)BossCategory.Edward:
                            temp["category"] = Enum.GetName(typeof(BossCategory), BossCategory.Edward);
                            break;
                        case (int)BossCategory.Moon:
                            temp["category"] = Enum.GetName(typeof(BossCategory), BossCategory.Moon);
                            break;
                        case (int)BossCategory.Cony:
                            temp["category"] = Enum.GetName(typeof(BossCategory), BossCategory.Cony);
                            break;
                        case (int)BossCategory.Star:
                            temp["category"] = Enum.GetName(typeof(BossCategory), BossCategory.Star);
                            break;
                        case (int)BossCategory.Ninja:
                            temp["category"] = Enum.GetName(typeof(BossCategory), BossCategory.Ninja);
                            break;
                        default:
                            Logger.LogError("BossCategory is wrong");
                            temp["category"] = Enum.GetName(typeof(BossCategory), BossCategory.Sally);
                            break;
                        }
                        list.Add(temp);
                    }
                }
                else
                {
                    // Empty slots stay empty; only non-empty slots other than the edited one are
                    // zeroed.
                    input.value = "0";
                }
            }
            iCategory++;
        }
        // With no non-zero slot the mission keeps its previous boss.
        if (list.Count > 0)
        {
            BossClear bc = Scoreboard.instance.mission as BossClear;
            if (bc != null)
            {
                bc.Read(list);
            }
        }
    }
    /// <summary>
    /// Submits every boss slot at once; SubmitAll uses this overload, so several non-zero slots
    /// produce several entries.
    /// </summary>
    void OnSubmitBossClear()
    {
        Logger.Log("MapToolInfo : OnSubmitBossClear");
        int threshold;
        List<object> list = new List<object>();
        int iCategory = (int)BossCategory.Oni;
        foreach (UIInput input in _inputBoss)
        {
            string str = input.value;
            if (str != string.Empty)
            {
                threshold = Convert.ToInt32(str);
                threshold = Mathf.Clamp(threshold, 0, _maxBossHP);
                input.value = threshold.ToString();
                if (threshold > 0)
                {
                    Dictionary<string, object> temp = new Dictionary<string, object>();
                    temp["threshold"] = (long)threshold;
                    switch (iCategory)
                    {
                        case (int)BossCategory.Oni:
                            temp["category"] = Enum.GetName(typeof(BossCategory), BossCategory.Oni);
                            break;
                        case (int)BossCategory.Sally:
                            temp["category"] = Enum.GetName(typeof(BossCategory), BossCategory.Sally);
                            break;
                        case (int)BossCategory.Brown:
                            temp["category"] = Enum.GetName(typeof(BossCategory), BossCategory.Brown);
                            break;
                        case (int)BossCategory.Edward:
                            temp["category"] = Enum.GetName(typeof(BossCategory), BossCategory.Edward);
                            break;
                        case (int)BossCategory.Moon:
                            temp["category"] = Enum.GetName(typeof(BossCategory), BossCategory.Moon);
                            break;
                        case (int)BossCategory.Cony:
                            temp["category"] = Enum.GetName(typeof(BossCategory), BossCategory.Cony);
                            break;
                        case (int)BossCategory.Star:
                            temp["category"] = Enum.GetName(typeof(BossCategory), BossCategory.Star);
                            break;
                        case (int)BossCategory.Ninja:
                            temp["category"] = Enum.GetName(typeof(BossCategory), BossCategory.Ninja);
                            break;
                        default:
                            Logger.LogError("BossCategory is wrong");
                            temp["category"] = Enum.GetName(typeof(BossCategory), BossCategory.Sally);
                            break;
                    }
                    list.Add(temp);
                }
            }
            iCategory++;
        }
        if (list.Count > 0)
        {
            BossClear bc = Scoreboard.instance.mission as BossClear;
            if (bc != null)
            {
                bc.Read(list);
            }
        }
    }
    /// <summary>
    /// Sends the total as an int with no clamp; a 0 is sent too, unlike the list-based goals.
    /// </summary>
    void OnSubmitChainman()
    {
        Logger.Log("MapToolInfo : OnSubmitChainman");
        string str = _inputChainman.value;
        if (str != string.Empty)
        {
            int threshold = Convert.ToInt32(str);
            Dictionary<string, object> temp = new Dictionary<string, object>();
            temp["total"] = threshold;
            ChainmanClear cc = Scoreboard.instance.mission as ChainmanClear;
            if (cc != null)
            {
                cc.Read(temp);
            }
        }
    }

    /// <summary>
    /// Returns the part of the active toggle's object name after the first "For", which is the enum
    /// name the callers parse. Example: ToggleForBlockClear gives BlockClear. With no active toggle
    /// it returns an empty string.
    /// </summary>
    string GetSeletedToggleName(int group)
    {
        UIToggle toggle = UIToggle.GetActiveToggle(group);
        if (toggle == null)
        {
            Logger.Log("MapToolInfo : Selected toggle is none.");
            return string.Empty;
        }
        string name = toggle.gameObject.name;
        // If "For" is absent, IndexOf gives -1, so idx is 2 and only the first two characters are
        // dropped.
        int idx = name.IndexOf("For") + 3;
        name = name.Substring(idx);
        return name;
    }

    /// <summary>
    /// Reacts to a mission toggle change. It parses the toggle's name into a MissionType, skips
    /// once if SelectMissionToggle set the flag, and otherwise hands the type to
    /// Scoreboard.AddMission and refreshes, lays out and draws the goal fields.
    /// </summary>
    public void OnChangeMissionType()
    {
        Logger.Log("MapToolInfo : OnChangeMissionType");
        string name = GetSeletedToggleName(1);
        if (name == string.Empty)
        {
            Logger.Log("MapToolInfo : name is none");
            return;
        }
        MissionType type = (MissionType)(int)EnumHelper.Parse(typeof(MissionType), name);
        // MissionType.None is rejected and logged as a wrong name.
        if (type == MissionType.None)
        {
            Logger.LogError("Selected toggle name is wrong.");
            return;
        }
        Logger.Log("preventChangeMissionTypeEvent  : " + preventChangeMissionTypeEvent + ", type : " + type);
        // The flag is cleared here, so only the first change after SelectMissionToggle is skipped.
        if (preventChangeMissionTypeEvent)
        {
            preventChangeMissionTypeEvent = false;
            Logger.Log("MapToolInfo : Prevent from calling OnChangeMissionType");
            return;
        }
        // AddMission runs before SetMissions and ArrageMissions, because the Refresh methods read
        // Scoreboard.instance.mission.
        Scoreboard.instance.AddMission(type);
        this.SetMissions(type);
        this.ArrageMissions(type);
        Scoreboard.instance.mission.SetUI();
    }

    /// <summary>
    /// Changes are ignored while the options view is hidden. Choosing Ratio zeroes the cupcake
    /// turn, and choosing Turn zeroes the cupcake ratio, so only one way of producing cupcakes
    /// stays set.
    /// </summary>
    public void OnChangeCupCakeCategory()
    {
        if (_viewSetOption.activeSelf == false)
        {
            Logger.Log("MapToolInfo : When option view is disabled, can't change cupcake category.");
            return;
        }
        string name = GetSeletedToggleName(2);
        if (name == string.Empty)
        {
            Logger.Log("MapToolInfo : name is none");
            return;
        }

        CupCakeCategory category = (CupCakeCategory)(int)EnumHelper.Parse(typeof(CupCakeCategory), name);
        // The category is stored only for Ratio or Turn; any other parsed name is logged and
        // changes nothing.
        switch (category)
        {
        case CupCakeCategory.Ratio:
            _controls.cupCakeTurn = 0;
            _inputCupCakeTurn.value = _controls.cupCakeTurn.ToString();
            _controls.cupCakeCategory = category;
            break;
        case CupCakeCategory.Turn:
            _controls.cupCakeRatio = 0;
            _inputCupCakeRatio.value = _controls.cupCakeRatio.ToString();
            _controls.cupCakeCategory = category;
            break;
        default:
            Logger.LogError("Selected toggle name is wrong.");
            break;
        }
    }
    /// <summary>
    /// Sets whether chameleons can change to all categories, based on whether the selected name
    /// ends with All or Two.
    /// </summary>
    public void OnChangeChameleonType()
    {
        if (_viewSetOption.activeSelf == false)
        {
            Logger.Log("MapToolInfo : When option view is disabled, can't change chameleon type.");
            return;
        }
        string name = GetSeletedToggleName(3);
        if (name == string.Empty)
        {
            Logger.Log("MapToolInfo : name is none");
            return;
        }
        // Names ending in neither are logged and leave the setting unchanged.
        if (name.EndsWith("All"))
        {
            _controls.canChangeToAllCategories = true;
        }
        else if (name.EndsWith("Two"))
        {
            _controls.canChangeToAllCategories = false;
        }
        else
        {
            Logger.Log("MapToolInfo : name is wrong : " + name);
        }
    }

    /// <summary>
    /// Like the cupcake handler, but choosing Ratio also resets the limit to -1, while choosing
    /// Turn only zeroes the ratio and keeps the limit.
    /// </summary>
    public void OnChangeTurnJewelType()
    {
        Logger.Log("OnChangeTurnJewelType");
        if (_viewSetOption.activeSelf == false)
        {
            Logger.Log("MapToolInfo : When option view is disabled, can't change chameleon type.");
            return;
        }
        string name = GetSeletedToggleName(4);
        if (name == string.Empty)
        {
            Logger.Log("MapToolInfo : name is none");
            return;
        }
        Logger.Log("name C = " + name);
        TurnJewelCategory category = (TurnJewelCategory)(int)EnumHelper.Parse(typeof(TurnJewelCategory), name);
        switch (category)
        {
        // Resetting turn and limit together puts both fields back to their InitOptions defaults.
        case TurnJewelCategory.Ratio:
            _controls.turnJewelTurn = 0;
            _inputTurnJewelTurn.value = _controls.turnJewelTurn.ToString();
            _controls.turnJewelLimit = -1;
            _inputTurnJewelLimit.value = _controls.turnJewelLimit.ToString();
            _controls.turnJewelCategory = category;
            break;
        case TurnJewelCategory.Turn:
            _controls.turnJewelRatio = 0;
            _inputTurnJewelRatio.value = _controls.turnJewelRatio.ToString();
            _controls.turnJewelCategory = category;
            break;
        default:
            Logger.LogError("Selected toggle name is wrong.");
            break;

        }
    }
    /// <summary>
    /// Same rules as the turn jewel handler, applied to the coin jewel fields and toggle group 5.
    /// </summary>
    public void OnChangeCoinJewelType()
    {
        Logger.Log("OnChangeCoinJewelType");
        if (_viewSetOption.activeSelf == false)
        {
            Logger.Log("MapToolInfo : When option view is disabled, can't change coin jewel type.");
            return;
        }
        string name = GetSeletedToggleName(5);
        if (name == string.Empty)
        {
            Logger.Log("MapToolInfo : name is none");
            return;
        }
        Logger.Log("name C = " + name);
        CoinJewelCategory category = (CoinJewelCategory)(int)EnumHelper.Parse(typeof(CoinJewelCategory), name);
        switch (category)
        {
        case CoinJewelCategory.Ratio:
            _controls.coinJewelTurn = 0;
            _inputCoinJewelTurn.value = _controls.coinJewelTurn.ToString();
            _controls.coinJewelLimit = -1;
            _inputCoinJewelLimit.value = _controls.coinJewelLimit.ToString();
            _controls.coinJewelCategory = category;
            break;
        case CoinJewelCategory.Turn:
            _controls.coinJewelRatio = 0;
            _inputCoinJewelRatio.value = _controls.coinJewelRatio.ToString();
            _controls.coinJewelCategory = category;
            break;
        default:
            Logger.LogError("Selected toggle name is wrong.");
            break;

        }
    }

    /// <summary>
    /// Equips the minimon whose index is typed. The index is passed through
    /// LPDownload.CheckMinimonIndex first and the returned value is used and shown. The description
    /// label shows the localized first skill text, or a fixed message when there is no minimon or
    /// no skill.
    /// </summary>
    public void OnSubmitMinimon()
    {
        string v = _inputMinimon.value;
        if (string.IsNullOrEmpty(v) == false)
        {
            int minimonIndex = Convert.ToInt32(v);
            // The checked index replaces the typed one for equipping, the lookup and the echoed
            // field.
            minimonIndex = LPDownload.instance.CheckMinimonIndex(minimonIndex);
            LPGameData.instance.SetEquipMinimon(minimonIndex);
            LPGameData.MinimonInfo minimon = LPGameData.instance.GetMinimon(minimonIndex);
            if (minimon != null)
            {
                string desc = minimon.GetFirstSkillDesc(LPGameData.MinimonDescType.Normal);
                if (!string.IsNullOrEmpty(desc))
                {
                    this.SetMinimonDescriptionLabel(Localization.Get(desc));
                }
                else
                {
                    this.SetMinimonDescriptionLabel("Minimon has no skill.");
                }
            }
            else
            {
                this.SetMinimonDescriptionLabel("Minimon has no skill.");
            }
            _inputMinimon.value = minimonIndex.ToString();
        }
    }

    /// <summary>
    /// Count and ratio are stored only when both fields hold text, then each is echoed from
    /// _controls.
    /// </summary>
    void OnSubmitControlledCategory()
    {
        Logger.Log("MapToolInfo : OnSubmitControlledCategory");
        string v = _inputControlledCategoryCount.value;
        string v2 = _inputControlledCategoryRatio.value;
        if (string.IsNullOrEmpty(v) == false && string.IsNullOrEmpty(v2) == false)
        {
            _controls.controlledCategoryCount = Convert.ToInt32(v);
            _inputControlledCategoryCount.value = _controls.controlledCategoryCount.ToString();
            _controls.controlledCategoryRatio = Convert.ToInt32(v2);
            _inputControlledCategoryRatio.value = _controls.controlledCategoryRatio.ToString();
        }
    }

    /// <summary>
    /// Builds a label from the mode, the 1-based map index, the title and the current time as
    /// MMddHHmm, joined by underscores. With no map selected the index part is 0 and the title is
    /// the "Map is not selected." text.
    /// </summary>
    public string GetFileInfo()
    {
        return string.Format("{0}_{1}_{2}_{3}", _modeLabel.text, (curMapIndex + 1), _titleLabel.text, System.DateTime.Now.ToString("MMddHHmm"));
    }

    /// <summary>
    /// Clears the stage, frees memory, hides this tool and shows SkillInfoTool; the map list stays
    /// in memory on the hidden object.
    /// </summary>
    public void OnSkillButtonClicked()
    {
        InitGameMap();
        Collection();
        this.gameObject.SetActive(false);
        SkillInfoTool.instance.gameObject.SetActive(true);
    }
}
