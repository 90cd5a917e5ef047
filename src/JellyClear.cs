/*
 * Mission that is complete when the static jelly counter on BaseHold reaches zero; it keeps no
 * objectives of its own. Achieve only refreshes the jelly count shown in the game UI and always
 * returns false. Read ignores its data and just applies the grade UI, and Write saves nothing.
 */
using System.Collections.Generic;

public class JellyClear : Mission
{
    void Start()
    {
		
	}
    
	public override bool Achieve(int category, int count)
	{
		UpdateUI();
		return false;
	}

	public override bool IsAchieved(StageControl control)
	{
		if (BaseHold.jellyCount > 0)
		{
			return false;
		}
		return true;
	}

    #region Mission Virtual Implementation

    public override void SetUI()
    {
		_gameUI.SetGrade( _scoreboard.gradePointOne, _scoreboard.gradePointTwo, _scoreboard.gradePointThree );
		_gameUI.SetMissionType( MissionType.JellyClear );
    }

    public override void ShowMissionInfo(System.Action next)
    {
		if (LobbyUIControl.instance)
		{
			// A null objective list is passed because this mission has no objectives to show.
			LobbyUIControl.instance.ShowMissionPopup(MissionType.JellyClear, null, next);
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
			LobbyUIControl.instance.ShowContinuePopup(MissionType.JellyClear, null, msg);
		}
	}

    public override void UpdateUI()
    {
		_gameUI.SetMissionChoco( BaseHold.jellyCount );
    }

    public override void Read(System.Collections.ICollection collection)
    {
		Logger.Log("Read = " + BaseHold.jellyCount);

		SetUI();
    }
    /// <summary>
    /// Scoreboard.WriteMission stores this null under the JellyClear key.
    /// </summary>
    public override object Write()
    {
        return null;
    }

    #endregion
}
