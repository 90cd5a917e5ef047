/*
 * Runs the effects of combining special jewels and the player's input steps on the stage.
 * HyperCombination's coroutines collect target holds, fly trail animations toward them and bang
 * them. They keep _stage.hyperBangCount and Jewel.readyCount raised from start to end, and
 * ShowRainbowTrailEffect and ShowSuperRainbowTrailEffect raise them again per trail until its
 * completion callback runs. Input is a small state machine: PickLhs and PickRhs poll the mouse and
 * queue a Swap. The Swap's Match starts a HyperCombination, applies a Judge match or queues a
 * Rollback. Item inputs and one-shot passives switch the stage's input object or highlight the
 * board, and the passives remove themselves on their first Process.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static Fly;

public partial class Stage : MonoBehaviour
{
    #region HyperCombination
    public partial class HyperCombination : IEvent
    {
        /// <summary>
        /// Breaks every hold on the board from the target outward. Holds are drawn in random order,
        /// and each breakable one gets a super rainbow trail that bangs it on arrival; then the two
        /// combined holds are banged themselves. The counters raised at the start are lowered only
        /// at the very end, so they stay raised through the whole 1.6 s spread and the final 1 s
        /// wait.
        /// </summary>
        IEnumerator _BreakAllJewels(BaseHold target, BaseHold remainder)
        {
            // These increments are paired with the decrements after the final wait; an early exit
            // between them would leave both raised.
            ++_stage.hyperBangCount;
            ++Jewel.readyCount;


            List<BaseHold> targets = _stage.CollectBaseHold();

            target.highlighted = true;
            target.jewel.breakIHyper = true;
            remainder.jewel.breakIHyper = true;


            // Spreads the launches over about 1.6 s whatever the board size: with 40 holds each
            // step is 0.04 s. An empty list gives 0 and the loop is skipped.
            float delay = targets.Count > 0 ? 1.6f / targets.Count : 0;
            while (targets.Count > 0) {
                // Drawing a random index and removing it visits every hold once in shuffled order;
                // non-breakable holds get no trail but still cost one delay step.
                int i = UnityEngine.Random.Range(0, targets.Count);
                if (targets[i].isBreakable)
                    ShowSuperRainbowTrailEffect(target, targets[i], 0.5f, _trigger);
                targets.RemoveAt(i);
                yield return new WaitForSeconds(delay);
            }

            // Target and remainder are banged only after every trail has been launched, though
            // trails still in flight land later.
            target.NormalBang(false, false);
            remainder.NormalBang(false, false);
           
            yield return new WaitForSeconds(1.0f);

            --_stage.hyperBangCount;
            --Jewel.readyCount;
            yield return null;
        }

        /// <summary>
        /// Breaks every hold of one jewel category. When remainder is hyper, it first turns those
        /// jewels into hyper jewels of remainder's kind and then bangs them one by one. The
        /// category comes from remainder, else from _trigger, else from a random category that
        /// still has breakable holds.
        /// </summary>
        IEnumerator _BreakSameCategoryJewels(BaseHold target, BaseHold remainder)
        {
            target.jewel.breakIHyper = true;

            ++_stage.hyperBangCount;
            ++Jewel.readyCount;


            // Remainder may be null; Unity's object bool test turns a missing remainder into a
            // plain, non-hyper Normal combination.
            bool IsHyper = remainder ? remainder.IsHyper : false;
            HyperCategory hyperCategory = remainder ? remainder.hyperCategory : HyperCategory.Normal;
            // If the flags include every Four bit, the value is narrowed to exactly Four, so the
            // switch below plays the stripe sound and the trails equip that single kind.
            if ((hyperCategory & HyperCategory.Four) == HyperCategory.Four)
            {
                hyperCategory = HyperCategory.Four;
            }


            float dur = IsHyper ? 0.4f : 0.2f;

            List<BaseHold> targetbash = _stage.CollectBaseHold();

            HashSet<BaseHold> targets = new HashSet<BaseHold>();

            target.highlighted = true;

            if (target.jewel)
                target.jewel.AddBurstHyper();

            Category _selCategory;

            // Without a partner the category falls back to _trigger, and with no trigger either,
            // to a random category.
            if (remainder == null)
            {
                if (_trigger != Category.None)
                {
                    _selCategory = _trigger;
                }
                else
                {
                    // Categories 0 to maxCategory-1 are tried in random order, and each one with
                    // no breakable hold is dropped. If only category 3 has breakable holds, every
                    // other drawn index is removed until 3 is drawn. If none has any, Yellow stays
                    // selected.
                    List<Category> lst = new List<Category>();
                    _selCategory = Category.Yellow;
                    for (int i = 0; i < _stage.controls.maxCategory; ++i)
                        lst.Add((Category)i);

                    while (lst.Count > 0)
                    {
                        int index = UnityEngine.Random.Range(0, lst.Count);
                        if (_stage.GetBreakableCount(lst[index]) > 0)
                        {
                            _selCategory = lst[index];
                            break;
                        }
                        lst.RemoveAt(index);
                    }
                }
            }
            else
            {
                _selCategory = remainder.category;
            }

            // A hold joins when its own category matches, or when it carries a Gatpa object of
            // that category; the HashSet keeps each hold once.
            foreach (BaseHold bh in targetbash)
            {
                if ((bh && bh.category == _selCategory) ||
                    (bh.ContainObject(Fly.Indexer.Gatpa) && bh.GetObject<Gatpa>(Fly.Indexer.Gatpa).category == _selCategory))
                {
                    targets.Add(bh);
                }
            }

            if (IsHyper)
            {
                // These bits are OR-ed into breakHyperTurn, so bits set earlier in the turn stay.
                _stage.breakHyperTurn =_stage.breakHyperTurn | HyperCategory.Comb | HyperCategory.I | HyperCategory.Five | HyperCategory.Four;
                // First pass: each non-hyper jewel is marked and flown a trail that equips it as a
                // hyper of hyperCategory on arrival. Gatpa holds get a breaking trail instead,
                // with launches 0.1 s apart. Hyper jewels on holds without a Gatpa get nothing in
                // this pass.
                foreach (BaseHold bh in targets)
                {
                    if (!bh.IsHyper && bh.HasJewel())
                    {
                        bh.jewel.rainbowMakeHyper = true;
                        RainbowTrailHyper(target, bh, dur, hyperCategory);
                        yield return new WaitForSeconds(0.1f);
                    }
                    else if (bh.ContainObject(Fly.Indexer.Gatpa))
                    {
                        ShowRainbowTrailEffect(target, bh, 0.4f, _trigger);
                        yield return new WaitForSeconds(0.1f);
                    }
                }
                if (_stage._boss != null)
                {
                    ShowRainbowTrailEffect(target, _stage._boss.basehold, 0.4f, _trigger);
                }
                // The 0.5 s pause lets the 0.4 s equip trails of the first pass land before
                // banging starts.
                yield return new WaitForSeconds(0.5f);
                // Second pass: holds whose jewel already banged are skipped, and the rest are
                // banged 0.2 s apart with the sound of the hyper kind. Kinds outside the four
                // cases play no sound here. For example, 10 targets take about 2 s.
                foreach (BaseHold bh in targets)
                {
                    if (bh.HasJewel() && bh.jewel.isAlreadyBang)
                        continue;

                    yield return new WaitForSeconds(0.2f);

                    if (bh.HasJewel())
                        bh.jewel.hyperCombiSound = true;

                    switch (hyperCategory)
                    {
                        case HyperCategory.L:
                            Speaker.instance.Play(SoundTags.IG_FX_HYPER_BREAK_RAINBOW_TRIANGLE);
                            break;
                        case HyperCategory.T:
                            Speaker.instance.Play(SoundTags.IG_FX_HYPER_BREAK_RAINBOW_FLOWER);
                            break;
                        case HyperCategory.X:
                            Speaker.instance.Play(SoundTags.IG_FX_HYPER_BREAK_RAINBOW_STAR);
                            break;
                        case HyperCategory.Four:
                            Speaker.instance.Play(SoundTags.IG_FX_HYPER_BREAK_RAINBOW_STRIPE);
                            break;
                    }
                    bh.SetCombiEffectEnable();
                    bh.Bang(_trigger, true, true);
                }
            }
            else
            {
                _stage.breakHyperTurn = _stage.breakHyperTurn | HyperCategory.I;
                foreach (BaseHold bh in targets)
                {
                    if (_stage.pared.Contains(bh) || _stage.breakBaseHolds.Contains(bh))
                        continue;

                    if (bh.HasJewel() && _stage._breakJewels.Contains(bh.jewel))
                        continue;

                    ShowRainbowTrailEffect(target, bh, 0.4f, _trigger);
                    yield return new WaitForSeconds(0.1f);
                }
                // When a boss exists, its hold gets one more trail after the targets.
                if (_stage._boss != null)
                {
                    yield return new WaitForSeconds(0.1f);
                    ShowRainbowTrailEffect(target, _stage._boss.basehold, 0.4f, _trigger);
                }
                yield return new WaitForSeconds(0.1f);
            }
            // The target is banged last; the 0.8 s of waits that follow keep the counters raised
            // past the 0.4 s trails launched just before.
            target.NormalBang(false, false);          
            yield return new WaitForSeconds(0.5f);
            yield return new WaitForSeconds(0.3f);  //잠시 기다려봄.

            // These decrements match the increments at the top of the coroutine.
            --Jewel.readyCount;
            --_stage.hyperBangCount;
            yield return null;
        }

        /// <summary>
        /// Flies a pooled trail from begin to dest over dur seconds and, on arrival, converts
        /// dest's jewel into a hyper jewel of hyperCategory. Unlike ShowRainbowTrailEffect, it does
        /// not touch hyperBangCount or Jewel.readyCount.
        /// </summary>
        void RainbowTrailHyper(BaseHold begin, BaseHold dest, float dur, HyperCategory hyperCategory)
        {
            // Both ends are shifted 200 units along z, so the trail moves in a plane apart from
            // the holds.
            Vector3 bestpos = begin.transform.position;
            bestpos.z -= 200;
            Vector3 destpos = dest.transform.position;
            destpos.z -= 200;
            // The trail object comes from the flyweight pool under key 10 and goes back through
            // Release in the completion callback; without that call, pool objects would never
            // return.
            GameObject go = (GameObject)_stage.flyweights.Acquire(10);
            TrailAnimation trail = go.GetComponent<TrailAnimation>();
            // Detaching from any parent makes the position set next a world position, not one
            // relative to an earlier holder.
            trail.transform.parent = null;
            trail.transform.position = bestpos;
            trail.Clear();
            trail.Play();

            AnimateScale.Do(trail._star.gameObject, EZAnimation.ANIM_MODE.From, Vector3.zero, Vector3.one,
                            EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.BackEaseIn), 0.1f, 0,
                            null, null);

            AnimatePosition.Do(trail.gameObject, EZAnimation.ANIM_MODE.To, destpos,
                               EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.BackEaseIn), dur, 0, null,
                               new EZAnimation.CompletionDelegate((anim) =>
                               {
                                   Speaker.instance.Play(SoundTags.IG_FX_HYPER_COMBI_RAINBOW_STFS);
                                   dest.highlighted = true;
                                   dest.ShowHyperCombiParticle();

                                   if (dest.jewel)
                                       dest.jewel.AddBustRainbow();

                                   // Only the first cover found is removed, checked in the order
                                   // Chain, then BlockPak, then SnowFlake.
                                   if (dest.ContainObject(Indexer.Chain))
                                       dest.RemoveChain();
                                   else if (dest.ContainObject(Indexer.BlockPak))
                                       dest.RemovePak();
                                   else if (dest.ContainObject(Indexer.SnowFlake))
                                       dest.RemoveSnowFlake(false);

                                   if (dest.jewel)
                                   {
                                       // Turn and Coin equipment is credited to the stage controls
                                       // before EquipHyper is called; a Turn jewel with jewelTurn
                                       // 2 adds 2 turns.
                                       if (dest.jewel.equipment == Equipment.Turn)
                                       {
                                           _stage.controls.turn += dest.jewel.jewelTurn;
                                           dest.AnimWing(dest.jewel.jewelTurn);
                                       }
                                       else if (dest.jewel.equipment == Equipment.Coin)
                                       {
                                           _stage.controls.coin += dest.jewel.jewelCoin;
                                           dest.AnimCoin();
                                       }

                                       dest.jewel.EquipHyper(hyperCategory, false);
                                       // Each converted jewel is counted in the stage history.
                                       _stage._history.AddEquipHyperCount();
                                   }
                                   // The trail is cleared and reset before it returns to the pool,
                                   // so the next Acquire starts from a clean trail.
                                   if (trail)
                                   {
                                       trail.Clear();
                                       trail.ResetPosition();
                                   }

                                   if (go != null)
                                   {
                                       _stage.flyweights.Release(go);
                                   }
                                   trail = null;
                               }));
        }

        /// <summary>
        /// Flies a pooled trail from begin to dest and bangs dest on arrival. The counters go up at
        /// launch and down in the callback, so they count trails still in flight: three launches
        /// keep hyperBangCount raised by three until the last one lands.
        /// </summary>
        void ShowRainbowTrailEffect(BaseHold begin, BaseHold dest, float dur, Category trigger)
        {
            ++_stage.hyperBangCount;
            ++Jewel.readyCount;

            Vector3 bestpos = begin.transform.position;
            bestpos.z -= 200;
            Vector3 destpos = dest.transform.position;
            destpos.z -= 200;
            GameObject go = (GameObject)_stage.flyweights.Acquire(10);
            TrailAnimation trail = go.GetComponent<TrailAnimation>();
            trail.transform.parent = null;
            trail.transform.position = bestpos;
            trail.Clear();
            trail.Play();

            AnimateScale.Do(trail._star.gameObject, EZAnimation.ANIM_MODE.From, Vector3.zero, Vector3.one,
                EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.BackEaseIn), 0.1f, 0,
                null, null);

            AnimatePosition.Do(trail.gameObject, EZAnimation.ANIM_MODE.To, destpos,
                EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.BackEaseIn), dur, 0, null,
                new EZAnimation.CompletionDelegate((anim) =>
                {
                    // The break sound plays on each arrival unless _rainbowRainbow is set.
                    if (!_rainbowRainbow)
                        Speaker.instance.Play(SoundTags.IG_FX_HYPER_BREAK_RAINBOW);

                    // The jewel is read before Bang, so SetRainbowFrame and CoverOff below act on
                    // this same object even if Bang changes dest.jewel.
                    Jewel jewel = dest.jewel;
                    if (jewel)
                    {
                        jewel.AddBustRainbow();
                        dest.SetCombiEffectEnable();
                        dest.Bang(_trigger, false, true);
                        // When SetRainbowFrame returns true, a 0.4 s linear scale tween between 1
                        // and 1.15 on x and y runs on the sprite and is stored in animScale.
                        if (jewel.SetRainbowFrame())
                        {
                            jewel.animScale = AnimateScale.Do(jewel.sprite.gameObject, EZAnimation.ANIM_MODE.From, Vector3.one, new Vector3(1.15f, 1.15f, 1.0f),
                                EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), 0.4f, 0, null, null);
                        }
                    }
                    else
                    {
                        dest.Bang(_trigger, false, true);
                    }

                    // The counters drop only after Bang has been called for this hold.
                    --Jewel.readyCount;
                    --_stage.hyperBangCount;

                    if (jewel)
                    {
                        jewel.CoverOff();
                    }


                    if(trail)
                    {
                        trail.Clear();
                        trail.ResetPosition();
                    }

                    if (go != null)
                    {
                        _stage.flyweights.Release(go);
                    }
                    trail = null;
                }));
        }

        /// <summary>
        /// Works like ShowRainbowTrailEffect, but the trail is the one stored on dest under
        /// SuperRainbowTrail rather than a pooled one. That trail is removed from dest on arrival,
        /// so dest must hold that object when this is called. The jewel gets AddSuperBustRainbow
        /// instead.
        /// </summary>
        void ShowSuperRainbowTrailEffect(BaseHold begin, BaseHold dest, float dur, Category trigger)
        {
            ++_stage.hyperBangCount;
            ++Jewel.readyCount;

            Vector3 bestpos = begin.transform.position;
            bestpos.z -= 200;
            Vector3 destpos = dest.transform.position;
            destpos.z -= 200;
            TrailAnimation trail = dest.GetObject<TrailAnimation>(Fly.Indexer.SuperRainbowTrail);
            trail.transform.parent = null;
            trail.transform.position = bestpos;
            trail.Clear();
            trail.Play();

            AnimateScale.Do(trail._star.gameObject, EZAnimation.ANIM_MODE.From, Vector3.zero, Vector3.one,
                EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.BackEaseIn), 0.1f, 0,
                null, null);

            AnimatePosition.Do(trail.gameObject, EZAnimation.ANIM_MODE.To, destpos,
                EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.BackEaseIn), dur, 0, null,
                new EZAnimation.CompletionDelegate((anim) =>
                {
                    if (!_rainbowRainbow)
                        Speaker.instance.Play(SoundTags.IG_FX_HYPER_BREAK_RAINBOW);

                    // Unlike ShowRainbowTrailEffect, dest.jewel is read again after Bang, so the
                    // frame and CoverOff apply to whatever jewel dest holds by then.
                    if (dest.jewel)
                    {
                        dest.jewel.AddSuperBustRainbow();
                        dest.SetCombiEffectEnable();
                        dest.Bang(_trigger, false, true);
                        if (dest.jewel && dest.jewel.SetRainbowFrame())
                        {
                            Jewel jewel = dest.jewel;
                            jewel.animScale = AnimateScale.Do(jewel.sprite.gameObject, EZAnimation.ANIM_MODE.From, Vector3.one, new Vector3(1.15f, 1.15f, 1.0f),
                                EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), 0.4f, 0, null, null);
                        }
                    }
                    else
                    {
                        dest.Bang(_trigger, false, true);
                    }

                    --Jewel.readyCount;
                    --_stage.hyperBangCount;

                    if (dest.jewel)
                    {
                        dest.jewel.CoverOff();
                    }


                    if (trail)
                    {
                        trail.Clear();
                        trail.ResetPosition();
                    }

                    dest.RemoveObject(Fly.Indexer.SuperRainbowTrail);
                    trail = null;
                }));
        }

        /// <summary>
        /// Bangs three parallel lines through the target's hold, in the direction given by the
        /// first entry of Sequence.GetDirections for the target's hyperCategory. It then plays the
        /// trail effect from a hold at the end of the line. The HashSet drops holds shared by
        /// lines.
        /// </summary>
        void BreakThreeLines(Jewel target, Jewel subTarget)
        {
            HashSet<BaseHold> targets = new HashSet<BaseHold>();
            BaseHold dest = null;
            BaseHold baseHold = target.basehold;
            BaseHold lhsBaseHold = subTarget.basehold;
            LPDirection[] directions = Sequence.GetDirections(target.hyperCategory);
            // Sets _delayTime to 0.75 for this combination.
            _delayTime = 0.75f;
            Fly.Indexer fxIndexer = Fly.Indexer.Jewel;

            switch (directions[0])
            {
                // Vertical case: the side lines start at the east neighbour (NorthEast, else
                // SouthEast) and the west neighbour (NorthWest, else SouthWest). A hold whose
                // upper neighbour on a side is missing still gets that side's line from the lower
                // one.
                case LPDirection.North:
                    fxIndexer = Fly.Indexer.ThreeVrtTrail;
                    BaseHold neBaseHold = baseHold.GetDirection(LPDirection.NorthEast) ?? baseHold.GetDirection(LPDirection.SouthEast);
                    BaseHold nwBaseHold = baseHold.GetDirection(LPDirection.NorthWest) ?? baseHold.GetDirection(LPDirection.SouthWest);

                    if (neBaseHold)
                    {
                        foreach (BaseHold bh in neBaseHold.CollectLine(directions[0]))
                            targets.Add(bh);
                    }

                    if (nwBaseHold)
                    {
                        foreach (BaseHold bh in nwBaseHold.CollectLine(directions[0]))
                            targets.Add(bh);
                    }

                    foreach (BaseHold bh in baseHold.CollectLine(directions[0]))
                        targets.Add(bh);

                    // The effect is anchored at row 10 of the target's column.
                    dest = _stage.GetBaseHold(baseHold.posX, 10);
                    break;
                // Diagonal case: the side lines start at the North and South neighbours and run
                // along NorthWest. Then dest walks SouthEast until the next hold is missing or not
                // valid, stopping on the last valid hold.
                case LPDirection.NorthWest:
                    fxIndexer = Fly.Indexer.ThreeDscTrail;
                    BaseHold northBaseHold = baseHold.GetDirection(LPDirection.North);
                    BaseHold southBaseHold = baseHold.GetDirection(LPDirection.South);

                    if (northBaseHold)
                    {
                        foreach (BaseHold bh in northBaseHold.CollectLine(directions[0]))
                            targets.Add(bh);
                    }

                    if (southBaseHold)
                    {
                        foreach (BaseHold bh in southBaseHold.CollectLine(directions[0]))
                            targets.Add(bh);
                    }

                    foreach (BaseHold bh in baseHold.CollectLine(directions[0]))
                        targets.Add(bh);
                    dest = baseHold;
                    for (; dest.GetDirection(LPDirection.SouthEast) && dest.GetDirection(LPDirection.SouthEast).isValid;
                        dest = dest.GetDirection(LPDirection.SouthEast)) ;
                    break;
                // Same as the NorthWest case, but the lines run NorthEast and dest walks NorthEast
                // to the far end.
                case LPDirection.NorthEast:
                    fxIndexer = Fly.Indexer.ThreeAscTrail;
                    northBaseHold = baseHold.GetDirection(LPDirection.North);
                    southBaseHold = baseHold.GetDirection(LPDirection.South);

                    if (northBaseHold)
                    {
                        foreach (BaseHold bh in northBaseHold.CollectLine(directions[0]))
                            targets.Add(bh);
                    }

                    if (southBaseHold)
                    {
                        foreach (BaseHold bh in southBaseHold.CollectLine(directions[0]))
                            targets.Add(bh);
                    }

                    foreach (BaseHold bh in baseHold.CollectLine(directions[0]))
                        targets.Add(bh);
                    dest = baseHold;
                    for (; dest.GetDirection(LPDirection.NorthEast) && dest.GetDirection(LPDirection.NorthEast).isValid;
                        dest = dest.GetDirection(LPDirection.NorthEast)) ;
                    break;
            }

            // The two holds of the combined pair bang with NormalBang; every other hold bangs with
            // _trigger.
            foreach (BaseHold target_ in targets)
            {
                if (target_ == baseHold || target_ == lhsBaseHold)
                    target_.NormalBang(true, true);
                else
                    target_.Bang(_trigger, true, true);
            }

            // CheckMinimonSkill receives every direction, not only the first.
            target.CheckMinimonSkill(directions);

            dest.ShowHyperTrailEffect(fxIndexer, 0.2f);
        }

        /// <summary>
        /// Bursts a set of holds in two steps: it highlights and animates the eligible jewels,
        /// waits 0.4 s, then bangs every map hold in the set. Another 0.4 s passes before the
        /// counters drop.
        /// </summary>
        IEnumerator _ShowHyperCombiBlockAni(HashSet<BaseHold> targets, Jewel lhs, Jewel rhs)
        {
            ++_stage.hyperBangCount;
            ++Jewel.readyCount;

            foreach (BaseHold target_ in targets)
            {
                //ignore not exist basehold
                if (!target_ || !target_.HasJewel() || !target_.isMap || target_.fixtureCategory != FixtureCategory.None)
                    continue;

                Jewel jewel = target_.jewel;
                if (jewel.category != Category.None ||
                    (jewel.IsHyper && jewel.hyperCategory == HyperCategory.I))
                {
                    target_.highlighted = true;
                    jewel.ShowHyperCombiBlockAni();
                }
            }

            yield return new WaitForSeconds(0.4f);

            // This pass checks only existence and isMap, so holds skipped above for a missing
            // jewel or a fixture are still banged here.
            foreach (BaseHold target_ in targets)
            {
                //ignore not exist basehold
                if (!target_ || !target_.isMap)
                    continue;

                Jewel jewel = target_.jewel;
                if (jewel)
                {
                    jewel.AddBustRainbow();
                    target_.SetCombiEffectEnable();
                }

                // The two combined jewels bang with NormalBang; every other hold bangs with
                // _trigger.
                if (jewel == lhs || jewel == rhs)
                    target_.NormalBang(true, true);
                else
                    target_.Bang(_trigger, true, true);
            }

            yield return new WaitForSeconds(0.4f);

            --Jewel.readyCount;
            --_stage.hyperBangCount;
            yield return null;
        }
    }
    #endregion

    #region PickLhs
    /// <summary>
    /// Waits for the first pick: each Process polls the mouse and, once it returns a jewel,
    /// replaces itself with a PickRhs for that jewel.
    /// </summary>
    class PickLhs : IInput
    {
        public void Process(Stage s)
        {
            Jewel lhs = s.PollMouse();
            if (lhs)
            {
                PickRhs pickRhs = new PickRhs(lhs);
                s.NewInput(pickRhs);
            }
        }
    }
    #endregion

    #region PickRhs
    class PickRhs : IInput
    {
        public PickRhs(Jewel lhs)
        {
            this.lhs = lhs;
            // Focus goes in on creation and comes off only once a swap is queued.
            lhs.OnFocusIn();
        }

        public Jewel lhs { get; private set; }

        /// <summary>
        /// Null polls, the same jewel and a walled pair are ignored. A jewel that is not a
        /// neighbour also leaves this input waiting, with lhs still in focus.
        /// </summary>
        public void Process(Stage s)
        {
            Jewel rhs = s.PollMouse();
            if (!rhs || lhs == rhs || lhs.basehold.hasWall(rhs.basehold))
                return;

            if (lhs.IsNeighbor(rhs))
            {
                Swap swap = new Swap(lhs, rhs);
                // The swap is queued at the front, and input returns to PickLhs for the next move.
                s.AddFirst(swap);
                s.NewInput(new PickLhs());
                lhs.OnFocusOut();
            }
        }
    }
    #endregion

    #region Swap
    [Serializable]
    class PickedJewels
    {
        public Jewel _lhs;
        public Jewel _rhs;
    }

    /// <summary>
    /// Exchanges two jewels and animates them; after both tweens end it runs Match and removes
    /// itself from the stage.
    /// </summary>
    class Swap : IEvent
    {
        public Swap(Jewel lhs, Jewel rhs, bool magicSwap = false)
        {
            this.lhs = lhs;
            this.rhs = rhs;
            _magicSwap = magicSwap;
            _action = _Swap;
        }

        public Jewel lhs { get; private set; }
        public Jewel rhs { get; private set; }

        bool _magicSwap = true;
        /// <summary>
        /// Counts the tweens still running; _Swap sets it to 2, one per jewel.
        /// </summary>
        int _animCount;
        /// <summary>
        /// Holds the step that Process runs: _Swap first, then a no-op once the tweens have
        /// started, so repeated Process calls during the animation do nothing.
        /// </summary>
        Action<Stage> _action;
        protected Stage _stage;

        public void Process(Stage s)
        {
            _action(s);
        }

        /// <summary>
        /// If either jewel cannot be picked, the event is handed to PumpEvent and _action stays
        /// _Swap, so a later Process call retries the whole swap.
        /// </summary>
        void _Swap(Stage s)
        {
            _stage = s;
            if (!lhs.IsPickable || !rhs.IsPickable)
            {
                s.PumpEvent(this);
                return;
            }

            s.RemoveHints();
            // Exchange runs before the tweens to Vector3.zero start.
            lhs.Exchange(rhs);

            _animCount = 2;

            lhs.swapping = rhs.swapping = true;

            // Input stays off during the animation; in this file only Rollback's Match turns it
            // back on.
            _stage.inputEnabled = false;

            AnimatePosition.Do(lhs.gameObject, EZAnimation.ANIM_MODE.To, Vector3.zero, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear),
                               s._swapDuration, 0, null, OnCompleted);

            AnimatePosition.Do(rhs.gameObject, EZAnimation.ANIM_MODE.To, Vector3.zero, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear),
                               s._swapDuration, 0, null, OnCompleted);

            _action = ss => { return; };
        }

        /// <summary>
        /// Called once per finished tween. Only the second call, when the count reaches zero,
        /// clears swapping, runs Match and then removes the event.
        /// </summary>
        void OnCompleted(EZAnimation anim)
        {
            if (--_animCount == 0)
            {
                lhs.swapping = rhs.swapping = false;
                Match();
                _stage.Remove(this);
            }
        }

        /// <summary>
        /// rhs gets the direction that GetNeighborDir returns and lhs gets the opposite; North
        /// gives lhs South and rhs North. A pair that are not neighbours only logs, leaving both
        /// unchanged.
        /// </summary>
        public void UpdateMoveDirection()
        {
            var dir = lhs.GetNeighborDir(rhs);
            switch (dir)
            {
                case LPDirection.North:
                    lhs.moveDirection = LPDirection.South;
                    rhs.moveDirection = LPDirection.North;
                    break;
                case LPDirection.NorthEast:
                    lhs.moveDirection = LPDirection.SouthWest;
                    rhs.moveDirection = LPDirection.NorthEast;
                    break;
                case LPDirection.NorthWest:
                    lhs.moveDirection = LPDirection.SouthEast;
                    rhs.moveDirection = LPDirection.NorthWest;
                    break;
                case LPDirection.South:
                    lhs.moveDirection = LPDirection.North;
                    rhs.moveDirection = LPDirection.South;
                    break;
                case LPDirection.SouthEast:
                    lhs.moveDirection = LPDirection.NorthWest;
                    rhs.moveDirection = LPDirection.SouthEast;
                    break;
                case LPDirection.SouthWest:
                    lhs.moveDirection = LPDirection.NorthEast;
                    rhs.moveDirection = LPDirection.SouthWest;
                    break;
                default:
                    Logger.Log("Left hand side jewel  is not a neighbor of right one.");
                    break;
            }
        }

        protected virtual void Match()
        {

            bool isHypercombi = (
                (lhs.IsHyper && rhs.IsHyper) ||
                (lhs.hyperCategory == HyperCategory.I && rhs.IsNotEffected == false) ||
                (lhs.IsNotEffected == false && rhs.hyperCategory == HyperCategory.I));
            if (isHypercombi && !_magicSwap)
            {
                UpdateMoveDirection();
                _stage.AddFirst(new HyperCombination(lhs, rhs, lhs.category));
                _stage.AddFirst(new TurnStart(_magicSwap));
                Scoreboard.instance.Match();
                return;
            }

            HashSet<Jewel> bangs;
            // lhs is checked first, so when both jewels are in the bang set the match is applied
            // with lhs's category.
            if (_stage.judge.Query(out bangs))
            {
                if (bangs.Contains(lhs))
                {
                    UpdateMoveDirection();
                    _stage.judge.Apply(lhs.category);
                    _stage.AddFirst(new TurnStart(_magicSwap));
                    return;
                }
                if (bangs.Contains(rhs))
                {
                    UpdateMoveDirection();
                    _stage.judge.Apply(rhs.category);
                    _stage.AddFirst(new TurnStart(_magicSwap));
                    return;
                }
            }

            // A normal swap with no match is undone by a Rollback, with a miss sound. A magic swap
            // keeps the exchange, queues a Fall unless one is already waiting, and starts the
            // turn.
            if (!_magicSwap)
            {
                _stage.AddFirst(new Rollback(lhs, rhs));
                Speaker.instance.Play(SoundTags.MissSwap);
            }
            else
            {
                if (!_stage.HasEvent(typeof(Fall)))
                    _stage.AddFirst(new Fall(_stage));

                _stage.AddFirst(new TurnStart(_magicSwap));
            }
        }
    }
    #endregion

    #region Rollback
    /// <summary>
    /// Undoes a failed swap by running the same exchange and animation with the pair reversed.
    /// </summary>
    class Rollback : Swap
    {
        public Rollback(Jewel lhs, Jewel rhs)
            : base(rhs, lhs)
        { }

        /// <summary>
        /// Only turns input back on; the base Match would judge the restored board and could queue
        /// another Rollback.
        /// </summary>
        protected override void Match()
        {
            _stage.inputEnabled = true;
        }
    }

    #endregion


    #region UsingItemInput
    /// <summary>
    /// Input mode while an item is armed: each Process reads the hold the player picked for
    /// _itemType and acts on it.
    /// </summary>
    class InputForUsingItem : IInput
    {
        public InputForUsingItem(ItemTypeInGame type)
        {
            _itemType = type;
        }

        ItemTypeInGame _itemType;
        public void Process(Stage s)
        {
            //선택된 basehold
            BaseHold selBaseHold = s.GetSelectedBaseHoldForUsingItem(_itemType);

            //아이템 선택 해제됨
            if (s._selectedItem == ItemTypeInGame.None)
            {
                // If the item was deselected, normal play input resumes.
                s.NewInput(new PickLhs());
            }
            else if (selBaseHold)
            {
                switch (_itemType)
                {
                    case ItemTypeInGame.Hammer:
                        // Hammer and wand clear the input with NewInput(null) and defer the effect
                        // to RequestUsingItem, passing 5 or 7 and the action on the chosen hold.
                        s.NewInput(null);
                        s.RequestUsingItem(5, () => { s.UseHammer(selBaseHold); });
                        break;
                    case ItemTypeInGame.MagicWand:
                        s.NewInput(null);
                        s.RequestUsingItem(7, () => { s.UseMagic(selBaseHold); });
                        break;
                    case ItemTypeInGame.MagicSwap:
                        {
                            // Magic swap does not act yet: the picked jewel becomes the first of a
                            // pair, and input waits for the second.
                            PickMagicSwapRhs pickRhs = new PickMagicSwapRhs(selBaseHold.jewel);
                            s.NewInput(pickRhs);
                            s.ShowMagicGloveArround(selBaseHold.jewel);
                            break;
                        }
                    default:
                        //사용할 수 없는 아이템인 경우 무시.
                        s.FinishUsingItem();
                        break;
                }
            }
        }


    }
    #endregion
    #region PickMagicSwapRhs
    /// <summary>
    /// Handles the second pick of the magic glove. A neighbouring jewel starts the glove coroutine
    /// through RequestUsingItem with 12. A jewel that is not a neighbour becomes the new first
    /// jewel, and the highlight moves to it.
    /// </summary>
    class PickMagicSwapRhs : IInput
    {
        public PickMagicSwapRhs(Jewel lhs)
        {
            this.lhs = lhs;
        }

        public Jewel lhs { get; private set; }

        public void Process(Stage s)
        {
            //선택된 basehold
            BaseHold selBaseHold = s.GetSelectedBaseHoldForUsingItem(ItemTypeInGame.MagicSwap);


            // A missing selection, an empty hold or a wall between the holds leaves the input
            // waiting.
            if (!selBaseHold || !selBaseHold.jewel || lhs.basehold.hasWall(selBaseHold))
                return;

            Jewel rhs = selBaseHold.jewel;

            if (!rhs || lhs == rhs)
                return;

            if (lhs.IsNeighbor(rhs))
            {
                s.NewInput(null);
                Logger.Log("(" + lhs.x + ", " + lhs.y + ") swap (" + rhs.x + ", " + rhs.y + ")");
                s.RequestUsingItem(12, () => { s.StartCoroutine(s._useMagicGlove(lhs, rhs)); });
            }
            else
            {
                //Pick
                lhs = rhs;
                s.ShowMagicGloveArround(lhs);
            }
        }
    }
    #endregion
    #region SkillMagicSwap
    /// <summary>
    /// Runs once: plays the equip sound, switches the stage to item input for magic swap,
    /// highlights the board and removes itself.
    /// </summary>
    class SkillMagicSwap : IPassive
    {
        public void Process(Stage s)
        {
            Speaker.instance.Play(SoundTags.LB_FX_ITEM_EQUIP);
            s.NewInput(new InputForUsingItem(ItemTypeInGame.MagicSwap));
            s.HIghlightForUsingMagicSwap();
            s.Remove(this);
        }
    }
    #endregion

    #region SkillBombTrigger
    /// <summary>
    /// Unlike the other item passives here, this one does not change the input object.
    /// </summary>
    class SkillBombTrigger : IPassive
    {
        public void Process(Stage s)
        {
            Speaker.instance.Play(SoundTags.LB_FX_ITEM_EQUIP);
            s.HIghlightForUsingBombTrigger();
            s.Remove(this);
        }
    }
    #endregion


    #region SkillMagicWand
    class SkillMagicWand : IPassive
    {
        public void Process(Stage s)
        {
            Speaker.instance.Play(SoundTags.LB_FX_ITEM_EQUIP);
            s.NewInput(new InputForUsingItem(ItemTypeInGame.MagicWand));
            s.HIghlightForUsingMagicWand();
            s.Remove(this);
        }
    }
    #endregion

    #region SkillHammer
    class SkillHammer : IPassive
    {
        public void Process(Stage s)
        {
            Speaker.instance.Play(SoundTags.LB_FX_ITEM_EQUIP);
            s.NewInput(new InputForUsingItem(ItemTypeInGame.Hammer));
            s.HIghlightForUsingHammer();
            s.Remove(this);
        }
    }
    #endregion

    #region SkillPlusTurn
    /// <summary>
    /// Highlights the turn counter and starts the turn trail with _plusTurn; this class adds no
    /// turns itself.
    /// </summary>
    class SkillPlusTurn : IPassive
    {
        Stage _stage;
        int _plusTurn;
        public SkillPlusTurn(int plusTurn)
        {
            _plusTurn = plusTurn;
        }
        public void Process(Stage s)
        {
            _stage = s;

            _stage._controls._gameUI.HighlightTurn(true);
            _stage.ShowTurnTrail(_plusTurn, false);

            _stage.Remove(this);
        }
    }
    #endregion
    #region SkiilRefreshJewels
    /// <summary>
    /// Removes itself before queuing RefreshBlock at the back. Both callbacks end the item use and
    /// queue a Match if the judge finds one.
    /// </summary>
    class SkiilRefreshBlock : IPassive
    {
        public void Process(Stage s)
        {
            s.Remove(this);
            s.AddLast(new RefreshBlock(() => {
                s.FinishUsingItem();

                if (s.judge.Query())
                    s.AddLast(new Match());
            }, () => {
                s.FinishUsingItem();

                if (s.judge.Query())
                    s.AddLast(new Match());
            }));
        }
    }
    #endregion

    #region Judge

    public partial class Judge
    {
        /// <summary>
        /// acceptable starts as AvailableTest; the stage reference is readonly and set once here.
        /// </summary>
        public Judge(Stage s) { acceptable = AvailableTest; stage = s; }
        readonly Stage stage;
        Func<Jewel, bool> acceptable;
        List<Sequence> _setOfSequences = new List<Sequence>();
        List<BaseHoldSequence> _setOfBaseHoldSequences = new List<BaseHoldSequence>();
        HashSet<Jewel> _bangs = new HashSet<Jewel>();
    }
    #endregion
}
