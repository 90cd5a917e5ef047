// Stand-in for EZGUI's EZAnimation family (AnimatePosition, AnimateScale, AnimateRotationEuler, FadeSprite) and the EZAnimator that steps them.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class EZAnimation
{
	// To: from the current value to the given one; By: the given amount further; From: from the
	// given value back to the current one; FromTo: between two given values.
	public enum ANIM_MODE { By, To, FromTo, From }

	public enum EASING_TYPE
	{
		Linear, QuadraticIn, QuadraticOut, QuadEaseIn, CubicEaseIn, CubicInOut, ExpoInOut, SinusoidalOut,
		BackEaseIn, BackEaseOut, BackOut, BounceOut, ElasticOut, Punch, Spring, SpringInOut
	}

	// The value at a time: start plus the part of delta that the easing has reached.
	public delegate float Interpolator(float time, float start, float delta, float duration);

	public delegate void CompletionDelegate(EZAnimation anim);

	UnityEngine.Object _subject;
	Interpolator _interpolator;
	float _duration, _delay, _elapsed;
	CompletionDelegate _onStart, _onDone;
	bool _started;

	public bool running { get; private set; }

	protected void Begin(UnityEngine.Object subject, Interpolator interpolator, float duration, float delay, CompletionDelegate onStart, CompletionDelegate onDone)
	{
		_subject = subject;
		_interpolator = interpolator ?? GetInterpolator(EASING_TYPE.Linear);
		_duration = duration;
		_delay = delay;
		_onStart = onStart;
		_onDone = onDone;
		running = true;
		EZAnimator.Add(this);
	}

	// Ends the animation where it is, with its completion call (a piece's shrink gives back the
	// board's hold there when a new scale animation replaces it).
	public void Stop()
	{
		if (!running) return;
		running = false;
		if (_onDone != null) _onDone(this);
	}

	// Advances by a frame's time; false once the animation has ended.
	internal bool Step(float deltaTime)
	{
		if (!running) return false;
		if (_subject == null)
		{
			running = false;
			return false;
		}
		_elapsed += deltaTime;
		if (_elapsed < _delay) return true;
		if (!_started)
		{
			_started = true;
			if (_onStart != null) _onStart(this);
		}
		float time = Math.Min(_elapsed - _delay, _duration);
		Apply(time);
		if (time < _duration || !running) return running;
		running = false;
		if (_onDone != null) _onDone(this);
		return false;
	}

	protected abstract void Apply(float time);

	protected float Ease(float start, float end, float time)
	{
		if (_duration <= 0f) return end;
		return _interpolator(time, start, end - start, _duration);
	}

	protected Vector3 Ease(Vector3 start, Vector3 end, float time)
	{
		return new Vector3(Ease(start.x, end.x, time), Ease(start.y, end.y, time), Ease(start.z, end.z, time));
	}

	// The start and end of an animation given only its target value, by the mode.
	protected static void Ends(ANIM_MODE mode, Vector3 current, Vector3 value, Func<Vector3, Vector3, Vector3> by, out Vector3 start, out Vector3 end)
	{
		start = mode == ANIM_MODE.From ? value : current;
		end = mode == ANIM_MODE.From ? current : (mode == ANIM_MODE.By ? by(current, value) : value);
	}

	public static Interpolator GetInterpolator(EASING_TYPE type)
	{
		return (time, start, delta, duration) => start + delta * Curve(type, time / duration);
	}

	// How far along the change is at a part p (0 to 1) of the duration.
	static float Curve(EASING_TYPE type, float p)
	{
		const float s = 1.70158f;
		switch (type)
		{
			case EASING_TYPE.QuadraticIn:
			case EASING_TYPE.QuadEaseIn: return p * p;
			case EASING_TYPE.QuadraticOut: return p * (2f - p);
			case EASING_TYPE.CubicEaseIn: return p * p * p;
			case EASING_TYPE.CubicInOut: return p < 0.5f ? 4f * p * p * p : 1f - Mathf.Pow(2f - 2f * p, 3f) / 2f;
			case EASING_TYPE.ExpoInOut:
				if (p <= 0f || p >= 1f) return p;
				return p < 0.5f ? Mathf.Pow(2f, 20f * p - 10f) / 2f : (2f - Mathf.Pow(2f, 10f - 20f * p)) / 2f;
			case EASING_TYPE.SinusoidalOut: return Mathf.Sin(p * Mathf.PI / 2f);
			case EASING_TYPE.BackEaseIn: return p * p * ((s + 1f) * p - s);
			case EASING_TYPE.BackEaseOut:
			case EASING_TYPE.BackOut: return (p - 1f) * (p - 1f) * ((s + 1f) * (p - 1f) + s) + 1f;
			case EASING_TYPE.BounceOut: return Bounce(p);
			case EASING_TYPE.ElasticOut:
				if (p <= 0f || p >= 1f) return p;
				return Mathf.Pow(2f, -10f * p) * Mathf.Sin((p * 10f - 0.75f) * 2f * Mathf.PI / 3f) + 1f;
			// Out and back: the value ends where it started.
			case EASING_TYPE.Punch: return Mathf.Sin(Mathf.PI * p);
			// Overshoots and settles.
			case EASING_TYPE.Spring:
			case EASING_TYPE.SpringInOut:
				return (Mathf.Sin(p * Mathf.PI * (0.2f + 2.5f * p * p * p)) * Mathf.Pow(1f - p, 2.2f) + p) * (1f + 1.2f * (1f - p));
			default: return p;
		}
	}

	static float Bounce(float p)
	{
		const float n = 7.5625f, d = 2.75f;
		if (p < 1f / d) return n * p * p;
		if (p < 2f / d) { p -= 1.5f / d; return n * p * p + 0.75f; }
		if (p < 2.5f / d) { p -= 2.25f / d; return n * p * p + 0.9375f; }
		p -= 2.625f / d;
		return n * p * p + 0.984375f;
	}
}

public class AnimatePosition : EZAnimation
{
	Transform _transform;
	Vector3 _start, _end;

	public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		Vector3 start, end;
		Ends(mode, sub.transform.localPosition, dest, (a, b) => a + b, out start, out end);
		return Do(sub, ANIM_MODE.FromTo, start, end, interp, dur, delay, startDel, del);
	}

	public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 start, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		AnimatePosition anim = new AnimatePosition { _transform = sub.transform, _start = start, _end = mode == ANIM_MODE.By ? start + dest : dest };
		anim.Begin(sub, interp, dur, delay, startDel, del);
		return anim;
	}

	protected override void Apply(float time) { _transform.localPosition = Ease(_start, _end, time); }
}

public class AnimateScale : EZAnimation
{
	Transform _transform;
	Vector3 _start, _end;

	public static AnimateScale Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		Vector3 start, end;
		Ends(mode, sub.transform.localScale, dest, Vector3.Scale, out start, out end);
		return Do(sub, ANIM_MODE.FromTo, start, end, interp, dur, delay, startDel, del);
	}

	public static AnimateScale Do(GameObject sub, ANIM_MODE mode, Vector3 start, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		AnimateScale anim = new AnimateScale { _transform = sub.transform, _start = start, _end = mode == ANIM_MODE.By ? Vector3.Scale(start, dest) : dest };
		anim.Begin(sub, interp, dur, delay, startDel, del);
		return anim;
	}

	protected override void Apply(float time) { _transform.localScale = Ease(_start, _end, time); }
}

public class AnimateRotationEuler : EZAnimation
{
	Transform _transform;
	Vector3 _start, _end;

	public static AnimateRotationEuler Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		Vector3 start, end;
		Ends(mode, sub.transform.localEulerAngles, dest, (a, b) => a + b, out start, out end);
		return Do(sub, ANIM_MODE.FromTo, start, end, interp, dur, delay, startDel, del);
	}

	public static AnimateRotationEuler Do(GameObject sub, ANIM_MODE mode, Vector3 start, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel = null, CompletionDelegate del = null)
	{
		AnimateRotationEuler anim = new AnimateRotationEuler { _transform = sub.transform, _start = start, _end = mode == ANIM_MODE.By ? start + dest : dest };
		anim.Begin(sub, interp, dur, delay, startDel, del);
		return anim;
	}

	protected override void Apply(float time) { _transform.localEulerAngles = Ease(_start, _end, time); }
}

public class FadeSprite : EZAnimation
{
	SpriteRoot _sprite;
	Color _start, _end;

	public static FadeSprite Do(SpriteRoot sprite, ANIM_MODE mode, Color dest, Interpolator interp, float dur, float delay, CompletionDelegate del)
	{
		FadeSprite anim = new FadeSprite { _sprite = sprite };
		anim._start = mode == ANIM_MODE.From ? dest : sprite.color;
		anim._end = mode == ANIM_MODE.From ? sprite.color : dest;
		anim.Begin(sprite, interp, dur, delay, null, del);
		return anim;
	}

	protected override void Apply(float time)
	{
		_sprite.SetColor(new Color(Ease(_start.r, _end.r, time), Ease(_start.g, _end.g, time), Ease(_start.b, _end.b, time), Ease(_start.a, _end.a, time)));
	}
}

// Steps the running EZAnimations each frame in real time.
public class EZAnimator : MonoBehaviour
{
	static EZAnimator _instance;
	static readonly List<EZAnimation> _running = new List<EZAnimation>();

	public static EZAnimator instance
	{
		get
		{
			if (_instance == null) _instance = new GameObject("EZAnimator").AddComponent<EZAnimator>();
			return _instance;
		}
	}

	internal static void Add(EZAnimation anim) { instance.Track(anim); }

	void Track(EZAnimation anim) { _running.Add(anim); }

	public void StopAll()
	{
		foreach (EZAnimation anim in _running) anim.Stop();
		_running.Clear();
	}

	void Update()
	{
		foreach (EZAnimation anim in _running.ToArray())
			if (!anim.Step(Time.deltaTime)) _running.Remove(anim);
	}

	void OnDestroy() { _running.Clear(); }
}
