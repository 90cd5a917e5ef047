/*
 * Boss that shows a damaged face frame for one second after a hit, and an extra break effect when
 * a weak point is hit. _remainTime is both the countdown and the sign that the damage coroutine is
 * running: a hit during the countdown only resets it to one second. _showEmotion plays the same
 * emotion frame on the left and then the right.
 */
using UnityEngine;
using System.Collections;

public class Oni : Boss
{
	[SerializeField]  Animation _animLeft = null;
	[SerializeField]  Animation _animRight = null;
	[SerializeField]  PackedSprite _spriteLeft = null;
	[SerializeField]  PackedSprite _spriteRight = null;
	[SerializeField]  Animation _animBreak = null;

	float _remainTime = 0;

	public override void OnDestroy ()
	{
		_animLeft = null;
		_animRight = null;
		_spriteLeft = null;
		_spriteRight = null;
		_animBreak = null;

		base.OnDestroy ();
	}

	public override void Init (Stage s, BaseHold b, bool isBisym = false)
	{
		base.Init (s, b, isBisym);

		_animLeft.gameObject.SetActive (false);
		_animRight.gameObject.SetActive (false);
		_animBreak.gameObject.SetActive (false);
	}

	IEnumerator _showEmotion (int frame)
	{
		// Left starts at once and right 0.5 s later; both are hidden after the right clip's
		// length.
		_animLeft.gameObject.SetActive (true);
		_spriteLeft.SetFrame (0, frame);
		_animLeft.Play ("Oni_Emotion");
		yield return new WaitForSeconds (0.5f);
		_animRight.gameObject.SetActive (true);
		_spriteRight.SetFrame (0, frame);
		_animRight.Play ("Oni_Emotion");
		yield return new WaitForSeconds (_animRight ["Oni_Emotion"].length);
		_animLeft.gameObject.SetActive (false);
		_animRight.gameObject.SetActive (false);
	}

	public override void AnimTakeDamage (bool isWeakPoint)
	{
		// Example: a hit 0.6 s into the flash resets the timer to 1, so frame 1 stays for another
		// full second with no second coroutine.
		if (_remainTime > 0) {
			_remainTime = 1;
		} else {
			StartCoroutine (_animTakeDamage ());
		}

		if (isWeakPoint) {
			StartCoroutine (_breakEffect ());
		}
	}

	IEnumerator _breakEffect ()
	{	

		_animBreak.gameObject.SetActive (true);
		_animBreak.Play ("Oni_Break");
		yield return new WaitForSeconds (_animBreak ["Oni_Break"].length);
		_animBreak.gameObject.SetActive (false);
	}

	IEnumerator _animTakeDamage ()
	{	
		image.SetFrame (0, 1);

		_remainTime = 1f;
		// Counts down one frame at a time using deltaTime, then sets the timer to exactly 0 so the
		// next hit starts a new coroutine.
		while (_remainTime > 0) {
			yield return null;
			_remainTime -= Time.deltaTime;
		}
		_remainTime = 0;
		image.SetFrame (0, 0);
		
	}
}
