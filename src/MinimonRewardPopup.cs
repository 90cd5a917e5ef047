/*
 * Shows the minimon won from a reward. SetInfo looks the reward up and, for a Minimon reward,
 * shows its image and name; the okay button closes the popup and then opens the minimon list.
 */
using UnityEngine;

public class MinimonRewardPopup : LPCommonPopup
{
	[SerializeField] private UITexture	_imageMinimon;
	[SerializeField] private UILabel	_label;

	void OnDestroy()
	{
		_imageMinimon = null;
		_label = null;
		base.OnDestroy();
	}

	public void SetInfo(int reward)
	{
		Logger.Log ("reward = " + reward);

		SetDelegate (null, false);

		// Cleared first, so an unknown or non-Minimon reward shows an empty popup instead of
		// earlier content.
		_imageMinimon.mainTexture = null;
		_label.text = string.Empty;

		LPGameData.RewardInfo rewardInfo = LPGameData.instance.GetRewardInfo((uint)reward);

		if(rewardInfo != null && rewardInfo.strType == "Minimon")
		{
			// The item type is padded to three digits, so 7 gives "m_007_Normal".
			_imageMinimon.mainTexture = LPGameData.instance.GetMinimonTexture(string.Format("m_{0:000}_Normal", rewardInfo.itemType));
			_imageMinimon.MakePixelPerfect();
			_label.text = string.Format(Localization.Get("lb_luckybag_getresult_popup2"), Localization.Get(rewardInfo.strKey));
		}
	}

	public void OnOkay()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);

		if(NetworkController.isWaitingForResponse)
			return;

		SetDelegate(()=>{

			LobbyUIControl.instance._popupMgr.ShowMinimonListPopup();

		}, false);

		OnClosePopupButtonClicked ();
	}

	public void OnClose()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);

		if(NetworkController.isWaitingForResponse)
			return;
		
		OnClosePopupButtonClicked ();
	}
}
