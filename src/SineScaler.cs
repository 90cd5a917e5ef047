/*
 * Pulses this transform's scale with SineGenerator's wave, in the same way SineAlpha drives alpha.
 * Play subscribes UpdateScale to one speed channel, and Stop unsubscribes and restores the default
 * scale.
 */
using UnityEngine;

public class SineScaler : MonoBehaviour
{
	public enum SinSpeed
	{
		Slow,
		Normal,
        Fast,
	}
	
	[SerializeField]
	private SinSpeed	_speed	= SinSpeed.Slow;
	
	[SerializeField]
	private float		_min;
	
	[SerializeField]
	private float		_max;
	
	[SerializeField]
	private float		_def;
	
	[SerializeField]
	private bool		_auto;
	
	
	
	private bool		_playing = false;

	

	void OnDestroy()
	{
		Stop();
	}

	void Start ()
	{
		if( _auto )
		{
			Play();
		}
	}

	void OnEnable()
	{
		if( _playing )
		{
			Play();
		}
		else
		{
			Stop();
		}
	}
	
	public void Play()
	{
		if( false == ( bool )SineGenerator.instance )
		{
			return;
		}

		Stop();
		
		switch( _speed )
		{
		case SinSpeed.Fast:
			{
				SineGenerator.instance.AddFast( UpdateScale );
			}break;
		case SinSpeed.Normal:
			{
				SineGenerator.instance.AddNormal( UpdateScale );
			}break;
		case SinSpeed.Slow:
			{
				SineGenerator.instance.AddSlow( UpdateScale );
			}break;
		}

		_playing = true;
	}

	public bool isPlaying { get { return _playing; } }
	
	public void Stop()
	{
		if( false == ( bool )SineGenerator.instance )
		{
			return;
		}
		
		switch( _speed )
		{
		case SinSpeed.Fast:
			{
				SineGenerator.instance.RemoveFast( UpdateScale );
			}break;
		case SinSpeed.Normal:
			{
				SineGenerator.instance.RemoveNormal( UpdateScale );
			}break;
		case SinSpeed.Slow:
			{
				SineGenerator.instance.RemoveSlow( UpdateScale );
			}break;
		}

		// A Vector2 converts to a Vector3 with z 0, so the z scale becomes 0 here and in
		// UpdateScale.
		transform.localScale = _def * Vector2.one;
		
		_playing = false;
	}

	public void UpdateScale( float scale, float radian, bool isRising )
	{
		float range = ( _max - _min ) * 0.5f;
		float offset= ( _max + _min ) * 0.5f;
		
		// Min 0.9 and max 1.1 give offset 1 and range 0.1, so the scale swings from 0.9 to 1.1;
		// unlike alpha, it is not clamped.
		transform.localScale = Vector2.one * ( offset + scale * range );
	}
}
