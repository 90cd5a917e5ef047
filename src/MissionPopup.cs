/*
 * Builds the mission-intro popup, which closes itself 2.3 seconds after InitPopup. SetMissionItem
 * picks the header panel and caption from the mission type. For list-based missions other than
 * thief ones, it then spawns up to four MissionItem slots from the _missionItem prefab, lays them
 * out in a row and keeps them in _lstMission. RemoveMissionItem destroys those slots. It runs at
 * the start of each SetMissionItem call and again in OnDestroy, so repeated calls replace the
 * slots instead of stacking them.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionPopup : LPCommonPopup
{
	public GameObject 				_imageBrown;
    public GameObject               _imagePirate;
	public GameObject				_missionItem;
	public GameObject				_missionBlock;
	public GameObject				_missionChoco;
	public GameObject				_missionScore;
	public GameObject				_missionCupCake;
	public GameObject				_missionEgg;
	public GameObject				_missionThief;
    public GameObject               _missionThiefEvent;
	public GameObject				_missionBoss;
	
	public UILabel					_labelScore;
	public UILabel					_labelBoss;
	public UILabel					_labelBlock;
	public UILabel					_labelThief;
	public UILabel					_labelThiefEvent;
	
	/// <summary>
	/// Slots spawned by the last SetMissionItem call; RemoveMissionItem destroys and empties them.
	/// </summary>
	private List<MissionItem>		_lstMission = new List<MissionItem>();

	// Use this for initialization
	public void InitPopup ()
	{
		// Invoke finds the method by this string, so renaming OnCloseMissionPopup without updating
		// the string stops the auto-close.
		Invoke("OnCloseMissionPopup", 2.3f);
	}
	
	public void OnCloseMissionPopup ()
	{
		OnClosePopupButtonClicked();
	}
	
	public override void OnDestroy ()
	{
		base.OnDestroy();
		
		RemoveMissionItem();
		
		_imageBrown		= null;
        _imagePirate    = null;
		_missionItem 	= null;
		_missionBlock 	= null;
		_missionChoco 	= null;
		_missionScore 	= null;
		_missionCupCake	= null;
		_missionEgg		= null;
		_missionThief	= null;
        _missionThiefEvent  = null;
		_missionBoss 	= null;
		_labelScore 	= null;
		_labelBoss 		= null;
		_labelBlock 	= null;
		_labelThief 	= null;
		_labelThiefEvent    = null;
	}
	
	public void RemoveMissionItem ()
	{
		if ( _lstMission == null )
		{
			return;
		}
		
		foreach ( MissionItem item in _lstMission )
		{
			// An entry whose object is already destroyed compares equal to null under Unity's
			// overloaded operator, so it is skipped.
			if ( item != null )
			{
				Destroy(item.gameObject);
			}
		}
		
		_lstMission.Clear();
	}
	
	/// <summary>
	/// A null list reaches only the GoalScore and JellyClear panels. With a non-null list, those
	/// two types fall through to the generic block branch instead.
	/// </summary>
	public void SetMissionItem (MissionType type, List<Mission.Objective> list)
	{
		RemoveMissionItem();

        // Treasure mode shows _imagePirate; every other mode shows _imageBrown.
        bool    isPirate    = (LPCommon.instance.GetGameMode() == GameMode.Treasure);
        _imageBrown.SetActive(!isPirate);
        _imagePirate.SetActive(isPirate);

        if ( list != null )
		{
            // Thief missions show a progress fraction in their own panel and spawn no MissionItem
            // slots.
            if ( type == MissionType.ThiefClear )
            {
                _missionChoco.SetActive(false);
                _missionScore.SetActive(false);
                _missionBlock.SetActive(false);
                _missionCupCake.SetActive(false);
                _missionEgg.SetActive(false);
                _missionBoss.SetActive(false);
                _missionThief.SetActive(false);
                _missionThiefEvent.SetActive(false);

                // Totals are summed over all objectives. For example, counts 2 and 1 with
                // initCounts 5 and 3 give 3 remaining of 8, shown as "5/8".
                int     countRemain = 0;
                int     countTotal = 0;
                foreach( Mission.Objective obj in list )
                {
                    countRemain += obj.count;
                    countTotal += obj.initCount;
                }

                foreach( Mission.Objective obj in list )
                {
                    // Because of the break below, only the first objective's category picks the
                    // normal or the event thief panel.
                    switch ( (ThiefCategory)( obj.category ) )
                    {
                    case ThiefCategory.ThiefA:
                    case ThiefCategory.ThiefB:
                    case ThiefCategory.ThiefC:
                        _missionThief.SetActive(true);
                        _labelThief.text        = (countTotal - countRemain) + "/" + countTotal;
                        break;

                    case ThiefCategory.ThiefD:
                    case ThiefCategory.ThiefE:
                    case ThiefCategory.ThiefF:
                        _missionThiefEvent.SetActive(true);
                        _labelThiefEvent.text   = (countTotal - countRemain) + "/" + countTotal;
                        break;
                    }
                    
                    break;  //Thief Count 는 무조건 한개 상황.
                }
            }
            else
            {
                if ( type == MissionType.CakeMove )
                {
                    _missionBlock.SetActive(false);
                    _missionCupCake.SetActive(true);
                    _missionEgg.SetActive(false);
                    _missionBoss.SetActive(false);
                    _missionThief.SetActive(false);
                    _missionThiefEvent.SetActive(false);
                }
                else if ( type == MissionType.EggClear )
                {
                    _missionBlock.SetActive(false);
                    _missionCupCake.SetActive(false);
                    _missionEgg.SetActive(true);
                    _missionBoss.SetActive(false);
                    _missionThief.SetActive(false);
                    _missionThiefEvent.SetActive(false);
                }
                else if ( type == MissionType.BossClear )
                {
                    // Sally is the fallback when the list is empty; otherwise the first
                    // objective's category picks the caption.
                    BossCategory    bossType  = BossCategory.Sally;
                    foreach( Mission.Objective obj in list )
                    {
                        bossType = (BossCategory)(obj.category);
                        break;
                    }

                    switch ( bossType )
                    {
                    // Star and Ninja reuse Sally's caption key, and any unlisted category leaves
                    // _labelBoss unchanged.
                    case BossCategory.Sally:    _labelBoss.text = Localization.Get("game_pop_mission_event1");       break;
                    case BossCategory.Brown:    _labelBoss.text = Localization.Get("game_pop_mission_event5");       break;
                    case BossCategory.Edward:   _labelBoss.text = Localization.Get("game_pop_mission_event2");       break;
                    case BossCategory.Moon:     _labelBoss.text = Localization.Get("game_pop_mission_event3");       break;
                    case BossCategory.Cony:     _labelBoss.text = Localization.Get("game_pop_mission_event4");       break;
                    case BossCategory.Star:     _labelBoss.text = Localization.Get("game_pop_mission_event1");       break;
                    case BossCategory.Ninja:    _labelBoss.text = Localization.Get("game_pop_mission_event1");       break;
                    default:                    break;
                    }

                    _missionBlock.SetActive(false);
                    _missionCupCake.SetActive(false);
                    _missionEgg.SetActive(false);
                    _missionBoss.SetActive(true);
                    _missionThief.SetActive(false);
                    _missionThiefEvent.SetActive(false);
                }
				else if ( type == MissionType.HyperClear )
				{
					// This starts as true, so an empty list also gets the "cross" caption. Any
					// objective whose category lacks the 8192 bit switches to the generic block
					// caption.
					bool	isItemBlockOnly = true;
					foreach( Mission.Objective obj in list )
					{
						if ( (obj.category & 8192) != 8192 )
						{
							isItemBlockOnly	= false;
							break;
						}
					}

					if ( isItemBlockOnly )
					{
						_labelBlock.text = Localization.Get("game_pop_mission_cross");
					}
					else
					{
						_labelBlock.text = Localization.Get("game_pop_mission_block");
					}

					_missionBlock.SetActive(true);
					_missionCupCake.SetActive(false);
					_missionEgg.SetActive(false);
					_missionBoss.SetActive(false);
					_missionThief.SetActive(false);
                    _missionThiefEvent.SetActive(false);
				}
                else if ( type == MissionType.ChainmanClear )
                {
                    _labelBlock.text = Localization.Get("lobby_mission_chainman");
					_missionBlock.SetActive(true);
					_missionCupCake.SetActive(false);
					_missionEgg.SetActive(false);
					_missionBoss.SetActive(false);
					_missionThief.SetActive(false);
                    _missionThiefEvent.SetActive(false);
                }
				else
				{
					_labelBlock.text = Localization.Get("game_pop_mission_block");
					_missionBlock.SetActive(true);
					_missionCupCake.SetActive(false);
					_missionEgg.SetActive(false);
					_missionBoss.SetActive(false);
					_missionThief.SetActive(false);
                    _missionThiefEvent.SetActive(false);
				}
					
				_missionChoco.SetActive(false);
				_missionScore.SetActive(false);
				
				// separate is the x of the first slot and count is the step between slots, which
				// centres the row on x = 0. Two items sit at -60 and 60; three at -110, 0 and 110;
				// four at -135, -45, 45 and 135. Any other list size keeps both values at 0, so
				// the slots stack at x = 0.
				int 	count		= 0;
				int 	separate 	= 0;

				int		listCount	= list.Count;
				
				switch ( listCount )
				{
				case 1:
					separate 	= 0;
					count 		= 0;
					break;
					
				case 2:
					separate 	= -60;
					count 		= 120;
					break;
					
				case 3:
					separate 	= -110;
					count 		= 110;
					break;
					
				case 4:
					separate 	= -135;
					count 		= 90;
					break;
				
				default:
					break;
				}
				
				Vector3		initPos;
				// Boss missions place the row 20 units lower, at y -70 instead of -50.
				if ( type != MissionType.BossClear )
				{
					initPos = new Vector3(separate, -50, 0 );
				}
				else
				{
					initPos = new Vector3(separate, -70, 0 );
				}
				
				int 		index = 0;
				foreach( Mission.Objective obj in list )
				{
					// NGUITools.AddChild instantiates the _missionItem prefab as a child of
					// _popup. If the prefab lacks a MissionItem component, GetComponent returns
					// null and SetMissionInfo throws.
					GameObject go 		= NGUITools.AddChild(_popup.gameObject, _missionItem);
					go.transform.localPosition  = initPos;
					initPos.x 					+= count;
						
					MissionItem		item		= go.GetComponent<MissionItem>();
                    item.SetMissionInfo(type, obj);

					_lstMission.Add(item);

					// index is checked before it is incremented, so the loop stops after the
					// fourth slot, matching the four layouts above.
					if ( index == 3 )
						break;
					
					index++;
				}
			}
		}
		else if ( type == MissionType.GoalScore )
		{
			_missionBlock.SetActive(false);
			_missionCupCake.SetActive(false);
			_missionEgg.SetActive(false);
			_missionChoco.SetActive(false);
			_missionScore.SetActive(true);
			_missionBoss.SetActive(false);
			_missionThief.SetActive(false);
            _missionThiefEvent.SetActive(false);

			// Shows gradePointOne with group separators; for example, 12345 appears as "12,345"
			// under a culture that uses commas.
			_labelScore.text = string.Format("{0}", Scoreboard.instance.gradePointOne.ToString("n0"));
		}
		else if ( type == MissionType.JellyClear )
		{
			_missionBlock.SetActive(false);
			_missionCupCake.SetActive(false);
			_missionEgg.SetActive(false);
			_missionChoco.SetActive(true);
			_missionScore.SetActive(false);
			_missionBoss.SetActive(false);
			_missionThief.SetActive(false);
            _missionThiefEvent.SetActive(false);
		}
	}
}
