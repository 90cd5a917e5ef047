/*
 * Tracks boss goals as objectives that keep both a starting and a remaining hit count. Read loads
 * both from each entry's threshold. Achieve subtracts hits from the matching boss and refreshes
 * the display. GetAchivedRatio and UpdateUI derive progress from the two counts, and IsAchieved
 * succeeds once every remaining count is zero. Write and the popup methods pass the list on for
 * saving and for the lobby UI.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossClear : Mission
{
	public override bool Achieve (int category, int count)
	{
		if (_objectives == null) {
			Logger.LogError ("Objective is null, please check BossClear mission setting.");
			return false;
		}

		foreach (Objective bo in _objectives) {
			if (bo.category == category) {
				// A positive count is subtracted in full, and zero or a negative count is taken as
				// one hit. For example, remaining 5 with count 3 becomes 2, and a further count of
				// 3 clamps at 0. Unlike the block missions, this records no score.
				bo.count -= (count > 0) ? count : 1;
				if (bo.count < 0) {
					bo.count = 0;
				}
				UpdateUI ();
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Returns the remaining fraction, not the cleared one: 3 left of 10 gives 0.3. The division is
	/// done in floats, so an initCount of zero gives infinity or NaN instead of throwing.
	/// </summary>
	public override float GetAchivedRatio (int category)
	{
		if (_objectives == null) {
			Logger.LogError ("Objective is null, please check BossClear mission setting.");
			return 0.0f;
		}

		foreach (Objective bo in _objectives) {
			if (bo.category == category) {
				return((float)bo.count / (float)bo.initCount);
			}
		}

		return 0.0f;
	}

	public override bool IsAchieved (StageControl control)
	{
		if (_objectives == null) {
			Logger.LogError ("Objective is null, please check BossClear mission setting.");
			return true;
		}

		foreach (Objective obj in _objectives) {
			if (obj.count > 0) {
				return false;
			}
		}

		return true;
	}

	public override void SetUI ()
	{
		_gameUI.SetGrade (_scoreboard.gradePointOne, _scoreboard.gradePointTwo, _scoreboard.gradePointThree);
		_gameUI.SetMissionType (MissionType.BossClear);
	}

	public override void ShowMissionInfo (Action next)
	{
		if (LobbyUIControl.instance) {
			LobbyUIControl.instance.ShowMissionPopup (MissionType.BossClear, _objectives, next);
		} else if (next != null) {
			next ();
		}
	}

	public override void ShowContinuePopup (RES_V130_GetGameGoodsListByItemType msg)
	{
		if (LobbyUIControl.instance) {
			LobbyUIControl.instance.ShowContinuePopup (MissionType.BossClear, _objectives, msg);
		}
	}

	public override void UpdateUI ()
	{
		if (_objectives == null) {
			Logger.LogError ("Objective is null, please check BossClear mission setting.");
			return;
		}

		// Only the first objective with a nonzero starting count is shown, as cleared out of
		// total. For example, 4 left of 10 shows 6 of 10.
		foreach (Objective obj in _objectives) {
			if (obj.initCount != 0) {
				_gameUI.SetMissionBoss ((BossCategory)obj.category, obj.initCount - obj.count, obj.initCount);
				break;
			}
		}
	}

	public override void Read (System.Collections.ICollection collection)
	{
		List<object> list = collection as List<object>;

		if (list == null) {
			Logger.LogError ("Objective is null, please check BossClear mission setting.");
			return;
		}

		if (_objectives != null) {
			_objectives.Clear ();
			_objectives = null;
		}

		_objectives = new List<Objective> ();
		foreach (Dictionary<string, object> d in list) {
			Objective obj = new Objective ();
			// threshold sets both the starting and the remaining count, and BossCategory names
			// become ints.
			obj.initCount = Convert.ToInt32 (d ["threshold"]);
			obj.count = obj.initCount;
			obj.category = (int)EnumHelper.Parse (typeof(BossCategory), (string)d ["category"]);
			_objectives.Add (obj);
		}

		SetUI ();
	}

	public override object Write ()
	{
		List<object> collection = new List<object> ();

		if (_objectives == null) {
			Logger.LogError ("Objective is null, please check BossClear mission setting.");
			return null;
		}

		foreach (Objective obj in _objectives) {
			Dictionary<string, object> dict = new Dictionary<string, object> ();
			// The remaining count, not initCount, is written as threshold.
			dict ["threshold"] = obj.count;
			dict ["category"] = (BossCategory)obj.category;
			collection.Add (dict);
		}

		return collection;
	}
}
