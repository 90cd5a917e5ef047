/*
 * Fills one reused row of the invite list. SetInfo looks up the friend by mid in the shared friend
 * dictionary, shows the nick and reward count, and styles the send button as enabled or disabled.
 * It then restores the placeholder photo and starts the download for the new one. Because rows are
 * reused, SetInfo first cancels the download still pending for the previous URL. The invite click
 * asks for confirmation and then sends a request with the row index and stored mid; SendSuccess
 * later greys out only the row whose mid matches.
 */
using UnityEngine;

public class FriendListItem : LPUIListItem
{
	public UITexture _photo;
	public Texture2D _defaultTexture;
	public UIButton _sendButton;
	public UILabel _sendLabel;
	public UISysFontLabel _nick;
	public UILabel _rewardCount;
	/// <summary>
	/// An empty value means there is no photo to fetch; DownloadPhoto checks for this before
	/// downloading.
	/// </summary>
	private string _photoUrl = string.Empty;
	/// <summary>
	/// Set even when the friend is missing from the dictionary, so invite requests and SendSuccess
	/// still match this row.
	/// </summary>
	private string _mid = string.Empty;

	private void OnDestroy()
	{
		_sendButton = null;
		_sendLabel = null;
		_photo = null;
		_nick = null;
		_rewardCount = null;
	}

	public void SetInfo(string mid, int rewardCnt, bool bDisable)
	{
		if (!string.IsNullOrEmpty(_photoUrl))
		{
			// Must run before _photoUrl is overwritten, because the cancel is keyed by the old URL
			// and this texture.
			DownLoadUrl.instance.CancelDownload(_photoUrl, _photo);
		}
		if (LPGameData.instance._dicFriendsInfo.ContainsKey(mid))
		{
			LPUser lPUser = LPGameData.instance._dicFriendsInfo[mid];
			LPCommon.EllipsisLabel(ref _nick, lPUser._nick, 180);
			_photoUrl = lPUser._photo;
			_mid = lPUser._mid;
		}
		else
		{
			// Unknown mids clear the nick and photo URL, so no data from the row's previous use
			// stays visible.
			_nick.text = string.Empty;
			_photoUrl = string.Empty;
			_mid = mid;
		}
		_sendButton.isEnabled = !bDisable;
		if (bDisable)
		{
			// These are the same colors SendSuccess applies, so a row disabled at setup looks like
			// one disabled after sending.
			_sendLabel.color = new Color32((byte)176, (byte)111, (byte)61, byte.MaxValue);
			_sendLabel.effectColor = new Color32((byte)207, (byte)150, (byte)82, byte.MaxValue);
		}
		else
		{
			_sendLabel.color = new Color32((byte)255, (byte)238, (byte)192, byte.MaxValue);
			_sendLabel.effectColor = new Color32((byte)96, (byte)39, (byte)1, byte.MaxValue);
		}
		_rewardCount.text = rewardCnt.ToString();
		// Restores the placeholder before the new download starts, so the previous friend's photo
		// is not shown in the meantime.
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

	private void OnEnable()
	{
	}

	private void SetDefaultTexture()
	{
		if ((bool)_photo)
		{
			Texture mainTexture = _photo.mainTexture;
			// Only a texture with an empty name is destroyed and replaced; named textures are left
			// as they are.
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

	public void OnInviteButtonClicked()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		string strMessage = Localization.Get("lb_friend_send_msg_invitation");
		LPCommonDialog.ShowOkay(strMessage, delegate
		{
			REQ_InviteFriend rEQ_InviteFriend = new REQ_InviteFriend();
			rEQ_InviteFriend.nUserNo = LPCommon.instance.user._number;
			// The delegate reads base.Index when the dialog is confirmed, not when the button was
			// clicked.
			rEQ_InviteFriend.nFriendIndex = (uint)base.Index;
			rEQ_InviteFriend.strFriendMid = _mid;
			NetworkController.instance.HttpAsyncCall(rEQ_InviteFriend);
		});
	}

	public void SendSuccess(string mid)
	{
		// Called for every live row; only the row showing this mid changes.
		if (mid == _mid)
		{
			_sendButton.isEnabled = false;
			_sendLabel.color = new Color32((byte)176, (byte)111, (byte)61, byte.MaxValue);
			_sendLabel.effectColor = new Color32((byte)207, (byte)150, (byte)82, byte.MaxValue);
		}
	}
}
