/*
 * One row in the evolution list: shows a minimon's image, stars, name, remaining count and
 * equipped mark, and forwards a tap to the owning EvolutionListPopup.
 */
using UnityEngine;

public class EvolutionListItem : LPUIListItem
{
	[SerializeField]
	private UITexture _minimon;
	[SerializeField]
	private Animation _animMinimon;
	[SerializeField]
	private GameObject _equiped;
	[SerializeField]
	private UILabel _labelCount;
	[SerializeField]
	private UILabel _labelName;
	[SerializeField]
	private GameObject _countBG;
	[SerializeField]
	private UISprite _stars;
	[SerializeField]
	private EvolutionListPopup _popup;
	[SerializeField]
	private GameObject _anchor;

	private int _id;

	public int id
	{
		get
		{
			return _id;
		}	
	}

	private void OnDestroy()
	{
		_minimon = null;
		_animMinimon = null;
		_equiped = null;
		_labelCount = null;
		_labelName = null;
		_countBG = null;
		_stars = null;
		_popup = null;
		_anchor = null;
	}

	/// <summary>
	/// Resets the row before reuse; SetInfo calls it first and then sets the popup again.
	/// </summary>
	public void Init()
	{
		_stars.gameObject.SetActive(false);
		_equiped.SetActive(false);
		_labelName.gameObject.SetActive(true);

		_popup = null;
	}

	public void SetInfo(EvloutionItem info, EvolutionListPopup popup)
	{
		Init();
		_popup = popup;
		_id = info.id;
		// An id of zero or below marks an empty row and hides its contents.
		if (_id > 0)
		{
			_anchor.SetActive(true);

			LPGameData.MinimonInfo minimon = LPGameData.instance.GetMinimon(_id);
			
			LPGameData.instance.SetMinimonGrade(_id, _stars, LPGameData.GradeSize.Medium);
			_minimon.mainTexture = LPGameData.instance.GetMinimonTexture(minimon.prefabName + "_Normal");
			_minimon.MakePixelPerfect();
			_minimon.transform.localScale = Vector3.one;

			if (info.remainCount > 0)
			{
				_minimon.color = Color.white;
			}
			else
			{
				// Colour times a float scales alpha too, so rows with none left turn both darker
				// and translucent.
				_minimon.color = Color.white * 0.47f;
			}

			_labelName.text = Localization.Get(minimon.name);
			_labelCount.text = info.remainCount.ToString();
			_equiped.SetActive(info.isEquipped);
		}
		else
		{
			_anchor.SetActive(false);
		}
	}

	public void OnButtonClicked()
	{
		// Taps are ignored while a network reply is pending.
		if (NetworkController.isWaitingForResponse) return;
		if (_popup)
		{
			Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
			_popup.OnButtonSelectClicked(_id);
		}
	}
}
