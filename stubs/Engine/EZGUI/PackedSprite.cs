// Stand-in for SpriteManager2's animated sprites (AutoSpriteBase, PackedSprite): frame animations that step over frames and report their end.
using System;
using System.Collections.Generic;
using UnityEngine;

// An animation as the editor defines it: its frames, frame rate and extra loops (-1: without end).
[Serializable]
public class TextureAnim
{
	public string name = "";
	public string[] frameGUIDs = new string[0];
	public float framerate = 15f;
	public int loopCycles;
}

// An animation as a sprite plays it.
public class UVAnimation
{
	public readonly string name;
	readonly int _frames;
	internal readonly float framerate;
	internal readonly int loopCycles;

	internal UVAnimation(string name, int frames, float framerate, int loopCycles)
	{
		this.name = name;
		_frames = Math.Max(frames, 1);
		this.framerate = framerate;
		this.loopCycles = loopCycles;
	}

	// An animation that nobody defined lasts as long as a clip that nobody timed.
	internal static UVAnimation Blank(string name)
	{
		return new UVAnimation(name, (int)Math.Ceiling(AnimationClip.DefaultLength * 15f), 15f, 0);
	}

	public int GetFrameCount() { return _frames; }
}

public class AutoSpriteBase : SpriteBase
{
	public TextureAnim[] States = new TextureAnim[0];
	List<UVAnimation> _anims;
	UVAnimation _cur;
	int _frame, _cycles;
	float _time;
	bool _playing;

	UVAnimation Anim(int index)
	{
		Build();
		while (_anims.Count <= index) _anims.Add(UVAnimation.Blank("anim" + _anims.Count));
		return _anims[Math.Max(index, 0)];
	}

	public UVAnimation GetAnim(string name)
	{
		Build();
		foreach (UVAnimation anim in _anims)
			if (anim.name == name) return anim;
		UVAnimation made = UVAnimation.Blank(name);
		_anims.Add(made);
		return made;
	}

	void Build()
	{
		if (_anims != null) return;
		_anims = new List<UVAnimation>();
		foreach (TextureAnim state in States)
			_anims.Add(new UVAnimation(state.name, state.frameGUIDs.Length, state.framerate, state.loopCycles));
	}

	public UVAnimation GetCurAnim() { return _cur; }

	public bool IsAnimating() { return _playing; }

	public void PlayAnim(int index) { Play(Anim(index)); }

	public void PlayAnim(string name) { Play(GetAnim(name)); }

	void Play(UVAnimation anim)
	{
		_cur = anim;
		_frame = _cycles = 0;
		_time = 0f;
		_playing = true;
		SpriteAnimationPump.Add(this);
	}

	public void StopAnim()
	{
		_playing = false;
		SpriteAnimationPump.Remove(this);
	}

	// Shows one frame of an animation, not playing.
	public void SetFrame(int anim, int frame) { Show(Anim(anim), frame); }

	public void SetFrame(string anim, int frame) { Show(GetAnim(anim), frame); }

	public void SetFrame(int anim) { Show(Anim(anim), 0); }

	void Show(UVAnimation anim, int frame)
	{
		StopAnim();
		_cur = anim;
		SetCurFrame(frame);
	}

	// Moves to a frame of the current animation; a playing animation goes on from there.
	public void SetCurFrame(int frame)
	{
		if (_cur == null) _cur = Anim(0);
		_frame = Mathf.Clamp(frame, 0, _cur.GetFrameCount() - 1);
		_time = 0f;
	}

	internal void Step(float deltaTime)
	{
		_time += deltaTime;
		float rate = 1f / Math.Max(_cur.framerate, 0.001f);
		while (_playing && _time >= rate)
		{
			_time -= rate;
			if (_frame + 1 < _cur.GetFrameCount()) _frame++;
			else if (_cur.loopCycles < 0 || _cycles < _cur.loopCycles)
			{
				_cycles++;
				_frame = 0;
			}
			else
			{
				StopAnim();
				if (_animComplete != null) _animComplete(this);
			}
		}
	}
}

public class PackedSprite : AutoSpriteBase { }

// Steps the playing sprite animations each frame in real time.
class SpriteAnimationPump : MonoBehaviour
{
	static SpriteAnimationPump _instance;
	static readonly List<AutoSpriteBase> _playing = new List<AutoSpriteBase>();

	internal static void Add(AutoSpriteBase sprite)
	{
		if (_instance == null) _instance = new GameObject("SpriteAnimationPump").AddComponent<SpriteAnimationPump>();
		if (!_playing.Contains(sprite)) _playing.Add(sprite);
	}

	internal static void Remove(AutoSpriteBase sprite) { _playing.Remove(sprite); }

	void Update()
	{
		foreach (AutoSpriteBase sprite in _playing.ToArray())
		{
			if (sprite == null) _playing.Remove(sprite);
			else if (sprite.gameObject.activeInHierarchy) sprite.Step(Time.deltaTime);
		}
	}

	void OnDestroy() { _playing.Clear(); }
}
