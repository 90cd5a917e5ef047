/*
 * Extends the UI button so that a click first runs the sound delegates. When an Animation is
 * assigned, the button plays it while disabled and runs the click delegates only after the clip's
 * length has passed. UIButton.current is set to this button only while the click delegates run.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class LPButton : UIButton
{
	[SerializeField]
	public Animation _anim = null;
	
	[SerializeField]
	public List<EventDelegate> onPlaySound = new List<EventDelegate>();
	
	void Start()
	{
	}
	
	void Update()
	{
		
	}
	
	void OnDestroy()
	{		
		onPlaySound.Clear();
		_anim = null;
	}
	
	protected virtual void OnClick()
	{
		if (isEnabled)
		{			
			EventDelegate.Execute(onPlaySound);

			if (_anim != null)
			{
				StartCoroutine(_AnimButton(() =>
				{
					UIButton.current = this;
					EventDelegate.Execute(onClick);
					UIButton.current = null;	
				}));
			}
			else
			{
				UIButton.current = this;
				EventDelegate.Execute(onClick);
				UIButton.current = null;	
			}
		}
	}
	
	IEnumerator _AnimButton(System.Action next)
	{
		// The button stays disabled until the delayed click delegates have run, so clicks during
		// the animation are ignored.
		isEnabled = false;

		if (_anim != null)
		{
			_anim.Play();
			yield return new WaitForSeconds(_anim.clip.length);
		}

		if (next != null) next();
		
		isEnabled = true;
		yield return null;
	}
}
