/*
 * Mission whose objectives are counts to remove for each ThiefCategory. Read loads each objective
 * with its threshold as both the starting and the remaining count, then applies the grade UI.
 * Achieve lowers the first objective with the reported category and redraws the thief panel, and
 * IsAchieved is true once no count is above zero. Unlike HyperClear, it awards no points and
 * matches categories as given, without grouping.
 */
using System.Collections.Generic;


public class ThiefClear : Mission
{
	public ThiefClear()
	{
		Logger.Log("ThiefClear Create");
	}
	
	public override bool Achieve(int category, int count)
	{
		if (_objectives == null)
		{
			Logger.LogError("Objective is null, please check ThiefClear mission setting.");
			return false;
		}

		foreach (var objective in _objectives)
		{
			if( objective.category == category )
			{
				// A count of zero or less removes one. For example, with 5 remaining, Achieve(cat,
				// 3) leaves 2; a second Achieve(cat, 3) gives -1, which is clamped to 0.
				objective.count -= (count>0) ? count : 1;

                if( objective.count < 0 )
				{
                    objective.count = 0;
                }

                // The panel is redrawn on every matching call, even when the count was already 0.
                UpdateUI();

                return true;
			}
		}
		return false;
	}

	public override bool IsAchieved(StageControl control)
	{
		if (_objectives == null)
		{
			Logger.LogError("Objective is null, please check ThiefClear mission setting.");
			return true;
		}

		foreach (var objec in _objectives)
		{
			if (objec.count > 0)
			{
				return false;
			}
		}

		return true;
	}

    #region Mission Virtual Implementation

    public override void SetUI()
    {
        _gameUI.SetGrade( _scoreboard.gradePointOne, _scoreboard.gradePointTwo, _scoreboard.gradePointThree );
		_gameUI.SetMissionType( MissionType.ThiefClear );
    }

    public override void ShowMissionInfo(System.Action next)
    {
		if (LobbyUIControl.instance)
		{
			LobbyUIControl.instance.ShowMissionPopup(MissionType.ThiefClear, _objectives, next);
		}
		else if (next != null)
		{
			next();
		}
    }

	public override void ShowContinuePopup(RES_V130_GetGameGoodsListByItemType msg)
	{
		if (LobbyUIControl.instance)
		{
			LobbyUIControl.instance.ShowContinuePopup(MissionType.ThiefClear, _objectives, msg);
		}
	}

    public override void UpdateUI()
    {
        if (_objectives == null)
        {
            Logger.LogError("Objective is null, please check ThiefClear mission setting.");
            return;
        }

        _gameUI.SetMissionThief( _objectives );
    }

    public override void Read(System.Collections.ICollection collection)
    {
		Logger.Log("Read");
        var data = collection as List<object>;
        if (data == null)
        {
            Logger.LogError("Objective is null, please check ThiefClear mission setting.");
            return;
        }

        // Earlier objectives are dropped, so a repeated Read replaces the list rather than adding
        // to it.
        if (_objectives != null)
        {
            _objectives.Clear();
            _objectives = null;
        }

        _objectives = new List<Objective>();
        // Each entry must be a Dictionary<string, object> holding a numeric threshold and the name
        // of a ThiefCategory member; any other element type makes the foreach cast throw.
        foreach (Dictionary<string, object> item in data)
        {
            var objective = new Objective();
            // initCount keeps the starting value while count is lowered during play.
            objective.initCount = System.Convert.ToInt32( item["threshold"] );
			objective.count = objective.initCount;

            objective.category = (int)EnumHelper.Parse( typeof(ThiefCategory), (string)item["category"] );
            
            _objectives.Add(objective);
        }

        SetUI();
    }
    public override object Write()
    {
        var ret = new List<object>();

        if (_objectives == null)
        {
            Logger.LogError("Objective is null, please check ThiefClear mission setting.");
            return null;
        }

        foreach (var item in _objectives)
        {
            var obj = new Dictionary<string, object>();
            // The remaining count is saved under threshold, which Read takes as both the starting
            // and the remaining count.
            obj["threshold"] = item.count;
            obj["category"] = (ThiefCategory)item.category;

            ret.Add(obj);
        }

        return ret;
    }

    #endregion
}
