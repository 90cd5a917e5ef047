/*
 * Fills one mission slot in a popup with a remaining-count label or a check mark, plus an icon
 * chosen from the mission type and the objective's category. SetMissionInfo is the only entry
 * point. It first hides every icon and then turns on only the ones the type needs, so an icon from
 * an earlier call does not linger. After each sprite-name change, MakePixelPerfect resizes that
 * NGUI sprite to its image.
 */
using UnityEngine;

public class MissionItem : MonoBehaviour
{
	/// <summary>
	/// Shown in place of _labelCount once the remaining count is zero or below.
	/// </summary>
	public GameObject	_check;
    public GameObject   _plus;
	/// <summary>
	/// _spriteLHS and _spriteRHS show the two parts of a HyperClear combination with _plus between
	/// them; _spriteSingle shows one-part icons.
	/// </summary>
	public UISprite		_spriteLHS;
    public UISprite		_spriteRHS;
    public UISprite		_spriteSingle;
	public UISprite		_spriteBoss;
    public UISprite     _spriteChainman;
	public UILabel 		_labelCount;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	/// <summary>
	/// Clears every inspector reference when the component is destroyed.
	/// </summary>
	void OnDestroy ()
	{
		_check 			= null;
		_spriteLHS 		= null;
        _spriteRHS      = null;
        _spriteSingle   = null;
		_spriteBoss		= null;
        _spriteChainman = null;
		_labelCount 	= null;
        _plus           = null;
	}
	
	/// <summary>
	/// type decides both where the count comes from and which icon appears. obj supplies the
	/// remaining count and a category integer, which is cast to a different enum for each type
	/// (Category, Equipment, Egg.EGG_CATEGORY, HyperCategory).
	/// </summary>
	public void SetMissionInfo (MissionType type, Mission.Objective obj)
	{
		_plus.SetActive(false);
        _spriteSingle.gameObject.SetActive(false);
        _spriteLHS.gameObject.SetActive(false);
        _spriteRHS.gameObject.SetActive(false);
		_spriteBoss.gameObject.SetActive(false);
        _spriteChainman.gameObject.SetActive(false);

		// JellyClear ignores obj.count and reads the static BaseHold.jellyCount, so every
		// JellyClear slot shows the same number.
		if ( type == MissionType.JellyClear )
		{
			if ( BaseHold.jellyCount > 0 )
			{
				_labelCount.gameObject.SetActive(true);
				_labelCount.text = BaseHold.jellyCount.ToString();
				_check.SetActive(false);
			}
			else
			{
				_labelCount.gameObject.SetActive(false);
				_check.SetActive(true);
			}
		}
		else
		{
			// A count of zero or less counts as done: obj.count 3 shows "3", while obj.count 0
			// hides the label and shows the check.
			if ( obj.count > 0 )
			{
				_labelCount.gameObject.SetActive(true);
				_labelCount.text = obj.count.ToString();
				_check.SetActive(false);
			}
			else
			{
				_labelCount.gameObject.SetActive(false);
				_check.SetActive(true);
			}
		}
		
		switch ( type )
		{
        case MissionType.BlockClear:
            _spriteSingle.gameObject.SetActive(true);
            // A category outside these seven values gets an empty sprite name, but the sprite
            // stays active.
            switch ( (Category)(obj.category) )
            {
            case Category.Yellow:   _spriteSingle.spriteName = "block_01";                      break;
            case Category.Brown:    _spriteSingle.spriteName = "block_02";                      break;
            case Category.Green:    _spriteSingle.spriteName = "block_03";                      break;
            case Category.Blue:     _spriteSingle.spriteName = "block_04";                      break;
            case Category.White:    _spriteSingle.spriteName = "block_05";                      break;
            case Category.Pink:     _spriteSingle.spriteName = "block_06";                      break;
            case Category.Red:      _spriteSingle.spriteName = "block_07";                      break;
            default:                _spriteSingle.spriteName = string.Empty;                    break;
            }
            _spriteSingle.MakePixelPerfect();
            break;
		
		case MissionType.JellyClear:
			_spriteSingle.gameObject.SetActive(true);
			_spriteSingle.spriteName = "blocks_remove_01";
			_spriteSingle.MakePixelPerfect();
			break;
			
		// Boss missions use the separate _spriteBoss with one fixed sprite, whatever the category.
		case MissionType.BossClear :
			_spriteBoss.gameObject.SetActive(true);
			_spriteBoss.spriteName = "Event05_Block00";
			_spriteBoss.MakePixelPerfect();
			break;
			
		case MissionType.CakeMove :
			_spriteSingle.gameObject.SetActive(true);
			switch ( (Equipment)(obj.category))
			{
			case Equipment.CupCake1:	_spriteSingle.spriteName	= "block_key_001";		break;
			case Equipment.CupCake2:	_spriteSingle.spriteName	= "block_key_002";		break;
			case Equipment.CupCake3:	_spriteSingle.spriteName	= "block_key_003";		break;
            default:                    _spriteSingle.spriteName    = string.Empty;         break;
			}
			_spriteSingle.MakePixelPerfect();
			break;

		case MissionType.EggClear :
			_spriteSingle.gameObject.SetActive(true);
			switch ( (Egg.EGG_CATEGORY)(obj.category))
			{
			case Egg.EGG_CATEGORY.SALLY:	_spriteSingle.spriteName	= "EggSally";		break;
			case Egg.EGG_CATEGORY.EDWARD:	_spriteSingle.spriteName	= "EggEdward";		break;
            case Egg.EGG_CATEGORY.LEONARD:	_spriteSingle.spriteName	= "EggLeonard";		break;
            default:                        _spriteSingle.spriteName    = string.Empty;     break;
			}
			_spriteSingle.MakePixelPerfect();
			break;
			
		case MissionType.HyperClear :
			switch ( (HyperCategory)(obj.category))
			{
			case HyperCategory.Four :
				_spriteSingle.gameObject.SetActive(true);
                _spriteSingle.spriteName = "block_stripes";
                _spriteSingle.MakePixelPerfect();
				break;
				
			case HyperCategory.T :
				_spriteSingle.gameObject.SetActive(true);
                _spriteSingle.spriteName = "block_flower";
                _spriteSingle.MakePixelPerfect();
				break;
				
			case HyperCategory.I :
				_spriteSingle.gameObject.SetActive(true);
                _spriteSingle.spriteName = "block_item_rainbow";
                _spriteSingle.MakePixelPerfect();
				break;
				
			case HyperCategory.CombFF :
                _plus.SetActive(true);
				_spriteLHS.gameObject.SetActive(true);
                _spriteRHS.gameObject.SetActive(true);
				_spriteLHS.spriteName = "block_stripes";
                _spriteRHS.spriteName = "block_stripes";
                _spriteLHS.MakePixelPerfect();
                _spriteRHS.MakePixelPerfect();
				break;
				
			case HyperCategory.CombFT :
                _plus.SetActive(true);
				_spriteLHS.gameObject.SetActive(true);
                _spriteRHS.gameObject.SetActive(true);
				_spriteLHS.spriteName = "block_stripes";
                _spriteRHS.spriteName = "block_flower";
                _spriteLHS.MakePixelPerfect();
                _spriteRHS.MakePixelPerfect();
				break;
				
			case HyperCategory.CombFI :
                _plus.SetActive(true);
				_spriteLHS.gameObject.SetActive(true);
                _spriteRHS.gameObject.SetActive(true);
				_spriteLHS.spriteName = "block_stripes";
                _spriteRHS.spriteName = "block_item_rainbow";
                _spriteLHS.MakePixelPerfect();
                _spriteRHS.MakePixelPerfect();
				break;
				
			case HyperCategory.CombLX :
                _plus.SetActive(true);
				_spriteLHS.gameObject.SetActive(true);
                _spriteRHS.gameObject.SetActive(true);
				_spriteLHS.spriteName = "block_flower";
                _spriteRHS.spriteName = "block_flower";
                _spriteLHS.MakePixelPerfect();
                _spriteRHS.MakePixelPerfect();
				break;
				
			case HyperCategory.CombLI :
                _plus.SetActive(true);
				_spriteLHS.gameObject.SetActive(true);
                _spriteRHS.gameObject.SetActive(true);
                _spriteLHS.spriteName = "block_flower";
                _spriteRHS.spriteName = "block_item_rainbow";
                _spriteLHS.MakePixelPerfect();
                _spriteRHS.MakePixelPerfect();
				break;
				
			case HyperCategory.CombII :
                _plus.SetActive(true);
				_spriteLHS.gameObject.SetActive(true);
                _spriteRHS.gameObject.SetActive(true);
                _spriteLHS.spriteName = "block_item_rainbow";
                _spriteRHS.spriteName = "block_item_rainbow";
                _spriteLHS.MakePixelPerfect();
                _spriteRHS.MakePixelPerfect();
				break;
				
			default:
				break;
			}
			break;

        // Only the visibility changes here; the sprite name of _spriteChainman is not touched.
        case MissionType.ChainmanClear :
            _spriteChainman.gameObject.SetActive(true);
            break;

		// Other types, such as GoalScore, end with no icon, only the label or the check.
		default :
			break;
		}
	}
}
