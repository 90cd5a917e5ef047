/*
 * Drives a tutorial panel whose base slides up from below, swaps a character sprite, animates a
 * pointing finger and shows a delayed touch prompt. The prompt depends on two flags: tutorialTouch
 * (a tap is expected) and _showTutorialComplete (the slide-in finished). The setter and the
 * slide-in callback show it only when both are true. A background tap while a tap is expected
 * tells TutorialControl to continue and clears the flag. HideTutorial keeps its slide-out so that
 * a later ShowTutorial can interrupt it.
 */
using UnityEngine;
using System.Collections;

public class Tutorial_0_Control : MonoBehaviour {
	public UIButton 	_skipButton;
	public GameObject 	_arrowFinger;
	public Transform 	_arrowLocation;
	public Animator 	_arrowFingerAnimator = null;
	public UISprite 	_brownNormal;
	public UISprite 	_smallBase;
	public UILabel 		_tutorialDesc;
	public UILabel 		_touchScreen;
	public bool			_tutorialTouch = false;

	bool 				_showTutorialComplete = false;
	AnimatePosition 	_hideAnim = null;
	/// <summary>
	/// Static, so every instance shares this rotation; InitTutorialControl resets it.
	/// </summary>
	static int			_brownCount = 0;

	string[]			_brownNames		= new string[]{"Tutorial_Brown01", "Tutorial_Brown03", "Tutorial_Brown02"};
	string[]			_slineNames 	= new string[]{"tutorial_sline01", "tutorial_sline02", "tutorial_sline03"};
	string[]			_chainmanNames	= new string[]{"tutorial_roper01", "tutorial_roper02", "tutorial_roper03"};

	float				_posY = -520.0f;

	void OnDestroy(){
		_skipButton 		= null;
		_arrowFinger 		= null;
		_arrowLocation 		= null;
		_arrowFingerAnimator= null;
		_brownNormal 		= null;
		_smallBase 			= null;
		_tutorialDesc 		= null;
		_touchScreen		= null;
		_brownNames			= null;
		_slineNames			= null;
		_chainmanNames		= null;
	}
	
	public void ShowBrownNormal(){
		// Wraps before indexing, so successive calls use 0, 1, 2, 0 and so on.
		if( _brownCount >= 3 ) _brownCount = 0;

		_brownNormal.spriteName = _brownNames[_brownCount];
		_brownNormal.MakePixelPerfect();

		_brownCount ++;
	}

	public void ShowSlineNormal(int index){
		// An index of 3 or more falls back to the first name.
		if( index >= 3 ) index = 0;

		_brownNormal.spriteName = _slineNames[index];
		_brownNormal.MakePixelPerfect();
	}

	public void ShowChainmanNormal(int index){
		if( index >= 3 ) index = 0;
		
		// The other show methods never reset the position, so this placement stays for later
		// sprites too.
		_brownNormal.transform.localPosition = new Vector2(159f, 198f);
		
		_brownNormal.spriteName = _chainmanNames[index];
		_brownNormal.MakePixelPerfect();
	}

	IEnumerator _showTouchScreen(){
		yield return new WaitForSeconds(2.4f);
		_touchScreen.gameObject.SetActive(true);
	}


	public void touchScreenVisible(bool visible){
		// The string overload cancels a delayed show started by name. The prompt hides at once,
		// and when visible is true it returns after 2.4 seconds.
		StopCoroutine("_showTouchScreen");

		if( visible ){
			_touchScreen.gameObject.SetActive(false);
			StartCoroutine("_showTouchScreen");
		}else{
			_touchScreen.gameObject.SetActive(false);
		}
	}

	public bool tutorialTouch{
		get { return _tutorialTouch; }
		set { 
			_tutorialTouch = value; 
			// Setting true before the slide-in finishes leaves the prompt to ShowTutorial's
			// completion callback, while setting false always hides it.
			if( _tutorialTouch ){
				if( _showTutorialComplete )
					touchScreenVisible(_tutorialTouch);
			}else touchScreenVisible(_tutorialTouch);
		}
	}
	
	public void SkipButtonClicked(){
		Logger.Log("SkipButtonClicked");
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		if( TutorialControl.instance )
			TutorialControl.instance.GameTutorialEnd();
	}
	
	public void BackGroundTouch(){
		Logger.Log("BackGroundTouch");
		// Taps are ignored unless one is expected, and clearing the flag means each expected tap
		// is counted once.
		if( tutorialTouch ){
			if( TutorialControl.instance ){
				TutorialControl.instance.tutorialCheck = true;
				Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
			}
			tutorialTouch = false;
		}
	}

	public void PlayFingerAnim(FingerAnimState state){
		if( !_arrowFinger.activeSelf ) _arrowFinger.SetActive(true);

		// Without an animator the finger is only activated. Each direction plays the state of that
		// name and places the arrow. Holding hides the arrow, and other states stop playback.
		if( _arrowFingerAnimator ){
			switch(state){
				case FingerAnimState.UpToDown:
					_arrowFingerAnimator.Play("UptoDown");
					_arrowLocation.gameObject.SetActive(true);
					_arrowLocation.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
					_arrowLocation.localPosition = new Vector3(-135f, 7f, 0f);
				break;
				case FingerAnimState.DownToUp:
					_arrowFingerAnimator.Play("DownToUp");
					_arrowLocation.gameObject.SetActive(true);
					_arrowLocation.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
					_arrowLocation.localPosition = new Vector3(-135f, 100f, 0f);
				break;
				case FingerAnimState.LeftDown:
					_arrowFingerAnimator.Play("LeftDown");
					_arrowLocation.gameObject.SetActive(true);
					_arrowLocation.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 125f));
					_arrowLocation.localPosition = new Vector3(-114f, 93f, 0f);
				break;
				case FingerAnimState.LeftUp:
					_arrowFingerAnimator.Play("LeftUp");
					_arrowLocation.gameObject.SetActive(true);
					_arrowLocation.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 60f));
					_arrowLocation.localPosition = new Vector3(36f, 130f, 0f);
				break;
				case FingerAnimState.RightUp:
					_arrowFingerAnimator.Play("RightUp");
					_arrowLocation.gameObject.SetActive(true);
					_arrowLocation.localRotation = Quaternion.Euler(new Vector3(0f, -180f, 60f));
					_arrowLocation.localPosition = new Vector3(-47f, 130f, 0f);
				break;
				case FingerAnimState.RightDown:
					_arrowFingerAnimator.Play("RightDown");
					_arrowLocation.gameObject.SetActive(true);
					_arrowLocation.localRotation = Quaternion.Euler(new Vector3(0f, -180f, 125f));
					_arrowLocation.localPosition = new Vector3(107f, 90f, 0f);
				break;
				case FingerAnimState.Holding:			
					_arrowFingerAnimator.Play("Holding");
					_arrowLocation.gameObject.SetActive(false);
				break;
				default:
					_arrowFingerAnimator.StopPlayback();
				break;
			}
		}
	}

	public void InitTutorialControl(){
		_brownCount = 0;
		_smallBase.gameObject.SetActive(true);
	}

	public void ShowTutorial(float posY = -520.0f){
		_posY = posY;
		// The sprite advances even when the early return below leaves a visible panel in place.
		ShowBrownNormal();
		// A running slide-out is stopped and the panel slides back in; an already active panel is
		// otherwise left alone.
		if( _hideAnim != null && _hideAnim.running )
			_hideAnim.Stop ();
		else{
			if(gameObject.activeSelf) return;
		}
		if( _tutorialTouch ) touchScreenVisible(!_tutorialTouch);
		gameObject.SetActive(true);
		// The sound plays 0.4 s into the 0.8 s slide, and CancelShowSound can drop it.
		Invoke("PlayShowSound", 0.4f);
		Vector3 from = new Vector3(-10.0f, -1000.0f, 0.0f);
		Vector3 to = new Vector3(-10.0f, _posY, 0.0f);

		float time = 0.8f;

		AnimatePosition.Do(_smallBase.gameObject, (EZAnimation.ANIM_MODE)2, from, to, EZAnimation.GetInterpolator((EZAnimation.EASING_TYPE)3), time, 0f, null, (anim)=>{
			_showTutorialComplete = true;
			if( _touchScreen ) {
				touchScreenVisible( _tutorialTouch );
			}
		});
	}

	void PlayShowSound(){
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
	}

	public void CancelShowSound(){
		CancelInvoke("PlayShowSound");
	}

	public void HideTutorial(EZAnimation.CompletionDelegate anim){
		// Clearing this first stops a tutorialTouch set during the slide-out from bringing back
		// the prompt.
		_showTutorialComplete = false;
		touchScreenVisible(false);
		_arrowFinger.gameObject.SetActive(false);
		Vector3 from = new Vector3(-10.0f, _posY, 0.0f);
		Vector3 to = new Vector3(-10.0f, -1000.0f, 0.0f);
		
		float time = 0.4f;

		_hideAnim = AnimatePosition.Do( _smallBase.gameObject, (EZAnimation.ANIM_MODE)2, from, to, EZAnimation.GetInterpolator((EZAnimation.EASING_TYPE)0), time, 0f, null, anim);
	}

	public void HideTutorial(){
		HideTutorial( (EZAnimation anim) => { 
			gameObject.SetActive(false);
			_hideAnim = null;
		});
	}

	public void HideBase(){
		// Starts from the fixed height -520 rather than _posY, and deactivates only the base.
		Vector3 from = new Vector3(-10.0f, -520.0f, 0.0f);
		Vector3 to = new Vector3(-10.0f, -1000.0f, 0.0f);
		
		float time = 0.4f;
		
		AnimatePosition.Do( _smallBase.gameObject, (EZAnimation.ANIM_MODE)2, from, to, EZAnimation.GetInterpolator((EZAnimation.EASING_TYPE)0), time, 0f, null, (anim) => { 
			_smallBase.gameObject.SetActive(false);
		});
	}

	public void DestroyHidePopup(){
		HideTutorial((EZAnimation anim) => { 
			Destroy(gameObject);
		});
	}
}
