/*
 * Detail popup for one evolution ingredient: shows its icon, grade, owned count and name, and
 * lists the minimons whose evolution needs it. Rows are sorted by grade, and tapping one opens
 * that minimon's detail popup; with no matches, a not-used view replaces the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EvolutionIngredientDetailPopup : LPCommonPopup
{
	[SerializeField]
	private UIDraggablePanel2 _dragPanel;
	[SerializeField]
	private GameObject _notUsedIngredient;
	[SerializeField]
	private GameObject _usedIngredient;

	[SerializeField]
	private UILabel _ingredientCount;
	[SerializeField]
	private UILabel _ingredientName;
	[SerializeField]
	private UITexture _ingredientImage;
	[SerializeField]
	private UISprite _ingredientGrade;
	
	/// <summary>
	/// 촉매 아이템 상세 정보에서 해당 재료를 사용하는 미니몬을 보여주는 것으로 수정
	/// </summary>
	public void SetIngredient(int ingredientId)
	{
		// One above the popup panel so the list draws on top.
		_dragPanel.panel.depth = this._panel.depth + 1;
		
		LPGameData.IngredientInfo ingredient = LPGameData.instance.GetIngredientInfo(ingredientId);
		_setIngredientInfo(ingredient);

		List<LPGameData.MinimonInfo> minimonList = new List<LPGameData.MinimonInfo>();
		// Collects each minimon whose evolution entry needs this ingredient with a quantity above
		// zero; break stops after the match, so one entry adds its minimon once.
		foreach(var iter in LPGameData.instance._dicEvolutionInfo)
		{
			foreach(var iter2 in iter.Value.dictIngredient)
			{
				if(iter2.Key == ingredientId)
				{
					if(iter2.Value > 0)
					{
						LPGameData.MinimonInfo minimon = LPGameData.instance.GetMinimon(iter.Value.minimonID);
						minimonList.Add(minimon);
						break;
					}
				}
			}
		}

		if (minimonList.Count > 0)
		{
			_dragPanel.gameObject.SetActive(true);
			_usedIngredient.SetActive(true);
			_notUsedIngredient.SetActive(false);

			// Uses the same grade comparer as the minimon list popup.
			minimonList.Sort(MinimonListPopup.CompareFuncByGrade);
			_updateMinimonInfoList(minimonList);
		}
		else
		{
			_dragPanel.gameObject.SetActive(false);
			_usedIngredient.SetActive(false);
			_notUsedIngredient.SetActive(true);
		}
	}

	private void _setIngredientInfo(LPGameData.IngredientInfo info)
	{
		_ingredientImage.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, info.strImage + "_M") as Texture2D;
		_ingredientImage.MakePixelPerfect();
		LPGameData.instance.SetIngredientGrade(info.IngredientID, _ingredientGrade, LPGameData.GradeSize.Medium);

		_ingredientCount.text = info.count.ToString();
		_ingredientName.text = Localization.Get(info.strName);
	}

	private void _updateMinimonInfoList(List<LPGameData.MinimonInfo> info)
	{
		// Old rows are reset and removed before the list is rebuilt with the new count.
		_dragPanel.ResetPosition();
		_dragPanel.RemoveAll();

		if (info.Count > 0)
		{
			_dragPanel.Init(info.Count,
				(LPUIListItem item, int index) =>
				{
					IngredientMinimonListItem mItem = item as IngredientMinimonListItem;
					if (mItem != null)
					{
						mItem.SetInfo(info[index],
							(int minimonId) =>
							{
								Logger.Log("Minimon Item Clicked in EvolutionIngredientDetailPopup: " + minimonId);

								LPGameData.MinimonInfo minimon = LPGameData.instance.GetMinimon(minimonId);
								LobbyUIControl.instance._popupMgr.ShowMinimonDetailPopup(minimon, null);
							});
					}
				}
				, null);
		}
	}
}
