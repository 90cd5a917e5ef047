/*
 * One row in the heart-request friend list. SetInfo binds the row to a friend id, shows the
 * nickname and photo from LPGameData's friend dictionary, and enables or dims the request button.
 * Clicking the button asks for confirmation and then sends REQ_SendPresentMail for this row's
 * friend. SetRequest dims the button once the parent reports that friend.
 */
using UnityEngine;

public class RequestFriendListItem : LPUIListItem
{
    public UITexture            _photo;
    public Texture2D            _defaultTexture;
    public UIButton             _requestButton;
    public UILabel              _requestLabel;
    public UISysFontLabel       _nick;
    
    private string              _photoUrl = string.Empty;
    /// <summary>
    /// Friend id this row points at. It is kept even when the friend is missing from
    /// _dicFriendsInfo, so the request still targets it.
    /// </summary>
    private string              _mid = string.Empty;
	
	#region Getter / Setter
	
	#endregion Getter / Setter
    
    void OnDestroy()
    {
        _requestButton = null;
        _requestLabel = null;
        
        _photo = null;
        _nick = null;
    }

    public void DownloadPhoto()
    {
        if( _photoUrl == string.Empty )
            return;

        DownLoadUrl.instance.Download( _photo, _photoUrl, _mid);
    }

    public void SetInfo( string mid, bool bDisable )
    {
        // Cancels the download for the previous photo URL on this texture before the row is
        // rebound, so a late image for the earlier friend is not applied here.
        if( !string.IsNullOrEmpty(_photoUrl) )
            DownLoadUrl.instance.CancelDownload(_photoUrl, _photo);
        
        if( LPGameData.instance._dicFriendsInfo.ContainsKey(mid) ) 
        {
            LPUser friend = LPGameData.instance._dicFriendsInfo[mid];
            // Nickname is cut to fit 180 units by EllipsisLabel.
            LPCommon.EllipsisLabel( ref _nick, friend._nick, 180 );            
            _photoUrl = friend._photo;
            _mid = friend._mid;
        } 
        else 
        {
            // Unknown friend: the name is blank and there is no photo URL, so DownloadPhoto
            // returns without downloading.
            _nick.text = string.Empty;
            _photoUrl = string.Empty;
            _mid = mid;
        }

        _requestButton.isEnabled = !bDisable;
        if( bDisable )
        {
            _requestLabel.color = new Color32( 176, 111, 61, 255 );
            _requestLabel.effectColor = new Color32( 207, 150, 82, 255);
        }
        else
        {
            _requestLabel.color = new Color32( 255, 238, 192, 255 );
            _requestLabel.effectColor = new Color32( 96, 39, 1, 255 );
        }
        
        // Puts the default texture back before the new download starts.
        SetDefaultTexture();
        DownloadPhoto();
    }
    
    public void SetRequest( string mid )
    {
        // Only the row whose _mid matches is dimmed, using the same colours SetInfo applies to a
        // disabled row.
        if( mid == _mid )
        {
            _requestButton.isEnabled = false;
            _requestLabel.color = new Color32( 176, 111, 61, 255 );
            _requestLabel.effectColor = new Color32( 207, 150, 82, 255);
        }
    }
    
    public void OnRequestButtonClicked()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        
        LPCommonDialog.ShowOkay( Localization.Get("lb_heartshop_send_msg_heart"), () => 
        {
            REQ_SendPresentMail req = new REQ_SendPresentMail();
            req.nUserNo = LPCommon.instance.user._number;
            // Index is this row's position from LPUIListItem, sent together with the friend id.
            req.nFriendIndex  = Index;
            req.strFriendMid = _mid;
            req.nMailType = 2;
            req.strContents = string.Empty;
            NetworkController.instance.HttpAsyncCall( req, false );
        });
    }
    
    private void SetDefaultTexture()
    {
        if( _photo )
        {
            Texture mainTexture = _photo.mainTexture;
            // Only an unnamed texture is destroyed and replaced by _defaultTexture; named
            // textures, such as assigned assets, are left in place.
            if( mainTexture && mainTexture.name.Length == 0 )
            {
                Destroy( mainTexture );
                if( _defaultTexture )
                {
                    _photo.mainTexture = _defaultTexture;
                }
            }
        }
    }
}
