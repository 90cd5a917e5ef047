/*
 * Tracks a single counter of remaining targets against a total. Both are held in SecInt fields
 * that the int properties convert to and from. Read sets total and remain from stage data, each
 * Achieve call lowers remain by one whatever the category, and IsAchieved succeeds when remain
 * reaches zero. The popup methods wrap the two numbers in a one-item objective list for the lobby
 * UI.
 */
using System;
using System.Collections.Generic;
using Lpp;
using UnityEngine;

public class ChainmanClear : Mission
{
	private SecInt _remain;
	private SecInt _total;
	/// <summary>
	/// Set by Read and checked by Write, which returns null until Read has run.
	/// </summary>
	private bool isSet;

	public int remain {
		get { return _remain; }
		set { _remain = value; }
	}

	public int total {
		get { return _total; }
		set { _total = value; }
	}

	/// <summary>
	/// Creating both values here lets the properties work before Read.
	/// </summary>
	private void Awake ()
	{
		_remain = new SecInt (0);
		_total = new SecInt (0);
	}

	/// <summary>
	/// The category and count are ignored, remain stops at zero, and the result is always false.
	/// </summary>
	public override bool Achieve (int category, int count)
	{
		if (remain > 0) {
			remain--;
		}

		UpdateUI ();

		return false;
	}

	public override void SetUI ()
	{
		_gameUI.SetGrade (_scoreboard.gradePointOne, _scoreboard.gradePointTwo, _scoreboard.gradePointThree);
		_gameUI.SetMissionType (MissionType.ChainmanClear);
	}

	public override void ShowMissionInfo (Action next)
	{
		// The popup takes an objective list, so remain and total travel as the count and initCount
		// of one Objective.
		List<Objective> objectives = new List<Objective> ();
		Objective obj = new Objective ();
		obj.count = remain;
		obj.initCount = total;
		objectives.Add (obj);

		if (LobbyUIControl.instance) {
			LobbyUIControl.instance.ShowMissionPopup (MissionType.ChainmanClear, objectives, next);
		} else if (next != null) {
			next ();
		}
	}

	public override void ShowContinuePopup (RES_V130_GetGameGoodsListByItemType msg)
	{
		List<Objective> objectives = new List<Objective> ();
		Objective obj = new Objective ();
		obj.count = remain;
		obj.initCount = total;
		objectives.Add (obj);
		if (LobbyUIControl.instance) {
			LobbyUIControl.instance.ShowContinuePopup (MissionType.ChainmanClear, objectives, msg);
		}
	}

	public override void UpdateUI ()
	{
		_gameUI.SetMissionChainman (remain, total);
	}

	public override bool IsAchieved (StageControl control)
	{
		return remain <= 0;
	}

	public override void Read (System.Collections.ICollection collection)
	{
		Logger.Log ("****************** Read **********************");

		Dictionary<string, object> dict = collection as Dictionary<string, object>;
		// Without a "total" key the counts keep their earlier values, zero after Awake, yet the
		// mission is still marked as read.
		if (dict != null && dict.ContainsKey("total")) {
			total = Convert.ToInt32 (dict ["total"]);
			remain = total;
			Logger.Log ("total = " + total);
		}

		isSet = true;

		Logger.Log ("****************************************");

		SetUI ();
	}

	public override object Write ()
	{
		if (!isSet) {
			return null;
		}

		Logger.Log ("****************** Write **********************");

		Dictionary<string, object> dict = new Dictionary<string, object> ();
		// Only total is saved; the next Read resets remain from it.
		dict ["total"] = total;

		Logger.Log ("total = " + total);

		Logger.Log ("****************************************");

		return dict;
	}
}
