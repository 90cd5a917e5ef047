/*
 * Shows a centered gift message with an optional brown element, registers the continuation passed
 * as next, and closes when confirmed.
 */
using UnityEngine;

public class GotGiftPopup : LPCommonPopup
{
	public UILabel		_message;
	public GameObject	_brown;
	
	System.Action 		_okay;

	public GotGiftPopup () {}

	public void InitPopup ( string msg, System.Action next, bool bHideBrown = false )
	{
		// Input is re-enabled only when a lobby controller instance exists.
		if( LobbyUIControl.instance )  
			LobbyUIControl.instance.SetEnableInput(true);
		
		gameObject.SetActive( true );
		gameObject.transform.localPosition = Vector3.zero;

		_brown.SetActive( !bHideBrown );

		SetDelegate( next, false );	
		_message.text = msg;
	}

	public void OnOkay ()
	{
		Speaker.instance.Play ( SoundTags.LB_FX_COMMON_CLOSE );
		OnClosePopupButtonClicked();
	}
}
