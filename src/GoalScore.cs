/*
 * Tracks a target score. UpdateScore stores each new total and refreshes the display. IsAchieved
 * needs the score to reach the target and the control's turn count to be zero. Achieve always
 * returns false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Lpp;
using UnityEngine;

public class GoalScore : Mission
{
	private SecInt _score;
	private SecInt _dest;

	public int score {
		get { return _score; }
		set { _score = value; }
	}

	public int dest {
		get { return _dest; }
		set { _dest = value; }
	}

	/// <summary>
	/// Starts at score 0 and target 5000 until SetUI replaces the target.
	/// </summary>
	private void Awake ()
	{
		_score = new SecInt (0);
		_dest = new SecInt (5000);
	}

	public override void OnDestroy ()
	{
		base.OnDestroy ();
		_score = null;
		_dest = null;
	}

	private void Start ()
	{
		
	}

	public override bool Achieve (int category, int count)
	{
		return false;
	}

	public override bool IsAchieved (StageControl control)
	{
		// Both conditions must hold: reaching the target with turns left is not success, and
		// neither is running out of turns short of it.
		return (score >= dest) && (control.turn == 0);
	}

	public override void SetUI ()
	{
		// The target becomes the first grade point. Read calls SetUI after reading "score", so
		// this overrides the loaded value.
		dest = _scoreboard.gradePointOne;
		_gameUI.SetGrade (_scoreboard.gradePointOne, _scoreboard.gradePointTwo, _scoreboard.gradePointThree);
		_gameUI.SetMissionType (MissionType.GoalScore);
	}

	public override void ShowMissionInfo (Action next)
	{
		if (LobbyUIControl.instance) {
			// This mission passes no objective list to the popup.
			LobbyUIControl.instance.ShowMissionPopup (MissionType.GoalScore, null, next);
		} else if (next != null) {
			next ();
		}
	}

	public override void ShowContinuePopup (RES_V130_GetGameGoodsListByItemType msg)
	{
		if (LobbyUIControl.instance) {
			LobbyUIControl.instance.ShowContinuePopup (MissionType.GoalScore, null, msg);
		}
	}

	public override void UpdateScore (int curScore)
	{
		base.UpdateScore (curScore);
		score = curScore;
		UpdateUI ();
	}

	public override void UpdateUI ()
	{
		_gameUI.SetMissionScore (score, dest);
	}

	public override void Read (System.Collections.ICollection collection)
	{
		Dictionary<string, object> dict = collection as Dictionary<string, object>;
		if (dict != null && dict.ContainsKey("score")) {
			dest = Convert.ToInt32 (dict ["score"]);
		}

		SetUI ();
	}

	public override object Write ()
	{
		Dictionary<string, object> dict = new Dictionary<string, object> ();
		// Only the target is saved.
		dict ["score"] = dest;

		return dict;
	}
}
