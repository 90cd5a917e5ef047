/*
 * A reusable list row that shows one mailbox entry and lets the player act on it. SetInfo fills
 * the row from a mail record, choosing between an event layout with a reward icon and a friend
 * layout with a downloaded profile photo, then writes the localized text and the remaining time
 * and calls SetButtonType to configure the action button. A coroutine started by SetInfo waits one
 * frame and then lines up the clock sprite and time label. OnMessageAcceptButtonClicked locks the
 * button for a second and routes by mail type and reward type to a popup, a confirmation dialog or
 * a direct receive request. The click path reads the mail ID, type, reward type and friend mid
 * stored by SetInfo, so SetInfo must run first.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Rows are reused, so each SetInfo call rewrites the position, size, text and visibility of the
/// shared widgets instead of relying on their prefab state.
/// </summary>
public class MessageListItem : LPUIListItem
{
    /// <summary>
    /// Shows the friend's photo in the friend layout; SetInfo hides it for event mails and shows
    /// _iconImage instead.
    /// </summary>
    public UITexture _photo;
    /// <summary>
    /// Applied by SetDefaultTexture only after it destroys a nameless texture on _photo.
    /// </summary>
    public Texture2D _defaultTexture;
    public Texture2D _adminTexture;
    public UILabel _message;
    public UISysFontLabel _nick;
    public UIButton _acceptBtn;
    /// <summary>
    /// Shown only in the event layout, where it holds either the reward texture or a fixed icon
    /// loaded by name.
    /// </summary>
    public UITexture _iconImage;
    public UISprite _gradeImage;
    /// <summary>
    /// Laid out beside the _time sprite by UpdateTime once its text is set.
    /// </summary>
    public UILabel _remainTime;
    public UISprite _time;

	public UILabel _buttonLabel;

    /// <summary>
    /// Both objects are hidden at the start of SetButtonType and shown again only for heart and
    /// game-item mails.
    /// </summary>
    public GameObject _hpObject;
    public GameObject _movePlusObject;


    /// <summary>
    /// Set by SetInfo and sent with every receive and gacha request; reset to -1 in OnDestroy.
    /// </summary>
    [HideInInspector] public long _nMailID;
    private int _nMailType;
	private int _nRewardType;
	private string _strFriendMid;
    /// <summary>
    /// Holds the amount only for reward type 3 and 0 otherwise; this class only writes it to the
    /// log.
    /// </summary>
    private long _nRewardCoin;
    /// <summary>
    /// An empty value makes DownloadPhoto do nothing; event mails, invalid users and both
    /// placeholder SetInfo overloads clear it.
    /// </summary>
    private string _photoUrl = string.Empty;

    /// <summary>
    /// Drops the widget references and resets the IDs to -1 and the URL to empty when the row's
    /// GameObject is destroyed.
    /// </summary>
    void OnDestroy()
    {
        _photo = null;
        _message = null;
        _nick = null;
        _acceptBtn = null;
        _iconImage = null;
        _gradeImage = null;
		_buttonLabel = null;
        _hpObject = null;
        _movePlusObject = null;
        _remainTime = null;
        _time = null;
        _photoUrl = string.Empty;
        _nMailID = -1;
        _nMailType = -1;
		_nRewardType = -1;
        _strFriendMid = null;       
    }

    /// <summary>
    /// Called from SetInfo after the URL is stored, and public so callers can request the photo
    /// again for a row that is already filled.
    /// </summary>
    public void DownloadPhoto()
    {
        if (_photoUrl == string.Empty) return;
        
        // Hands the target widget, URL and friend mid to DownLoadUrl, which does the fetching and
        // the texture assignment.
        DownLoadUrl.instance.Download(_photo, _photoUrl, _strFriendMid);      
    }

    void OnEnable()
    {
    }
    void OnDisable()
    {
        
    }

    /// <summary>
    /// Main fill method: picks a layout by mail type, builds the message text, formats the time
    /// left and sets the button. When invalidUser is false, friend mails and other players' relay
    /// mails look up _strFriendMid in _dicFriendsInfo without checking for it first.
    /// </summary>
    public void SetInfo(MAILINFO_V160 info, bool invalidUser)
    {
		_nMailID = info.nMailID;
		_nMailType = info.nMailType;
		_nRewardType = (int)info.nRewardType;
		_strFriendMid = info.strFriendMid;
        // Only reward type 3 keeps its amount here; every other type stores 0.
        _nRewardCoin = (info.nRewardType == 3) ? info.nRewardAmount : 0;

        // Hidden first so a reused row never keeps an old grade; only the event branch sets a
        // grade again through SetRewardGrade.
        _gradeImage.gameObject.SetActive(false);

        // This list of event mail types must stay in step with the one in SetButtonType, or a row
        // would get the event layout but a friend-style button.
        if (_nMailType == (Int32)MailType.MT_ADMIN || _nMailType == (Int32)MailType.MT_EVENT_ATTEND
		    || _nMailType == (Int32)MailType.MT_EVENT_STAMP || _nMailType == (Int32)MailType.MT_EVENT_FRIENDS
		    || _nMailType == (Int32)MailType.MT_RUBY_PROMOTION || _nMailType == (Int32)MailType.MT_EVENT_INVITE_FRIEND_REWARD
            || _nMailType == (Int32)MailType.MT_EVENT_CLEAR_REWARD || _nMailType == (Int32)MailType.MT_EVENT_ATTENDANCE_REWARD_LINE
            || _nMailType == (Int32)MailType.MT_EVENT_WELCOME_STAMP || _nMailType == (Int32)MailType.MT_EVENT_COME_BACK
            || _nMailType == (Int32)MailType.MT_EVENT_WAKEUP || _nMailType == (Int32)MailType.MT_EVENT_JAMES_RELAY
            || _nMailType == (Int32)MailType.MT_EVENT_LEVEL_CLEAR_SPE_REWARD
            || _nMailType == (Int32)MailType.MT_EVENT_MISSION_DAY_CLEAR || _nMailType == (Int32)MailType.MT_EVENT_MISSION_WEEKLY_CLEAR
            || _nMailType == (Int32)MailType.EMT_EVENT_LUCKYCHAIN_SUCCESS || _nMailType == (Int32)MailType.MT_EVENT_SALLY_MSG_GACHA
            || _nMailType == (Int32)MailType.MT_EVENT_COLLECT_MINIMON
            || _nMailType == (Int32)MailType.MT_EVENT_CHRISTMAS || _nMailType == (Int32)MailType.MT_EVENT_LUCKYBAG
			|| _nMailType == (Int32)MailType.MT_EVENT_BLOSSOM_16 || _nMailType == (Int32)MailType.MT_EVENT_ADDRUBY
            || _nMailType == (Int32)MailType.MT_EVENT_BIGWIN || _nMailType == (Int32)MailType.MT_EVENT_MAXREWARD
			|| _nMailType == (Int32)MailType.MT_EVENT_TREASURE || _nMailType == (Int32)MailType.MT_EVENT_TREASURE_OPEN)
        {
            // Clearing the URL keeps a later DownloadPhoto call from loading a stale friend photo
            // into the hidden _photo.
            _photoUrl = string.Empty;
            _iconImage.gameObject.SetActive(true);
            _photo.gameObject.SetActive(false);

            LPGameData.instance.SetRewardGrade(_nRewardType, _gradeImage, LPGameData.GradeSize.Small);

            // Stays empty when no inner branch matches, so the row then shows only the colour
            // prefix.
            var messageDesc = string.Empty;
            if (_nMailType == (Int32)MailType.MT_ADMIN)
            {
                _nick.text = string.Empty;
                LPGameData.instance.SetRewardTexture(_nRewardType, _iconImage, false);
				messageDesc = string.Format(Localization.Get("lb_msg_desc_rec_admin"), LPGameData.instance.GetRewardName(info.nRewardType), info.nRewardAmount);
                // The event layout places the message higher and taller than the friend layout (y
                // 13, height 60); admin and attend mails use height 90, the other event types 95.
                _message.transform.localPosition = new Vector3(-134f, 50f, 0);
                _message.SetDimensions(229, 90);
            }
            else if (_nMailType == (Int32)MailType.MT_EVENT_ATTEND)
            {
                _nick.text = string.Empty;
                LPGameData.instance.SetRewardTexture(_nRewardType, _iconImage, false);
                messageDesc = string.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_event_attend"), LPGameData.instance.GetRewardName(info.nRewardType), info.nRewardAmount);
                _message.transform.localPosition = new Vector3(-134f, 45f, 0);
                _message.SetDimensions(229, 90);
            }
			else if(_nMailType == (Int32)MailType.MT_EVENT_STAMP)
			{
				_nick.text = string.Empty;
				LPGameData.instance.SetRewardTexture(_nRewardType, _iconImage, false);
				_message.transform.localPosition = new Vector3(-134f, 50f, 0);
				_message.SetDimensions(229, 95);

				// Stamp mails reuse one reward format; nEventType picks only the localized event
				// name placed into it, and an event type missing from this chain leaves
				// messageDesc empty.
				if(info.nEventType == (Int32)LPGameData.EventType.Tutorial)
				{
					messageDesc = string.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_event_stamp"), LPGameData.instance.GetRewardName(info.nRewardType), info.nRewardAmount);
                }
                else if (info.nEventType == (Int32)LPGameData.EventType.Retention)
				{
					messageDesc = string.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_event_login"), LPGameData.instance.GetRewardName(info.nRewardType), info.nRewardAmount);
                }
				else if (info.nEventType == (Int32)LPGameData.EventType.Review)
				{
					messageDesc = string.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_event_review"), LPGameData.instance.GetRewardName(info.nRewardType), info.nRewardAmount);
                }
				else if (info.nEventType == (Int32)LPGameData.EventType.RankingReward)
				{
					messageDesc = string.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_event_ranking_reward"), LPGameData.instance.GetRewardName(info.nRewardType), info.nRewardAmount);
				}
                else if (info.nEventType == (Int32)LPGameData.EventType.FriendInvite) 
                {
                    messageDesc = string.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_event_invite_friend"), LPGameData.instance.GetRewardName(info.nRewardType), info.nRewardAmount);
                }
				else if (info.nEventType == (Int32)LPGameData.EventType.Coupon) 
				{
					messageDesc = string.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_event_coupon"), LPGameData.instance.GetRewardName(info.nRewardType), info.nRewardAmount);
				}
				else if (info.nEventType == (Int32)LPGameData.EventType.RetentionWakeup)
				{
					messageDesc = string.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_event_wakeup"), LPGameData.instance.GetRewardName(info.nRewardType), info.nRewardAmount);
                }

            }
			else if(_nMailType == (Int32)MailType.MT_EVENT_WELCOME_STAMP)
			{
				_nick.text = string.Empty;
				LPGameData.instance.SetRewardTexture(_nRewardType, _iconImage, false);
				_message.transform.localPosition = new Vector3(-134f, 50f, 0);
				_message.SetDimensions(229, 95);

				messageDesc = string.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_event_welcome_stamp"), LPGameData.instance.GetRewardName(info.nRewardType), info.nRewardAmount);
			}
			else if(_nMailType == (Int32)MailType.MT_EVENT_LEVEL_CLEAR_SPE_REWARD)
			{
				_nick.text = string.Empty;
				LPGameData.instance.SetRewardTexture(_nRewardType, _iconImage, false);
				_message.transform.localPosition = new Vector3(-134f, 50f, 0);
				_message.SetDimensions(229, 95);

				messageDesc = string.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_level_clear_event"), LPGameData.instance.GetRewardName(info.nRewardType), info.nRewardAmount);
			}
			else if(_nMailType == (Int32)MailType.MT_EVENT_CLEAR_REWARD)
			{
				_nick.text = string.Empty;
				LPGameData.instance.SetRewardTexture(_nRewardType, _iconImage, false);
				_message.transform.localPosition = new Vector3(-134f, 50f, 0);
				_message.SetDimensions(229, 95);

				messageDesc = string.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_level_clear_reward"), LPGameData.instance.GetRewardName(info.nRewardType), info.nRewardAmount);
			}
			else if(_nMailType == (Int32)MailType.MT_EVENT_MISSION_DAY_CLEAR)
			{
				_nick.text = string.Empty;
				LPGameData.instance.SetRewardTexture(_nRewardType, _iconImage, false);
				_message.transform.localPosition = new Vector3(-134f, 50f, 0);
				_message.SetDimensions(229, 95);

				messageDesc = string.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_mail_mission_dayclear"), LPGameData.instance.GetRewardName(info.nRewardType), info.nRewardAmount);
			}
			else if(_nMailType == (Int32)MailType.MT_EVENT_MISSION_WEEKLY_CLEAR)
			{
				_nick.text = string.Empty;
				LPGameData.instance.SetRewardTexture(_nRewardType, _iconImage, false);
				_message.transform.localPosition = new Vector3(-134f, 50f, 0);
				_message.SetDimensions(229, 95);

				messageDesc = string.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_mail_mission_weeklyclear"), LPGameData.instance.GetRewardName(info.nRewardType), info.nRewardAmount);
			}
            else if (_nMailType == (Int32)MailType.MT_EVENT_FRIENDS) 
            {
                _nick.text = string.Empty;
                LPGameData.instance.SetRewardTexture(_nRewardType, _iconImage, false);
                _message.transform.localPosition = new Vector3(-134f, 50f, 0);
                _message.SetDimensions(229, 95);
                
                // Friends-event mails get a fixed text with no reward name or amount, unlike the
                // other event types.
                messageDesc = Localization.Get("lb_msg_gameoven_heart");
            }
			else if(_nMailType == (Int32)MailType.MT_EVENT_INVITE_FRIEND_REWARD)
			{
				_nick.text = string.Empty;
				LPGameData.instance.SetRewardTexture(_nRewardType, _iconImage, false);
				_message.transform.localPosition = new Vector3(-134f, 50f, 0);
				_message.SetDimensions(229, 95);
				
				messageDesc = string.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_event_invite_friend"), LPGameData.instance.GetRewardName(info.nRewardType), info.nRewardAmount);
			}
			else if(_nMailType == (Int32)MailType.MT_EVENT_ATTENDANCE_REWARD_LINE)
			{
				_nick.text = string.Empty;
				LPGameData.instance.SetRewardTexture(_nRewardType, _iconImage, false);
				_message.transform.localPosition = new Vector3(-134f, 50f, 0);
				_message.SetDimensions(229, 95);
				
				messageDesc = string.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_event_talrirex"), LPGameData.instance.GetRewardName(info.nRewardType), info.nRewardAmount);
			}
			else if(_nMailType == (Int32)MailType.MT_EVENT_COME_BACK)
			{
				_nick.text = string.Empty;
				LPGameData.instance.SetRewardTexture(_nRewardType, _iconImage, false);
				_message.transform.localPosition = new Vector3(-134f, 50f, 0);
				_message.SetDimensions(229, 95);

				messageDesc = string.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_event_comeback"), LPGameData.instance.GetRewardName(info.nRewardType), info.nRewardAmount);
			}
			else if(_nMailType == (Int32)MailType.MT_EVENT_WAKEUP)
			{
				_nick.text = string.Empty;
				LPGameData.instance.SetRewardTexture(_nRewardType, _iconImage, false);
				_message.transform.localPosition = new Vector3(-134f, 50f, 0);
				_message.SetDimensions(229, 95);

				messageDesc = string.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_event_wakeup"), LPGameData.instance.GetRewardName(info.nRewardType), info.nRewardAmount);
			}
            else if (_nMailType == (Int32)MailType.MT_EVENT_SALLY_MSG_GACHA) 
            {
                _nick.text = string.Empty;
				LPGameData.instance.SetRewardTexture(_nRewardType, _iconImage, false);
                _message.transform.localPosition = new Vector3(-134f, 50f, 0);
                _message.SetDimensions(229, 95);

                messageDesc = string.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("event_npc_mail"), LPGameData.instance.GetRewardName(info.nRewardType), info.nRewardAmount);
            }
			else if(_nMailType == (Int32)MailType.MT_EVENT_COLLECT_MINIMON)
			{
				_nick.text = string.Empty;
				LPGameData.instance.SetRewardTexture(_nRewardType, _iconImage, false);
				_message.transform.localPosition = new Vector3(-134f, 50f, 0);
				_message.SetDimensions(229, 95);
				
				// Minimon collection mails use their own format key that takes only the reward
				// name and amount, with no event name.
				messageDesc = string.Format(Localization.Get("lb_minimon_collection_box"), LPGameData.instance.GetRewardName(info.nRewardType), info.nRewardAmount);
			}
			else if(_nMailType == (Int32)MailType.MT_EVENT_CHRISTMAS)
			{
				_nick.text = string.Empty;
				LPGameData.instance.SetRewardTexture(_nRewardType, _iconImage, false);
				_message.transform.localPosition = new Vector3(-134f, 50f, 0);
				_message.SetDimensions(229, 95);
				
				messageDesc = string.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_christmas_event"), LPGameData.instance.GetRewardName(info.nRewardType), info.nRewardAmount);
			}
			else if (_nMailType == (Int32)MailType.MT_EVENT_LUCKYBAG)
			{
				_nick.text = string.Empty;
				LPGameData.instance.SetRewardTexture(_nRewardType, _iconImage, false);
				_message.transform.localPosition = new Vector3(-134f, 50f, 0);
				_message.SetDimensions(229, 95);
				
				messageDesc = string.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_luckybag_luckybag"), LPGameData.instance.GetRewardName(info.nRewardType), info.nRewardAmount);
			}
			else if (_nMailType == (Int32)MailType.MT_EVENT_BLOSSOM_16)
			{
				_nick.text = string.Empty;
				LPGameData.instance.SetRewardTexture(_nRewardType, _iconImage, false);
				_message.transform.localPosition = new Vector3(-134, 50f, 0);
				_message.SetDimensions(229, 95);
				
				messageDesc = string.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_blossom16_present"), LPGameData.instance.GetRewardName(info.nRewardType), info.nRewardAmount);
			}
			else if (_nMailType == (Int32)MailType.MT_EVENT_BIGWIN)
			{
				_nick.text = string.Empty;
				LPGameData.instance.SetRewardTexture(_nRewardType, _iconImage, false);
				_message.transform.localPosition = new Vector3(-134, 50f, 0);
				_message.SetDimensions(229, 95);
				
				messageDesc = string.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_msg_Roulettereward"), LPGameData.instance.GetRewardName(info.nRewardType), info.nRewardAmount);
			}
			else if (_nMailType == (Int32)MailType.MT_EVENT_MAXREWARD)
			{
				_nick.text = string.Empty;
				LPGameData.instance.SetRewardTexture(_nRewardType, _iconImage, false);
				_message.transform.localPosition = new Vector3(-134, 50f, 0);
				_message.SetDimensions(229, 95);
				
				messageDesc = string.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_msg_maxreward"), LPGameData.instance.GetRewardName(info.nRewardType), info.nRewardAmount);
			}
			else if (_nMailType == (Int32)MailType.MT_EVENT_ADDRUBY)
			{
				_nick.text = string.Empty;
				LPGameData.instance.SetRewardTexture(_nRewardType, _iconImage, false);
				_message.transform.localPosition = new Vector3(-134, 50f, 0);
				_message.SetDimensions(229, 95);
				
				messageDesc = string.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_addruby_addruby"), LPGameData.instance.GetRewardName(info.nRewardType), info.nRewardAmount);
			}
            else if(_nMailType == (Int32)MailType.MT_RUBY_PROMOTION)
            {
                _nick.text = string.Empty;
                // Uses a fixed icon loaded by name instead of the reward texture; the `as` cast
                // gives null if the loaded object is not a Texture2D.
                _iconImage.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "photo_Sally") as Texture2D;
                _message.transform.localPosition = new Vector3(-134f, 50f, 0);
                _message.SetDimensions(229, 95);

                messageDesc = Localization.Get("lb_message_sally");
            }
			else if (_nMailType == (Int32)MailType.MT_EVENT_JAMES_RELAY) 
			{
				// A relay mail whose friend mid is the player's own gets its own text; any other
				// sender's nick is placed into the gift text.
				if (LPCommon.instance.isMIDMine(_strFriendMid)) 
				{
					_nick.text = string.Empty;
					_iconImage.mainTexture = LPDownload.instance.Load (LPDownload.eResourceType.ICONDATA, "photo_James") as Texture2D;
					_message.transform.localPosition = new Vector3 (-134f, 50f, 0);
					_message.SetDimensions (229, 95);
					
					messageDesc = Localization.Get ("lb_james_arrive_my_gift");
				} else {
					// Falls back to this placeholder when invalidUser is true, so the dictionary
					// lookup below is skipped.
					var nick = "UNKNOWN";
					if (!invalidUser) {
						LPUser user = LPGameData.instance._dicFriendsInfo [_strFriendMid];
						nick = LPCommon.GetValidString (user._nick);
					}
					
					_nick.text = string.Empty;
					_iconImage.mainTexture = LPDownload.instance.Load (LPDownload.eResourceType.ICONDATA, "photo_James") as Texture2D;
					_message.transform.localPosition = new Vector3 (-134f, 50f, 0);
					_message.SetDimensions (229, 95);
					
					messageDesc = string.Format (Localization.Get ("lb_james_arrive_gift"), nick);
				}
			}
			else if (_nMailType == (Int32)MailType.EMT_EVENT_LUCKYCHAIN_SUCCESS)
			{
				_nick.text = string.Empty;
				// Lucky-chain mails show a fixed icon and a fixed text with no reward details.
				_iconImage.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "photo_Sally_Letter") as Texture2D;
				_message.transform.localPosition = new Vector3(-134f, 50f, 0);
				_message.SetDimensions(229, 95);
				
				messageDesc = Localization.Get("lb_mail_HappyLetter_words");
			}
			else if(_nMailType == (Int32)MailType.MT_EVENT_TREASURE)
			{
                _nick.text = string.Empty;
                LPGameData.instance.SetRewardTexture(_nRewardType, _iconImage, false);
				_message.transform.localPosition = new Vector3(-134f, 50f, 0);
				_message.SetDimensions(229, 95);

				// Treasure mails name the reward through its string key alone, with no amount.
				messageDesc = string.Format(Localization.Get("lb_mail_gotoisland"), Localization.Get(LPGameData.instance.GetRewardStrKey(_nRewardType)));
			}
		    else if (_nMailType == (Int32)MailType.MT_EVENT_TREASURE_OPEN)
			{
				_nick.text = string.Empty;
				LPGameData.instance.SetRewardTexture(_nRewardType, _iconImage, false);
				_message.transform.localPosition = new Vector3(-134f, 50f, 0);
				_message.SetDimensions(229, 95);
				
				messageDesc = string.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_treasure_mailbox"), LPGameData.instance.GetRewardName(info.nRewardType), info.nRewardAmount);
			}
			
			// The bracketed hex prefix is an NGUI colour tag that tints the whole message in both
			// layouts.
			_message.text = "[B57119]" + messageDesc;
        }
        else
        {
            // Friend layout: the photo replaces the icon, and the message sits lower and shorter
            // to leave room for the nick.
            this._iconImage.gameObject.SetActive(false);
            this._photo.gameObject.SetActive(true);
            _message.transform.localPosition = new Vector3(-134f, 13f, 0);
            _message.SetDimensions(229, 60);

            // For an unknown sender the row shows a default photo and a placeholder nick, and the
            // empty URL blocks any download.
            if (invalidUser)
            {
                SetDefaultTexture();
                _nick.text = "UNKNOWN";
                _photoUrl = string.Empty;
            }
            else
            {
				LPUser user = LPGameData.instance._dicFriendsInfo[_strFriendMid];

                _photoUrl = user._photo;
                // SetDefaultTexture runs before DownloadPhoto so a texture left from the row's
                // previous mail is destroyed before the new photo request starts.
                SetDefaultTexture();
                DownloadPhoto();

                // The nick is cut to 170 pixels first and the localized suffix is appended
                // afterwards, so the suffix itself is never cut by the ellipsis.
                LPCommon.EllipsisLabel(ref _nick, user._nick, 170);
                _nick.text += Localization.Get("lb_msg_desc_user");
            }
            
            Logger.Log("SetInfo2 _photoUrl = " + _photoUrl + ", nRewardCoin = " + _nRewardCoin);
            var messageDesc = string.Empty;
            
            // Only heart, heart-request and game-item mails get a message; any other non-event
            // type leaves the text as just the colour prefix.
            if (_nMailType == (Int32)MailType.MT_HEART)
            {
                messageDesc = Localization.Get("lb_msg_desc_rec_heart");
            }
            else if (_nMailType == (Int32)MailType.MT_HEART_REQ)
            {
                messageDesc = Localization.Get("lb_msg_desc_req_heart");
            }
            else if (_nMailType == (Int32)MailType.MT_GAMEITEM)
            {
                messageDesc = Localization.Get("lb_msg_desc_rec_item");
            }

            Logger.Log("SetInfo2 messageDesc = " + messageDesc + " nick = " + _nick);
            _message.text = "[B57119]" + messageDesc;
        }
        

        string strDate = string.Empty;
        
        // remainTime is in milliseconds, and the largest non-zero unit picks the format:
        // 90,061,000 ms is 1 d 1 h 1 m 1 s and gives the day-hour format with "1" and "1";
        // 3,725,000 ms is 1 h 2 m 5 s and gives the hour-minute format with "1" and "2".
        TimeSpan span = TimeSpan.FromMilliseconds(info.remainTime);
        if (span.Days > 0)
        {
            strDate = string.Format(Localization.Get("lb_msg_date_dh"), span.Days.ToString(), span.Hours.ToString());
        }
        else if (span.Days <= 0 && span.Hours > 0)
        {
            strDate = string.Format(Localization.Get("lb_msg_date_hm"), span.Hours.ToString(), span.Minutes.ToString());
        }
        else if (span.Days <= 0 && span.Hours <= 0 && (span.Minutes > 0 || span.Seconds > 0))
        {
            // Under an hour, minutes and seconds are shown; 65,000 ms gives "1" and "5".
            strDate = string.Format(Localization.Get("lb_msg_date_ms"), span.Minutes.ToString(), span.Seconds.ToString());
        }
        else
        {
            // Zero and negative spans land here, because a negative TimeSpan has no positive
            // component, so an expired mail shows "0" and "0".
            strDate = string.Format(Localization.Get("lb_msg_date_ms"), "0", "0");
        }

        // Stopping by name first keeps a reused row from running two layout coroutines at once;
        // the string form matches the string-started coroutine.
        StopCoroutine("_updateTime");
        _remainTime.text = strDate;
        StartCoroutine("_updateTime");

        // Called last because SetButtonType reads _nMailType, which is set at the top of this
        // method.
        this.SetButtonType(_nMailType);
    }

    /// <summary>
    /// Waits one frame so the label has processed its new text before UpdateTime measures it.
    /// </summary>
    IEnumerator _updateTime()
    {
        yield return null;
        UpdateTime();
    }

    /// <summary>
    /// Resizes the label to its text, then places the sprite and label side by side around the
    /// row's centre: with sprite width 20 and label width 60, total is 80, the sprite goes to x =
    /// -30 and the label to x = 10.
    /// </summary>
    public void UpdateTime()
    {
        _remainTime.AssumeNaturalSize();

        float total = _time.width + _remainTime.width;
        _time.transform.localPosition = new Vector3((_time.width - total) / 2, 0, 0);
        _remainTime.transform.localPosition = new Vector3((total - _remainTime.width) / 2, -1f, 0);
    }

    /// <summary>
    /// Placeholder fill that shows only the mail ID and clears the URL so no photo is downloaded.
    /// </summary>
    public void SetInfo(long mailID)
    {
        _message.text = mailID.ToString();
        _photoUrl = string.Empty;
    }
    
    /// <summary>
    /// Same as the overload above, but shows the row's list index from the base class.
    /// </summary>
    public void SetInfo()
    {
        _message.text = Index.ToString();
        _photoUrl = string.Empty;
    }

    /// <summary>
    /// Frees the photo's current texture only when its name is empty, as with textures made at
    /// runtime, and then swaps in the default. A named texture, or no texture at all, is left in
    /// place and the default is not applied.
    /// </summary>
    void SetDefaultTexture()
    {
        if (_photo)
        {
            Texture t = _photo.mainTexture;

            if (t && t.name.Length == 0 )
            {
                Destroy(t);

                if (_defaultTexture)
                {
                    _photo.mainTexture = _defaultTexture;
                }
            }
        }
    }

    /// <summary>
    /// Puts the admin texture on the photo widget when both it and the texture are set.
    /// </summary>
    void SetAdminTexture()
    {
        if (_photo && _adminTexture)
        {
            _photo.mainTexture = _adminTexture;
        }
    }
    
    /// <summary>
    /// Configures the action button's label, position and icons. Event types are checked against
    /// _nMailType, while the friend branch switches on the type argument; SetInfo passes _nMailType
    /// for both.
    /// </summary>
    public void SetButtonType(int type)
    {
        // Reset before branching so a reused row never keeps the heart or move-plus icon from its
        // previous mail.
        _hpObject.SetActive(false);
        _movePlusObject.SetActive(false);

        _buttonLabel.transform.localPosition = Vector3.zero;
		// Same set of event mail types as the layout check in SetInfo.
		if(_nMailType == (Int32)MailType.MT_ADMIN || _nMailType == (Int32)MailType.MT_EVENT_ATTEND
		   || _nMailType == (Int32)MailType.MT_EVENT_STAMP || _nMailType == (Int32)MailType.MT_EVENT_FRIENDS
		   || _nMailType == (Int32)MailType.MT_EVENT_INVITE_FRIEND_REWARD || _nMailType == (Int32)MailType.MT_EVENT_CLEAR_REWARD
		   || _nMailType == (Int32)MailType.MT_EVENT_ATTENDANCE_REWARD_LINE || _nMailType == (Int32)MailType.MT_EVENT_COME_BACK
		   || _nMailType == (Int32)MailType.MT_EVENT_WELCOME_STAMP || _nMailType == (Int32)MailType.MT_EVENT_WAKEUP
           || _nMailType == (Int32)MailType.MT_EVENT_SALLY_MSG_GACHA
		   || _nMailType == (Int32)MailType.MT_RUBY_PROMOTION || _nMailType == (Int32)MailType.MT_EVENT_JAMES_RELAY
		   || _nMailType == (Int32)MailType.MT_EVENT_LEVEL_CLEAR_SPE_REWARD
            || _nMailType == (Int32)MailType.MT_EVENT_MISSION_DAY_CLEAR || _nMailType == (Int32)MailType.MT_EVENT_MISSION_WEEKLY_CLEAR
			|| _nMailType == (Int32)MailType.EMT_EVENT_LUCKYCHAIN_SUCCESS || _nMailType == (Int32)MailType.MT_EVENT_COLLECT_MINIMON
		   || _nMailType == (Int32)MailType.MT_EVENT_CHRISTMAS || _nMailType == (Int32)MailType.MT_EVENT_LUCKYBAG
		   || _nMailType == (Int32)MailType.MT_EVENT_BLOSSOM_16 || _nMailType == (Int32)MailType.MT_EVENT_ADDRUBY
            || _nMailType == (Int32)MailType.MT_EVENT_BIGWIN || _nMailType == (Int32)MailType.MT_EVENT_MAXREWARD
			|| _nMailType == (Int32)MailType.MT_EVENT_TREASURE || _nMailType == (Int32)MailType.MT_EVENT_TREASURE_OPEN)
        {
            _buttonLabel.transform.localPosition = new Vector3(0f, 0f, 0f);

            // A saved Japanese or Korean language nudges the label to (-3, 1); with no saved
            // value, or any other language, it stays at the origin.
            var def = PlayerPrefs.GetString("LPLanguage", string.Empty);
            if (def != string.Empty)
            {
                var lang = (LPLanguage)EnumHelper.Parse(typeof(LPLanguage), def);
                switch (lang)
                {
                    case LPLanguage.Japanese:
                    case LPLanguage.Korean:
                        _buttonLabel.transform.localPosition = new Vector3(-3f, 1f, 0f);
                        break;
                }
            }

            // These three types open a popup or start a request before anything is received, so
            // their label reads as viewing instead of accepting.
            if (_nMailType == (Int32)MailType.MT_RUBY_PROMOTION 
				|| _nMailType == (Int32)MailType.EMT_EVENT_LUCKYCHAIN_SUCCESS || _nMailType == (Int32)MailType.MT_EVENT_TREASURE) 
			{
                _buttonLabel.text = Localization.Get("lb_msg_view");
            }
            else
            {
                _buttonLabel.text = Localization.Get("lb_msg_accept");
            }
        }
        else
        {
            // Heart and game-item buttons show an icon above and move the label down to y = -12; a
            // heart request only changes the text; any other type keeps the label's previous text.
            switch ((MailType)type)
            {
                case MailType.MT_HEART:
                    _hpObject.SetActive(true);
                    _hpObject.transform.localPosition = new Vector3(-3f, 15f, 0f);
                    _buttonLabel.transform.localPosition = new Vector3(0f, -12f, 0f);
                    _buttonLabel.text = Localization.Get("lb_msg_accept");
                    break;
                case MailType.MT_HEART_REQ:
                    _buttonLabel.text = Localization.Get("lb_msg_send");
                    break;
                case MailType.MT_GAMEITEM:
                    _movePlusObject.SetActive(true);
                    _movePlusObject.transform.localPosition = new Vector3(1f, 13f, 0f);
                    _buttonLabel.transform.localPosition = new Vector3(0f, -12f, 0f);
                    _buttonLabel.text = Localization.Get("lb_msg_accept");
                    break;
            }
        }
    }

    /// <summary>
    /// Called through Invoke one second after each accepted click to end the click lock.
    /// </summary>
    public void EnableButton()
    {
        Logger.Log("EnableButton");

        _acceptBtn.isEnabled = true;
    }

    /// <summary>
    /// Click handler. Every path uses the mail ID, type and reward type stored by SetInfo.
    /// </summary>
    public void OnMessageAcceptButtonClicked()
    {
        // Clicks during the one-second lock are dropped, which stops double submits; the lock ends
        // on a timer whether or not any request succeeds.
        if (!_acceptBtn.isEnabled) return;
        
        _acceptBtn.isEnabled = false;
        Invoke("EnableButton", 1f);
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        Logger.Log("OnMessageAcceptButtonClicked:  Index = " + Index + " _nRewardCoin = " + _nRewardCoin);

        // Ruby promotion first sends a popup request with the mail ID as message sequence, then
        // leaves the actual mail receive to the popup's next action.
        if(_nMailType == (Int32)MailType.MT_RUBY_PROMOTION)    // 보너스 루비 지급
        {
            // REQ_RubyPromotionPopup
            var req = new REQ_RubyPromotionPopup();
            req.userNo = LPCommon.instance.user._number;
            req.promotionPopupType = 1;         // 루비 보너스프로모션
            req.messageSequence = _nMailID;
		    NetworkController.instance.HttpAsyncCall(req);

			// Builds the same receive request as RequestReceivePresentInMailBox, but inline, so it
			// skips that method's pending-request check and input lock.
			LobbyUIControl.instance._popupMgr.rubySalePopup._nextAction = delegate {
				var rtReq = new REQ_V1_ReceivePresentInMailBox();
				rtReq.nUserNo = LPCommon.instance.user._number;
				rtReq.nMailIndex = (uint)Index;
				rtReq.nMailID = (int)_nMailID;
                NetworkController.instance.HttpAsyncCall(rtReq);
            };
        }
		else if (_nMailType == (Int32)MailType.MT_EVENT_JAMES_RELAY) 
		{
			// Relay mails are received directly with no popup.
			RequestReceivePresentInMailBox();
		}
		else if (_nMailType == (Int32)MailType.EMT_EVENT_LUCKYCHAIN_SUCCESS)
		{
            // The receive request is passed as a callback to the lucky-chain request; if the lobby
            // controller is absent, the click does nothing.
            if(NewLobbyControl.instance)
                NewLobbyControl.instance.RequestLuckyChain(RequestReceivePresentInMailBox);
		}
		else if(_nMailType == (Int32)MailType.MT_EVENT_TREASURE)
		{
			// The reward type is mapped to an item type for the treasure popup, which receives the
			// mail only through its callback.
			int itemType = LPGameData.instance.GetRewardItemType(_nRewardType);

			LobbyUIControl.instance._popupMgr.ShowTreasureStartPopup(itemType, _nMailID, RequestReceivePresentInMailBox);
		}
        else
		{
			// Reward types with no entry in _dicRewardInfo, or whose strType is neither "Sticker"
			// nor "GatchaTicket", fall through to the checks below.
			if(LPGameData.instance._dicRewardInfo.ContainsKey(_nRewardType))
			{
				LPGameData.RewardInfo info = LPGameData.instance._dicRewardInfo[_nRewardType];

				// Sticker rewards start a sticker download instead of a mail receive and return at
				// once.
				if(info.strType == "Sticker")
				{
					LineStickerDownload(_nRewardType);
					return;
				}
				else if(info.strType == "GatchaTicket")
				{
					// Gacha tickets open a popup; its callback readies the gacha, locks input,
					// requests the gacha with this mail's ID and removes the mail from the message
					// popup list.
					LobbyUIControl.instance._popupMgr.ShowOpenGachaTicketPopup(_nRewardType, delegate 
					{
						LobbyUIControl.instance.RequestMinimonGatchaReady( delegate {
							LobbyUIControl.instance.SetEnableInput(false);
							LobbyUIControl.instance._popupMgr.minimonGachaPopup.RequestMinimonGatcha(info.itemType, (int)_nMailID);

							LobbyUIControl.instance._popupMgr.messagePopup.RemoveAt(LPCommon.instance.mailCount, _nMailID);
						});
					});

					return;
				}
			}

            // Move-buff and timed-heart rewards need the player to confirm a dialog, and the
            // receive request is sent only from its OK callback.
            if (_nRewardType == (Int32)CommonRewardType.CRT_MOVE_BUFF_FREE_1HOUR) 
            {
                LPCommonDialog.ShowOkay(Localization.Get("lb_movebuff_alert"), delegate () {
                    RequestReceivePresentInMailBox();        // 메일 받기 요청(무브보너스+ 상품)
                });
            }
            else if(_nRewardType == (Int32)CommonRewardType.CRT_TIMEBASE_FREEHEART_1HOUR)
            {
                LPCommonDialog.ShowOkay(Localization.Get("lb_heart_timebase_receive"), delegate () {
                    RequestReceivePresentInMailBox();
                });
            }
			else
			{
				// Every other reward is received at once.
				RequestReceivePresentInMailBox();        // 메일 받기 요청
			}
        }
    }

	/// <summary>
	/// Skipped while another request is waiting; without a Line login this only starts the login,
	/// so the player must tap again afterwards.
	/// </summary>
	private void LineStickerDownload(int rewardType)
	{
		if(NetworkController.isWaitingForResponse) return;
		
		if(LPCommon.instance.lineLogin)
		{
			RequestLineStickerDownload(rewardType);
		}
		else
		{
			LineSDKController.instance.LeadLineLogin();      
		}
	}

	private void RequestLineStickerDownload(int rewardType)
	{
		// Input is turned off before the request is sent, and this class never turns it back on.
		LobbyUIControl.instance.SetEnableInput(false);
		
		var req = new REQ_LineStickerDownload();
		req.stickerRewardId = rewardType;
		NetworkController.instance.HttpAsyncCall(req);
	}

	/// <summary>
	/// Shared receive path used directly and as a callback by popups and dialogs. It does nothing
	/// while another request is waiting for its response.
	/// </summary>
	private void RequestReceivePresentInMailBox()
	{
		if(NetworkController.isWaitingForResponse) return;
		
		LobbyUIControl.instance.SetEnableInput(false);
		
		var req = new REQ_V1_ReceivePresentInMailBox();
		req.nUserNo = LPCommon.instance.user._number;
		// Both values are narrowed: the list index to uint and the long mail ID to int, so a mail
		// ID above int.MaxValue would not be sent unchanged.
		req.nMailIndex = (uint)Index;
		req.nMailID = (int)_nMailID;
		NetworkController.instance.HttpAsyncCall(req);
	}
}
