/*
 * Tracks equipment-moving goals, each an Equipment category id with a remaining count. Read builds
 * the list from parsed stage data and sets up the grade display. Achieve lowers the matching
 * count, adds to the score and refreshes the mission panel, and IsAchieved succeeds once every
 * count reaches zero. Write and the popup methods hand the list on for saving and for the lobby
 * UI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CakeMove : Mission
{
	private void Start ()
	{
		
	}

	/// <summary>
	/// Only the first matching objective changes. Each step down from a positive count awards 3000
	/// points and refreshes the UI. At zero the count dips to -1 and is clamped back with nothing
	/// awarded, yet true is still returned. A threshold of 2 therefore yields 6000 in total.
	/// </summary>
	public override bool Achieve (int category, int count)
	{
		if (_objectives == null) {
			Logger.LogError ("Objective is null, please check CakeMove mission setting.");
			return false;
		}

		foreach (Objective obj in _objectives) {
			if (obj.category == category) {
				obj.count--;
				if (obj.count < 0) {
					obj.count = 0;
				} else {
					_scoreboard.Record (3000);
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
		_gameUI.SetMissionType (MissionType.CakeMove);
	}

	public override void ShowMissionInfo (Action next)
	{
		if (LobbyUIControl.instance) {
			LobbyUIControl.instance.ShowMissionPopup (MissionType.CakeMove, _objectives, next);
		} else if (next != null) {
			next ();
		}
	}

	public override void ShowContinuePopup (RES_V130_GetGameGoodsListByItemType msg)
	{
		if (LobbyUIControl.instance) {
			LobbyUIControl.instance.ShowContinuePopup (MissionType.CakeMove, _objectives, msg);
		}
	}

	public override void UpdateUI ()
	{
		_gameUI.SetMissionBlock (MissionType.CakeMove, _objectives);
	}

	/// <summary>
	/// A null list is logged and counted as achieved, and an empty list also passes.
	/// </summary>
	public override bool IsAchieved (StageControl control)
	{
		if (_objectives == null) {
			Logger.LogError ("Objective is null, please check CakeMove mission setting.");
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
		List<object> list = collection as List<object>;

		if (list == null) {
			Logger.LogError ("Objective is null, please check CakeMove mission setting.");
			return;
		}

		if (_objectives != null) {
			_objectives.Clear ();
			_objectives = null;
		}
		_objectives = new List<Objective> ();
		// Each entry needs a numeric threshold and an Equipment name. The enum is stored as an int
		// so it can be compared with Achieve's argument.
		foreach (Dictionary<string, object> d in list) {
			Objective obj = new Objective ();
			obj.count = Convert.ToInt32 (d ["threshold"]);
			obj.category = (int)EnumHelper.Parse (typeof(Equipment), (string)d ["category"]);
			_objectives.Add (obj);
		}

		SetUI ();
	}

	public override object Write ()
	{
		List<object> collection = new List<object> ();

		if (_objectives == null) {
			Logger.LogError ("Objective is null, please check CakeMove mission setting.");
			return null;
		}

		foreach (Objective obj in _objectives) {
			Dictionary<string, object> dict = new Dictionary<string, object> ();
			// Writes the remaining count, so a mid-stage save records progress rather than the
			// loaded threshold.
			dict ["threshold"] = obj.count;
			dict ["category"] = (Equipment)obj.category;
			collection.Add (dict);
		}

		return collection;
	}
}
