/*
 * Eases x and y toward a point given to SetDest by a fixed fraction of the remaining gap each
 * frame, then snaps there and runs the callback once; z stays at the starting value.
 */
using UnityEngine;
using System;

public class LowPathFilterPosition : MonoBehaviour
{
	public float factor = 0.05f;

	public	bool _isFinished = true;

	private Vector2 _vectorDest;
	private Vector2 _vectorCur;
	private Vector2 _vectorSum;
	private float _z;

	private Action _next = null;

	public void OnDestroy()
	{
		_next = null;
	}

	public void SetDest( Vector3 cur, Vector3 dest, Action next = null )
	{
		_vectorCur = cur;
		_vectorSum = cur / factor;
		_vectorDest = dest;
		_next = next;

		_isFinished = false;

		_z = cur.z;
	}

	void Update()
	{
		if( _vectorDest != _vectorCur || !_isFinished )
		{
			Vector2 v = _vectorDest - _vectorCur;

			_vectorSum += v;

			// The sum starts at cur / factor, so this works out to cur + factor * v: with factor
			// 0.05, going from 0 toward 100, the first frame lands at 5.
			_vectorCur = _vectorSum * factor;
			
			if( v.sqrMagnitude <= 3 )
			{
				_isFinished = true;
				
				_vectorCur = _vectorDest;
				
				if( _next != null )
				{
					Action next = _next;
					// Cleared before the call so the callback may call SetDest again without its
					// new callback being wiped.
					_next = null;
					next();
				}
			}
			
			Vector3 zeroZ = _vectorCur;
			zeroZ.z = _z;
			transform.position = zeroZ;
		}
	}
}
