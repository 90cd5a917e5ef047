/*
 * Fades a sprite's alpha, either an EZGUI PackedSprite or an NGUI UISprite, by subscribing
 * UpdateAlpha to one of SineGenerator's speed channels. Play subscribes, and Stop unsubscribes and
 * puts alpha back to the default value. UpdateAlpha maps the wave from -1..1 onto the min..max
 * range, clamped to 0..1. It can also rebuild the wave from the phase so that it only shows inside
 * a window of each period.
 */
using UnityEngine;

public class SineAlpha : MonoBehaviour
{
	public enum SinSpeed
	{
		Slow,
		Normal,
        Fast,
	}
	
	private PackedSprite	_packedSprite;
	private UISprite		_uiSprite;
	
	[SerializeField]
	private SinSpeed		_speed		= SinSpeed.Slow;
	
	[SerializeField]
	private float			_min;
	
	[SerializeField]
	private float			_max;
	
	[SerializeField]
	private float			_def;
	
	[SerializeField]
	private bool			_auto;
	
	
	
	private bool			_playing	= false;

	
	[SerializeField]
	private bool			_isForEZGUI		= false;
	[SerializeField]
	private float			_gap			= 0.0f;

	[SerializeField]
	private float			_alphaStart;
	[SerializeField]
	private float			_alphaEnd;
	[SerializeField]
	private float			_alphaPeriod;
	[SerializeField]
	private bool			_useRadian		= false;
	[SerializeField]
	private float			_radianFactor	= 1.0f;
	public float gap { set { _gap = value; } }
	public float alphaStart { set { _alphaStart = value; } }
	public float alphaEnd { set { _alphaEnd = value; } }
	public float alphaPeriod { set { _alphaPeriod = value; } }

	

	void OnDestroy()
	{
		Stop();
		
		_packedSprite = null;
		_uiSprite = null;
	}

	void Start ()
	{
		if( _isForEZGUI )
		{
			_packedSprite	= gameObject.GetComponent<PackedSprite>();
		}
		else
		{
			_uiSprite		= gameObject.GetComponent<UISprite>();
		}
		
		if( _auto )
		{
			Play();
		}
	}

	/// <summary>
	/// OnEnable runs before Start on the first enable, so a Stop here can find no sprite yet and
	/// only unsubscribes.
	/// </summary>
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
		// Unity's bool conversion is false for a null or destroyed generator, so nothing happens
		// then.
		if( false == ( bool )SineGenerator.instance )
		{
			return;
		}
		
		// Removes any earlier subscription so that repeated Play calls don't add UpdateAlpha
		// twice.
		Stop();
		
		switch( _speed )
		{
		case SinSpeed.Fast:
			{
				SineGenerator.instance.AddFast( UpdateAlpha );
			}break;
		case SinSpeed.Normal:
			{
				SineGenerator.instance.AddNormal( UpdateAlpha );
			}break;
		case SinSpeed.Slow:
			{
				SineGenerator.instance.AddSlow( UpdateAlpha );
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
				SineGenerator.instance.RemoveFast( UpdateAlpha );
			}break;
		case SinSpeed.Normal:
			{
				SineGenerator.instance.RemoveNormal( UpdateAlpha );
			}break;
		case SinSpeed.Slow:
			{
				SineGenerator.instance.RemoveSlow( UpdateAlpha );
			}break;
		}
		
		if( _isForEZGUI && _packedSprite )
		{
			Color color = _packedSprite.Color;
			color.a = _def;
			_packedSprite.Color = color;
		}
		else if( _uiSprite )
		{
			_uiSprite.alpha = _def;
		}
		
		_playing = false;
	}

	public void UpdateAlpha( float alpha, float radian, bool isRising )
	{
		// Min 0.2 and max 1 give range 0.4 and offset 0.6, so a wave of -1 yields 0.2 and a wave
		// of 1 yields 1.
		float range = ( _max - _min ) * 0.5f;
		float offset= ( _max + _min ) * 0.5f;

		if( true == _useRadian )
		{
			radian = _radianFactor * radian - _gap;

			if( _alphaEnd - _alphaStart > 0.0f )
			{
				// C#'s % keeps the sign of the dividend, so a negative phase gives a negative
				// radianRel.
				float radianRel = radian % _alphaPeriod;
				if( radianRel >= _alphaStart && radianRel <= _alphaEnd )
				{
					alpha = Mathf.Sin( radianRel );
				}
				else
				{
					// Zero maps to the midpoint offset, not to _min.
					alpha = 0.0f;
				}
			}
			else
			{
				alpha = Mathf.Sin( radian );
			}
		}

		if( _isForEZGUI && _packedSprite )
		{
			Color color = _packedSprite.Color;
			color.a = Mathf.Min( offset + alpha * range, 1.0f );
			color.a = Mathf.Max( color.a, 0.0f );
			_packedSprite.Color = color;
		}
		else if( _uiSprite )
		{
			_uiSprite.alpha = Mathf.Min( offset + alpha * range, 1.0f );
			_uiSprite.alpha = Mathf.Max( _uiSprite.alpha, 0.0f );
		}
	}
}
