/*
 * Shows a fixed collaboration message whose OK button closes the popup and then runs the caller's
 * action. A plain close runs nothing, because Init clears the delegate.
 */
using System;
using UnityEngine;

public class CollaborationPopup : LPCommonPopup
{
    public GameObject _anchor;
    public UILabel _descLabel;
    public UILabel _okLabel;
    public UIButton _cancelButton;

    Action _okay;

    void OnDestroy()
    {
        _okay = null;

        _descLabel = null;
        _okLabel = null;
        _cancelButton = null;

        _anchor = null;

        base.OnDestroy();
    }

    public void OnOkay()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
        if (NetworkController.isWaitingForResponse)
        {
            return;
        }

        // The stored action is wrapped into the popup's delegate just before closing, so it runs
        // through the base close path and not right away.
        SetDelegate(new Action(() =>
        {
            if (_okay != null)
            {
                _okay();
            }
        }));
        OnClosePopupButtonClicked();
    }

    /// <summary>
    /// Call before showing: it stores the OK action and resets the delegate to null, so only OnOkay
    /// attaches the action.
    /// </summary>
    public void Init(Action next)
    {
        _descLabel.text = Localization.Get("lb_msg_collaboration");
        _okLabel.text = Localization.Get("lb_msg_gotolinepop");
        _okay = next;

        SetDelegate(null);
    }
}
