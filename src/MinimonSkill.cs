/*
 * Wraps one skill row from LPGameData.SkillInfo and decides, by its numeric type, when the skill
 * may fire, what it does on the board through the Stage, and how far its gauge has filled. A
 * single private counter, value, holds the baseline that each trigger measures from: a turn
 * number, a medal grade, a history count, an ice-break progress step, or a flag for start skills.
 * For most types the flow is CanUseSkill to test the trigger and the board, ActivateSkill to apply
 * the effect, then UpdateSkill to move the baseline and refresh the gauge. The CHANCE_ types and
 * the DELETE_BLOCK_ line, bang and X-line types instead go through GetAdditionalCount, which
 * returns a bonus for a hyper clear and advances value itself. Every check reads shared game state
 * through StageControl.instance, Scoreboard.instance and GameUIControl.instance.
 */
using UnityEngine;
using static Fly;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Each instance keeps its own value, so two skills of the same type count their triggers
/// independently of each other.
/// </summary>
public class MinimonSkill
{
    // Assign this value from CSV
    public enum SkillType
    {
        /// <summary>
        /// The prefix names the trigger and the suffix the effect. START_ fires by chance on turn
        /// 0. CHANCE_ fires by chance on a hyper clear. DELETE_BLOCK_ and DELETE_FIX_ fire after
        /// gcnt cleared blocks or fixtures. EVERY_TURN_ fires after gcnt turns, EVERY_MEDAL_ on a
        /// grade change, and PERCENTAGE_FIX_ after ice-break progress grows by gcnt.
        /// </summary>
        START_CHANCE_CHANGE = 3,
        START_CHANCE_DELETE = 4,
        DELETE_FIX_DELETE = 5,
        CHANCE_ADDITIONAL_LINE = 6,
        CHANCE_MULTI_BANG = 7,
        DELETE_BLOCK_ADDITIONAL_LINE = 8,
        DELETE_BLOCK_MULTI_BANG = 9,
        DELETE_BLOCK_INCREASE_BOMB_TURN = 10,
        DELETE_BLOCK_CHANGE = 11,
        DELETE_BLOCK_DELETE = 12,
        EVERY_TURN_CHANGE = 13,
        EVERY_TURN_DELETE = 14,
        EVERY_TURN_ADDITIONAL_LINE = 15,
        EVERY_TURN_MULTI_BANG = 16,
        EVERY_MEDAL_CHANGE = 17,
        EVERY_MEDAL_DELETE = 18,
        EVERY_MEDAL_ADDITIONAL_LINE = 19,
        EVERY_MEDAL_MULTI_BANG = 20,
        CHANCE_X_LINE = 21,
        DELETE_BLOCK_X_LINE = 22,
        EVERY_TURN_X_LINE = 23,
        EVERY_MEDAL_X_LINE = 24,
        DELETE_FIX_CHANGE = 25,
        EVERY_TURN_COPY = 26,
        PERCENTAGE_FIX_DELETE = 27,
        PERCENTAGE_FIX_CHANGE = 28,
    }

    public long id;     // id in CSV
    public int type;    // Refer SkillType
    public int time;
    public int ratio;   // To select effect
    /// <summary>
    /// Strength of the effect: it is passed as the amount to every Stage activation, and
    /// GetAdditionalCount returns it as the bonus, except CHANCE_X_LINE, which returns 1.
    /// </summary>
    public int cnt;     

    public int pid;     // Position id, Initialize position
    public int eid;     // Equipment id, Use Equipment
    public int oid;     // Object id, Remove Object
    public int geid;    // Block equipment id, Condition for DELETE_BLOCK_
    public int goid;    // Fix object id, Condition for DELETE_FIX_
    /// <summary>
    /// For START_ and CHANCE_ types this is a percent chance: the test passes when gcnt is at least
    /// a Random.Range(0, 100) roll, so 30 passes on rolls 0 to 30 (31 in 100) and 100 or more
    /// always passes. For the other types it is the count or step the trigger must reach.
    /// </summary>
    public int gcnt;    // Condition count, options.. use by various  way

    /// <summary>
    /// Only UpdateSkill and GetAdditionalCount move this, so a satisfied trigger stays satisfied
    /// until one of them runs after the skill fires.
    /// </summary>
    private int value = 0;    // Use to recode event count which is related to action

    /// <summary>
    /// Copies the data row field by field; value starts at 0, so start skills are still eligible
    /// and count-based triggers measure from the stage's opening counts.
    /// </summary>
    public MinimonSkill(LPGameData.SkillInfo info)
    {
        id = info.id;
        type = info.type;
        time = info.time;
        ratio = info.ratio;
        cnt = info.cnt;
        pid = info.pid;
        eid = info.eid;
        oid = info.oid;
        geid = info.geid;
        goid = info.goid;
        gcnt = info.gcnt;
    }

    /// <summary>
    /// True for every defined type except the two START_ types and the three CHANCE_ types, which
    /// fire by chance and have no gauge to fill. Numbers outside the enum also fall to false. Each
    /// read writes a log line.
    /// </summary>
    public bool isSkillProgressShown
    {
        get
        {
            bool bShow = false;
            switch ((SkillType)type)
            {
                case SkillType.DELETE_FIX_DELETE:
                case SkillType.DELETE_BLOCK_ADDITIONAL_LINE:
                case SkillType.DELETE_BLOCK_MULTI_BANG:
                case SkillType.DELETE_BLOCK_INCREASE_BOMB_TURN:
                case SkillType.DELETE_BLOCK_CHANGE:
                case SkillType.DELETE_BLOCK_DELETE:
                case SkillType.EVERY_TURN_CHANGE:
                case SkillType.EVERY_TURN_DELETE:
                case SkillType.EVERY_TURN_ADDITIONAL_LINE:
                case SkillType.EVERY_TURN_MULTI_BANG:
                case SkillType.EVERY_MEDAL_CHANGE:
                case SkillType.EVERY_MEDAL_DELETE:
                case SkillType.EVERY_MEDAL_ADDITIONAL_LINE:
                case SkillType.EVERY_MEDAL_MULTI_BANG:
                case SkillType.DELETE_BLOCK_X_LINE:
                case SkillType.EVERY_TURN_X_LINE:
                case SkillType.EVERY_MEDAL_X_LINE:
                case SkillType.DELETE_FIX_CHANGE:
                case SkillType.EVERY_TURN_COPY:
                case SkillType.PERCENTAGE_FIX_DELETE:
                case SkillType.PERCENTAGE_FIX_CHANGE:
                    bShow = true;
                    break;
                default:
                    bShow = false;
                    break;
                    
            }
            Logger.Log("isSkillProgressShown : " + bShow);

            return bShow;
        }
    }
    
    /// <summary>
    /// Start skills are the ones CheckStartRatio gates, which can pass only on turn 0 and only
    /// before UpdateSkill sets value to 1.
    /// </summary>
    public bool isStartSkill
    {
        get { return type == (int)SkillType.START_CHANCE_CHANGE || type == (int)SkillType.START_CHANCE_DELETE; }
    }

    /// <summary>
    /// Returns the bonus the skill adds when a hyper of category hyper is cleared, or 0 when the
    /// type does not apply or its condition fails. CHANCE_ types roll once per call. DELETE_BLOCK_
    /// types compare the stage history count for hyper with the stored value.
    /// </summary>
    public int GetAdditionalCount(HyperCategory hyper)
    {
        Logger.Log("hyper = " + hyper);
        Logger.Log("(SkillType)type = " + (SkillType)type);
        int result = 0;
        switch( (SkillType)type)
        {
            case SkillType.CHANCE_ADDITIONAL_LINE:
                // Only the four Four variants qualify here; a roll that passes on any other
                // category still yields 0.
                if (gcnt >= Random.Range(0, 100))
                {
                    result = (hyper == HyperCategory.Four || hyper == HyperCategory.FourAsc || hyper == HyperCategory.FourDsc || hyper == HyperCategory.FourVrt) ? cnt : 0;
                }
                break;
            case SkillType.CHANCE_MULTI_BANG:
                if (gcnt >= Random.Range(0, 100))
                {
                    // geid picks the hyper group: 1 is the Four variants, 2 is I, and 3 is L, T or
                    // X. Any other geid yields 0 even after a successful roll.
                    switch (geid)
                    {
                        case 1: result = (hyper == HyperCategory.Four || hyper == HyperCategory.FourAsc || hyper == HyperCategory.FourDsc || hyper == HyperCategory.FourVrt) ? cnt : 0; break;
                        case 2: result = (hyper == HyperCategory.I) ? cnt : 0; break;
                        case 3: result = (hyper == HyperCategory.L || hyper == HyperCategory.T || hyper == HyperCategory.X) ? cnt : 0; break;
                    }
                }
                break;
            case SkillType.CHANCE_X_LINE:
                if (gcnt >= Random.Range(0, 100))
                {
                    result = (hyper == HyperCategory.Four || hyper == HyperCategory.FourAsc || hyper == HyperCategory.FourDsc || hyper == HyperCategory.FourVrt) ? 1 : 0;
                }
                break;
            case SkillType.DELETE_BLOCK_ADDITIONAL_LINE:
                {
                    // Example: value 3, gcnt 2. A history count of 4 gives 4 - 3 = 1, under 2, so
                    // 0 is returned. A count of 5 gives 2, so cnt is returned.
                    Stage.History history = StageControl.instance._stage._history;
                    int cur = history.GetCount(hyper);
                    Logger.Log("cur = " + cur);
                    result = ((cur - value >= gcnt) ? cnt : 0);
                    Logger.Log("result = " + result);
                    // The baseline jumps to the current count rather than by gcnt, so any surplus
                    // is dropped. With value 3, gcnt 2 and cur 6, value becomes 6, not 5. With
                    // gcnt 0 every call returns cnt while cnt is positive.
                    if (result > 0)
                    {
                        value = cur;
                    }
                }
                break;
            case SkillType.DELETE_BLOCK_MULTI_BANG:
                {
                    Stage.History history = StageControl.instance._stage._history;
                    int cur = history.GetCount(hyper);
                    Logger.Log("cur = " + cur);
                    result = ((cur - value >= gcnt) ? cnt : 0);
                    Logger.Log("result = " + result);
                    if (result > 0)
                    {
                        value = cur;
                    }
                }
                break;
            case SkillType.DELETE_BLOCK_X_LINE:
                {
                    Stage.History history = StageControl.instance._stage._history;
                    int cur = history.GetCount(hyper);
                    Logger.Log("cur = " + cur);
                    result = ((cur - value >= gcnt) ? cnt : 0);
                    Logger.Log("result = " + result);
                    if (result > 0)
                    {
                        value = cur;
                    }
                }
                break;
        }
        Logger.Log("result = " + result);
        return result;
    }

    /// <summary>
    /// Returns false without a StageControl or during party time. Otherwise the type's trigger
    /// check must pass and the board must hold something the effect can act on. Types with no case
    /// here, such as the CHANCE_ types and the DELETE_BLOCK_ line, bang and X-line types, always
    /// return false.
    /// </summary>
    public bool CanUseSkill()
    {
        if(StageControl.instance == null)
        {
            return false;
        }

        // This reads _stage straight after the null test on the instance, so a StageControl must
        // always carry a stage when this is called.
        if(StageControl.instance._stage.isPartyTime)
        {
            return false;
        }

        Logger.Log("CanUseSkill type = " + (SkillType)type);
        bool bResult = false;
        switch ((SkillType)type)
        {
            case SkillType.START_CHANCE_CHANGE:
                // A change skill needs a jewel with no equipment to turn into something, unless
                // eid is 1, which hasEquipment accepts at once.
                if (CheckStartRatio() && hasEquipment(Equipment.None))
                {
                    bResult = true;
                }
                break;
            case SkillType.START_CHANCE_DELETE:
                if (CheckStartRatio())
                {
                    bResult = hasToDestory();
                }
                break;
            case SkillType.DELETE_FIX_DELETE:
                if (CheckFixture())
                {
                    bResult = hasToDestory();
                }
                break;
            case SkillType.DELETE_BLOCK_DELETE:
                if (CheckBlock())
                {
                    bResult = hasToDestory();
                }
                break;
            case SkillType.DELETE_BLOCK_INCREASE_BOMB_TURN:
                if (CheckBlock())
                {
                    bResult = hasEquipment(Equipment.Bomb);
                }
                break;
            case SkillType.DELETE_BLOCK_CHANGE:
                if (CheckBlock())
                {
                    bResult = hasEquipment(Equipment.None);
                }
                break;
            case SkillType.EVERY_TURN_CHANGE:
                if (CheckEveryTurn())
                {
                    bResult = hasEquipment(Equipment.None);
                }
                break;
            case SkillType.EVERY_TURN_DELETE:
                if (CheckEveryTurn())
                {
                    bResult = hasToDestory();
                }
                break;
            case SkillType.EVERY_TURN_ADDITIONAL_LINE:
                if (CheckEveryTurn())
                {
                    // The target must be a Four-group hyper that does not already carry this
                    // skill, so the same jewel is not boosted twice.
                    bResult = hasHyper(HyperCategory.Four, SkillType.EVERY_TURN_ADDITIONAL_LINE);
                }
                break;
            case SkillType.EVERY_TURN_X_LINE:
                if (CheckEveryTurn())
                {
                    bResult = hasHyper(HyperCategory.Four, SkillType.EVERY_TURN_X_LINE);
                }
                break;
            case SkillType.EVERY_TURN_MULTI_BANG:
                if (CheckEveryTurn())
                {
                    bResult = hasHyper(SkillType.EVERY_TURN_MULTI_BANG);
                }
                break;
            case SkillType.EVERY_MEDAL_CHANGE:
                if (CheckEveryMedal())
                {
                    bResult = hasEquipment(Equipment.None);
                }
                break;
            case SkillType.EVERY_MEDAL_DELETE:
                if (CheckEveryMedal())
                {
                    bResult = hasToDestory();
                }
                break;
            case SkillType.EVERY_MEDAL_ADDITIONAL_LINE:
                if (CheckEveryMedal())
                {
                    bResult = hasHyper(HyperCategory.Four, SkillType.EVERY_MEDAL_ADDITIONAL_LINE);
                }
                break;
            case SkillType.EVERY_MEDAL_X_LINE:
                if (CheckEveryMedal())
                {
                    bResult = hasHyper(HyperCategory.Four, SkillType.EVERY_MEDAL_X_LINE);
                }
                break;
            case SkillType.EVERY_MEDAL_MULTI_BANG:
                if (CheckEveryMedal())
                {
                    bResult = hasHyper(SkillType.EVERY_MEDAL_MULTI_BANG);
                }
                break;
            case SkillType.DELETE_FIX_CHANGE:
                if (CheckFixture())
                {
                    bResult = hasEquipment(Equipment.None);
                }
                break;
            case SkillType.EVERY_TURN_COPY:
                if (CheckEveryTurn())
                {
                    bResult = hasHyperToCopy();
                }
                break;
            case SkillType.PERCENTAGE_FIX_DELETE:
                if(CheckFixturePercentage())
                {
                    bResult = hasToDestory();
                }
                break;
            case SkillType.PERCENTAGE_FIX_CHANGE:
                if (CheckFixturePercentage())
                {
                    bResult = hasEquipment(Equipment.None);
                }
                break;
        }
        Logger.Log("CanUseSkill result = " + bResult);
        return bResult;
    }

    /// <summary>
    /// Passes only while value is 0 and no turn has been used, and then only on a successful gcnt
    /// percent roll. Each call rolls again, so repeated calls on turn 0 give repeated chances.
    /// </summary>
    public bool CheckStartRatio()
    {
        if (value == 0
            && StageControl.instance.usedTurn == 0
            && gcnt >= Random.Range(0, 100))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Example: UpdateSkill stored turn 4 and gcnt is 3, so turns 5 and 6 fail and turn 7 passes.
    /// The inequality check stops a gcnt of 0 from firing again in the turn it was reset.
    /// </summary>
    public bool CheckEveryTurn()
    {
        if(value != StageControl.instance.usedTurn 
            && StageControl.instance.usedTurn - value >= gcnt)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Fires once per grade change: UpdateSkill copies the current grade into value, and the next
    /// change of grade makes them differ again.
    /// </summary>
    public bool CheckEveryMedal()
    {
        if (value != Scoreboard.instance.grade)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Checks whether at least gcnt blocks of the geid kind have been cleared since the baseline,
    /// using the stage history. Example: geid 9 with value 12, gcnt 10 passes once 22 yellow blocks
    /// are recorded. A geid outside 1 to 17 always fails.
    /// </summary>
    public bool CheckBlock()
    {
        Stage.History history = StageControl.instance._stage._history;
        bool isGood = false;
        Logger.Log("geid = " + geid);
        switch (geid)
        {
            case 1: isGood = history.GetCount(HyperCategory.Four) - value >= gcnt; break;
            case 2: isGood = history.GetCount(HyperCategory.I) - value >= gcnt; break;
            case 3: isGood = history.GetCount(HyperCategory.T) - value >= gcnt; break;
            // geid 4 to 6 count equipment kinds, 7 keys, 8 all hypers, 9 to 15 colours, 16 plain
            // jewels, and 17 the sum of white and red. UpdateSkill and UpdateSkillProgress must
            // keep this same mapping, or the baseline and the check would count different things.
            case 4: isGood = history.GetCount(Equipment.Mistery) - value >= gcnt; break;
            case 5: 
                isGood = history.GetCount(Equipment.Bomb) - value >= gcnt;
                Logger.Log("history.GetCount(Equipment.Bomb) = " + history.GetCount(Equipment.Bomb));
                break;
            case 6: isGood = history.GetCount(Equipment.Baram) - value >= gcnt; break;
            case 7: isGood = history.GetKeyCount() - value >= gcnt; break;
            case 8: isGood = history.GetHyperCount() - value >= gcnt; break;
            case 9: isGood = history.GetCount(Category.Yellow) - value >= gcnt; break;
            case 10: isGood = history.GetCount(Category.Brown) - value >= gcnt; break;
            case 11: isGood = history.GetCount(Category.Green) - value >= gcnt; break;
            case 12: isGood = history.GetCount(Category.Blue) - value >= gcnt; break;
            case 13: isGood = history.GetCount(Category.White) - value >= gcnt; break;
            case 14: isGood = history.GetCount(Category.Pink) - value >= gcnt; break;
            case 15: isGood = history.GetCount(Category.Red) - value >= gcnt; break;
            case 16: isGood = history.GetCount(Equipment.None) - value >= gcnt; break;
            case 17: isGood = history.GetCount(Category.White) + history.GetCount(Category.Red) - value >= gcnt; break;
        }

        return isGood;
    }

    /// <summary>
    /// Checks whether at least gcnt fixtures of the goid kind have been cleared since the baseline;
    /// a goid outside 1 to 6 always fails.
    /// </summary>
    public bool CheckFixture()
    {
        Stage.History history = StageControl.instance._stage._history;
        bool isGood = false;
        switch (goid)
        {
            case 1: isGood = history.GetCount(FixtureCategory.Chain) - value >= gcnt; break;
            // Ice is counted by the history's own iceBreakCount rather than by fixture category.
            case 2: isGood = history.iceBreakCount - value >= gcnt; break;
            case 3: isGood = history.GetCount(FixtureCategory.Stone) - value >= gcnt; break;
            case 4: isGood = history.GetCount(FixtureCategory.Honey) - value >= gcnt; break;
            case 5: isGood = history.GetCount(FixtureCategory.Egg) - value >= gcnt; break;
            case 6: isGood = history.GetCount(FixtureCategory.SnowFlake) - value >= gcnt; break;
        }
        return isGood;

    }

    /// <summary>
    /// Only goid 2, ice-break progress, has a percentage trigger; any other goid always fails. The
    /// baseline is the last gcnt step that UpdateSkill rounded down to.
    /// </summary>
    public bool CheckFixturePercentage()
    {
        Stage.History history = StageControl.instance._stage._history;
        bool isGood = false;
        switch (goid)
        {
            case 2: 
                isGood = history.IceBreakProgress - value >= gcnt; break;
        }
        return isGood;
    }

    /// <summary>
    /// Scans the board for one hold with something the oid would remove and stops at the first
    /// match. An empty board, or an oid outside 1 to 9, returns false. isOk is overwritten for each
    /// hold, so only a match ends the loop with true.
    /// </summary>
    public bool hasToDestory()
    {
        List<BaseHold> list = StageControl.instance._stage.CollectBaseHold();
        bool isOk = false;
        foreach (BaseHold bh in list)
        {
            if (bh != null)
            {
                switch (oid)
                {
                    case 1:
                        isOk = bh.fixtureCategory == FixtureCategory.Chain;
                        break;
                    case 2:
                        // Jelly is found as an object inside the hold, not through the hold's
                        // fixture category.
                        isOk = bh.ContainObject(Fly.Indexer.Jelly);
                        break;
                    case 3:
                        isOk = bh.fixtureCategory == FixtureCategory.Stone;
                        break;
                    case 4:
                        isOk = bh.fixtureCategory == FixtureCategory.Honey;
                        break;
                    case 5:
                        // The jewel reference is tested with Unity's object truth test, which is
                        // false for a missing or destroyed jewel, so a hold without one is
                        // skipped.
                        isOk = bh.jewel && bh.jewel.equipment == Equipment.Bomb;
                        break;
                    case 6:
                        isOk = bh.jewel && bh.jewel.equipment == Equipment.Baram;
                        break;
                    case 7:
                        isOk = bh.fixtureCategory == FixtureCategory.Egg;
                        break;
                    case 8:
                        isOk = bh.fixtureCategory == FixtureCategory.SnowFlake;
                        break;
                    case 9:
                        isOk = bh.jewel && bh.jewel.equipment == Equipment.None;
                        break;
                }
                if (isOk)
                {
                    break;
                }
            }
        }
        return isOk;
    }

    /// <summary>
    /// Looks for any jewel whose equipment matches, and, when category is given, whose colour
    /// matches too. Every call in this class leaves category at -1 and so checks equipment only.
    /// </summary>
    public bool hasEquipment(Equipment equipment, int category = -1)
    {
        // eid 1 is the extra-turns effect in ActivateSkill, which needs no jewel on the board, so
        // the scan is skipped.
        if (eid == 1)
        {
            return true;
        }
        List<BaseHold> list = StageControl.instance._stage.CollectBaseHold();
        bool isOk = false;
        foreach (BaseHold bh in list)
        {
            if (bh != null && bh.jewel != null )
            {
                int curCategory = 0; // equipment change jewel without category
                // curCategory takes the jewel's colour only for the listed equipment kinds; for
                // any other kind it stays 0, and so it matches only a category argument of 0.
                if(category != -1)
                {
                    switch(equipment)
                    {
                        // Select item which is not category
                        case Equipment.None:
                        case Equipment.Turn:
                        case Equipment.Coin:
                        case Equipment.Hyper:
                        case Equipment.Bomb:
                        case Equipment.BombTurn:
                        case Equipment.Chameleon:
                        case Equipment.Mistery:
                            curCategory = (int)bh.jewel.category;
                            break;
                    }
                    isOk = bh.jewel.equipment == equipment && curCategory == category;
                }
                else
                {
                    isOk = bh.jewel.equipment == equipment;
                }
                if (isOk) break;
            }
        }
        return isOk;
    }

    /// <summary>
    /// Finds a hyper jewel in the same group as hyper that does not yet carry skill. Both sides
    /// pass through HyperClear.GetCategory, so the variants of one hyper compare equal.
    /// </summary>
    public bool hasHyper(HyperCategory hyper, SkillType skill)
    {
        List<Jewel> list = StageControl.instance._stage.CollectJewels();
        hyper = HyperClear.GetCategory(hyper);
        bool isOk = false;
        foreach (Jewel j in list)
        {
            isOk = (j != null && j.equipment == Equipment.Hyper && HyperClear.GetCategory(j.hyperCategory) == hyper && !j.hasSkill(skill));
            if (isOk) break;
        }
        return isOk;
    }


    /// <summary>
    /// Like the overload above, but the groups come from GetHyperToEquip for this skill's eid. An
    /// eid with no mapping yields an empty list and returns false before the board is read.
    /// </summary>
    public bool hasHyper(SkillType skill)
    {
        List<HyperCategory> hypers = GetHyperToEquip();
        if( hypers == null || hypers.Count == 0)
        {
            return false;
        }
        List<Jewel> list = StageControl.instance._stage.CollectJewels();
        bool isOk = false;
        foreach (Jewel j in list)
        {
            isOk = (j != null && j.equipment == Equipment.Hyper && hypers.Contains(HyperClear.GetCategory(j.hyperCategory)) && !j.hasSkill(skill));
            if (isOk) break;
        }

        return isOk;
    }

    /// <summary>
    /// The same group search, without the already-has-skill filter.
    /// </summary>
    public bool hasHyper(HyperCategory hyper)
    {
        List<Jewel> list = StageControl.instance._stage.CollectJewels();
        hyper = HyperClear.GetCategory(hyper);
        bool isOk = false;
        foreach (Jewel j in list)
        {
            isOk = (j != null && j.equipment == Equipment.Hyper && HyperClear.GetCategory(j.hyperCategory) == hyper);
            if (isOk) break;
        }
        return isOk;
    }

    /// <summary>
    /// A copy needs two things on the board at once: a jewel with no equipment to receive the copy,
    /// and a hyper whose group is one eid maps to. The loop stops as soon as it has seen both.
    /// </summary>
    public bool hasHyperToCopy()
    {
        List<Jewel> list = StageControl.instance._stage.CollectJewels();
        List<HyperCategory> hypers = GetHyperToEquip();
        if(hypers.Count == 0)
        {
            return false;
        }
        bool isJewelExist = false;
        bool isHyperExist = false;
        foreach (Jewel j in list)
        {
            if (j != null)
            {
                if (j.equipment == Equipment.None)
                {
                    isJewelExist = true;
                }
                else if (j.equipment == Equipment.Hyper)
                {
                    HyperCategory c = HyperClear.GetCategory(j.hyperCategory);
                    if (hypers.Contains(c))
                    {
                        isHyperExist = true;
                    }
                }
            }
            if (isJewelExist && isHyperExist)
            {
                break;
            }
        }
        // Clears only the local list that GetHyperToEquip built for this call, so no other
        // caller's list is affected.
        hypers.Clear();
        return isJewelExist && isHyperExist;
    }

    /// <summary>
    /// Builds a new list on each call from eid: 2 is Four, 3 is I, 4 is T, and 13 is Four and T.
    /// Any other eid gives an empty list, never null.
    /// </summary>
    public List<HyperCategory> GetHyperToEquip()
    {
        List<HyperCategory> hyper = new List<HyperCategory>();
        switch(eid)
        {
            case 2: hyper.Add(HyperCategory.Four); break;
            case 3: hyper.Add(HyperCategory.I); break;
            case 4: hyper.Add(HyperCategory.T); break;
            case 13:
                hyper.Add(HyperCategory.Four);
                hyper.Add(HyperCategory.T);
                break;
        }
        return hyper;
    }



    /// <summary>
    /// Moves the baseline to the current state after a fire, so the trigger must be earned again,
    /// then refreshes the gauge. Without this call after a successful ActivateSkill, the check that
    /// passed would keep passing on every later test.
    /// </summary>
    public void UpdateSkill()
    {
        Logger.Log("UpdateSkill : " + id);
        if(StageControl.instance == null)
        {
            return;
        }

        Stage.History history = StageControl.instance._stage._history;
        switch ((SkillType)type)
        {
            case SkillType.START_CHANCE_CHANGE:
            case SkillType.START_CHANCE_DELETE:
                // Any nonzero value makes CheckStartRatio fail, so a start skill fires at most
                // once per instance.
                value = 1;
                break;
            case SkillType.DELETE_FIX_DELETE:
            case SkillType.DELETE_FIX_CHANGE:
                // The goid mapping here must match CheckFixture, or the baseline and the check
                // would count different fixtures.
                switch (goid)
                {
                    case 1: value = history.GetCount(FixtureCategory.Chain); break;
                    case 2: value = history.iceBreakCount; break;
                    case 3: value = history.GetCount(FixtureCategory.Stone); break;
                    case 4: value = history.GetCount(FixtureCategory.Honey); break;
                    case 5: value = history.GetCount(FixtureCategory.Egg); break;
                    case 6: value = history.GetCount(FixtureCategory.SnowFlake); break;
                }
                break;
            case SkillType.DELETE_BLOCK_INCREASE_BOMB_TURN:
            case SkillType.DELETE_BLOCK_CHANGE:
            case SkillType.DELETE_BLOCK_DELETE:
            
                switch (geid)
                {
                    case 1: value = history.GetCount(HyperCategory.Four); break;
                    case 2: value = history.GetCount(HyperCategory.I); break;
                    case 3: value = history.GetCount(HyperCategory.T); break;
                    case 4: value = history.GetCount(Equipment.Mistery); break;
                    case 5: value = history.GetCount(Equipment.Bomb); break;
                    case 6: value = history.GetCount(Equipment.Baram); break;
                    case 7: value = history.GetKeyCount(); break;
                    case 8: value = history.GetHyperCount(); break;
                    case 9: value = history.GetCount(Category.Yellow); break;
                    case 10: value = history.GetCount(Category.Brown); break;
                    case 11: value = history.GetCount(Category.Green); break;
                    case 12: value = history.GetCount(Category.Blue); break;
                    case 13: value = history.GetCount(Category.White); break;
                    case 14: value = history.GetCount(Category.Pink); break;
                    case 15: value = history.GetCount(Category.Red); break;
                    case 16: value = history.GetCount(Equipment.None); break;
                    case 17: value = history.GetCount(Category.White) + history.GetCount(Category.Red); break;
                }
                break;
            case SkillType.EVERY_TURN_CHANGE:
            case SkillType.EVERY_TURN_DELETE:
            case SkillType.EVERY_TURN_ADDITIONAL_LINE:
            case SkillType.EVERY_TURN_MULTI_BANG:
            case SkillType.EVERY_TURN_X_LINE:
            case SkillType.EVERY_TURN_COPY:
                value = StageControl.instance.usedTurn;
                break;
            case SkillType.EVERY_MEDAL_CHANGE:
            case SkillType.EVERY_MEDAL_DELETE:
            case SkillType.EVERY_MEDAL_ADDITIONAL_LINE:
            case SkillType.EVERY_MEDAL_MULTI_BANG:
            case SkillType.EVERY_MEDAL_X_LINE:
                value = Scoreboard.instance.grade;
                break;
            case SkillType.PERCENTAGE_FIX_DELETE:
            case SkillType.PERCENTAGE_FIX_CHANGE:
                switch(goid)
                {
                    case 2: 
                        Logger.Log("history.IceBreakProgress : " + history.IceBreakProgress + ", gcnt : " + gcnt);
                        // Rounds down to the last whole step of gcnt. Example: progress 47 with
                        // gcnt 20 stores 40, so CheckFixturePercentage next passes at 60. gcnt
                        // must be above zero for the remainder.
                        value = history.IceBreakProgress - history.IceBreakProgress % gcnt;
                        break;
                }
                break;
            default:
                break;
        }
        // Called after every baseline change so the gauge falls back toward zero right away.
        UpdateSkillProgress();
    }

    /// <summary>
    /// Writes the share of the current trigger reached into GameUIControl.instance.skillProgress
    /// and returns whether this type has such a gauge. Types in the default branch, including the
    /// START_, CHANCE_ and DELETE_BLOCK_ line, bang and X-line types, return false and leave the
    /// gauge untouched.
    /// </summary>
    public bool UpdateSkillProgress()
    {
        if (StageControl.instance == null)
        {
            return false;
        }

        Stage.History history = StageControl.instance._stage._history;
        int cur = 0;
        bool bValid = true;
        switch ((SkillType)type)
        {
            case SkillType.DELETE_FIX_DELETE:
            case SkillType.DELETE_FIX_CHANGE:
                {
                    switch (goid)
                    {
                        case 1: cur = history.GetCount(FixtureCategory.Chain); break;
                        case 2: cur = history.iceBreakCount; break;
                        case 3: cur = history.GetCount(FixtureCategory.Stone); break;
                        case 4: cur = history.GetCount(FixtureCategory.Honey); break;
                        case 5: cur = history.GetCount(FixtureCategory.Egg); break;
                        case 6: cur = history.GetCount(FixtureCategory.SnowFlake); break;
                        default: bValid = false; break;
                    }
                    // Example: value 10, a current count of 13 and gcnt 5 give (13 - 10) / 5 =
                    // 0.6. Values can pass 1 when the count overshoots before the skill fires.
                    if(bValid) GameUIControl.instance.skillProgress = (float)(cur - value) / (float)gcnt;
                }
                break;
            case SkillType.DELETE_BLOCK_INCREASE_BOMB_TURN:
            case SkillType.DELETE_BLOCK_CHANGE:
            case SkillType.DELETE_BLOCK_DELETE:
                {
                    switch (geid)
                    {
                        case 1: cur = history.GetCount(HyperCategory.Four); break;
                        case 2: cur = history.GetCount(HyperCategory.I); break;
                        case 3: cur = history.GetCount(HyperCategory.T); break;
                        case 4: cur = history.GetCount(Equipment.Mistery); break;
                        case 5: cur = history.GetCount(Equipment.Bomb); break;
                        case 6: cur = history.GetCount(Equipment.Baram); break;
                        case 7: cur = history.GetKeyCount(); break;
                        case 8: cur = history.GetHyperCount(); break;
                        case 9: cur = history.GetCount(Category.Yellow); break;
                        case 10: cur = history.GetCount(Category.Brown); break;
                        case 11: cur = history.GetCount(Category.Green); break;
                        case 12: cur = history.GetCount(Category.Blue); break;
                        case 13: cur = history.GetCount(Category.White); break;
                        case 14: cur = history.GetCount(Category.Pink); break;
                        case 15: cur = history.GetCount(Category.Red); break;
                        case 16: cur = history.GetCount(Equipment.None); break;
                        case 17: cur = history.GetCount(Category.White) + history.GetCount(Category.Red); break;
                        default: bValid = false; break;
                    }
                    if (bValid) GameUIControl.instance.skillProgress = (float)(cur - value) / (float)gcnt;
                }
                break;
            case SkillType.EVERY_TURN_CHANGE:
            case SkillType.EVERY_TURN_DELETE:
            case SkillType.EVERY_TURN_ADDITIONAL_LINE:
            case SkillType.EVERY_TURN_MULTI_BANG:
            case SkillType.EVERY_TURN_X_LINE:
            case SkillType.EVERY_TURN_COPY:
                GameUIControl.instance.skillProgress = (float)(StageControl.instance.usedTurn - value) / (float)gcnt;
                break;
            case SkillType.EVERY_MEDAL_CHANGE:
            case SkillType.EVERY_MEDAL_DELETE:
            case SkillType.EVERY_MEDAL_ADDITIONAL_LINE:
            case SkillType.EVERY_MEDAL_MULTI_BANG:
            case SkillType.EVERY_MEDAL_X_LINE:
                // value holds the grade at the last reset, and each grade measures from its lower
                // point to the next. Example: gradePointOne 1000, gradePointTwo 3000, score 2000
                // and value 1 give (2000 - 1000) / 2000 = 0.5. A grade of 3 or more shows an empty
                // gauge.
                switch(value)
                {
                    case 0: GameUIControl.instance.skillProgress = (float)Scoreboard.instance.score / (float)Scoreboard.instance.gradePointOne; break;
                    case 1: GameUIControl.instance.skillProgress = (float)(Scoreboard.instance.score - Scoreboard.instance.gradePointOne) / (float)(Scoreboard.instance.gradePointTwo - Scoreboard.instance.gradePointOne); break;
                    case 2: GameUIControl.instance.skillProgress = (float)(Scoreboard.instance.score - Scoreboard.instance.gradePointTwo) / (float)(Scoreboard.instance.gradePointThree - Scoreboard.instance.gradePointTwo); break;
                    default: GameUIControl.instance.skillProgress = 0; break;
                }
                // The medal gauge always counts as valid, even when its grade case sets 0.
                bValid = true;
                break;
            case SkillType.PERCENTAGE_FIX_DELETE:
            case SkillType.PERCENTAGE_FIX_CHANGE:
                switch (goid)
                {
                    case 2: cur = history.IceBreakProgress; break;
                    default: bValid = false; break;
                }
                if ( bValid ) GameUIControl.instance.skillProgress = (float)(cur - value) / (float)gcnt;
                break;
            default:
                bValid = false;
                break;
        }

        return bValid;
    }

    /// <summary>
    /// Applies the effect through the matching Stage method with cnt as the amount and returns that
    /// method's result. Types with no case, and an eid or oid with no mapping, return false. This
    /// does not move value; UpdateSkill does that.
    /// </summary>
    public bool ActivateSkill()
    {
        Logger.Log("ActivateSkill : " + id);
        if (StageControl.instance == null)
        {
            return false;
        }
        bool bResult = false;
        switch ((SkillType)type)
        {
            case SkillType.START_CHANCE_CHANGE:
            case SkillType.DELETE_BLOCK_CHANGE:
            case SkillType.EVERY_TURN_CHANGE:
            case SkillType.EVERY_MEDAL_CHANGE:
            case SkillType.DELETE_FIX_CHANGE:
            case SkillType.PERCENTAGE_FIX_CHANGE:
                // eid picks what is made: 1 adds turns, 2 to 4 make hypers, 5 makes mystery
                // equipment, and 6 to 12 make blocks of one colour. The hyper mapping here differs
                // from GetHyperToEquip at eid 4, which there means T.
                switch (eid)
                {
                case 1: bResult = StageControl.instance._stage.ActivatePlusTurn(cnt); break;
                case 2: bResult = StageControl.instance._stage.ActivateMakingHyper(HyperCategory.Four, cnt); break;
                case 3: bResult = StageControl.instance._stage.ActivateMakingHyper(HyperCategory.I, cnt); break;
                case 4: bResult = StageControl.instance._stage.ActivateMakingHyper(HyperCategory.Five, cnt); break;
                case 5: bResult = StageControl.instance._stage.ActivateMakingEquipment(Equipment.Mistery, cnt); break;
                case 6: bResult = StageControl.instance._stage.ActivateMakingCategory(Category.Yellow, cnt); break;
                case 7: bResult = StageControl.instance._stage.ActivateMakingCategory(Category.Brown, cnt); break;
                case 8: bResult = StageControl.instance._stage.ActivateMakingCategory(Category.Green, cnt); break;
                case 9: bResult = StageControl.instance._stage.ActivateMakingCategory(Category.Blue, cnt); break;
                case 10: bResult = StageControl.instance._stage.ActivateMakingCategory(Category.White, cnt); break;
                case 11: bResult = StageControl.instance._stage.ActivateMakingCategory(Category.Pink, cnt); break;
                case 12: bResult = StageControl.instance._stage.ActivateMakingCategory(Category.Red, cnt); break;
            }
            break;
        case SkillType.START_CHANCE_DELETE:
        case SkillType.DELETE_FIX_DELETE:
        case SkillType.DELETE_BLOCK_DELETE:
        case SkillType.EVERY_TURN_DELETE:
        case SkillType.EVERY_MEDAL_DELETE:
        case SkillType.PERCENTAGE_FIX_DELETE:
            // oid matches the order that hasToDestory checks, so the board test and the removal
            // target the same thing for each number.
            switch (oid)
            {
                case 1: bResult = StageControl.instance._stage.ActivateRemovingFixture(FixtureCategory.Chain, cnt); break;
                case 2: bResult = StageControl.instance._stage.ActivateRemovingJelly(cnt); break;
                case 3: bResult = StageControl.instance._stage.ActivateRemovingFixture(FixtureCategory.Stone, cnt); break;
                case 4: bResult = StageControl.instance._stage.ActivateRemovingFixture(FixtureCategory.Honey, cnt); break;
                case 5: bResult = StageControl.instance._stage.ActivateRemoveEquipment(Equipment.Bomb, cnt); break;
                case 6: bResult = StageControl.instance._stage.ActivateRemoveEquipment(Equipment.Baram, cnt); break;
                case 7: bResult = StageControl.instance._stage.ActivateRemovingFixture(FixtureCategory.Egg, cnt); break;
                case 8: bResult = StageControl.instance._stage.ActivateRemovingFixture(FixtureCategory.SnowFlake, cnt); break;
                case 9: bResult = StageControl.instance._stage.ActivateRemovingNormal(cnt); break;
            }
            break;
        // Adds bomb turns, which CanUseSkill allows only while a bomb is on the board.
        case SkillType.DELETE_BLOCK_INCREASE_BOMB_TURN:
            bResult = StageControl.instance._stage.ActivateAddingBombCount(cnt);
            break;
        case SkillType.EVERY_TURN_ADDITIONAL_LINE:
        case SkillType.EVERY_MEDAL_ADDITIONAL_LINE:
            bResult = StageControl.instance._stage.ActivateHyperMultiLine(cnt);
            break;
        case SkillType.EVERY_TURN_MULTI_BANG:
        case SkillType.EVERY_MEDAL_MULTI_BANG:
            // GetHyperToEquip gives the same hyper groups that hasHyper(skill) checked in
            // CanUseSkill.
            bResult = StageControl.instance._stage.ActivateHyperMultiBang(GetHyperToEquip(), cnt);
            break;
        case SkillType.EVERY_TURN_X_LINE:
        case SkillType.EVERY_MEDAL_X_LINE:
            bResult = StageControl.instance._stage.ActivateHyperXLine(cnt);
            break;
        case SkillType.EVERY_TURN_COPY:
            // The copy uses the same eid groups that hasHyperToCopy required to be present.
            bResult = StageControl.instance._stage.ActivateHyperCopy(GetHyperToEquip(), cnt);
            break;
        }
        Logger.Log(bResult);
        return bResult;
    }

}
