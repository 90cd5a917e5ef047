/*
 * Boss that blinks its eyes at random intervals, shows a damage flash on weak-point hits, and
 * plays a two-part clear sequence. The blink loop is a coroutine that restarts itself by name, so
 * Init and AnimClear can stop it by that name. During the clear sequence Jewel.readyCount is
 * raised once by the clear effect and once by the dummy animation, and each lowers it when it
 * finishes.
 */
using UnityEngine;
using System;
using System.Collections;

public class Ninja : Boss
{
	[SerializeField] GameObject _body = null;
	[SerializeField] PackedSprite _eyes = null;
	[SerializeField] PackedSprite _clearEffect = null;
	[SerializeField] PackedSprite _damageEffect = null;
	[SerializeField] Animation _dummyEffect = null;

	public override void Init (Stage s, BaseHold b, bool isBisym = false)
	{
		base.Init (s, b, isBisym);

		_clearEffect.gameObject.SetActive (false);
		_dummyEffect.gameObject.SetActive (false);
		_damageEffect.gameObject.SetActive (false);
		// Stopping first keeps a second Init from running two blink loops at once.
		StopCoroutine ("_animEyes");
		StartCoroutine ("_animEyes");
	}

	IEnumerator _animEyes ()
	{
		// Waits 3 to 6 seconds, closes the eyes for 0.2 s, then starts itself again by name.
		yield return new WaitForSeconds (UnityEngine.Random.Range (3f, 6f));
		_eyes.SetFrame (0, 1);
		yield return new WaitForSeconds (0.2f);
		_eyes.SetFrame (0, 0);
		StartCoroutine ("_animEyes");
	}

	/// <summary>
	/// Runs the callback after the given delay in seconds; a null callback just ends the wait.
	/// </summary>
	public IEnumerator _delay (float time, Action next)
	{
		yield return new WaitForSeconds (time);
		if (next != null) {
			next.Invoke ();
		}
	}

	public override void OnDestroy ()
	{
		_eyes = null;
		_clearEffect = null;
		_damageEffect = null;
		_dummyEffect = null;
		base.OnDestroy ();
	}

	/// <summary>
	/// Left empty, so this boss plays nothing for this call.
	/// </summary>
	public override void PlayShowWeakPoint ()
	{
	}

	public override void SetExposedEffectAlpha (float a, float radian, bool isRising)
	{
		// While durability is above 0 the input is forced to 0, so the base holds alpha at 0.5
		// instead of pulsing.
		if (durability > 0) {
			a = 0;
		}

		base.SetExposedEffectAlpha (a, radian, isRising);
	}

	public override void AnimTakeDamage (bool isWeakPoint)
	{
		base.AnimTakeDamage (isWeakPoint);
		// Only weak-point hits show the damage effect, which hides itself and clears its delegate
		// when finished.
		if (isWeakPoint) {
			_damageEffect.gameObject.SetActive (true);
			_damageEffect.PlayAnim (0);
			_damageEffect.SetAnimCompleteDelegate ((anim) => {
				_damageEffect.SetAnimCompleteDelegate (null);
				_damageEffect.gameObject.SetActive (false);
			});
		}
	}

	public override void AnimClear ()
	{
		Logger.Log ("AnimClear");
		StopCoroutine ("_animEyes");

		ShowWeakPoint (false);
		// The body is hidden so that only the clear effect and the dummy animation are seen.
		_body.SetActive (false);
		_clearEffect.gameObject.SetActive (true);
		_clearEffect.PlayAnim (0);
		Jewel.readyCount++;
		_clearEffect.SetAnimCompleteDelegate ((anim) => {
			Jewel.readyCount--;
			_clearEffect.SetAnimCompleteDelegate (null);
			_clearEffect.gameObject.SetActive (false);
		});

		StartCoroutine ("_dummyAnim");
	}

	/// <summary>
	/// Starts 0.2 s after the clear effect and holds the counter for its own clip length.
	/// </summary>
	IEnumerator _dummyAnim ()
	{
		Jewel.readyCount++;
		yield return new WaitForSeconds (0.2f);
		_dummyEffect.gameObject.SetActive (true);
		_dummyEffect.Play ("Ninja_dummy");
		yield return new WaitForSeconds (_dummyEffect ["Ninja_dummy"].length);
		_dummyEffect.gameObject.SetActive (false);
		Jewel.readyCount--;
	}
}
