/*
 * A shared sine clock: one persistent instance advances a single timer. Each frame it calls three
 * multicast delegates with waves at 3, 2 and 1 cycles per second, passing the value, the phase and
 * whether the value rose since the last frame. Subscribers join through the Add and Remove
 * methods. The component stays enabled only while some channel has a subscriber and resets its
 * timer when the last one leaves.
 */
using UnityEngine;
using System;

public class SineGenerator : MonoBehaviour
{
	public static SineGenerator instance { get; private set; }

	private const float SINE_PERIOD		= 1.0f;
    private const float SINE_SPEED		= Mathf.PI * 2.0f;
    private const float SINE_OFFSET		= 4.712391f;


    private Action<float, float, bool>	_fast;
	private Action<float, float, bool>	_normal;
	private Action<float, float, bool>	_slow;

	private float						_elapsedTime;

	private float						_fastValue		= -1.0f;
	private float						_normalValue	= -1.0f;
	private float						_slowValue		= -1.0f;


    void Awake()
    {
        instance = this;

        DontDestroyOnLoad( this );
    }

    // Use this for initialization
	void Start ()
	{
		// Disables the component if nothing subscribed before Start.
		UpdateEnable();
	}

	// GC때문에 여기서 Clear를 처리함.
	void OnDestroy()
	{
		instance = null;

		_fast = null;
		_normal = null;
		_slow = null;
	}
	
	// Update is called once per frame
	void Update ()
	{
		_elapsedTime += Time.deltaTime;
		// 100 seconds is a whole number of cycles at 1, 2 and 3 per second, so wrapping keeps
		// every wave continuous.
		if( _elapsedTime >= 100.0f )
		{
			_elapsedTime -= 100.0f;
		}

		float speed		= SINE_SPEED * _elapsedTime;

		float value		= 0.0f;
		bool isRise		= false;
		float radian	= 0.0f;
		
		radian	= 3.0f * speed + SINE_OFFSET;
		value	= Mathf.Sin( radian );
		// The previous values start at -1, the sine's lowest value, so the first frame reports
		// rising unless the value is exactly -1.
		isRise	= value > _fastValue;
		_fastValue = value;
		if( _fast != null )
		{
			_fast( _fastValue, radian, isRise );
		}

		
		radian	= 2.0f * speed + SINE_OFFSET;
		value	= Mathf.Sin( radian );
		isRise	= value > _normalValue;
		_normalValue = value;
		if( _normal != null )
		{
			_normal( _normalValue, radian, isRise );
		}
		
		radian	= 1.0f * speed + SINE_OFFSET;
		value	= Mathf.Sin( radian );
		isRise	= value > _slowValue;
		_slowValue = value;
		if( _slow != null )
		{
			_slow( _slowValue, radian, isRise );
		}
	}

	private void UpdateEnable()
	{
		if( _fast != null || _normal != null || _slow != null )
		{
			if( enabled == false )
			{
				enabled = true;
			}
		}
		else
		{
			if( enabled == true )
			{
				enabled = false;
				
				_elapsedTime = 0.0f;
				
				_fastValue = -1.0f;
				_normalValue = -1.0f;
				_slowValue = -1.0f;
			}
		}
	}

	public void AddFast( Action<float, float, bool> fast )
	{
		_fast += fast;

		UpdateEnable();
	}

	public void RemoveFast( Action<float, float, bool> fast )
	{
		_fast -= fast;

		UpdateEnable();
	}

	public void AddNormal( Action<float, float, bool> normal )
	{
		_normal += normal;

		UpdateEnable();
	}
	
	public void RemoveNormal( Action<float, float, bool> normal )
	{
		_normal -= normal;

		UpdateEnable();
	}

	public void AddSlow( Action<float, float, bool> slow )
	{
		_slow += slow;

		UpdateEnable();
	}
	
	public void RemoveSlow( Action<float, float, bool> slow )
	{
		_slow -= slow;

		UpdateEnable();
	}

	/// <summary>
	/// Drops all subscribers without calling UpdateEnable, so the enabled state and timer stay as
	/// they are until the next Add or Remove.
	/// </summary>
	public void Init()
	{
		_fast	= null;
		_normal	= null;
		_slow	= null;
	}
}
