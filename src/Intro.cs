/*
 * Drives the intro and login screen through the shared LPCommon loading state and scene fields.
 * Start and InitLoginScene pick localized message sprites from the saved language and either open
 * the language popup or begin StartLoad. StartLoad loads the Common and NewLobby scenes additively
 * before initializing the LINE SDK. DownloadResources fetches the .mul files one after another,
 * each completion starting the next and advancing the progress bar; a failure shows a dialog that
 * quits or restarts the download.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;

public class Intro : MonoBehaviour 
{
	public UISprite _verifying;
	public UISprite _connectingServer;
	public UISprite _download;
	public UISprite _loadingData;
	public GameObject _startButton;
	public GameObject _loadingBG;
	public UISprite _brownAni;
	public UISlider _progress;
	public UILabel _progressLabel;
	public UISprite _subTitle;


	int _strDownloadPort;

	/// <summary>
	/// Its value is replaced by the controller's CDN address in UpdateUrl before any download uses
	/// _url.
	/// </summary>
	private string	_strDownloadAddress = "http://cdn.example";
	private string	_strDownloadUris = string.Empty;

	/// <summary>
	/// Downloaded in this order; the array length sets the progress steps, six here.
	/// </summary>
	private string[] _strMulName = new string[] 
	{
		"chapter.mul",
		"event.mul",
		"image.mul",
		"map.mul",
		"minimon.mul",
		"text.mul",
	};

	private string _url = string.Empty;

	public DateTime _startDownloadMul;
	
	private int _iConnectCount;

	private static Intro _instance = null;
	public static Intro instance
	{
		get	{	return _instance;	}
	}

	void Awake()
	{
		_instance = this;
	}

	void Start()
	{
		GameObject uiPopup = GameObject.Find ("UI_Popup");
		// When a UI_Popup object already exists, the login button path is taken instead of the
		// loading messages.
		if (null != uiPopup)
		{
			ShowLoginButton();
		}
		else
		{
			string langString = PlayerPrefs.GetString( "LPLanguage", string.Empty );
			// The saved preference holds an LPLanguage member name, so a saved Japanese equals
			// SystemLanguage.Japanese.ToString(); every other value uses English sprites.
			if ( langString == SystemLanguage.Japanese.ToString() )
			{
				this.SetLoadingMessage( "jp" );
				this._subTitle.spriteName = "auth_line_welcome_bg_port_Sub_JP";
			}
			else
			{
				this._subTitle.spriteName = "auth_line_welcome_bg_port_Sub_EN";
			}
			this._subTitle.MakePixelPerfect();
			LPCommon.loadingState = LOADING_STATE.VERIFYING;
		}
	}

	public void InitLoginScene()
	{
		string langString = PlayerPrefs.GetString( "LPLanguage", string.Empty );
		string country = "en";
		// With no saved language, the device language picks the message sprites and the popup asks
		// the user; the popup's callback then starts loading.
		if ( string.Empty == langString )
		{
			if ( Application.systemLanguage == SystemLanguage.Japanese )
			{
				country = "jp";
			}
			this.SetLoadingMessage( country );

			ShowLanguageSettingPopup();
		}
		else
		{
			if ( langString == SystemLanguage.Japanese.ToString() )
			{
				country = "jp";
			}
			this.SetLoadingMessage( country );

			StartCoroutine( StartLoad() );
		}
	}
	private void SetLoadingMessage( string country )
	{
		// Each sprite name is a prefix plus the country code, for example text_verifying_ with jp
		// gives text_verifying_jp.
		string verify = "text_verifying_";
		string connect = "text_connectingserver_";
		string load = "text_loadingdata_";
		string download = "text_loadingmapfile_";

		this._verifying.spriteName = verify + country;
		this._verifying.MakePixelPerfect();
		this._connectingServer.spriteName = connect + country;
		this._connectingServer.MakePixelPerfect();
		this._loadingData.spriteName = load + country;
		this._loadingData.MakePixelPerfect();
		this._download.spriteName = download + country;
		this._download.MakePixelPerfect();
	}

	void OnDestroy()
	{
		_verifying = null;
		_connectingServer = null;
		_download = null;
		_loadingData = null;
		_startButton = null;
		_brownAni = null;
		_loadingBG= null;
		_progress = null;
		_progressLabel = null;

		_instance = null;
		_subTitle = null;
		// After the references are cleared, unused assets are unloaded and the garbage collector
		// runs.
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}

	private void ShowLanguageSettingPopup()
	{
		LPCommon.loadingState = LOADING_STATE.VERIFYING;
		UnityEngine.Object prefab = Resources.Load("Prefabs/Popup/LanguageSettingPopup");
		if (null == prefab)
		{
			Logger.Log("File is not found. : " + "Prefabs/Popup/LanguageSettingPopup");
			return;
		}

		GameObject obj = Instantiate(prefab) as GameObject;
		if (null == obj)
		{
			Logger.Log("Instantiating a prefab is failed. : " + prefab.name);
			prefab = null;
			return;
		}
		obj.name = prefab.name;
		obj.transform.parent = this.gameObject.transform;
		// Parenting keeps the world scale, so the local scale is reset to one to show the popup at
		// its own size.
		obj.transform.localScale = Vector3.one;

		LanguageSettingPopup poObject = obj.GetComponent<LanguageSettingPopup>();
		// Runs when the popup closes after a confirmed choice and reads the language it just
		// saved.
		poObject.SetDelegate(() =>
		{
			string langString = PlayerPrefs.GetString( "LPLanguage", string.Empty );
			string country = "en";
			if ( langString == SystemLanguage.Japanese.ToString() )
			{
				country = "jp";
			}
            SetLoadingMessage(country);
			StartCoroutine( StartLoad() );
		});
	}

	public IEnumerator SetLoadingState()
	{
		Logger.Log("SetLoadingState Start");
		// The start button shows only in NONE and the loading background in every other state.
		_startButton.SetActive( LPCommon.loadingState == LOADING_STATE.NONE );
		_loadingBG.SetActive( LPCommon.loadingState != LOADING_STATE.NONE );
		
		// Each known loading state shows exactly one message sprite plus the animation; any other
		// state hides them all.
		if(LPCommon.loadingState == LOADING_STATE.VERIFYING)
		{
			_verifying.gameObject.SetActive(true);
			_connectingServer.gameObject.SetActive(false);
			_download.gameObject.SetActive(false);
			_loadingData.gameObject.SetActive(false);
			
			_brownAni.gameObject.SetActive(true);
		}
		else if(LPCommon.loadingState == LOADING_STATE.CONNECTSERVER)
		{
			_connectingServer.gameObject.SetActive(true);
			_verifying.gameObject.SetActive(false);
			_download.gameObject.SetActive(false);
			_loadingData.gameObject.SetActive(false);
			
			_brownAni.gameObject.SetActive(true);
		}
		else if(LPCommon.loadingState == LOADING_STATE.DOWNLOAD)
		{
			_loadingData.gameObject.SetActive(false);
			_connectingServer.gameObject.SetActive(false);
			_verifying.gameObject.SetActive(false);
			_download.gameObject.SetActive(true);
			
			_brownAni.gameObject.SetActive(true);
		}
		else if(LPCommon.loadingState == LOADING_STATE.LOADINGDATA)
		{			
			_loadingData.gameObject.SetActive(true);
			_connectingServer.gameObject.SetActive(false);
			_verifying.gameObject.SetActive(false);
			_download.gameObject.SetActive(false);			
			
			_brownAni.gameObject.SetActive(true);
		}
		else
		{
			_verifying.gameObject.SetActive(false);
			_connectingServer.gameObject.SetActive(false);
			_loadingData.gameObject.SetActive(false);
			_download.gameObject.SetActive(false);

			_brownAni.gameObject.SetActive(false);
		}
		Logger.Log("SetLoadingState Done");
		yield return null;
	}

	public void ShowLoginButton()
	{
		LPCommon.loadingState = LOADING_STATE.NONE;

		if(LPPopupController.instance) LPPopupController.instance.ResetRoot(true);
	}

	public void OnLoginButtonClicked()
	{			
		LPCommon.loadingState = LOADING_STATE.VERIFYING;
		StartCoroutine( Reentrant() );
	}
	
	public IEnumerator Reentrant()
	{
		GameObject uiHLobby = GameObject.Find ("UI_HLobby");

		// The lobby scene is loaded only if its UI root is not present yet, and the scene fields
		// are updated only in that case before login.
		if (null == uiHLobby)
		{
			LPCommon._loadingScene = true;
			LPCommon._nextScene = "NewLobby";

			AsyncOperation op = Application.LoadLevelAdditiveAsync( "NewLobby" );
			yield return op;

			LPCommon._preScene = LPCommon._curScene;
			LPCommon._curScene = LPCommon._nextScene;
			LPCommon._loadingScene = false;
		}
		LineSDKController.instance.LineLogin();
	}
	
	public IEnumerator StartLoad()
	{
		// The texts of the dialogs that can come before the text pack (the game's own small table).
		LPLocalization.UpdateTextAsset();
		// 임의로 _loadingState를 변경시키는 경우가 있기에 StartLoad에서는 이렇게 VERIFYING으로 한번더 세팅함
		LPCommon.loadingState = LOADING_STATE.VERIFYING;
		LPCommon._loadingScene = true;
		LPCommon._nextScene = "Common";
		
		// Common is awaited before NewLobby starts, so the two scenes always load in that order.
		AsyncOperation cm = Application.LoadLevelAdditiveAsync( "Common" );
		yield return cm;

		LPCommon._nextScene = "NewLobby";
		AsyncOperation op = Application.LoadLevelAdditiveAsync( "NewLobby" );
		yield return op;

		Logger.Log("StartLoad Common Scene = " + cm + " lobbyScene = " + op);

		if(LPPopupController.instance)
		{
			LPPopupController.instance.ResetRoot(true);
		}

		// After the lobby loads, _preScene takes the old current scene and _curScene becomes
		// NewLobby.
		LPCommon._preScene = LPCommon._curScene;
		LPCommon._curScene = LPCommon._nextScene;
		LPCommon._loadingScene = false;

		if(LineSDKController.instance)
		{
			LineSDKController.instance.InitLineSDK();
		}
	}
	
	public void LoadLobbyScene()
	{
		Logger.Log("LoadLobbyScene");

		LPCommon.loadingState = LOADING_STATE.LOADINGDATA;
		LPCommon._firstConnect = true;
		if (NewLobbyControl.instance)
		{
			Logger.Log("GameObject.Find(UI_HLobby)");
			NewLobbyControl.instance.NewLobbyActivate();
		}
	}

	public void DownloadResources()
	{
		// The progress bar stays hidden at zero until the first UpdateProgress call shows it.
		_progress.gameObject.SetActive(false);
		_progress.value = 0.0f;
		_progressLabel.text = string.Empty;

		LPCommon.loadingState = LOADING_STATE.DOWNLOAD;

		UpdateUrl();

		CheckDownload();
	}
	/// <summary>
	/// 다운로드 할 주소를 갱신합니다. 
	/// </summary>
	private void UpdateUrl()
	{
		_url = _strDownloadAddress;
		_url = LineSDKController.instance._CDNAddress;
	}

	/// <summary>
	/// 다운로드를 체크 합니다. 
	/// </summary>
	void CheckDownload(int mulIndex = 0)
	{
		Logger.Log("CheckDownload : " + mulIndex);

		if(mulIndex < _strMulName.Length)
		{
			DownloadUpdate(_strMulName[mulIndex], (next) =>
			{
				mulIndex++;
				if(mulIndex < _strMulName.Length)
				{
					CheckDownload(mulIndex);
					float value = (float)mulIndex/(float)(_strMulName.Length);
					UpdateProgress(value);
				}
				else
				{
					if (next != null)
					{
						next();
					}
					UpdateProgress(1);

					LPLocalization.UpdateTextAsset();
				}
			}, mulIndex == 0);
		}
	}

	/// <summary>
	/// 다운로드 합니다. 
	/// </summary>
	void DownloadUpdate(string strMul, Action<Action> completer, bool bInit = false)
	{
		Logger.Log("DownloadUpdate : " + strMul);
		LPDownload.instance.DownloadUpdate(_url, strMul, null, DownloadFailer, completer, bInit);
	}
	
	void UpdateProgress(float value)
	{
		if (_progress == null)
			return;
		// The bar is shown on the first update. Its value changes only while LPDownload.instance
		// exists, and the label truncates it: 0.1666 becomes 16%.
		if (!_progress.gameObject.activeSelf)
		{
			_progress.gameObject.SetActive(true);
		}
		if(LPDownload.instance != null)
		{
			_progress.value = value;
		}

		if(_progressLabel != null)
		{
			_progressLabel.text = ((int)(_progress.value * 100)).ToString() + "%";
		}
	}


	/// <summary>
	/// Both dialog callbacks behave the same: quit when the disk is full, or else call
	/// DownloadResources, which restarts from the first file.
	/// </summary>
	private void DownloadFailer(string desc, bool isDiskFull)
	{
		Logger.Log( "DownloadFailer" );

		LPCommonDialog.ShowOkay(desc, ()=>
		{
			if ( isDiskFull )
				Application.Quit();
			else
				this.DownloadResources();
		}, ()=>
		{
			if ( isDiskFull )
				Application.Quit();
			else
				this.DownloadResources();
		}, false);
	}


}
