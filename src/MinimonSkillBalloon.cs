/*
 * Shows a minimon's skill description, plus its comment on a second line when it has one, and
 * keeps the callback for the button handler. If the minimon is unknown, the callback runs at once
 * and nothing is stored.
 */
using UnityEngine;

public class MinimonSkillBalloon : MonoBehaviour
{
	[SerializeField]
	private UILabel _labelComment;

	private System.Action _next;

	public void ShowSkillDesc(int minimonId, System.Action next)
	{
		var minimonInfo = LPGameData.instance.GetMinimon( minimonId );
		if( minimonInfo != null )
		{
			_next = next;
			
			string comment = minimonInfo.GetComment();
			if( string.IsNullOrEmpty( comment ) )
			{
				_labelComment.text = string.Format( "[ff0000]{0} : {1}", Localization.Get("lobby_minimon_skill"), minimonInfo.GetFirstSkillDesc(LPGameData.MinimonDescType.Gacha) );
			}
			else
			{
				_labelComment.text = string.Format( "[ff0000]{0} : {1}\n[832d12]{2}", Localization.Get("lobby_minimon_skill"), minimonInfo.GetFirstSkillDesc(LPGameData.MinimonDescType.Gacha), minimonInfo.GetComment() );
			}
							
		}
		else if( next != null )
		{
			next();
		}
	}

	public void OnDestroy()
	{
		_labelComment = null;
		_next = null;
	}

	/// <summary>
	/// The callback is not cleared after the call, so each click runs it again.
	/// </summary>
	public void OnButtonClicked()
	{
		if( _next != null )
		{
			_next();
		}
	}
}
