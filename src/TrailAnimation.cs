using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Trail left by a flying effect: while playing it keeps the points it passed for length seconds.
/// </summary>
public class TrailAnimation : MonoBehaviour
{
	public Transform _star;
	[SerializeField]
	private float _time = 0.5f;

	private bool _playing;
	private List<KeyValuePair<float, Vector3>> _points = new List<KeyValuePair<float, Vector3>>();

	public float length { get { return _time; } }

	public void Play() {
		_playing = true;
	}

	public void Clear() {
		_points.Clear();
	}

	/// <summary>
	/// Stops the trail and puts the star back on the trail's origin, as the pool expects it.
	/// </summary>
	public void ResetPosition() {
		_playing = false;
		if( _star ) {
			_star.localPosition = Vector3.zero;
			_star.localScale = Vector3.one;
		}
	}

	void LateUpdate() {
		if( !_playing ) {
			return;
		}

		_points.Add( new KeyValuePair<float, Vector3>( Time.time, transform.position ) );
		while( _points.Count > 0 && Time.time - _points[ 0 ].Key > _time ) {
			_points.RemoveAt( 0 );
		}
	}
}
