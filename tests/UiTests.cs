/*
 * Builds tiny scenes through Runtime's registered-scene loader, then drives them with UICamera.Tap
 * and advances time with Runtime.Run. Two helpers each reset the runtime, load one scene, run a
 * frame and return the component under test. The tests record events into lists and check their
 * order and timing.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class UiTests
{
	// A scene with a UI camera and one LPButton that plays a sound and, on click, notes whether
	// UIButton.current named it.
	static LPButton LoadButton(List<string> heard)
	{
		// Reset clears the previous test's scene, so FindObjectOfType returns only this scene's
		// button.
		Runtime.Reset();
		Runtime.RegisterScene("Buttons", () =>
		{
			GameObject camera = new GameObject("UI Camera");
			camera.AddComponent<Camera>();
			camera.AddComponent<UICamera>();
			new GameObject("Button").AddComponent<LPButton>();
		});
		Runtime.LoadScene("Buttons");
		// One frame lets the new components start before they are looked up.
		Runtime.Frame();
		LPButton button = (LPButton)Object.FindObjectOfType(typeof(LPButton));
		EventDelegate.Set(button.onPlaySound, () => heard.Add("sound"));
		EventDelegate.Set(button.onClick, () => heard.Add(UIButton.current == button ? "click" : "click without current"));
		return button;
	}

	[Fact]
	public void LPButtonPlaysItsSoundThenRunsItsClick()
	{
		List<string> heard = new List<string>();
		LPButton button = LoadButton(heard);
		// With no animation the click runs at once, inside the tap.
		button._anim = null;

		Assert.True(UICamera.Tap(button.gameObject));

		Assert.Equal(new[] { "sound", "click" }, heard);
		// current is set only while the click runs and is cleared afterwards.
		Assert.Null(UIButton.current);
	}

	[Fact]
	public void LPButtonWithAnAnimationRunsItsClickWhenTheClipEnds()
	{
		List<string> heard = new List<string>();
		LPButton button = LoadButton(heard);
		// A 0.3-second clip ends well before the 0.5 seconds run below.
		button._anim.clip = new AnimationClip { name = "press", length = 0.3f };

		UICamera.Tap(button.gameObject);
		Assert.Equal(new[] { "sound" }, heard);
		Assert.True(button._anim.IsPlaying("press"));
		// The button stays disabled while the clip plays, which is why the next tap is ignored.
		Assert.False(button.isEnabled);

		// Taps while the clip plays are ignored, sound and all.
		UICamera.Tap(button.gameObject);
		Assert.Equal(new[] { "sound" }, heard);

		Runtime.Run(0.5f);
		Assert.Equal(new[] { "sound", "click" }, heard);
		Assert.True(button.isEnabled);
	}

	// A scene with a sprite whose LPSpriteAnimation starts its first animation by itself.
	static LPSpriteAnimation LoadSpriteAnimation()
	{
		Runtime.Reset();
		Runtime.RegisterScene("Effect", () =>
		{
			GameObject go = new GameObject("Effect");
			go.AddComponent<UISprite>().atlas = go.AddComponent<UIAtlas>();
			LPSpriteAnimation anim = go.AddComponent<LPSpriteAnimation>();
			anim.autoStart = true;
			anim._spirteAnimations = new[]
			{
				new SpriteAniInfo { _namePrefix = new[] { "spark_1", "spark_2", "spark_3" }, _frameRate = 5, _loopCount = 2 },
			};
		});
		Runtime.LoadScene("Effect");
		Runtime.Frame();
		return (LPSpriteAnimation)Object.FindObjectOfType(typeof(LPSpriteAnimation));
	}

	[Fact]
	public void LPSpriteAnimationStepsThroughItsNamesForItsLoopCount()
	{
		LPSpriteAnimation anim = LoadSpriteAnimation();
		UISprite sprite = anim.GetComponent<UISprite>();

		List<string> shown = new List<string>();
		// At 5 frames a second each name lasts 0.2 s, about 10 steps of 0.02 s; 3 names over 2
		// loops take about 60 steps, and the cap of 500 keeps a stuck animation from looping
		// forever.
		for (int i = 0; i < 500 && anim.isPlaying; i++)
		{
			// Only changes are recorded, so each shown name appears once per frame of the
			// animation.
			if (shown.Count == 0 || shown[shown.Count - 1] != sprite.spriteName) shown.Add(sprite.spriteName);
			Runtime.Run(0.02f);
		}

		Assert.Equal(new[] { "spark_1", "spark_2", "spark_3", "spark_1", "spark_2", "spark_3" }, shown);
		Assert.False(anim.isPlaying);
		Assert.Equal("spark_3", sprite.spriteName);

		// Played again with an end: the end comes once the last loop has shown, not at the start.
		bool ended = false;
		anim.ShowAnimation(0, () => ended = true);
		for (int i = 0; i < 500 && anim.isPlaying; i++)
		{
			Assert.False(ended);
			Runtime.Run(0.02f);
		}
		// The end callback comes one step after playing stops, not in the same step.
		Runtime.Run(0.02f);
		Assert.True(ended);
	}

	[Fact]
	public void LPSpriteAnimationKeepsItsAnimationForAnIndexPastTheEnd()
	{
		LPSpriteAnimation anim = LoadSpriteAnimation();

		// Index 1 lies past the single entry, yet the animation still plays with entry 0's rate
		// and names.
		anim.ShowAnimation(1);

		Assert.True(anim.isPlaying);
		Assert.Equal(5, anim.framesPerSecond);
		Assert.Equal("spark_1", anim.GetComponent<UISprite>().spriteName);
	}
}
