/*
 * Tracks egg-clearing goals, each an egg category id with a remaining count. Read builds the list
 * from parsed stage data and sets up the grade display. Achieve lowers the matching count and
 * refreshes the mission panel, and IsAchieved succeeds once every count is zero. Write and the
 * popup methods pass the list on for saving and for the lobby UI. Unlike the block and cake
 * missions, clearing an egg adds no score here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EggClear : Mission
{
	private void Start ()
	{
		
	}

	/// <summary>
	/// Only the first objective with a matching category changes. A positive count drops by one and
	/// the panel refreshes. A count at zero dips to -1 and is clamped back without a refresh. True
	/// is returned on any match, including one that is already complete.
	/// </summary>
	public override bool Achieve (int category, int count)
	{
		if (_objectives == null) {
			Logger.LogError ("Objective is null, please check EggClear mission setting.");
			return false;
		}

		foreach (Objective obj in _objectives) {
			if (obj.category == category) {
				obj.count--;
				if (obj.count < 0) {
					obj.count = 0;
				} else {
					UpdateUI ();
				}
				return true;
			}
		}

		return false;
	}

	public override void SetUI ()
	{
		_gameUI.SetGrade (_scoreboard.gradePointOne, _scoreboard.gradePointTwo, _scoreboard.gradePointThree);
		_gameUI.SetMissionType (MissionType.EggClear);
	}

	public override void ShowMissionInfo (Action next)
	{
		if (LobbyUIControl.instance) {
			LobbyUIControl.instance.ShowMissionPopup (MissionType.EggClear, _objectives, next);
		} else if (next != null) {
			next ();
		}
	}

	public override void ShowContinuePopup (RES_V130_GetGameGoodsListByItemType msg)
	{
		if (LobbyUIControl.instance) {
			LobbyUIControl.instance.ShowContinuePopup (MissionType.EggClear, _objectives, msg);
		}
	}

	public override void UpdateUI ()
	{
		_gameUI.SetMissionBlock (MissionType.EggClear, _objectives);
	}

	/// <summary>
	/// A null list is logged and counted as achieved, and an empty list also passes.
	/// </summary>
	public override bool IsAchieved (StageControl control)
	{
		if (_objectives == null) {
			Logger.LogError ("Objective is null, please check EggClear mission setting.");
			return true;
		}

		foreach (Objective obj in _objectives) {
			if (obj.count > 0) {
				return false;
			}
		}

		return true;
	}

	public override void Read (System.Collections.ICollection collection)
	{
		Logger.Log ("****************** Read **********************");

		List<object> list = collection as List<object>;

		if (list == null) {
			Logger.LogError ("Objective is null, please check CakeMove mission setting.");
			return;
		}

		// Clearing the old list before it is replaced also empties it for any other holder of the
		// same reference.
		if (_objectives != null) {
			_objectives.Clear ();
			_objectives = null;
		}
		_objectives = new List<Objective> ();
		// Each entry must be a dictionary with a numeric threshold and an Egg.EGG_CATEGORY name,
		// which is stored as an int.
		foreach (Dictionary<string, object> d in list) {
			Objective obj = new Objective ();
			obj.count = Convert.ToInt32 (d ["threshold"]);
			obj.category = (int)EnumHelper.Parse (typeof(Egg.EGG_CATEGORY), (string)d ["category"]);
			_objectives.Add (obj);
		}

		Logger.Log ("****************************************");

		SetUI ();
	}

	public override object Write ()
	{
		Logger.Log ("****************** Write **********************");

		List<object> collection = new List<object> ();

		if (_objectives == null) {
			Logger.LogError ("Objective is null, please check CakeMove mission setting.");
			return null;
		}

		foreach (Objective obj in _objectives) {
			Dictionary<string, object> dict = new Dictionary<string, object> ();
			// Writes the remaining count, so the saved threshold reflects progress made so far;
			// the category goes out as the enum value.
			dict ["threshold"] = obj.count;
			dict ["category"] = (Egg.EGG_CATEGORY)obj.category;
			collection.Add (dict);
		}

		Logger.Log ("****************************************");

		return collection;
	}
}
