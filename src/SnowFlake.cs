/*
 * Snowflake overlay with a freeze level from 0 to 3 shown as the sprite frame, plus an aura that
 * appears only at full freeze. Marking it damaged swaps the sprite for a damaged object and hides
 * the aura.
 */
using UnityEngine;

public class SnowFlake : MonoBehaviour
{
	const int MaxFrozen = 3;

	[SerializeField] GameObject _aura = null;
	[SerializeField] PackedSprite _sprite = null;
	[SerializeField] GameObject _damaged = null;

	int _frozen = 0;
	bool _isDamaged = false;

	public int frozen {
		get {
			return _frozen;
		}
		set {
			_frozen = value;

			// Out-of-range input is clamped, so 5 becomes 3 and shows frame 3 with the aura on.
			_frozen = Mathf.Clamp (_frozen, 0, MaxFrozen);
			_sprite.SetFrame (0, _frozen);

			if (_frozen == MaxFrozen) {
				_aura.SetActive (true);
			} else {
				_aura.SetActive (false);
			}
		}
	}

	public bool isFullFrozen {
		get {
			return _frozen == MaxFrozen;
		}
	}

	public bool isDamaged {
		get {
			return _isDamaged;
		}

		set {
			_isDamaged = value;

			_sprite.gameObject.SetActive (!_isDamaged);
			_damaged.SetActive (_isDamaged);

			// Clearing isDamaged doesn't turn the aura back on; only setting frozen again does.
			if (_isDamaged && (_frozen == MaxFrozen)) {
				_aura.SetActive (false);
			}
		}
	}

	public void OnDestroy ()
	{
		_aura = null;
		_sprite = null;
		_damaged = null;
	}
}
