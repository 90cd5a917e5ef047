/*
 * Plays a short overlay sequence over a list of stage buttons, then calls next. The coroutine
 * fades a curtain in toward 0.6 alpha in 0.1 steps every 0.1 s, and plays one of two sounds
 * depending on whether HorizontalStageController's current index is 0. It then hops the _level
 * sprite across each HorizontalLevel button 0.08 s apart and marks only the first HorizontalBonus
 * button with _bonus. If a bonus button was found, it runs the lights and sprite animation until
 * playback stops. The curtain fades back out before next is invoked and the overlays are hidden.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class OpenBonusLevel : MonoBehaviour
{
	public UISprite _level;
	public UISprite _bonus;
	public UITexture _curtain;
	public GameObject _lights;
	public UISpriteAnimation _ani;
	
	void Start()
	{
		_level.gameObject.SetActive(false);
		_bonus.gameObject.SetActive(false);
		_curtain.gameObject.SetActive(false);
		_ani.gameObject.SetActive(false);
		_lights.SetActive(false);
	}

	void OnDestroy()
	{
		_level = null;
		_bonus = null;
		_curtain = null;
		_ani = null;
		_lights = null;
	}

	public void ShowOpenBonusLevel(List<HorizontalButton> buttons, Action next)
	{
		StartCoroutine(_showOpenBonusLevel(buttons, next));
	}
	
	private IEnumerator _showOpenBonusLevel(List<HorizontalButton> buttons, Action next)
	{
		_curtain.alpha = 0f;
		_curtain.gameObject.SetActive(true);
		while(_curtain.alpha < 0.6f) {
			yield return new WaitForSeconds(0.1f);
			_curtain.alpha += 0.1f;
		}

		if(HorizontalStageController.instance != null) {
			if(HorizontalStageController.instance.GetCurrentIndex() == 0) Speaker.instance.Play(SoundTags.IG_FX_BOUNS_TWENTY);
			else Speaker.instance.Play(SoundTags.IG_FX_BOUNS_FIFTEEN);
		}
		yield return new WaitForSeconds(0.2f);
		foreach(HorizontalButton button in buttons) {
			// This is an exact type check, so subclasses of HorizontalLevel are not matched.
			if(button.GetType() == typeof(HorizontalLevel)) {
				_level.transform.position = button.GetGlobalButtonPosition();
				if(!_level.gameObject.activeSelf) _level.gameObject.SetActive(true);
				yield return new WaitForSeconds(0.08f);
			}
		}
		_level.gameObject.SetActive(false);
		yield return new WaitForSeconds(0.2f);
			
		foreach(HorizontalButton button in buttons) {
			if(button.GetType() == typeof(HorizontalBonus)) {
				_bonus.transform.position = button.GetGlobalButtonPosition();
				_bonus.gameObject.SetActive(true);
				Speaker.instance.Play(SoundTags.IG_FX_BONUS_OPEN);
				break;
			}
		}
		if(_bonus.gameObject.activeSelf) {
			_lights.SetActive(true);
			_ani.gameObject.SetActive(true);
			_ani.Start();
			while(_ani.isPlaying) {
				yield return null;
			}
			
			_lights.SetActive(false);
			_ani.gameObject.SetActive(false);
		}
		while(_curtain.alpha > 0f) {
			yield return new WaitForSeconds(0.1f);
			_curtain.alpha -= 0.1f;
		}
		if(next != null) next();
		_bonus.gameObject.SetActive(false);
		_curtain.gameObject.SetActive(false);
		
		
	}
}
