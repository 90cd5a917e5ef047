/*
 * Points a trail by rotating its anchor about the z axis.
 */
using UnityEngine;

public class SnowFlakeTrail : MonoBehaviour
{
	public GameObject _anchor;

	private float _angle;

	public float angle {
		get { return _angle; }
		set {
			_angle = value;
			// The anchor is turned 90 degrees less than the angle, so an angle of 90 leaves it at
			// 0.
			_anchor.transform.localEulerAngles = new Vector3 (0f, 0f, _angle - 90f);
		}
	}

	private void OnDestroy ()
	{
		_anchor = null;
	}
}
