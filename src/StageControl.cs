/*
 * Runs one jewel-board stage from loading to the reported result. It reads a map dictionary into
 * clamped generation settings and starts play once the board reports started. It then plays an
 * opening sequence of equipped items, a minimon skill and free items through chained callbacks,
 * and finally sends a per-mode result request to the server. The settings sit in SecInt fields
 * behind int properties that clamp on set: Initialize writes defaults, ReadStage overrides them
 * from map data, and Write emits the same keys back. The Is*Ready properties decide special-jewel
 * spawns, and their Turn-based forms keep memo fields so one turn fires at most once. Order
 * matters: OnActivated loads the map, StartGameUI rebuilds skills and arms the opening, and
 * CheckOnStart runs that opening once.
 */
using Lpp;
using MiniJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XDR;

public class StageControl : MonoBehaviour
{
    /// <summary>
    /// Picks jewel categories with a bias. A random subset of controlCount categories each gets a
    /// fixed share of controlRatio out of 10000 draws, and every other draw is uniform over the
    /// remaining categories. Changing maxCategory or controlCount reshuffles which categories are
    /// controlled.
    /// </summary>
    public class RandomCategory
    {
        /// <summary>
        /// UpdateInfo builds the pool from Category.Yellow up to, but not including,
        /// (Category)_maxCategory.
        /// </summary>
        private int _maxCategory;
        private int _controlCount;
        /// <summary>
        /// Share per controlled category, in units of 1/10000. It is kept at most 10000 /
        /// _controlCount so that the controlled shares together never exceed the draw range.
        /// </summary>
        private int _controlRatio;
        /// <summary>
        /// Uncontrolled categories, drawn uniformly when the weighted draw misses. Entries moved
        /// into _lstControl are removed from here, so the two lists never overlap.
        /// </summary>
        private List<Category> _lstCategory = new List<Category>();
        /// <summary>
        /// Controlled categories in the order they were drawn. That order also sets the order of
        /// their bands in GetRandomCategory.
        /// </summary>
        private List<Category> _lstControl = new List<Category>();

        public int maxCategory
        {
            get { return _maxCategory; }
            set
            {
                _maxCategory = value;
                // Reassigning controlCount to itself reruns its clamp and UpdateInfo against the
                // new maximum. For example, with 6 controlled and maxCategory lowered from 7 to 5,
                // the count drops to 4 and both lists are rebuilt.
                controlCount = _controlCount;
            }
        }

        public int controlCount
        {
            get { return _controlCount; }
            set
            {
                // The upper bound of _maxCategory - 1 leaves at least one category uncontrolled;
                // maxCategory 7 allows up to 6 controlled.
                _controlCount = Mathf.Clamp(value, 0, _maxCategory - 1);
                // The ratio is clamped again because its ceiling depends on the count: a count of
                // 3 caps it at 3333, so 3 × 3333 = 9999 of 10000. A count of 0 forces the ratio to
                // 0.
                if (_controlCount > 0)
                    _controlRatio = Mathf.Clamp(_controlRatio, 0, 10000 / _controlCount);
                else
                    _controlRatio = 0;

                // Every count change draws the controlled categories again, so setting the same
                // count twice can select different categories.
                UpdateInfo();
            }
        }

        public int controlRatio
        {
            get { return _controlRatio; }
            set
            {
                // Uses the same ceiling as controlCount. Set the count first, since a ratio set
                // while the count is 0 is stored as 0.
                if (_controlCount > 0)
                    _controlRatio = Mathf.Clamp(value, 0, 10000 / _controlCount);
                else
                    _controlRatio = 0;
            }
        }

        /// <summary>
        /// Rebuilds the full pool, then moves up to _controlCount randomly chosen entries into
        /// _lstControl. Random.Range with int bounds excludes the upper bound, so every pick is a
        /// valid index in the shrinking list.
        /// </summary>
        public void UpdateInfo()
        {
            _lstCategory.Clear();
            for (Category cat = Category.Yellow; cat < (Category)_maxCategory; ++cat)
                _lstCategory.Add(cat);

            int i = 0;
            _lstControl.Clear();
            // The Count test stops the loop if the pool empties before the count is reached.
            while (_lstCategory.Count > 0 && i < _controlCount)
            {
                int random = UnityEngine.Random.Range(0, _lstCategory.Count);
                _lstControl.Add(_lstCategory[random]);
                _lstCategory.RemoveAt(random);

                ++i;
            }
        }

        /// <summary>
        /// Draws 0..9999 and walks the controlled list with a running bound that grows by
        /// controlRatio each step, returning the first entry whose bound exceeds the draw. A miss
        /// falls through to a uniform pick. Example with 7 categories, 2 controlled and ratio 1500:
        /// draws 0–1499 give the first, 1500–2999 the second, and each of the other 5 gets
        /// 7000/10000 ÷ 5 = 14%.
        /// </summary>
        public Category GetRandomCategory()
        {
            // An empty pool yields Category.None, so callers must handle that value.
            if (_lstCategory.Count == 0)
                return Category.None;

            Category category = Category.None;
            int random = 0;
            int ratio = 0;
            if (_lstControl.Count > 0)
            {
                random = UnityEngine.Random.Range(0, 10000);
                ratio = controlRatio;
                foreach (Category each in _lstControl)
                {
                    if (random < ratio)
                    {
                        category = each;
                        break;
                    }
                    else
                        ratio = ratio + controlRatio;
                }

                // None here means the draw fell past the last running bound, which is every draw
                // when controlRatio is 0.
                if (category != Category.None)
                    return category;
            }

            // Controlled categories are never chosen here, so their frequency is exactly their
            // ratio.
            random = UnityEngine.Random.Range(0, _lstCategory.Count);
            return _lstCategory[random];
        }
    }

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, giving other code static access to the active
    /// controller.
    /// </summary>
    public static StageControl instance { get; private set; }

    /// <summary>
    /// Board whose preView and started flags gate play; it also receives map data, equipped items
    /// and free items.
    /// </summary>
    public Stage _stage;

    /// <summary>
    /// Game UI that shows turns and coins, loads backgrounds and enables or disables buttons.
    /// </summary>
    public GameUIControl _gameUI;

    /// <summary>
    /// Allocates the SecInt values before any property getter casts them to int. Handing
    /// _maxCategory to RandomCategory here fills its category pool before any map is loaded.
    /// Initialize overwrites these defaults when a map loads.
    /// </summary>
    private void Awake()
    {
        instance = this;

        _maxCategory = new SecInt(7);
        _randomCategory.maxCategory = _maxCategory;
        _misteryGrade = new SecInt(1);
        _turnInitializer = new SecInt(-100);
        _turn = new SecInt(-1);
        _usedTurn = new SecInt(0);
        _coin = new SecInt(0);
        _maxBombTimer = new SecInt(10);
        _minBombTimer = new SecInt(10);
        _bombRatio = new SecInt(0);
        _windmillRatio = new SecInt(0);
        _misteryRatio = new SecInt(0);
        _chameleonRatio = new SecInt(0);
        _cupCakeRatio = new SecInt(0);
        _conveyorBombRatio = new SecInt(0);
        _conveyorWindmillRatio = new SecInt(0);
        _conveyorChamleonRatio = new SecInt(0);
        _cupCakeTurn = new SecInt(0);
        _bujangTurn = new SecInt(0);
        _chainmanCount = new SecInt(1);
        _gatpaRatio = new SecInt(200);
        _turnJewelRatio = new SecInt(0);
        _turnJewelTurn = new SecInt(0);
        _turnJewelLimit = new SecInt(-1);
        _turnJewelMax = new SecInt(0);
        _coinJewelRatio = new SecInt(0);
        _coinJewelTurn = new SecInt(0);
        _coinJewelLimit = new SecInt(-1);
        _coinJewelMax = new SecInt(0);
    }

    private void Start()
    {
        // Starts loading on the first frame after Awake.
        OnActivated();
    }

    /// <summary>
    /// Releases the static instance and the references the controller holds. RandomCategory is
    /// dropped too, which is why GetRandomCategory and the controlledCategory properties test it
    /// for null.
    /// </summary>
    private void OnDestroy()
    {
        instance = null;
        checkOnStart = null;
        _stage = null;
        _gameUI = null;
        _maxCategory = null;
        _randomCategory = null;
        _misteryGrade = null;
        _turnInitializer = null;
        _turn = null;
        _usedTurn = null;
        _coin = null;
        _maxBombTimer = null;
        _minBombTimer = null;
        _bombRatio = null;
        _windmillRatio = null;
        _misteryRatio = null;
        _chameleonRatio = null;
        _cupCakeRatio = null;
        _conveyorBombRatio = null;
        _conveyorWindmillRatio = null;
        _conveyorChamleonRatio = null;
        _cupCakeTurn = null;
        _bujangTurn = null;
        _chainmanCount = null;
        _gatpaRatio = null;
        _turnJewelRatio = null;
        _turnJewelTurn = null;
        _turnJewelLimit = null;
        _turnJewelMax = null;
        _coinJewelRatio = null;
        _coinJewelTurn = null;
        _coinJewelLimit = null;
        _coinJewelMax = null;

        if (_listMinimonSkills != null)
        {
            _listMinimonSkills.Clear();
            _listMinimonSkills = null;
        }

        _updateSkillProgress = null;
    }

    private void Update()
    {
    }

    /// <summary>
    /// Switches between preview and play; preView is the inverse of play. preView != play therefore
    /// means the requested state is already active, so nothing is toggled. Example: play true with
    /// preView false returns at once, while play true with preView true clears preView and enables
    /// the buttons.
    /// </summary>
    public void PlayGame(bool play)
    {
        if (_stage.preView != play)
            return;

        _stage.preView = !play;
        if (play == false)
            _gameUI.DisableAllButtons();
        else
            _gameUI.EnableAllButtons();
    }

    /// <summary>
    /// One-shot opening sequence. StartGameUI arms it after the mission intro closes, and
    /// CheckOnStart consumes it.
    /// </summary>
    public Action checkOnStart;
    public void OnActivated()
    {
        // Loading runs in a coroutine because it must wait for the stage to report started.
        StartCoroutine(_OnActivated());
    }

    private IEnumerator _OnActivated()
    {
        // The board stays in preview for the whole wait and load.
        _stage.preView = true;

        // Polled once per frame.
        while (_stage.started == false)
            yield return null;

        if (MapInfoTool.instance == null)
        {
            // LoadMapData(int) receives mapID - 1 and adds 1 back for the game mode lookup, so its
            // index is 0-based.
            LoadMapData(LPCommon.instance.startGameInfo.mapID - 1);
        }
        else
        {
            // When the map tool is present, the existing board state is rebuilt instead of loading
            // map data.
            _stage.InitBaseHoldState();
            _stage.UpdateBaseHoldInfo();
        }

        // Set only after either path has finished.
        _isLoaded = true;
    }

    /// <summary>
    /// Becomes true once _OnActivated has loaded or rebuilt the stage.
    /// </summary>
    public bool _isLoaded = false;
    /// <summary>
    /// Reset to false before the charge request in StartGameUI. RetryPlayCharge resends only while
    /// it is false, and RequestResult reports it as isItemConsumeOnLevelStart.
    /// </summary>
    public bool _isCharged = false;

    /// <summary>
    /// Prepares the minimon bonus and skills before the UI starts, sends the heart and item charge
    /// request outside the map tool, then arms the opening sequence. With a mission, preView stays
    /// set until the mission info closes; without one, play unlocks at once and no opening sequence
    /// runs.
    /// </summary>
    public void StartGameUI()
    {
        InitMinimonBonus();
        InitMinimonSkill();
        _gameUI.StartGameUI();

        if (MapInfoTool.instance == null)
        {
            _isCharged = false;

            Logger.Log("REQ_V1_PlayChargeHeartAndItem");
            Logger.Log("nTxId = " + LPCommon.instance.startGameInfo.nTxId);
            // The request carries the user number, level, equipped item codes and the transaction
            // id from startGameInfo; RetryPlayCharge builds the same request again.
            REQ_V1_PlayChargeHeartAndItem chargeHeart = new REQ_V1_PlayChargeHeartAndItem();
            chargeHeart.nUserNo = LPCommon.instance.user._number;
            chargeHeart.nPlayLevel = (ushort)LPCommon.instance.startGameInfo.mapID;
            chargeHeart.buyGameItemCodeList = LPCommon.instance.startGameInfo.lstEquipItems;
            chargeHeart.nTxId = LPCommon.instance.startGameInfo.nTxId;
            NetworkController.instance.HttpAsyncCall(chargeHeart, true, false, false, false);

            foreach (ushort item in LPCommon.instance.startGameInfo.lstEquipItems)
                Logger.Log("item = " + (ItemType)item);
        }

        if (Scoreboard.instance.mission)
        {
            Scoreboard.instance.mission.ShowMissionInfo(() =>
            {
                _stage.preView = false;

                // This is not run here; the chain waits for CheckOnStart. Buttons stay disabled
                // until equipped items, the first usable minimon skill and any free item have each
                // called the next step, in that order.
                checkOnStart = () =>
                {
                    if (MapInfoTool.instance == null)
                    {
                        GameUIControl.instance.DisableAllButtons();

                        CheckEquipItem(() =>
                        {
                            CheckMinimonSkill(() =>
                            {
                                CheckFreeEquipItem(() =>
                                {
                                    GameUIControl.instance.EnableAllButtons();
                                });
                            });
                        });
                    }
                    else
                    {
                        // In the map tool only the skill step runs, and no buttons are toggled.
                        CheckMinimonSkill(null);
                    }
                };
            });
        }
        else
        {
            _stage.preView = false;
            checkOnStart = null;
        }
    }

    /// <summary>
    /// Runs the armed sequence at most once. The field is cleared after the call, so anything
    /// assigned to checkOnStart during the call is discarded as well.
    /// </summary>
    public void CheckOnStart()
    {
        if (checkOnStart != null)
        {
            checkOnStart();
            checkOnStart = null;
        }
    }

    /// <summary>
    /// Sets the scoreboard bonus ratio from the equipped minimon, or 0 when none is equipped, and
    /// zeroes the accumulated bonus for the new play. Without a Scoreboard it does nothing.
    /// </summary>
    private void InitMinimonBonus()
    {
        if (Scoreboard.instance)
        {
            LPGameData.MinimonInfo equipMinimon = LPGameData.instance.GetEquippedMinimon();
            if (equipMinimon != null)
                Scoreboard.instance.minimonBonusRatio = equipMinimon.GetBonusRatio();
            else
                Scoreboard.instance.minimonBonusRatio = 0;

            Scoreboard.instance.minimonBonus = 0;
        }
    }

    /// <summary>
    /// Waits one frame at a time until Jewel.readyCount falls to 0, then runs next.
    /// ActivateMinimonSkill keeps the count above 0 while its effects play; without a matching
    /// decrement, next never runs.
    /// </summary>
    public IEnumerator _delay(Action next)
    {
        while (Jewel.readyCount > 0)
            yield return null;

        if (next != null)
            next();
    }

    /// <summary>
    /// Waits with WaitForSeconds, which follows scaled game time, then runs next.
    /// </summary>
    IEnumerator _delay(float time, Action next)
    {
        yield return new WaitForSeconds(time);

        if (next != null)
            next();
    }

    /// <summary>
    /// Calls next exactly once on each path. With equipped items, the stage places them and next
    /// runs 0.5 s later.
    /// </summary>
    public void CheckEquipItem(Action next)
    {
        if (LPCommon.instance.startGameInfo.lstEquipItems.Count > 0)
        {
            _stage.SetEquipItem();
            StartCoroutine(_delay(0.5f, () =>
            {
                if (next != null)
                    next();
            }));
        }
        else
        {
            if (next != null)
                next();
        }
    }

    /// <summary>
    /// Rebuilds the skill list with one MinimonSkill per skill of the equipped minimon, in the
    /// order given. The list stays empty when nothing is equipped.
    /// </summary>
    public void InitMinimonSkill()
    {
        Logger.Log("InitMinimonSkill");
        if (_listMinimonSkills == null)
        {
            Logger.LogError("_listMinimonSkills is null");
            return;
        }

        _listMinimonSkills.Clear();

        LPGameData.MinimonInfo equipMinimon = LPGameData.instance.GetEquippedMinimon();
        if (equipMinimon != null)
        {
            foreach (LPGameData.SkillInfo si in equipMinimon.skills)
            {
                MinimonSkill skill = new MinimonSkill(si);
                _listMinimonSkills.Add(skill);
            }
        }
    }

    /// <summary>
    /// True when any non-null skill reports its progress as shown; false for an empty list.
    /// </summary>
    public bool isSkillProgressShown()
    {
        Logger.Log("isSkillProgressShown");
        if (_listMinimonSkills == null || _listMinimonSkills.Count == 0)
            return false;

        Logger.Log("CanUseMinimonSkill 1");
        for (int i = 0; i < _listMinimonSkills.Count; ++i)
        {
            if (_listMinimonSkills[i] != null && _listMinimonSkills[i].isSkillProgressShown)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the first skill in list order whose CanUseSkill is true, or null.
    /// </summary>
    public MinimonSkill CanUseMinimonSkill()
    {
        Logger.Log("CanUseMinimonSkill");
        if (_listMinimonSkills == null || _listMinimonSkills.Count == 0)
            return null;

        Logger.Log("CanUseMinimonSkill 1");
        for (int i = 0; i < _listMinimonSkills.Count; ++i)
        {
            if (_listMinimonSkills[i] != null && _listMinimonSkills[i].CanUseSkill())
                return _listMinimonSkills[i];
        }

        return null;
    }

    /// <summary>
    /// Activates at most one skill, the first usable one. With none, ActivateMinimonSkill runs next
    /// immediately.
    /// </summary>
    public void CheckMinimonSkill(Action next)
    {
        Logger.Log("CheckMinimonSkill");
        MinimonSkill skill = CanUseMinimonSkill();
        ActivateMinimonSkill(skill, next);
    }

    /// <summary>
    /// Plays the minimon effect, then the background effect, then activates the skill. Every path
    /// ends in next: directly when there is no skill, no GameNGUIControl or no equipped minimon,
    /// and after _delay(Action) otherwise.
    /// </summary>
    public void ActivateMinimonSkill(MinimonSkill skill, Action next)
    {
        Logger.Log("ActivateMinimonSkill : " + (skill == null ? "Skill is null." : "Skill has activated."));
        if (skill != null)
        {
            if (GameNGUIControl.instance)
            {
                LPGameData.MinimonInfo equipMinimon = LPGameData.instance.GetEquippedMinimon();
                if (equipMinimon != null)
                {
                    // Raised before the effects and lowered in the innermost callback, so
                    // _delay(Action) holds back until the effects finish.
                    Jewel.readyCount += 1;
                    GameNGUIControl.instance.ShowMinimonSkillEffect(equipMinimon.id, () =>
                    {
                        GameUIControl.instance.background.ShowMInimonSkill(() =>
                        {
                            Jewel.readyCount -= 1;

                            if (skill.ActivateSkill())
                            {
                                // For an eid other than 1, the update is deferred to the next
                                // UpdateSkillProgress call; eid 1 updates and advances its
                                // progress right away.
                                if (skill.eid != 1)
                                {
                                    _updateSkillProgress = () =>
                                    {
                                        skill.UpdateSkill();
                                    };
                                }
                                else
                                {
                                    skill.UpdateSkill();
                                    skill.UpdateSkillProgress();
                                }
                            }

                            // next also waits for any readyCount raised elsewhere to return to 0.
                            StartCoroutine(_delay(() =>
                            {
                                if (next != null)
                                    next();
                            }));
                        });
                    });
                }
                else if (next != null)
                    next();
            }
            else if (next != null)
                next();
        }
        else
        {
            if (next != null)
                next();
        }
    }

    /// <summary>
    /// Asks each non-null skill how many extra effects the given hyper category earns, and reports
    /// only the first positive count with that skill's type. next is not called when it is null,
    /// when the list is empty or when every count is 0.
    /// </summary>
    public void CheckMinimonSkill(HyperCategory hyper, Action<MinimonSkill.SkillType, int> next)
    {
        Logger.Log("CheckMinimonSkill Start");

        if (next == null)
            return;

        if (_listMinimonSkills == null || _listMinimonSkills.Count == 0)
            return;

        int result = 0;
        foreach (MinimonSkill each in _listMinimonSkills)
        {
            if (each != null)
            {
                result = each.GetAdditionalCount(hyper);
                if (result > 0)
                {
                    Logger.Log("result = " + result);
                    next((MinimonSkill.SkillType)each.type, result);
                    break;
                }
            }
        }

        Logger.Log("CheckMinimonSkill Start");
    }

    /// <summary>
    /// Runs the update deferred by ActivateMinimonSkill once and clears it. Outside party time it
    /// then advances skill progress in list order, stopping at the first skill that returns true.
    /// </summary>
    public void UpdateSkillProgress()
    {
        if (_updateSkillProgress != null)
        {
            _updateSkillProgress();
            _updateSkillProgress = null;
        }

        if (_stage.isPartyTime == false)
        {
            foreach (MinimonSkill skill in _listMinimonSkills)
            {
                if (skill != null && skill.UpdateSkillProgress())
                    break;
            }
        }
    }

    /// <summary>
    /// One-shot deferred skill update, cleared after it runs and by Initialize.
    /// </summary>
    public Action _updateSkillProgress;

    /// <summary>
    /// With a free equipment type above 0 and the lobby UI present, logs the grant, shows the popup
    /// and applies the item to the stage before next. Without the lobby UI, or with type 0, next
    /// runs and no item is applied.
    /// </summary>
    public void CheckFreeEquipItem(Action next)
    {
        if (LPCommon.instance.freeEquipmentType > 0)
        {
            if (LobbyUIControl.instance)
            {
                GrowthyController.ItemLogFreeEquipItem(LPCommon.instance.lastLevel, LPCommon.instance.freeEquipmentType, 1, string.Empty);
                LobbyUIControl.instance.ShowFreeEquipmentPopup(LPCommon.instance.freeEquipmentType, () =>
                {
                    _stage.SetFreeItem(LPCommon.instance.freeEquipmentType);
                    if (next != null)  // 게임시작 함수
                        next();
                });
            }
            else
            {
                if (next != null)
                    next();
            }
        }
        else
        {
            if (next != null)
                next();
        }
    }

    /// <summary>
    /// Resends the charge request when the remaining turn count is a multiple of 3, such as 30, 27
    /// or 24. C# % also gives 0 for 0 and for -3.
    /// </summary>
    public void RetryPlayChargeTurn()
    {
        if (_turn % 3 == 0)
        {
            Logger.Log("RetryPlayChargeTurn()");
            RetryPlayCharge();
        }
    }

    /// <summary>
    /// Sends only outside the map tool and while _isCharged is false. The request matches the one
    /// in StartGameUI, including startGameInfo.nTxId.
    /// </summary>
    public void RetryPlayCharge()
    {
        if (MapInfoTool.instance == null && _isCharged == false)
        {
            Logger.Log("RetryPlayCharge()");
            Logger.Log("nTxId = " + LPCommon.instance.startGameInfo.nTxId);

            REQ_V1_PlayChargeHeartAndItem chargeHeart = new REQ_V1_PlayChargeHeartAndItem();
            chargeHeart.nUserNo = LPCommon.instance.user._number;
            chargeHeart.nPlayLevel = (ushort)LPCommon.instance.startGameInfo.mapID;
            chargeHeart.buyGameItemCodeList = LPCommon.instance.startGameInfo.lstEquipItems;
            chargeHeart.nTxId = LPCommon.instance.startGameInfo.nTxId;
            NetworkController.instance.HttpAsyncCall(chargeHeart, true, false, false, false);
        }
    }

    /// <summary>
    /// Copies board history counts into the result stat: one count per colour and one per hyper
    /// category or hyper pair, each cast to uint.
    /// </summary>
    public XDRInGameStat GetGameStat()
    {
        XDRInGameStat gameStat = new XDRInGameStat();

        Stage.History hist = _stage._history;
        gameStat.yellow = (uint)hist.GetCount(Category.Yellow);
        gameStat.brown = (uint)hist.GetCount(Category.Brown);
        gameStat.green = (uint)hist.GetCount(Category.Green);
        gameStat.blue = (uint)hist.GetCount(Category.Blue);
        gameStat.white = (uint)hist.GetCount(Category.White);
        gameStat.pink = (uint)hist.GetCount(Category.Pink);
        gameStat.red = (uint)hist.GetCount(Category.Red);
        // The stat field names differ from the HyperCategory names, and these assignments are the
        // only link between them; for example, CombLX fills flowerxflower.
        gameStat.stripe = (uint)hist.GetCount(HyperCategory.Four);
        gameStat.flower = (uint)hist.GetCount(HyperCategory.T);
        gameStat.rainbow = (uint)hist.GetCount(HyperCategory.I);
        gameStat.stripexstripe = (uint)hist.GetCount(HyperCategory.CombFF);
        gameStat.flowerxflower = (uint)hist.GetCount(HyperCategory.CombLX);
        gameStat.rainbowxrainbow = (uint)hist.GetCount(HyperCategory.CombII);
        gameStat.stripexflower = (uint)hist.GetCount(HyperCategory.CombFT);
        gameStat.stripexrainbow = (uint)hist.GetCount(HyperCategory.CombFI);
        gameStat.flowerxrainbow = (uint)hist.GetCount(HyperCategory.CombLI);

        return gameStat;
    }

    /// <summary>
    /// Builds one result request for the current mode and sends it; modes outside the four cases
    /// send nothing. Each request records completion, score, medal and the in-game stat, and is
    /// handed to SetPlayLevelResult before sending.
    /// </summary>
    public void RequestResult(bool bComplete)
    {
        // Without a network controller, no request is sent and no heart check runs.
        if (NetworkController.instance == null)
            return;

        // Called before the mode switch, so it runs even when the mode sends nothing.
        LPCommon.instance.CountProcessStep(4);

        switch (mode)
        {
            case GameMode.Normal:
                REQ_V250_PlayLevelResult levelResult = new REQ_V250_PlayLevelResult();
                levelResult.userNo = LPCommon.instance.user._number;
                levelResult.txId = LPCommon.instance.nTxId;
                levelResult.levelId = (ushort)LPCommon.instance.startGameInfo.mapID;
                levelResult.isComplete = bComplete;
                levelResult.score = (uint)Scoreboard.instance.score;
                // The medal is 0 on failure and the grade with a floor of 1 on completion: a
                // completed grade 0 gives 1, a completed grade 3 gives 3, and a failed grade 3
                // gives 0.
                levelResult.medal = (byte)(bComplete ? Mathf.Max((int)Scoreboard.instance.grade, 1) : 0);
                // Normal sends bonusCoinGather as 0 and no instant item dictionary.
                levelResult.bonusCoinGather = 0;
                levelResult.equippedItemIdList = LPCommon.instance.startGameInfo.lstEquipItems;
                levelResult.inGameStat = GetGameStat();
                levelResult.isItemConsumeOnLevelStart = this._isCharged;
                LPCommon.instance.SetPlayLevelResult(levelResult);
                NetworkController.instance.HttpAsyncCall(levelResult, false, true, false, true);
                break;

            case GameMode.Bonus:
                REQ_V200_BonusLevelResult bonusResult = new REQ_V200_BonusLevelResult();
                bonusResult.userNo = LPCommon.instance.user._number;
                bonusResult.txId = LPCommon.instance.nTxId;
                bonusResult.levelId = (ushort)LPCommon.instance.startGameInfo.mapID;
                bonusResult.isComplete = bComplete;
                bonusResult.score = (uint)Scoreboard.instance.score;
                bonusResult.medal = (byte)(bComplete ? Mathf.Max((int)Scoreboard.instance.grade, 1) : 0);
                // Bonus and Event send the instant item dictionary that Normal leaves out.
                bonusResult.lstUserItem = LPCommon.instance.dicInstantItems;
                bonusResult.equippedItemIdList = LPCommon.instance.startGameInfo.lstEquipItems;
                bonusResult.isItemConsumeOnLevelStart = this._isCharged;
                bonusResult.inGameStat = GetGameStat();
                LPCommon.instance.SetPlayLevelResult(bonusResult);
                NetworkController.instance.HttpAsyncCall(bonusResult, false, true, false, true);
                break;

            case GameMode.Event:
                REQ_V200_EventLevelResult eventResult = new REQ_V200_EventLevelResult();
                eventResult.userNo = LPCommon.instance.user._number;
                // Event also carries the nick and photo from the player profile.
                eventResult.displayName = LPCommon.instance.user._profile._nick;
                eventResult.pictureUrl = LPCommon.instance.user._profile._photo;
                eventResult.txId = LPCommon.instance.nTxId;
                eventResult.levelId = (ushort)LPCommon.instance.startGameInfo.mapID;
                eventResult.isComplete = bComplete;
                eventResult.score = (uint)Scoreboard.instance.score;
                eventResult.medal = (byte)(bComplete ? Mathf.Max((int)Scoreboard.instance.grade, 1) : 0);
                eventResult.lstUserItem = LPCommon.instance.dicInstantItems;
                eventResult.equippedItemIdList = LPCommon.instance.startGameInfo.lstEquipItems;
                eventResult.isItemConsumeOnLevelStart = this._isCharged;
                eventResult.inGameStat = GetGameStat();
                LPCommon.instance.SetPlayLevelResult(eventResult);
                NetworkController.instance.HttpAsyncCall(eventResult, false, true, false, true);
                Logger.Log("REQ_V140_EventPlayLevelResult isComplete = " + eventResult.isComplete + " LPCommon.instance.nTxId = " + LPCommon.instance.nTxId);
                break;

            case GameMode.Treasure:
                // Treasure identifies the play by joined island instead of user number and
                // transaction id, and sends no item lists.
                REQ_TreasureIslandLevelResult treasureResult = new REQ_TreasureIslandLevelResult();
                treasureResult.islandId = LPCommon.instance.islandJoinInfo.joinedIsland;
                treasureResult.levelId = (ushort)LPCommon.instance.startGameInfo.mapID;
                treasureResult.isComplete = bComplete;
                treasureResult.score = Scoreboard.instance.score;
                treasureResult.medal = (byte)(bComplete ? Mathf.Max((int)Scoreboard.instance.grade, 1) : 0);
                treasureResult.inGameStat = GetGameStat();
                LPCommon.instance.SetPlayLevelResult(treasureResult);
                NetworkController.instance.HttpAsyncCall(treasureResult, false, true, false, true);
                break;
        }

        // Only a failed play triggers the remaining heart check.
        if (bComplete == false)
            LPCommon.instance.CheckRemainHeart();
    }
    #region VARIABLE_Header
    /// <summary>
    /// Written under the key type. Only Turn stages take a turn count in ReadStage.
    /// </summary>
    [SerializeField]
    public StageType _stageType;

    /// <summary>
    /// Backing values for the clamped properties below, which cast them back to int on get. Setting
    /// through the properties applies the clamps.
    /// </summary>
    private SecInt _maxCategory;
    private SecInt _misteryGrade;
    private SecInt _magicpotGrade;
    private SecInt _turnInitializer;
    private SecInt _turn;
    private SecInt _usedTurn;
    private SecInt _coin;
    private SecInt _maxBombTimer;
    private SecInt _minBombTimer;
    private SecInt _bombRatio;
    private SecInt _windmillRatio;
    private SecInt _misteryRatio;
    /// <summary>
    /// Written and read under the key chameleonType.
    /// </summary>
    private bool _canChangeToAllCategories;
    private SecInt _chameleonRatio;
    /// <summary>
    /// Ratio or Turn decides which cupcake field IsCupCakeReady uses and which key Write stores.
    /// ReadStage picks Turn whenever a cupCakeTurn key exists.
    /// </summary>
    [SerializeField]
    private CupCakeCategory _cupCakeCategory = CupCakeCategory.Ratio;
    private SecInt _cupCakeRatio;
    private SecInt _conveyorBombRatio;
    private SecInt _conveyorWindmillRatio;
    private SecInt _conveyorChamleonRatio;
    private SecInt _cupCakeTurn;
    /// <summary>
    /// The same Ratio or Turn choice for turn jewels, stored under turnBlock or turnBlockTurn.
    /// </summary>
    [SerializeField]
    private TurnJewelCategory _turnJewelCategory = TurnJewelCategory.Ratio;
    private SecInt _turnJewelRatio;
    private SecInt _turnJewelTurn;
    private SecInt _turnJewelLimit;
    private SecInt _turnJewelMax;
    /// <summary>
    /// The same choice for bomb turn jewels, stored under bombTurnBlock or bombTurnBlockTurn.
    /// </summary>
    [SerializeField]
    private BombTurnJewelCategory _bombTurnJewelCategory = BombTurnJewelCategory.Ratio;
    private SecInt _bombTurnJewelRatio;
    private SecInt _bombTurnJewelTurn;
    private SecInt _bombTurnJewelLimit;
    private SecInt _bombTurnJewelMax;
    /// <summary>
    /// The same choice for coin jewels, stored under coinBlock or coinBlockTurn.
    /// </summary>
    [SerializeField]
    private CoinJewelCategory _coinJewelCategory = CoinJewelCategory.Ratio;
    private SecInt _coinJewelRatio;
    private SecInt _coinJewelTurn;
    private SecInt _coinJewelLimit;
    private SecInt _coinJewelMax;
    private SecInt _bujangTurn;
    private SecInt _chainmanCount;
    #endregion VARIABLE_Header

    public int mapIndex
    {
        get
        {
            return _mapIndex;
        }

        set
        {
            _mapIndex = value;
        }
    }

    [SerializeField]
    private int _mapIndex = 1;

    [SerializeField]
    private string _backgroundPath = "Prefabs/Background/Bg_2";
    public string backgroundPath
    {
        get
        {
            return _backgroundPath;
        }

        // Setting the current path only reinitializes the game UI. A new path is stored only when
        // LoadBackground succeeds, so a failed load keeps the old value.
        set
        {
            if (_backgroundPath == value)
            {
                _gameUI.Initialize();
                return;
            }

            if (_gameUI.LoadBackground(value))
            {
                _backgroundPath = value;
                Logger.Log("_backgroundPath : " + _backgroundPath);
            }
        }
    }

    #region PROPERTY_Main
    public int maxCategory
    {
        get
        {
            return (int)_maxCategory;
        }

        // Clamped to 5..7 (9 becomes 7, 3 becomes 5) and forwarded to RandomCategory, which
        // rebuilds its pools and reshuffles the controlled categories on every set.
        set
        {
            if (value < 5)
                _maxCategory = 5;
            else if (value > 7)
                _maxCategory = 7;
            else
                _maxCategory = value;

            _randomCategory.maxCategory = _maxCategory;
        }
    }

    public int misteryGrade
    {
        get
        {
            return (int)_misteryGrade;
        }

        // Clamped to 1..8; magicpotGrade below uses the same range.
        set
        {
            if (value < 1)
                _misteryGrade = 1;
            else if (value > 8)
                _misteryGrade = 8;
            else
                _misteryGrade = value;
        }
    }

    public int magicpotGrade
    {
        get
        {
            return (int)_magicpotGrade;
        }

        set
        {
            if (value < 1)
                _magicpotGrade = 1;
            else if (value > 8)
                _magicpotGrade = 8;
            else
                _magicpotGrade = value;
        }
    }

    /// <summary>
    /// Starting turn count before any buff; LoadMapData adds 3 while buff time remains.
    /// </summary>
    public int turnInitializer
    {
        get
        {
            return (int)_turnInitializer;
        }

        set
        {
            _turnInitializer = value;
        }
    }

    public int turn
    {
        get
        {
            return (int)_turn;
        }

        // Any decrease counts as exactly one used turn whatever its size: 20 to 18 adds 1, while
        // raising the turns adds none. The UI is refreshed on every set.
        set
        {
            if (_turn > value)       // 이동을 하고나서 바뀐 경우에만 제한턴 증가
                ++usedTurn;

            _turn = value;

            _gameUI.SetTurn(value, false);
        }
    }

    /// <summary>
    /// Moves made since the map loaded; the Turn-based spawn checks test it against their
    /// intervals.
    /// </summary>
    public int usedTurn
    {
        get
        {
            return (int)_usedTurn;
        }

        set
        {
            _usedTurn = value;
        }
    }

    public int coin
    {
        get
        {
            return (int)_coin;
        }

        // Stored, then shown on the game UI at once.
        set
        {
            _coin = value;
            _gameUI.SetCoin(value);
        }
    }

    public int maxBombTimer
    {
        get
        {
            return (int)_maxBombTimer;
        }

        // No clamping and no check against minBombTimer.
        set
        {
            _maxBombTimer = value;
        }
    }

    public int minBombTimer
    {
        get
        {
            return (int)_minBombTimer;
        }

        set
        {
            _minBombTimer = value;
        }
    }

    public int bombRatio
    {
        get
        {
            return (int)_bombRatio;
        }

        // These ratios are chances out of 10000. The Is*Ready checks compare them with
        // Random.Range(0, 10001), which has 10001 outcomes, so the chance is ratio/10001: 2500
        // gives about 25.0%, and even 10000 misses one draw in 10001.
        set
        {
            _bombRatio = Mathf.Clamp(value, 0, 10000);
        }
    }

    public int windmillRatio
    {
        get
        {
            return (int)_windmillRatio;
        }

        set
        {
            _windmillRatio = Mathf.Clamp(value, 0, 10000);
        }
    }

    public int misteryRatio
    {
        get
        {
            return (int)_misteryRatio;
        }

        set
        {
            _misteryRatio = Mathf.Clamp(value, 0, 10000);
        }
    }

    public bool canChangeToAllCategories
    {
        get
        {
            return _canChangeToAllCategories;
        }

        set
        {
            _canChangeToAllCategories = value;
        }
    }

    public int chameleonRatio
    {
        get
        {
            return (int)_chameleonRatio;
        }

        set
        {
            _chameleonRatio = Mathf.Clamp(value, 0, 10000);
        }
    }

    public CupCakeCategory cupCakeCategory
    {
        get
        {
            return _cupCakeCategory;
        }

        set
        {
            _cupCakeCategory = value;
        }
    }

    public int cupCakeRatio
    {
        get
        {
            return (int)_cupCakeRatio;
        }

        set
        {
            _cupCakeRatio = Mathf.Clamp(value, 0, 10000);
        }
    }

    /// <summary>
    /// The three conveyor shares together may not exceed 10000, and the one being set absorbs any
    /// excess. Example: with windmill 3000 and chameleon 2000, setting bomb to 7000 stores 5000.
    /// </summary>
    public int conveyorBombRatio
    {
        get
        {
            return (int)_conveyorBombRatio;
        }

        set
        {
            _conveyorBombRatio = Mathf.Clamp(value, 0, 10000);
            if ((int)_conveyorBombRatio + _conveyorWindmillRatio + _conveyorChamleonRatio > 10000)
                _conveyorBombRatio = 10000 - _conveyorWindmillRatio - _conveyorChamleonRatio;
        }
    }

    public int conveyorWindmillRatio
    {
        get
        {
            return (int)_conveyorWindmillRatio;
        }

        // The same cap, with the windmill share trimmed.
        set
        {
            _conveyorWindmillRatio = Mathf.Clamp(value, 0, 10000);
            if (_conveyorBombRatio + (int)_conveyorWindmillRatio + _conveyorChamleonRatio > 10000)
                _conveyorWindmillRatio = 10000 - _conveyorBombRatio - _conveyorChamleonRatio;
        }
    }

    public int conveyorChamleonRatio
    {
        get
        {
            return (int)_conveyorChamleonRatio;
        }

        // The same cap, with the chameleon share trimmed.
        set
        {
            _conveyorChamleonRatio = Mathf.Clamp(value, 0, 10000);
            if (_conveyorBombRatio + _conveyorWindmillRatio + (int)_conveyorChamleonRatio > 10000)
                _conveyorChamleonRatio = 10000 - _conveyorBombRatio - _conveyorWindmillRatio;
        }
    }

    public int cupCakeTurn
    {
        get
        {
            return (int)_cupCakeTurn;
        }

        // Interval in used turns for Turn-mode cupcakes, clamped to 0..50; 0 disables them.
        set
        {
            _cupCakeTurn = Mathf.Clamp(value, 0, 50);
        }
    }

    public TurnJewelCategory turnJewelCategory
    {
        get
        {
            return _turnJewelCategory;
        }

        set
        {
            _turnJewelCategory = value;
        }
    }

    public int turnJewelRatio
    {
        get
        {
            return (int)_turnJewelRatio;
        }

        set
        {
            _turnJewelRatio = Mathf.Clamp(value, 0, 10000);
        }
    }

    public int turnJewelTurn
    {
        get
        {
            return _turnJewelTurn;
        }

        // Interval in used turns for Turn-mode turn jewels; 0 disables them.
        set
        {
            _turnJewelTurn = Mathf.Clamp(value, 0, 10000);
        }
    }

    public int turnJewelLimit
    {
        get
        {
            return _turnJewelLimit;
        }

        // -1 means no limit. Otherwise the last eligible used turn is turnJewelTurn × limit.
        set
        {
            _turnJewelLimit = Mathf.Clamp(value, -1, 100);
        }
    }

    public int turnJewelMax
    {
        get
        {
            return _turnJewelMax;
        }

        // Clamped to 1..10, so the fallback of 0 in ReadStage is stored as 1.
        set
        {
            _turnJewelMax = Mathf.Clamp(value, 1, 10);
        }
    }

    /// <summary>
    /// The bomb turn jewel settings mirror the turn jewel ones: ratio 0..10000, interval 0..10000,
    /// limit -1..100 with -1 unlimited, and max 1..10.
    /// </summary>
    public BombTurnJewelCategory bombTurnJewelCategory
    {
        get
        {
            return _bombTurnJewelCategory;
        }

        set
        {
            _bombTurnJewelCategory = value;
        }
    }


    public int bombTurnJewelRatio
    {
        get
        {
            return (int)_bombTurnJewelRatio;
        }

        set
        {
            _bombTurnJewelRatio = Mathf.Clamp(value, 0, 10000);
        }
    }

    public int bombTurnJewelTurn
    {
        get
        {
            return _bombTurnJewelTurn;
        }

        set
        {
            _bombTurnJewelTurn = Mathf.Clamp(value, 0, 10000);
        }
    }

    public int bombTurnJewelLimit
    {
        get
        {
            return _bombTurnJewelLimit;
        }

        set
        {
            _bombTurnJewelLimit = Mathf.Clamp(value, -1, 100);
        }
    }

    public int bombTurnJewelMax
    {
        get
        {
            return _bombTurnJewelMax;
        }

        set
        {
            _bombTurnJewelMax = Mathf.Clamp(value, 1, 10);
        }
    }

    public CoinJewelCategory coinJewelCategory
    {
        get
        {
            return _coinJewelCategory;
        }

        set
        {
            _coinJewelCategory = value;
        }
    }

    public int coinJewelRatio
    {
        get
        {
            return (int)_coinJewelRatio;
        }

        set
        {
            _coinJewelRatio = Mathf.Clamp(value, 0, 10000);
        }
    }

    public int coinJewelTurn
    {
        get
        {
            return (int)_coinJewelTurn;
        }

        set
        {
            _coinJewelTurn = Mathf.Clamp(value, 0, 10000);
        }
    }

    public int coinJewelLimit
    {
        get
        {
            return (int)_coinJewelLimit;
        }

        set
        {
            _coinJewelLimit = Mathf.Clamp(value, -1, 100);
        }
    }

    public int coinJewelMax
    {
        get
        {
            return (int)_coinJewelMax;
        }

        set
        {
            // A wider range than the other maxima, 1..1000; both Initialize and ReadStage fall
            // back to 10.
            _coinJewelMax = Mathf.Clamp(value, 1, 1000);
        }
    }

    public int bujangTurn
    {
        get
        {
            return _bujangTurn;
        }

        set
        {
            _bujangTurn = Mathf.Clamp(value, 0, 10);
        }
    }

    public int chainmanCount
    {
        get
        {
            return _chainmanCount;
        }

        set
        {
            // Kept between 1 and 3; Initialize and ReadStage both fall back to 1.
            _chainmanCount = Mathf.Clamp(value, 1, 3);
        }
    }

    private SecInt _gatpaRatio;
    public int gatpaRatio
    {
        get
        {
            return _gatpaRatio;
        }

        set
        {
            // Compared by IsGatpaHyperReady using the same 10001-outcome draw; defaults to 2000 in
            // Initialize and ReadStage.
            _gatpaRatio = Mathf.Clamp(value, 0, 10000);
        }
    }

    [SerializeField]
    private int _tutorialIndex = 0;
    public int tutorialIndex
    {
        get
        {
            return _tutorialIndex;
        }

        set
        {
            // Kept in -1..50, with -1 meaning no tutorial. ReadStage also forces -1 once that
            // tutorial has been played.
            _tutorialIndex = Mathf.Max(value, -1);
            _tutorialIndex = Mathf.Min(_tutorialIndex, 50);
        }
    }
    #endregion PROPERTY_Main

    #region VARIBLE_2ndary
    /// <summary>
    /// Shared colour picker that maxCategory and the controlledCategory properties forward into.
    /// </summary>
    private RandomCategory _randomCategory = new RandomCategory();
    private bool _isBombed;
    /// <summary>
    /// These fields remember the turn on which each Turn-mode spawn last fired, so repeated reads
    /// on one turn report true at most once. Initialize resets them to 0.
    /// </summary>
    private int _prevCupCakeTurn;
    private int _prevturnJewelTurn;
    private int _prevBombTurnJewelTurn;
    private int _prevCoinJewelTurn;

    #region JEWEL_GENERATION
    public bool isBombed
    {
        get
        {
            return _isBombed;
        }

        set
        {
            _isBombed = value;
        }
    }

    public bool IsBombReady
    {
        get
        {
            // Each read draws a fresh number, so two reads in the same step can disagree.
            return UnityEngine.Random.Range(0, 10001) < bombRatio;
        }
    }

    public bool IsBaramReady
    {
        get
        {
            return UnityEngine.Random.Range(0, 10001) < windmillRatio;
        }
    }

    public bool IsMisteryReady
    {
        get
        {
            // During party time this returns false without drawing.
            bool result = _stage.isPartyTime ? false : (UnityEngine.Random.Range(0, 10001) < misteryRatio); // Dance jewel이 있는 시간에 Shuffle을 사용하면 Dance jewel이 전부 사라지는 버그가 있ㅇ므로 예외처리
            return result;
        }
    }

    public bool IsChameleonReady
    {
        get
        {
            return UnityEngine.Random.Range(0, 10001) < chameleonRatio;
        }
    }

    public bool IsCupCakeReady
    {
        // Only CakeMove missions spawn cupcakes. Ratio mode also needs no cupcake already on the
        // board. Turn mode fires when usedTurn is a multiple of cupCakeTurn and the remaining turn
        // differs from the last firing. With cupCakeTurn 5 it fires at usedTurn 0, 5, 10 and so
        // on, the first whenever the remaining turn is not 0.
        get
        {
            if (Scoreboard.instance.missionType != MissionType.CakeMove)
                return false;

            bool result = false;
            switch (cupCakeCategory)
            {
                case CupCakeCategory.Ratio:
                    result = UnityEngine.Random.Range(0, 10001) < cupCakeRatio && Jewel.IsCupCakeExist == false;
                    break;
                case CupCakeCategory.Turn:
                    result = (cupCakeTurn == 0) ? false : (_prevCupCakeTurn != turn && usedTurn % cupCakeTurn == 0);
                    if (result)
                        _prevCupCakeTurn = turn;
                    break;
                default:
                    result = false;
                    break;
            }
            return result;
        }
    }

    public bool IsTurnJewelReady
    {
        // In Turn mode a read has a side effect: a true result records usedTurn, so a second read
        // on the same turn is false. With turnJewelTurn 4 and limit 3 it fires at usedTurn 4, 8
        // and 12 (12 ≤ 4 × 3) but not 16. usedTurn 0 never fires because the memo starts at 0, so
        // a limit of 0 never fires either.
        get
        {
            bool result = false;
            switch (turnJewelCategory)
            {
                case TurnJewelCategory.Ratio:
                    result = UnityEngine.Random.Range(0, 10001) < turnJewelRatio;
                    break;
                case TurnJewelCategory.Turn:
                    result = (turnJewelTurn == 0) ? false : (_prevturnJewelTurn != usedTurn && usedTurn % turnJewelTurn == 0 && (usedTurn <= turnJewelTurn * turnJewelLimit || turnJewelLimit == -1));
                    if (result)
                        _prevturnJewelTurn = usedTurn;
                    break;
                default:
                    result = false;
                    break;
            }
            return result;
        }
    }

    public bool IsGatpaHyperReady
    {
        // A fresh draw against gatpaRatio on every read.
        get
        {
            return UnityEngine.Random.Range(0, 10001) < gatpaRatio;
        }
    }

    public bool hasTurnJewelChance
    {
        // Reports whether the settings can ever spawn a turn jewel, without drawing or touching
        // the memo. Turn mode needs only a positive interval; the limit is not considered.
        get
        {
            bool result = false;
            switch (turnJewelCategory)
            {
                case TurnJewelCategory.Ratio:
                    result = turnJewelRatio > 0;
                    break;
                case TurnJewelCategory.Turn:
                    result = turnJewelTurn > 0;
                    break;
                default:
                    result = false;
                    break;
            }
            return result;
        }
    }

    public bool IsBombTurnJewelReady
    {
        // Follows the rules of IsTurnJewelReady, using the bomb turn jewel settings and memo.
        get
        {
            bool result = false;
            switch (bombTurnJewelCategory)
            {
                case BombTurnJewelCategory.Ratio:
                    result = UnityEngine.Random.Range(0, 10001) < bombTurnJewelRatio;
                    break;
                case BombTurnJewelCategory.Turn:
                    result = (bombTurnJewelTurn == 0) ? false : (_prevBombTurnJewelTurn != usedTurn && usedTurn % bombTurnJewelTurn == 0 && (usedTurn <= bombTurnJewelTurn * bombTurnJewelLimit || bombTurnJewelLimit == -1));
                    if (result)
                        _prevBombTurnJewelTurn = usedTurn;
                    break;
                default:
                    result = false;
                    break;
            }
            return result;
        }
    }

    public bool hasBombTurnJewelChance
    {
        // The same check as hasTurnJewelChance, for bomb turn jewels.
        get
        {
            bool result = false;
            switch (bombTurnJewelCategory)
            {
                case BombTurnJewelCategory.Ratio:
                    result = bombTurnJewelRatio > 0;
                    break;
                case BombTurnJewelCategory.Turn:
                    result = bombTurnJewelTurn > 0;
                    break;
                default:
                    result = false;
                    break;
            }
            return result;
        }
    }

    public bool IsCoinJewelReady
    {
        // Follows the rules of IsTurnJewelReady, using the coin jewel settings and memo.
        get
        {
            bool result = false;
            switch (coinJewelCategory)
            {
                case CoinJewelCategory.Ratio:
                    result = UnityEngine.Random.Range(0, 10001) < coinJewelRatio;
                    break;
                case CoinJewelCategory.Turn:
                    result = (coinJewelTurn == 0) ? false : (_prevCoinJewelTurn != usedTurn && usedTurn % coinJewelTurn == 0 && (usedTurn <= coinJewelTurn * coinJewelLimit || coinJewelLimit == -1));
                    if (result)
                        _prevCoinJewelTurn = usedTurn;
                    break;
                default:
                    result = false;
                    break;
            }
            return result;
        }
    }

    public bool hasCoinJewelChance
    {
        // The same check as hasTurnJewelChance, for coin jewels.
        get
        {
            bool result = false;
            switch (coinJewelCategory)
            {
                case CoinJewelCategory.Ratio:
                    result = coinJewelRatio > 0;
                    break;
                case CoinJewelCategory.Turn:
                    result = coinJewelTurn > 0;
                    break;
                default:
                    result = false;
                    break;
            }
            return result;
        }
    }
    #endregion JEWEL_GENERATION

    /// <summary>
    /// Set by LoadMapData(int) from the level number; it selects the result request and the
    /// background.
    /// </summary>
    public GameMode mode;
    private bool _isShowRubyPromotionPopup = false;

    public bool isShowRubyPromotionPopup
    {
        get
        {
            return _isShowRubyPromotionPopup;
        }

        set
        {
            _isShowRubyPromotionPopup = value;
        }
    }
    #endregion VARIBLE_2ndary

    public Category GetRandomCategory()
    {
        // Returns Category.None once OnDestroy has dropped the picker.
        return _randomCategory != null ? _randomCategory.GetRandomCategory() : Category.None;
    }

    public int controlledCategoryCount
    {
        get
        {
            return _randomCategory != null ? _randomCategory.controlCount : 0;
        }

        // Setting the count reshuffles the controlled categories and may lower the ratio, so set
        // the count before the ratio.
        set
        {
            if (_randomCategory != null)
                _randomCategory.controlCount = value;
        }
    }

    public int controlledCategoryRatio
    {
        get
        {
            return _randomCategory != null ? _randomCategory.controlRatio : 0;
        }

        // Clamped against the current count: with a count of 4, a ratio of 3000 becomes 2500.
        set
        {
            if (_randomCategory != null)
                _randomCategory.controlRatio = value;
        }
    }

    /// <summary>
    /// Takes a 0-based index; the mode is looked up by level index + 1, so index 0 is level 1.
    /// </summary>
    public void LoadMapData(int index)
    {
        Logger.Log("mapid = " + index);
        mode = LPCommon.instance.GetGameModeByLevel(index + 1);
        Dictionary<string, object> stageData = LPCommon.instance.GetStage(index);
        LoadMapData(stageData);
    }

    /// <summary>
    /// Initialize writes defaults first, so map keys that are absent keep them, and ReadStage then
    /// overrides the rest. A null dictionary keeps the defaults with the standard background.
    /// </summary>
    public void LoadMapData(Dictionary<string, object> dict)
    {
        EZAnimator.instance.StopAll();
        Scoreboard.instance.Reset();
        // Speaker additions are suppressed for the whole load and re-enabled before the UI
        // refresh.
        Speaker.instance.StopAdd = true;

        Initialize();

        if (dict != null)
        {
            ReadStage(dict);
        }
        else
        {
            backgroundPath = "Prefabs/Background/Bg_2";
            Scoreboard.instance.Initialize();
        }

        _stage.UpdateBaseHoldInfo();

        // Remaining buff time adds 3 turns, so 25 becomes 28.
        if (LPCommon.instance.buffRemainTime > 0)
            turn = turnInitializer + 3;
        else
            turn = turnInitializer;

        // This must follow the turn assignment: setting turn below its previous value increments
        // usedTurn, and this reset clears that count.
        usedTurn = 0;

        // Stage objects are created only outside the map tool.
        if (MapInfoTool.instance == null)
            _stage.InitStageObjects();

        _stage.Begin();
        _stage.AddFirst(new ItemSettings(this));

        Speaker.instance.StopAdd = false;
        UpdateUI();
    }

    public void UpdateUI()
    {
        Scoreboard.instance.UpdateUI();
    }

    /// <summary>
    /// Writes the settings through their properties, so the clamps apply: maxCategory 7 rebuilds
    /// RandomCategory, and the turn jewel and bomb turn jewel maxima stay at 1. It then resets the
    /// Turn memos, flags, scoreboard, stage, UI and minimon state; the skills cleared here are
    /// rebuilt by InitMinimonSkill.
    /// </summary>
    public void Initialize()
    {
        Logger.Log("StageControl.Initialize()");

        #region MAIN_PARAMETERS
        coin = 0;

        maxCategory = 7;
        misteryGrade = 1;
        magicpotGrade = 1;
        turnInitializer = 50;

        maxBombTimer = 10;
        // The default timer range is 9 to 10.
        minBombTimer = 9;

        bombRatio = 0;
        windmillRatio = 0;
        misteryRatio = 0;
        chameleonRatio = 0;
        cupCakeRatio = 0;
        cupCakeTurn = 0;
        turnJewelRatio = 0;
        turnJewelTurn = 0;
        // A limit of 0 blocks Turn-mode firing until ReadStage sets a limit, which defaults to -1.
        turnJewelLimit = 0;
        turnJewelMax = 1;
        coinJewelRatio = 0;
        coinJewelTurn = 0;
        coinJewelLimit = 0;
        coinJewelMax = 10;
        bombTurnJewelRatio = 0;
        bombTurnJewelTurn = 0;
        bombTurnJewelLimit = 0;
        bombTurnJewelMax = 1;

        bujangTurn = 0;
        chainmanCount = 1;

        gatpaRatio = 2000;

        tutorialIndex = -1;
        #endregion MAIN_PARAMETERS

        _prevCupCakeTurn = 0;
        _prevturnJewelTurn = 0;
        _prevBombTurnJewelTurn = 0;
        _prevCoinJewelTurn = 0;

        isBombed = false;
        isShowRubyPromotionPopup = false;

        Scoreboard.instance.Initialize();
        _stage.Initialize();
        _gameUI.Initialize();

        if (GameNGUIControl.instance != null)
            GameNGUIControl.instance.Initialize();

        _listMinimonSkills.Clear();
        _updateSkillProgress = null;
    }

    /// <summary>
    /// Scans every base hold and returns true at the first one that could take an item. That is
    /// either a hold with no jewel and an Empty state or a Chain or NormalPak fixture, or a hold
    /// whose jewel has no equipment. It returns false when no hold qualifies, including an empty
    /// grid. Write stores the result as canUseItem.
    /// </summary>
    public bool CanUseItem()
    {
        for (int i = 0; i < _stage.baseholds.Length; ++i)
        {
            for (int j = 0; j < _stage.baseholds[i].Length; ++j)
            {
                BaseHold bh = _stage.baseholds[i][j];
                if (bh)
                {
                    if (((bh.HasJewel() == false) && ((bh.baseState == BaseHoldState.Empty) || ((bh.baseState == BaseHoldState.Fixture) && ((bh.fixtureCategory == FixtureCategory.Chain) || bh.fixtureCategory == FixtureCategory.NormalPak)))) ||
                        ((bh.HasJewel() == true) && (bh.jewel.equipment == Equipment.None)))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Skills of the equipped minimon, rebuilt by InitMinimonSkill. Their order decides which skill
    /// CanUseMinimonSkill and the hyper check pick first.
    /// </summary>
    public List<MinimonSkill> _listMinimonSkills = new List<MinimonSkill>();

    #region FILE_IO

    /// <summary>
    /// Serializes the current settings into the dictionary shape that ReadStage reads. Each Ratio
    /// or Turn pair writes only the keys of its active mode, which is how ReadStage later tells the
    /// modes apart.
    /// </summary>
    public Dictionary<string, object> Write()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();

        dict["type"] = _stageType;
        dict["canUseItem"] = CanUseItem();
        // Saved under turn, the key that ReadStage reads back into turnInitializer for Turn
        // stages.
        dict["turn"] = turnInitializer;
        dict["maxCategory"] = maxCategory;
        dict["misteryGrade"] = misteryGrade;
        dict["magicpotGrade"] = magicpotGrade;
        dict["minBombTimer"] = minBombTimer;
        dict["maxBombTimer"] = maxBombTimer;
        dict["bombRatio"] = bombRatio;
        dict["windmillRatio"] = windmillRatio;
        dict["misteryRatio"] = misteryRatio;
        dict["chameleonType"] = canChangeToAllCategories;
        dict["chameleonRatio"] = chameleonRatio;
        if (cupCakeCategory == CupCakeCategory.Ratio)
            dict["cupCakeRatio"] = cupCakeRatio;
        else
            dict["cupCakeTurn"] = cupCakeTurn;
        if (turnJewelCategory == TurnJewelCategory.Ratio)
            dict["turnBlock"] = turnJewelRatio;
        else
        {
            dict["turnBlockTurn"] = turnJewelTurn;
            dict["turnBlockLimit"] = turnJewelLimit;
        }
        dict["turnBlockMax"] = turnJewelMax;

        if (coinJewelCategory == CoinJewelCategory.Ratio)
            dict["coinBlock"] = coinJewelRatio;
        else
        {
            dict["coinBlockTurn"] = coinJewelTurn;
            dict["coinBlockLimit"] = coinJewelLimit;
        }
        dict["coinBlockMax"] = coinJewelMax;

        if (bombTurnJewelCategory == BombTurnJewelCategory.Ratio)
            dict["bombTurnBlock"] = bombTurnJewelRatio;
        else
        {
            dict["bombTurnBlockTurn"] = bombTurnJewelTurn;
            dict["bombTurnBlockLimit"] = bombTurnJewelLimit;
        }
        dict["bombTurnBlockMax"] = bombTurnJewelMax;

        dict["conveyorBombRatio"] = conveyorBombRatio;
        dict["conveyorWindmillRatio"] = conveyorWindmillRatio;
        dict["conveyorChamleonRatio"] = conveyorChamleonRatio;
        dict["bujangTurn"] = bujangTurn;
        dict["chainmanCount"] = chainmanCount;

        dict["gatpaRatio"] = gatpaRatio;

        dict["tutorialIndex"] = tutorialIndex;

        dict["backgroundPath"] = _backgroundPath;

        // A null mission leaves clearCondition out, and ReadStage then resets the scoreboard
        // instead.
        object missionInfo = Scoreboard.instance.WriteMission();
        if (missionInfo != null)
            dict["clearCondition"] = missionInfo;

        dict["baseHolds"] = _stage.GetMapData();

        // The serialize and deserialize round trip leaves only JSON values, with numbers in the
        // types MiniJSON produces. That matches a map loaded from JSON, which is why ReadStage
        // converts numbers with Convert.ToInt32.
        string jsonString = Json.Serialize(dict);
        dict = (Dictionary<string, object>)MiniJSON.Json.Deserialize(jsonString);
        return dict;
    }

    /// <summary>
    /// Requires type, maxCategory, misteryGrade, minBombTimer, maxBombTimer, bombRatio and
    /// windmillRatio, plus turn for Turn stages and cupCakeRatio when cupCakeTurn is absent; a
    /// missing key throws. Every other key falls back to a default, except the conveyor ratios,
    /// which keep their current value when absent.
    /// </summary>
    public void ReadStage(Dictionary<string, object> dict)
    {
        Logger.Log("ReadStage");
        string strType = (string)dict["type"];
        _stageType = (StageType)(int)EnumHelper.Parse(typeof(StageType), strType);
        if (_stageType == StageType.Turn)
        {
            // The map's own turn count applies in the map tool or when startGameInfo carries 0;
            // otherwise startGameInfo.turn overrides it. Non-Turn stages keep the turnInitializer
            // from Initialize.
            if (MapInfoTool.instance != null || LPCommon.instance.startGameInfo.turn == 0)
                _turnInitializer = Convert.ToInt32(dict["turn"]);
            else
                _turnInitializer = LPCommon.instance.startGameInfo.turn;
        }
        maxCategory = Convert.ToInt32(dict["maxCategory"]);
        misteryGrade = Convert.ToInt32(dict["misteryGrade"]);
        if (dict.ContainsKey("magicpotGrade"))
            magicpotGrade = Convert.ToInt32(dict["magicpotGrade"]);

        minBombTimer = Convert.ToInt32(dict["minBombTimer"]);
        maxBombTimer = Convert.ToInt32(dict["maxBombTimer"]);

        bombRatio = Convert.ToInt32(dict["bombRatio"]);
        windmillRatio = Convert.ToInt32(dict["windmillRatio"]);

        object readValue;
        if (dict.TryGetValue("misteryRatio", out readValue) == true)
            misteryRatio = Convert.ToInt32(readValue);
        else
            misteryRatio = 0;

        // The stored value must be a boolean; the cast throws otherwise.
        if (dict.TryGetValue("chameleonType", out readValue) == true)
            canChangeToAllCategories = (bool)readValue;
        else
            canChangeToAllCategories = false;
        if (dict.TryGetValue("chameleonRatio", out readValue) == true)
            chameleonRatio = Convert.ToInt32(readValue);
        else
            chameleonRatio = 0;

        // The presence of cupCakeTurn alone selects Turn mode and zeroes the ratio; otherwise
        // cupCakeRatio must exist.
        if (dict.TryGetValue("cupCakeTurn", out readValue) == true)
        {
            _cupCakeCategory = CupCakeCategory.Turn;
            cupCakeTurn = Convert.ToInt32(readValue);
            cupCakeRatio = 0;
        }
        else
        {
            _cupCakeCategory = CupCakeCategory.Ratio;
            cupCakeRatio = Convert.ToInt32(dict["cupCakeRatio"]);
            cupCakeTurn = 0;
        }

        if (dict.TryGetValue("turnBlockTurn", out readValue) == true)
        {
            _turnJewelCategory = TurnJewelCategory.Turn;
            turnJewelTurn = Convert.ToInt32(readValue);
            // A Turn-mode entry without a limit is unlimited (-1).
            if (dict.TryGetValue("turnBlockLimit", out readValue) == true)
                turnJewelLimit = Convert.ToInt32(readValue);
            else
                turnJewelLimit = -1;

            turnJewelRatio = 0;
        }
        else
        {
            _turnJewelCategory = TurnJewelCategory.Ratio;
            if (dict.TryGetValue("turnBlock", out readValue) == true)
                turnJewelRatio = Convert.ToInt32(readValue);
            else
                turnJewelRatio = 0;

            turnJewelTurn = 0;
            turnJewelLimit = -1;
        }

        // A missing max falls back to 0, which the clamp raises to 1.
        if (dict.TryGetValue("turnBlockMax", out readValue) == true)
            turnJewelMax = Convert.ToInt32(readValue);
        else
            turnJewelMax = 0;

        if (dict.TryGetValue("coinBlockTurn", out readValue) == true)
        {
            _coinJewelCategory = CoinJewelCategory.Turn;
            coinJewelTurn = Convert.ToInt32(readValue);
            if (dict.TryGetValue("coinBlockLimit", out readValue) == true)
                coinJewelLimit = Convert.ToInt32(readValue);
            else
                coinJewelLimit = -1;

            coinJewelRatio = 0;
        }
        else
        {
            _coinJewelCategory = CoinJewelCategory.Ratio;
            if (dict.TryGetValue("coinBlock", out readValue) == true)
                coinJewelRatio = Convert.ToInt32(readValue);
            else
                coinJewelRatio = 0;

            coinJewelTurn = 0;
            coinJewelLimit = -1;
        }

        if (dict.TryGetValue("coinBlockMax", out readValue) == true)
            coinJewelMax = Convert.ToInt32(readValue);
        else
            coinJewelMax = 10;

        if (dict.TryGetValue("bombTurnBlockTurn", out readValue) == true)
        {
            _bombTurnJewelCategory = BombTurnJewelCategory.Turn;
            bombTurnJewelTurn = Convert.ToInt32(readValue);
            if (dict.TryGetValue("bombTurnBlockLimit", out readValue) == true)
                bombTurnJewelLimit = Convert.ToInt32(readValue);
            else
                bombTurnJewelLimit = -1;

            bombTurnJewelRatio = 0;
        }
        else
        {
            _bombTurnJewelCategory = BombTurnJewelCategory.Ratio;
            if (dict.TryGetValue("bombTurnBlock", out readValue) == true)
                bombTurnJewelRatio = Convert.ToInt32(readValue);
            else
                bombTurnJewelRatio = 0;

            bombTurnJewelTurn = 0;
            bombTurnJewelLimit = -1;
        }

        if (dict.TryGetValue("bombTurnBlockMax", out readValue) == true)
            bombTurnJewelMax = Convert.ToInt32(readValue);
        else
            bombTurnJewelMax = 1;

        // Applied in bomb, windmill, chameleon order, each capped by the other two, so the later
        // keys are the ones trimmed.
        if (dict.TryGetValue("conveyorBombRatio", out readValue) == true)
            conveyorBombRatio = Convert.ToInt32(readValue);

        if (dict.TryGetValue("conveyorWindmillRatio", out readValue) == true)
            conveyorWindmillRatio = Convert.ToInt32(readValue);

        if (dict.TryGetValue("conveyorChamleonRatio", out readValue) == true)
            conveyorChamleonRatio = Convert.ToInt32(readValue);

        if (dict.TryGetValue("bujangTurn", out readValue) == true)
            bujangTurn = Convert.ToInt32(readValue);
        else
            bujangTurn = 0;

        if (dict.TryGetValue("chainmanCount", out readValue) == true)
            chainmanCount = Convert.ToInt32(readValue);
        else
            chainmanCount = 1;

        if (dict.TryGetValue("gatpaRatio", out readValue) == true)
            gatpaRatio = Convert.ToInt32(readValue);
        else
            gatpaRatio = 2000;

        if (dict.TryGetValue("tutorialIndex", out readValue) == true)
            tutorialIndex = Convert.ToInt32(readValue);
        else
            tutorialIndex = -1;

        // Each tutorial is shown once per index. PlayerPrefs holds 0 for a tutorial never played,
        // so the first load marks it as played and keeps the index. Any later load, or an index of
        // -1, ends with -1 and no tutorial: index 3 stays 3 on the first load and becomes -1 on
        // the second.
        var hasPlayTutorial = -1;
        hasPlayTutorial = _tutorialIndex > -1 ? PlayerPrefs.GetInt("PlayTutorial" + _tutorialIndex, 0 /* Not played */) : -1;

        switch (hasPlayTutorial)
        {
            case 0:
                PlayerPrefs.SetInt("PlayTutorial" + _tutorialIndex, 1);
                break;

            default:
                _tutorialIndex = -1;
                break;
        }

        // In the map tool its mode toggle decides; otherwise the loaded mode does. Treasure gets
        // Bg_3 and every other mode Bg_2, and assigning through backgroundPath reloads only when
        // the path changes.
        if (MapInfoTool.instance)
        {
            if (MapInfoTool.instance.modeToggle == GameMode.Treasure)
                backgroundPath = "Prefabs/Background/Bg_3";
            else
                backgroundPath = "Prefabs/Background/Bg_2";
        }
        else if (mode == GameMode.Treasure)
        {
            backgroundPath = "Prefabs/Background/Bg_3";
        }
        else
        {
            backgroundPath = "Prefabs/Background/Bg_2";
        }

        // A missing clearCondition resets the scoreboard instead of reading a mission.
        if (dict.TryGetValue("clearCondition", out readValue) == true)
        {
            Scoreboard.instance.ReadMission((Dictionary<string, object>)readValue);
        }
        else
            Scoreboard.instance.Initialize();

        if (dict.TryGetValue("baseHolds", out readValue) == true)
        {
            // The raw deserialized list goes to the stage as is; the cast requires a List<object>.
            List<object> readList = (List<object>)readValue;
            _stage.SetMapData(readList);
        }
    }

    #endregion FILE_IO
}
