/*
 * Keeps the ordered list of chapter data behind a horizontally scrolling lobby map, one 640-unit
 * page per chapter, and binds it to the pooled card items of _scroll. Read fills the list from the
 * binary StageInfo asset and takes mission types from the UnifiedMapInfo JSON; when
 * NewStageLevelTool.instance exists, the list can also be edited, reordered and saved back through
 * Write. Server lobby messages trim the list, choose the selected level and pass progress to each
 * chapter, and then InitStageList places the scroll. Drag ends and GoToPosition snap to whole
 * chapters, and UpdatePosition works out the current chapter from the panel's clip offset and
 * notifies every card.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using MiniJSON;
using XDR;

public class HorizontalStageController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null before this component wakes and after
    /// it is destroyed.
    /// </summary>
    public static HorizontalStageController instance { get; private set; }

    private const float AVATAR_POS_Y = -30f;

    /// <summary>
    /// Inspector references to the card prefab, the arrows, the scroll panel and its buttons;
    /// OnDestroy clears all of them.
    /// </summary>
    public GameObject _stageListItem;
    public GameObject _leftArrow;
    public GameObject _rightArrow;

    public UIDraggablePanel2 _scroll;
    public UIButton _leftButton;
    public UIButton _rightButton;
    public UIPanel _panel;

    /// <summary>
    /// One entry per chapter, in display order; position i in this list is the chapter shown on
    /// page i of the scroll.
    /// </summary>
    private List<HorizontalStageData> _listItems = new List<HorizontalStageData>();
    /// <summary>
    /// Width of one chapter page in panel units; the page-index math in GetCurrentIndex,
    /// SetScrollPosition and GoToPosition all divide or multiply by this value.
    /// </summary>
    private const int CHAPTER_SIZE = 640;
    private const int MAX_CHAPTER = 3;

    private int _scrollviewCnt;

    public Action _updateAction;
    [SerializeField] private SpringPanel _spring;
    /// <summary>
    /// Page index the last drag aimed at; it is not clamped here, because GoToPosition clamps it
    /// and UpdatePosition then resets it from the real scroll position.
    /// </summary>
    private int _curIndex;
    /// <summary>
    /// Highest normal level seen by UpdateLevelInfo, used as the last fallback for the selected
    /// level.
    /// </summary>
    private int maxLevel;
    /// <summary>
    /// Maps a level number to its slot inside its chapter; a chapter's bonus level maps to the slot
    /// just past its last normal level.
    /// </summary>
    private Dictionary<int, int> _dicLevel = new Dictionary<int, int>();

    /// <summary>
    /// Passed to every card in SetStageData to choose its view; SelectView changes it and redraws.
    /// </summary>
    public bool _isLevelView = true;
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Replaces the scroll's own drag-end handling, so every drag ends in a snap to a whole
        // chapter.
        _scroll.onDragFinished = OnDragFinished;
    }

    public void OnDragFinished()
    {
        // Uses the sign of the leftover momentum to pick a direction: a negative x moves to the
        // next chapter and a positive x to the previous one. A zero x keeps the same index, and
        // the panel just settles back onto the current page.
        Speaker.instance.Play(SoundTags.IG_FX_RIFFLE);

        float deltaX = _scroll.currentMomentum.x;
        // Momentum is cleared before the spring starts so the panel's own drift does not fight the
        // snap animation.
        _scroll.currentMomentum = Vector3.zero;

        if (deltaX < 0f)
        {
            _curIndex++;
        }
        else if (deltaX > 0f)
        {
            _curIndex--;
        }

        GoToPosition(_curIndex, 10f);
    }

    /// <summary>
    /// Null-safe count, so it still answers 0 after OnDestroy has set the list to null;
    /// GetStageCount below does not check for null.
    /// </summary>
    public int GetCount()
    {
        if (_listItems != null)
            return _listItems.Count;
        else
            return 0;
    }

    /// <summary>
    /// Order matters: the index is refreshed first so _updateAction listeners and the cards all see
    /// the chapter the panel now rests on.
    /// </summary>
    public void UpdatePosition()
    {
        _curIndex = GetCurrentIndex();

        if (_updateAction != null)
            _updateAction();

        _scroll.UpdateCurrentPosition();
        UpdateStagePosition();
    }

    /// <summary>
    /// Tells each live card in the scroll's item list to update itself for the new scroll position.
    /// </summary>
    public void UpdateStagePosition()
    {
        foreach (HorizontalStage card in _scroll.mList)
            card.OnUpdatePosition();
    }

    public void InitButtonAnim()
    {
        foreach (HorizontalStage card in _scroll.mList)
            card.InitButtonAnim();
    }

    public int GetStageCount()
    {
        return _listItems.Count;
    }

    /// <summary>
    /// Adds up each chapter's own level count; an empty list gives 0.
    /// </summary>
    public int GetLevelCount()
    {
        if (_listItems.Count == 0)
            return 0;

        int lvCount = 0;
        foreach (HorizontalStageData stageData in _listItems)
            lvCount += stageData.GetLevelCount();

        return lvCount;
    }

    /// <summary>
    /// Turns a level number into a chapter index. For Bonus and Treasure levels the index is the
    /// offset from a fixed base, for example level 10003 gives chapter 2. Normal levels use the
    /// first chapter whose startLevel..endLevel range holds the level. Any other mode, or a level
    /// that fits no range, returns -1.
    /// </summary>
    public int GetStageIndex(int level)
    {
        int index = -1;

        GameMode mode = LPCommon.instance.GetGameModeByLevel(level);
		if (mode == GameMode.Bonus)
		{
            index = level - 10001;
		}
        else if(mode == GameMode.Treasure)
        {
            index = level - 40001;
        }
		else if (mode == GameMode.Normal)
		{
            foreach (HorizontalStageData stageData in _listItems)
			{
				if (level >= stageData.startLevel && level <= stageData.endLevel)
				{
					index = stageData.index;
					break;
				}
			}
		}

        // A miss is reported through SendNeloLog for every mode except Event, so Event levels can
        // return -1 quietly.
        if((mode != GameMode.Event) && (index == -1))
        {
            LineSDKController.instance.SendNeloLog("GetStageIndex", "Mode = "+mode+", Level = "+level+", Count =  "+_listItems.Count, 2, 4);
        }
        return index;
    }

    public int GetCurrentIndex()
    {
        if (_scroll == null || _listItems == null || _listItems.Count == 0)
            return -1;

        // Adds half a page before dividing so the result rounds to the nearest page: a clip offset
        // of 1000 gives (1000 + 320) / 640 = 2.06, so page 2. A small negative offset such as -400
        // gives -0.125, which the int cast truncates to 0.
        int index = (int)((_scroll.panel.clipOffset.x + CHAPTER_SIZE / 2) / CHAPTER_SIZE);
        // Keeps the result a valid list index even when the panel is pulled past either end.
        index = Mathf.Clamp(index, 0, _listItems.Count - 1);
        return index;
    }

    public HorizontalStageData GetCurrentStageData()
    {
        int index = GetCurrentIndex();
        // Returns null only when GetCurrentIndex reports -1, which happens when the scroll or the
        // list is missing or empty.
        return index != -1 ? _listItems[index] : null;
    }

	public HorizontalStageData GetCurrentStage()
	{
		int index = GetCurrentIndex();
		return index != -1 ? _listItems[index] : null;
	}

	/// <summary>
	/// Out-of-range indexes, negative ones included, give null instead of throwing.
	/// </summary>
	public HorizontalStageData GetStageData(int index)
	{
		if (index >= 0 && index < _listItems.Count)
			return _listItems[index];

		return null;
	}

    public void OnDestroy()
    {
        // RemoveAll must run before _listItems is set to null below, since it clears that list.
        RemoveAll();
        instance = null;

        _stageListItem = null;
        _scroll = null;
        _updateAction = null;
        _leftArrow = null;
        _rightArrow = null;
        _leftButton = null;
        _rightButton = null;
        _panel = null;

        _spring = null;

        _listItems = null;
    }

    /// <summary>
    /// Rebuilds _dicLevel and maxLevel from the loaded chapters; existing dictionary keys are
    /// overwritten, not removed first. maxLevel starts at 1, so an empty list still leaves it at 1.
    /// </summary>
    void UpdateLevelInfo()
    {
        maxLevel = 1;
        foreach (HorizontalStageData stageData in _listItems)
        {
            for (int i = 0; i < stageData.levelCount; ++i)
			{
				LevelData levelData = stageData.lstLevel[i];
                _dicLevel[levelData.level] = i;
				maxLevel = Mathf.Max(maxLevel, levelData.level);
			}
            // The bonus entry gets slot levelCount, one past the last normal level; for a chapter
            // with 15 levels it is stored as 15.
            if(stageData.bonus != null)
                 _dicLevel[stageData.bonus.level] = stageData.levelCount;
        }
    }

    /// <summary>
    /// Renumbers each chapter's index to its list position; GetStageIndex, GotoGate and OpenStage
    /// all match cards by this field.
    /// </summary>
    public void UpdateStageIndex()
    {
        for (int i = 0; i < _listItems.Count; i++)
            _listItems[i].index = i;
    }

    /// <summary>
    /// Applies the server's lobby state. An empty list returns at once. Otherwise the list is
    /// trimmed to the open chapters first, so the trimmed chapters never enter _dicLevel. It then
    /// works out the player's progress, chooses the level to select and passes the message to every
    /// chapter.
    /// </summary>
    public void SetUserStageLobbyInfo(RES_V210_LobbyInfo msg)
    {
        if (_listItems.Count == 0) return;

        CheckValidStage();
        UpdateLevelInfo();

        LPCommon.instance.curLevel = (int)msg.currentLevelId;

        int maxKey = 0;
        // Finds the highest played level, skipping keys above 10000. For keys 1 to 12 plus 10001,
        // maxKey is 12 and the user level becomes 13.
        foreach (ushort key in msg.levelPlayInfo.Keys)
        {
            if(key > 10000)
                continue;

            maxKey = Mathf.Max((int)key, maxKey);
        }

        GrowthyController.userLevel = maxKey + 1;

        Logger.Log("SetUserStageLobbyInfo maxKey = " + maxKey);

        LPCommon.PlayInfo playInfo = LPCommon.instance.playInfo[GameMode.Normal];
        // If a level was just completed and it is the highest played one, the level after it has
        // just been unlocked and is recorded as lastUnlockLevel. Otherwise lastLevel moves to the
        // next unplayed level and -1 marks that nothing was newly unlocked.
        if (playInfo.isCompleteLevel && playInfo.lastLevel == maxKey)
        {
            playInfo.lastUnlockLevel = maxKey + 1;
        }
        else
        {
            playInfo.lastLevel = maxKey + 1;
            playInfo.lastUnlockLevel = -1;
        }

        LPCommon.instance.lastUnlockStage = (int)msg.lastUnlockChapterId;

        // The selected level falls back in three steps: the map ID of the game being started, then
        // lastLevel, then the highest known level. Each is used only if _dicLevel knows it.
        if (_dicLevel.ContainsKey(LPCommon.instance.startGameInfo.mapID))
            playInfo.selectLevel = LPCommon.instance.startGameInfo.mapID;
        else if (_dicLevel.ContainsKey(playInfo.lastLevel))
			playInfo.selectLevel = playInfo.lastLevel;
		else
			playInfo.selectLevel = maxLevel;

        Logger.Log("lastLevel = " + playInfo.lastLevel + ", levelPlayInfo.Count = " + msg.levelPlayInfo.Count);
        for (int i = 0; i < _listItems.Count; i++)
            _listItems[i].SetUserStageLobbyInfo(msg);
    }

    /// <summary>
    /// Price entries are looked up by list position, so they must be sent after any trimming or
    /// reordering of the list; chapters with no entry keep their old prices.
    /// </summary>
    public void SetStageOpenPriceInfo(RES_StageOpenPriceInfo msg)
    {
        if (_listItems.Count == 0) return;

        STAGE_OPEN_PRICEINFO_LIST list = null;
        for (int i = 0; i < _listItems.Count; i++)
        {
            if(msg.mapStageOpenPrice.TryGetValue(i, out list))
                _listItems[i].SetStageOpenPriceInfo(list);   
        }
    }

    /// <summary>
    /// Resets the scroll to the start, then gives it one item per chapter with a fill callback that
    /// binds the chapter data and marks the last chapter. This must follow Read and the server
    /// setup, because it scrolls using lastLevel, selectLevel and isCompleteLevel.
    /// </summary>
    public void InitStageList()
    {
        _scroll.transform.localPosition = Vector3.zero;
        _scroll.panel.clipOffset = Vector2.zero;

        if (NewStageLevelTool.instance == null)
        {
            // Outside the editing tool, items get only a fill callback; stageItem._controller is
            // set the first time a pooled item is filled.
            _scroll.Init(_listItems.Count,
                                (item, index) =>
            {
                if (index < _listItems.Count)
                {
                    HorizontalStage stageItem = item as HorizontalStage;
                    if(stageItem._controller == null)
                        stageItem._controller = this;
                    stageItem.SetStageData(_listItems[index], index == _listItems.Count - 1, _isLevelView);
                }
            }, null);
        }
        else
        {
            // With NewStageLevelTool present, a second callback also lets each item save its
            // edited data back through SaveStageData.
            _scroll.Init(_listItems.Count,
                        (item, index) =>
            {
                if (index < _listItems.Count)
                {
                    HorizontalStage stageItem = item as HorizontalStage;
                    if(stageItem._controller == null)
                        stageItem._controller = this;
                    stageItem.SetStageData(_listItems[index], index == _listItems.Count - 1, _isLevelView); 
                }
            },
                        (item, index) =>
            {
                if (index < _listItems.Count)
                {
                    HorizontalStage stageItem = item as HorizontalStage;
                    stageItem.SaveStageData();
                }
            });
        }

		LPCommon.PlayInfo playInfo = LPCommon.instance.playInfo[GameMode.Normal];
        if (NewStageLevelTool.instance == null)
        {
             Logger.Log("lastUnlockLevel = " + playInfo.lastUnlockLevel + ", selectLevel = " + playInfo.selectLevel);
            // lastUnlockLevel of -1 means nothing was newly unlocked, so the view centers on the
            // selected level; otherwise it centers on lastLevel, the chapter holding the newly
            // opened level.
            if (playInfo.lastUnlockLevel == -1)
                SetScrollPosition(GetStageIndex(playInfo.selectLevel), _listItems.Count);
            else
                SetScrollPosition(GetStageIndex(playInfo.lastLevel), _listItems.Count);
        }

        // Shifts the current UTC time by nine hours and compares only the day of the month with
        // the login time. If they differ, a forced dialog sends the player back to login and the
        // method returns early.
        DateTime current = DateTime.UtcNow.AddHours(9f);
        TimeSpan span = current - LPCommon.instance._loginTime;
        if(current.Day != LPCommon.instance._loginTime.Day)
        {
            LPCommonDialog.ShowForcedOkay(Localization.Get("cm_goto_title_for_reward"), () =>
            {
                LPCommon.instance.GotoLogin();
            }, null);

            // The early return skips the completion step below, so isCompleteLevel stays set.
            return;
        }

		// After a level is completed, each card gets a chance to move to the next level. The flag
		// is then cleared so later calls do not repeat this.
		if (playInfo.isCompleteLevel)
        {
            foreach (HorizontalStage card in _scroll.mList)
				card.CheckMoveLevel();

			playInfo.isCompleteLevel = false;
		}
    }

    /// <summary>
    /// Appends a chapter, ignoring one that is already in the list; with no argument a blank
    /// chapter is created. Every call refreshes the scroll and the current index, so Read pays this
    /// cost once per chapter.
    /// </summary>
    public void AddStage(HorizontalStageData stageData = null)
    {
        if (_listItems.Contains(stageData)) return;

        if (stageData == null)
            stageData = new HorizontalStageData();
        // Intro textures are only loaded while NewStageLevelTool is present; otherwise
        // introTexture is left unchanged.
        if (stageData.intro != string.Empty)
            if (NewStageLevelTool.instance != null)
            	stageData.introTexture = NewStageLevelTool.instance.GetIntroTexture(stageData.intro);

        _listItems.Add(stageData);

        UpdateStage();
        UpdatePosition();
    }

    public void InsertStageBeforeComingSoon(HorizontalStageData stageData = null)
    {
        if (_listItems.Contains(stageData)) return;

        if (stageData == null)
            stageData = new HorizontalStageData();

        // Inserts just before the last entry so the final chapter stays last: with 5 chapters the
        // new one goes to index 4 and the old last one moves to 5. An empty list inserts at 0.
        int lastNormalStageIndex = Mathf.Max(_listItems.Count - 1, 0);
        _listItems.Insert(lastNormalStageIndex, stageData);

        UpdateStage();
        UpdatePosition();
    }

    /// <summary>
    /// Removes the chapter at index when it is in range and then always refreshes. If the removed
    /// chapter was at or past the new end, the view springs back to the new last chapter.
    /// </summary>
    public void RemoveStage(int index)
	{
        Logger.Log("RemoveStage index = "+index+", Count = "+_listItems.Count);
		if (index < _listItems.Count)
		{
			_listItems.RemoveAt(index);
            Logger.Log("Removed");
		}

        UpdateStage();
        if (index > 0 && index >= _listItems.Count)
		    GoToPosition(_listItems.Count - 1, 10f);
		UpdatePosition();
	}

    public void UpdateStage()
    {
        // Resizes the scroll's item count to match the list, so it must follow every add, insert
        // or remove.
        _scroll.UpdateItem(_listItems.Count);
    }

    /// <summary>
    /// Redraws a single item; indexes at or past the end are ignored.
    /// </summary>
    public void UpdateStageByIndex(int index)
    {
        if (_listItems.Count <= index)
            return;

		_scroll.UpdateItemByIndex(index);
    }
    
    public void SaveStage()
    {
        _scroll.SaveItem();
    }

    /// <summary>
    /// Empties the chapter list and asks Unity to unload assets that nothing refers to anymore,
    /// such as intro textures of the dropped chapters.
    /// </summary>
    public void RemoveAll()
    {
        _listItems.Clear();
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Swaps the chapter with its left neighbour by removing it and inserting it one slot earlier.
    /// It does nothing for the first chapter or when fewer than two chapters exist. The chapters'
    /// index fields are not renumbered here.
    /// </summary>
    public void MoveStageLeft(int index)
    {
        if (_listItems.Count < 2 || index == 0)
            return;

        int newIndex = index - 1;
        HorizontalStageData temp = _listItems[index];
        _listItems.RemoveAt(index);
        _listItems.Insert(newIndex, temp);

        _scroll.UpdateItem();

        UpdatePosition();
    }

    /// <summary>
    /// Mirror of MoveStageLeft: moves the chapter one slot right and does nothing for the last
    /// chapter.
    /// </summary>
    public void MoveStageRight(int index)
    {
        if (_listItems.Count < 2 || index >= _listItems.Count - 1)
            return;

        int newIndex = index + 1;
        HorizontalStageData temp = _listItems[index];
        _listItems.RemoveAt(index);
        _listItems.Insert(newIndex, temp);

        _scroll.UpdateItem();

        UpdatePosition();
    }

    // 저장된 당시 최대 층수에 맞게 스크롤 위치를 잡아줌.
    void SetScrollPosition(int curStage, int maxStage)
    {
        _scroll.ResetPosition();
        float screenWidthOver2 = _scroll.panel.GetViewSize().x / 2;
        float offX = 0;

        // Centers page curStage in the view, clamped to the scrollable range. With a 640-wide
        // view, curStage 3 and 5 chapters: 1920 - 320 + 320 = 1920, within [0, 3200 - 640 = 2560].
        // A curStage of -1 from a failed lookup clamps to 0.
        offX = Mathf.Clamp(curStage * CHAPTER_SIZE - screenWidthOver2 + 320, 0, maxStage * CHAPTER_SIZE - _scroll.panel.GetViewSize().x);
        // The panel's position and its clip offset are moved by equal and opposite amounts so the
        // content appears to scroll without the clip region leaving the screen.
        _scroll.transform.localPosition = new Vector2(-offX, 0f);
        _scroll.panel.clipOffset = new Vector2(offX, 0f);

        UpdatePosition();
    }

    /// <summary>
    /// Stores the view mode that the fill callback passes to every card, then redraws all items and
    /// their positions.
    /// </summary>
    public void SelectView(bool isLevelView)
    {
        _isLevelView = isLevelView;
        UpdateStage();
        UpdateStagePosition();
    }

    /// <summary>
    /// 리스폰스된 값과 실제 데이터의 챕터 인덱스를 검증
    /// </summary>
    public void CheckValidStage()
    {
        // The last list entry is not an open chapter, so the list should hold maxOpenChapter + 1
        // entries. For 10 entries and maxOpenChapter 5, 4 entries starting at index 5 are removed,
        // which keeps indexes 0 to 4 and the old final entry. If the list is already shorter,
        // nothing is removed and maxOpenChapter is lowered to match.
        if (LPCommon.instance.maxOpenChapter != _listItems.Count - 1)
        {
            int offsetChaptor = _listItems.Count - LPCommon.instance.maxOpenChapter - 1;
            if (offsetChaptor > 0)
                _listItems.RemoveRange(LPCommon.instance.maxOpenChapter, offsetChaptor);
            LPCommon.instance.maxOpenChapter = _listItems.Count - 1; // ChapterNone 추가
        }

        UpdateStageIndex();

        // Takes the end level of the second-to-last entry, the last real chapter, so at least two
        // entries must remain.
        LPCommon.instance.stageInfo.lastMapID = _listItems[_listItems.Count - 2].endLevel;
    }

    /// <summary>
    /// Rebuilds the whole chapter list from the binary StageInfo data, which must be read field for
    /// field in the same order Write writes it. Mission types come from the UnifiedMapInfo JSON
    /// when that asset loads; otherwise levels keep their default type.
    /// </summary>
    public void Read()
    {
        Logger.Log("Read");
        TextAsset textAsset = LPDownload.instance.Load(LPDownload.eResourceType.MAPDATA, "UnifiedMapInfo") as TextAsset;
        List<object> levels = null;
        if (textAsset != null)
        {
            var map = (Dictionary<string, object>)Json.Deserialize(textAsset.text);

            object level = null;
            // levels is the JSON array indexed by level number minus one, so entry 0 describes
            // level 1.
            if (map.TryGetValue("levels", out level))
                levels = (List<object>)level;
        }

        BinaryReader reader;
        Stream inputStream = null;
        try
        {
            // The editing tool reads the file straight from the project folder so it sees its
            // latest save; otherwise the copy bundled under Resources is used.
            if (NewStageLevelTool.instance != null)
            {
                var bytes = File.ReadAllBytes("Assets/Resources/StageData/StageInfo.bytes");
                inputStream = new MemoryStream(bytes);
            }
            else
            {
                TextAsset t1 = Resources.Load("StageData/StageInfo") as TextAsset;
                inputStream = new MemoryStream(t1.bytes);
            }

            reader = new BinaryReader(inputStream);
        }
        catch (IOException e)
        {
            Logger.Log(e.Message + "\n Cannot open file.");
            return;
        }

        try
        {
            // The old list is cleared before parsing; if a read fails midway, the chapters parsed
            // before the failure stay in the list.
            RemoveAll();

            int count = reader.ReadInt32();
            int lastMapID = 0;
            for (int j = 0; j < count; j++)
            {
                HorizontalStageData sd = new HorizontalStageData();
                sd.chapter = reader.ReadString();
                sd.title = reader.ReadString();
                // Each color channel is stored as a single byte, three for the title color and
                // three for its shadow.
                sd.titleColor.r = reader.ReadByte();
                sd.titleColor.g = reader.ReadByte();
                sd.titleColor.b = reader.ReadByte();

                sd.titleShadow.r = reader.ReadByte();
                sd.titleShadow.g = reader.ReadByte();
                sd.titleShadow.b = reader.ReadByte();

                sd.intro = reader.ReadString();
                sd.index = reader.ReadInt32();

                // Gate and bonus blocks are optional: a boolean flag comes first and the block's
                // fields follow only when it is true.
                bool existGate = reader.ReadBoolean();
                if (existGate == true)
                {
                    GateData gd = new GateData();
                    gd.spriteName = reader.ReadString();
                    gd.pos.x = reader.ReadSingle();
                    gd.pos.y = reader.ReadSingle();
                    gd.pos.z = reader.ReadSingle();
                    gd.depth = reader.ReadInt32();
                    gd.value = reader.ReadSingle();
                    sd.gate = gd;
                }

                bool existBonus = reader.ReadBoolean();
                if (existBonus == true)
                {
                    BonusData bd = new BonusData();
                    bd.level = reader.ReadInt32();
                    bd.spriteName = reader.ReadString();
                    bd.pos.x = reader.ReadSingle();
                    bd.pos.y = reader.ReadSingle();
                    bd.pos.z = reader.ReadSingle();
                    bd.rotate.x = reader.ReadSingle();
                    bd.rotate.y = reader.ReadSingle();
                    bd.rotate.z = reader.ReadSingle();
                    bd.depth = reader.ReadInt32();
                    bd.flip = (UISprite.Flip)reader.ReadInt32();
                    bd.direction = (HorizontalBonus.RoadDirection)reader.ReadInt32();
                    sd.bonus = bd;
                }

                int lvCount = reader.ReadInt32();
                for (int k = 0; k < lvCount; k++)
                {
                    LevelData ld = new LevelData();
                    ld.level = reader.ReadInt32();
                    // A level gets its mission type only if the JSON array is long enough to hold
                    // its entry; the condition string is parsed as a MissionType name.
                    if(levels != null && levels.Count >= ld.level)
                    {
                        var map = (Dictionary<string, object>)levels[ld.level - 1];
                        string condition = (string)map["condition"];
                        ld.type = (MissionType)EnumHelper.Parse(typeof(MissionType), condition);
                    }
                    ld.spriteName = reader.ReadString();
                    ld.pos.x = reader.ReadSingle();
                    ld.pos.y = reader.ReadSingle();
                    ld.pos.z = reader.ReadSingle();
                    ld.depth = reader.ReadInt32();
                    ld.value = reader.ReadSingle();
                    sd.lstLevel.Add(ld);
                }

                // After the levels come ten more counted lists in fixed order: roads, decorations,
                // backgrounds, intro decorations, animations, intro animations, sprites, intro
                // sprites, balloons and intro balloons. Each list starts with its own Int32 count.
                lvCount = reader.ReadInt32();
                for (int k = 0; k < lvCount; k++)
                {
                    RoadData rd = new RoadData();
                    rd.category = reader.ReadInt32();
                    rd.prefix = reader.ReadString();
                    rd.pos.x = reader.ReadSingle();
                    rd.pos.y = reader.ReadSingle();
                    rd.pos.z = reader.ReadSingle();
                    rd.width = reader.ReadSingle();
                    sd.lstRoad.Add(rd);
                }

                lvCount = reader.ReadInt32();
                for (int k = 0; k < lvCount; k++)
                {
                    DecoData dd = new DecoData();
                    dd.spriteName = reader.ReadString();
                    dd.pos.x = reader.ReadSingle();
                    dd.pos.y = reader.ReadSingle();
                    dd.pos.z = reader.ReadSingle();
                    dd.scale.x = reader.ReadSingle();
                    dd.scale.y = reader.ReadSingle();
                    dd.scale.z = reader.ReadSingle();
                    dd.rotate.x = reader.ReadSingle();
                    dd.rotate.y = reader.ReadSingle();
                    dd.rotate.z = reader.ReadSingle();
                    dd.depth = reader.ReadInt32();
                    dd.flip = (UISprite.Flip)reader.ReadInt32();
                    sd.lstDeco.Add(dd);
                }

                lvCount = reader.ReadInt32();
                for (int k = 0; k < lvCount; k++)
                {
                    DecoData dd = new DecoData();
                    dd.spriteName = reader.ReadString();
                    dd.pos.x = reader.ReadSingle();
                    dd.pos.y = reader.ReadSingle();
                    dd.pos.z = reader.ReadSingle();
                    dd.scale.x = reader.ReadSingle();
                    dd.scale.y = reader.ReadSingle();
                    dd.scale.z = reader.ReadSingle();
                    dd.rotate.x = reader.ReadSingle();
                    dd.rotate.y = reader.ReadSingle();
                    dd.rotate.z = reader.ReadSingle();
                    dd.depth = reader.ReadInt32();
                    dd.flip = (UISprite.Flip)reader.ReadInt32();
                    sd.lstBG.Add(dd);
                }

                lvCount = reader.ReadInt32();
                for (int k = 0; k < lvCount; k++)
                {
                    DecoData dd = new DecoData();
                    dd.spriteName = reader.ReadString();
                    dd.pos.x = reader.ReadSingle();
                    dd.pos.y = reader.ReadSingle();
                    dd.pos.z = reader.ReadSingle();
                    dd.scale.x = reader.ReadSingle();
                    dd.scale.y = reader.ReadSingle();
                    dd.scale.z = reader.ReadSingle();
                    dd.rotate.x = reader.ReadSingle();
                    dd.rotate.y = reader.ReadSingle();
                    dd.rotate.z = reader.ReadSingle();
                    dd.depth = reader.ReadInt32();
                    dd.flip = (UISprite.Flip)reader.ReadInt32();
                    sd.lstIntroDeco.Add(dd);
                }

                lvCount = reader.ReadInt32();
                for (int k = 0; k < lvCount; k++)
                {
                    AniData dd = new AniData();
                    dd.spriteName = reader.ReadString();
                    dd.pos.x = reader.ReadSingle();
                    dd.pos.y = reader.ReadSingle();
                    dd.pos.z = reader.ReadSingle();
                    dd.scale.x = reader.ReadSingle();
                    dd.scale.y = reader.ReadSingle();
                    dd.scale.z = reader.ReadSingle();
                    dd.rotate.x = reader.ReadSingle();
                    dd.rotate.y = reader.ReadSingle();
                    dd.rotate.z = reader.ReadSingle();
                    dd.depth = reader.ReadInt32();
                    dd.flip = (UISprite.Flip)reader.ReadInt32();
                    dd.aniState = reader.ReadString();
                    dd.pivot = (UIWidget.Pivot)reader.ReadInt32();
                    dd.speed = reader.ReadSingle();
                    sd.lstAni.Add(dd);
                }

                lvCount = reader.ReadInt32();
                for (int k = 0; k < lvCount; k++)
                {
                    AniData dd = new AniData();
                    dd.spriteName = reader.ReadString();
                    dd.pos.x = reader.ReadSingle();
                    dd.pos.y = reader.ReadSingle();
                    dd.pos.z = reader.ReadSingle();
                    dd.scale.x = reader.ReadSingle();
                    dd.scale.y = reader.ReadSingle();
                    dd.scale.z = reader.ReadSingle();
                    dd.rotate.x = reader.ReadSingle();
                    dd.rotate.y = reader.ReadSingle();
                    dd.rotate.z = reader.ReadSingle();
                    dd.depth = reader.ReadInt32();
                    dd.flip = (UISprite.Flip)reader.ReadInt32();
                    dd.aniState = reader.ReadString();
                    dd.pivot = (UIWidget.Pivot)reader.ReadInt32();
                    dd.speed = reader.ReadSingle();
                    sd.lstIntroAni.Add(dd);
                }

                lvCount = reader.ReadInt32();
                for (int k = 0; k < lvCount; k++)
                {
                    SpriteData dd = new SpriteData();
                    dd.spriteName = reader.ReadString();
                    dd.pos.x = reader.ReadSingle();
                    dd.pos.y = reader.ReadSingle();
                    dd.pos.z = reader.ReadSingle();
                    dd.scale.x = reader.ReadSingle();
                    dd.scale.y = reader.ReadSingle();
                    dd.scale.z = reader.ReadSingle();
                    dd.rotate.x = reader.ReadSingle();
                    dd.rotate.y = reader.ReadSingle();
                    dd.rotate.z = reader.ReadSingle();
                    dd.depth = reader.ReadInt32();
                    dd.flip = (UISprite.Flip)reader.ReadInt32();
                    dd.fps = reader.ReadInt32();
                    sd.lstSprite.Add(dd);
                }

                lvCount = reader.ReadInt32();
                for (int k = 0; k < lvCount; k++)
                {
                    SpriteData dd = new SpriteData();
                    dd.spriteName = reader.ReadString();
                    dd.pos.x = reader.ReadSingle();
                    dd.pos.y = reader.ReadSingle();
                    dd.pos.z = reader.ReadSingle();
                    dd.scale.x = reader.ReadSingle();
                    dd.scale.y = reader.ReadSingle();
                    dd.scale.z = reader.ReadSingle();
                    dd.rotate.x = reader.ReadSingle();
                    dd.rotate.y = reader.ReadSingle();
                    dd.rotate.z = reader.ReadSingle();
                    dd.depth = reader.ReadInt32();
                    dd.flip = (UISprite.Flip)reader.ReadInt32();
                    dd.fps = reader.ReadInt32();
                    sd.lstIntroSprite.Add(dd);
                }

                lvCount = reader.ReadInt32();
                for (int k = 0; k < lvCount; k++)
                {
                    BalloonData dd = new BalloonData();
                    dd.spriteName = reader.ReadString();
                    dd.pos.x = reader.ReadSingle();
                    dd.pos.y = reader.ReadSingle();
                    dd.pos.z = reader.ReadSingle();
                    dd.scale.x = reader.ReadSingle();
                    dd.scale.y = reader.ReadSingle();
                    dd.scale.z = reader.ReadSingle();
                    dd.rotate.x = reader.ReadSingle();
                    dd.rotate.y = reader.ReadSingle();
                    dd.rotate.z = reader.ReadSingle();
                    dd.depth = reader.ReadInt32();
                    dd.flip = (UISprite.Flip)reader.ReadInt32();
                    dd.width = reader.ReadInt32();
                    dd.height = reader.ReadInt32();
                    dd.text = reader.ReadString();
                    dd.size = reader.ReadInt32();
                    sd.lstBalloon.Add(dd);
                }

                lvCount = reader.ReadInt32();
                for (int k = 0; k < lvCount; k++)
                {
                    BalloonData dd = new BalloonData();
                    dd.spriteName = reader.ReadString();
                    dd.pos.x = reader.ReadSingle();
                    dd.pos.y = reader.ReadSingle();
                    dd.pos.z = reader.ReadSingle();
                    dd.scale.x = reader.ReadSingle();
                    dd.scale.y = reader.ReadSingle();
                    dd.scale.z = reader.ReadSingle();
                    dd.rotate.x = reader.ReadSingle();
                    dd.rotate.y = reader.ReadSingle();
                    dd.rotate.z = reader.ReadSingle();
                    dd.depth = reader.ReadInt32();
                    dd.flip = (UISprite.Flip)reader.ReadInt32();
                    dd.width = reader.ReadInt32();
                    dd.height = reader.ReadInt32();
                    dd.text = reader.ReadString();
                    dd.size = reader.ReadInt32();
                    sd.lstIntroBalloon.Add(dd);
                }

                // The level range comes last in each chapter record; GetStageIndex and
                // UpdateLevelInfo depend on it.
                sd.startLevel = reader.ReadInt32();
                sd.endLevel = reader.ReadInt32();

                // lastMapID tracks the highest end level over all chapters, not just the last one
                // read.
                AddStage(sd);
                lastMapID = Mathf.Max(lastMapID, sd.endLevel);
            }
            // Indexes read from the file are replaced by list positions.
            UpdateStageIndex();
            LPCommon.instance.stageInfo.lastMapID = lastMapID;

            if (NewStageLevelTool.instance)
                NewStageLevelTool.instance.history = "Load is succeeded.";
        }
        catch (IOException e)
        {
            if (NewStageLevelTool.instance)
                NewStageLevelTool.instance.history = "[FF0000]Load is failed.";
            Logger.Log(e.Message + "\n Cannot read from file.");
            return;
        }

        reader.Close();

        Logger.Log("Read Done");
    }

    /// <summary>
    /// Writes the chapter list into the project's StageInfo.bytes, replacing any existing file, in
    /// exactly the field order Read expects. It then writes the lobby summary JSON. If creating the
    /// file fails, nothing is written.
    /// </summary>
    public void Write()
    {
        Logger.Log("Write");
        BinaryWriter writer;
        try
        {
            writer = new BinaryWriter(new FileStream("Assets/Resources/StageData/StageInfo.bytes", FileMode.Create));
        }
        catch (IOException e)
        {
            Logger.Log(e.Message + "\n Cannot create file.");
            return;
        }

        try
        {
            int count = GetStageCount();
            writer.Write(count);

            for (int i = 0; i < count; i++)
            {
                HorizontalStageData sd = GetStageData(i);
                if (sd != null)
                {
                    writer.Write(sd.chapter);
                    writer.Write(sd.title);

                    // Read takes these back with ReadByte, so each channel must be a one-byte
                    // value for the two sides to stay aligned.
                    writer.Write(sd.titleColor.r);
                    writer.Write(sd.titleColor.g);
                    writer.Write(sd.titleColor.b);

                    writer.Write(sd.titleShadow.r);
                    writer.Write(sd.titleShadow.g);
                    writer.Write(sd.titleShadow.b);

                    writer.Write(sd.intro);
                    writer.Write(sd.index);

                    // Written as a boolean flag followed by the block only when present, matching
                    // the optional blocks in Read.
                    bool existGate = sd.gate != null;
                    writer.Write(existGate);
                    if (existGate == true)
                    {
                        GateData gd = sd.gate;
                        writer.Write(gd.spriteName);
                        writer.Write(gd.pos.x);
                        writer.Write(gd.pos.y);
                        writer.Write(gd.pos.z);
                        writer.Write(gd.depth);
                        writer.Write(gd.value);
                    }

                    bool existBonus = sd.bonus != null;
                    writer.Write(existBonus);
                    if (existBonus == true)
                    {
                        BonusData bd = sd.bonus;
                        writer.Write(bd.level);
                        writer.Write(bd.spriteName);
                        writer.Write(bd.pos.x);
                        writer.Write(bd.pos.y);
                        writer.Write(bd.pos.z);
                        writer.Write(bd.rotate.x);
                        writer.Write(bd.rotate.y);
                        writer.Write(bd.rotate.z);
                        writer.Write(bd.depth);
                        writer.Write((int)bd.flip);
                        writer.Write((int)bd.direction);
                    }

                    // Only the level data fields are saved here; mission type is not stored and
                    // comes from the JSON again on Read.
                    writer.Write(sd.lstLevel.Count);
                    for (int k = 0; k < sd.lstLevel.Count; k++)
                    {
                        LevelData ld = sd.lstLevel[k];
                        writer.Write(ld.level);
                        writer.Write(ld.spriteName);
                        writer.Write(ld.pos.x);
                        writer.Write(ld.pos.y);
                        writer.Write(ld.pos.z);
                        writer.Write(ld.depth);
                        writer.Write(ld.value);
                    }

                    writer.Write(sd.lstRoad.Count);
                    for (int k = 0; k < sd.lstRoad.Count; k++)
                    {
                        RoadData rd = sd.lstRoad[k];
                        writer.Write(rd.category);
                        writer.Write(rd.prefix);
                        writer.Write(rd.pos.x);
                        writer.Write(rd.pos.y);
                        writer.Write(rd.pos.z);
                        writer.Write(rd.width);
                    }

                    writer.Write(sd.lstDeco.Count);
                    for (int k = 0; k < sd.lstDeco.Count; k++)
                    {
                        DecoData dd = sd.lstDeco[k];
                        writer.Write(dd.spriteName);
                        writer.Write(dd.pos.x);
                        writer.Write(dd.pos.y);
                        writer.Write(dd.pos.z);
                        writer.Write(dd.scale.x);
                        writer.Write(dd.scale.y);
                        writer.Write(dd.scale.z);
                        writer.Write(dd.rotate.x);
                        writer.Write(dd.rotate.y);
                        writer.Write(dd.rotate.z);
                        writer.Write(dd.depth);
                        writer.Write((int)dd.flip);
                    }

                    writer.Write(sd.lstBG.Count);
                    for (int k = 0; k < sd.lstBG.Count; k++)
                    {
                        DecoData dd = sd.lstBG[k];
                        writer.Write(dd.spriteName);
                        writer.Write(dd.pos.x);
                        writer.Write(dd.pos.y);
                        writer.Write(dd.pos.z);
                        writer.Write(dd.scale.x);
                        writer.Write(dd.scale.y);
                        writer.Write(dd.scale.z);
                        writer.Write(dd.rotate.x);
                        writer.Write(dd.rotate.y);
                        writer.Write(dd.rotate.z);
                        writer.Write(dd.depth);
                        writer.Write((int)dd.flip);
                    }

                    writer.Write(sd.lstIntroDeco.Count);
                    for (int k = 0; k < sd.lstIntroDeco.Count; k++)
                    {
                        DecoData dd = sd.lstIntroDeco[k];
                        writer.Write(dd.spriteName);
                        writer.Write(dd.pos.x);
                        writer.Write(dd.pos.y);
                        writer.Write(dd.pos.z);
                        writer.Write(dd.scale.x);
                        writer.Write(dd.scale.y);
                        writer.Write(dd.scale.z);
                        writer.Write(dd.rotate.x);
                        writer.Write(dd.rotate.y);
                        writer.Write(dd.rotate.z);
                        writer.Write(dd.depth);
                        writer.Write((int)dd.flip);
                    }

                    writer.Write(sd.lstAni.Count);
                    for (int k = 0; k < sd.lstAni.Count; k++)
                    {
                        AniData dd = sd.lstAni[k];
                        writer.Write(dd.spriteName);
                        writer.Write(dd.pos.x);
                        writer.Write(dd.pos.y);
                        writer.Write(dd.pos.z);
                        writer.Write(dd.scale.x);
                        writer.Write(dd.scale.y);
                        writer.Write(dd.scale.z);
                        writer.Write(dd.rotate.x);
                        writer.Write(dd.rotate.y);
                        writer.Write(dd.rotate.z);
                        writer.Write(dd.depth);
                        writer.Write((int)dd.flip);
                        writer.Write(dd.aniState);
                        writer.Write((int)dd.pivot);
                        writer.Write(dd.speed);
                    }

                    writer.Write(sd.lstIntroAni.Count);
                    for (int k = 0; k < sd.lstIntroAni.Count; k++)
                    {
                        AniData dd = sd.lstIntroAni[k];
                        writer.Write(dd.spriteName);
                        writer.Write(dd.pos.x);
                        writer.Write(dd.pos.y);
                        writer.Write(dd.pos.z);
                        writer.Write(dd.scale.x);
                        writer.Write(dd.scale.y);
                        writer.Write(dd.scale.z);
                        writer.Write(dd.rotate.x);
                        writer.Write(dd.rotate.y);
                        writer.Write(dd.rotate.z);
                        writer.Write(dd.depth);
                        writer.Write((int)dd.flip);
                        writer.Write(dd.aniState);
                        writer.Write((int)dd.pivot);
                        writer.Write(dd.speed);
                    }

                    writer.Write(sd.lstSprite.Count);
                    for (int k = 0; k < sd.lstSprite.Count; k++)
                    {
                        SpriteData dd = sd.lstSprite[k];
                        writer.Write(dd.spriteName);
                        writer.Write(dd.pos.x);
                        writer.Write(dd.pos.y);
                        writer.Write(dd.pos.z);
                        writer.Write(dd.scale.x);
                        writer.Write(dd.scale.y);
                        writer.Write(dd.scale.z);
                        writer.Write(dd.rotate.x);
                        writer.Write(dd.rotate.y);
                        writer.Write(dd.rotate.z);
                        writer.Write(dd.depth);
                        writer.Write((int)dd.flip);
                        writer.Write(dd.fps);
                    }

                    writer.Write(sd.lstIntroSprite.Count);
                    for (int k = 0; k < sd.lstIntroSprite.Count; k++)
                    {
                        SpriteData dd = sd.lstIntroSprite[k];
                        writer.Write(dd.spriteName);
                        writer.Write(dd.pos.x);
                        writer.Write(dd.pos.y);
                        writer.Write(dd.pos.z);
                        writer.Write(dd.scale.x);
                        writer.Write(dd.scale.y);
                        writer.Write(dd.scale.z);
                        writer.Write(dd.rotate.x);
                        writer.Write(dd.rotate.y);
                        writer.Write(dd.rotate.z);
                        writer.Write(dd.depth);
                        writer.Write((int)dd.flip);
                        writer.Write(dd.fps);
                    }

                    writer.Write(sd.lstBalloon.Count);
                    for (int k = 0; k < sd.lstBalloon.Count; k++)
                    {
                        BalloonData dd = sd.lstBalloon[k];
                        writer.Write(dd.spriteName);
                        writer.Write(dd.pos.x);
                        writer.Write(dd.pos.y);
                        writer.Write(dd.pos.z);
                        writer.Write(dd.scale.x);
                        writer.Write(dd.scale.y);
                        writer.Write(dd.scale.z);
                        writer.Write(dd.rotate.x);
                        writer.Write(dd.rotate.y);
                        writer.Write(dd.rotate.z);
                        writer.Write(dd.depth);
                        writer.Write((int)dd.flip);
                        writer.Write(dd.width);
                        writer.Write(dd.height);
                        writer.Write(dd.text);
                        writer.Write(dd.size);
                    }

                    writer.Write(sd.lstIntroBalloon.Count);
                    for (int k = 0; k < sd.lstIntroBalloon.Count; k++)
                    {
                        BalloonData dd = sd.lstIntroBalloon[k];
                        writer.Write(dd.spriteName);
                        writer.Write(dd.pos.x);
                        writer.Write(dd.pos.y);
                        writer.Write(dd.pos.z);
                        writer.Write(dd.scale.x);
                        writer.Write(dd.scale.y);
                        writer.Write(dd.scale.z);
                        writer.Write(dd.rotate.x);
                        writer.Write(dd.rotate.y);
                        writer.Write(dd.rotate.z);
                        writer.Write(dd.depth);
                        writer.Write((int)dd.flip);
                        writer.Write(dd.width);
                        writer.Write(dd.height);
                        writer.Write(dd.text);
                        writer.Write(dd.size);
                    }

                    // The level range closes each chapter record, mirroring the last two reads in
                    // Read.
                    writer.Write(sd.startLevel);
                    writer.Write(sd.endLevel);
                }
                else
                {
                    writer.Write(0);
                    writer.Write(0);
                    writer.Write(0);
                    writer.Write(0);
                }
            }

            if (NewStageLevelTool.instance)
                NewStageLevelTool.instance.history = "Save is succeeded.";

            Logger.Log("Succeeded in saving files!!!!!");
        }
        catch (IOException e)
        {
            if (NewStageLevelTool.instance)
                NewStageLevelTool.instance.history = "[FF0000]Save is failed.";
            Logger.Log(e.Message + "\n Cannot write to file.");
            return;
        }

        writer.Close();

        // Runs only after the binary file was written and closed without an IOException.
        WriteUnifiedLobbyInfo();
	}

    /// <summary>
    /// Formats the local date as six digits, a two-digit year followed by the month and the day.
    /// </summary>
    public string GetVersion()
    {
        DateTime date = DateTime.Now;
		return date.ToString("yyMMdd");
    }

    /// <summary>
    /// Writes a JSON summary with a version string and, for each chapter except the last list
    /// entry, its one-based chapter number, level range and bonus level.
    /// </summary>
    void WriteUnifiedLobbyInfo()
    {
        string version = GetVersion();

        try
        {
            Dictionary<string, object> version_element = new Dictionary<string, object>();
            version_element["version"] = version;
            // With 6 entries this loops over indexes 0 to 4, leaving out the final entry.
            int lastNormalStageIndex = Mathf.Max(GetStageCount() - 1, 0);
            List<object> chapters = new List<object>();
            for(int i = 0; i < lastNormalStageIndex; ++i)
            {
                HorizontalStageData sd = GetStageData(i);
                Dictionary<string, object> chapter_element = new Dictionary<string, object>();
                chapter_element["chapter"] = sd.index + 1;
                chapter_element["start"] = sd.startLevel;
                chapter_element["end"] = sd.endLevel;
                // A chapter without a bonus is written with bonus 0.
                chapter_element["bonus"] = sd.bonus != null ? sd.bonus.level : 0;
                chapters.Add(chapter_element);
            }

            version_element["chapters"] = chapters;
            var name = "UnifiedLobbyInfo.txt";
            var assetPath = "Assets/Resources/StageData/" + name;
            string jsonText = Json.Serialize(version_element);
            StreamWriter writer = File.CreateText(assetPath);
            writer.Write(jsonText);
            writer.Close();
		}
		catch (IOException e)
		{
			Logger.Log(e.Message + "\n Cannot write to file.");
			return;
		}
    }

    public void OnPlayArrowSound()
    {
        Logger.Log("OnPlayArrowSound");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
    }

    /// <summary>
    /// Indexes at or past the end report unlocked rather than throwing.
    /// </summary>
    public bool IsLocked(int index)
    {
        if (_listItems.Count <= index)
            return false;

        return _listItems[index].isLocked;
    }

    /// <summary>
    /// Snaps the panel to page index, clamped to the list. The target x is -640 × index, so page 2
    /// is at -1280. If the panel is more than 10 units away it springs there and calls
    /// UpdatePosition and then next on arrival; otherwise it jumps and calls them at once.
    /// </summary>
    public void GoToPosition(int index, float strength, Action next = null)
    {
        index = Mathf.Clamp(index, 0, _listItems.Count-1);

        var pos = _scroll.transform.localPosition;
        const int h = CHAPTER_SIZE;
        var targetPos = -h * index;
        var offset = Mathf.Abs(pos.x - targetPos);
        pos.x = Mathf.Round(targetPos);
        pos.y = Mathf.Round(pos.y);

        // Example: from x = -1270 the distance to -1280 is exactly 10, so the panel jumps instead
        // of animating.
        if(offset > 10f)
        {
            SpringPanel.Begin(_scroll.gameObject, pos, strength, () =>
            {
                UpdatePosition();
                if (next != null)
                    next();

                next = null;
            });
        }
        else
        {
            _scroll.transform.localPosition = pos;
			UpdatePosition();
			if (next != null)
				next();
			next = null;
        }
    }

    /// <summary>
    /// Forwards to every live card whose chapter index matches, so only a card that is currently in
    /// the pool reacts.
    /// </summary>
    public void GotoGate(int index, Action next)
    {
        foreach (HorizontalStage card in _scroll.mList)
        {
            var stage = card.GetStageData();
            if (stage.index == index)
                card.GotoGate(next);
        }
    }

    /// <summary>
    /// While the spring animation runs, the scroll's current position is refreshed every frame so
    /// the cards follow the moving panel.
    /// </summary>
    void LateUpdate()
    {
        if (_spring.enabled)
            _scroll.UpdateCurrentPosition();
    }

    /// <summary>
    /// index is one-based here: OpenStage(3) unlocks list entry 2. Out-of-range values such as 0
    /// are ignored. A matching live card closes the chapter popup and then plays its start
    /// movement.
    /// </summary>
    public void OpenStage(int index)
	{
        Logger.Log("OpenStage = " + index);

        if (index <= 0 || index > _listItems.Count)
            return;

		_listItems[index - 1].isLocked = false;

		foreach (HorizontalStage card in _scroll.mList)
		{
			var stage = card.GetStageData();
			if (stage.index == index - 1)
                CloseChapterPopup(card.GotoStart);
		}
    }

    /// <summary>
    /// Only the card showing the current chapter opens its popup; next is passed on to it.
    /// </summary>
    public void ShowChapterPopup(Action next = null)
    {
        foreach (HorizontalStage card in _scroll.mList)
        {
            var stage = card.GetStageData();
            if (stage.index == GetCurrentIndex())
                card.ShowChapterPopup(next);
        }
    }

    // 올킬달성시 황금나무 파티클 On/Off
    public void ShowAllGoldEffect(bool show)
    {
        // Even with show true, only cards whose isAllGoldGrade is set turn their effect on; the
        // others are switched off.
        foreach (HorizontalStage card in _scroll.mList)
        {
            if (card != null)
                card.ShowAllGoldEff(show && card.isAllGoldGrade);
        }
    }

    /// <summary>
    /// Both popup calls do nothing while NewLobbyControl has no instance.
    /// </summary>
    public void ShowChapterPopup(HorizontalStageData stageData, Action next)
	{
        if (NewLobbyControl.instance == null)
            return;

		NewLobbyControl.instance.ShowChapterPopup(stageData, next);
	}

    public void CloseChapterPopup(Action next = null)
    {
        if (NewLobbyControl.instance == null)
            return;

        NewLobbyControl.instance.CloseChapterPopup(next);
    }

    public void ShowContents(bool isShown)
    {
        foreach (HorizontalStage card in _scroll.mList)
            card.isContentsShown = isShown;
    }

    /// <summary>
    /// Moves the current chapter's roads and bonus up or down so its first road lines up with the
    /// previous chapter's last road. It needs at least three chapters, and the current chapter must
    /// be neither the first nor the last entry. This changes the stored data, so a later Write
    /// saves the shifted positions.
    /// </summary>
    public void AdjustRoadOffset()
    {
        if (_listItems == null || _listItems.Count < 3)
            return;
        
        int cur = GetCurrentIndex();
        if (cur == 0 || cur >= _listItems.Count - 1)
            return;

        var prev = _listItems[cur - 1];
        var post = _listItems[cur];

        if (post == null || prev == null || post.lstRoad == null || prev.lstRoad == null || post.lstRoad.Count == 0 || prev.lstRoad.Count == 0)
            return;

        // Example: the previous chapter's last road at y 120 and this chapter's first road at y 80
        // give an offset of 40, so every road here moves up 40 and the first one ends at 120.
        var offset = prev.lstRoad[prev.lstRoad.Count - 1].pos.y - post.lstRoad[0].pos.y;

        if (post.bonus != null)
        {
            var newPos = post.bonus.pos;
            newPos.y += offset;
            post.bonus.pos = newPos;
        }

        foreach (var road in post.lstRoad)
        {
            var newPos = road.pos;
            newPos.y += offset;
            road.pos = newPos;
        }

        UpdateStage();
    }

    /// <summary>
    /// Passes the weekly mission to every level of every chapter, then redraws all cards so their
    /// markers update.
    /// </summary>
    public void UpdateWeeklyLevels(XDRMissionInstance mission)
    {
        for (int i = 0; i < _listItems.Count; i++)
        {
            if (_listItems[i].lstLevel != null && _listItems[i].lstLevel.Count > 0)
            {
                foreach (var level in _listItems[i].lstLevel)
                {
                    level.SetWeeklyMission(mission);
                }
            }
        }

		UpdateStage();
		UpdateStagePosition();
    }

    /// <summary>
    /// Same pattern as UpdateWeeklyLevels: each level receives the ingredient level list, then all
    /// cards are redrawn.
    /// </summary>
    public void UpdateLevelIngredients(List<uint> lstIngredientLevels)
    {
        for (int i = 0; i < _listItems.Count; i++)
        {
            if (_listItems[i].lstLevel != null && _listItems[i].lstLevel.Count > 0)
            {
                foreach (var level in _listItems[i].lstLevel)
                {
                    level.SetIngredientMission(lstIngredientLevels);
                }
            }
        }

		UpdateStage();
		UpdateStagePosition();
    }
}
