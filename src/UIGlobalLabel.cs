/*
 * In play mode, sets the sibling UILabel's text from the localization key at Start, logging any
 * failure, such as a missing label, with the object's name.
 */
using UnityEngine;


public class UIGlobalLabel : UILocalize
{
	// Use this for initialization
	void Start () 
	{
        if (Application.isPlaying)
            SetLanguage();
	}

    public void SetLanguage()
    {
        try
        {
            this.gameObject.GetComponent<UILabel>().text = Localization.Get(key);
        }
        catch (System.Exception e)
        {
            Logger.LogWarning("(" + name + ")" + e.Message);
            Logger.LogError(e.StackTrace);
        }
    }
}
