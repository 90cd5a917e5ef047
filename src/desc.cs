/*
 * Copies language-specific static field values into desc through reflection, and runs the game's
 * asset-bundle download through a singleton MonoBehaviour. LPDownload hands the download to
 * UDownloadWrap and polls it every frame in the CheckDownload coroutine. On success it gives the
 * caller's completer a continuation that loads seven asset-list prefabs from the cache through
 * CheckDownloadFiles. Bundles opened from cached files are tracked in two dictionaries keyed by
 * local path: temporary ones are released by Unload or UnloadTemporaryAsset, and permanent ones by
 * UnloadAllAsset or the Clear methods. Load serves named assets from the loaded lists, or opens a
 * bundle directly for other types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

using Multilingual;

/// <summary>
/// Target of SetLanguage: its public static fields that are not const are overwritten by name from
/// the chosen language class.
/// </summary>
internal class desc
{
	/// <summary>
	/// 現在の言語を設定する
	/// </summary>
	public static void SetLanguage(UnityEngine.SystemLanguage lang)
	{
		// Only Japanese selects the Japanese class; every other language, Korean and Chinese
		// included, falls back to English.
		System.Type type_src = (lang == UnityEngine.SystemLanguage.Japanese)? typeof(Japanese) : typeof(English);
		System.Type type_dst = typeof(desc);

		FieldInfo[] fieldInfo_dst = type_dst.GetFields(BindingFlags.Static | BindingFlags.Public);
		FieldInfo[] fieldInfo_src = type_src.GetFields(BindingFlags.Static | BindingFlags.Public);

		SortedList<string, FieldInfo> foundList = new SortedList<string, FieldInfo>();

		foreach (FieldInfo info_dst in fieldInfo_dst)
		{
			// Const fields are skipped because their values are fixed at compile time and cannot
			// be set through reflection.
			if (!info_dst.IsLiteral)
			{
				// The list doubles as a checklist: each matched name is removed below, so whatever
				// is left is a target field the source lacks.
				foundList.Add(info_dst.Name, info_dst);
			}
		}
		// A count mismatch only warns; the logged dst figure is the raw field count, including
		// consts, while the exact missing names are reported below.
		if (foundList.Count != fieldInfo_src.Length)
		{
			Logger.LogWarning("dst = " + fieldInfo_dst.Length + ", src = " + fieldInfo_src.Length);
		}

		foreach (FieldInfo info_src in fieldInfo_src)
		{
			FieldInfo fInfo;

			if (foundList.TryGetValue(info_src.Name, out fInfo))
			{
				// Static fields take a null instance; if the source value does not fit the target
				// field's type, SetValue throws.
				fInfo.SetValue(null, info_src.GetValue(null));
				foundList.Remove(info_src.Name);
			}
			else
			{
				// A source field with no same-named target is logged and skipped, and copying
				// continues.
				Logger.LogError("unable to find the static field that named - " + info_src.Name);
			}
		}

		// Fields left here were not assigned, so they keep whatever value they held before this
		// call.
		if (foundList.Count > 0)
		{
			foreach (KeyValuePair<string, FieldInfo> pair in foundList)
			{
				Logger.LogError("unable to find the static field that named - " + pair.Value.Name);
			}
		}
	}
}

public class LPDownload : MonoBehaviour 
{
	public enum eResourceType
	{
		CHAPTER,
		MAPDATA,
		TEXTDATA,
		IMAGEDATA,
		EVENTDATA,
		ICONDATA,
		MINIMON_IMAGEDATA,
		MINIMON_PREFABDATA,
	}

	/// <summary>
	/// Asset-list components. Null means not loaded yet; CheckDownloadFiles fills only the null
	/// ones, so a value set in the Inspector skips that list's load and check.
	/// </summary>
	[SerializeField]
	private LPMapFiles _mapfiles;
	[SerializeField]
	private LPImageFiles _eventfiles;
	[SerializeField]
	private LPImageFiles _imagefiles;
	[SerializeField]
	private LPImageFiles _iconImagefiles;
	[SerializeField]
	private LPTextFiles _textfiles;
	[SerializeField]
	private LPMinimonImageFiles _minimonImagefiles;
	[SerializeField]
	private LPMinimonPrefabFiles _minimonPrefabfiles;

	/// <summary>
	/// Caller callbacks stored by DownloadUpdate; _completer receives a continuation that must be
	/// invoked to validate the files and mark the download done.
	/// </summary>
	private Action<Action> _completer;
	private Action<string> _loader;
	private Action<string, bool> _failer;
	/// <summary>
	/// Set only after CheckDownloadFiles succeeds inside the completer continuation; it ends the
	/// CheckDownload loop and makes DiskFull return false.
	/// </summary>
	private bool _isDownloaded;

	private UDownloadWrap _downloadwrap = new UDownloadWrap();
	private Dictionary<string, AssetBundle> _dicTemporaryBundles = new Dictionary<string, AssetBundle>();
	private Dictionary<string, AssetBundle> _dicPermanentBundles = new Dictionary<string, AssetBundle>();

	/********************************************************************/

	public static LPDownload instance
	{
		get { return _instance;}
	}
	public bool isDownloaded
	{
		get { return _isDownloaded;}
	}
	public float downloadProgress
	{
		get { return _downloadwrap.downloadProgress;}
	}
	public uint eventID
	{
		// Returns 0 while the event list has not been loaded.
		get { return (null != _eventfiles)? _eventfiles.GetID() : 0;}
	}
	public Dictionary<string, string> GetCacheInfo()
	{
		return _downloadwrap.GetCacheInfo();
	}
	void Awake() 
	{
		DontDestroyOnLoad(this);
		// The singleton is whichever instance woke last, and DontDestroyOnLoad keeps it across
		// scene loads.
		_instance = this;
		_downloadwrap._downloadCount = 4;
		_downloadwrap._downloadRetries = 10;
		
		// Languages not listed here leave the timeout at UDownloadWrap's own setting.
		switch(Application.systemLanguage)
		{
		case SystemLanguage.Japanese:
		case SystemLanguage.Korean:
		case SystemLanguage.English:
			_downloadwrap._timeOut = 30.0f;
			break;
		case SystemLanguage.Chinese:
		case SystemLanguage.Thai:
			_downloadwrap._timeOut = 60.0f;
			break;
		}
	}
	private static LPDownload _instance = null;

	/********************************************************************/

	public void InitDownload()
	{
		// Bundles and lists are released before the download is cancelled, so a restarted download
		// begins with nothing loaded; the coroutine can be stopped by name because it is started
		// by name.
		UnloadAllAsset();
		_downloadwrap.CancelDownloads();
		StopCoroutine("CheckDownload");
		_isDownloaded = false;
	}
	public void DownloadUpdate(string path, string mul, Action<string> loader, Action<string, bool> failer, Action<Action> completer, bool bInit = false)
	{
		// Empty strings are only logged: no callback is stored and none is invoked.
		if (path == string.Empty || mul == string.Empty)
		{
			Logger.LogError("LPDownload.DownloadUpdate path is empty.");
			return;
		}
		
		// With bInit the previous state is cleared here and the polling coroutine is started
		// below; without it no coroutine is started by this call.
		if (bInit)
		{
			InitDownload();
		}
		_completer = completer;
		_loader = loader;
		_failer = failer;
		
		// If targetName were T, a path ending in "T/" only loses its trailing slash, while any
		// other path p becomes "p/AssetBundles/T".
		if (path.EndsWith(UDownloadList.targetName+'/'))
		{
			path = path.Substring(0, path.Length-1);
			_downloadwrap.DownloadUpdate(path, mul, DownloadCompleter, DownloadLoader);
		}
		else
		{
			_downloadwrap.DownloadUpdate(path+"/AssetBundles/"+UDownloadList.targetName, mul, DownloadCompleter, DownloadLoader);
		}

		if (bInit)
		{
			// Started after the download request, so the first poll already sees it.
			StartCoroutine("CheckDownload");
		}
	}
	private void DownloadCompleter(UnityEngine.WWW www)
	{
		// An empty LastError counts as success; the www argument is not inspected.
		if (_downloadwrap.LastError == string.Empty)
		{
			if (null != _completer)
			{
				// The continuation runs whenever the completer calls it; until then _isDownloaded
				// stays false and CheckDownload keeps polling.
				_completer(()=>{
					if (!CheckDownloadFiles())
					{
						// On invalid files everything is reset, and both dialog callbacks send the
						// user back to login.
						InitDownload();

						LPCommonDialog.ShowOkay(Localization.Get("lb_invalid_file"), ()=>{
							LPCommon.instance.GotoLogin();
						}, ()=>{
							LPCommon.instance.GotoLogin();
						}, false);
						return;
					}

					_isDownloaded = true;
					LPCommon.instance.LoadEventInfo();
				});
			}
		}
		else
		{
			if (null != _failer)
			{
				_failer(Localization.Get("lb_download_fail03"), false);
			}
			// Polling stops here, so CheckDownload does not go on to report the same error through
			// _failer.
			StopCoroutine("CheckDownload");
		}
	}
	/// <summary>
	/// Loads each asset-list prefab from a permanent bundle, instantiates it and rejects any list
	/// that holds a null entry, going in order: map, text, image, icon, event, minimon image,
	/// minimon prefab. It returns false at the first failure and leaves the lists loaded before it
	/// in place, which is why the completer path calls InitDownload.
	/// </summary>
	public bool CheckDownloadFiles()
	{
		if (_mapfiles == null)
		{
			GameObject mapfiles = LoadCreateFromFile(GetPath(eResourceType.MAPDATA, "LPMapFiles"), true) as GameObject;

			if (mapfiles == null)
			{
				Logger.Log("Loading Map Files is Failed.");
				return false;
			}
			// The bundle's main asset is a prefab; the component is taken from the instance, and
			// UnloadAllAsset later destroys that instance.
			mapfiles = Instantiate(mapfiles) as GameObject;
			_mapfiles = mapfiles.GetComponent<LPMapFiles>();
			
			foreach(TextAsset map in _mapfiles._maps)
			{
				if (map == null)
				{
					Logger.Log("map files is null");
					return false;
				}
			}
			Logger.Log("MapFile is Loaded");
		}
		if (_textfiles == null)
		{
			GameObject textfiles = LoadCreateFromFile(GetPath(eResourceType.TEXTDATA, "LPTextFiles"), true) as GameObject;
			
			if (textfiles == null)
			{
				Logger.Log("Loading Text Files is Failed.");
				return false;
			}
			textfiles = Instantiate(textfiles) as GameObject;
			_textfiles = textfiles.GetComponent<LPTextFiles>();
			
			foreach(TextAsset text in _textfiles._textFiles)
			{
				if (text == null)
				{
					Logger.Log("text files is null");
					return false;
				}
			}
		}
		if (_imagefiles == null)
		{
			GameObject imagefiles = LoadCreateFromFile(GetPath(eResourceType.IMAGEDATA, "LPImageFiles"), true) as GameObject;
			
			if (imagefiles == null)
			{
				Logger.Log("Loading Image Files is Failed.");
				return false;
			}
			imagefiles = Instantiate(imagefiles) as GameObject;
			_imagefiles = imagefiles.GetComponent<LPImageFiles>();
			
			foreach(Texture2D image in _imagefiles._images)
			{
				if (image == null)
				{
					Logger.Log("Image files is null");
					return false;
				}
			}
		}
		if (_iconImagefiles == null)
		{
			// Icons come from the LPIconFiles prefab but use the same LPImageFiles component as
			// images and events.
			GameObject iconImagefiles = LoadCreateFromFile(GetPath(eResourceType.ICONDATA, "LPIconFiles"), true) as GameObject;
			
			if (iconImagefiles == null)
			{
				Logger.Log("Loading Item Files is Failed.");
				return false;
			}
			iconImagefiles = Instantiate(iconImagefiles) as GameObject;
			_iconImagefiles = iconImagefiles.GetComponent<LPImageFiles>();
			
			foreach(Texture2D icon in _iconImagefiles._images)
			{
				if (icon == null)
				{
					Logger.Log("Image files is null");
					return false;
				}
			}
		}
		if (_eventfiles == null)
		{
			GameObject eventfiles = LoadCreateFromFile(GetPath(eResourceType.EVENTDATA, "LPEventFiles"), true) as GameObject;
			
			if (eventfiles == null)
			{
				Logger.Log("Loading Event Files is Failed.");
				return false;
			}
			eventfiles = Instantiate(eventfiles) as GameObject;
			_eventfiles = eventfiles.GetComponent<LPImageFiles>();
			
			foreach(Texture2D events in _eventfiles._images)
			{
				if (events == null)
				{
					Logger.Log("Event files is null");
					return false;
				}
			}
		}
		if (_minimonImagefiles == null)
		{
			GameObject mimgfiles = LoadCreateFromFile(GetPath(eResourceType.MINIMON_IMAGEDATA, "LPMinimonImageFiles"), true) as GameObject;
			
			if (mimgfiles == null)
			{
				Logger.Log("Loading Minimon Files is Failed.");
				return false;
			}
			mimgfiles = Instantiate(mimgfiles) as GameObject;
			_minimonImagefiles = mimgfiles.GetComponent<LPMinimonImageFiles>();
			
			foreach(Texture2D image in _minimonImagefiles._images)
			{
				if (image == null)
				{
					Logger.Log("Minimon image files is null");
					return false;
				}
			}
		}
		if (_minimonPrefabfiles == null)
		{
			GameObject mpreffiles = LoadCreateFromFile(GetPath(eResourceType.MINIMON_PREFABDATA, "LPMinimonPrefabFiles"), true) as GameObject;
			
			if (mpreffiles == null)
			{
				Logger.Log("Loading Minimon Files is Failed.");
				return false;
			}
			mpreffiles = Instantiate(mpreffiles) as GameObject;
			_minimonPrefabfiles = mpreffiles.GetComponent<LPMinimonPrefabFiles>();
			
			foreach(GameObject img in _minimonPrefabfiles._objects)
			{
				if (img == null)
				{
					Logger.Log("Minimon prefab is null");
					return false;
				}
			}
		}
		return true;
	}
	/// <summary>
	/// Only the path is forwarded to the caller; obj is dropped.
	/// </summary>
	private void DownloadLoader(string path, object obj)
	{
		if (null != _loader)
		{
			_loader(path);
		}
	}
	/// <summary>
	/// Returns false once the download has finished; otherwise it reports the disk-full message
	/// with true as the failer's second argument, where the other failures pass false, stops
	/// polling and returns true.
	/// </summary>
	public bool DiskFull()
	{
		if (isDownloaded)
		{
			return false;
		}

		if (null != _failer)
		{
			_failer(Localization.Get("lb_download_fail02"), true);
		}
		
		StopCoroutine("CheckDownload");			
		return true;
	}
	/// <summary>
	/// Polls UDownloadWrap once per frame until _isDownloaded is set; lost reachability, or an
	/// error reported while UpdateDownload returns false, calls _failer once and ends the loop.
	/// </summary>
	private IEnumerator CheckDownload()
	{
		while (!_isDownloaded)
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				if (null != _failer)
				{
					_failer(Localization.Get("lb_download_fail01"), false);
				}
				yield break; 
			}
			
			// Both conditions must hold: a false return with an empty LastError keeps polling.
			if (!_downloadwrap.UpdateDownload() && _downloadwrap.LastError != string.Empty)
			{
				if (null != _failer)
				{
					_failer(Localization.Get("lb_download_fail03"), false);
				}
				yield break;
			}
			yield return null;
		}
		yield return null;
	}
	/// <summary>
	/// List-backed types return null until CheckDownloadFiles has loaded their list; CHAPTER and
	/// any other type open a temporary bundle from the cache, which Unload or UnloadTemporaryAsset
	/// releases.
	/// </summary>
	public UnityEngine.Object Load(eResourceType type, string strObjectName)
	{
		UnityEngine.Object asset = null;
		
		switch(type)
		{
		case eResourceType.MAPDATA: 
			if (_mapfiles != null)
			{
				asset = _mapfiles.GetMapData(strObjectName);
			}
			break;
		case eResourceType.TEXTDATA:
			if (_textfiles != null)
			{
				asset = _textfiles.GetTextData(strObjectName);
			}
			break;
		case eResourceType.IMAGEDATA:
			if (_imagefiles != null)
			{
				asset = _imagefiles.GetImageData(strObjectName);
			}
			break;
		case eResourceType.ICONDATA:
			if (_iconImagefiles != null)
			{
				asset = _iconImagefiles.GetImageData(strObjectName);
			}
			break;
		case eResourceType.EVENTDATA:
			if (_eventfiles != null)
			{
				asset = _eventfiles.GetImageData(strObjectName);
			}
			break;
		case eResourceType.MINIMON_PREFABDATA:
			if (_minimonPrefabfiles != null)
			{
				asset = _minimonPrefabfiles.GetMinimonPrefabData(strObjectName);
			}
			break;
		case eResourceType.MINIMON_IMAGEDATA:
			if (_minimonImagefiles != null)
			{
				asset = _minimonImagefiles.GetMinimonImageData(strObjectName);
			}
			break;
		default:
			asset = LoadCreateFromFile(GetPath(type, strObjectName));
			break;
		}

		return asset;
	}

	/// <summary>
	/// Only bundles in the temporary dictionary are unloaded, and Load fills that dictionary only
	/// in its default case.
	/// </summary>
	public void Unload(eResourceType type, string strObjectName)
	{
		UnloadAsset(GetPath(type, strObjectName));
	}

	private string GetPath(eResourceType type, string strObjectName)
	{
		string strAsset = string.Empty;
		string strBase = "AssetBundles/";
		string ext_prefab = ".prefab";
		string ext_image = ".png";
		string ext_text = ".txt";
		
		switch(type)
		{
		case eResourceType.CHAPTER:
			strAsset = strBase+ "Chapter/" + strObjectName + ext_image;
			break;
		case eResourceType.MAPDATA:
			strAsset = strBase+ "MapData/" + strObjectName + ext_prefab;
			break;
		case eResourceType.TEXTDATA:
			strAsset = strBase+ "TextData/" + strObjectName + ext_prefab;
			break;
		case eResourceType.IMAGEDATA:
			strAsset = strBase+ "ImageData/" + strObjectName + ext_prefab;
			break;
		case eResourceType.ICONDATA:
			strAsset = strBase+ "IconData/" + strObjectName + ext_prefab;
			break;
		case eResourceType.EVENTDATA:
			strAsset = strBase+ "EventData/" + strObjectName + ext_prefab;
			break;
		case eResourceType.MINIMON_PREFABDATA:
			strAsset = strBase + "MinimonData/" + strObjectName + ext_prefab;
			break;
		case eResourceType.MINIMON_IMAGEDATA:
			strAsset = strBase + "MinimonData/" + strObjectName + ext_prefab;
			break;
		default:
			Logger.Log("GetPath  no resourceType. type = " + type);
			break;
		}
		string strPath = "file://" + _downloadwrap.GetCachePath(strAsset);
		
		Logger.Log("GetPath type = " + type + " strAssetName = " + strAsset + " path = " + strPath);
		
		return strPath;
	}
	private bool GetCheckPath(string strPath)
	{
		string strFileName = string.Empty;
		
		int nIndex = strPath.IndexOf("file://");
		
		if (nIndex != -1)
		{
			strFileName = strPath.Substring(nIndex+7);
			
			// In the macOS editor a c: and everything before it are cut off; for example,
			// /c:/data/x becomes /data/x.
			if (Application.platform == RuntimePlatform.OSXEditor)
			{
				nIndex = strFileName.IndexOf("c:");
				
				if (nIndex != -1)
				{
					strFileName = strFileName.Substring(nIndex+2);
				}
			}
			
			if (System.IO.File.Exists(strFileName))
			{
				Logger.Log("file found");
				
				return true;
			}
		}
		return false;
	}
	private void UnloadAsset(string path)
	{
		Logger.Log("LPDownload.UnloadAsset");
		
		string strFormatRemove = "file://";
		// The prefix is removed so the path matches the keys that LoadCreateFromFile stores.
		if (path.Contains(strFormatRemove))
		{
			path = path.Substring(strFormatRemove.Length);
		}
		
		AssetBundle bundle = null;
		
		if (_dicTemporaryBundles.TryGetValue(path, out bundle))
		{
			Logger.Log("LPDownload.UnloadAsset Unloaded");
			// Unload(false) frees the bundle but keeps the objects already loaded from it alive.
			bundle.Unload(false);
			_dicTemporaryBundles.Remove(path);
		}
	}
	public void UnloadTemporaryAsset()
	{
		Logger.Log("LPDownload.UnloadTemporaryAsset");
		
		foreach(string path in _dicTemporaryBundles.Keys)
		{
			Logger.Log("path = " + path);
			
			AssetBundle bundle = _dicTemporaryBundles[path];
			
			if (bundle != null)
			{
				// Unload(true) also destroys the objects loaded from these bundles, so anything
				// Load returned for them becomes invalid.
				bundle.Unload(true);
			}
		}
		
		_dicTemporaryBundles.Clear();
	}
	public void UnloadAllAsset()
	{
		Logger.Log("LPDownload.UnloadAllAsset");
		
		UnloadTemporaryAsset();
		
		// Each instantiated list is destroyed before the permanent bundles its prefab came from
		// are unloaded below.
		if (_mapfiles)
		{
			Destroy(_mapfiles.gameObject);
			_mapfiles = null;
		}
		if (_textfiles)
		{
			Destroy(_textfiles.gameObject);
			_textfiles = null;
		}
		if (_imagefiles)
		{
			Destroy(_imagefiles.gameObject);
			_imagefiles = null;
		}
		if (_iconImagefiles)
		{
			Destroy(_iconImagefiles.gameObject);
			_iconImagefiles = null;
		}
		if (_eventfiles)
		{
			Destroy(_eventfiles.gameObject);
			_eventfiles = null;
		}
		if (_minimonImagefiles)
		{
			Destroy(_minimonImagefiles.gameObject);
			_minimonImagefiles = null;
		}
		if (_minimonPrefabfiles)
		{
			Destroy(_minimonPrefabfiles.gameObject);
			_minimonPrefabfiles = null;
		}
		foreach(string path in _dicPermanentBundles.Keys)
		{
			Logger.Log("path = " + path);
			
			AssetBundle bundle = _dicPermanentBundles[path];
			
			if (bundle != null)
			{
				bundle.Unload(true);
			}
		}
		_dicPermanentBundles.Clear();
	}
	/// <summary>
	/// Opens a bundle from a cached file, returns its mainAsset and records the bundle in the
	/// permanent or temporary dictionary according to dontUnload; a path already recorded returns
	/// that bundle's mainAsset without reopening it. A missing file gives null. A bundle that fails
	/// to open or has no mainAsset is unloaded, its cache entry is cleared, and null is returned.
	/// </summary>
	private UnityEngine.Object LoadCreateFromFile(string strPath, bool dontUnload = false)
	{
		if (!GetCheckPath(strPath))
		{
			Logger.LogWarning("LPDownload.LoadCreateFromFile() GetCheckPath() is failed.");
			return null;
		}
		
		string strFormatRemove = "file://";
		if (strPath.Contains(strFormatRemove))
		{
			strPath = strPath.Substring(strFormatRemove.Length);
		}
		
		// Only the dictionary for the requested mode is checked, so the same path may also be open
		// in the other one.
		if (!dontUnload && _dicTemporaryBundles.ContainsKey(strPath))
		{
			Logger.LogWarning("LPDownload.LoadCreateFromFile() asset already loaded!!!");
			return _dicTemporaryBundles[strPath].mainAsset;
		}
		if (dontUnload && _dicPermanentBundles.ContainsKey(strPath))
		{
			Logger.LogWarning("LPDownload.LoadCreateFromFile() asset already loaded!!!");
			return _dicPermanentBundles[strPath].mainAsset;
		}

		Logger.Log("strPath = " + strPath);
		AssetBundle bundle = AssetBundle.CreateFromFile(strPath);
		if (bundle == null || bundle.mainAsset == null)
		{
			if (bundle != null)
			{
				bundle.Unload(true);
				bundle = null;
			}
			
			_downloadwrap.ClearCachePath(strPath);
			
			Logger.Log("LPDownload.LoadCreateFromFile() assetBundle or mainAsset is null");
			return null;
		}

		if (dontUnload)
		{
			_dicPermanentBundles[strPath] = bundle;
		}
		else
		{
			_dicTemporaryBundles[strPath] = bundle;
		}

		return bundle.mainAsset;
	}

	/// <summary>
	/// ゲーム起動前に落としたマップデータを消す。
	/// </summary>
	public void ClearMapFiles()
	{
		Logger.Log("ClearMapFiles");

		string strPath = GetPath(eResourceType.MAPDATA, "LPMapFiles");
		
		string strFormatRemove = "file://";
		if (strPath.Contains(strFormatRemove))
		{
			strPath = strPath.Substring(strFormatRemove.Length);
		}
		Logger.Log("strPath = " + strPath);
		
		// The bundle is unloaded only while the map list exists. Unload(false) keeps the prefab
		// alive, and DestroyImmediate leaves _mapfiles null before the cache entry is cleared.
		if (_mapfiles)
		{
			if (_dicPermanentBundles.ContainsKey(strPath))
			{
				_dicPermanentBundles[strPath].Unload(false);
				_dicPermanentBundles.Remove(strPath);
			}
			DestroyImmediate(_mapfiles.gameObject);
			_mapfiles = null;
		}
		
		// The cache entry is cleared even when no map list was loaded.
		_downloadwrap.ClearCachePath(strPath);
	}

	/// <summary>
	/// ゲーム起動前に落としたイベントデータを消す
	/// </summary>
	public void ClearEventFiles()
	{
		Logger.Log("ClearEventFiles");

		string strPath = GetPath(eResourceType.EVENTDATA, "LPEventFiles");

		string strFormatRemove = "file://";
		if (strPath.Contains(strFormatRemove))
		{
			strPath = strPath.Substring(strFormatRemove.Length);
		}
		Logger.Log("strPath = " + strPath);
		// Follows the same steps as ClearMapFiles, applied to the event list and its bundle.
		if (_eventfiles)
		{
			if (_dicPermanentBundles.ContainsKey(strPath))
			{
				_dicPermanentBundles[strPath].Unload(false);
				_dicPermanentBundles.Remove(strPath);
			}
			DestroyImmediate(_eventfiles.gameObject);
			_eventfiles = null;
		}
		_downloadwrap.ClearCachePath(strPath);
	}

	/// <summary>
	/// Clamps index into the range 3 to image count + 2, and returns -1 when there are no images.
	/// With 5 images, 1 gives 3, 9 gives 7 and 6 stays 6.
	/// </summary>
	public int CheckMinimonIndex(int index)
	{
		if (_minimonImagefiles._images.Length == 0)
		{
			return -1;
		}
		
		if (index < 3)
		{
			return 3;
		}

		int maxIndex = _minimonImagefiles._images.Length + 2;
		
		if (maxIndex < index)
		{
			return maxIndex;
		}
		
		return index;
	}
	public void DeleteAll()
	{
		// Login is requested first; after that every bundle and list is released and the cache
		// info is cleared.
		LPCommon.instance.GotoLogin();
		
		UnloadAllAsset();
		
		_downloadwrap.ClearCacheInfo();
	}
}
