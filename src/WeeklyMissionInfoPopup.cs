/*
 * Popup that displays caller-supplied text; OK plays the close sound and closes it unless a
 * network response is still pending.
 */
using UnityEngine;

public class WeeklyMissionInfoPopup : LPCommonPopup
{
    public UILabel _descLabel;
	
	#region Unity Event
	void OnDestroy()
	{
		_descLabel = null;
		base.OnDestroy();
	}
	#endregion
	
	#region Get&Set
	#endregion
	
	#region Public Functions	
    public void SetInfo(string text)
    {
	    _descLabel.text = text;
    }
    #endregion
    public void OnOkay()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
        if(NetworkController.isWaitingForResponse == true)
    	    return;
        
        OnClosePopupButtonClicked();
   	}
	
}
