/*
 * Shows a queue of lobby notice images one at a time, plus standalone event image popups, and
 * remembers in PlayerPrefs which notices the player has already seen. SetInfo stores the server's
 * notice list in _info, and PopNotice examines its head. One-time notices are skipped if recorded
 * within the last 30 days, and repeating ones are skipped if the player ticked the toggle today;
 * otherwise the popup opens through ShowNextPopup and ShowPopup. The show callback calls PutImage,
 * which runs _DownloadNoticeImg to read the image from a per-notice cache folder or download it
 * with retries. Closing removes the head and pops the next notice, or, once the queue is empty,
 * requests event info or the daily event.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

using XDR;

public class NoticePopup : LPCommonPopup
{
	/// <summary>
	/// Maps notice sequence numbers to the time they were recorded, kept sorted by key. Write and
	/// Read share one layout: an Int32 count, then each entry as an Int64 key followed by the Int64
	/// from DateTime.ToBinary.
	/// </summary>
	public class Dictionary : SortedList<long, DateTime>, Formatter.ISerializable
	{
		public void Write(System.IO.BinaryWriter stream)
		{
			stream.Write(Count);
			foreach(KeyValuePair<long, DateTime> kv in this) {
				stream.Write(kv.Key);
				stream.Write(kv.Value.ToBinary());
			}
		}
		
		/// <summary>
		/// Appends to the current contents, and Add throws on a key already present, so a stream
		/// with duplicate keys fails part way.
		/// </summary>
		public void Read(System.IO.BinaryReader stream)
		{
			int num = stream.ReadInt32();
			for(var i = 0; i < num; ++i) {
				long key 		= stream.ReadInt64();
				long value 		= stream.ReadInt64();
				DateTime date 	= DateTime.FromBinary(value);
				Add(key, date);
			}
		}
	}
	
    /// <summary>
    /// PlayerPrefs keys for the two sequence records: ExpiredNotice holds notices hidden for today,
    /// and OneTimeNotice holds notices already shown once.
    /// </summary>
    const			string 			ExpiredNotice 		= "ExpiredNotice";
	const			string 			OneTimeNotice 		= "OneTimeNotice";
	/// <summary>
	/// Folder under Application.temporaryCachePath where downloaded images are cached, with one
	/// subfolder per notice sequence.
	/// </summary>
	private const	string 			NOTICE_IMG_PATH 	= "notice_imgs";
	public			UIToggle 		_exposeCheck;
	public			UIScrollView 	_scroll;
	public			UITexture 		_noticImg;
	public			BoxCollider 	_imgCol;
	public			GameObject 		_loaing;
	public			GameObject 		_detailButton;

	/// <summary>
	/// Queue of notices still to show. The head of noticeList is the one on screen, and null means
	/// no queue is active.
	/// </summary>
	private			RES_NoticeList 	_info;
	/// <summary>
	/// True while the popup shows a standalone image from ShowPopupImage, which makes closing skip
	/// the queue handling.
	/// </summary>
	private			bool 			_eventNoticePopup = false;
	/// <summary>
	/// Link opened by the detail button in preference to the notice's content; only
	/// ShowPopupImageLink sets it to a non-empty value.
	/// </summary>
	private			string 			_linkUrl		= string.Empty;
	/// <summary>
	/// Handle of the running image download, so that closing the popup can stop it.
	/// </summary>
	private			Coroutine 		_downloadRoutine = null;

	public override void OnDestroy()
	{
		base.OnDestroy ();
		_exposeCheck 	= null;
		_scroll 			= null;
		_noticImg 		= null;
		_loaing 			= null;
		_detailButton 	= null;
		_imgCol 			= null;
		_linkUrl 		= string.Empty;
	}

	/// <summary>
	/// Accepts a list only when none is active; a second call before the queue is cleared is
	/// ignored apart from the log line.
	/// </summary>
	public void SetInfo(RES_NoticeList msg)
	{
        Logger.Log("RES_NoticeList count = " + msg.noticeList.Count);
		if(_info != null) return;
		_linkUrl = string.Empty;
		ResetPopup();
		_info = msg;
		PopNotice();
	}
	
	private bool hasMoreNotices {
		get {
            if (_info != null)
            {
                Logger.Log("hasMoreNotices = " + _info.noticeList.Count);
            }
            return _info != null && _info.noticeList.Count > 0;
		}
	}
	
	public void ResetPopup()
	{
		_info 			= null;
		_loaing.SetActive(false);
		_linkUrl = string.Empty;
	}
	
	/// <summary>
	/// Records sequence as shown now (toggled) or forgets it, after dropping entries older than 30
	/// days, and saves the result. Timestamps are UTC shifted by nine hours, the same clock
	/// IsOneTimeNotice compares against. Add throws if the sequence is already stored; PopNotice
	/// calls this only after IsOneTimeNotice returned false under the same 30-day rule.
	/// </summary>
	private void SetOneTimeNotice(long sequence, bool toggled)
	{
		Dictionary records = LoadNoticeSequences(OneTimeNotice);
		if( records.Count > 0 ) {
			DateTime offset = DateTime.UtcNow.AddHours(9);
			records.RemoveIf(x => {
				return (offset - x.Value).TotalDays > 30.0;
			});
		}
		if (toggled) records.Add(sequence, DateTime.UtcNow.AddHours(9));
		else records.Remove(sequence);
		string serialized = Formatter.Serialize(records);
		PlayerPrefs.SetString(OneTimeNotice, serialized);
	}
	
	/// <summary>
	/// Adds or removes sequence in the ExpiredNotice record, stamped with the same UTC plus nine
	/// hours clock that IsExpiredNotice compares against, and saves it.
	/// </summary>
	private void SetExpiredSequence(long sequence, bool toggled)
	{
        Logger.Log("SetExpiredSequence toggled = " + toggled + " sequence = " + sequence);
		Dictionary records = LoadNoticeSequences(ExpiredNotice);
        Logger.Log("records count = " + records.Count);
		if( records.Count > 0 ) {
			DateTime offset = DateTime.UtcNow.AddHours(9);
			records.RemoveIf(x => {
				return offset.Date.DayOfYear != x.Value.Date.DayOfYear && offset.Date.Hour > 6;
			});
		}
		if (toggled) 
		{
            Logger.Log("sequence Add >> " + sequence);
			records.Add(sequence, DateTime.UtcNow.AddHours(9));
		}
		else
		{
            Logger.Log("sequence Remove >> " + sequence);
			records.Remove(sequence);
		}
		string serialized = Formatter.Serialize(records);
		PlayerPrefs.SetString(ExpiredNotice, serialized);
	}
	
	/// <summary>
	/// Never returns null: a missing key, an empty string or a failed deserialization all yield an
	/// empty Dictionary.
	/// </summary>
	private Dictionary LoadNoticeSequences(string tag)
	{
		string json			= PlayerPrefs.GetString(tag, string.Empty);
		Dictionary records 	= null;
		if (string.IsNullOrEmpty(json)) 		records = new Dictionary();
		else
		{
			records = Formatter.Deserialize<Dictionary>(json);
			if (records == null)				records = new Dictionary();
		}
		return records;
	}
	
	/// <summary>
	/// The pruning here applies only to the loaded copy and is not saved. For example, an entry
	/// stamped 31 days ago is dropped, so the notice counts as unseen and shows again.
	/// </summary>
	public bool IsOneTimeNotice(long sequence)
	{
		Dictionary records = LoadNoticeSequences(OneTimeNotice);
		if(records.Count > 0) {
			DateTime offset = DateTime.UtcNow.AddHours(9);

			records.RemoveIf(x => {
				return (offset - x.Value).TotalDays > 30.0;
			});
		}
		return records.ContainsKey(sequence);
	}
	
	/// <summary>
	/// Drops every entry whose day of year differs from today's, and saves only if something was
	/// removed, so a notice hidden yesterday is visible again today. Days are compared by day of
	/// year alone, on the same shifted clock that SetExpiredSequence stamps with.
	/// </summary>
	public bool IsExpiredNotice(long sequence)
	{
		Dictionary records = LoadNoticeSequences(ExpiredNotice);
        Logger.Log("records count = " + records.Count);
		if(records.Count > 0) {
			int check = records.Count;
			DateTime offset = DateTime.UtcNow.AddHours(9);
			records.RemoveIf(x => {
				return offset.Date.DayOfYear != x.Value.Date.DayOfYear;
			});
			if(check != records.Count) {
				string serialized = Formatter.Serialize(records);
				PlayerPrefs.SetString(ExpiredNotice, serialized);
			}
		}
		return records.ContainsKey(sequence);
	}

    /// <summary>
    /// Loads a cached image from localPath if present; otherwise downloads url and passes a
    /// finished WWW to completed. A cached file that fails to decode is deleted and nothing is
    /// shown this pass. A read exception is logged and also ends the routine.
    /// </summary>
    private IEnumerator _DownloadNoticeImg(string url, long llNoticeSeq, string localPath, Action<WWW> completed)
    {
        try
        {
            if (System.IO.File.Exists(localPath))
            {
                byte[] thebytes = System.IO.File.ReadAllBytes(localPath);

                Texture2D tex = new Texture2D(1, 1, TextureFormat.ARGB32, false);
                if (tex.LoadImage(thebytes))
                {
                    _loaing.SetActive(false);
                    _noticImg.material.mainTexture = tex;
					_noticImg.mainTexture = tex;
                    _noticImg.MakePixelPerfect();
                    _noticImg.gameObject.SetActive(true);
                    // The collider spans the panel width and the image height, centred half the
                    // height below the origin.
                    _imgCol.center = new Vector2(0, -_noticImg.height / 2f);
                    _imgCol.size = new Vector2(_scroll.panel.width, _noticImg.height);
                }
                else
                {
                    Destroy(tex);
                    System.IO.File.Delete(localPath);
                }
                // Scrolling is turned on only when the image is at least as tall as the scroll
                // panel. The view is then reset to a fixed position with zero clip offset.
                _scroll.enabled = (_noticImg.height < _scroll.panel.height) ? false : true;
                _scroll.DisableSpring();
                _scroll.transform.localPosition = new Vector3(0.0f, 53.0f, 0.0f);
                _scroll.panel.clipOffset = new Vector2(0.0f, 0.0f);
                yield break;
            }
        }
        catch (Exception ex)
        {
            Logger.LogWarning(ex.Message);
            Logger.LogError(ex.StackTrace);
            yield break;
        }

        // Each attempt waits up to uploadTimeout seconds while uploadProgress is 0, then up to 15
        // seconds once it moves. Exceeding either limit disposes the request and starts a new one.
        int downloadTimeout = 15;// wait 15 seconds, same as request timeout.
        int uploadTimeout = 2;//  wait 2,3,4 seconds and retry, more than 5 second continue
        WWW www = null;
        // Retries continue only while this GameObject exists and is active. If it is deactivated
        // between attempts, www stays null and the routine ends with nothing shown.
        while (www == null && gameObject && gameObject.activeSelf)//ReTry until download sucessfully.
        {
            Logger.Log("NoticePopup www retry");
            www = new WWW(url);
            float uploadsum = 0.0f;
            float downloadSum = 0.0f;
            Logger.Log("NoticePopup uploadProgress = " + www.uploadProgress);
            while (!www.isDone && string.IsNullOrEmpty(www.error))// wait download first 0% progress for request timeout.
            {
                if (www.uploadProgress == 0)
                {
                    if (uploadsum < uploadTimeout)
                    {
                        uploadsum += Time.deltaTime;
                        yield return 0;
                    }
                    else
                    {
                        Logger.Log("NoticePopup www.progress = 0 break;");
                        www.Dispose();
                        www = null;
                        break;
                    }
                }
                else
                {
                    if (downloadSum < downloadTimeout)
                    {
                        downloadSum += Time.deltaTime;
                        yield return 0;
                    }
                    else
                    {
                        Logger.Log("NoticePopup www.progress = 1 break;");
                        www.Dispose();
                        www = null;
                        break; 
                    }
                }
            }
            // The wait budget cycles 2, 3, 4, 2, 3, and so on: 4 plus 1 reaches 5 and resets to 2.
            uploadTimeout++;
            if (uploadTimeout == 5) { uploadTimeout = 2; }
        }

        yield return www;

        // A request that ended with an error or with less than full progress is disposed, and
        // PutImage restarts the whole download from scratch.
        if (www != null)
        {
            Logger.Log("NoticePopup www != null www.error = " + www.error + " www.progress = " + www.progress);
            if (www.error == null || www.error == string.Empty)
            {
                if (www.progress == 1.0f)
                {
                    completed(www);
                    yield break;
                }
            }

            www.Dispose();
            www = null;
            StopCoroutine("_DownloadNoticeImg");
            PutImage(url, llNoticeSeq);
        }
    }
	
	/// <summary>
	/// Shows the head of the queue or skips past it. A notice that is not isAlways is one-time: it
	/// is recorded when first shown and skipped for 30 days, with the toggle hidden. An isAlways
	/// notice shows every time unless the toggle suppressed it today, and its toggle starts
	/// unchecked.
	/// </summary>
	public void PopNotice(float delay = 0.0f)
    {
		_eventNoticePopup = false;
		Logger.Log("PopNotice");
		_linkUrl = string.Empty;
		if (!hasMoreNotices) 
		{
            Logger.Log("empty notice");
			_info = null;
			return;
		}

		Texture texture = _noticImg.mainTexture;
		// Only a texture with an empty name is destroyed, as the ones this class builds with new
		// Texture2D have; named textures are left alone.
		if (texture && texture.name.Length == 0) 				Destroy(texture);
		_noticImg.gameObject.SetActive(false);
		
		LOBBY_NOTICEINFO notice 	= _info.noticeList.First.Value;
		Logger.Log("notice.isAlways = " + notice.isAlways);
		if(!notice.isAlways) {
			if (IsOneTimeNotice(notice.llNoticeSeq)) {
				CheckNextPopup();
				return;
			} else {
				SetOneTimeNotice(notice.llNoticeSeq, true);
				_exposeCheck.gameObject.SetActive(false);
			}
		} else {
			if (IsExpiredNotice(notice.llNoticeSeq)) {
				CheckNextPopup();
				return;
			} else {
				_exposeCheck.gameObject.SetActive(true);
				_exposeCheck.value = false;
			}
		}
		
		LobbyUIControl.instance.SetEnableInput(false);
		// Started on LPCommon.instance because Unity won't start a coroutine on an inactive
		// GameObject, and this popup may be inactive after the previous one closed.
		LPCommon.instance.StartCoroutine(ShowNextPopup(delay));

	}

    /// <summary>
    /// Registers the popup, puts it under the lobby anchor at depth 50 with its scroll panel one
    /// above, and shows the loading indicator until an image arrives. The detail button appears
    /// only when the head notice has content, so _info must hold a non-empty list.
    /// </summary>
    public override void ShowPopup(System.Action completed = null, float completedDelay = 0f)
    {
		LobbyUIControl.instance._popupMgr.AddEnablePopup(this); 
		_popupTrans.parent 			= LobbyUIControl.instance._anchor;
		_popupTrans.localPosition 	= Vector3.zero;
		_panel.depth 				= 50;
		_scroll.panel.depth 		= _panel.depth + 1;
		gameObject.SetActive(true);
		_loaing.SetActive(true);
		_popup.SetActive(true);
		close = false;

        
        LOBBY_NOTICEINFO notice = _info.noticeList.First.Value;
		_detailButton.SetActive (!string.IsNullOrEmpty (notice.strContent));

		if(_popupAni != null) {
			AnimationClip clip = _popupAni.GetClip("popup_appear");
			if(clip != null) 	_popupAni.Play(clip.name);
			else				_popupAni.Play();
		}
        StartCoroutine(ShowAction(completed, completedDelay));
	}
	
	/// <summary>
	/// Builds the cache path as temporaryCachePath/notice_imgs/sequence/last URL segment; for a url
	/// ending in img/banner.png and sequence 7 it is notice_imgs/7/banner.png. A failure to create
	/// the folder is logged, and the download still starts.
	/// </summary>
	public void PutImage(string url, long llNoticeSeq)
	{
        Logger.Log("PutImage url =" + url + ", llNoticeSeq = " + llNoticeSeq);
        if (url == null)
		{
			Logger.Log ("NoticePopup.PutImage : Image URL is null.");
			return;
		}
		string fileName = url.Substring(url.LastIndexOf("/") + 1);
        Logger.Log("fileName =  " + fileName);
		string folderPath = Application.temporaryCachePath + "/" + NOTICE_IMG_PATH + "/" + llNoticeSeq.ToString();
		System.IO.DirectoryInfo folderInfo = new System.IO.DirectoryInfo(folderPath);
		string localPath = folderPath + "/" + fileName;

        Logger.Log("localPath =  " + localPath);
        try
        {
            if (folderInfo.Exists)
            {
            }
            else
            {
                folderInfo.Create();
            }
        }
        catch (Exception ex)
        {
            Logger.LogWarning(ex.Message);
            Logger.LogError(ex.StackTrace);
        }

        // Stored so that OnClosePopupButtonClicked can stop the routine if the popup closes
        // mid-download.
        _downloadRoutine = StartCoroutine(_DownloadNoticeImg(url, llNoticeSeq, localPath, delegate(WWW www)
        {
            Logger.Log("PutImage www.progress = " + www.progress + " www.error = " + www.error);
            if (www.error == null || www.error == string.Empty)
            {
                if (www.progress == 1.0f)
                {
                    try
                    {
                        Texture2D tex = new Texture2D(1, 1, TextureFormat.ARGB32, false);

                        if (tex.LoadImage(www.bytes))
                        {
                            Logger.Log("PutImage LoadImage tex.width = " + tex.width + " tex.height = " + tex.height);
                            // An 8x8 result is discarded. The texture is destroyed and the
                            // callback returns before the image, collider or cache file is set, so
                            // the loading indicator stays up.
                            if (tex.width == 8 && tex.height == 8)
                            {
                                Destroy(tex);
                                return;
                            }
                            _loaing.SetActive(false);
                            _noticImg.material.mainTexture = tex;
							_noticImg.mainTexture = tex;
                            _noticImg.MakePixelPerfect();
                            _noticImg.gameObject.SetActive(true);
                            _imgCol.center = new Vector2(0, -_noticImg.height / 2f);
                            _imgCol.size = new Vector2(_scroll.panel.width, _noticImg.height);

                            // Saving after a successful display lets the next PutImage for this
                            // notice read the file instead of downloading it.
                            System.IO.File.WriteAllBytes(localPath, www.bytes);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.LogWarning(ex.Message);
                        Logger.LogError(ex.StackTrace);
                    }
                }
            }
            _scroll.enabled = (_noticImg.height < _scroll.panel.height) ? false : true;
            _scroll.DisableSpring();
            _scroll.transform.localPosition = new Vector3(0.0f, 53.0f, 0.0f);
            _scroll.panel.clipOffset = new Vector2(0.0f, 0.0f);

        }));
	}

	/// <summary>
	/// Standalone image popup with no toggle and no link. Input is disabled until the show callback
	/// re-enables it and starts the image load.
	/// </summary>
	public void ShowPopupImage(string imageUrl, long llNoticeSeq)
    {
		_linkUrl						= string.Empty;
		Texture texture 				= _noticImg.mainTexture;
		if (texture && texture.name.Length == 0) 				Destroy(texture);
		_noticImg.gameObject.SetActive	(false);
		_exposeCheck.gameObject.SetActive(false);

        LobbyUIControl.instance.SetEnableInput(false);
        ShowPopupImage(() =>  {
            LobbyUIControl.instance.SetEnableInput(true);
            PutImage(imageUrl, llNoticeSeq);
        });
	}

	/// <summary>
	/// Same as ShowPopupImage(imageUrl, llNoticeSeq), but sets _linkUrl and shows the detail
	/// button, which then opens linkUrl.
	/// </summary>
	public void ShowPopupImageLink(string imageUrl, string linkUrl, long llNoticeSeq)
    {
		_linkUrl			= linkUrl;
		Texture texture 	= _noticImg.mainTexture;
		if (texture && texture.name.Length == 0) Destroy(texture);
		_noticImg.gameObject.SetActive(false);
		_exposeCheck.gameObject.SetActive(false);

		LobbyUIControl.instance.SetEnableInput	(false);
		ShowPopupImage(() => {
			LobbyUIControl.instance.SetEnableInput(true);
			PutImage(imageUrl, llNoticeSeq);
		}, true);
	}

	/// <summary>
	/// Opens the popup like ShowPopup but without reading _info, and marks it as an event popup so
	/// closing takes the short path.
	/// </summary>
	public void ShowPopupImage(Action completed = null, bool linkUrl = false)
    {
		_eventNoticePopup = true;

		LobbyUIControl.instance._popupMgr.AddEnablePopup(this);
		_popupTrans.parent 			= LobbyUIControl.instance._anchor;
		_popupTrans.localPosition 	= Vector3.zero;
		_panel.depth 				= 50;
		_scroll.panel.depth 		= _panel.depth + 1;
		close 						= false;
		gameObject.SetActive(true);
		_loaing.SetActive	(true);
		_popup.SetActive	(true);
		_detailButton.SetActive ( linkUrl );

		if(_popupAni != null)
        {
            AnimationClip clip = _popupAni.GetClip("popup_appear");
            if(clip != null) _popupAni.Play(clip.name);
            else _popupAni.Play();
        }
        StartCoroutine(ShowAction(completed, 0f));
	}

    /// <summary>
    /// Close paths are checked in order. When isMinimonGachaPopupShown is true, only the base close
    /// runs. An event popup closes and, if no notices are queued, requests event info or the daily
    /// event. An inactive popup, reached from CheckNextPopup when all remaining notices were
    /// skipped, only makes that request. Otherwise the download is stopped and the head notice
    /// removed; then the next notice shows after 0.3 s, or the popup is parked and the request is
    /// made.
    /// </summary>
    public override void OnClosePopupButtonClicked()
    {
		Logger.Log ("OnClosePopupButtonClicked");

		if (LobbyUIControl.instance._popupMgr.isMinimonGachaPopupShown) {
			
			base.OnClosePopupButtonClicked			();
			return;
		}

		if (_eventNoticePopup) {
			base.OnClosePopupButtonClicked		();
			
			if (!hasMoreNotices) {
				if (EventInfoPopup.IsHideTimeExpired())
				{
					EventInfoPopup.RequestEventInfoList	();
				} else {
					LPPopupController.instance.RequestDailyEvent();
				}
			}
			return;
		}

		if (!gameObject.activeSelf) {
			if(!hasMoreNotices){
				if (EventInfoPopup.IsHideTimeExpired())
				{
					EventInfoPopup.RequestEventInfoList	();
				} else {
					LPPopupController.instance.RequestDailyEvent();
				}
			}
			return;
		}

		if (_downloadRoutine != null)
		{
			StopCoroutine(_downloadRoutine);
			_downloadRoutine = null;
		}

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
		LobbyUIControl.instance._popupMgr._closePopup = null;
		_popup.SetActive(false);
		// _info is null here when CheckNextPopup emptied the queue; in that case nothing is
		// removed and the popup closes.
		if(_info != null) _info.noticeList.RemoveFirst();
		LobbyUIControl.instance._popupMgr.RemoveEnablePopup(this);
		if (hasMoreNotices)
		{
			PopNotice(0.3f);
		} else {
			close = false;
			gameObject.SetActive(false);
			// Returns the popup to the manager's container at a fixed local position for reuse.
			_popupTrans.parent = LobbyUIControl.instance._popupMgr._popupTrs;
			gameObject.transform.localPosition = new Vector3(0f, 1200f, 0f);
			_info = null;
			if (EventInfoPopup.IsHideTimeExpired())
			{
				EventInfoPopup.RequestEventInfoList	();
			} else {
				LPPopupController.instance.RequestDailyEvent();
			}
		}
			
    }
	
	/// <summary>
	/// Reads the head notice only after the delay and captures it for the callback, so the image
	/// loaded is the one shown.
	/// </summary>
	private IEnumerator ShowNextPopup(float delay)
    {
		yield return new WaitForSeconds(delay);
		
		LOBBY_NOTICEINFO notice		= _info.noticeList.First.Value;
		Logger.Log("ShowNextPopup");
		ShowPopup(
			() => {
                LobbyUIControl.instance.SetEnableInput(true);
				PutImage(notice.strUrl, notice.llNoticeSeq);
			}, 0.1f);
	}	
	
	/// <summary>
	/// Drops a notice that is not to be shown. It clears _info first when the queue empties, so
	/// OnClosePopupButtonClicked neither removes another entry nor sees more notices.
	/// </summary>
	private void CheckNextPopup()
    {
		Logger.Log("CheckNextPopup");
		_info.noticeList.RemoveFirst();
		if (hasMoreNotices) {
			PopNotice(0.0f);	
		} else {
			_info = null;
			OnClosePopupButtonClicked();
		}
	}
	
	/// <summary>
	/// Toggle handler that stores the toggle's current state for the head notice: checked adds it
	/// to today's hidden list, and unchecked removes it. It does nothing unless UIToggle.current is
	/// set, and it clears _info if the queue is empty.
	/// </summary>
	public void SelectExposeButton()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		if (!hasMoreNotices) {
			_info = null;
			return;
		}
		if (UIToggle.current != null)
		{
			LOBBY_NOTICEINFO notice = _info.noticeList.First.Value;
			SetExpiredSequence(notice.llNoticeSeq, _exposeCheck.value);
		}
	}


	/// <summary>
	/// Opens _linkUrl when it is set, otherwise the head notice's strContent if that is non-empty;
	/// the click is ignored while the popup is inactive.
	/// </summary>
	public void OnDetailButtonClicked()
	{
        Logger.Log("OnDetailButtonClicked");
		Speaker.instance.Play( SoundTags.LB_FX_COMMON_OK );
		if( !gameObject.activeSelf ) return;

		if (_linkUrl != string.Empty) {
			Application.OpenURL(_linkUrl);
			return;
		}

		LOBBY_NOTICEINFO notice			= _info.noticeList.First.Value;
		if (notice.strContent != string.Empty) {
			Application.OpenURL(notice.strContent);
		}
	}
}

public static class SortedListExtension
{
	/// <summary>
	/// Collects matching keys first and removes them afterwards, because removing from a SortedList
	/// while enumerating it throws.
	/// </summary>
	public static void RemoveIf<K, V>(this SortedList<K, V> records, Predicate<KeyValuePair<K, V>> predicate)
	{
		List<K> keys = new List<K>();
		foreach(KeyValuePair<K, V> kv in records) {
			if (predicate(kv)) {
				keys.Add(kv.Key);
			}
		}
		foreach(K key in keys) {
			records.Remove(key);
		}
	}
}
