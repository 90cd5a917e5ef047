/*
 * Shows one friend's photo. SetFriendInfo stores the id and URL, puts the default texture in place
 * of an unnamed one, then asks DownLoadUrl to load the URL into the UITexture; an empty URL leaves
 * it unchanged.
 */
using UnityEngine;

public class HorizontalFriendItem : MonoBehaviour
{
    public UITexture _photo;
    public Texture2D _defaultTexture;

    private string _photoUrl = string.Empty;
    private string _mid = string.Empty;

    void Start()
    {
    }

    private void OnDestroy()
    {
        _photo = null;
    }

    public void SetFriendInfo(string mid, string photoUrl)
    {
        Logger.Log.Invoke("mid = " + mid + ", photoUrl = " + photoUrl);
        _mid = mid;
        _photoUrl = photoUrl;

        SetDefaultTexture();
        DownloadPhoto();
    }

    public void DownloadPhoto()
    {
        // No download is started for an empty URL, so whatever SetDefaultTexture left stays shown.
        if (_photoUrl == string.Empty)
        {
            return;
        }

        DownLoadUrl.instance.Download(_photo, _photoUrl, _mid);
    }


    private void SetDefaultTexture()
    {
        if (_photo)
        {
            Texture tex = _photo.mainTexture;
            // Only a texture whose name has zero length is destroyed and replaced by the default;
            // a named texture is left in place.
            if (tex && tex.name.Length == 0)
            {
                UnityEngine.Object.Destroy(tex);
                if (_defaultTexture)
                {
                    _photo.mainTexture = _defaultTexture;
                }
            }
        }
    }

    public void OnButtonClickedFriend()
    {
        Logger.Log.Invoke("OnButtonClickedFriend");
    }
}
