/*
 * Fills a reward popup from one fixed reward: the event banner texture, the reward's grade stars,
 * its item icon, its amount and a localized description, then re-enables lobby input. Confirming
 * plays the close sound and closes the popup only when no network response is pending.
 */
using UnityEngine;

public class EventRewardPopup : LPCommonPopup
{
	public GameObject 	_anchor;
	public UITexture	_eventImage;
	public UITexture	_itemImage;
	public UILabel		_descLabel;
	public UILabel		_countLabel;
	public UISprite		_imageStars;

	public EventRewardPopup () {}
	void OnDestroy()
	{
		_countLabel = null;
		_descLabel = null;
		_eventImage = null;
		_itemImage = null;
		_anchor = null;
		_imageStars = null;
		base.OnDestroy();
	}

	//-----------------------------------------------------
	public void SetInfo ( XDRFixedReward reward )
	{
		_eventImage.mainTexture = LPDownload.instance.Load( LPDownload.eResourceType.EVENTDATA, "Event_Reward" ) as Texture2D;
		_eventImage.MakePixelPerfect();
		
		CommonRewardType	rewardType = (CommonRewardType)reward.type;
		int					rewardAmount = reward.amount;
		Logger.Log( "type = " + rewardType + " amount = " + rewardAmount );
	
		string rewardName = LPGameData.instance.GetRewardName( (uint)rewardType );
		LPGameData.instance.SetRewardGrade( (int)rewardType, _imageStars, LPGameData.GradeSize.Small );
		
		// The amount is shown only if an icon texture was set for this reward type; otherwise the
		// count label is cleared.
		if ( LPGameData.instance.SetRewardTexture( (int)rewardType, _itemImage, false ) )
			_countLabel.text = rewardAmount.ToString();
		else
			_countLabel.text = string.Empty;
		
		// The localized template receives the reward name and the amount as its two format
		// arguments.
		string rewardDesc = string.Format( Localization.Get("lb_event_earn_reward"), rewardName, rewardAmount.ToString() );
		_descLabel.text = rewardDesc;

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
