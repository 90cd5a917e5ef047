using UnityEngine;

/// <summary>
/// EZ-style crash: shakes an object about its place on each axis by its magnitude and count of swings, dying down to rest where it began.
/// </summary>
public class SmoothCrash : EZAnimation
{
	Transform _transform;
	Vector3 _origin;
	Vector3 _magnitude;
	Vector3 _oscillations;
	float _duration;

	public static SmoothCrash Do(GameObject sub, Vector3 magnitude, Vector3 oscillations, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		SmoothCrash anim = new SmoothCrash { _transform = sub.transform, _origin = sub.transform.localPosition, _magnitude = magnitude, _oscillations = oscillations, _duration = dur };
		anim.Begin(sub, null, dur, delay, startDel, del);
		return anim;
	}

	protected override void Apply(float time)
	{
		float t = _duration > 0f ? time / _duration : 1f;
		float fade = 1f - t;
		_transform.localPosition = _origin + new Vector3(
			_magnitude.x * Mathf.Sin(t * _oscillations.x * 2f * Mathf.PI) * fade,
			_magnitude.y * Mathf.Sin(t * _oscillations.y * 2f * Mathf.PI) * fade,
			_magnitude.z * Mathf.Sin(t * _oscillations.z * 2f * Mathf.PI) * fade);
	}
}
