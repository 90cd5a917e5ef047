/*
 * Popup that shows the reward texture and a localized description for a reward type, then runs a
 * caller-supplied callback once when OK is pressed.
 */
using UnityEngine;

public class OpenGachaTicketPopup : LPCommonPopup
{
	public GameObject _anchor;
    public UITexture _reward;
    public UILabel _descLabel;
	
	#region Unity Event
	void OnDestroy()
	{
		_descLabel = null;
        _anchor = null;
        _reward = null;
		_next = null;
		base.OnDestroy();
	}
	#endregion
	
	#region Get&Set
	#endregion
	
	#region Public Functions	
    /// <summary>
    /// Clears any earlier delegate before storing next; an unknown reward type blanks the texture
    /// and text so content from a previous opening is not left showing.
    /// </summary>
    public void SetInfo(int type, System.Action next)
    {
        if (LobbyUIControl.instance) LobbyUIControl.instance.SetEnableInput(true);
        
		SetDelegate(null, false);
		
		gameObject.SetActive(true);
		gameObject.transform.localPosition = Vector3.zero;
		
	    _next = next;
	    
        if (LPGameData.instance._dicRewardInfo.ContainsKey(type))
        {
            LPGameData.RewardInfo info = LPGameData.instance._dicRewardInfo[type];

            LPGameData.instance.SetRewardTexture(type, _reward, false);
			// The reward's localized name fills the popup's localized format string.
			_descLabel.text = string.Format(Localization.Get("lb_minimon_coupon_POPUP"),Localization.Get(info.strKey));
        }
        else
        {
            _reward.mainTexture = null;
            _descLabel.text = string.Empty;
        }
    }
    #endregion
    public void OnOkay()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
        // The close sound plays even when the press is ignored because a network response is
        // pending.
        if(NetworkController.isWaitingForResponse == true)
    	    return;

        // The wrapper nulls _next after calling it, so the callback fires at most once.
        SetDelegate(delegate()
                    {
                        if (_next != null) _next();
						_next = null;
                    },false);
        
        OnClosePopupButtonClicked();
   	}

	
    #region Member-Variable
    private System.Action _next; 
    #endregion
	
}
