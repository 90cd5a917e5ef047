/*
 * One level entry in the event popup. Init shows a placeholder with level 0, a hyphen and an empty
 * level text. Set shows a level number and a cleared check. A click passes _level to
 * SnoopyEventPopup.OnButtonClickLevel, which treats 0 as no level and only shows a dialog.
 */
using UnityEngine;

public class SnoopyEventLevel : MonoBehaviour
{
	[SerializeField]
	private SnoopyEventPopup _popup;
	
	[SerializeField]
	private int _level;
	
	[SerializeField]
	private UILabel _label;
	
	[SerializeField]
	private GameObject _checked;
	
	[SerializeField]
	private GameObject _hyphen;
	
	
	void OnDestroy()
	{
		_popup = null;
		_label = null;
		_checked = null;
		_hyphen = null;
	}
	
	public void Init()
	{
		_level = 0;
		
		_hyphen.SetActive(true);
		// The label sits further right in placeholder mode than in Set's layout, presumably
		// leaving room beside the active hyphen.
		_label.transform.localPosition = new Vector3(-43f, 1f, 0);
		_label.text = string.Format(Localization.Get("lb_weekly_mission_level"), string.Empty); // 이벤트 종료
		
		_checked.SetActive(false);
	}
	
	public void Set(uint level, bool isCleard)
	{
		_level = (int) level;

		_hyphen.SetActive(false);
		_label.transform.localPosition = new Vector3(-61f, 1f, 0);
		_label.text = string.Format(Localization.Get("lb_weekly_mission_level"), _level.ToString());
		
		_checked.SetActive(isCleard);
	}
	
	
	public void OnButtonClicked()
	{
		_popup.OnButtonClickLevel(_level);
	}
}
