/*
 * Shows event progress as a bar plus a "current/target" label and re-enables lobby input;
 * confirming closes it unless a network response is pending.
 */
using UnityEngine;

public class EventProgressPopup : LPCommonPopup
{
	public UIProgressBar _progress;
	public UILabel		 _labelProgress;
	
	public EventProgressPopup () {}
	void OnDestroy()
	{
		_progress = null;
		_labelProgress = null;
		base.OnDestroy();
	}
	
	//-----------------------------------------------------
	public void SetInfo ( int dest, int cur )
	{
		// The ratio is floored at zero; for cur 3 and dest 10 the bar reads 0.3 and the label
		// reads 3/10.
		_progress.value = Mathf.Max ( (float)cur / (float)dest, 0f );
		_labelProgress.text = string.Format( "{0}/{1}", cur, dest );

        LobbyUIControl.instance.SetEnableInput(true);
    }

    public void OnOkay()
    {
		Speaker.instance.Play ( SoundTags.LB_FX_COMMON_CLOSE );
        if (NetworkController.isWaitingForResponse)
            return;
        OnClosePopupButtonClicked();
    }
}
