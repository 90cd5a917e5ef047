/*
 * Plays one of several configured sprite animations through the base sprite animation component;
 * each entry gives frame names, a frame rate and a loop count. ShowAnimation copies the chosen
 * entry's settings into the base animation and restarts it. The overload that takes a callback
 * calls it at once unless the loop count is positive. In that case a coroutine waits for the
 * expected duration, then until the animation stops, and only then calls the callback.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class SpriteAniInfo
{
	public string[] _namePrefix;
	public int _frameRate;
	public int _loopCount;
}


public class LPSpriteAnimation : UISpriteAnimation
{
	public SpriteAniInfo[] _spirteAnimations;
	private System.Action ended = null;

	public bool autoStart = false;
	public int startIndex = 0;
	
	public override void Start()
	{
		if (autoStart)
		{
			ShowAnimation(startIndex);
		}
	}

	IEnumerator CheckEndAnimation()
	{
		yield return new WaitForSeconds(1 / framesPerSecond * mSpriteNames.Count * loopCount);
		
		// After the timed wait, polls each frame until the base animation reports it is no longer
		// active.
		while (mActive)
		{
			yield return null;
		}

		if (ended != null) ended();
	}

	public void ShowAnimation(int index, System.Action end)
	{
		ShowAnimation(index);
		if (loopCount > 0 && end != null)
		{
			ended = end;
			StartCoroutine(CheckEndAnimation());
		}else
		{
			ended = null;
			if(end != null)
				end();
		}
	}
	
	public void ShowAnimation(int index)
	{
		if(index >= _spirteAnimations.Length)
		{
			Logger.LogError("spriteAnimation Index Error!!");
			return;
		}
		
		// Looping is always turned on, and the entry's loop count is what limits playback.
		loop = true;
		loopCount = _spirteAnimations[index]._loopCount;
		
		framesPerSecond = _spirteAnimations[index]._frameRate;
		
		RebuildSpriteList(index);
		
		Reset();
	}

	void RebuildSpriteList(int index)
	{
		if (mSprite == null) mSprite = GetComponent<UISprite>();
		
		mSpriteNames.Clear();
		
		// With no sprite or no atlas, the frame list stays empty.
		if ( mSprite != null && mSprite.atlas != null)
		{
			for(int i = 0; i < _spirteAnimations[index]._namePrefix.Length; i++)
			{
				mSpriteNames.Add(_spirteAnimations[index]._namePrefix[i]);
			}
		}
	}
}
