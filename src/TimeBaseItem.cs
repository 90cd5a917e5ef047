/*
 * Counts down a remaining time in milliseconds. SetRemainTime starts a coroutine that reads
 * LPCommon's current timestamp about once a second and writes the time left to remainTime. The
 * remainTime setter shows the object and formats the text according to _type. When given zero or
 * less, it hides the object unless _doNotHide is set. When the countdown ends, the optional
 * callback runs once and is then cleared.
 */
using UnityEngine;
using System;
using System.Collections;

public class TimeBaseItem : MonoBehaviour
{
	/// <summary>
	/// The low four bits choose how many units are shown and the higher bits choose the style. The
	/// combined values are the ones picked in the inspector.
	/// </summary>
	private enum TimeBaseType : int
	{
		TWO_UNIT = 1,
		THREE_UNIT = 2,
		
		DHMS = 16,
		COLON = 32,
		
		TWO_DHMS = (DHMS | TWO_UNIT),
		TWO_COLON = (COLON | TWO_UNIT),
		THREE_DHMS = (DHMS | THREE_UNIT),
		THREE_COLON = (COLON | THREE_UNIT),
	};
	
	[SerializeField] private UISprite _sprite;
	[SerializeField] private UILabel _time;
	[SerializeField] private GameObject _goCheck;
	[SerializeField] private TimeBaseType _type = TimeBaseType.THREE_COLON;
	[SerializeField] private bool _doNotHide;
	
	private System.Action _next;
	
	private bool _isChecked;
	public bool isChecked
	{
		get
		{
			return _isChecked;
		}
		set
		{
			_isChecked = value;
			
			if(_goCheck != null)
			{
				_goCheck.SetActive(_isChecked);
			}
		}
	}

	public void Awake()
	{
		isChecked = false;
	}

	private void OnDestroy()
	{
		_sprite = null;
		_time = null;
		_goCheck = null;
		_next = null;
	}
	
	private double _remainTime;
	public double remainTime
	{
		get
		{
			return _remainTime;
		}
		set
		{
			if(0 < value)
			{
				_remainTime = value;
				if(!gameObject.activeSelf)
				{
					gameObject.SetActive(true);
				}
			
				if(_time)
				{
					TimeSpan span = TimeSpan.FromMilliseconds(value);
					
					string strTime = string.Empty;
					// For example, THREE_COLON (34) masked with 0xF gives THREE_UNIT, and masked
					// with 0xF0 gives COLON. A combination that matches no case leaves the text as
					// it was.
					switch(_type & (TimeBaseType)0xF)
					{
					case TimeBaseType.TWO_UNIT:
						switch(_type & (TimeBaseType)0xF0)
						{
						case TimeBaseType.DHMS:
							// Shows the two largest units, starting from the first non-zero one.
							// For example, 90,061,000 ms is 1 day and 1 hour, so it shows days and
							// hours.
							if(0 < span.Days)
								_time.text = string.Format(Localization.Get("lb_msg_date_dh"), span.Days, span.Hours);
							else if(0 < span.Hours)
								_time.text = string.Format(Localization.Get("lb_msg_date_hm"), span.Hours, span.Minutes);
							else
								_time.text = string.Format(Localization.Get("lb_msg_date_ms"), span.Minutes, span.Seconds);
							break;
						case TimeBaseType.COLON:
							if(0 < span.Days)
								_time.text = string.Format("{0:D2}:{1:D2}", span.Days, span.Hours);
							else if(0 < span.Hours)
								_time.text = string.Format("{0:D2}:{1:D2}", span.Hours, span.Minutes);
							else
								_time.text = string.Format("{0:D2}:{1:D2}", span.Minutes, span.Seconds);
							break;
						}
						break;
					case TimeBaseType.THREE_UNIT:
						switch(_type & (TimeBaseType)0xF0)
						{
						case TimeBaseType.DHMS:
							// span.Hours is only the hour part (0–23), so any whole days are not
							// shown in the three-unit formats.
							_time.text = string.Format("{0:D2}H {1:D2}M {2:D2}S", span.Hours, span.Minutes, span.Seconds);
							break;
						case TimeBaseType.COLON:
							_time.text = string.Format("{0:D2}:{1:D2}:{2:D2}", span.Hours, span.Minutes, span.Seconds);
							break;
						}
						break;
					}
				}
			}
			else
			{
				// Any zero or negative value is stored as 0.
				_remainTime = 0;
				if(!_doNotHide && gameObject.activeSelf)
				{
					gameObject.SetActive(false);
				}
			}
		}
	}
	
	public void SetRemainTime(double total, System.Action next = null)
	{
		// The coroutine is stopped by name, so a new call replaces any countdown that is already
		// running.
		StopCoroutine("_updateRemainTime");
		if(0 < total)
		{
			_next = next;
			StartCoroutine("_updateRemainTime", total);
		}
		else
		{
			// For a non-positive total, the callback stored by an earlier call runs, not the one
			// passed now, and it stays stored.
			if(_next != null)
			{
				_next();
			}
			StopCoroutine("_updateRemainTime");
			remainTime = 0;
		}
	}
	
	private IEnumerator _updateRemainTime(double total)
	{
		// Elapsed time is taken from the game timestamp rather than from frame time, so time that
		// passes while the coroutine waits is still counted.
		DateTime start = LPCommon.instance.curTimeStamp;
		remainTime = total;
		
		// The first update comes one frame later, and then roughly once per second.
		yield return null;
		
		while(true)
		{
			DateTime cur = LPCommon.instance.curTimeStamp;
			
			double remain = total - (cur - start).TotalMilliseconds;

			if(0 < remain)
			{
				remainTime = remain;
			}
			else
			{
				remainTime = 0;
				
				if(_next != null)
				{
					_next();
					// Cleared so that the callback fires only once.
					_next = null;
				}
				yield break;
			}
			yield return new WaitForSeconds(1f);
		}
	}

	public string spriteName
	{
		get
		{
			return _sprite.spriteName;
		}
		set
		{
			_sprite.spriteName = value;
			// Resizes the sprite to the new image's native pixel size.
			_sprite.MakePixelPerfect();
		}
	}
}
