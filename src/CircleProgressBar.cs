/*
 * Shows progress by rotating an anchor about the z axis.
 */
using UnityEngine;

public class CircleProgressBar : MonoBehaviour
{
	[SerializeField] private Transform _anchor;
	[SerializeField] private float _endDegree;
	[SerializeField] private float _startDegree = 135f;

	private float _process;

	public float process {
		get { return _process; }
		// The value is clamped to 0..1, and the angle runs from the start degree down to zero.
		// With the default start, 0.25 gives 135 × 0.75 = 101.25 degrees.
		set {
			_process = value;
			_process = Mathf.Clamp01 (_process);
			_anchor.localEulerAngles = new Vector3 (0f, 0f, _startDegree * (1.0f - _process));
		}
	}

	public void OnDestroy ()
	{
		_anchor = null;
	}
}
