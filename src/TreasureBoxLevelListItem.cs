/*
 * Shows one level number in the list and passes a click, together with that level, to the popup
 * given in SetInfo.
 */
using UnityEngine;

public class TreasureBoxLevelListItem : LPUIListItem
{
	[SerializeField] private UILabel _labelLevel;
	
	private TreasureBoxInfoPopup _popup;
	private int _level;
	
	public void OnDestroy()
	{
		_popup = null;
		
		_labelLevel = null;
	}

	public void SetInfo(int level, TreasureBoxInfoPopup popup)
	{
		_popup = popup;
		_level = level;
		
		_labelLevel.text = level.ToString();
	}
	
	public void OnLevelButtonClicked()
	{
		_popup.OnLevelButtonClicked(_level);
	}
}
