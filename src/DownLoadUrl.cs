/*
 * Loads user photos into UITextures, keeping a file cache under the temporary cache path, named by
 * user id. Download queues one task per URL and lists the textures waiting for it, and checks the
 * cached file against the revision recorded in Versioning. One coroutine, _Download, drains the
 * queue: a cached file is used if present, otherwise the image is fetched, applied, written to
 * disk and recorded. The first instance to run Start becomes the shared instance and survives
 * scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;

public class DownLoadUrl : MonoBehaviour
{
    public class PhotoInfo
    {
        public string _userMid;
        public string _revision;
        public List<UITexture> _sprites = new List<UITexture>();

        ~PhotoInfo()
        {
            if (_sprites != null)
            {
                for (int i = 0; i < _sprites.Count; ++i)
                {
                    _sprites[i] = null;
                }
                _sprites.Clear();
            }
            _sprites = null;
        }
    }

    /// <summary>
    /// URL to pending task. SortedList hands out tasks in key order, not the order they were
    /// queued.
    /// </summary>
    SortedList<string, PhotoInfo> _pendingTasks = new SortedList<string, PhotoInfo>();

    static DownLoadUrl _instance = null;
    public static DownLoadUrl instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Only the registered instance clears the shared reference; a duplicate leaves it untouched.
    /// </summary>
    public void OnDestroy()
    {
        Logger.Log("DownLoadUrl - OnDestroy");
        if (_instance == this)
        {
            UnityEngine.Object.Destroy(gameObject);
            _instance = null;
        }
    }

    // Use this for initialization
    public void Start()
    {
        if (_instance == null)
        {
            _instance = this;
            
        }
        else if (_instance != this)
        {
            Logger.LogWarning("DownLoadUrl instance is already exist.");
        }
        Versioning.Load();
    }

    bool _latch = false;

    public void Download(UITexture sprite, string url, string userMid)
    {
        // The revision is the text between the end of "jp/" (or "net/" when "jp/" is missing) and
        // "/small". If either marker is missing, the revision is "0".
        int index = url.IndexOf("jp/");
        if (index != -1)
        {
            index += 3;
        }
        else
        {
            index = url.IndexOf("net/");
            if (index != -1)
            {
                index += 4;
            }
        }
        

        int end = url.IndexOf("/small");

        // A texture waits only for its latest URL, so it is first taken out of every other pending
        // task.
        foreach (var item in _pendingTasks.Keys)
        {
            if (item != url)
            {
                if (_pendingTasks[item]._sprites.Contains(sprite))
                {
                    _pendingTasks[item]._sprites.Remove(sprite);
                }
            }
        }

        // When the URL is already queued, the texture joins that task. The method returns without
        // checking whether the coroutine is running.
        if (_pendingTasks.ContainsKey(url))
        {
            if (!_pendingTasks[url]._sprites.Contains(sprite))
            {
                _pendingTasks[url]._sprites.Add(sprite);
            }
            return;
        }
        else
        {
            PhotoInfo item = new PhotoInfo();
            item._sprites.Add(sprite);
            item._userMid = userMid;
            try
            {
                item._revision = (index != -1 && end != -1) ? url.Substring(index, end - index) : "0";

                string localPath = Application.temporaryCachePath + "/" + userMid.ToString();
                // A cached file with a stale recorded revision is deleted, and so is a file with
                // no record at all. With no file, any leftover record is dropped, so the file and
                // the record stay in step.
                if (System.IO.File.Exists(localPath))
                {
                    Versioning.Picture pic = null;
                    if (Versioning.dictionary.TryGetValue(userMid, out pic))
                    {
                        if (pic.revision != item._revision)
                        {
                            Logger.Log("Versioning.dictionary diff revision");
                            Versioning.dictionary.Remove(userMid);
                            System.IO.File.Delete(pic.filename);
                        }
                    }
                    else
                    {
                        System.IO.File.Delete(localPath);
                    }
                    
                }
                else
                {
                    Versioning.dictionary.Remove(userMid);
                }
                // If the checks above throw, the task is not queued, though the coroutine is still
                // started.
                _pendingTasks[url] = item;
            }
            catch (Exception e)
            {
                Logger.LogWarning(e.Message);
                Logger.LogError(e.StackTrace);
            }
        }

        // One drain loop at a time; URLs queued while it waits on a download are picked up by the
        // same loop.
        if (_latch == false)
        {
            StartCoroutine(_Download());
        }
    }

    public bool CancelDownload(string url, UITexture sprite)
    {
        try
        {
            if (_pendingTasks.ContainsKey(url) && _pendingTasks[url]._sprites.Contains(sprite))
            {
                _pendingTasks[url]._sprites.Remove(sprite);
                return true;
            }
        }
        catch (Exception e)
        {
            Logger.LogWarning(e.Message);
            Logger.LogError(e.StackTrace);
        }
        return false;
    }

    IEnumerator _Download()
    {
        if (_latch == true) yield break;

        _latch = true;

        bool bSave = false;

        // Each task is removed before it is handled. Tasks whose texture list was emptied by
        // CancelDownload or a newer Download are skipped.
        while (_pendingTasks.Count > 0)
        {
            PhotoInfo photoInfo = _pendingTasks.Values[0];
            string url = _pendingTasks.Keys[0];

            _pendingTasks.Remove(url);

            if (photoInfo._sprites == null || photoInfo._sprites.Count == 0)
            {
                continue;
            }

            

            string localPath = Application.temporaryCachePath + "/" + photoInfo._userMid.ToString();
            

            try
            {
                // A cached file skips the network. On a decode failure, the file is deleted and
                // the task is dropped without a fetch.
                if (System.IO.File.Exists(localPath))
                {
                    byte[] thebytes = System.IO.File.ReadAllBytes(localPath);
                    Texture2D tex = new Texture2D(1, 1, TextureFormat.RGB24, false);
                    if (tex.LoadImage(thebytes))
                    {
                        foreach (var sprite in photoInfo._sprites)
                        {
                            // From cache, textures on inactive objects are skipped; the network
                            // path below assigns to inactive ones too.
                            if (sprite == null || sprite.gameObject.activeInHierarchy == false)
                            {
                                continue;
                            }

                            sprite.mainTexture = tex;
                        }
                    }
                    else
                    {
                        Destroy(tex);
                        System.IO.File.Delete(localPath);
                    }

                    continue;
                }
            }
            catch (Exception e)
            {
                Logger.LogWarning(e.Message);
                Logger.LogError(e.StackTrace);
                continue;
            }

            WWW www = new WWW(url);
            yield return www;

            if ((www.error == null) || (www.error == string.Empty))
            {
                // Only a finished download with no error is used; anything else is disposed and
                // dropped.
                if (www.progress == 1)
                {
                    try
                    {
                        
                        Texture2D tex = new Texture2D(1, 1, TextureFormat.RGB24, false);
                        
                        if (tex.LoadImage(www.bytes))
                        {
                            // An 8x8 result is discarded, with no texture assigned, nothing cached
                            // and no record kept.
                            if (tex.width == 8 && tex.height == 8)
                            {
                                Destroy(tex);
                                continue;
                            }
                            else
                            {
                                if (photoInfo._sprites != null && photoInfo._sprites.Count > 0)
                                {
                                    foreach (var sprite in photoInfo._sprites)
                                    {
                                        if (sprite == null)
                                        {
                                            continue;
                                        }
                                        sprite.mainTexture = tex;
                                    }
                                }
                                // The revision record is updated or added, then the raw bytes
                                // become the cache file that the next Download checks.
                                bSave = true;
                                Versioning.Picture pic = null;
                                if(Versioning.dictionary.TryGetValue(photoInfo._userMid, out pic))
                                {
                                    pic.revision = photoInfo._revision;
                                }
                                else
                                {
                                    pic = new Versioning.Picture();
                                    pic.mid = photoInfo._userMid;
                                    pic.revision = photoInfo._revision;
                                    pic.filename = localPath;                                    

                                    Versioning.AddPicture(pic);
                                }

                                System.IO.File.WriteAllBytes(localPath, www.bytes);
                            }
                        }
                        else
                        {
                            Destroy(tex);
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.LogWarning(e.Message);
                        Logger.LogError(e.StackTrace);
                        // A failure clears the save flag and flushes Versioning, so a save at the
                        // end happens only if a later task succeeds.
                        bSave = false;
                        Versioning.Flush();
                    }
                }                
            }
            www.Dispose();
        }

        // Versioning is saved once, after the queue is empty, and only if the last success came
        // after any failure.
        if (bSave)
        {
            Versioning.Save();

            
        }

        _latch = false;
    }

	/// <summary>
	/// Fetches one URL and passes the texture to completed only when there is no error; on error it
	/// only logs a warning, and completed is not called.
	/// </summary>
	IEnumerator _Download(string url, Action<Texture2D> completed)
	{
		WWW asset = new WWW(url);
		yield return asset;

		Texture2D texture = null;
		if(asset.error == null)
		{
			texture = asset.textureNonReadable;
            completed(texture);
        }
		else
		{
			Logger.LogWarning("unable to find texture from the url : " + url);
		}

		asset.Dispose();
	}
}
