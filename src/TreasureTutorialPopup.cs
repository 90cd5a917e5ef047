/*
 * Runs a scripted tutorial as a queue of steps. The Add methods append closures to _lstAction, and
 * CheckNext removes and runs the first one. Steps that animate (character entrance, hiding the
 * balloon, moving the anchor) call CheckNext when they finish, and highlight steps call it at
 * once. Balloon steps run only the caller's callback, if any, and otherwise wait for the next
 * button or a touch on the collider. When the queue is empty, CheckNext restores the lobby
 * curtain's dimming and closes the popup.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using XDR;

public class TreasureTutorialPopup : LPCommonPopup
{
    private const float BALLOON_DEFAULT_POS_X = -1f;
    private const float BALLOON_DEFAULT_POS_Y = 110f;
    private const int BALLOON_DEFAULT_WIDTH = 580;
    private const int BALLOON_DEFAULT_HEIGHT = 230;
    /// <summary>
    /// Lower limit for the balloon width; height has no limit.
    /// </summary>
    private const int BALLOON_MINIMUM_WIDTH = 200;

    [SerializeField]
    private HighlightArea _highlight;

    [SerializeField]
    private GameObject _anchor;

    [SerializeField]
    private Animation _animBalloon;

    [SerializeField]
    private Animation _animBrown;

    [SerializeField]
    private UILabel _labelText;

    [SerializeField]
    private GameObject _goButton;

    [SerializeField]
    private GameObject _brownLight;

    [SerializeField]
    private UISprite _BalloonHead;

    private bool _isButtonShown;
    /// <summary>
    /// Shows or hides the next button along with the flag.
    /// </summary>
    public bool isButtonShown
    {
        get { return _isButtonShown; }
        set
        {
            _isButtonShown = value;
            _goButton.SetActive(_isButtonShown);
        }
    }

    [SerializeField]
    private BoxCollider _coller;

    private bool _isTouchEnabled;
    /// <summary>
    /// Enables or disables the touch collider. While touch is enabled the next button is ignored,
    /// so only a touch can advance.
    /// </summary>
    public bool isTouchEnabled
    {
        get { return _isTouchEnabled; }
        set
        {
            _isTouchEnabled = value;
            _coller.enabled = _isTouchEnabled;
        }
    }

    /// <summary>
    /// Pending tutorial steps in run order; steps are always taken from the front.
    /// </summary>
    [SerializeField]
    private List<System.Action> _lstAction = new List<System.Action>();

    public override void OnDestroy()
    {
        base.OnDestroy();

        if (_lstAction != null)
        {
            _lstAction.Clear();
            _lstAction = null;
        }

        _highlight = null;
        _anchor = null;
        _animBalloon = null;
        _animBrown = null;
        _labelText = null;
        _goButton = null;
        _coller = null;
    }

    /// <summary>
    /// Resets the view: clears the highlight to a zero area, puts the anchor at (0, -54) and hides
    /// both the balloon and the character.
    /// </summary>
    public void Init()
    {
        SetHighlight(Vector2.zero, Vector2.zero);

        _anchor.transform.localPosition = new Vector2(0, -54);
        _animBalloon.gameObject.SetActive(false);
        _animBrown.gameObject.SetActive(false);
    }

    public void SetHighlight(Vector2 pos, Vector2 size)
    {
        _highlight.SetArea((int)pos.x, (int)pos.y, (int)size.x, (int)size.y);
    }

    public void ShowBrown(System.Action next)
    {
        if (!_animBrown.gameObject.activeSelf)
        {
            _animBrown.gameObject.SetActive(true);
        }
        StartCoroutine(_showBrown(next));
    }

    /// <summary>
    /// Places the character at (503, -283) and plays its show clip. Input stays disabled for the
    /// clip's length, and next runs after that.
    /// </summary>
    private IEnumerator _showBrown(System.Action next)
    {        
        LobbyUIControl.instance.SetEnableInput(false);

        _animBrown.transform.localPosition = new Vector3(503, -283, 0);
        _animBrown.Play("tutorial_show_brown");
        yield return new WaitForSeconds(_animBrown["tutorial_show_brown"].length);

        LobbyUIControl.instance.SetEnableInput(true);

        if (next != null)
        {
            next();
        }
    }

    public void HideBalloon( System.Action next)
    {
        isButtonShown = false;
        StartCoroutine(_hideBalloon(next));
    }

    /// <summary>
    /// Turns off the character's touch light and plays the hide clip. The balloon is deactivated
    /// when the clip ends, and input returns only after a further 0.5 s pause.
    /// </summary>
    private IEnumerator _hideBalloon(System.Action next)
    {
        LobbyUIControl.instance.SetEnableInput(false);

        if (_brownLight != null && _brownLight.activeSelf == true)
        {
            _brownLight.SetActive(false);
        }
            
        _animBalloon.Play("tutorial_hide_balloon");
        yield return new WaitForSeconds(_animBalloon["tutorial_hide_balloon"].length);
        _animBalloon.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.5f);

        LobbyUIControl.instance.SetEnableInput(true);

        if (next != null)
        {
            next();
        }
    }

    /// <summary>
    /// Resets the balloon to the 580x230 default each time, so a custom size from an earlier step
    /// does not carry over.
    /// </summary>
    public void ShowBalloon(string text, System.Action next, bool showbutton = true)
    {
        if (!_animBalloon.gameObject.activeSelf)
        {
            _animBalloon.gameObject.SetActive(true);
        }

        SetBalloonSize(new Vector2(BALLOON_DEFAULT_WIDTH, BALLOON_DEFAULT_HEIGHT));

        _labelText.text = text;
        isButtonShown = showbutton;
        StartCoroutine(_showBalloon(next));
    }
    
    public void ShowBalloon(string strText, System.Action kNext, Vector2 vSize, bool bShowButton = true)
    {
        if( !_animBalloon.gameObject.activeSelf )
        {
            _animBalloon.gameObject.SetActive(true);
        }

        SetBalloonSize(vSize);

        _labelText.text = strText;
        isButtonShown = bShowButton;
        StartCoroutine(_showBalloon(kNext));
    }

    private IEnumerator _showBalloon(System.Action next)
    {
        LobbyUIControl.instance.SetEnableInput(false);

        _animBalloon.Play("tutorial_show_balloon");
        yield return new WaitForSeconds(_animBalloon["tutorial_show_balloon"].length);
        LobbyUIControl.instance.SetEnableInput(true);

        if (next != null)
        {
            next();
        }
    }

    /// <summary>
    /// Moves the anchor to pos with a quadratic ease-in over 0.4 s after a 0.2 s delay. Input is
    /// disabled until the move completes.
    /// </summary>
    public void MovePostion(Vector2 pos, System.Action next)
    {
        Logger.Log("MovePostion");

        LobbyUIControl.instance.SetEnableInput(false);

        AnimatePosition.Do(_anchor, 
                           EZAnimation.ANIM_MODE.To,
                           pos, 
                           EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.QuadraticIn),
                           0.4f, 0.2f, null, 
                           (anim) =>
                            {
                                LobbyUIControl.instance.SetEnableInput(true);

                                if (next != null)
                                {
                                    next();
                                }
                            });
    }

    public void AddInit()
    {
        _lstAction.Add(delegate ()
                             {
                                 Init();
                                 ShowBrown(CheckNext);
                             });
    }

    public void AddMove(Vector2 pos)
    {
        _lstAction.Add(delegate ()
                       {
                           MovePostion(pos, CheckNext);
                       });
    }

    /// <summary>
    /// The collider is resized to the highlight size, and touch is enabled only when requested. The
    /// step advances at once.
    /// </summary>
    public void AddHighlightOn(Vector2 pos, Vector2 size, bool enableTouch = false)
    {
        _lstAction.Add(delegate ()
                       {
                           isTouchEnabled = enableTouch;
                           _coller.size = size;
                           SetHighlight(pos, size);
                           CheckNext();
                       });
    }

    public void AddHighlightOff()
    {
        _lstAction.Add(delegate ()
                       {
                           isTouchEnabled = false;
                           SetHighlight(Vector2.zero, Vector2.zero);
                           CheckNext();
                       });
    }

    /// <summary>
    /// Passes no callback, so the queue waits here until the next button or a touch calls
    /// CheckNext.
    /// </summary>
    public void AddShowBalloon(string text)
    {
        _lstAction.Add(delegate ()
                       {
                           ShowBalloon(text, null);
                       });
    }

    /// <summary>
    /// kNext runs after the balloon has appeared. The queue advances only if kNext, or a later
    /// button press, calls CheckNext.
    /// </summary>
    public void AddShowBalloon(string strText, System.Action kNext, bool bShowButton = true)
    {
        _lstAction.Add(delegate ()
                       {
                           ShowBalloon(strText, kNext, bShowButton);
                       });
    }

    public void AddShowBalloon(string strText, System.Action kNext, Vector2 vSize, bool bShowButton = true)
    {
        _lstAction.Add(delegate ()
                            {
                                ShowBalloon(strText, kNext, vSize, bShowButton);
                            });
    }

    public void AddhideBalloon()
    {
        _lstAction.Add(delegate ()
                       {
                           HideBalloon(CheckNext);
                       });
    }

    /// <summary>
    /// Does not call CheckNext itself, so next must advance the queue or leave it waiting for
    /// input.
    /// </summary>
    public void AddAction(System.Action next)
    {
        _lstAction.Add(delegate ()
                       {
                           if (next != null)
                           {
                               next();
                           }
                       });
    }

    /// <summary>
    /// The step is removed before it runs, so a step that calls CheckNext right away, such as a
    /// highlight step, starts the following one in the same call. The curtain is transparent while
    /// steps remain and goes back to 0.7 alpha black when the queue ends.
    /// </summary>
    public void CheckNext()
    {
        Logger.Log("CheckNext Remain : " + _lstAction.Count);

        if (_lstAction.Count > 0)
        {
            if (LobbyUIControl.instance)
            {
                LobbyUIControl.instance._bgCurtain.color = new Color(0, 0, 0, 0);
            }

            System.Action next = _lstAction[0];
            _lstAction.RemoveAt(0);
            next();
        }
        else
        {
            if (LobbyUIControl.instance)
            {
                LobbyUIControl.instance._bgCurtain.color = new Color(0, 0, 0, 0.7f);
            }

            OnClosePopupButtonClicked();
        }
    }

    public  void OnNextButtonClicked()
    {
        Logger.Log("OnNextButtonClicked");

        if (_isTouchEnabled)
        {
            return;
        }

        CheckNext();
    }

    public void OnTouchClicked()
    {
        Logger.Log("OnTouchClicked");

        CheckNext();
    }

    public void ActiveBrownTouchLight()
    {
        if (null != _brownLight)
        {
            _brownLight.SetActive(true);
        }
    }

    /// <summary>
    /// Clamps the width to at least 200 and leaves the height as given. The head is then raised by
    /// half the height minus 5, using integer division: a height of 230 (or 231) gives y = 110.
    /// </summary>
    private void SetBalloonSize(Vector2 vSize)
    {
        if( null == _BalloonHead )
        {
            return;
        }

        int nWidth = (int)vSize.x;
        if( nWidth < BALLOON_MINIMUM_WIDTH )
        {
            nWidth = BALLOON_MINIMUM_WIDTH;
        }

        int nHeight = (int)vSize.y;

        _BalloonHead.SetDimensions(nWidth, nHeight);

        float fPivotOffset = (nHeight / 2) - 5;
        Vector2 vLocalPos = new Vector2(BALLOON_DEFAULT_POS_X, fPivotOffset);
        SetBalloonLocalPosition(vLocalPos);
    }

    private void SetBalloonLocalPosition(Vector2 vLocalPos)
    {
        _BalloonHead.transform.localPosition = vLocalPos;
    }
}
