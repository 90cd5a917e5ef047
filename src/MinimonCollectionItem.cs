/*
 * Shows one slot in a collection set. A slot is either an empty placeholder or a filled minimon
 * with a texture, name, stars and a new or limited tag. Init returns a slot to the empty state,
 * and SetInfo always calls Init first, so a reused slot never keeps data from its previous
 * minimon. Reward clicks pass the slot's id to its owning MinimonCollectionSet.
 */
using UnityEngine;

public class MinimonCollectionItem : MonoBehaviour
{
    private MinimonCollectionSet _set;

    [SerializeField]
    private GameObject _limited;
    [SerializeField]
    private GameObject _newMinimon;
    [SerializeField]
    private UITexture _minimon;
    [SerializeField]
    private UISprite _imageBG;
    [SerializeField]
    private UILabel _labelName;
    [SerializeField]
    private UISprite _stars;
    [SerializeField]
    private GameObject _goMinimon;
    [SerializeField]
    private GameObject _goEmpty;

    public int id;
    private bool _hasMinimon;
    /// <summary>
    /// Setting this also swaps the filled and empty child objects, and skips any that are
    /// unassigned.
    /// </summary>
    public bool hasMinimon
    {
        get { return _hasMinimon; }
        set
        {
            _hasMinimon = value;
            if (_hasMinimon)
            {
                if (_goMinimon)
                {
                    _goMinimon.SetActive(true);
                }
                if (_goEmpty)
                {
                    _goEmpty.SetActive(false);
                }
            }
            else
            {
                if (_goMinimon)
                {
                    _goMinimon.SetActive(false);
                }
                if (_goEmpty)
                {
                    _goEmpty.SetActive(true);
                }
            }
        }
    }

    void OnDestroy()
    {
        _set = null;
        _limited = null;
        _minimon = null;
        _imageBG = null;
        _labelName = null;
        _stars = null;
        _goMinimon = null;
        _goEmpty = null;
    }

    /// <summary>
    /// Empty state: id -1, no texture, a dark translucent tint (alpha 0.27), the empty background
    /// sprite, and every tag hidden.
    /// </summary>
    public void Init()
    {
        id = -1;
        _set = null;
        _limited.SetActive(false);
        _minimon.mainTexture = null;
        _minimon.color = new Color(0f, 0f, 0f, 0.27f);
        if (_imageBG != null)
        {
            _imageBG.spriteName = "Minimon_CommonArea_Empty";
        }
        _labelName.text = string.Empty;
        _stars.gameObject.SetActive(false);
        _limited.SetActive(false);
        _newMinimon.SetActive(false);
        hasMinimon = false;
    }

    /// <summary>
    /// The owning set is stored even when info is null, so an empty slot still routes clicks, but
    /// with id -1.
    /// </summary>
    public void SetInfo(LPGameData.MinimonInfo info, MinimonCollectionSet set)
    {
        Init();
        _set = set;
        if (info == null)
        {
            return;
        }
        id = info.id;
        hasMinimon = true;
        LPGameData.instance.SetMinimonGrade(id, _stars, LPGameData.GradeSize.Medium);
        // The texture name is the prefab name plus "_Normal". The scale is applied after
        // MakePixelPerfect so that it is not overwritten by the native size.
        _minimon.mainTexture = LPGameData.instance.GetMinimonTexture(info.prefabName + "_Normal");
		_minimon.MakePixelPerfect();
		_minimon.transform.localScale = Vector3.one * 0.77f;
		
        // New takes precedence: a minimon that is both new and limited only shows the new tag.
        if (info.isNew > 0)
        {
            _newMinimon.SetActive(true);
        }
        else if (info.isLimited > 0)
        {
            _limited.SetActive(true);
        }

        if (_imageBG != null)
        {
            _imageBG.spriteName = "Minimon_CommonArea";
        }
        _labelName.text = Localization.Get(info.name);
        // Only obtained minimons get full colour. Otherwise the dark tint from Init stays, so the
        // minimon shows as a silhouette.
        if (info.bGet)
        {
            _minimon.color = new Color(1f, 1f, 1f, 1f);
        }
    }

    public void OnButtonRewardClicked()
    {
        Logger.Log("OnButtonRewardClicked");
        _set.OnButtonRewardClicked(id);
    }
}
