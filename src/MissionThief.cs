/*
 * Shows thief-mission progress as caught/total and switches between the normal and event thief art
 * by objective category. GetGoalPosition returns the world position of _sprite and ignores both
 * arguments.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionThief : MonoBehaviour
{
	[SerializeField]
	private GameObject			_normal;
	[SerializeField]
	private GameObject			_event;
	[SerializeField]
	private SpriteText			_remainThief;
	[SerializeField]
	private PackedSprite		_sprite;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnDestroy ()
	{
		_normal			= null;
		_event			= null;
		_remainThief	= null;
		_sprite			= null;
	}
	
	public void SetMissionThief (List<Mission.Objective> list)
	{
		int 	count		= 0;
		int 	count2		= 0;
		
		foreach ( Mission.Objective obj in list )
		{
			// An objective with initCount 0 adds nothing and does not touch either panel. Among
			// the others, the last one decides which panel shows, since each case overwrites the
			// panel state.
			if ( obj.initCount > 0 )
			{
				count 	+= obj.count;
				count2 	+= obj.initCount;
				
				switch ((ThiefCategory)(obj.category))
				{
				case ThiefCategory.ThiefA:
				case ThiefCategory.ThiefB:
				case ThiefCategory.ThiefC:
					if ( _normal.activeSelf == false )
					{
						_normal.SetActive(true);
					}
					
					if ( _event.activeSelf == true )
					{
						_event.SetActive(false);
					}
					break;
					
				case ThiefCategory.ThiefD:
				case ThiefCategory.ThiefE:
				case ThiefCategory.ThiefF:
					if ( _normal.activeSelf == true )
					{
						_normal.SetActive(false);
					}
					
					if ( _event.activeSelf == false )
					{
						_event.SetActive(true);
					}
					break;
				}
			}
		}
		// An empty list gives "0/0".
		_remainThief.Text = (count2 - count) + "/" + count2;
	}
	
	public Vector3	GetGoalPosition (MissionType type, int index)
	{
		return this._sprite.transform.position;
	}
}
