using System;
using System.Collections;
using UnityEngine;

// Shakes an object about its place: it swings by the magnitude for a number of oscillations while the swing dies down, then rests where it began.
public class Shake : MonoBehaviour
{
	public static Shake Do(GameObject sub, Vector3 magnitude, float oscillations, float duration, float delay = 0f, Action startDelegate = null, Action finishedDelegate = null)
	{
		Shake shake = sub.AddComponent<Shake>();
		shake.StartCoroutine(shake._shake(magnitude, oscillations, duration, delay, startDelegate, finishedDelegate));
		return shake;
	}

	private IEnumerator _shake(Vector3 magnitude, float oscillations, float duration, float delay, Action startDelegate, Action finishedDelegate)
	{
		if (delay > 0f)
			yield return new WaitForSeconds(delay);

		if (startDelegate != null)
			startDelegate();

		Vector3 origin = transform.localPosition;
		float start = Time.time;
		while (Time.time - start < duration)
		{
			float t = (Time.time - start) / duration;
			transform.localPosition = origin + magnitude * (Mathf.Sin(t * oscillations * 2f * Mathf.PI) * (1f - t));
			yield return null;
		}
		transform.localPosition = origin;

		if (finishedDelegate != null)
			finishedDelegate();

		Destroy(this);
	}
}
