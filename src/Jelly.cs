/*
 * Sprite whose frame follows durability: 1 shows frame 0, and every other value shows frame 1.
 */
using UnityEngine;

public class Jelly : PackedSprite
{
	[SerializeField] int _durability = 0;

	public PackedSprite _lightFlow;

	public override void Start ()
	{
		base.Start ();
	}

	void OnDestroy ()
	{
		_lightFlow = null;
	}

	public int durability {
		get {
			return _durability;
		}

		set {

			// Values such as 0 or 3 fall to the default and show frame 1, but are still stored
			// unchanged.
			switch (value) {
			case 1:
				SetFrame (0, 0);
				break;
			case 2:
			default:
				SetFrame (0, 1);
				break;
			}

			_durability = value;
		}
	}
}
