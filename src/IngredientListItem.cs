/*
 * Fills one list row with an ingredient's localized name, owned count, grade stars and medium-size
 * icon, and dims the icon when the count is zero. The ingredient id and callback captured by
 * SetInfo are what the click handler later reports, so SetInfo has to run before any click.
 */
using UnityEngine;

public class IngredientListItem : LPUIListItem
{
	[SerializeField]
	private UITexture   _image;
	[SerializeField]
	private UISprite    _gradeStars;
	[SerializeField]
	private UILabel     _name;
    [SerializeField]
    private UILabel     _count;
    
    private System.Action<int> _onClicked;


    private int         _ingredientId;

	public void SetInfo(LPGameData.IngredientInfo info, System.Action<int> onClicked)
	{
        _ingredientId = info.IngredientID;
        _onClicked = onClicked;

		_name.text = Localization.Get(info.strName);
		_count.text = info.count.ToString();

		LPGameData.instance.SetIngredientGrade(info.IngredientID, _gradeStars, LPGameData.GradeSize.Medium);
		_image.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, info.strImage + "_M") as Texture2D;		
		_image.MakePixelPerfect();

        // A zero count tints the icon black at partial alpha, and any other count sets it back to
        // white, so a row set again after a zero count does not stay dimmed.
        if (info.count == 0)
            _image.color = new Color(0, 0, 0, 0.43137255f);
        else
            _image.color = Color.white;
		
	}

    public void OnButtonIngredientClicked()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        // With no callback, a click only plays the sound.
        if (_onClicked != null)
        {
            _onClicked(_ingredientId);
        }
    }
}
