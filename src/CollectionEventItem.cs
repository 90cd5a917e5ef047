/*
 * Shows one level entry in a collection list: a star badge when collected or a button when not,
 * plus a level label. SetInfo stores the owning popup, sets the badge from the entry's group and
 * collected flag, then sets the level. A click passes that level back to the popup's
 * OnLevelButtonClicked.
 */
using UnityEngine;

public class CollectionEventItem : MonoBehaviour
{
	CollectionEventPopup _popup;

	[SerializeField]
	UITexture _imageBG;
	
	[SerializeField]
	GameObject _goButton;
	
	[SerializeField]
	UILabel _labelLevel = null;
	
	[SerializeField]
	private int _level;
	public int level
	{
		get
		{
			return _level;
		}
		set
		{
			_level = value;
			
			// The setter also rewrites the label, so assigning level is how the label gets
			// updated.
			_labelLevel.text = string.Format(Localization.Get("lb_valentain16_level"), _level.ToString());
		}
	}

	
	public void OnDestroy()
	{
		_popup = null;

		_imageBG.mainTexture = null;
		_imageBG = null;

		_goButton = null;

		_labelLevel = null;
	}
	
	public void SetTexture(int group, int index, bool collected)
	{
		Logger.Log("group = " + group + ", index = " + index + ", collected = " + collected);

		if(collected)
		{
			// Badge name uses 4 minus the group, so group 1 loads Badge_3star and group 3 loads
			// Badge_1star; index is only logged.
			string filename = string.Format("Badge_{0}star", 4-group);
			
			_imageBG.gameObject.SetActive(true);

			_imageBG.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.IMAGEDATA, filename) as Texture2D;
			_imageBG.MakePixelPerfect();
			
			_goButton.SetActive(false);
		}
		else
		{
			_imageBG.gameObject.SetActive(false);
			
			_goButton.SetActive(true);
		}
	}
	
	public void SetInfo(CollectionEventPopup popup, LPGameData.CollectEventObjectInfo info)
	{
		_popup = popup;
		
		SetTexture(info._group, info._index, info._bGet);
		
		level = info._value;
	}

	public void OnButtonClicked()
	{
		if(_popup != null)
		{
			_popup.OnLevelButtonClicked(_level);
		}
	}	
}
