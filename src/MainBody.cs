/*
 * Base for large board bodies: tracks durability that never goes below zero, stores the stage and
 * hold it sits on, and can mirror itself through its anchor. When an exposed effect is set, Init
 * registers SetExposedEffectAlpha with the shared SineGenerator so that effect pulses, and
 * OnDestroy unregisters it. CheckClear always returns false here and is meant to be overridden.
 */
using UnityEngine;

public class MainBody : DamagePoint
{
	[SerializeField] protected Transform _anchor;

	bool _isBisymmetry;

	int _durability;
	[SerializeField] PackedSprite _image = null;
	[SerializeField] PackedSprite _exposedEffect = null;
	[SerializeField] protected BaseHold _basehold = null;
	[SerializeField] Stage _stage = null;

	public virtual bool isBisymmetry {
		get {
			return _isBisymmetry;
		}

		// Mirroring turns the anchor 180 degrees about Y, flipping the body horizontally; without
		// an anchor only the flag changes.
		set {
			_isBisymmetry = value;

			if (_anchor) {
				if (_isBisymmetry) {
					_anchor.localEulerAngles = new Vector3 (0, 180, 0);
				} else {
					_anchor.localEulerAngles = new Vector3 (0, 0, 0);
				}
			}
		}
	}

	public virtual int durability {
		get {
			return _durability;
		}

		set {
			_durability = Mathf.Max (0, value);
		}
	}

	public PackedSprite image {
		get {
			return _image;
		}
	}

	public BaseHold basehold {
		get {
			return _basehold;
		}

		set {
			_basehold = value;
		}
	}

	public Stage stage {
		get {
			return _stage;
		}

		set {
			_stage = value;
		}
	}

	public virtual void OnDestroy ()
	{
		base.OnDestroy ();

		if (SineGenerator.instance) {
			SineGenerator.instance.RemoveNormal (SetExposedEffectAlpha);
		}

		_stage = null;
		_basehold = null;
		_image = null;
		_exposedEffect = null;
		_anchor = null;
	}

	public virtual void Init (Stage s, BaseHold b, bool isBisym = false)
	{
		Logger.Log ("Init " + isBisym);

		// Sets the inherited _damage field to 2 for every body.
		_damage = 2;

		_stage = s;
		_basehold = b;
		isBisymmetry = isBisym;

		if (SineGenerator.instance && _exposedEffect != null) {
			// Registered only when an exposed effect exists; OnDestroy removes it whatever the
			// case.
			SineGenerator.instance.AddNormal (SetExposedEffectAlpha);
		}
	}

	public virtual void SetExposedEffectAlpha (float a, float radian, bool isRising)
	{
		if (_exposedEffect != null) {
			// Maps the input linearly onto 0.5a + 0.5: an input of -1 gives alpha 0, 0 gives 0.5,
			// and 1 gives 1.
			a = 0.5f * a + 0.5f;
			Color c = _exposedEffect.Color;
			c.a = a;
			_exposedEffect.Color = c;
		}
	}

	public virtual bool CheckClear ()
	{
		return false;
	}
}
