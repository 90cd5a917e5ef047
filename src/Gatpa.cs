/*
 * Shows one board piece whose frame follows its category, or a fixed frame while it is hyper, and
 * plays its jump, end and idle animations. Move runs two tracks at once: the _animJump coroutine
 * plays the jump clip and calls the caller's callback when the clip ends, while two chained
 * rotation tweens spin the sprite and then start _animEnd. _animEnd ends the move by resetting the
 * rotation, clearing the hyper flag and going back to idle, so hyper state lasts only until a move
 * finishes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Gatpa : MonoBehaviour
{
	[SerializeField] BaseHold _basehold = null;
	[SerializeField] PackedSprite _sprite = null;
	[SerializeField] PackedSprite _spriteBG = null;
	[SerializeField] Animation _anim = null;

	[SerializeField] Category _category = Category.None;
	bool _isHyperGatpa = false;
	bool _canMove = false;

	public Category category {
		get {
			return _category;
		}
		// The early return compares before clamping, so UpdateFrame runs only when the raw value
		// differs; values are then clamped to 0..8 frame indices.
		set {
			if (_category == value) {
				return;
			}
			_category = value;
			_category = (Category)Mathf.Clamp ((int)_category, 0, 8);

			UpdateFrame ();
		}
	}

	public bool isHyperGatpa {
		get {
			return _isHyperGatpa;
		}
		set {
			_isHyperGatpa = value;
			UpdateFrame ();
		}
	}

	public bool canMove {
		get {
			return _canMove;
		}

		set {
			_canMove = value;
		}
	}

	/// <summary>
	/// Hyper overrides the category: frame 7 is shown on both sprite layers whatever the category
	/// is.
	/// </summary>
	public void UpdateFrame ()
	{
		if (_isHyperGatpa) {
			_sprite.SetFrame (0, 7);
			_spriteBG.SetFrame (0, 7);
		} else {
			_sprite.SetFrame (0, (int)_category);
			_spriteBG.SetFrame (0, (int)_category);
		}
	}

	void OnDestroy ()
	{
		_sprite = null;
		_spriteBG = null;
		_anim = null;
	}

	public void Init (Category c, bool justJumped)
	{
		category = c;

		// A piece that has just jumped starts unable to move.
		_canMove = (!justJumped);

		Idle ();
	}

	public float Move (float angle, Action end)
	{
		StopCoroutine ("_animJump");
		StartCoroutine (_animJump (end));

		// Rotation starts from zero so the two tween halves always begin upright.
		_sprite.transform.localEulerAngles = Vector3.zero;

		// Each rotation half takes half the clip, so with a 1 s jump clip the sprite turns to the
		// angle in 0.5 s and back in 0.5 s.
		float time = _anim ["Gatpa_Jump"].length;

		Speaker.instance.Play (SoundTags.IG_FX_SLINE_A);

		AnimateRotationEuler.Do (_sprite.gameObject, 
			EZAnimation.ANIM_MODE.To, 
			new Vector3 (0, 0, angle), 
			EZAnimation.GetInterpolator (EZAnimation.EASING_TYPE.Linear), 
			time / 2f, 0f, null, (EZAnimation animA) => {
			// Negative angles finish at 360 and others at 0; both leave the sprite upright before
			// _animEnd plays.
			AnimateRotationEuler.Do (_sprite.gameObject, 
				EZAnimation.ANIM_MODE.To, 
				angle < 0 ? (new Vector3 (0, 0, 360)) : (Vector3.zero), 
				EZAnimation.GetInterpolator (EZAnimation.EASING_TYPE.Linear), 
				time / 2f, 0f, null, (EZAnimation animB) => {
				{
					StartCoroutine ("_animEnd");
				}
			});
		});
		// Callers get the jump clip length; the end callback fires after the same delay.
		return time;
	}

	public void Idle ()
	{
		_anim.Play ("Gatpa_Idle");
	}

	IEnumerator _animJump (Action end)
	{
		_anim.Play ("Gatpa_Jump");
		yield return new WaitForSeconds (_anim ["Gatpa_Jump"].length);

		if (end != null) {
			end.Invoke ();
		}
	}

	IEnumerator _animEnd ()
	{
		_anim.Play ("Gatpa_End");
		yield return new WaitForSeconds (_anim ["Gatpa_End"].length);
		_sprite.transform.localEulerAngles = Vector3.zero;
		isHyperGatpa = false;
		_anim.Play ("Gatpa_Idle");
	}
}
