/*
 * Tracks a block-clearing goal as a list of objectives, each a category id with a remaining count.
 * Read builds the list from parsed stage data and then sets up the grade display. During play,
 * Achieve lowers the matching count, adds to the score and refreshes the mission panel, and
 * IsAchieved reports success once every count reaches zero. Write turns the list back into
 * dictionaries, and the two popup methods hand the same list to the lobby UI when it exists.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BlockClear : Mission
{
	private void Start ()
	{
		
	}

	/// <summary>
	/// Only the first objective whose category matches is touched. A count already at zero goes to
	/// -1, is clamped back to 0, and earns no score or UI update, yet the call still returns true.
	/// For example, counts 2 then 1 each award 100, and a third clear awards nothing.
	/// </summary>
	public override bool Achieve (int category, int count)
	{
		if (_objectives == null) {
			Logger.LogError ("Objective is null, please check BlockClear mission setting.");
			return false;
		}
	
		foreach (Objective obj in _objectives) {
			if (obj.category == category) {
				obj.count--;
				if (obj.count < 0) {
					obj.count = 0;
				} else {
					_scoreboard.Record (100);
					UpdateUI ();
				}
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// A null list is logged and reported as achieved, and an empty list also passes because no
	/// count is above zero.
	/// </summary>
	public override bool IsAchieved (StageControl control)
	{
		if (_objectives == null) {
			Logger.LogError ("Objective is null, please check BlockClear mission setting.");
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
		_gameUI.SetMissionType (MissionType.BlockClear);
	}

	public override void ShowMissionInfo (Action next)
	{
		if (LobbyUIControl.instance) {
			LobbyUIControl.instance.ShowMissionPopup (MissionType.BlockClear, _objectives, next);
		} else if (next != null) {
			next ();
		}
	}

	public override void ShowContinuePopup (RES_V130_GetGameGoodsListByItemType msg)
	{
		if (LobbyUIControl.instance) {
			LobbyUIControl.instance.ShowContinuePopup (MissionType.BlockClear, _objectives, msg);
		}
	}

	public override void UpdateUI ()
	{
		_gameUI.SetMissionBlock (MissionType.BlockClear, _objectives);
	}

	public override void Read (System.Collections.ICollection collection)
	{
		List<object> list = collection as List<object>;

		if (list == null) {
			Logger.LogError ("Objective is null, please check BlockClear mission setting.");
			return;
		}

		// The old list is emptied before it is replaced, so any other holder of that list
		// reference sees it cleared.
		if (_objectives != null) {
			_objectives.Clear ();
			_objectives = null;
		}
		_objectives = new List<Objective> ();
		// Each entry must be a dictionary with a numeric threshold and a category name that parses
		// as a Category. The enum value is stored as an int so Achieve can compare it with the
		// caller's int.
		foreach (Dictionary<string, object> d in list) {
			Objective obj = new Objective ();
			obj.count = Convert.ToInt32 (d ["threshold"]);
			obj.category = (int)EnumHelper.Parse (typeof(Category), (string)d ["category"]);
			_objectives.Add (obj);
		}

		SetUI ();
	}

	public override object Write ()
	{
		List<object> collection = new List<object> ();

		if (_objectives == null) {
			return null;
		}

		foreach (Objective obj in _objectives) {
			Dictionary<string, object> dict = new Dictionary<string, object> ();
			// The remaining count is written as threshold, so saving mid-stage records the current
			// count rather than the value Read loaded. The category is stored as a Category enum
			// value.
			dict ["threshold"] = Convert.ToInt32 (obj.count);
			dict ["category"] = (Category)obj.category;
			collection.Add (dict);
		}

		return collection;
	}
}
