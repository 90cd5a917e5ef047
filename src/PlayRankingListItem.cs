/*
 * Displays one ranking row: a name, an animated score, a photo and a toggle state, with the
 * properties reading straight from the bound UI widgets. SetPhoto resets the photo to the default
 * texture, then starts DownLoadUrl's download when a URL is given.
 */
using UnityEngine;
using System;

public class PlayRankingListItem : MonoBehaviour
{
	public string name
    {
		get
        {
			return _name.text;
		}
		set
        {
			_name.text = value;
		}
	}
	
	public int score
    {
		get
        {
			// Parses the label text, so it throws FormatException whenever the label isn't a plain
			// integer.
			return Convert.ToInt32(_score.text);
		}
		set
        {
			_score.Count(0, value, 0.8f, 0.6f);
		}
	}
	
	public UITexture photo
    {
		get
        {
			return _photo;
		}
	}
	
	public string mid
    {
		get
        {
			return _mid;
		}
	}

	public bool isChecked
    {
		get
        {
			return _toogle.isChecked;
		}
	}
			
	[SerializeField]
	public UILabel _name;
	[SerializeField]
	private Counter _score;
	[SerializeField]
	private UITexture _photo;
	public Texture2D _defaultTexture;
	[SerializeField]
	private UIToggle _toogle;
		
		
	private string _photoUrl	= string.Empty;
	private string _mid			= string.Empty;

	public void OnDestroy()
	{
		_photo = null;
		_photoUrl = string.Empty;
		_mid = string.Empty;
	}
	
	public void SetDefaultTexture()
	{
		// Only a texture with an empty name is destroyed and replaced by _defaultTexture; a named
		// texture stays in place.
		if(_photo)
		{
			Texture texture = _photo.mainTexture;
			if (texture && texture.name.Length == 0)
			{
				Destroy(texture);
				if(_defaultTexture)
				{
					_photo.mainTexture = _defaultTexture;
				}
			}
		}
	}
	
	public void SetPhoto(string mid, string photoUrl)
    {
		_mid						= mid;
		_photoUrl					= photoUrl;
		SetDefaultTexture			();
		if(_photoUrl != string.Empty) {
			DownLoadUrl.instance.Download(_photo, _photoUrl, _mid);
		}
	}
}
