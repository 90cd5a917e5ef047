/*
 * Body with a durability shown in a text label, set to 1 by Init. A static counter, shildCount,
 * holds how many instances are initialized and not yet destroyed. Each instance adds to it at most
 * once, through isActivated, and takes itself off on destroy without letting the counter go below
 * zero.
 */
using UnityEngine;

public class Shild : MainBody
{
	bool isActivated = false;

	[SerializeField] SpriteText _textDurability = null;
	[SerializeField] Animation _animDamaged = null;

	public override int durability {
		get {
			return base.durability;
		}

		// The base clamps at zero first, so the label shows the stored value, never a negative
		// one.
		set {
			base.durability = value;

			if (_textDurability != null) {
				_textDurability.Text = base.durability.ToString ();
			}
		}
	}

	/// <summary>
	/// Shared by all instances, including subclasses such as the Oni club and the soldier.
	/// </summary>
	public static int shildCount = 0;

	public override void OnDestroy ()
	{
		_textDurability = null;
		_animDamaged = null;

		if (isActivated) {
			isActivated = false;
			if (shildCount > 0) {
				shildCount--;
			}
		}

		base.OnDestroy ();
	}

	public void ShowBreakShild ()
	{
		_animDamaged.Play ("Oni_Club");
	}

	public override void Init (Stage s, BaseHold b, bool isBisym = false)
	{
		base.Init (s, b, isBisym);

		durability = 1;

		// A repeated Init doesn't count the same instance twice.
		if (!isActivated) {
			isActivated = true;
			shildCount++;
		}
	}
}
