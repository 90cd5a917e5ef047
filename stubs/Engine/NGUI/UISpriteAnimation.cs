// Stand-in for NGUI's UISpriteAnimation: steps a UISprite through the atlas sprites whose names start with namePrefix.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;
	public string namePrefix = "";
	public bool loop = true;
	// How many times a looping animation plays before it stops; 0 or less: without end.
	public int loopCount;

	protected UISprite mSprite;
	protected List<string> mSpriteNames = new List<string>();
	protected bool mActive = true;
	int _index;
	int _loops;
	float _delta;

	public bool isPlaying { get { return mActive; } }

	public virtual void Start() { RebuildSpriteList(); }

	void RebuildSpriteList()
	{
		if (mSprite == null) mSprite = GetComponent<UISprite>();
		mSpriteNames.Clear();
		if (mSprite == null || mSprite.atlas == null) return;
		foreach (UISpriteData sprite in mSprite.atlas.spriteList)
			if (string.IsNullOrEmpty(namePrefix) || sprite.name.StartsWith(namePrefix)) mSpriteNames.Add(sprite.name);
		mSpriteNames.Sort();
	}

	void Update()
	{
		if (!mActive || framesPerSecond <= 0) return;
		_delta += Time.deltaTime;
		float rate = 1f / framesPerSecond;
		while (mActive && _delta >= rate)
		{
			_delta -= rate;
			if (_index + 1 < FrameCount) _index++;
			else if (loop && (loopCount <= 0 || ++_loops < loopCount)) _index = 0;
			else mActive = false;
			if (mActive) Show();
		}
	}

	// With no sprites to show, an animation still lasts as long as a clip that nobody timed.
	int FrameCount
	{
		get { return mSpriteNames.Count > 0 ? mSpriteNames.Count : Math.Max(1, (int)Math.Ceiling(AnimationClip.DefaultLength * framesPerSecond)); }
	}

	void Show()
	{
		if (mSprite != null && _index < mSpriteNames.Count) mSprite.spriteName = mSpriteNames[_index];
	}

	// Plays again from the first frame.
	public void Reset()
	{
		mActive = true;
		_index = 0;
		_loops = 0;
		_delta = 0f;
		Show();
	}

	public void StopAnimation() { mActive = false; }
}
