/*
 * DownloadUpdate starts a download, and UpdateDownload is then polled each frame. An attempt that
 * times out or errors is retried until _downloadRetries is used up. On success the zip is unpacked
 * into a packs folder under the temporary cache, its version is recorded in cacheinfo.txt, and the
 * loader and then the completer are called. A new DownloadUpdate replaces the state of the
 * previous one, so one download is tracked at a time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

/// <summary>
/// Downloads the data packs (.mul) and unpacks them into the cache. A pack is a zip file of bundle
/// files under AssetBundles/ and a version.txt; the cache keeps each pack's version.
/// </summary>
public class UDownloadWrap
{
	public int _downloadCount = 1;
	/// <summary>
	/// Extra attempts after the first; 0 means one attempt only.
	/// </summary>
	public int _downloadRetries = 0;
	/// <summary>
	/// Seconds of Time.time, counted from the start of each attempt.
	/// </summary>
	public float _timeOut = 30.0f;

	private string _lastError = string.Empty;
	private WWW _www;
	private string _url;
	private string _mul;
	private float _startTime;
	private int _retries;
	private Action<WWW> _completer;
	private Action<string, object> _loader;

	public string LastError
	{
		get { return _lastError; }
	}

	public float downloadProgress
	{
		get { return (_www != null) ? _www.progress : 0.0f; }
	}

	private string CacheFolder
	{
		get { return Path.Combine(Application.temporaryCachePath, "packs"); }
	}

	private string CacheInfoPath
	{
		get { return Path.Combine(CacheFolder, "cacheinfo.txt"); }
	}

	public void DownloadUpdate(string url, string mul, Action<WWW> completer, Action<string, object> loader)
	{
		// E.g. url "base" and mul "a.mul" fetch "base/a.mul"; mul alone is the cache-info key.
		_url = url + "/" + mul;
		_mul = mul;
		_completer = completer;
		_loader = loader;
		_retries = 0;
		_lastError = string.Empty;
		StartDownload();
	}

	private void StartDownload()
	{
		_www = new WWW(_url);
		_startTime = Time.time;
	}

	/// <summary>
	/// Polled each frame. False with a LastError means the download failed after its retries.
	/// </summary>
	public bool UpdateDownload()
	{
		if (_www == null)
		{
			// A finished, cancelled or failed download gives false; an empty LastError tells done
			// from failed.
			return false;
		}
		if (!_www.isDone)
		{
			// Time.time follows the time scale, so a paused game also pauses the timeout.
			if (Time.time - _startTime < _timeOut)
			{
				return true;
			}
			return Retry("timeout : " + _url);
		}
		if (!string.IsNullOrEmpty(_www.error))
		{
			return Retry(_www.error);
		}

		WWW www = _www;
		// Cleared before unpacking, so a later poll or a throw never handles this download twice.
		_www = null;
		try
		{
			Unpack(www.bytes);
		}
		catch (Exception e)
		{
			// A failed unpack (bad zip, file error) is not retried; cacheinfo.txt is only
			// rewritten after every entry is extracted.
			_lastError = e.Message;
			return false;
		}
		if (_loader != null)
		{
			_loader(_mul, www);
		}
		if (_completer != null)
		{
			_completer(www);
		}
		return true;
	}

	private bool Retry(string error)
	{
		if (_retries < _downloadRetries)
		{
			_retries++;
			StartDownload();
			return true;
		}
		Logger.LogWarning("UDownloadWrap " + error);
		_www = null;
		_lastError = error;
		return false;
	}

	private void Unpack(byte[] data)
	{
		string version = string.Empty;
		using (ZipArchive zip = new ZipArchive(new MemoryStream(data)))
		{
			foreach (ZipArchiveEntry entry in zip.Entries)
			{
				// An entry with an empty Name is a folder; folders are created from the file paths
				// instead.
				if (entry.Name == string.Empty)
				{
					continue;
				}
				// Only a version.txt at the zip's top level counts, and it is not extracted;
				// without one the pack's version is recorded as empty.
				if (entry.FullName == "version.txt")
				{
					using (StreamReader reader = new StreamReader(entry.Open()))
					{
						version = reader.ReadToEnd().Trim();
					}
					continue;
				}
				string path = GetCachePath(entry.FullName);
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				// Overwrite is on, so a newer pack replaces files already in the cache.
				entry.ExtractToFile(path, true);
			}
		}
		Dictionary<string, string> info = GetCacheInfo();
		info[_mul] = version;
		SaveCacheInfo(info);
	}

	public void CancelDownloads()
	{
		_www = null;
		_lastError = string.Empty;
	}

	public string GetCachePath(string asset)
	{
		return Path.Combine(CacheFolder, asset);
	}

	public void ClearCachePath(string path)
	{
		if (File.Exists(path))
		{
			File.Delete(path);
		}
	}

	public void ClearCacheInfo()
	{
		if (Directory.Exists(CacheFolder))
		{
			// Deleting the whole packs folder removes the unpacked files along with cacheinfo.txt.
			Directory.Delete(CacheFolder, true);
		}
	}

	public Dictionary<string, string> GetCacheInfo()
	{
		Dictionary<string, string> info = new Dictionary<string, string>();
		if (File.Exists(CacheInfoPath))
		{
			foreach (string line in File.ReadAllLines(CacheInfoPath))
			{
				string[] pair = line.Split('\t');
				// Lines without exactly one tab are skipped, as is a version that itself holds a
				// tab.
				if (pair.Length == 2)
				{
					info[pair[0]] = pair[1];
				}
			}
		}
		return info;
	}

	private void SaveCacheInfo(Dictionary<string, string> info)
	{
		Directory.CreateDirectory(CacheFolder);
		List<string> lines = new List<string>();
		foreach (KeyValuePair<string, string> pair in info)
		{
			lines.Add(pair.Key + "\t" + pair.Value);
		}
		File.WriteAllLines(CacheInfoPath, lines.ToArray());
	}
}
