/*
 * Lets the player pick a color-vision mode from group-1 toggles and stores the choice in
 * PlayerPrefs under "ColorBlind", with "Normal" as the default. Toggles are matched to a mode by
 * the end of their GameObject name.
 */
using UnityEngine;
using System;

public class ColorBlindnessPopup : LPCommonPopup
{
    string _type = string.Empty;

    // Use this for initialization
    public void InitPopup()
    {
        _type = PlayerPrefs.GetString("ColorBlind");
        if (!string.IsNullOrEmpty(_type))
        {
            SelectToggle(_type);
        }
        else
        {
            SelectToggle("Normal");
        }
    }

    /// <summary>
    /// Turns on the first group-1 toggle whose GameObject name ends with the given mode name; if
    /// none matches, no toggle changes.
    /// </summary>
    void SelectToggle(string name)
    {
        foreach (UIToggle toggle in UIToggle.list)
        {
            if (toggle.group == 1)
            {
                if (toggle.gameObject.name.EndsWith(name))
                {
                    toggle.value = true;
                    break;
                }
            }
        }
    }

    string GetSeletedToggleName(int group)
    {
        var activeToggle = UIToggle.GetActiveToggle(group);
        if (activeToggle == null)
        {
            return string.Empty;
        }

        string name = activeToggle.gameObject.name;
        // The mode name is whatever follows "For" in the toggle's name, so a toggle named
        // "CheckForNormal" yields "Normal". If "For" is absent, IndexOf gives -1 and only the
        // first two characters are dropped.
        int startIndex = name.IndexOf("For") + 3;
        name = name.Substring(startIndex);
        return name;
    }

    public void OnSelectToggle()
    {
        _type = GetSeletedToggleName(1);
        Logger.Log("OnSelectToggle " + _type);
    }

    public void OnOkay()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
        // An empty selection is saved as "Normal".
        if (!string.IsNullOrEmpty(_type))
        {
            PlayerPrefs.SetString("ColorBlind", GetSeletedToggleName(1));
        }
        else
        {
            PlayerPrefs.SetString("ColorBlind", "Normal");
        }
        OnClosePopupButtonClicked();
    }

}
