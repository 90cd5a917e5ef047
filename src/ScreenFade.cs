using System;
using System.Collections;
using UnityEngine;

// The full-screen fade: tweens the alpha of one colour over the screen and calls back when it is done.
public class ScreenFade : MonoBehaviour
{
	private static ScreenFade _instance;
	private static Color _color = Color.clear;

	private int _fadeId;

	public static Color CurrentColor
	{
		get { return _color; }
	}

	/// <summary>
	/// Fades from one alpha to another after the delay. A later fade takes over the colour, but every
	/// fade still calls its own onFinished when its time is up.
	/// </summary>
	public static void Fade(Color color, float from, float to, float duration, float delay = 0f, bool ignoreTimeScale = false, Action onFinished = null)
	{
		if (_instance == null)
		{
			GameObject go = new GameObject("ScreenFade");
			DontDestroyOnLoad(go);
			_instance = go.AddComponent<ScreenFade>();
		}
		_instance.StartCoroutine(_instance._fade(++_instance._fadeId, color, from, to, duration, delay, onFinished));
	}

	private IEnumerator _fade(int id, Color color, float from, float to, float duration, float delay, Action onFinished)
	{
		if (delay > 0f)
			yield return new WaitForSeconds(delay);

		float start = Time.time;
		while (Time.time - start < duration)
		{
			if (id == _fadeId)
				_color = new Color(color.r, color.g, color.b, Mathf.Lerp(from, to, (Time.time - start) / duration));
			yield return null;
		}

		if (id == _fadeId)
			_color = new Color(color.r, color.g, color.b, to);

		if (onFinished != null)
			onFinished();
	}
}
