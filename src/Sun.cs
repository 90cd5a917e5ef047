/*
 * Pulses a sun sprite's scale from a per-frame sine callback.
 */
using UnityEngine;

public class Sun : MonoBehaviour
{
	[SerializeField] PackedSprite _sprite = null;

	public void OnDestroy ()
	{
		_sprite = null;
	}

	public void UpdateSize (float value, float radian, bool isRising)
	{
		if (!_sprite) {
			return;
		}

		// Scale is 0.05 v + 0.95: v = 1 gives full size 1.0 and v = -1 gives 0.9.
		value = 0.05f * value + 0.95f;
		_sprite.transform.localScale = value * Vector3.one;
	}
}
