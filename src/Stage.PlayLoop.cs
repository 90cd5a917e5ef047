using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class Stage : MonoBehaviour
{
    public partial class History
    {
        Dictionary<Category, int> _dicCategory = new Dictionary<Category, int>();
        Dictionary<HyperCategory, int> _dicHyperCategory = new Dictionary<HyperCategory, int>();
        Dictionary<Equipment, int> _dicEquipment = new Dictionary<Equipment, int>();
        Dictionary<FixtureCategory, int> _dicFixture = new Dictionary<FixtureCategory, int>();

        int hyperMatchingCount;
        int hyperBreakingCount;
        int equipHypercount;
        int coinBreakingCount;
        int addRandomCount;
        int addTurnCount;
        int addBombTurnCount;
        int addCoinCount;
        int addRandomBombCount;
        int addBombCount;
        int addRandomBaramCount;
        int addBaramCount;
        int addRandomMisteryCount;
        int addMisteryCount;
        int addRandomChamelCount;
        int addChamelCount;

        /// <summary>
        /// Counted by BaseHold.jellyCount each time the board's jelly layers go down.
        /// </summary>
        public int iceBreakCount;

        /// <summary>
        /// Broken jelly layers as a percentage of the most the board held.
        /// </summary>
        public int IceBreakProgress
        {
            get { return BaseHold.maxJellyCount > 0 ? iceBreakCount * 100 / BaseHold.maxJellyCount : 0; }
        }

        public void Init()
        {
            _dicCategory.Clear();
            _dicHyperCategory.Clear();
            _dicEquipment.Clear();
            _dicFixture.Clear();

            hyperMatchingCount = hyperBreakingCount = equipHypercount = coinBreakingCount = 0;
            addRandomCount = addTurnCount = addBombTurnCount = addCoinCount = 0;
            addRandomBombCount = addBombCount = addRandomBaramCount = addBaramCount = 0;
            addRandomMisteryCount = addMisteryCount = addRandomChamelCount = addChamelCount = 0;
            iceBreakCount = 0;
        }

        public int GetCount(Category category)
        {
            return (!_dicCategory.ContainsKey(category)) ? 0 : _dicCategory[category];
        }

        public int GetCount(HyperCategory hyperCategory)
        {
            return (!_dicHyperCategory.ContainsKey(hyperCategory)) ? 0 : _dicHyperCategory[hyperCategory];
        }

        public int GetCount(Equipment equipment)
        {
            return (!_dicEquipment.ContainsKey(equipment)) ? 0 : _dicEquipment[equipment];
        }
    }

    #region state
    public bool inputEnabled
    {
        get { return _inputEnabled; }
        set { _inputEnabled = value; }
    }

    /// <summary>
    /// The board is still setting up, running events, playing effects or breaking pieces.
    /// </summary>
    public bool isBusy
    {
        get { return !started || HasEvent() || Jewel.readyCount > 0 || HasJewelsToBreak(); }
    }

    public bool cleared
    {
        get { return Scoreboard.instance.IsAchieved(); }
    }

    public bool HasJewelsToBreak()
    {
        return _breakJewels.Count > 0 || _breakBaseHolds.Count > 0 || _pared.Count > 0 || _impacted.Count > 0 || _breakHypers.Count > 0;
    }
    #endregion state

    #region loop
    /// <summary>
    /// Each frame: the passives, the pending breaks once no effect is playing, then the first
    /// queued event, or the player's input when no event is queued. An item's popup pauses the
    /// board as any popup does, but the board still takes the item's target.
    /// </summary>
    void Update()
    {
        if (!started || (preView && _selectedItem == ItemTypeInGame.None))
        {
            return;
        }

        foreach (IPassive passive in new List<IPassive>(_passives))
        {
            passive.Process(this);
        }

        if (Jewel.readyCount == 0 && HasJewelsToBreak())
        {
            BreakJewels();
        }

        if (_events.Count > 0)
        {
            _events.First.Value.Process(this);
        }
        else if (_inputEnabled && _input != null)
        {
            _input.Process(this);
        }
    }

    /// <summary>
    /// Finishes what the last bangs started: broken pieces leave, the floor under them (jelly,
    /// thief wall) takes a hit, pared obstacles take a full hit and cells beside a break a side hit,
    /// and hypers reached by a line go off. Then the pieces fall.
    /// </summary>
    void BreakJewels()
    {
        List<Jewel> jewels = new List<Jewel>(_breakJewels);
        List<BaseHold> baseholds = new List<BaseHold>(_breakBaseHolds);
        List<BaseHold> pared = new List<BaseHold>(_pared);
        _impacted.ExceptWith(_pared);
        List<BaseHold> impacted = new List<BaseHold>(_impacted);
        List<BaseHold> hypers = new List<BaseHold>(_breakHypers);

        _breakJewels.Clear();
        _breakBaseHolds.Clear();
        _pared.Clear();
        _impacted.Clear();
        _breakHypers.Clear();

        foreach (Jewel j in jewels)
        {
            // A piece taken away meanwhile (devoured, unloaded) is no longer banging.
            if (j && j.isAlreadyBang)
            {
                j.NormalBreak();
            }
        }

        foreach (BaseHold bh in baseholds)
        {
            if (bh.ContainObject(Fly.Indexer.Jelly))
            {
                bh.RemoveJelly();
            }
            else if (bh.ContainObject(Fly.Indexer.ThiefWall))
            {
                bh.RemoveThiefWall();
            }
        }

        foreach (BaseHold bh in pared)
        {
            bh.ParePeripheral();
        }

        foreach (BaseHold bh in impacted)
        {
            bh.Impact();
        }

        // The damage the hits gathered (TakeSingleDamage/TakeMultiDamage) is applied here: the boss
        // and the big hammers take it once per break.
        if (_boss != null) _boss.TakeDamage();
        foreach (MultiBaseObject m in new List<MultiBaseObject>(_multiBaseObjects)) m.TakeDamage();

        foreach (BaseHold bh in hypers)
        {
            bh.Bang(bh._savedTrigger, true, true);
        }

        Scoreboard.instance.ShowBonusScore();
        AddFallFirstly();
    }

    /// <summary>
    /// One frame of falling for every cell. Returns how many cells still move.
    /// </summary>
    public int MoveJewel(float tick)
    {
        int moving = 0;
        for (int x = 0; x < _baseholds.Length; x++)
        {
            for (int y = 0; y < _baseholds[x].Length; y++)
            {
                moving += _baseholds[x][y].updateMove(tick);
            }
        }
        return moving;
    }

    /// <summary>
    /// Steps (x, y) one cell in dir on the hex grid, where odd columns sit half a row lower: the
    /// diagonal neighbours of an even column share its row or the one above, those of an odd
    /// column its row or the one below.
    /// </summary>
    public static void Coordinate(LPDirection dir, ref int x, ref int y)
    {
        bool isOdd = (x % 2) != 0;
        switch (dir)
        {
            case LPDirection.North:
                y++;
                break;
            case LPDirection.South:
                y--;
                break;
            case LPDirection.NorthEast:
                x++;
                if (!isOdd) y++;
                break;
            case LPDirection.NorthWest:
                x--;
                if (!isOdd) y++;
                break;
            case LPDirection.SouthEast:
                x++;
                if (isOdd) y--;
                break;
            case LPDirection.SouthWest:
                x--;
                if (isOdd) y--;
                break;
        }
    }
    #endregion loop

    #region input
    /// <summary>
    /// The pointer in the board's own space (that of the anchor the cells are laid out under).
    /// </summary>
    Vector3 PointerOnBoard()
    {
        Vector3 world = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector3 local = _anchor.InverseTransformPoint(world);
        local.z = 0;
        return local;
    }

    /// <summary>
    /// The board cell whose centre is nearest the point, if the point is within a cell's reach.
    /// </summary>
    BaseHold BaseHoldAt(Vector3 local)
    {
        BaseHold nearest = null;
        float best = BASE_DIS_Y_HALF * BASE_DIS_Y_HALF * 2f;
        for (int x = 0; x < _baseholds.Length; x++)
        {
            for (int y = 0; y < _baseholds[x].Length; y++)
            {
                BaseHold bh = _baseholds[x][y];
                if (!bh.isMap)
                {
                    continue;
                }
                Vector3 centre = _anchor.InverseTransformPoint(bh.transform.position);
                centre.z = 0;
                float d = (centre - local).sqrMagnitude;
                if (d < best)
                {
                    best = d;
                    nearest = bh;
                }
            }
        }
        return nearest;
    }

    /// <summary>
    /// The jewel the player picks this frame: the one under the pointer when it is pressed, or,
    /// while it is held and dragged past the threshold, the one a cell away in the drag's
    /// direction (once per press). Null otherwise.
    /// </summary>
    public Jewel PollMouse()
    {
        Vector3 pointer = PointerOnBoard();
        if (Input.GetMouseButtonDown(0))
        {
            _touchBegan = pointer;
            _holded = true;
            BaseHold bh = BaseHoldAt(pointer);
            return bh ? bh.jewel : null;
        }

        if (_holded && Input.GetMouseButton(0))
        {
            Vector3 drag = pointer - _touchBegan;
            if (drag.sqrMagnitude > SqrDragThreshold)
            {
                _holded = false;
                BaseHold bh = BaseHoldAt(_touchBegan + drag.normalized * BASE_DIS_Y);
                return bh ? bh.jewel : null;
            }
        }
        else
        {
            _holded = false;
        }
        return null;
    }
    #endregion input

    #region match
    static readonly LPDirection[][] _axes = new LPDirection[][]
    {
        new LPDirection[] { LPDirection.North, LPDirection.South },
        new LPDirection[] { LPDirection.NorthEast, LPDirection.SouthWest },
        new LPDirection[] { LPDirection.NorthWest, LPDirection.SouthEast },
    };

    /// <summary>
    /// Whether a piece of the given colour at origin would stand in a run of MIN_MATCH or more on
    /// one of the three axes, a neighbour counting when same says so. The jewels of such runs (origin's
    /// own excepted) go into collected when it is given.
    /// </summary>
    bool CollectMatch(BaseHold origin, Func<BaseHold, bool> same, List<Jewel> collected)
    {
        bool found = false;
        List<BaseHold> run = new List<BaseHold>();
        foreach (LPDirection[] axis in _axes)
        {
            run.Clear();
            foreach (LPDirection dir in axis)
            {
                for (BaseHold n = origin.GetDirection(dir); n && same(n); n = n.GetDirection(dir))
                {
                    run.Add(n);
                }
            }
            if (run.Count + 1 >= MIN_MATCH)
            {
                found = true;
                if (collected == null)
                {
                    break;
                }
                foreach (BaseHold n in run)
                {
                    if (n.jewel && !collected.Contains(n.jewel))
                    {
                        collected.Add(n.jewel);
                    }
                }
            }
        }
        return found;
    }

    /// <summary>
    /// A neighbour counts as the colour when its piece has it and could match (as the judge takes it).
    /// </summary>
    static bool IsOfCategory(BaseHold bh, Category category)
    {
        return bh.jewel && bh.jewel.available && bh.jewel.category == category;
    }

    static bool IsMatchCategory(Category category)
    {
        return category != Category.None && category != Category.Random;
    }

    /// <summary>
    /// Would the jewel, in its place and of the given colour, make a match?
    /// </summary>
    public bool HasMatch(Jewel jewel, Category category)
    {
        if (!jewel || !IsMatchCategory(category))
        {
            return false;
        }
        return CollectMatch(jewel.basehold, bh => IsOfCategory(bh, category), null);
    }

    /// <summary>
    /// As above, with the cells of the sequence taken as that colour (they are about to be given it).
    /// </summary>
    public bool HasMatch(Jewel jewel, BaseHoldSequence sequence, Category category)
    {
        if (!jewel || !IsMatchCategory(category))
        {
            return false;
        }
        return CollectMatch(jewel.basehold, bh => sequence.Contains(bh) || IsOfCategory(bh, category), null);
    }

    /// <summary>
    /// Would the cell, given a piece of that colour, make a match with the pieces that keep theirs:
    /// the cells of the sequence and of the list are left out, their colours being about to change.
    /// </summary>
    public bool HasMatch(BaseHold basehold, BaseHoldSequence sequence, List<BaseHold> list, Category category)
    {
        if (!basehold || !IsMatchCategory(category))
        {
            return false;
        }
        return CollectMatch(basehold, bh => !sequence.Contains(bh) && !list.Contains(bh) && IsOfCategory(bh, category), null);
    }

    /// <summary>
    /// Two swappable neighbours whose swap would set off a combination (two hypers, or a rainbow
    /// with a piece it can take) as Swap does.
    /// </summary>
    static bool IsCombination(Jewel lhs, Jewel rhs)
    {
        return (lhs.IsHyper && rhs.IsHyper) ||
            (lhs.hyperCategory == HyperCategory.I && !rhs.IsNotEffected) ||
            (!lhs.IsNotEffected && rhs.hyperCategory == HyperCategory.I);
    }

    /// <summary>
    /// Looks for a swap the player can make that matches: two swappable neighbours without a wall
    /// between them whose swapped colours make a run, or whose swap sets off a combination. hints
    /// holds the jewel to move and the ones it lines up with.
    /// </summary>
    public bool FindHint(out List<Jewel> hints)
    {
        _sequenceForHint.Clear();
        hints = _sequenceForHint;

        for (int x = 0; x < _baseholds.Length; x++)
        {
            for (int y = 0; y < _baseholds[x].Length; y++)
            {
                Jewel lhs = _baseholds[x][y].jewel;
                if (!lhs || !lhs.IsMovable)
                {
                    continue;
                }

                // Three directions reach every neighbouring pair once.
                foreach (LPDirection dir in new LPDirection[] { LPDirection.North, LPDirection.NorthEast, LPDirection.SouthEast })
                {
                    Jewel rhs = lhs.GetDirection(dir);
                    if (!rhs || !rhs.IsMovable || lhs.basehold.hasWall(rhs.basehold))
                    {
                        continue;
                    }

                    if (IsCombination(lhs, rhs))
                    {
                        hints.Add(lhs);
                        hints.Add(rhs);
                        return true;
                    }

                    // The swap is tried on the colours alone, then put back.
                    Category l = lhs._category;
                    Category r = rhs._category;
                    lhs._category = r;
                    rhs._category = l;

                    _pairsForMatching.Clear();
                    if (IsMatchCategory(r) && CollectMatch(lhs.basehold, bh => IsOfCategory(bh, r), _pairsForMatching))
                    {
                        hints.Add(rhs);
                    }
                    else if (IsMatchCategory(l) && CollectMatch(rhs.basehold, bh => IsOfCategory(bh, l), _pairsForMatching))
                    {
                        hints.Add(lhs);
                    }

                    lhs._category = l;
                    rhs._category = r;

                    if (hints.Count > 0)
                    {
                        hints.AddRange(_pairsForMatching);
                        _pairsForMatching.Clear();
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public void Hint()
    {
        AddLast(new Skills.Hint(1));
    }

    public void RemoveHints()
    {
        foreach (BaseHold bh in _hints)
        {
            if (bh)
            {
                bh.RemoveHintEffect();
            }
        }
        _hints.Clear();
    }

    /// <summary>
    /// Cells a colour bomb of that colour would reach: its pieces, and Gatpas of the colour.
    /// </summary>
    public int GetBreakableCount(Category category)
    {
        int count = 0;
        foreach (BaseHold bh in CollectBaseHold())
        {
            if ((bh.category == category && bh.isBreakable) ||
                (bh.ContainObject(Fly.Indexer.Gatpa) && bh.GetObject<Gatpa>(Fly.Indexer.Gatpa).category == category))
            {
                count++;
            }
        }
        return count;
    }
    #endregion match

    #region turn end
    /// <summary>
    /// Play goes on: input and buttons back, the minimon skill's progress counted, and on the first
    /// time the start-up sequence (equipped items, skill, free item).
    /// </summary>
    public void EnableStage()
    {
        _isRefreshed = false;
        inputEnabled = true;
        NewInput(new PickLhs());
        GameUIControl.instance.EnableAllButtons();
        _controls.UpdateSkillProgress();
        _controls.CheckOnStart();
    }

    /// <summary>
    /// With no move left on the board, shows "no more moves" and shuffles it before next.
    /// </summary>
    public void CheckRefresh(Action next)
    {
        List<Jewel> hints;
        if (FindHint(out hints))
        {
            next();
            return;
        }

        _isRefreshed = true;
        inputEnabled = false;
        GameUIControl.instance.ShowNoMoreMove(() =>
        {
            AddFirst(new RefreshBlock(() =>
            {
                if (judge.Query())
                {
                    AddLast(new Match());
                }
                else
                {
                    next();
                }
            }, next));
        });
    }

    /// <summary>
    /// Honey spreads each turn onto a plain piece beside it, unless some honey was broken this turn.
    /// </summary>
    public void HoneyCheck(Action next)
    {
        if (!_makeHoneyTurn)
        {
            _makeHoneyTurn = true;
            next();
            return;
        }

        List<BaseHold> targets = new List<BaseHold>();
        foreach (BaseHold bh in CollectBaseHold())
        {
            if (bh.fixtureCategory != FixtureCategory.Honey)
            {
                continue;
            }
            foreach (BaseHold n in bh.CollectNeighbors())
            {
                if (n && n.isSwapable && n.IsNormal && !targets.Contains(n))
                {
                    targets.Add(n);
                }
            }
        }

        if (targets.Count == 0)
        {
            next();
            return;
        }
        targets[UnityEngine.Random.Range(0, targets.Count)].IncreaseHoney(next);
    }

    /// <summary>
    /// In levels with a bujang: it counts down a turn where it sits, and once it has devoured (or
    /// before it first shows) it is placed on a new piece and targets it before next.
    /// </summary>
    public void CheckBujang(Action next)
    {
        if (_controls.bujangTurn <= 0 || (_bujang && _bujang.RemoveTurn()))
        {
            next();
            return;
        }

        SetBujang();
        if (_bujang)
            _bujang.BujangTarget(next);
        else
            next();
    }
    #endregion turn end

    #region result
    /// <summary>
    /// The mission is done: the clear banner first; in party time the hypers left go off, then the
    /// remaining turns become hypers, and when neither is left the clear is sent.
    /// </summary>
    public void ProcessStageClear()
    {
        isFinished = true;
        if (!isPartyTime)
        {
            AddFirst(new ResultNotification(this, Notification.MissionClear));
        }
        else if (HasHyper())
        {
            AddFirst(new HyperBonus(this, _controls.turn > 0));
        }
        else if (_controls.turn > 0)
        {
            AddFirst(new TurnBonus(this));
        }
        else
        {
            AddFirst(new LaunchClear());
            GameUIControl.instance.ReleaseFireWork();
        }
    }

    public void MissionFail()
    {
        isFinished = true;
        AddFirst(new ResultNotification(this, Notification.MissionFail));
    }

    /// <summary>
    /// Party time: each round spends one remaining turn on a new hyper (when turns are left), then
    /// sets off every hyper on the board one after another.
    /// </summary>
    public IEnumerator _bangRemainHyper(bool remainTurn)
    {
        ++Jewel.readyCount;
        if (remainTurn)
        {
            EquipRemainTurnHyper();
            yield return new WaitForSeconds(0.3f);
        }

        Speaker.instance.Play(SoundTags.IG_FX_PARTY_AUTO_BREAK);
        foreach (Jewel j in CollectJewels())
        {
            if (j && j.IsHyper && !j.isAlreadyBang && j.basehold)
            {
                j.basehold.burstPartyTime = true;
                j.basehold.Bang(j.category, true, true);
                yield return new WaitForSeconds(0.2f);
            }
        }
        --Jewel.readyCount;
        AddFallFirstly();
    }

    /// <summary>
    /// Party time with no hyper left: every remaining turn becomes a hyper on a plain piece; the
    /// following rounds set them off.
    /// </summary>
    public IEnumerator _bangRemainTurn()
    {
        ++Jewel.readyCount;
        while (_controls.turn > 0)
        {
            EquipRemainTurnHyper();
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(0.3f);
        --Jewel.readyCount;
        AddFallFirstly();
    }

    /// <summary>
    /// Spends a turn: a random plain, movable piece becomes a line hyper.
    /// </summary>
    void EquipRemainTurnHyper()
    {
        _controls.turn--;
        List<Jewel> plains = new List<Jewel>();
        foreach (Jewel j in CollectJewels())
        {
            if (j.basehold.isMovable && !j.IsHyper && j.equipment == Equipment.None)
            {
                plains.Add(j);
            }
        }
        if (plains.Count == 0)
        {
            return;
        }

        Jewel jewel = plains[UnityEngine.Random.Range(0, plains.Count)];
        jewel.EquipHyper(HyperCategory.Four, false);
        jewel.basehold.ShowHyperEquipEffect();
        _history.AddEquipHyperCount();
    }
    #endregion result

    #region continue
    /// <summary>
    /// Out of turns or bombed: asks the server for the goods that buy the matching continue. The
    /// answer opens the continue popup (ShowContinuePopup). The map tool has no shop, so it fails.
    /// </summary>
    public void RequestPurchaseContinue(Notification noti)
    {
        inputEnabled = false;
        if (MapInfoTool.instance)
        {
            MissionFail();
            return;
        }

        ItemType itemType = ItemType.IT_FAILMOVE;
        if (noti == Notification.Purchase_Continue_by_bomb)
        {
            itemType = ItemType.IT_FAILBOMB;
        }
        else if (noti == Notification.Purchase_Continue_by_bomb_and_turn)
        {
            itemType = ItemType.IT_FAILMOVE_BOMB;
        }

        REQ_V130_GetGameGoodsListByItemType msg = new REQ_V130_GetGameGoodsListByItemType();
        msg.nUserNo = LPCommon.instance.user._number;
        msg.itemType = (ushort)itemType;
        msg.nGoodsType = 3;
        NetworkController.instance.HttpAsyncCall(msg, false, false, false, false);
    }

    public void ShowContinuePopup(RES_V130_GetGameGoodsListByItemType msg)
    {
        Scoreboard.instance.mission.ShowContinuePopup(msg);
    }

    /// <summary>
    /// A continue was bought: the turns and/or the bomb time it gives are added and play goes on.
    /// </summary>
    public void CompleteBuyItem(RES_V130_BuyGameItemGoods msg)
    {
        ContinuePopup popup = LobbyUIControl.instance._popupMgr.continuePopup;
        if (msg.nErrCode != 0)
        {
            LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null, null, false);
            popup.SetButtonEnable(true);
            return;
        }

        LPCommon.instance.ruby = (int)msg.nRuby;
        popup.OnContinue();

        switch ((ItemType)msg.nItemType)
        {
            case ItemType.IT_FAILMOVE:
            case ItemType.IT_FAILMOVE_PKG_01:
            case ItemType.IT_FAILMOVE_PKG_04:
            case ItemType.IT_FAILMOVE_PKG_07:
                _controls.turn += 5;
                break;
            case ItemType.IT_FAILBOMB:
            case ItemType.IT_FAILMOVE_PKG_02:
            case ItemType.IT_FAILMOVE_PKG_05:
            case ItemType.IT_FAILMOVE_PKG_08:
                _controls.isBombed = false;
                ActivateAddingBombCount(5);
                break;
            default:
                _controls.turn += 5;
                _controls.isBombed = false;
                ActivateAddingBombCount(5);
                break;
        }

        EnableStage();
    }
    #endregion continue

    #region item
    static ItemType GetItemType(ItemTypeInGame type)
    {
        switch (type)
        {
            case ItemTypeInGame.Hammer: return ItemType.IT_HAMMER;
            case ItemTypeInGame.MagicWand: return ItemType.IT_MAGICWAND;
            case ItemTypeInGame.PlusTurn: return ItemType.IT_ADDMOVE_FIVE;
            case ItemTypeInGame.Refresh: return ItemType.IT_REFRESH;
            case ItemTypeInGame.MagicSwap: return ItemType.IT_MAGIC_HAND;
            default: return ItemType.IT_BOMB_TRIGGER;
        }
    }

    /// <summary>
    /// An item button: with none of the item left, its goods are asked for (to buy); else the item
    /// is chosen. Hammer, wand, swap and bomb trigger then wait for their target; more turns and
    /// the shuffle are used at once. Pressing the chosen item again puts it back.
    /// </summary>
    public void UseItem(ItemTypeInGame type)
    {
        if (_selectedItem != ItemTypeInGame.None)
        {
            if (_selectedItem == type)
            {
                FinishUsingItem();
            }
            return;
        }
        if (!_inputEnabled || isBusy)
        {
            return;
        }

        ItemType itemType = GetItemType(type);
        USER_ITEM info;
        if (!LPGameData.instance._dicInventory.TryGetValue((ushort)itemType, out info) || info.nRemainCount == 0)
        {
            REQ_V130_GetGameGoodsListByItemType msg = new REQ_V130_GetGameGoodsListByItemType();
            msg.nUserNo = LPCommon.instance.user._number;
            msg.itemType = (ushort)itemType;
            msg.nGoodsType = 3;
            NetworkController.instance.HttpAsyncCall(msg, false, false, false, false);
            return;
        }

        _selectedItem = type;
        switch (type)
        {
            case ItemTypeInGame.Hammer:
                AddFirst(new SkillHammer());
                break;
            case ItemTypeInGame.MagicWand:
                AddFirst(new SkillMagicWand());
                break;
            case ItemTypeInGame.MagicSwap:
                AddFirst(new SkillMagicSwap());
                break;
            case ItemTypeInGame.BombTrigger:
                AddFirst(new SkillBombTrigger());
                break;
            case ItemTypeInGame.PlusTurn:
                RequestUsingItem((int)itemType, () => { AddFirst(new SkillPlusTurn(5)); });
                break;
            case ItemTypeInGame.Refresh:
                RequestUsingItem((int)itemType, () => { AddFirst(new SkiilRefreshBlock()); });
                break;
        }
    }

    /// <summary>
    /// Asks the server to spend one of the item; ExecuteUsingItem gets the answer and runs use.
    /// </summary>
    public void RequestUsingItem(int itemId, Action use)
    {
        inputEnabled = false;
        GameUIControl.instance.DisableAllButtons();
        _usingItemId = itemId;
        useItemDelegate = use;

        REQ_V250_UseItem msg = new REQ_V250_UseItem();
        msg.itemId = (uint)itemId;
        msg.count = 1;
        NetworkController.instance.HttpAsyncCall(msg, true, false, false, false);
    }

    int _usingItemId;

    public void ExecuteUsingItem(bool success)
    {
        Action use = useItemDelegate;
        useItemDelegate = null;
        if (!success || use == null)
        {
            FinishUsingItem();
            return;
        }

        USER_ITEM info;
        if (LPGameData.instance._dicInventory.TryGetValue((ushort)_usingItemId, out info) && info.nRemainCount > 0)
        {
            info.nRemainCount--;
        }
        UpdateItemCount();
        use();
    }

    /// <summary>
    /// Puts the chosen item away: its popup, curtain and highlights go, and the board takes picks again.
    /// </summary>
    public void FinishUsingItem()
    {
        LobbyUIControl lobby = LobbyUIControl.instance;
        switch (_selectedItem)
        {
            case ItemTypeInGame.Hammer:
                GameUIControl.instance.ShowMagicCurtain(false);
                if (lobby) lobby.CloseUsingHammerPopup();
                break;
            case ItemTypeInGame.MagicWand:
                GameUIControl.instance.ShowMagicCurtain(false);
                if (lobby) lobby.CloseUsingMagicWandPopup();
                break;
            case ItemTypeInGame.MagicSwap:
                GameUIControl.instance.ShowSwapCurtain(false);
                RemoveMagicGloveArround();
                if (lobby) lobby.CloseUsingMagicSwapPopup();
                break;
            case ItemTypeInGame.BombTrigger:
                GameUIControl.instance.ShowBombTriggerCurtain(false);
                if (lobby) lobby.CloseUsingBombTriggerPopup();
                break;
        }
        _selectedItem = ItemTypeInGame.None;

        for (int x = 0; x < _baseholds.Length; x++)
        {
            for (int y = 0; y < _baseholds[x].Length; y++)
            {
                _baseholds[x][y].highlighted = false;
            }
        }

        GameUIControl.instance.EnableAllButtons();
        NewInput(new PickLhs());
        inputEnabled = true;
    }

    /// <summary>
    /// Whether the item can be used on the cell: the hammer on anything breakable, the wand on a
    /// piece that can change, the glove on a piece that can be swapped.
    /// </summary>
    static bool IsTargetForUsingItem(BaseHold bh, ItemTypeInGame type)
    {
        switch (type)
        {
            case ItemTypeInGame.Hammer: return bh.isMap && bh.isBreakable;
            case ItemTypeInGame.MagicWand: return bh.isMap && bh.isChangeable;
            case ItemTypeInGame.MagicSwap: return bh.isSwapable;
        }
        return false;
    }

    /// <summary>
    /// The cell the player presses this frame, if the item can be used on it.
    /// </summary>
    public BaseHold GetSelectedBaseHoldForUsingItem(ItemTypeInGame type)
    {
        if (!Input.GetMouseButtonDown(0))
        {
            return null;
        }
        BaseHold bh = BaseHoldAt(PointerOnBoard());
        return bh && IsTargetForUsingItem(bh, type) ? bh : null;
    }

    void HighlightTargets(ItemTypeInGame type)
    {
        for (int x = 0; x < _baseholds.Length; x++)
        {
            for (int y = 0; y < _baseholds[x].Length; y++)
            {
                _baseholds[x][y].highlighted = IsTargetForUsingItem(_baseholds[x][y], type);
            }
        }
    }

    /// <summary>
    /// The item's popup pauses the board and turns the buttons off; the item's own button then
    /// comes back on, to put the item away.
    /// </summary>
    public void HIghlightForUsingHammer()
    {
        if (LobbyUIControl.instance) LobbyUIControl.instance.ShowUsingHammerPopup();
        GameUIControl.instance.DiableAllButtonsExceptHammer();
        GameUIControl.instance.ShowMagicCurtain(true);
        HighlightTargets(ItemTypeInGame.Hammer);
    }

    public void HIghlightForUsingMagicWand()
    {
        if (LobbyUIControl.instance) LobbyUIControl.instance.ShowUsingMagicWandPopup();
        GameUIControl.instance.DiableAllButtonsExceptMagic();
        GameUIControl.instance.ShowMagicCurtain(true);
        HighlightTargets(ItemTypeInGame.MagicWand);
    }

    public void HIghlightForUsingMagicSwap()
    {
        if (LobbyUIControl.instance) LobbyUIControl.instance.ShowUsingMagicSwapPopup();
        GameUIControl.instance.DiableAllButtonsExceptSwap();
        GameUIControl.instance.ShowSwapCurtain(true);
        HighlightTargets(ItemTypeInGame.MagicSwap);
    }

    /// <summary>
    /// The trigger waits on its curtain; once it is pushed the item is spent and every bomb goes off.
    /// </summary>
    public void HIghlightForUsingBombTrigger()
    {
        NewInput(null);
        if (LobbyUIControl.instance) LobbyUIControl.instance.ShowUsingBombTriggerPopup();
        GameUIControl.instance.DiableAllButtonsExceptBombTrigger();
        GameUIControl.instance.ShowBombTriggerCurtain(true, () =>
        {
            RequestUsingItem((int)ItemType.IT_BOMB_TRIGGER, UseBombTrigger);
        });
    }

    /// <summary>
    /// Plays the item's sprite on the cell, then its burst, and hits the cell when the first ends.
    /// </summary>
    void PlayItemEffect(PackedSprite effect, PackedSprite burst, BaseHold bh, Action hit)
    {
        Jewel.readyCount++;
        Vector3 p = bh.transform.position;
        p.z -= 300;
        effect.transform.position = p;
        effect.gameObject.SetActive(true);
        effect.PlayAnim(0);
        effect.SetAnimCompleteDelegate(anim =>
        {
            effect.SetAnimCompleteDelegate(null);
            effect.gameObject.SetActive(false);

            burst.transform.position = p;
            burst.gameObject.SetActive(true);
            burst.PlayAnim(0);
            burst.SetAnimCompleteDelegate(a =>
            {
                burst.SetAnimCompleteDelegate(null);
                burst.gameObject.SetActive(false);
            });

            hit();
            Jewel.readyCount--;
            AddFallFirstly();
        });
    }

    public void UseHammer(BaseHold bh)
    {
        FinishUsingItem();
        inputEnabled = false;
        GameUIControl.instance.DisableAllButtons();
        Speaker.instance.Play(SoundTags.IG_FX_ITEM_HAMMER);
        PlayItemEffect(_hammer, _hammerBurst, bh, () => { bh.Bang(bh.category, false, true); });
    }

    /// <summary>
    /// The wand turns the piece into a hyper of another kind (HyperCategory.MagicWand picks it).
    /// </summary>
    public void UseMagic(BaseHold bh)
    {
        FinishUsingItem();
        inputEnabled = false;
        GameUIControl.instance.DisableAllButtons();
        Speaker.instance.Play(SoundTags.IG_FX_ITEM_MAGICSTICK);
        PlayItemEffect(_magicwand, _magicwandBurst, bh, () =>
        {
            if (bh.jewel)
            {
                bh.jewel.EquipHyper(HyperCategory.MagicWand, false);
                bh.ShowHyperEquipEffect();
                _history.AddEquipHyperCount();
            }
        });
    }

    void UseBombTrigger()
    {
        FinishUsingItem();
        inputEnabled = false;
        GameUIControl.instance.DisableAllButtons();
        foreach (Jewel j in CollectJewels())
        {
            if (j.hasBomb)
            {
                j.basehold.Bang(j.category, false, true);
            }
        }
        AddFallFirstly();
    }

    /// <summary>
    /// The glove swaps the two pieces without spending a turn; a swap that matches nothing stays.
    /// </summary>
    public IEnumerator _useMagicGlove(Jewel lhs, Jewel rhs)
    {
        FinishUsingItem();
        inputEnabled = false;
        GameUIControl.instance.DisableAllButtons();
        yield return null;
        AddFirst(new Swap(lhs, rhs, true));
    }

    /// <summary>
    /// Adds count turns one by one with the plus-move effect on the turn counter. A bought item
    /// (not equipped) is put away when done.
    /// </summary>
    public void ShowTurnTrail(int count, bool equipped)
    {
        StartCoroutine(_showTurnTrail(count, equipped));
    }

    IEnumerator _showTurnTrail(int count, bool equipped)
    {
        Jewel.readyCount++;
        Speaker.instance.Play(SoundTags.IG_FX_ITEM_MOVEPLUS);
        GameObject go = (GameObject)flyweights.Acquire((int)Fly.Indexer.PlusMove);
        if (go != null)
        {
            Vector3 pos = GameUIControl.instance.GetTurnPosition();
            pos.z = -200f;
            go.transform.position = pos;
            PackedSprite sprite = go.GetComponent<PackedSprite>();
            sprite.PlayAnim(0);
            sprite.SetAnimCompleteDelegate(anim =>
            {
                sprite.SetAnimCompleteDelegate(null);
                flyweights.Release(go);
            });
        }
        for (int i = 0; i < count; i++)
        {
            _controls.turn++;
            yield return new WaitForSeconds(0.3f);
        }
        if (!equipped)
        {
            _controls._gameUI.HighlightTurn(false);
            FinishUsingItem();
        }
        Jewel.readyCount--;
    }
    #endregion item

    #region links
    /// <summary>
    /// The wormhole entrance of that index, which the exit of the same index links to.
    /// </summary>
    public BaseHold GetWormHoleEntrance(int index)
    {
        for (int x = 0; x < _baseholds.Length; x++)
        {
            for (int y = 0; y < _baseholds[x].Length; y++)
            {
                if (_baseholds[x][y].isWormHoleEntrance && _baseholds[x][y].entranceIndex == index)
                {
                    return _baseholds[x][y];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The other end of a conveyor's loop: for a head (nothing feeds it) the tail of the same
    /// index, for a tail the head.
    /// </summary>
    public Conveyor GetOppositeCoveyor(Conveyor conveyor)
    {
        bool head = conveyor.prev == LPDirection.None;
        for (int x = 0; x < _baseholds.Length; x++)
        {
            for (int y = 0; y < _baseholds[x].Length; y++)
            {
                if (!_baseholds[x][y].ContainObject(Fly.Indexer.Conveyor))
                {
                    continue;
                }
                Conveyor c = _baseholds[x][y].GetObject<Conveyor>(Fly.Indexer.Conveyor);
                if (c != conveyor && c.index == conveyor.index &&
                    (head ? (c.next == LPDirection.None && c.prev != LPDirection.None) : (c.prev == LPDirection.None && c.next != LPDirection.None)))
                {
                    return c;
                }
            }
        }
        return null;
    }
    #endregion links

    #region map data
    /// <summary>
    /// The edited cells as BaseHold.Write gives them, for the level's "baseHolds".
    /// </summary>
    public List<object> GetMapData()
    {
        List<object> list = new List<object>();
        for (int x = 0; x < _baseholds.Length; x++)
        {
            for (int y = 0; y < _baseholds[x].Length; y++)
            {
                _baseholds[x][y].CheckWhetherEditedOrNot();
                object data = _baseholds[x][y].Write();
                if (data != null)
                {
                    list.Add(data);
                }
            }
        }
        return list;
    }

    public void SetMapData(List<object> list)
    {
        foreach (object item in list)
        {
            Dictionary<string, object> dict = (Dictionary<string, object>)item;
            GetBaseHold(Convert.ToInt32(dict["x"]), Convert.ToInt32(dict["y"])).Read(dict);
        }
    }
    #endregion map data
}
