/*
 * Shows one player's profile picture inside a lobby frame, with an optional minimon badge beside
 * it. SetMyPhoto and SetPhoto each reset the picture through SetDefaultTexture, copy the player's
 * mid and picture URL, start a DownLoadUrl download when the object is active, and choose the
 * badge. OnEnable repeats the download and badge for objects that were inactive when set. The
 * frame look comes from the isMyPhoto and type setters, draw order from SetDepth, and a tap asks
 * the server for the player's detail profile. SetMyPhoto subscribes SetMinimon to the static
 * _setMyMinimon delegate so the local player's badge can be changed from outside, and SetPhoto
 * unsubscribes it.
 */
using UnityEngine;

public class HorizontalPhoto : MonoBehaviour
{
	/// <summary>
	/// None hides both frames, White shows only _whiteFrame, Normal and the Rotate values show
	/// _frame turned about Z by 0, 90, 180 or 270 degrees.
	/// </summary>
	public enum FrameType
	{
		None,
		Normal,
		White,
		Rotate90,
		Rotate180,
		Rotate270
	}
	public UITexture _frame;
	public GameObject _whiteFrame;
	public Texture2D _myFrame;
	public Texture2D _friendFrame;
	public UITexture _photo;
	public Texture2D _defaultTexture;	
	public UITexture _minimon;
	public GameObject _goMinimon;
	public BoxCollider _colliderPhoto;
	/// <summary>
	/// Texture key for the badge: the prefab name plus "_Lobby", or empty for no badge.
	/// </summary>
	public string _strMinimon = string.Empty;
	public string _mid = string.Empty;
	public string _url = string.Empty;
	/// <summary>
	/// Static, so one delegate serves every instance; only SetMyPhoto adds SetMinimon to it.
	/// </summary>
	public static System.Action<string> _setMyMinimon = null;
	public bool _isMinimonShown = false;
	public bool _loadWhenEnabled = false;
	public bool _isLeft = false;
	private bool _isMyPhoto = false;
	private FrameType _type = FrameType.Normal;


	/// <summary>
	/// The setter also swaps the frame texture, so _frame must be assigned before it is used.
	/// </summary>
	public bool isMyPhoto
	{
		get
		{
			return _isMyPhoto;
		}
		set
		{
			_isMyPhoto = value;
			_frame.mainTexture = _isMyPhoto ? _myFrame : _friendFrame;
		}
	}

	/// <summary>
	/// Every branch sets the active state of both frames; _whiteFrame is optional and null-checked,
	/// _frame is not.
	/// </summary>
	public FrameType type
	{
		set
		{
			_type = value;
			switch (_type)
			{
				case FrameType.None:
					_frame.gameObject.SetActive(false);
					if (_whiteFrame != null) _whiteFrame.SetActive(false);
					break;
				case FrameType.Normal:
					_frame.gameObject.SetActive(true);
					_frame.transform.localEulerAngles = Vector3.zero;
					if (_whiteFrame != null) _whiteFrame.SetActive(false);
					break;
				case FrameType.White:
					_frame.gameObject.SetActive(false);
					if (_whiteFrame != null) _whiteFrame.SetActive(true);
					break;
				case FrameType.Rotate90:
					_frame.gameObject.SetActive(true);
					_frame.transform.localEulerAngles = new Vector3(0, 0, 90);
					if (_whiteFrame != null) _whiteFrame.SetActive(false);
					break;
				case FrameType.Rotate180:
					_frame.gameObject.SetActive(true);
					_frame.transform.localEulerAngles = new Vector3(0, 0, 180);
					if (_whiteFrame != null) _whiteFrame.SetActive(false);
					break;
				case FrameType.Rotate270:
					_frame.gameObject.SetActive(true);
					_frame.transform.localEulerAngles = new Vector3(0, 0, 270);
					if (_whiteFrame != null) _whiteFrame.SetActive(false);
					break;
				// Reached only by values cast from numbers outside the enum; both frames are
				// hidden.
				default:
					_frame.gameObject.SetActive(false);
					if (_whiteFrame != null) _whiteFrame.SetActive(false);
					break;
			}
		}
		get
		{
			return _type;
		}
	}
	void Start()
	{
	}	
	
	void OnDestroy()
	{
		_frame = null;
		_whiteFrame = null;
		_myFrame = null;
		_friendFrame = null;
		_photo = null;
		_defaultTexture = null;
		_minimon = null;
		_goMinimon = null;
		_colliderPhoto = null;
		// Because the delegate is static, this clears every instance's subscription, not only this
		// one's.
		_setMyMinimon = null;
	}
	
	/// <summary>
	/// A photo still on the default texture has not been downloaded, for example when SetPhoto ran
	/// while the object was inactive. A badge flagged as shown but with no texture was cleared by
	/// ShowMinimon while inactive, so it is loaded now.
	/// </summary>
	void OnEnable()
	{
		if (!string.IsNullOrEmpty(_url) && _photo != null && _photo.mainTexture == _defaultTexture && DownLoadUrl.instance != null)
		{
			DownLoadUrl.instance.Download(_photo, _url, _mid);
		}
		
		if (_goMinimon != null && _isMinimonShown && _minimon != null && _minimon.mainTexture == null && !string.IsNullOrEmpty(_strMinimon))
		{
			_goMinimon.SetActive(true);
			_minimon.mainTexture = LPGameData.instance.GetMinimonTexture(_strMinimon);
			_minimon.MakePixelPerfect();
		}
	}

	/// <summary>
	/// Forwards the reparent notice so the widgets refresh after a box moves this object under a
	/// new parent; _frame and _photo must be set.
	/// </summary>
	void ParentHasChanged()
	{
		_frame.ParentHasChanged();
		_photo.ParentHasChanged();
		if (_minimon)
			_minimon.ParentHasChanged();
	}

	public void SetClick(bool isEnable)
	{
		if (_colliderPhoto)
			_colliderPhoto.enabled = isEnable;
	}

	/// <summary>
	/// SetDefaultTexture must come before reading the profile because it cancels the old download
	/// and clears _mid and _url.
	/// </summary>
	public void SetMyPhoto(FrameType frameType = FrameType.Normal)
	{
		type = frameType;
		isMyPhoto = true;
		
		SetDefaultTexture();
		
		LPUser user = LPCommon.instance.user._profile;
		_mid = user._mid;
		_url = user._photo;
		_loadWhenEnabled = false;
		// Only the object's own active flag is checked; when it is off, OnEnable starts the
		// download later.
		if (gameObject.activeSelf && !string.IsNullOrEmpty(_url))
		{
			DownLoadUrl.instance.Download(_photo, _url, _mid);
		}
		
		LPGameData.MinimonInfo minimonInfo = LPGameData.instance.GetEquippedMinimon();
		if (minimonInfo != null)
		{
			SetMinimon(minimonInfo.prefabName);
		}
		else
		{
			SetMinimon(null);
		}
		
		// Removing before adding keeps repeated calls on the same object from subscribing twice.
		_setMyMinimon -= SetMinimon;
		_setMyMinimon += SetMinimon;
		
		ParentHasChanged();
		// The collider of one's own picture is turned off, so tapping it opens nothing.
		if (_colliderPhoto)
			_colliderPhoto.enabled = false;
	}
	
	public void SetPhoto(string mid, FrameType frameType = FrameType.Normal)
	{
		type = frameType;
		isMyPhoto = false;
		
		SetDefaultTexture();
		
		// An unknown mid leaves _mid empty, so a later tap only logs instead of sending a request.
		LPUser user = LPGameData.instance.GetUser(mid);
		_loadWhenEnabled = false;
		if(user != null)
		{
			_mid = mid;
			_url = user._photo;
			
			if (gameObject.activeSelf && !string.IsNullOrEmpty(_url))
			{
				DownLoadUrl.instance.Download(_photo, _url, _mid);
			}
			
			// A minimon ID of zero or less means no badge.
			if(user._minimonID > 0)
			{				
				LPGameData.MinimonInfo minimonInfo = LPGameData.instance.GetMinimon(user._minimonID);
				if(minimonInfo != null)
				{
					SetMinimon(minimonInfo.prefabName);
				}
				else
				{
					SetMinimon(null);
				}
			}
			else
			{
				SetMinimon(null);
			}
		}
		else
		{
			_mid = string.Empty;
			_url = string.Empty;
			SetMinimon(null);
		}
		
		// Unsubscribing stops a pooled object that once showed the local player from following
		// that player's badge changes.
		_setMyMinimon -= SetMinimon;
		ParentHasChanged();
	}
	
	/// <summary>
	/// Cancels any pending download for the old URL, then resets the picture. A current texture
	/// with an empty name is destroyed here; named textures are kept.
	/// </summary>
	public void SetDefaultTexture()
	{
		if(!string.IsNullOrEmpty(_url) && DownLoadUrl.instance != null)
		{
			DownLoadUrl.instance.CancelDownload(_url, _photo);
		}
		_mid = string.Empty;
		_url = string.Empty;
		if (_photo)
		{
			Texture oldTexture = _photo.mainTexture;
			if (oldTexture && oldTexture.name.Length == 0)
			{
				Destroy(oldTexture);
			}
			
			if (_defaultTexture)
			{
				_photo.mainTexture = _defaultTexture;
			}
		}
	}
	
	/// <summary>
	/// Photo at depth, frame one above, badge two above; for 300 that gives 300, 301 and 302.
	/// </summary>
	public void SetDepth(int depth)
	{
		_frame.depth = depth + 1;
		_photo.depth = depth;
		if (_minimon != null)
		{
			_minimon.depth = depth + 2;
		}
	}

	/// <summary>
	/// A name "X" becomes the key "X_Lobby"; the badge keeps the side stored in _isLeft.
	/// </summary>
	public void SetMinimon(string name)
	{
		if (!string.IsNullOrEmpty(name))
		{
			_strMinimon = name + "_Lobby";
			ShowMinimon(_isLeft);
		}
		else
		{
			_strMinimon = string.Empty;
			HideMinimon();
		}
	}
	
	/// <summary>
	/// Left puts the badge at x = 36, right at x = -36, both at y = 2. When inactive the texture is
	/// cleared but _isMinimonShown stays true, so OnEnable reloads it.
	/// </summary>
	public void ShowMinimon(bool isLeft)
	{
		if (_goMinimon == null)
			return;
		
		_isLeft = isLeft;
		_isMinimonShown = true;
		if (isLeft)
		{
			_goMinimon.transform.localPosition = new Vector3(36, 2, 0);
		}
		else
		{
			_goMinimon.transform.localPosition = new Vector3(-36, 2, 0);
		}
		if (gameObject.activeSelf)
		{
			if(!string.IsNullOrEmpty(_strMinimon))
			{
				_goMinimon.SetActive(true);
				_minimon.mainTexture = LPGameData.instance.GetMinimonTexture(_strMinimon);
				_minimon.MakePixelPerfect();
			}
			else
			{
				_goMinimon.SetActive(false);
				_minimon.mainTexture = null;
			}
		}
		else
		{
			_goMinimon.SetActive(false);				
			_minimon.mainTexture = null;
		}
	}
	
	/// <summary>
	/// Clearing _isMinimonShown stops OnEnable from bringing the badge back.
	/// </summary>
	public void HideMinimon()
	{
		if (_goMinimon == null)
			return;
		
		_goMinimon.SetActive(false);
		_isMinimonShown = false;
		_minimon.mainTexture = null;
	}

	public void OnButtonClickedPhoto()
	{
		if (NewLobbyControl.instance.blockInput)
			return;
		
		if (!string.IsNullOrEmpty(_mid))
		{	
			Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
			RequestLobbyProfileDetailInfo(_mid);
		}
		else
		{
			Logger.Log("OnButtonClickedPhoto : Mid is Empty");
		}
		
	}
	
	/// <summary>
	/// Turns lobby input off before sending; the box's version passes true as the third flag where
	/// this one passes false.
	/// </summary>
	public void RequestLobbyProfileDetailInfo(string mid)
	{
		LobbyUIControl.instance.SetEnableInput(false);
		REQ_V230_LobbyProfileDetailInfo req = new REQ_V230_LobbyProfileDetailInfo();
		req.mid = mid;
		NetworkController.instance.HttpAsyncCall(req, false, false, false, false);
	}
}
