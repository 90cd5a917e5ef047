/*
 * Fills one list row with a minimon's grade, normal-pose texture, localized name and stack count.
 * It keeps the id and callback so that, after playing the confirm sound, the click handler can
 * report which minimon was chosen.
 */
using UnityEngine;

public class IngredientMinimonListItem : LPUIListItem
{
	[SerializeField]
	private UITexture _minimon;
	[SerializeField]
	private UILabel _name;
	[SerializeField]
	private UILabel _count;
	[SerializeField]
	private UISprite _grade;

    private System.Action<int> _onClicked;

    private int _minimonId;

	public void SetInfo(LPGameData.MinimonInfo info, System.Action<int> onClicked)
	{
        _minimonId = info.id;
        _onClicked = onClicked;
		
		LPGameData.instance.SetMinimonGrade(_minimonId, _grade, LPGameData.GradeSize.Medium);
		
		// The texture key is the prefab name with "_Normal" appended, and MakePixelPerfect then
		// sizes the widget to that texture.
		_minimon.mainTexture = LPGameData.instance.GetMinimonTexture(info.prefabName + "_Normal");
		_minimon.MakePixelPerfect();
		
		_name.text = Localization.Get(info.name);
		_count.text = info.stackCount.ToString();
	}

    public void OnButtonMinimonClicked()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        if (_onClicked != null)
        {
            _onClicked(_minimonId);
        }
    }
}
