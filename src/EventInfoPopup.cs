/*
 * Shows a scrollable list of notices taken from a server response and fills each entry's thumbnail
 * on demand. Thumbnails are cached on disk under the temporary cache folder, one subfolder per
 * notice sequence, and in memory until the list is torn down. InitPopup fetches the list from the
 * server, while InitPopupOnNotice takes a response already in hand; both set the clip region and
 * then build rows through OnEventInfoList. Download queues image work in _pendingTasks, and one
 * coroutine, guarded by _latch, drains that queue one image at a time. A PlayerPrefs timestamp
 * records the day the user asked to hide the popup.
 */
using System;
using UnityEngine;

using System.IO;
using System.Collections;
using System.Collections.Generic;

public class EventInfoPopup : LPCommonPopup
{	
	public List<string> _lstInvalidMid = new List<string>();
	
	/// <summary>
	/// PlayerPrefs key holding the serialized date of the day the popup was hidden.
	/// </summary>
	const string EVENT_INFO_POPUP_TIMESTAMP = "EventInfoExpiredNotice";
	const string NOTICE_IMG_PATH = "notice_imgs";
	
	public GameObject _messageBox;
	public GameObject _noMessage;
	public UIDraggablePanel2 _dragPanel;
	
	public List<NOTICE_INFO> _listEventInfo;	// 뉴스 리스트

	/// <summary>
	/// One queued thumbnail job; _localPath is the full cache file path, including the file name.
	/// </summary>
	public struct ThumbnailInfo
	{
		public UITexture _sprite;
		public string _url;
		public long _llNoticeSeq;
		public string _localPath;
	}
	/// <summary>
	/// Keyed by full local file path; cleared by DestroyItem, so a rebuilt list loads its textures
	/// again from disk.
	/// </summary>
	Dictionary<string, Texture2D> _thumbnailStored = new Dictionary< string, Texture2D>();
	/// <summary>
	/// Keyed by url + "_" + notice sequence. A repeated request for the same pair replaces the
	/// earlier entry, and the sorted order decides which job the coroutine takes next.
	/// </summary>
	SortedList< string, ThumbnailInfo> _pendingTasks = new SortedList< string, ThumbnailInfo>();

	/// <summary>
	/// Stores the DateTime for Formatter as the 64-bit value from ToBinary.
	/// </summary>
	class DateTimeSerializer : Formatter.ISerializable
	{
		DateTime _dateTime;
		public DateTime DateTime { get { return _dateTime; } set { _dateTime = value; } }
		public void Write(BinaryWriter stream) { stream.Write(_dateTime.ToBinary()); }
		public void Read(BinaryReader stream) { _dateTime = DateTime.FromBinary(stream.ReadInt64()); }
		public static DateTimeSerializer Now
		{
			get
			{
				DateTimeSerializer ret = new DateTimeSerializer();
				// UTC plus nine hours, so the date compared in IsHideTimeExpired changes at 15:00
				// UTC: 14:59 UTC and 15:01 UTC fall on different days.
				ret._dateTime = DateTime.UtcNow.AddHours(9);
				return ret;
			}
		}
	}

	/// <summary>
	/// Captured once in Start and restored on every list rebuild to undo any scrolling.
	/// </summary>
	private Vector3 _dragPanelPos;

	[SerializeField]
	private UIToggle _exposeCheck;

	[SerializeField]
	private Transform _refRegionFull;

	[SerializeField]
	private Transform _refRegionExposeButton;

	/// <summary>
	/// True while _Download is running, so Download starts only one coroutine.
	/// </summary>
	private bool _latch;

	void Start()
	{
		_dragPanelPos = _dragPanel.transform.localPosition;
	}
	void OnDisable()
	{
		// Deactivation stops the worker coroutine, so the next Download call must be able to start it again.
		_latch = false;
	}
	public override void OnDestroy()
	{
		base.OnDestroy();

		_noMessage = null;
		_messageBox = null;
		_dragPanel = null;
		if (_listEventInfo != null)
		{
			_listEventInfo.Clear();
			_listEventInfo = null;
		}
		if (_lstInvalidMid != null)
		{
			_lstInvalidMid.Clear();
			_lstInvalidMid = null;
		}
		if (_thumbnailStored != null)
		{
			_thumbnailStored.Clear();
			_thumbnailStored = null;
		}
	}

	public void HideAll()
	{
		DestroyItem();
		_messageBox.SetActive(false);
		_noMessage.SetActive(false);
		_exposeCheck.gameObject.SetActive(false);
	}

	/// <summary>
	/// Returns early when already active so the popup is not registered twice. Depth is 10 +
	/// enablePopupCnt * 3, read after registering; with a count of 2 it is 16.
	/// </summary>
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

	/// <summary>
	/// A missing key means the popup may show. Otherwise it stays hidden only while the stored date
	/// equals today's UTC+9 date: stored 23:50 and now 00:10 the next day counts as expired.
	/// </summary>
	static public bool IsHideTimeExpired()
	{
		if (PlayerPrefs.HasKey(EVENT_INFO_POPUP_TIMESTAMP)
			== false) return true;
		DateTime now = DateTimeSerializer.Now.DateTime;
		DateTime recorded = Formatter.Deserialize<DateTimeSerializer>(PlayerPrefs.GetString(EVENT_INFO_POPUP_TIMESTAMP)).DateTime;

		if (recorded.Date == now.Date) return false;
		return true;
	}

	public void SetShawnTimeStamp(bool toggled)
	{
		if (toggled)
		{
			//만료 타임스탬프는 이미 표시했음을 의미한다;
			PlayerPrefs.SetString(EVENT_INFO_POPUP_TIMESTAMP
				, Formatter.Serialize(DateTimeSerializer.Now));
		}
		else
		{//새로 만료 타임스탬프를 받기 전에는, 표시해선 안된다는 의미;
			PlayerPrefs.DeleteKey(EVENT_INFO_POPUP_TIMESTAMP);
		}
	}

	/// <summary>
	/// Sends the request asynchronously with a loading indicator; the reply is not handled in this
	/// method.
	/// </summary>
	static public void RequestEventInfoList()
	{
		REQ_NoticeInfoList req = new REQ_NoticeInfoList();
		req.userNo = LPCommon.instance.user._number;
		Logger.Log("REQ_NoticeInfoList userNo = " + req.userNo);
		NetworkController.instance.HttpAsyncCall(req, bIndicator: true, bCallbackwhenServerError: false, bTest: false);
	}

	//< 만료 처리 공통
	private void _initPopup(bool showExposeButton)
	{
		// The checkbox and the clip region are switched together, so the list area matches whether
		// the checkbox row is shown.
		_exposeCheck.gameObject.SetActive(showExposeButton);

		Transform region = _refRegionFull;
		if (showExposeButton)
		{
			region = _refRegionExposeButton;
		}

		// NGUI reads baseClipRegion as (center x, center y, width, height); the reference
		// transform's scale supplies the size.
		Vector4 rect = Vector4.zero;
		rect.x = region.localPosition.x;
		rect.y = region.localPosition.y;
		rect.z = region.localScale.x;
		rect.w = region.localScale.y;

		_dragPanel.panel.baseClipRegion = rect;
	}
	//> 만료 처리 공통

	//< 호출 영역
	//. 만료 처리
	public void InitPopup(bool showExposeButton)
	{
		_initPopup(showExposeButton);
		
		RequestEventInfoList();
		
		// Closing from this path only tears down the list.
		SetDelegate(() => { DestroyItem(); });
	}
	//. 게임 실행
	public void InitPopupOnNotice(bool showExposeButton, RES_NoticeInfoList msg)
	{
		_initPopup(showExposeButton);
		
		OnEventInfoList(msg);
		
		// Closing from this path also requests the daily event after the teardown.
		SetDelegate(() => { DestroyItem(); LPPopupController.instance.RequestDailyEvent(); });
	}
	//> 호출 영역

	public void OnEventInfoList(RES_NoticeInfoList msg)
	{
		//다운로드한 이미지 정리;
		_listEventInfo = msg.noticeInfoList;
		Logger.Log("_listEventInfo.Count : " + _listEventInfo.Count);
		// Prunes the disk cache by deleting each subfolder whose name matches no notice sequence
		// in the new list. With folders "101" and "205" and only notice 101 listed, "205" is
		// deleted. If the root folder is missing, it is created instead.
		DirectoryInfo dirInfo = new DirectoryInfo(Application.temporaryCachePath+"/notice_imgs");
		if(dirInfo.Exists)
		{
			DirectoryInfo[] dirs = dirInfo.GetDirectories();
			for(int i=0; i<dirs.Length; i++)
			{	
				Logger.Log(dirs[i].FullName);
				Logger.Log(dirs[i].Name);
				bool isExist = false;
				for(int j=0; j<_listEventInfo.Count; j++)
				{
					if(_listEventInfo[j].llNoticeSeq.ToString() == dirs[i].Name)
					{
						isExist = true;
						break;
					}
				}
				if(isExist == false)
				{
					dirs[i].Delete(true);
				}
			}
		}
		else
		{
			dirInfo.Create();
		}

		// Clears old rows and the memory cache before the rebuild.
		DestroyItem();
		_messageBox.SetActive(true);
		
		// One above the popup panel so the scrolled rows draw on top of it.
		_dragPanel.panel.depth = _panel.depth + 1;
		_dragPanel.transform.localPosition = _dragPanelPos;
		
		//drag panel
		_dragPanel.panel.clipOffset = new Vector2(0.0f, 0.0f);
		_dragPanel.Init(_listEventInfo.Count, (LPUIListItem item, int index) =>
		                {
							// Guards against the row index falling outside the current list.
							if(index >= 0 && _listEventInfo.Count > index)
							{
				                 EventInfoListItem ef = (EventInfoListItem)item;
				                 ef.SetInfo(_listEventInfo[index]);
							}
		                 }
		                 , null);
	}

	/// <summary>
	/// Destroys every child under the drag panel, then drops the texture dictionary before asking
	/// Unity to unload unreferenced assets.
	/// </summary>
	public void DestroyItem()
	{
		foreach (Transform child in _dragPanel.gameObject.transform)
		{
			Destroy(child.gameObject);
		}

		_thumbnailStored.Clear();
		Resources.UnloadUnusedAssets();
	}
	
	public void OnCloseButtonClicked()
	{
		OnClosePopupButtonClicked();
	}

	public void SelectExposeButton()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		// Records only when raised by a toggle change, where UIToggle.current is set.
		if (UIToggle.current)
		{
			SetShawnTimeStamp(_exposeCheck.value);
		}
	}

	public void Download(UITexture sprite, long llNoticeSeq, string url)
	{		
		// Takes the text after the last '/'; with url ".../img/a.png" and sequence 7 the file is
		// notice_imgs/7/a.png. A url with no '/' is used whole.
		string fileName = url.Substring(url.LastIndexOf("/")+1);
		Logger.Log("fileName =  " + fileName);
		string localPath = Application.temporaryCachePath+"/notice_imgs/"+llNoticeSeq.ToString();
		DirectoryInfo dirInfo = new DirectoryInfo(localPath);
		if(!dirInfo.Exists)
		{
			dirInfo.Create();
		}
		localPath = localPath+"/"+fileName;

		// A memory hit is applied at once, without queueing.
		if (_thumbnailStored.ContainsKey(localPath))
		{
			Logger.Log("_thumbnailStored already has texture : " + localPath);
			sprite.mainTexture = _thumbnailStored[localPath];
			return;
		}

		ThumbnailInfo ti = new ThumbnailInfo();
		ti._sprite = sprite;
		ti._llNoticeSeq = llNoticeSeq;
		ti._localPath = localPath;
		ti._url = url;

		string key = url + "_" + llNoticeSeq.ToString();
		_pendingTasks[key] = ti;

		// If the coroutine is already running, its loop picks up the new entry.
		if (_latch == false)
		{
			StartCoroutine(_Download());
		}
	}

	/// <summary>
	/// Returns false when the job is not queued, including when the coroutine has already taken it.
	/// </summary>
	public bool CancelDownload(string url, long llNoticeSeq)
	{
		try
		{
			string key = url + "_" + llNoticeSeq.ToString();
			return _pendingTasks.Remove(key);
		}
		catch (System.Exception ex)
		{
			Logger.LogWarning(ex.Message);
			Logger.LogError(ex.StackTrace);
		}

		return false;
	}

	IEnumerator _Download()
	{
		if (_latch == true) yield break;
		_latch = true;

		while (_pendingTasks.Count > 0)
		{
			// Takes the first entry in key order and removes it before any yield, so a cancel
			// during the wait cannot touch the job in progress.
			ThumbnailInfo ti = _pendingTasks.Values[0];
			string key = _pendingTasks.Keys[0];

			string url = ti._url;
			UITexture sprite = ti._sprite;
			string localPath = ti._localPath;
			_pendingTasks.Remove(key);

			Logger.Log("_Download , url  = " + url);	
			Logger.Log(localPath);
			// Unity's null check also catches destroyed sprites; hidden or destroyed targets are
			// skipped without loading.
			if (sprite == null)
			{
				Logger.Log("sprite : null");
				continue;
			}

			if (sprite.gameObject.activeInHierarchy == false)
			{
				Logger.Log("activeInHierarchy : false");
				continue;
			}
			try
			{
				// Disk cache hit. A file that fails to decode is deleted so a later request
				// downloads it again; either way no network request is made.
				if (File.Exists(localPath))
				{
					byte[] thebytes = File.ReadAllBytes(localPath);
					Texture2D tex = new Texture2D(1, 1, TextureFormat.ARGB32, false);
					
					if (tex.LoadImage(thebytes))
					{
						Logger.Log("File.Exists : " + localPath);
						sprite.mainTexture = tex;
						_thumbnailStored.Add(localPath, tex);
					}
					else
					{
						Logger.Log("LoadImage has failed");
						Destroy(tex);
						File.Delete(localPath);
					}
					continue;
				}
			}
			catch (Exception ex)
			{
				Logger.LogWarning(ex.Message);
				Logger.LogError(ex.StackTrace);
				continue;
			}

			WWW www = new WWW(url);
			yield return (www);

			// The sprite is checked again because it may have been destroyed or hidden during the
			// download.
			if (sprite == null || sprite.gameObject.activeInHierarchy == false
				|| (www.error != null && www.error != string.Empty)
				|| www.progress != 1f)
			{
				Logger.Log("www.error = " + www.error);
				www.Dispose();
				continue;
			}

			try
			{
				Texture2D tex = new Texture2D(1, 1, TextureFormat.ARGB32, false);
				
				if (tex.LoadImage(www.bytes))
				{
					Logger.Log("LoadImage has accomplished");
					sprite.mainTexture = tex;
					// The bytes are written only after a successful decode, so the disk cache
					// keeps only images that decode.
					File.WriteAllBytes(localPath, www.bytes);
					_thumbnailStored.Add(localPath, tex);
				}
				else
				{
					Logger.Log("LoadImage has failed");
					Destroy(tex);
				}
			}
			catch (Exception ex)
			{
				Logger.LogWarning(ex.Message);
				Logger.LogError(ex.StackTrace);
			}

			www.Dispose();
		}

		// Reached only when the queue is empty; OnDisable also clears the flag if the object is
		// deactivated mid-loop.
		_latch = false;
	}
}
