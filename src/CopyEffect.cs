/*
 * Plays a light-line effect. Play stretches and rotates the line, then a coroutine plays the
 * CopyLight clip and calls back when it ends.
 */
using UnityEngine;
using System;
using System.Collections;

public class CopyEffect : MonoBehaviour
{
	[SerializeField] private Animation _anim;
	[SerializeField] private Transform _line;
	[SerializeField] private float _rotate;
	[SerializeField] private float _scale = 1.0f;

	public float rotate {
		get { return _rotate; }
		set {
			_rotate = value;
			_line.localEulerAngles = new Vector3 (0f, 0f, _rotate);
		}
	}

	public float scale {
		get { return _scale; }
		set {
			_scale = value;
			_line.localScale = new Vector3 (1f, _scale, 1f);
		}
	}

	public void Play (float length, float rot, Action next)
	{
		// The stretch grows with the square root of length, is divided by 85 and is kept within
		// 0..10. For example, a length of 7225 gives 85 / 85 = 1.
		scale = Mathf.Clamp (Mathf.Pow (length, 0.5f) / 85f, 0f, 10f);
		rotate = rot;
		// Because it is started by name, the coroutine can be stopped with StopCoroutine using the
		// same name.
		StartCoroutine ("_playAnim", next);
	}

	/// <summary>
	/// Waits for the clip's full length; after that, next runs if it was given.
	/// </summary>
	private IEnumerator _playAnim (Action next)
	{
		_anim.Play ("CopyLight");
		yield return new WaitForSeconds (_anim ["CopyLight"].length);
		if (next != null)
			next ();
	}
}
