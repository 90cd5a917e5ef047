/*
 * Pot that fills up as jewels are soaked in it and, once full, gives the next jewel a hyper power
 * set by its category. Durability counts the fill level, is clamped to 0..5, and every change
 * redraws the pot through UpdateSprite. SoakedInMagicPot is the main entry point: it raises the
 * level by one per jewel, and at level 4 it equips the hyper, plays the overflow smoke and empties
 * the pot. Init and the category setter both end in Reset, which empties the pot and hides the
 * light effect.
 */
using UnityEngine;
using System;

public class MagicPot : MonoBehaviour
{
	public PackedSprite _sprite;
	public PackedSprite _spriteIngredient;
	public PackedSprite _spriteLight;
	public Animation _anim;
	public BaseHold _basehold;

	MagicPotCategory _category;

	[SerializeField] int _durability = 0;

	public MagicPotCategory category {
		get {
			return _category;
		}

		set {
			_category = value;

			// Reset runs after UpdateSprite and sets durability to 0, which redraws the sprite a
			// second time as empty.
			UpdateSprite ();

			Reset ();
		}
	}

	public int durability {
		get {
			return _durability;
		}

		set {
			_durability = value;

			// Clamped to 0..5, though only levels 1 to 4 have an ingredient frame.
			_durability = Mathf.Max (_durability, 0);
			_durability = Mathf.Min (_durability, 5);

			UpdateSprite ();
		}
	}

	public void Init (MagicPotCategory magicpotCategory, BaseHold basehold)
	{
		// Assigned to the field directly so the sprite is drawn once, by Reset.
		_category = magicpotCategory;
		_basehold = basehold;

		Reset ();
	}

	public void Reset ()
	{
		durability = 0;
		_spriteLight.gameObject.SetActive (false);
	}

	/// <summary>
	/// Levels 1, 2, 3 and 4 map to ingredient frames 3, 2, 1 and 0, with the first argument capped
	/// at 2; level 5 shows the ingredient but leaves its frame unchanged.
	/// </summary>
	public void UpdateSprite ()
	{
		if (_durability > 0) {
			_sprite.SetFrame (0, 0);
			_spriteIngredient.gameObject.SetActive (true);

			switch (_durability) {
			case 1:
				_spriteIngredient.SetFrame (Mathf.Min ((int)category, 2), 3);
				break;
			case 2:
				_spriteIngredient.SetFrame (Mathf.Min ((int)category, 2), 2);
				break;
			case 3:
				_spriteIngredient.SetFrame (Mathf.Min ((int)category, 2), 1);
				break;
			case 4:
				_spriteIngredient.SetFrame (Mathf.Min ((int)category, 2), 0);
				break;
			}
		} else {
			_sprite.SetFrame (0, 1);
			_spriteIngredient.gameObject.SetActive (false);
		}
	}

	public void OnDestroy ()
	{
		_sprite = null;
		_spriteIngredient = null;
		_spriteLight = null;
		_basehold = null;
	}

	public void SoakedInMagicPot (Jewel jewel)
	{
		// Null jewels and cupcakes leave the pot and its animation untouched.
		if (jewel == null) {
			return;
		}

		if (jewel.IsCupCake) {
			return;
		}
			
		// A full pot turns this jewel into a hyper, chosen by category, and then empties;
		// categories with no case only empty the pot.
		if (durability == 4) {

			switch (_category) {
			case MagicPotCategory.Flower:

				jewel.EquipHyper (HyperCategory.Five, false);
				break;
			case MagicPotCategory.Rainbow:

				jewel.EquipHyper (HyperCategory.I, false);
				break;
			case MagicPotCategory.Asc:

				jewel.EquipHyper (HyperCategory.FourAsc, false);
				break;
			case MagicPotCategory.Dsc:

				jewel.EquipHyper (HyperCategory.FourDsc, false);
				break;
			case MagicPotCategory.Vrt:

				jewel.EquipHyper (HyperCategory.FourVrt, false);
				break;
			case MagicPotCategory.Random:

				jewel.EquipHyper (HyperCategory.Four, false);
				break;
			default:
				break;
			}

			AnimSmokeBlock ();

			durability = 0;
		} else {
		
			AnimChangeBlock ();

			// Example: going from 3 to 4 plays the B sound to mark a full pot, while lower levels
			// play A.
			durability += 1;

			if (durability == 4) {
				Speaker.instance.Play (SoundTags.IG_FX_MAGICPOT_B);
			} else {
				Speaker.instance.Play (SoundTags.IG_FX_MAGICPOT_A);
			}
		}

		// Not restarted while already playing, so quick soaks don't cut the clip short.
		if (!_anim.isPlaying) {
			_anim.Play ("magicpot_once");
		}
	}

	public void AnimChangeBlock ()
	{
		// Skipped while the light is still showing, so overlapping soaks share one flash.
		if (_spriteLight.gameObject.activeSelf) {
			return;
		}

		_spriteLight.gameObject.SetActive (true);
		_spriteLight.PlayAnim (0);
		// The delegate clears itself and hides the light, so the next call can start a fresh
		// flash.
		_spriteLight.SetAnimCompleteDelegate ((anim) => {
			_spriteLight.SetAnimCompleteDelegate (null);
			_spriteLight.gameObject.SetActive (false);
		});
	}

	public void AnimSmokeBlock ()
	{
		if (_basehold) {
			// The overflow sprite comes from the hold and is moved to the hold's position, 50
			// units lower on z.
			PackedSprite magicPotOverflow = _basehold.GetObject<PackedSprite> (Fly.Indexer.MagicPotOverflow);
			if (magicPotOverflow) {
				Vector3 anchor = _basehold.transform.position;
				anchor.z -= 50;
				magicPotOverflow.transform.position = anchor;

				magicPotOverflow.PlayAnim (0);
				// On finishing, the delegate removes the overflow object from the hold.
				magicPotOverflow.SetAnimCompleteDelegate ((anim) => {
					magicPotOverflow.SetAnimCompleteDelegate (null);
					_basehold.RemoveObject (Fly.Indexer.MagicPotOverflow);
					magicPotOverflow = null;
				});
			}
		}
	}
}
