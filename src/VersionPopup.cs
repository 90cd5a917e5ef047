/*
 * Popup that shows version text; its delete-all button registers LPDownload.instance.DeleteAll as
 * the popup delegate and then closes the popup.
 */
using UnityEngine;

public class VersionPopup : LPCommonPopup
{
	public UILabel versions;
	#region Unity-System

	public void OnDestroy()
	{
        versions = null;
        base.OnDestroy();
	}

    #endregion

	#region System-Function

	public void Init ()
	{
	}
	public void SetInfo(string text)
	{
        versions.text = text;
        // Clears any delegate left over from an earlier opening.
        SetDelegate(null, false);
	}
	
	public void OnButtonDeleteAll()
	{
		SetDelegate(delegate() {
					LPDownload.instance.DeleteAll();
				},false);
		OnClosePopupButtonClicked();
	}
	#endregion
}
