/*
 * Plays a minimon skill cut-in: sets the minimon's large texture and speech text, then runs two
 * coroutines side by side. One plays a light sprite animation; the other shows the balloon and
 * halo for the first half of the ActivateMinimon clip and calls the callback after the second
 * half. An unknown minimon skips the effect and calls the callback at once.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MinimonSkillEffect : MonoBehaviour
{
	[SerializeField]
	private UITexture _imageMinimon = null;

	[SerializeField]
	private GameObject _goBalloon = null;
	
	[SerializeField]
	private UILabel _labelBalloon = null;

	[SerializeField]
	private UISpriteAnimation _animLight = null;

	[SerializeField]
	private Animation _animFighting = null;

	[SerializeField]
	private GameObject _goHalo = null;

	public void OnDestroy()
	{
		_imageMinimon = null;
		_goBalloon = null;
		_labelBalloon = null;
		_animLight = null;
		_animFighting = null;
		_goHalo = null;
	}

	public void ShowMinimonSkillEffect( int minimonId, Action next )
	{
		var minimonInfo = LPGameData.instance.GetMinimon( minimonId );
		if( minimonInfo != null )
		{
			_imageMinimon.mainTexture = LPGameData.instance.GetMinimonTexture( minimonInfo.prefabName + "_Big" );

			_imageMinimon.MakePixelPerfect();

			{
				// Id 7 gives the key lb_minimon_speech_0007; a missing key leaves the balloon
				// empty.
				string key = string.Format( "lb_minimon_speech_{0}", minimonId.ToString( "0000" ) );
				if( Localization.Exists( key ) )
				{
					_labelBalloon.text = Localization.Get( key );
				}
				else
				{
					_labelBalloon.text = string.Empty;
				}
			}

			StartCoroutine( "_animLightEffect" );

			// A coroutine started by name takes one argument, which here carries the callback.
			StartCoroutine( "_showMinimonSkillEffect", next );
		}
		else if( next != null )
		{
			next();
		}
	}

	private IEnumerator _animLightEffect()
	{
		_animLight.gameObject.SetActive( true );
		_animLight.Reset();
		while( _animLight.isPlaying )
		{
			yield return null;
		}
		_animLight.StopAnimation();
		_animLight.gameObject.SetActive( false );
		
		yield return null;
	}

	private IEnumerator _showMinimonSkillEffect( Action next )
	{
		_goBalloon.gameObject.SetActive( true );
		_goHalo.gameObject.SetActive(true);
		
		_animFighting.Play( "ActivateMinimon" );
		Speaker.instance.Play( SoundTags.IG_FX_MINIMON_SKILL_EXECUTE_BEGIN );
		// With a 2 second clip, the balloon shows for 1 second and the callback runs after 2.
		yield return new WaitForSeconds( _animFighting[ "ActivateMinimon" ].length / 2 );
		
		_goBalloon.gameObject.SetActive( false );
		_goHalo.gameObject.SetActive(false);
		
		Speaker.instance.Play( SoundTags.IG_FX_MINIMON_SKILL_EXECUTE_END );
		yield return new WaitForSeconds( _animFighting[ "ActivateMinimon" ].length / 2 );

		if( next != null )
		{
			next();
		}
	}
}
