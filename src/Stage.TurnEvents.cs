/*
 * Drives a stage's moves as a queue of IEvent steps: each step does its work, queues follow-ups
 * with AddFirst or AddLast, and removes itself. Alongside the queue are History counters for what
 * was made and broken, and IPassive handlers such as the idle hint. Match asks the judge for bangs
 * and Fall settles jewels and requeues Match. When nothing matches, CheckCombo shows the combo
 * banner and hands off to TurnEnd for a move that spent a turn, or to MoveEnd otherwise. TurnEnd
 * and MoveEnd run one end-of-turn step per pass, chosen from the shared _turnEndProcess state,
 * then requeue matching until the state reaches MAX and CheckClear is queued. HyperCombination
 * turns a swap of two special jewels into area breaks, sound, mission progress and history.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public partial class Stage : MonoBehaviour
{
	public partial class History
	{
		/// <summary>
		/// Sums the counts of the three CupCake equipment kinds recorded by AddHistory(Equipment);
		/// a kind never recorded counts as 0, so an empty history gives 0.
		/// </summary>
		public int GetKeyCount()
		{
			int num = (!_dicEquipment.ContainsKey(Equipment.CupCake1)) ? 0 : _dicEquipment[Equipment.CupCake1];
			int num2 = (!_dicEquipment.ContainsKey(Equipment.CupCake2)) ? 0 : _dicEquipment[Equipment.CupCake2];
			int num3 = (!_dicEquipment.ContainsKey(Equipment.CupCake3)) ? 0 : _dicEquipment[Equipment.CupCake3];
			return num + num2 + num3;
		}

		public int GetHyperCount()
		{
			int num = (!_dicHyperCategory.ContainsKey(HyperCategory.Four)) ? 0 : _dicHyperCategory[HyperCategory.Four];
			int num2 = (!_dicHyperCategory.ContainsKey(HyperCategory.T)) ? 0 : _dicHyperCategory[HyperCategory.T];
			int num3 = (!_dicHyperCategory.ContainsKey(HyperCategory.I)) ? 0 : _dicHyperCategory[HyperCategory.I];
			return num + num2 + num3;
		}

		/// <summary>
		/// Returns how many times the fixture category was recorded, or 0 when it never was.
		/// </summary>
		public int GetCount(FixtureCategory fixture)
		{
			return (!_dicFixture.ContainsKey(fixture)) ? 0 : _dicFixture[fixture];
		}

		public void AddHyperMatchingCount()
		{
			hyperMatchingCount++;
		}

		public void AddHyperBreakingCount()
		{
			hyperBreakingCount++;
		}

		public void AddEquipHyperCount()
		{
			equipHypercount++;
		}

		/// <summary>
		/// Net hyper total: hyper jewels made by matching plus those from equipment, minus hyper
		/// jewels broken; it goes negative if more were broken than made.
		/// </summary>
		public int GetHyperSummation()
		{
			return hyperMatchingCount + equipHypercount - hyperBreakingCount;
		}

		public void AddRandomCount()
		{
			addRandomCount++;
		}

		public void AddTurnCount()
		{
			addTurnCount++;
		}

		public void AddBombTurnCount()
		{
			addBombTurnCount++;
		}

		public void AddCoinCount()
		{
			addCoinCount++;
		}

		/// <summary>
		/// Percent of random rolls that added turns, truncated by integer division; for example, 3
		/// added turns over 8 rolls gives 300 / 8 = 37. With no rolls yet it returns 0 instead of
		/// dividing by zero.
		/// </summary>
		public int GetTurnRatio()
		{
			return (addRandomCount <= 0) ? 0 : (addTurnCount * 100 / addRandomCount);
		}

		/// <summary>
		/// Same percentage as GetTurnRatio, for bomb turns over the same addRandomCount
		/// denominator.
		/// </summary>
		public int GetBombTurnRatio()
		{
			return (addRandomCount <= 0) ? 0 : (addBombTurnCount * 100 / addRandomCount);
		}

		/// <summary>
		/// Same percentage, for coins over addRandomCount.
		/// </summary>
		public int GetCoinRatio()
		{
			return (addRandomCount <= 0) ? 0 : (addCoinCount * 100 / addRandomCount);
		}

		public void AddRandomBombCount()
		{
			addRandomBombCount++;
		}

		public void AddBombCount()
		{
			addBombCount++;
		}

		/// <summary>
		/// Percent of bomb rolls that produced a bomb, using its own denominator
		/// addRandomBombCount; 0 when there were no rolls.
		/// </summary>
		public int GetBombRatio()
		{
			return (addRandomBombCount <= 0) ? 0 : (addBombCount * 100 / addRandomBombCount);
		}

		public void AddRandomBaramCount()
		{
			addRandomBaramCount++;
		}

		public void AddBaramCount()
		{
			addBaramCount++;
		}

		/// <summary>
		/// Same pattern: baram hits over baram rolls as a percent, 0 before any roll.
		/// </summary>
		public int GetBaramRatio()
		{
			return (addRandomBaramCount <= 0) ? 0 : (addBaramCount * 100 / addRandomBaramCount);
		}

		public void AddRandomMisteryCount()
		{
			addRandomMisteryCount++;
		}

		public void AddMisteryCount()
		{
			addMisteryCount++;
		}

		/// <summary>
		/// Same pattern for mistery hits over mistery rolls.
		/// </summary>
		public int GetMisteryRatio()
		{
			return (addRandomMisteryCount <= 0) ? 0 : (addMisteryCount * 100 / addRandomMisteryCount);
		}

		public void AddRandomChamelCount()
		{
			addRandomChamelCount++;
		}

		public void AddChamelCount()
		{
			addChamelCount++;
		}

		/// <summary>
		/// Same pattern for chamel hits over chamel rolls.
		/// </summary>
		public int GetChamelRatio()
		{
			return (addRandomChamelCount <= 0) ? 0 : (addChamelCount * 100 / addRandomChamelCount);
		}

		/// <summary>
		/// Records one broken jewel under its category, hyper category and equipment, each overload
		/// applying its own filter; a jewel carrying a coin object also bumps coinBreakingCount.
		/// Null is ignored.
		/// </summary>
		public void AddHistory(Jewel jewel)
		{
			if (jewel == null)
			{
				return;
			}
			AddHistory(jewel.category);
			AddHistory(jewel.hyperCategory);
			AddHistory(jewel.equipment);
			if (jewel.ContainObject(Fly.Indexer.Coin))
			{
				coinBreakingCount++;
			}
		}

		/// <summary>
		/// Category.None is never counted.
		/// </summary>
		public void AddHistory(Category category)
		{
			if (category == Category.None)
			{
				return;
			}
			if (_dicCategory.ContainsKey(category))
			{
				// The pre-increment writes the new value back and the assignment stores the same
				// value again, so the net effect is one increment.
				_dicCategory[category] = ++_dicCategory[category];
			}
			else
			{
				_dicCategory[category] = 1;
			}
		}

		/// <summary>
		/// Normal is skipped before mapping; other values are mapped through
		/// HyperClear.GetCategory, so the dictionary is keyed by the mapped value rather than the
		/// raw one.
		/// </summary>
		public void AddHistory(HyperCategory hyperCategory)
		{
			if (hyperCategory == HyperCategory.Normal)
			{
				return;
			}
			hyperCategory = HyperClear.GetCategory(hyperCategory);
			if (_dicHyperCategory.ContainsKey(hyperCategory))
			{
				_dicHyperCategory[hyperCategory] = ++_dicHyperCategory[hyperCategory];
			}
			else
			{
				_dicHyperCategory[hyperCategory] = 1;
			}
		}

		/// <summary>
		/// Counts equipment with no filter, so Equipment.None is counted too whenever a jewel
		/// without equipment is recorded.
		/// </summary>
		public void AddHistory(Equipment equipment)
		{
			if (_dicEquipment.ContainsKey(equipment))
			{
				_dicEquipment[equipment] = ++_dicEquipment[equipment];
			}
			else
			{
				_dicEquipment[equipment] = 1;
			}
		}

		/// <summary>
		/// Counts a fixture category with no filter; the BaseHold overload is the one that drops
		/// FixtureCategory.None.
		/// </summary>
		public void AddHistory(FixtureCategory fixture)
		{
			if (_dicFixture.ContainsKey(fixture))
			{
				_dicFixture[fixture] = ++_dicFixture[fixture];
			}
			else
			{
				_dicFixture[fixture] = 1;
			}
		}

		public void AddHistory(BaseHold basehold)
		{
			if (basehold.fixtureCategory != FixtureCategory.None)
			{
				AddHistory(basehold.fixtureCategory);
			}
		}
	}

	/// <summary>
	/// One-shot event that registers a passive handler at its place in the event queue, so the
	/// passive starts only after the events queued before it have run.
	/// </summary>
	private class PassiveInserter : IEvent
	{
		private IPassive _passive;

		public PassiveInserter(IPassive passive)
		{
			_passive = passive;
		}

		/// <summary>
		/// After removing itself it processes the new head of the queue in the same call, instead
		/// of waiting for the queue to be processed again.
		/// </summary>
		public void Process(Stage s)
		{
			s._passives.AddLast(_passive);
			s.Remove(this);
			if (s._events.Count > 0)
			{
				s._events.First.Value.Process(s);
			}
		}
	}

	/// <summary>
	/// Mirror of PassiveInserter: drops a passive at its queued position, logs the passive count
	/// before and after, then runs the next event in the same call.
	/// </summary>
	private class PassiveRemover : IEvent
	{
		private IPassive _passive;

		public PassiveRemover(IPassive passive)
		{
			Logger.Log("PassiveRemover");
			_passive = passive;
		}

		public void Process(Stage s)
		{
			Logger.Log("Process Count : " + s._passives.Count);
			Logger.Log("Process : " + _passive.GetType());
			s._passives.Remove(_passive);
			Logger.Log("Process Count : " + s._passives.Count);
			s.Remove(this);
			if (s._events.Count > 0)
			{
				s._events.First.Value.Process(s);
			}
		}
	}

	/// <summary>
	/// Starts a move; the constructor writes the shared _turnStart flag, which CheckCombo later
	/// reads to pick TurnEnd or MoveEnd.
	/// </summary>
	public class TurnStart : IEvent
	{
		public TurnStart(bool magicSwap)
		{
			// For a magic swap _turnStart is false: no turn is spent, no turn-start, bomb or
			// chainman actions run, and the move ends through MoveEnd instead of TurnEnd.
			_turnStart = !magicSwap;
		}

		public void Process(Stage s)
		{
			Logger.Log("Turn Start!");
			// The turn-end checks start over each move, so every move runs its end-of-turn steps
			// (minimon skill, bujang, bombs...).
			_turnEndProcess = TurnEndState.NONE;
			if ((bool)s._tutorialControl)
			{
				s._tutorialControl.tutorialCheck = true;
			}
			if ((bool)GameUIControl.instance)
			{
				GameUIControl.instance.DisableAllButtons();
			}
			if (_turnStart)
			{
				// Spends one turn, clamped so the count never drops below 0.
				s.controls.turn--;
				if (s.controls.turn < 0)
				{
					s.controls.turn = 0;
				}
				if (s._turnStartAction != null)
				{
					s._turnStartAction();
				}
				if (s._bombStartAction != null)
				{
					s._bombStartAction();
					// Flags the warning sound whenever a bomb start action is present.
					s._warnSound = true;
				}
				if (s._chainmanStartAction != null)
				{
					s._chainmanStartAction();
				}
			}
			// Runs for every move, magic swap or not.
			s.controls.RetryPlayChargeTurn();
			s.Remove(this);
		}
	}

	/// <summary>
	/// Queued by Match when the board has no more matches: shows the combo banner, resets the combo
	/// and hands off to the end-of-move step.
	/// </summary>
	public class CheckCombo : IEvent
	{
		public void Process(Stage s)
		{
			// Thresholds are checked from highest down: 6 or more is Excellent, 5 Great, 4 Good, 3
			// Nice, and 2 or less shows nothing, so combo 5 shows Great. Party time hides the
			// banner, but the combo is still reset.
			int combo = Scoreboard.instance.combo;
			if (!s.isPartyTime)
			{
				if (combo >= 6)
				{
					GameUIControl.instance.ShowCombo(Combo.Excellent);
				}
				else if (combo >= 5)
				{
					GameUIControl.instance.ShowCombo(Combo.Great);
				}
				else if (combo >= 4)
				{
					GameUIControl.instance.ShowCombo(Combo.Good);
				}
				else if (combo >= 3)
				{
					GameUIControl.instance.ShowCombo(Combo.Nice);
				}
			}
			Scoreboard.instance.combo = 0;
			// The TurnEnd or MoveEnd constructor computes the next state, so the state advances
			// here, once per settled board.
			if (_turnStart)
			{
				s.AddFirst(new TurnEnd(s));
			}
			else
			{
				s.AddFirst(new MoveEnd(s));
			}
			s.Remove(this);
		}
	}

	/// <summary>
	/// End-of-move steps for a move that spent no turn. It shares _turnEndProcess with TurnEnd but
	/// only ever picks multiply snowflake, multi hyper bang, minimon skill or move gatpa.
	/// </summary>
	public class MoveEnd : IEvent
	{
		private MinimonSkill _minimonSkill;

		private bool _checkCheckMultiBaseObjects;

		public MoveEnd(Stage s)
		{
			// If CheckMultiBaseObjects returns true the state is left unchanged, so Process only
			// clears the big hammer and settles the board, and the pending step is retried on the
			// next pass.
			_checkCheckMultiBaseObjects = s.CheckMultiBaseObjects();
			if (!_checkCheckMultiBaseObjects)
			{
				_turnEndProcess = GetNextState(s, _turnEndProcess);
			}
		}

		/// <summary>
		/// Ignores current and picks by fixed priority each time: multiply snowflake, multi hyper
		/// bang, minimon skill, move gatpa, else MAX. The snowflake and gatpa delegates are nulled
		/// after they run, which lets the priority move on.
		/// </summary>
		public TurnEndState GetNextState(Stage s, TurnEndState current)
		{
			TurnEndState result = TurnEndState.NONE;
			bool flag = s._multiplySnowFlakeAction != null;
			bool flag2 = s._lstMultiBang.Count > 0;
			bool flag3 = s._moveGatpaAction != null;
			_minimonSkill = s.controls.CanUseMinimonSkill();
			// The minimon skill qualifies only when no skill progress update is running and the
			// skill from CanUseMinimonSkill has not started; that skill is kept in _minimonSkill
			// for Process.
			bool flag4 = s.controls._updateSkillProgress == null && _minimonSkill != null && !_minimonSkill.isStartSkill;
			if (flag)
			{
				result = TurnEndState.CHECK_MULTIPLY_SNOWFLAKE;
			}
			else if (flag2)
			{
				result = TurnEndState.CHECK_MULTI_HYPER_BANG;
			}
			else if (flag4)
			{
				result = TurnEndState.CHECK_MINIMON_SKILL;
			}
			else if (flag3)
			{
				result = TurnEndState.CHECK_MOVE_GATPA;
			}
			else
			{
				result = TurnEndState.MAX;
			}
			return result;
		}

		public void Process(Stage s)
		{
			if (_checkCheckMultiBaseObjects)
			{
				s.ClearBigHammer();
				// While jewel effects are still pending (readyCount above 0), the fall is deferred
				// through WaitForEffect; otherwise matching resumes at once.
				if (Jewel.readyCount > 0)
				{
					s.AddFirst(new WaitForEffect(delegate
					{
						s.AddFallFirstly();
					}));
				}
				else
				{
					s.AddLast(new Match());
				}
			}
			else
			{
				switch (_turnEndProcess)
				{
				case TurnEndState.CHECK_MULTIPLY_SNOWFLAKE:
					if (s._multiplySnowFlakeAction != null)
					{
						s._multiplySnowFlakeAction();
						s._multiplySnowFlakeAction = null;
					}
					if (Jewel.readyCount > 0)
					{
						s.AddFirst(new WaitForEffect(delegate
						{
							s.AddFallFirstly();
						}));
					}
					else
					{
						s.AddLast(new Match());
					}
					break;
				case TurnEndState.CHECK_MINIMON_SKILL:
					// No Match is queued here: the callback given to ActivateMinimonSkill queues a
					// Fall, which queues Match once jewels stop, so the loop continues only when
					// that callback runs.
					s.controls.ActivateMinimonSkill(_minimonSkill, delegate
					{
						s.AddLast(new Fall(s));
					});
					break;
				case TurnEndState.CHECK_MULTI_HYPER_BANG:
					s.MultiBang();
					if (Jewel.readyCount > 0)
					{
						s.AddFirst(new WaitForEffect(delegate
						{
							s.AddFallFirstly();
						}));
					}
					else
					{
						s.AddLast(new Match());
					}
					break;
				case TurnEndState.CHECK_MOVE_GATPA:
					if (s._moveGatpaAction != null)
					{
						s._moveGatpaAction();
						s._moveGatpaAction = null;
					}
					if (Jewel.readyCount > 0)
					{
						s.AddFirst(new WaitForEffect(delegate
						{
							s.AddFallFirstly();
						}));
					}
					else
					{
						s.AddLast(new Match());
					}
					break;
				default:
					// MAX reached: queue one CheckClear and never a duplicate.
					if (!s.HasEvent(typeof(CheckClear)))
					{
						s.AddLast(new CheckClear());
					}
					else
					{
						Logger.Log("-------------------");
					}
					break;
				}
			}
			s.Remove(this);
		}
	}

	/// <summary>
	/// End-of-turn steps for a move that spent a turn. Each instance runs the step chosen in its
	/// constructor, then requeues matching. Once the board settles, CheckCombo builds the next
	/// TurnEnd, which advances the state, until MAX queues CheckClear.
	/// </summary>
	public class TurnEnd : IEvent
	{
		private MinimonSkill _minimonSkill;

		private bool _checkCheckMultiBaseObjects;

		public TurnEnd(Stage s)
		{
			if ((bool)s._tutorialControl)
			{
				s._tutorialControl.tutorialCheck = true;
			}
			_checkCheckMultiBaseObjects = s.CheckMultiBaseObjects();
			if (!_checkCheckMultiBaseObjects)
			{
				_turnEndProcess = GetNextState(s, _turnEndProcess);
			}
		}

		/// <summary>
		/// Picks the next step whose condition holds, in the fixed order: bujang, end action,
		/// freeze snowflake, multiply snowflake, multi hyper bang, minimon skill, move gatpa,
		/// conveyor, bomb action. Later states never lead back to earlier ones, except that
		/// multiply snowflake, bang, minimon and gatpa can repeat among themselves. So bujang, end
		/// action, freeze, conveyor and bomb run at most once between resets in TurnStart. From
		/// NONE, with only an end action and a conveyor action set and no usable minimon skill, the
		/// order is CHECK_END_ACTION, CHECK_CONVEYOR, MAX.
		/// </summary>
		public TurnEndState GetNextState(Stage s, TurnEndState current)
		{
			TurnEndState result = TurnEndState.NONE;
			// Bujang runs only while bujangTurn is above 0.
			bool flag = s._controls.bujangTurn > 0;
			bool flag2 = s._turnEndAction != null;
			bool flag3 = s._freezeSnowFlakeAction != null;
			bool flag4 = s._multiplySnowFlakeAction != null;
			bool flag5 = s._equipFireflyLightAction != null;
			bool flag6 = s._bombEndAction != null;
			bool flag7 = s._conveyorAction != null;
			bool flag8 = s._lstMultiBang.Count > 0;
			bool flag9 = s._moveGatpaAction != null;
			_minimonSkill = s.controls.CanUseMinimonSkill();
			bool flag10 = s.controls._updateSkillProgress == null && _minimonSkill != null && !_minimonSkill.isStartSkill;
			switch (current)
			{
			case TurnEndState.NONE:
				if (flag)
				{
					result = TurnEndState.CHECK_BUJANG;
				}
				else if (flag2)
				{
					result = TurnEndState.CHECK_END_ACTION;
				}
				else if (flag3)
				{
					result = TurnEndState.CHECK_FREEZE_SNOWFLAKE;
				}
				else if (flag4)
				{
					result = TurnEndState.CHECK_MULTIPLY_SNOWFLAKE;
				}
				else if (flag8)
				{
					result = TurnEndState.CHECK_MULTI_HYPER_BANG;
				}
				else if (flag10)
				{
					result = TurnEndState.CHECK_MINIMON_SKILL;
				}
				else if (flag9)
				{
					result = TurnEndState.CHECK_MOVE_GATPA;
				}
				else if (flag7)
				{
					result = TurnEndState.CHECK_CONVEYOR;
				}
				else if (flag6)
				{
					result = TurnEndState.CHECK_BOMB_ACTION;
				}
				else
				{
					result = TurnEndState.MAX;
				}
				break;
			case TurnEndState.CHECK_BUJANG:
				if (flag2)
				{
					result = TurnEndState.CHECK_END_ACTION;
				}
				else if (flag3)
				{
					result = TurnEndState.CHECK_FREEZE_SNOWFLAKE;
				}
				else if (flag4)
				{
					result = TurnEndState.CHECK_MULTIPLY_SNOWFLAKE;
				}
				else if (flag8)
				{
					result = TurnEndState.CHECK_MULTI_HYPER_BANG;
				}
				else if (flag10)
				{
					result = TurnEndState.CHECK_MINIMON_SKILL;
				}
				else if (flag9)
				{
					result = TurnEndState.CHECK_MOVE_GATPA;
				}
				else if (flag7)
				{
					result = TurnEndState.CHECK_CONVEYOR;
				}
				else if (flag6)
				{
					result = TurnEndState.CHECK_BOMB_ACTION;
				}
				else
				{
					result = TurnEndState.MAX;
				}
				break;
			case TurnEndState.CHECK_END_ACTION:
				if (flag3)
				{
					result = TurnEndState.CHECK_FREEZE_SNOWFLAKE;
				}
				else if (flag4)
				{
					result = TurnEndState.CHECK_MULTIPLY_SNOWFLAKE;
				}
				else if (flag8)
				{
					result = TurnEndState.CHECK_MULTI_HYPER_BANG;
				}
				else if (flag10)
				{
					result = TurnEndState.CHECK_MINIMON_SKILL;
				}
				else if (flag9)
				{
					result = TurnEndState.CHECK_MOVE_GATPA;
				}
				else if (flag7)
				{
					result = TurnEndState.CHECK_CONVEYOR;
				}
				else if (flag6)
				{
					result = TurnEndState.CHECK_BOMB_ACTION;
				}
				else
				{
					result = TurnEndState.MAX;
				}
				break;
			case TurnEndState.CHECK_FREEZE_SNOWFLAKE:
			case TurnEndState.CHECK_MULTIPLY_SNOWFLAKE:
			case TurnEndState.CHECK_MINIMON_SKILL:
			case TurnEndState.CHECK_MULTI_HYPER_BANG:
			case TurnEndState.CHECK_MOVE_GATPA:
				if (flag4)
				{
					result = TurnEndState.CHECK_MULTIPLY_SNOWFLAKE;
				}
				else if (flag8)
				{
					result = TurnEndState.CHECK_MULTI_HYPER_BANG;
				}
				else if (flag10)
				{
					result = TurnEndState.CHECK_MINIMON_SKILL;
				}
				else if (flag9)
				{
					result = TurnEndState.CHECK_MOVE_GATPA;
				}
				else if (flag7)
				{
					result = TurnEndState.CHECK_CONVEYOR;
				}
				else if (flag6)
				{
					result = TurnEndState.CHECK_BOMB_ACTION;
				}
				else
				{
					result = TurnEndState.MAX;
				}
				break;
			case TurnEndState.CHECK_CONVEYOR:
				if (flag6)
				{
					result = TurnEndState.CHECK_BOMB_ACTION;
				}
				else
				{
					result = TurnEndState.MAX;
				}
				break;
			case TurnEndState.CHECK_BOMB_ACTION:
				// The bomb action is always the final step before MAX.
				result = TurnEndState.MAX;
				break;
			default:
				result = TurnEndState.MAX;
				break;
			}
			return result;
		}

		public void Process(Stage s)
		{
			if (_checkCheckMultiBaseObjects)
			{
				s.ClearBigHammer();
				if (Jewel.readyCount > 0)
				{
					s.AddFirst(new WaitForEffect(delegate
					{
						s.AddFallFirstly();
					}));
				}
				else
				{
					s.AddLast(new Match());
				}
			}
			else
			{
				switch (_turnEndProcess)
				{
				case TurnEndState.CHECK_BUJANG:
					// Runs DevourNeighbor, then settles like most steps: wait for effects and
					// fall, or match straight away.
					s.DevourNeighbor();
					if (Jewel.readyCount > 0)
					{
						s.AddFirst(new WaitForEffect(delegate
						{
							s.AddFallFirstly();
						}));
					}
					else
					{
						s.AddLast(new Match());
					}
					break;
				case TurnEndState.CHECK_END_ACTION:
					if (s._turnEndAction != null)
					{
						s._turnEndAction();
					}
					if (Jewel.readyCount > 0)
					{
						// Here a pending effect defers Match through the stage's _delay coroutine,
						// instead of a WaitForEffect that triggers a fall.
						s.StartCoroutine(s._delay(delegate
						{
							s.AddLast(new Match());
						}));
					}
					else
					{
						s.AddLast(new Match());
					}
					break;
				case TurnEndState.CHECK_CONVEYOR:
					if (s._conveyorAction != null)
					{
						s._conveyorAction();
					}
					if (Jewel.readyCount > 0)
					{
						s.AddFirst(new WaitForEffect(delegate
						{
							s.AddFallFirstly();
						}));
					}
					else
					{
						s.AddLast(new Match());
					}
					break;
				case TurnEndState.CHECK_FREEZE_SNOWFLAKE:
					if (s._freezeSnowFlakeAction != null)
					{
						s._freezeSnowFlakeAction();
					}
					// Freeze snowflake, like the bomb action below, queues Match directly without
					// checking readyCount.
					s.AddLast(new Match());
					break;
				case TurnEndState.CHECK_MULTIPLY_SNOWFLAKE:
					if (s._multiplySnowFlakeAction != null)
					{
						s._multiplySnowFlakeAction();
						// Nulling the delegate is what lets GetNextState move past this step; the
						// end-action, freeze, conveyor and bomb delegates are not nulled and rely
						// on the state order instead.
						s._multiplySnowFlakeAction = null;
					}
					if (Jewel.readyCount > 0)
					{
						s.AddFirst(new WaitForEffect(delegate
						{
							s.AddFallFirstly();
						}));
					}
					else
					{
						s.AddLast(new Match());
					}
					break;
				case TurnEndState.CHECK_MINIMON_SKILL:
					s.controls.ActivateMinimonSkill(_minimonSkill, delegate
					{
						s.AddLast(new Fall(s));
					});
					break;
				case TurnEndState.CHECK_MULTI_HYPER_BANG:
					s.MultiBang();
					if (Jewel.readyCount > 0)
					{
						s.AddFirst(new WaitForEffect(delegate
						{
							s.AddFallFirstly();
						}));
					}
					else
					{
						s.AddLast(new Match());
					}
					break;
				case TurnEndState.CHECK_MOVE_GATPA:
					if (s._moveGatpaAction != null)
					{
						s._moveGatpaAction();
						s._moveGatpaAction = null;
					}
					if (Jewel.readyCount > 0)
					{
						s.AddFirst(new WaitForEffect(delegate
						{
							s.AddFallFirstly();
						}));
					}
					else
					{
						s.AddLast(new Match());
					}
					break;
				case TurnEndState.CHECK_BOMB_ACTION:
					if (s._bombEndAction != null)
					{
						s._bombEndAction();
					}
					s.AddLast(new Match());
					break;
				default:
					if (!s.HasEvent(typeof(CheckClear)))
					{
						s.AddLast(new CheckClear());
					}
					break;
				}
			}
			s.Remove(this);
		}
	}

	/// <summary>
	/// Gate event that stays in the queue until no jewel effect is pending (readyCount 0 or less),
	/// then removes itself and runs the continuation.
	/// </summary>
	public class WaitForEffect : IEvent
	{
		private Action _next;

		public WaitForEffect(Action next)
		{
			_next = next;
		}

		public void Process(Stage s)
		{
			if (Jewel.readyCount <= 0)
			{
				s.Remove(this);
				if (_next != null)
				{
					_next();
				}
			}
		}
	}

	/// <summary>
	/// Looks for matches on the settled board: if there are any, the judge applies them and this
	/// event ends; otherwise CheckCombo goes to the front to close the move.
	/// </summary>
	public class Match : IEvent
	{
		public void Process(Stage s)
		{
			// While jewels are still waiting to break, this event stays queued and is retried on a
			// later pass.
			if (s.HasJewelsToBreak())
			{
				return;
			}
			HashSet<Jewel> bangs;
			if (s.judge.Query(out bangs))
			{
				Logger.Log("Match Process");
				// The first non-None category met in bangs is passed to the judge; a HashSet has
				// no set order, so with mixed categories which one is used is not fixed. If all
				// are None, Category.None is passed.
				Category defaultCategory = Category.None;
				foreach (Jewel item in bangs)
				{
					if (item.category != Category.None)
					{
						defaultCategory = item.category;
						break;
					}
				}
				s.judge.Apply(defaultCategory);
				// Input stays disabled while the applied matches play out.
				s.inputEnabled = false;
				s.Remove(this);
			}
			else
			{
				s.AddFirst(new CheckCombo());
				s.Remove(this);
			}
		}

		/// <summary>
		/// Because of the Conditional attribute, calls to this method exist only in builds where
		/// UNITY_EDITOR is defined.
		/// </summary>
		[Conditional("UNITY_EDITOR")]
		private void LoggingCount(HashSet<Jewel> bangs)
		{
			Logger.Log("breaks : " + bangs.Count);
		}
	}

	/// <summary>
	/// Moves jewels each pass until nothing moves and no chain is running, then hands back to
	/// Match.
	/// </summary>
	public class Fall : IEvent
	{
		private Action<Stage> _action;

		public Fall(Stage s)
		{
			// Without baseholds nothing is reset and the event takes itself out of the queue.
			if (s._baseholds == null)
			{
				Logger.Log("BaseHold is not Initialized.");
				s.Remove(this);
				return;
			}
			// Clears the highlight on every hold and hides the skill description before jewels
			// start falling.
			for (int i = 0; i < s._baseholds.Length; i++)
			{
				for (int j = 0; j < s._baseholds[i].Length; j++)
				{
					s._baseholds[i][j].highlighted = false;
				}
			}
			GameNGUIControl.instance.HideSkillDesc();
		}

		public void Process(Stage s)
		{
			// Movement pauses while any jewel effect is pending; MoveJewel advances by the frame's
			// deltaTime, and a result of 0 together with chainCount 0 means the board has settled.
			if (Jewel.readyCount == 0)
			{
				float deltaTime = Time.deltaTime;
				int num = s.MoveJewel(deltaTime);
				if (num == 0 && s.chainCount == 0)
				{
					s.Remove(this);
					s.AddLast(new Match());
				}
			}
		}
	}

	/// <summary>
	/// Passive run on each pass: after 10 seconds of accumulated idle input time it shows a hint,
	/// and every 2 seconds it makes a random jewel blink.
	/// </summary>
	private class IdleProcess : IPassive
	{
		private float _accumulated;

		private float _blinkTime;

		private Stage _stage;

		public IdleProcess(Stage s)
		{
			Logger.Log("IdleProcess()");
			_stage = s;
		}

		public void Process(Stage s)
		{
			// While the stage is busy the idle timer resets and no blink starts.
			if (s.isBusy)
			{
				_accumulated = 0f;
				return;
			}
			// Time accumulates only while input is enabled, so disabled input pauses the count
			// without resetting it.
			if (s.inputEnabled)
			{
				_accumulated += Time.deltaTime;
			}
			if (_accumulated > 10f)
			{
				s.Hint();
				_accumulated = 0f;
			}
			// _blinkTime starts at 0, so the first blink happens once Time.time passes 2 seconds.
			if (Time.time - _blinkTime > 2f)
			{
				s.StartCoroutine(AnimateRandomly());
				_blinkTime = Time.time;
			}
		}

		private IEnumerator AnimateRandomly()
		{
			// Integer Random.Range excludes the maximum, so x is 0 to 8 and y is 0 to
			// MAX_BASE_HEIDHT - 1.
			int x = UnityEngine.Random.Range(0, 9);
			int y = UnityEngine.Random.Range(0, MAX_BASE_HEIDHT);
			Jewel j = _stage.GetBaseHold(x, y).jewel;
			// Skips empty holds, jewels already animating and jewels with equipment.
			if ((bool)j && !j.sprite.IsAnimating() && j.equipment == Equipment.None)
			{
				// Shows frames 1, 0, 1, 0 (i % 2 for i = 1 to 4), half a second apart, and stops
				// early if the jewel gains equipment.
				for (int i = 1; i < 5 && j.equipment == Equipment.None; i++)
				{
					j.sprite.SetCurFrame(i % 2);
					yield return new WaitForSeconds(0.5f);
				}
			}
		}
	}

	public partial class HyperCombination : IEvent
	{
		private readonly Jewel lhs;

		private readonly Jewel rhs;

		private Stage _stage;

		private Category _trigger;

		private bool _rainbowRainbow;

		private float _delayTime = 0.5f;

		public HyperCombination(Jewel lhs, Jewel rhs, Category trigger)
		{
			this.lhs = lhs;
			this.rhs = rhs;
			_trigger = trigger;
		}

		public void Process(Stage s)
		{
			_stage = s;
			// Removed from the queue first; the breaks below run through coroutines and Bang.
			s.Remove(this);
			List<Sequence> setOfSequences = _stage.judge.setOfSequences;
			{
				// Detaches each swapped jewel from any sequence that uses it as the joint; a
				// sequence whose joint is lhs loses only lhs.
				foreach (Sequence item in setOfSequences)
				{
					if (item.joint == lhs)
					{
						item.Remove(lhs);
					}
					else if ((bool)rhs && item.joint == rhs)
					{
						item.Remove(rhs);
					}
				}
			}
			_rainbowRainbow = false;
			if (rhs != null)
			{
				// Branches in priority order: both I, one I, Five with Four in either order, both
				// Five, then any other pair.
				if (lhs.hyperCategory == HyperCategory.I && rhs.hyperCategory == HyperCategory.I)
				{
					// Mission progress counts only when the mission is HyperClear; the same check
					// guards every branch.
					if (Scoreboard.instance.missionType == MissionType.HyperClear)
					{
						Scoreboard.instance.Achieve(8256, 0);
					}
					_stage._history.AddHistory(HyperCategory.CombII);
					_rainbowRainbow = true;
					_stage.StartCoroutine(_BreakAllJewels(lhs.basehold, rhs.basehold));
					Speaker.instance.Play(SoundTags.IG_FX_HYPER_COMBI_RAINBOW_RAINBOW);
					_stage.breakHyperTurn = _stage.breakHyperTurn | HyperCategory.CombII;
				}
				else if (lhs.hyperCategory == HyperCategory.I || rhs.hyperCategory == HyperCategory.I)
				{
					int num = 0;
					// The combined flags are used only when both jewels are hyper; otherwise num
					// stays 0.
					if (lhs.IsHyper && rhs.IsHyper)
					{
						num = (int)(lhs.hyperCategory | rhs.hyperCategory | HyperCategory.Comb);
					}
					// The mask 65528 clears the lowest three bits before the value is reported and
					// recorded.
					num &= 65528;
					if (Scoreboard.instance.missionType == MissionType.HyperClear)
					{
						Scoreboard.instance.Achieve(num, 0);
					}
					_stage._history.AddHistory((HyperCategory)num);
					Jewel rainbow = (lhs.hyperCategory == HyperCategory.I) ? lhs : rhs;
					Jewel other = (lhs.hyperCategory != HyperCategory.I) ? lhs : rhs;
					_stage.StartCoroutine(_BreakSameCategoryJewels(rainbow.basehold, other.basehold));
				}
				else if (IsFiveSequence(lhs) && (rhs.hyperCategory & HyperCategory.Four) == HyperCategory.Four)
				{
					// Records the Five jewel's own flags together with Four and Comb.
					int value = (int)(lhs.hyperCategory | HyperCategory.Four | HyperCategory.Comb);
					if (Scoreboard.instance.missionType == MissionType.HyperClear)
					{
						Scoreboard.instance.Achieve(value, 0);
					}
					_stage._history.AddHistory((HyperCategory)value);
					Speaker.instance.Play(SoundTags.IG_FX_HYPER_COMBI_SPRITE_FLOWER);
					_stage.breakHyperTurn = _stage.breakHyperTurn | lhs.hyperCategory | HyperCategory.Four | HyperCategory.Comb;
					// The Four jewel is passed first and the Five jewel second, in both
					// orientations.
					BreakThreeLines(rhs, lhs);
				}
				else if (IsFiveSequence(rhs) && (lhs.hyperCategory & HyperCategory.Four) == HyperCategory.Four)
				{
					int value2 = (int)(rhs.hyperCategory | HyperCategory.Four | HyperCategory.Comb);
					if (Scoreboard.instance.missionType == MissionType.HyperClear)
					{
						Scoreboard.instance.Achieve(value2, 0);
					}
					_stage._history.AddHistory((HyperCategory)value2);
					Speaker.instance.Play(SoundTags.IG_FX_HYPER_COMBI_SPRITE_FLOWER);
					_stage.breakHyperTurn = _stage.breakHyperTurn | rhs.hyperCategory | HyperCategory.Four | HyperCategory.Comb;
					BreakThreeLines(lhs, rhs);
				}
				else if (IsFiveSequence(lhs) && IsFiveSequence(rhs))
				{
					int num2 = (int)(lhs.hyperCategory | rhs.hyperCategory | HyperCategory.Comb);
					if (Scoreboard.instance.missionType == MissionType.HyperClear)
					{
						Scoreboard.instance.Achieve(num2, 0);
					}
					_stage._history.AddHistory((HyperCategory)num2);
					// Blast area: lhs's neighbors plus their neighbors, and the neighbors of rhs's
					// neighbors; the HashSet keeps each hold once where the areas overlap.
					HashSet<BaseHold> hashSet = new HashSet<BaseHold>();
					BaseHold[] array = null;
					array = lhs.basehold.CollectNeighbors();
					foreach (BaseHold baseHold in array)
					{
						if ((bool)baseHold)
						{
							hashSet.UnionWith(baseHold.CollectNeighbors());
						}
					}
					hashSet.UnionWith(array);
					array = rhs.basehold.CollectNeighbors();
					foreach (BaseHold baseHold2 in array)
					{
						if ((bool)baseHold2)
						{
							hashSet.UnionWith(baseHold2.CollectNeighbors());
						}
					}
					_stage.StartCoroutine(_ShowHyperCombiBlockAni(hashSet, lhs, rhs));
					Speaker.instance.Play(SoundTags.IG_FX_HYPER_COMBI_FLOWER_FLOWER);
					_stage.breakHyperTurn = _stage.breakHyperTurn | lhs.hyperCategory | rhs.hyperCategory | HyperCategory.Comb;
				}
				else
				{
					// Any other pair: both jewels are flagged for the combination sound and each
					// hold bangs with the trigger category.
					if (Scoreboard.instance.missionType == MissionType.HyperClear)
					{
						Scoreboard.instance.Achieve(8448, 0);
					}
					_stage._history.AddHistory(HyperCategory.CombFF);
					Speaker.instance.Play(SoundTags.IG_FX_HYPER_COMBI_SPRITE_SPRITE);
					lhs.basehold.jewel.hyperCombiSound = true;
					rhs.basehold.jewel.hyperCombiSound = true;
					_stage.breakHyperTurn = _stage.breakHyperTurn | HyperCategory.CombFF;
					lhs.basehold.Bang(_trigger, false, false);
					rhs.basehold.Bang(_trigger, false, false);
				}
			}
			else if (lhs.hyperCategory == HyperCategory.I)
			{
				_stage.StartCoroutine(_BreakSameCategoryJewels(lhs.basehold, null));
			}
			else
			{
				Logger.LogError("Right hand side of HyperCombination is not set.");
			}
		}

		private bool IsFiveSequence(Jewel j)
		{
			// True when every bit of Five is set, so combined flags that include Five also count.
			return (j.hyperCategory & HyperCategory.Five) == HyperCategory.Five;
		}
	}
}
