/*
 * Draws one minimon cell in a friend's collection. Init resets the cell to a dimmed look with no
 * popup. SetInfo then shows the equipped and max marks, grade stars, texture and name. If the
 * minimon is owned, it also switches to full color, shows the stack count and plays the animation.
 * A click passes the stored id back to the popup that filled the cell.
 */
using UnityEngine;

public class FriendMinimonListItem : LPUIListItem
{
	[SerializeField]
	private UITexture _minimon;

	[SerializeField]
	private Animation _animMinimon;

	[SerializeField]
	private UILabel _labelCount;

	[SerializeField]
	private UILabel _labelName;

	[SerializeField]
	private GameObject _countBG;

	[SerializeField]
	private GameObject _equipped;

	[SerializeField]
	private GameObject _max;

	[SerializeField]
	private UISprite _stars;

	[SerializeField]
	private FriendMinimonListPopup _friendPopup;

	private int _id;

	private void OnDestroy()
	{
		_minimon = null;
		_animMinimon = null;
		_labelCount = null;
		_labelName = null;
		_countBG = null;
		_stars = null;
		_friendPopup = null;
		_equipped = null;
		_max = null;
	}

	public void Init()
	{
		_labelName.gameObject.SetActive(true);
		_countBG.SetActive(false);
		_equipped.SetActive(false);
		_max.SetActive(false);
		// A dark translucent tint for minimons that are not owned; SetInfo restores white when
		// bGet is set.
		_minimon.color = new Color(0f, 0f, 0f, 0.27f);
		_animMinimon.Stop();
		// Cleared so a reused cell ignores clicks until SetInfo assigns a popup again.
		_friendPopup = null;
	}

	public void SetInfo(LPGameData.MinimonInfo info, FriendMinimonListPopup popup)
	{
		Init();
		_id = info.id;
		_friendPopup = popup;
		if (info.bEquip)
		{
			_equipped.SetActive(true);
		}
		if (info.bMax)
		{
			_max.SetActive(true);
		}
		LPGameData.instance.SetMinimonGrade(info.id, _stars, LPGameData.GradeSize.Small);
		_minimon.mainTexture = LPGameData.instance.GetMinimonTexture(info.prefabName + "_Normal");
		_minimon.MakePixelPerfect();
		_labelName.text = Localization.Get(info.name);
		if (info.bGet)
		{
			// Owned cells are the only ones that get full color, a visible count and a playing
			// animation.
			_minimon.color = new Color(1f, 1f, 1f);
			_countBG.SetActive(true);
			_labelCount.text = info.stackCount.ToString();
			_animMinimon.Play();
		}
	}

	public void OnButtonClicked()
	{
		if (_friendPopup != null)
		{
			Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
			_friendPopup.OnMinimonDetailPopup(_id);
		}
	}
}
