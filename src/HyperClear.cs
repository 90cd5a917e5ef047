/*
 * Tracks a mission whose objectives count special-block matches by category. Achieve maps the
 * reported category to its group with GetCategory, lowers the first objective in that group by
 * one, awards 100 points through the shared Scoreboard and refreshes the mission panel. IsAchieved
 * reports completion once every objective count is zero or less. Read builds the objectives from a
 * list of threshold/category dictionaries and then calls SetUI, and Write produces the same list
 * shape from the current counts.
 */
using System.Collections.Generic;


public class HyperClear : Mission
{
	
	void Start()
	{
	}

    public static HyperCategory GetCategory(HyperCategory category)
    {
        HyperCategory ret = HyperCategory.Normal;

        switch (category)
        {
            case HyperCategory.Four:
                ret = HyperCategory.Four;
                break;
            case HyperCategory.FourAsc:
                ret = HyperCategory.Four;
                break;
            case HyperCategory.FourDsc:
                ret = HyperCategory.Four;
                break;
            case HyperCategory.FourVrt:
                ret = HyperCategory.Four;
                break;
            case HyperCategory.FourDia:
                ret = HyperCategory.Four;
                break;

            case HyperCategory.L:
                ret = HyperCategory.T;
                break;
            case HyperCategory.T:
                ret = HyperCategory.T;
                break;
            case HyperCategory.X:
                ret = HyperCategory.T;
                break;

            case HyperCategory.I:
                ret = HyperCategory.I;
                break;

            //Fours => Fours
            case HyperCategory.CombFF:
                ret = HyperCategory.CombFF;
                break;
            //Fours => Tees(L, T, X)
            case HyperCategory.CombFL:
                ret = HyperCategory.CombFT;
                break;
            case HyperCategory.CombFT:
                ret = HyperCategory.CombFT;
                break;
            case HyperCategory.CombFX:
                ret = HyperCategory.CombFT;
                break;
            //Fours => I
            case HyperCategory.CombFI:
                ret = HyperCategory.CombFI;
                break;

            //Tees => Tees
            case HyperCategory.CombLL:
                ret = HyperCategory.CombLX;
                break;
            case HyperCategory.CombLT:
                ret = HyperCategory.CombLX;
                break;
            case HyperCategory.CombLX:
                ret = HyperCategory.CombLX;
                break;
            //Tees => I
            case HyperCategory.CombLI:
                ret = HyperCategory.CombLI;
                break;

            case HyperCategory.CombTT:
                ret = HyperCategory.CombLX;
                break;
            case HyperCategory.CombTX:
                ret = HyperCategory.CombLX;
                break;
            //Tees => I
            case HyperCategory.CombTI:
                ret = HyperCategory.CombLI;
                break;

            case HyperCategory.CombXX:
                ret = HyperCategory.CombLX;
                break;
            //Tees => I
            case HyperCategory.CombXI:
                ret = HyperCategory.CombLI;
                break;

            case HyperCategory.CombII:
                ret = HyperCategory.CombII;
                break;
        }

        return ret;
    }

	public override bool Achieve(int category, int count)
	{
        // Because the category is normalised first, an objective matches only when its stored
        // category is one of the group values GetCategory returns.
        category = (int)GetCategory((HyperCategory)category);

		if (_objectives == null)
		{
			Logger.LogError("Objective is null, please check HyperClear mission setting.");
			return false;
		}

		// Only the first objective with a matching category is changed. The count argument is
		// ignored, and each call removes exactly one.
		foreach (var objective in _objectives)
		{
			if( objective.category == category )
			{
                objective.count--;

                // A count already at 0 drops to -1 and is set back to 0 with no points, yet the
                // call still returns true. For example, a count of 1 becomes 0 and records 100;
                // the next call gives -1, which is reset to 0, and records nothing.
                if (objective.count < 0)
                {
                    objective.count = 0;
                }
                else
                {
                    _scoreboard.Record(100);
                    UpdateUI();
                }

				return true;
			}
		}
		return false;
	}

	public override bool IsAchieved(StageControl control)
	{
		if (_objectives == null)
		{
			Logger.LogError("Objective is null, please check HyperClear mission setting.");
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
		_gameUI.SetMissionType( MissionType.HyperClear );
    }

    public override void ShowMissionInfo(System.Action next)
    {
		// Without a lobby UI instance, the callback runs at once so the caller's sequence still
		// continues.
		if (LobbyUIControl.instance)
		{
			LobbyUIControl.instance.ShowMissionPopup(MissionType.HyperClear, _objectives, next);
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
			LobbyUIControl.instance.ShowContinuePopup(MissionType.HyperClear, _objectives, msg);
		}
	}

    public override void UpdateUI()
    {
        _gameUI.SetMissionBlock( MissionType.HyperClear, _objectives );
    }

    public override void Read(System.Collections.ICollection collection)
    {
        var data = collection as List<object>;
        if (data == null)
        {
            Logger.LogError("Objective is null, please check HyperClear mission setting.");
            return;
        }

        // Any earlier objectives are dropped, so a repeated Read replaces the list rather than
        // adding to it.
        if (_objectives != null)
        {
            _objectives.Clear();
            _objectives = null;
        }

        _objectives = new List<Objective>();
        // Each entry must be a Dictionary<string, object> holding a numeric threshold and a
        // category string that names a HyperCategory member; any other element type makes the
        // foreach cast throw. initCount is left at its default of 0 here.
        foreach (Dictionary<string, object> item in data)
        {
            var objective = new Objective();
            objective.count = System.Convert.ToInt32( item["threshold"] );
            objective.category = (int)EnumHelper.Parse( typeof(HyperCategory), (string)item["category"] );
            
            _objectives.Add(objective);
        }

        // SetUI shows the scoreboard's grade points, so they need to be set before Read is called;
        // Scoreboard.ReadMission sets them in that order.
        SetUI();
    }
    public override object Write()
    {
        var ret = new List<object>();

        if (_objectives == null)
        {
            Logger.LogError("Objective is null, please check HyperClear mission setting.");
            return null;
        }

        foreach (var item in _objectives)
        {
            var obj = new Dictionary<string, object>();
            // The remaining count is written under threshold, the key that Read takes as the
            // starting count.
            obj["threshold"] = item.count;
            obj["category"] = (HyperCategory)item.category;

            ret.Add(obj);
        }

        return ret;
    }

    #endregion
}
