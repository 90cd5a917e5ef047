/*
 * Fills one row of reward icons: every slot is hidden first, then one texture and grade badge are
 * shown per reward id in the list, in order. The line under the row is hidden on the last row.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 보물 상자 개수 변경 보상 항목
/// TreasureBoxInfoPopup 에서 호출됨
/// </summary>
public class TreasureBoxRewardListItem : LPUIListItem
{
	[SerializeField]
	private UITexture[] _imageRewards;
	[SerializeField]
	private UISprite[] _imageGrades;
	[SerializeField]
	private GameObject _goLine;

	public void OnDestroy ()
	{
		this._imageRewards = null;
		this._imageGrades = null;
	}

	public void SetInfo(List<int> lst, bool isLast)
	{
		int k = 0;
		// Needs at least seven slots in each array; lst should hold no more ids than that.
		for (int i=0; i < 7; ++ i)
		{
			this._imageRewards[i].gameObject.SetActive(false);
			this._imageGrades[i].gameObject.SetActive(false);
		}
		foreach (var item in lst)
		{
			this._imageRewards[k].gameObject.SetActive(true);
			this._imageGrades[k].gameObject.SetActive(true);
			LPGameData.instance.SetRewardTexture(item, this._imageRewards[k], false);
			LPGameData.instance.SetRewardGrade(item, this._imageGrades[k], LPGameData.GradeSize.Medium);
			++ k;
		}

		this._goLine.SetActive(!isLast);
	}
}
