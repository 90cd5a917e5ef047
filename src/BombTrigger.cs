/*
 * Runs a tap-to-detonate prompt as two coroutines that poll the shared _isPushed flag, which the
 * button handler sets. After the press, the trigger plays a press, shake and effect sequence and
 * then calls the callback, while the stars fade fully in. HideBombTrigger stops the sound and all
 * coroutines, so the callback is skipped if it is called before the sequence ends.
 */
using UnityEngine;
using System.Collections;

public class BombTrigger : MonoBehaviour {
	[SerializeField]
	private PackedSprite[]			_oddStars;
	[SerializeField]
	private PackedSprite[]			_evenStars;
	[SerializeField]
	private PackedSprite			_touch;

	[SerializeField]
	private PackedSprite			_trigger;
	[SerializeField]
	private GameObject				_box;

	[SerializeField]
	private Animation				_animEffect;

	[SerializeField]
	private EZUIButton				_triggerButton;

	private	bool					_isPushed;

	public void OnDestroy(){
		_oddStars 			= null;
		_evenStars			= null;
		_touch				= null;

		_trigger			= null;

		_box				= null;

		_animEffect			= null;

		_triggerButton		= null;
	}

	public void ShowBombTrigger(System.Action next){
		// The flag is reset before the coroutines start; a press left over from a previous showing
		// would otherwise end both at once.
		_isPushed = false;
		_triggerButton.controlIsEnabled = true;

		StartCoroutine (_AnimTrigger (next));
		StartCoroutine (_AnimBlinkStar());
	}

	public void HideBombTrigger(){
		if( Speaker.instance.isPlaying(SoundTags.IG_FX_BOMBTRIGGER_A) )
			Speaker.instance.StopLoop(SoundTags.IG_FX_BOMBTRIGGER_A);
		_triggerButton.controlIsEnabled = false;
		StopAllCoroutines ();
	}

	public void OnButtonPushTrigger(){
		_isPushed = true;
	}

	IEnumerator _AnimTrigger(System.Action next){
		_trigger.PlayAnim (0);
		Speaker.instance.PlayLoop(SoundTags.IG_FX_BOMBTRIGGER_A);
		while (!_isPushed) {
			yield return null;
		}
		Speaker.instance.StopLoop(SoundTags.IG_FX_BOMBTRIGGER_A);
		Speaker.instance.Play(SoundTags.IG_FX_BOMBTRIGGER_B);

		_trigger.StopAnim ();
		_trigger.SetFrame (1, 0);

		// From the press, next runs after about 0.9 seconds (0.2 + 0.5 + 0.2).
		yield return new WaitForSeconds (0.2f);
		
		_trigger.SetFrame (1, 1);

		Vector3 shakePos = new Vector3(10.0f, 0.0f, 0.0f);

		Shake.Do (_box, shakePos, 7.0f, 0.5f, 0f, null, null);
		
		yield return new WaitForSeconds (0.5f);
		
		_animEffect.gameObject.SetActive (true);
		_animEffect.Play ();
		_trigger.SetFrame (1, 0);
		
		yield return new WaitForSeconds (0.2f);

		if (next != null)
			next ();

	}

	IEnumerator _AnimBlinkStar(){
		_animEffect.gameObject.SetActive (false);

		foreach (PackedSprite ps in _oddStars){
			ps.color.a = 0.0f;
		}

		foreach (PackedSprite ps in _evenStars){
			ps.color.a = 0.0f;
		}

		_touch.gameObject.SetActive (true);
		_touch.color.a = 0.0f;
		
		float alphaTime = 0.0f;

		float oddAlpha = 0.0f;
		float evenAlpha = 0.0f;

		// 눈이 띌때 까지
		while (true) {
			yield return null;

			// Alpha follows a one-second sine starting at 0: t = 0 gives 0, 0.25 gives 0.5, 0.5
			// gives 1. In this phase only the odd stars and the touch prompt fade in.
			oddAlpha 	= 0.5f * Mathf.Sin((360.0f * alphaTime + 270.0f) * Mathf.Deg2Rad) + 0.5f;
			evenAlpha 	= 1 - oddAlpha;

			foreach (PackedSprite ps in _oddStars){
				ps.color.a = oddAlpha;
			}

			_touch.color.a = oddAlpha;
			
			alphaTime += Time.deltaTime;
			
			// A press here also skips the blinking loop below, because its condition is already
			// false.
			if (alphaTime > 0.25f || _isPushed == true)
				break;
		}


		// 터치해서 꺼질때까지 깜빡
		while (!_isPushed) {
			yield return null;
			
			oddAlpha 	= 0.5f * Mathf.Sin((360.0f * alphaTime + 270.0f) * Mathf.Deg2Rad) + 0.5f;
			evenAlpha 	= 1 - oddAlpha;
			
			foreach (PackedSprite ps in _oddStars){
				ps.color.a = oddAlpha;
			}

			foreach (PackedSprite ps in _evenStars){
				ps.color.a = evenAlpha;
			}
			
			_touch.color.a = oddAlpha;
			
			alphaTime += Time.deltaTime;
			
			// Wrapping after each full period keeps alphaTime small without a jump, since the sine
			// repeats.
			if (alphaTime > 1.0f)
				alphaTime -= 1.0f;


		}
		_touch.gameObject.SetActive (false);

		// 다 꺼질때까지
		while (true) {
			yield return new WaitForSeconds (0.1f);

			// Each set rises 0.08 every 0.1 s and is clamped to exactly 1. From 0 this takes 13
			// steps, about 1.3 s, and the clamp lets the equality test end the loop.
			if (oddAlpha < 1.0f){
				oddAlpha += 0.08f;
				oddAlpha = Mathf.Min (oddAlpha, 1.0f);
			}
			
			if (evenAlpha < 1.0f){
				evenAlpha += 0.08f;
				evenAlpha = Mathf.Min (evenAlpha, 1.0f);
			}

			foreach (PackedSprite ps in _oddStars){
				ps.color.a = oddAlpha;
			}
			
			foreach (PackedSprite ps in _evenStars){
				ps.color.a = evenAlpha;
			}

			if (oddAlpha == 1.0f && evenAlpha == 1.0f)
				break;
		}
	}
}
