/*
 * One avatar slot in the level-overtake result. It shows a user's nickname with a drop shadow and
 * photo, and holds a select toggle that ResultBeatLevelPopup reads to decide who receives the
 * share. InitValue clears the toggle, SetInfo or EmptyUser fills the slot and selects it, and
 * SelectFriend flips the toggle on tap.
 */
using UnityEngine;

public class ResultBeatLevelUser : MonoBehaviour 
{
    public UISysFontLabel   _name;
    public UISysFontLabel   _nameShadow;
    public UITexture        _photo;
    public GameObject       _selectBtn;
    public GameObject       _deselctBtn;
    
    public Texture2D        _defaultTexture;

    private string          _mid;
    private string          _nick;
    private string          _photoUrl = string.Empty;
    /// <summary>
    /// Selection flag. The select and deselect objects are kept opposite each other to mirror it.
    /// </summary>
    private bool            _bSelect = false;
    
    #region Getter / Setter
    public string mid
    {
        get { return _mid; }
    }
    
    public string nick
    {
        get { return _nick; }
    }
    #endregion Getter / Setter


    void OnDestroy()
    {
        _name = null;
        _nameShadow = null;
        
        _photo = null;
        _selectBtn = null;
        _deselctBtn = null;
    }
    
    public void SetInfo( LPUser user )
    {
        Logger.Log("ResultBeatLevelUser SetInfo");
        // The nickname is cut to 130 units first, so the width used for centring below is that of
        // the shortened text.
        LPCommon.EllipsisLabel(ref _name, user._nick, 130);
        
        Vector3 pos = _name.transform.localPosition;
        // Centres the label on the slot; for example, text 120 units wide moves to x -60.
        pos.x = -_name.textWidth/2f;
        _name.transform.localPosition = pos;
        
        _nameShadow.text = _name.text;
        
        // The shadow sits 2 units right of and 2 units below the name's new position.
        pos.x += 2f;
        pos.y -= 2f;
        _nameShadow.transform.localPosition = pos;

        _photoUrl = user._photo;
        _mid = user._mid;
        _nick = user._nick;
        _bSelect = true;

        if( _selectBtn )
        {
            _selectBtn.SetActive(true);
        }
        
        if( _deselctBtn )
        {
            _deselctBtn.SetActive(false);
        }
        
    }
    
    /// <summary>
    /// Friend missing locally: only the id is kept, there is no photo URL, and the name labels keep
    /// whatever text they had.
    /// </summary>
    public void EmptyUser(string mid)
    {
        _photoUrl = string.Empty;
        _mid = mid;
        _nick = string.Empty;
        _bSelect = true;
        
        if( _selectBtn )
        {
            _selectBtn.SetActive(true);
        }
        
        if( _deselctBtn )
        {
            _deselctBtn.SetActive(false);
        }

    }

    public void InitValue()
    {
        _bSelect = false;
        
        if( _selectBtn )
        {
            _selectBtn.SetActive(false);
        }
        
        if( _deselctBtn )
        {
            _deselctBtn.SetActive(true);
        }        
    }
    
    public void DownloadPhoto()
    {
        SetDefaultTexture();
        // The default texture is restored before any download, and nothing is downloaded without a
        // URL.
        if( _photoUrl != string.Empty )
            DownLoadUrl.instance.Download( _photo, _photoUrl, _mid);
    }

    private void SetDefaultTexture()
    {
        if( _photo )
        {
            Texture mainTexture = _photo.mainTexture;
            // Unnamed textures are destroyed and replaced by _defaultTexture; named ones stay.
            if( mainTexture && mainTexture.name.Length == 0 )
            {
                Destroy( mainTexture );
                if( _defaultTexture )
                {
                    _photo.mainTexture = _defaultTexture;
                }
            }
        }
    }
    
    public void SelectFriend()
    {
        Logger.Log("SelectFriend");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
        // Flips the selection and swaps which of the two button objects is active.
        if( _bSelect )
        {
            _bSelect = false;
            _selectBtn.SetActive(false);
            _deselctBtn.SetActive(true);
        }
        else
        {
            _bSelect = true;
            _deselctBtn.SetActive(false);
            _selectBtn.SetActive(true);
        }
    }
    
    public bool IsSelect()
    {
        return _bSelect;
    }
    
}
