/*
 * A list row for one notice. It stores the notice's sequence number, type, thumbnail, image and
 * link URLs, and shows the sequence number in _message. The one-argument SetInfo cancels the
 * previous thumbnail download, stores the new notice and asks the event info popup to load its
 * thumbnail into _photo. The two-argument SetInfo takes an already loaded texture instead.
 * Downloads and cancels happen only while the popup manager reports that popup shown; clicking the
 * thumbnail acts by notice type.
 */
using UnityEngine;

public class EventInfoListItem : LPUIListItem
{
	public UITexture _photo;
	public UILabel _message;
	[HideInInspector]
	public long _llNoticeSeq;
	NoticeType _eventInfoType;
	string _thumbnailImageURL = string.Empty;
	string _noticeImageURL;
	string _noticeLinkURL;

	void OnDestroy()
	{
		_photo = null;
		_message = null;
		// The sequence becomes -1 here, so a later two-argument SetInfo cannot match it as
		// unchanged.
		_llNoticeSeq = -1;
		_thumbnailImageURL = string.Empty;

		_noticeImageURL = string.Empty;
		_noticeLinkURL = string.Empty;
	}

	// NGUI 생성 또는 SetActive(true) 했을 때 불림
	public void DownloadPhoto()
	{
		// Returns when no thumbnail URL has been stored yet.
		if (_thumbnailImageURL == string.Empty) // 이미지가 아직 설정이 안되었으면
			return;

		if (LobbyUIControl.instance._popupMgr.isEventInfoPopupShown)
		{
			LobbyUIControl.instance._popupMgr.eventInfoPopup.Download(_photo, _llNoticeSeq, _thumbnailImageURL);
		}
	}

	// NGUI 소멸 또는 SetActive(false) 했을 때 불림
	void OnDisable()
	{
		// Skips edit-mode disables, where the lobby singletons may not exist.
		if (UnityEngine.Application.isPlaying == false)
			return;
		
		if (_thumbnailImageURL == string.Empty) // 이미지가 아직 설정이 안되었으면
			return;

		if (LobbyUIControl.instance._popupMgr.isEventInfoPopupShown)
		{
			LobbyUIControl.instance._popupMgr.eventInfoPopup.CancelDownload(_thumbnailImageURL, _llNoticeSeq);
			// The texture is cleared only when the cancel was sent.
			_photo.mainTexture = null;
		}
	}

	public void SetInfo(NOTICE_INFO info)
	{
		// 중복 방지
		if (_thumbnailImageURL != string.Empty)
		{
			if (LobbyUIControl.instance._popupMgr.isEventInfoPopupShown)
			{
				LobbyUIControl.instance._popupMgr.eventInfoPopup.CancelDownload(_thumbnailImageURL, _llNoticeSeq);
			}
		}
		_llNoticeSeq = info.llNoticeSeq;

		_thumbnailImageURL = info.thumbnailImageURL;
		Logger.Log("_thumbnailImageURL : " + _thumbnailImageURL);

		_eventInfoType = (NoticeType)info.noticeInfoType;
		_noticeImageURL = info.noticeImageURL;
		_noticeLinkURL = info.noticeLinkURL;

		_message.text = _llNoticeSeq.ToString();

		DownloadPhoto();
	}

	public void SetInfo(NOTICE_INFO info, Texture2D texture)
	{
		// 자신의 NGUI가 이미 보고 있는 정보와 같으면 아무것도 하지 않는다.
		if (_llNoticeSeq == info.llNoticeSeq)
			return;

		_llNoticeSeq = info.llNoticeSeq;
		_thumbnailImageURL = info.thumbnailImageURL;

		_eventInfoType = (NoticeType)info.noticeInfoType;
		_noticeImageURL = info.noticeImageURL;
		_noticeLinkURL = info.noticeLinkURL;

		_message.text = _llNoticeSeq.ToString();

		// Only a different texture is assigned and resized to its pixel size.
		if (_photo.mainTexture != texture)
		{
			_photo.mainTexture = texture;
			_photo.MakePixelPerfect();
		}
	}

	public void OnThumnailImageClicked()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		Logger.Log("OnThumnailImageClicked:  Index = " + Index);

		// Types not listed do nothing on click. LINK_ONLY logs an error instead of opening when
		// the link is null or empty.
		switch (_eventInfoType)
		{
			case NoticeType.CHAPTER_INFO:
				LineSDKController.instance.ShowBoardWithTermId("LGLP2_capture", "TIP");
				break;
			case NoticeType.LINK_ONLY: // 링크만 열리는 이벤트 정보 팝업
				if(string.IsNullOrEmpty(_noticeLinkURL))
					Logger.LogError("_noticeLinkURL == null");
				else
					Application.OpenURL(_noticeLinkURL);
				break;
			case NoticeType.NOTICE_AND_LINK: // 이미지하고 링크가 있는 경우 팝업 출력
				LobbyUIControl.instance._popupMgr.ShowNoticePopupImageLink(_noticeImageURL, _noticeLinkURL, _llNoticeSeq);
				break;
			case NoticeType.NOTICE_ONLY: // 이미지만 있는 팝업 출력
				LobbyUIControl.instance._popupMgr.ShowNoticePopupImage(_noticeImageURL, _llNoticeSeq);
				break;
		}
	}
}
