/*
 * Shows and hides a lobby popup through the lobby's popup manager, using one of four animations
 * chosen by flags: slide sideways, slide down, scale, or an Animation clip. Showing registers the
 * popup with the manager and sets its panel depth from the manager's open count. It then runs the
 * completion after the animation and an optional delay. Closing unregisters the popup, moves it
 * under the manager's popup root, deactivates it and calls the delegate from SetDelegate; with
 * _doOnlyDelegate set, closing only calls that delegate. The close flag blocks a second close
 * until the next ShowPopup.
 */
using UnityEngine;
using System;
using System.Collections;

public class LPCommonPopup : MonoBehaviour
{
    public GameObject _popup;
    public GameObject _ranking;
	public Animation _popupAni;
    [HideInInspector]   
    public UIPanel _panel;
	
    public bool _slideSideEff;
    public bool _scaleEff;
    public bool _slideDownEff;
    public bool _doOnlyDelegate;
	
    /// <summary>
    /// Set by the first close request and cleared by ShowPopup, so repeated close clicks return
    /// early.
    /// </summary>
    protected bool close = false;
    protected Transform _popupTrans;
    /// <summary>
    /// Called when a close finishes, or on its own when _doOnlyDelegate is set.
    /// </summary>
    protected System.Action _closed;

    public virtual void Awake()
    {
        _panel = gameObject.GetComponent<UIPanel>();
        _popupTrans = transform;
    }
    public virtual void OnDestroy()
    {
        _popup = null;
        _panel = null;
        _ranking = null;
        _panel = null;
        _popupTrans = null;
    }

    public void SetDelegate(System.Action closed, bool doOnlyDelegate = false)
    {
        _closed = closed;

        _doOnlyDelegate = doOnlyDelegate;
    }

    public void DoDelegate()
    {
        if (_closed != null)
            _closed();
    }

	/// <summary>
	/// Closes immediately with no animation and without calling the close delegate.
	/// </summary>
	public void ClosePopup()
	{
        LobbyUIControl.instance._popupMgr.RemoveEnablePopup(this);
		_popupTrans.parent = LobbyUIControl.instance._popupMgr._popupTrs;
		gameObject.SetActive(false);
	}

    public virtual void OnClosePopupButtonClicked()
	{
		if(gameObject == null || gameObject.activeSelf == false || close == true)
			return;

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);

		LobbyUIControl.instance._popupMgr._closePopup = null;
		
		close = true;
		// The flags are checked in this order, so when several are set only the first true one
		// applies. In the delegate-only case the popup stays active and registered.
		if(_doOnlyDelegate)
        {
            Logger.Log("_doOnlyDelegate");
            DoDelegate();
        }
		else if(_slideSideEff == true)
		{
			// Slides the content 800 units left over 0.4 s after a 0.2 s delay, then unregisters,
			// calls the delegate, reparents, and moves the root to the same x before deactivating
			// it.
			AnimatePosition.Do(_popup, EZAnimation.ANIM_MODE.To, new Vector3(-800, 0, 0), EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), 0.4f, 0.2f, null, (anim)=>{
				
				LobbyUIControl.instance._popupMgr.RemoveEnablePopup(this);
                DoDelegate();
				
				_popupTrans.parent = LobbyUIControl.instance._popupMgr._popupTrs;

				// The Unity null check skips the reset if the object was destroyed while the
				// animation ran.
				if(gameObject)
				{
					gameObject.transform.localPosition = new Vector3(-800,0,0);
					gameObject.SetActive(false);
				}
			});
		}
		else if(_slideDownEff == true)
		{
			AnimatePosition.Do(_popup, EZAnimation.ANIM_MODE.To, new Vector3(0, 1200, 0), EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), 0.4f, 0.1f, null, (anim)=>{

				LobbyUIControl.instance._popupMgr.RemoveEnablePopup(this);

                DoDelegate();
				
				_popupTrans.parent = LobbyUIControl.instance._popupMgr._popupTrs;

				if(gameObject)
				{					
					gameObject.transform.localPosition = new Vector3(0, 1200, 0);
					gameObject.SetActive(false);
				}
			});
		}
		else if(_scaleEff == true)
		{
			// Closes in two stages: a 0.1 s squeeze to 98%, then a 0.35 s shrink from the current
			// scale to zero.
			AnimateScale.Do(_popup, EZAnimation.ANIM_MODE.FromTo, Vector3.one, new Vector3(0.98f, 0.98f, 0.98f), EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.SpringInOut), 0.1f, 0.0f, null, (anim1)=>{
				AnimateScale.Do(_popup, EZAnimation.ANIM_MODE.FromTo, _popup.transform.localScale, Vector3.zero, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), 0.35f, 0.0f, null, (anim2)=>{

					LobbyUIControl.instance._popupMgr.RemoveEnablePopup(this);
                    DoDelegate();
					
					_popupTrans.parent = LobbyUIControl.instance._popupMgr._popupTrs;

					if(gameObject)
					{
						gameObject.transform.localPosition = new Vector3(0,1200,0);
						gameObject.SetActive(false);
					}
				});
			});
		}
		else
		{
			if(_popupAni != null)
			{
				AnimationClip clip = _popupAni.GetClip("popup_disappear");
				if(clip != null)
				{
					_popupAni.Play(clip.name);
				}
				else
				{
					_popupAni.Play();
				}
			}

			// HideAction waits for the length of the Animation's default clip before this cleanup
			// runs.
			StartCoroutine(HideAction(()=>{
                LobbyUIControl.instance._popupMgr.RemoveEnablePopup(this);

				_popupTrans.parent = LobbyUIControl.instance._popupMgr._popupTrs;

				if(gameObject)
				{
					gameObject.transform.localPosition = new Vector3(0,1200,0);
					gameObject.SetActive(false);
				}

                // In this branch the delegate runs after deactivation, while the other branches
                // call it before reparenting.
                DoDelegate();
			}));
		}
	}

	/// <summary>
	/// Deactivates without unregistering from the manager or calling the delegate, and clears
	/// _doOnlyDelegate.
	/// </summary>
	public void HidePopup()
	{
		_doOnlyDelegate = false;
		
		_popupTrans.parent = LobbyUIControl.instance._popupMgr._popupTrs;

		gameObject.SetActive(false);
    }

    public virtual void ShowPopup(System.Action completed = null, float completedDelay = 0.0f)
	{
		// An already active popup is not shown again, and its completion is not called.
		if(gameObject.activeSelf == true)
			return;
		close = false;
		
        LobbyUIControl.instance._popupMgr.AddEnablePopup(this);
        // Each open popup adds three depth levels; for example, if the manager reports 2 open
        // popups, the depth is 10 + 2 * 3 = 16.
        _panel.depth = 10 + LobbyUIControl.instance._popupMgr.enablePopupCnt * 3;

        Logger.Log("ShowPopup depth = " + _panel.depth);
		
		_popupTrans.localPosition = Vector3.zero;
		gameObject.SetActive(true);

        LobbyUIControl.instance.SetEnableInput(true);
		if(_slideSideEff == true)
		{
			
			_popup.transform.localPosition = new Vector3(800,0,0);
			AnimatePosition.Do(_popup, EZAnimation.ANIM_MODE.To, Vector3.zero, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.CubicInOut), 0.6f, 0.2f, null, (end)=>{
                StartCoroutine(ShowAction(completed, completedDelay));
			});
		}
		else if(_slideDownEff == true)
		{
			_popup.transform.localPosition = new Vector3(0,1200,0);
			AnimatePosition.Do(_popup, EZAnimation.ANIM_MODE.To, Vector3.zero, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.BounceOut), 0.4f, 0.3f, null, (end)=>{
				_popup.transform.localPosition = Vector3.zero;
                // The completion is skipped if the popup was deactivated during the slide.
                if (gameObject.activeSelf)
                {
                    StartCoroutine(ShowAction(completed, completedDelay));
                }
			});
		}
		else if(_scaleEff == true)
		{
			_popup.transform.localPosition = Vector3.zero;
			_popup.transform.localScale = Vector3.zero;
			AnimateScale.Do(_popup, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, Vector3.one, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.BounceOut), 0.3f, 0.2f, null, (end)=>{
                StartCoroutine(ShowAction(completed, completedDelay));
			});
		}
		else
		{
			if(_popupAni != null)
			{
				AnimationClip clip = _popupAni.GetClip("popup_appear");
				if(clip != null)
				{
					_popupAni.Play(clip.name);
				}
				else
				{
					_popupAni.Play();
				}
			}

            // As in the slide-down branch, no completion is started when the object is inactive.
            if (gameObject.activeSelf)
            {
                StartCoroutine(ShowAction(completed, completedDelay));
            }
		}
	}


	protected IEnumerator HideAction(System.Action completed)
	{
		Logger.Log("HideAction!!!!!");
		if(_popupAni != null)
		{
			yield return new WaitForSeconds(_popupAni.clip.length);
		}

		if (completed != null)
		    completed();
	}
	
	/// <summary>
	/// Waits for the default clip's length when an Animation is assigned, then for the extra delay,
	/// then calls completed.
	/// </summary>
	protected IEnumerator ShowAction(System.Action completed, float completedDelay = 0.0f)
	{
		Logger.Log("ShowAction!!!!!");

		if(_popupAni != null)
		{
			yield return new WaitForSeconds(_popupAni.clip.length);
		}

		yield return new WaitForSeconds(completedDelay);

		if (completed != null)
		    completed();
	}

    /// <summary>
    /// Waits only for the given delay and does not consider any animation clip.
    /// </summary>
    protected IEnumerator ShowIPhoneAction(System.Action completed, float completedDelay = 0.0f)
    {
        Logger.Log("ShowIPhoneAction!!!!!");
        
        yield return new WaitForSeconds(completedDelay);

        if (completed != null)
            completed();
    }

}
