/*
 * Wall sprite whose frame follows durability: 1 shows frame 0, and every other value shows frame
 * 1.
 */
using UnityEngine;

public class ThiefWall : PackedSprite
{
	[SerializeField] int _durability = 0;

	public override void Start ()
	{
		base.Start ();
	}

	void OnDestroy ()
	{
		
	}

	public int durability {
		get {
			return _durability;
		}

		set {

			// Values other than 1 and 2, such as 0, still show frame 1 and are stored unchanged.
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
