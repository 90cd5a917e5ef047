/*
 * Shows one collectible slot in the event popup: the collected icon or a button, plus a level
 * label. A click on the button passes the slot's level to the owning popup.
 */
using UnityEngine;
using XDR;

public class ValentainEventItem : MonoBehaviour
{
    private ValentainEventPopup _popup;

    [SerializeField]
    private UITexture _imageBG;

    [SerializeField]
    private GameObject _goButton;

    [SerializeField]
    private UILabel _labelLevel;

    [SerializeField]
    private int _level;
    public int level
    {
        get { return _level; }
        set
        {
            _level = value;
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

        if (collected)
        {
            // The group is reversed into a star count and the index becomes a one-based two-digit
            // number: group 1, index 0 loads "Chocolate_3star_01".
            string icon = string.Format("Chocolate_{0}star_{1:00}", 4 - group, index + 1);

            _imageBG.gameObject.SetActive(true);
            _imageBG.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, icon) as Texture2D;
            _imageBG.MakePixelPerfect();
            _goButton.SetActive(false);
        }
        else
        {
            _imageBG.gameObject.SetActive(false);
            _goButton.SetActive(true);
        }
    }

    public void SetInfo(ValentainEventPopup popup, LPGameData.CollectEventObjectInfo info)
    {
        _popup = popup;

        SetTexture(info._group, info._index, info._bGet);

        level = info._value;
    }

    public void OnButtonClicked()
    {
        // Clicks are ignored until SetInfo has supplied the owning popup.
        if (_popup != null)
        {
            _popup.OnLevelButtonClicked(_level);
        }
    }
}
