/*
 * Plays the "Gatpa_Color" animation on any transform by parenting it to an animated anchor for the
 * clip's length, then putting it back under its old parent at its old local position.
 * Jewel.readyCount stays raised for the whole run, and the next callback fires only after the
 * transform is restored.
 */
using UnityEngine;
using System;
using System.Collections;

public class GatpaColor : MonoBehaviour
{
	[SerializeField] Transform _anchor;
	[SerializeField] Animation _anim;
	[SerializeField] Category _category = Category.None;

	public void Play (Transform transform, Action next)
	{
		StartCoroutine (_play (transform, next));
	}

	IEnumerator _play (Transform transform, Action next)
	{
		// Raised here and lowered only after restoring, so the shared counter shows an animation
		// is running.
		Jewel.readyCount++;
		_anchor.localScale = Vector3.one;
		Transform parents = transform.parent;
		Vector3 location = transform.localPosition;
		transform.parent = _anchor;
		transform.localPosition = Vector3.zero;
		_anim.Play ("Gatpa_Color");
		yield return new WaitForSeconds (_anim ["Gatpa_Color"].length);
		transform.parent = parents;
		// Scale is reset to one rather than restored, since the anchor animation may have changed
		// it.
		transform.localScale = Vector3.one;
		transform.localPosition = location;

		Jewel.readyCount--;
		if (next != null) {
			next.Invoke ();
		}
	}
}
