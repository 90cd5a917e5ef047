/*
 * Shows one mission goal icon with a count label. SetBlockItem chooses the visible sprites and
 * their frames from the mission type and category. SetCount switches between a number and a check
 * mark. GetGoalPosition returns this icon's world position only when asked for its own type and
 * category. MissionBlock creates these items and routes goal lookups through them.
 */
using UnityEngine;

public class BlockItem : MonoBehaviour {
	[SerializeField]
	private PackedSprite _spriteCombA;
	[SerializeField]
	private PackedSprite _spriteCombB;
	[SerializeField]
	private PackedSprite _spritePlus;
	
	[SerializeField]
	private PackedSprite _spriteSingle;
	[SerializeField]
	private PackedSprite _spriteCheck;

	[SerializeField]
	private SpriteText	 _text;

	private string		 _aniName;
	public MissionType _type;
	public int			_category;

	private bool		 _comb;
	/// <summary>
	/// Switches between the single-icon layout and the two-icon-plus layout; _spriteSingle is
	/// always the inverse of the other three sprites.
	/// </summary>
	public bool comb{
		get{return _comb;}
		set{
			if (_comb != value){
				_comb = value;
				_spriteCombA.gameObject.SetActive(_comb);
				_spriteCombB.gameObject.SetActive(_comb);
				_spritePlus.gameObject.SetActive(_comb);
				_spriteSingle.gameObject.SetActive(!_comb);
			}
		}
	}

	// Use this for initialization
	void Start () {
		// The setter ignores unchanged values, so the default false never passes through it; this
		// applies the current state once so the prefab's own visibility doesn't linger.
		_spriteCombA.gameObject.SetActive (_comb);
		_spriteCombB.gameObject.SetActive (_comb);
		_spritePlus.gameObject.SetActive (_comb);
		_spriteSingle.gameObject.SetActive (!_comb);
	}
	
	void OnDestroy(){
		_spriteCombA = null;
		_spriteCombB = null;
		
		_spriteSingle = null;
		_spriteCheck = null;
		
		_spritePlus = null;

		_text = null;
	}

	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Returns Vector3.zero on any mismatch, which MissionBlock.GetGoalPosition reads as "try the
	/// next item".
	/// </summary>
	public Vector3 GetGoalPosition(MissionType type, int index){
		if (_type == type && index == _category){
			return transform.position;
		}

		return Vector3.zero;
	}

	/// <summary>
	/// Stores type and category for GetGoalPosition, then sets frames from the named animation.
	/// Mission types without a case keep their previous sprites and frames.
	/// </summary>
	public void SetBlockItem(MissionType type, int category){
		_type		= type;
		_category	= category;

		switch (type){
		case MissionType.BlockClear:
			comb = false;
			_spriteSingle.SetFrame ("Normal", category);
			break;

		case MissionType.CakeMove:
			comb = false;
			// Key frames are offset by 8, so category 8 shows frame 0 and category 9 shows frame
			// 1.
			_spriteSingle.SetFrame ("Key", category - 8);
			break;

		case MissionType.EggClear:
			comb = false;
			_spriteSingle.SetFrame ("Egg", category);
			break;

		case MissionType.HyperClear:
			// Single categories use frame 0 for Four, 2 for I, and 1 for L, T and X. Each Comb
			// case gives its two sprites the frames of its two parts, e.g. CombFI gives 0 and 2.
			switch ((HyperCategory)category){
			case HyperCategory.Four:
				comb = false;
				_spriteSingle.SetFrame ("Hyper", 0);
				break;

			case HyperCategory.I:
				comb = false;
				_spriteSingle.SetFrame ("Hyper", 2);
				break;

			case HyperCategory.L:
				comb = false;
				_spriteSingle.SetFrame ("Hyper", 1);
				break;
			
			case HyperCategory.T:
				comb = false;
				_spriteSingle.SetFrame ("Hyper", 1);
				break;

			case HyperCategory.X:
				comb = false;
				_spriteSingle.SetFrame ("Hyper", 1);
				break;

			case HyperCategory.CombFF:
				comb = true;
				_spriteCombA.SetFrame ("Hyper", 0);
				_spriteCombB.SetFrame ("Hyper", 0);
				break;
			
			case HyperCategory.CombFI:
				comb = true;
				_spriteCombA.SetFrame ("Hyper", 0);
				_spriteCombB.SetFrame ("Hyper", 2);
				break;

			case HyperCategory.CombFL:
				comb = true;
				_spriteCombA.SetFrame ("Hyper", 0);
				_spriteCombB.SetFrame ("Hyper", 1);
				break;

			case HyperCategory.CombFT:
				comb = true;
				_spriteCombA.SetFrame ("Hyper", 0);
				_spriteCombB.SetFrame ("Hyper", 1);
				break;

			case HyperCategory.CombFX:
				comb = true;
				_spriteCombA.SetFrame ("Hyper", 0);
				_spriteCombB.SetFrame ("Hyper", 1);
				break;

			case HyperCategory.CombII:
				comb = true;
				_spriteCombA.SetFrame ("Hyper", 2);
				_spriteCombB.SetFrame ("Hyper", 2);
				break;

			case HyperCategory.CombLI:
				comb = true;
				_spriteCombA.SetFrame ("Hyper", 1);
				_spriteCombB.SetFrame ("Hyper", 2);
				break;

			case HyperCategory.CombLL:
				comb = true;
				_spriteCombA.SetFrame ("Hyper", 1);
				_spriteCombB.SetFrame ("Hyper", 1);
				break;

			case HyperCategory.CombLT:
				comb = true;
				_spriteCombA.SetFrame ("Hyper", 1);
				_spriteCombB.SetFrame ("Hyper", 1);
				break;

			case HyperCategory.CombLX:
				comb = true;
				_spriteCombA.SetFrame ("Hyper", 1);
				_spriteCombB.SetFrame ("Hyper", 1);
				break;

			case HyperCategory.CombTI:
				comb = true;
				_spriteCombA.SetFrame ("Hyper", 1);
				_spriteCombB.SetFrame ("Hyper", 2);
				break;

			case HyperCategory.CombTT:
				comb = true;
				_spriteCombA.SetFrame ("Hyper", 1);
				_spriteCombB.SetFrame ("Hyper", 1);
				break;

			case HyperCategory.CombTX:
				comb = true;
				_spriteCombA.SetFrame ("Hyper", 1);
				_spriteCombB.SetFrame ("Hyper", 1);
				break;

			case HyperCategory.CombXI:
				comb = true;
				_spriteCombA.SetFrame ("Hyper", 1);
				_spriteCombB.SetFrame ("Hyper", 2);
				break;

			case HyperCategory.CombXX:
				comb = true;
				_spriteCombA.SetFrame ("Hyper", 1);
				_spriteCombB.SetFrame ("Hyper", 1);
				break;

			// Unlisted hyper categories leave the layout and frames unchanged.
			default:
				break;
			}
			break;

		default:
			
			break;
		}
	}

	/// <summary>
	/// Zero shows the check mark with empty text; any other value, negatives included, hides the
	/// check and prints the number.
	/// </summary>
	public void SetCount(int count){
		if (count == 0) {
						_spriteCheck.Hide (false);
						_text.Text = "";
				} else {
						_spriteCheck.Hide (true);
						_text.Text = count.ToString ();
				}
	}
}
