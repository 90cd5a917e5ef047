/*
 * Sprite whose frame follows durability, clamped to 0..MAX_STONE_DURABILITY.
 */
using UnityEngine;

public class Stone : PackedSprite
{
	public const int MAX_STONE_DURABILITY = 5;

	[SerializeField] int _durability = 0;
	public PackedSprite _lightFlow;

	public override void Start ()
	{
		base.Start ();
	}

	void Destroy ()
	{
		_lightFlow = null;
	}

	public int durability {
		get {
			return _durability;
		}

		set {
			_durability = value;

			if (_durability < 0) {
				_durability = 0;
			} else if (_durability > MAX_STONE_DURABILITY) {
				_durability = MAX_STONE_DURABILITY;
			}

			// The frame is durability minus one, kept inside the "Stone" animation, so 0 and 1
			// both show frame 0 and 5 shows frame 4 when the animation has at least five frames.
			UVAnimation anim = GetAnim ("Stone");
			SetFrame (0, Mathf.Clamp (_durability - 1, 0, anim.GetFrameCount () - 1));
		}
	}
}
