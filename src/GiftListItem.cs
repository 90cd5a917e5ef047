/*
 * Shows one row of a friend gift list with the friend's nickname, photo and a send button. SetInfo
 * cancels any download for the row's previous photo, fills the row from the cached friend
 * dictionary, swaps a downloaded texture back to the default and then starts a new download. A row
 * refilled with another friend therefore doesn't keep loading the old picture.
 */
using UnityEngine;

public class GiftListItem : LPUIListItem
{
	public UITexture _photo;

	public Texture2D _defaultTexture;

	public UIButton _sendButton;

	public UISprite _buttonIcon;

	public UISysFontLabel _nick;

	private string _photoUrl = string.Empty;

	private string _mid = string.Empty;

	private void OnDestroy()
	{
		_sendButton = null;
		_buttonIcon = null;
		_photo = null;
		_nick = null;
	}

	public void SetInfo(string mid, bool bDisable)
	{
		if (!string.IsNullOrEmpty(_photoUrl))
		{
			DownLoadUrl.instance.CancelDownload(_photoUrl, _photo);
		}
		// An unknown friend still keeps the given mid so a gift can be sent, but gets an empty
		// nickname and no photo download.
		if (LPGameData.instance._dicFriendsInfo.ContainsKey(mid))
		{
			LPUser friend = LPGameData.instance._dicFriendsInfo[mid];
			LPCommon.EllipsisLabel(ref _nick, friend._nick, 200);
			_photoUrl = friend._photo;
			_mid = friend._mid;
		}
		else
		{
			_nick.text = string.Empty;
			_photoUrl = string.Empty;
			_mid = mid;
		}
		_sendButton.isEnabled = !bDisable;
		// A disabled row shows the check icon; SendSuccess later switches a row to this same
		// state.
		_buttonIcon.spriteName = ((!bDisable) ? "icon_Send_move" : "icon_Check_move");
		SetDefaultTexture();
		DownloadPhoto();
	}

	public void DownloadPhoto()
	{
		if (!(_photoUrl == string.Empty))
		{
			DownLoadUrl.instance.Download(_photo, _photoUrl, _mid);
		}
	}

	private void SetDefaultTexture()
	{
		if ((bool)_photo)
		{
			Texture mainTexture = _photo.mainTexture;
			// Only a nameless texture, such as one created at runtime, is destroyed; named assets
			// like the default texture are left alone.
			if ((bool)mainTexture && mainTexture.name.Length == 0)
			{
				UnityEngine.Object.Destroy(mainTexture);
				if ((bool)_defaultTexture)
				{
					_photo.mainTexture = _defaultTexture;
				}
			}
		}
	}

	public void OnSendGiftButtonClicked()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		string confirmMessage = Localization.Get("lb_friend_send_msg_gift");
		LPCommonDialog.ShowOkay(confirmMessage, delegate
		{
			REQ_SendPresentMail request = new REQ_SendPresentMail();
			request.nUserNo = LPCommon.instance.user._number;
			request.nFriendIndex = Index;
			request.strFriendMid = _mid;
			request.nMailType = 3;
			request.strContents = string.Empty;
			NetworkController.instance.HttpAsyncCall(request);
		});
	}

	public void SendSuccess(string mid)
	{
		// Compares against this row's mid so only the matching row switches to the sent state.
		if (mid == _mid)
		{
			_sendButton.isEnabled = false;
			_buttonIcon.spriteName = "icon_Check_move";
		}
	}
}
