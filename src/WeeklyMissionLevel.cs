/*
 * Shows one level button in the weekly mission popup. Set stores the level, which replaces any
 * inspector value, and a click passes that level to the popup's OnButtonClickLevel.
 */
using UnityEngine;

public class WeeklyMissionLevel : MonoBehaviour
{
    [SerializeField] private WeeklyMissionPopup _popup;
    [SerializeField] private int _level;
    [SerializeField] private UILabel _label;
    [SerializeField] private GameObject _checked;

    private void OnDestroy()
    {
        _popup      = null;
        _label      = null;
        _checked    = null;
    }
    
    public void Set(uint level, bool isCleard)
    {
        _level = (int)level;
        // The level is formatted as a string into the localized template.
        _label.text = string.Format(Localization.Get("lb_weekly_mission_level"), _level.ToString());
        _checked.SetActive(isCleard);
    }

    public void OnButtonClicked()
    {
        _popup.OnButtonClickLevel(_level);
    }
}
