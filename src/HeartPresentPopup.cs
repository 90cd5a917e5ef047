/*
 * Plays a short reward sequence in which a character slides in and a heart icon animates before
 * the popup closes. InitPopup puts both objects back at hidden starting positions. ShowBrownAni
 * slides the character in from the right and plays a sound at the end. The close button disables
 * lobby input while ShowHeartAni plays the heart animation, calls SetHeart, then re-enables input
 * and closes the popup.
 */
using System.Collections;
using UnityEngine;

public class HeartPresentPopup : LPCommonPopup
{
	public UISprite _heartIcon;

	public GameObject _brown;

	public override void OnDestroy()
	{
		base.OnDestroy();
		_heartIcon = null;
		_brown = null;
	}

	public void InitPopup()
	{
		Logger.Log("HeartPresentPopup InitPopup");
		_brown.transform.localPosition = new Vector3(500f, 204f, 0f);
		_brown.SetActive(false);
		_heartIcon.gameObject.GetComponent<Animation>().Stop();
		_heartIcon.transform.localScale = Vector3.one;
		_heartIcon.transform.localPosition = new Vector3(0f, -87f, 0f);
		_heartIcon.color = new Color(1f, 1f, 1f, 1f);
		_heartIcon.gameObject.SetActive(false);
	}

	public void ShowBrownAni()
	{
		_brown.SetActive(true);
		AnimatePosition.Do(_brown, EZAnimation.ANIM_MODE.To, new Vector3(14f, 204f, 0f), EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.BackEaseOut), 0.6f, 0.2f, delegate
		{
			Speaker.instance.Play(SoundTags.IG_FX_CART);
		}, null);
	}

	public void OnCloseButtonClicked()
	{
		LobbyUIControl.instance.SetEnableInput(false);
		StartCoroutine(ShowHeartAni());
	}

	public IEnumerator ShowHeartAni()
	{
		Speaker.instance.Play(SoundTags.IG_FX_HEARTCHARGE);
		_heartIcon.gameObject.SetActive(true);
		_heartIcon.gameObject.GetComponent<Animation>().Play();
		float length = _heartIcon.gameObject.GetComponent<Animation>().clip.length;
		yield return new WaitForSeconds(length);
		// Waits past the clip length and then until the Animation reports it has stopped, so the
		// clip finishes before SetHeart runs.
		while (_heartIcon.gameObject.GetComponent<Animation>().isPlaying)
		{
			yield return null;
		}
		LPCommon.instance.SetHeart(false, false, 5, 0L, null);
		yield return new WaitForSeconds(0.1f);
		LobbyUIControl.instance.SetEnableInput(true);
		OnClosePopupButtonClicked();
	}
}
