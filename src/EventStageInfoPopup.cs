/*
 * Event stage popup that opens without animation at a depth based on the number of open popups. On
 * close it detaches from the popup manager, returns under the manager's popup root and parks
 * itself off-screen; the info button closes it and then opens a board view.
 */
using UnityEngine;


public class EventStageInfoPopup : LPCommonPopup
{	
	public EventStageInfoPopup()
		: base()
	{
	}
	void Start()
	{
	}
	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void ShowPopupNoAnim()
	{
		if (gameObject.activeSelf) return;
		this.close = false;
		LobbyUIControl.instance._popupMgr.AddEnablePopup(this);
		this._panel.depth = 10 + LobbyUIControl.instance._popupMgr.enablePopupCnt * 3;
		Logger.Log("ShowPopupNoAnim depth = " + this._panel.depth);
		this._popupTrans.localPosition = Vector3.zero;
		this._popup.transform.localScale = Vector3.one;
		gameObject.SetActive(true);
		LobbyUIControl.instance.SetEnableInput(true);
	}

	public override void OnClosePopupButtonClicked()
	{
		Logger.Log("OnClosePopupButtonClicked");
		if (gameObject.activeSelf == false) 
		{
			return;
		}

		Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
        // Clears the manager's close callback before unregistering this popup.
        LobbyUIControl.instance._popupMgr._closePopup = null; // call back remove
		LobbyUIControl.instance._popupMgr.RemoveEnablePopup(this);	
		this.close = false;
		this.gameObject.SetActive(false);
		this._popupTrans.parent = LobbyUIControl.instance._popupMgr._popupTrs ;
		// Parked 1200 units above the origin while inactive; ShowPopupNoAnim recentres only
		// _popupTrans.
		this.gameObject.transform.localPosition = new Vector3(0.0f, 1200.0f, 0.0f);
	}
	
	public void OnInfoButtonClicked()
	{
		OnClosePopupButtonClicked();
		// The popup is closed first, then the board opens.
		LineSDKController.instance.ShowBoardWithTermId("LGLP2_event", "EVENT");			
	}
	

}
