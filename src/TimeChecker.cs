/*
 * Counts down to expiredTime against LPCommon.instance.curTime, both in milliseconds. It refreshes
 * an optional UILabel about once a second, and when time runs out it calls the stored callback
 * once and then disables itself.
 */
using System;
using UnityEngine;

public class TimeChecker : MonoBehaviour
{
    private UILabel _label = null;
	private System.Action _next;
	
	private double _expiredTime;
	public double expiredTime
	{
		get
		{
			return _expiredTime;
		}
		set
		{
			_expiredTime = value;
			UpdateTime();
		}
	}
    public void UpdateTime()
    {
        double delta = _expiredTime - LPCommon.instance.curTime;
        if(delta < 0f)
            delta = 0f;
        
        if(delta > 0f)
        {
            enabled = true;
            
            if (_label != null)
            {
                // For example, 5,400,000 ms gives 1 h 30 m; exactly 86,400,000 ms has Hours 0 but
                // Days 1, so TotalHours prints 24.
                TimeSpan time = TimeSpan.FromMilliseconds(delta);							
				if (time.Hours > 0 || time.Days > 0)
					_label.text = string.Format(Localization.Get("lb_timeleft_HM"),(int)time.TotalHours, time.Minutes);
				else
					_label.text = string.Format(Localization.Get("lb_timeleft_M"),time.Minutes);
			}
        }
        else
        {
		    if (_label != null)
		    {
				_label.text = string.Format(Localization.Get("lb_timeleft_M"),0);
			}

			if(_next != null)
			{
				_next();
				_next = null;
			}
            // Disabling stops Update; setting expiredTime again re-enables it through UpdateTime.
            enabled = false;
        }
    }
    private void Awake()
    {
        _label = GetComponent<UILabel>();

        if (_label != null)
        {
            _label.text = String.Format("{0}D {1:00}H {2:00}M",0, 0, 0);
        }
    }
    
    float deltaTime = 0f;
    
    // Update is called once per frame
    void Update()
    {
        deltaTime += Time.deltaTime;
        if (deltaTime > 1f)
        {
            UpdateTime();
            deltaTime = 0f;            
        }
    }

	public void SetDelegate(System.Action next)
	{
		_next = next;
	}
}
