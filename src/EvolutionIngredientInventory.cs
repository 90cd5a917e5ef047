/*
 * Evolution ingredient panel: for a selected minimon it shows either a status message or up to the
 * number of slot widgets of required ingredients. It also rebuilds the full scrollable list of
 * every ingredient, whatever the selection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EvolutionIngredientInventory : MonoBehaviour
{
	[SerializeField]
	private UIDraggablePanel2 _dragPanel;
	[SerializeField]
	private GameObject _ingredientList;
	[SerializeField]
	private EvolutionIngredient[] _ingredients = new EvolutionIngredient[4];
	[SerializeField]
	private UILabel _message;

	public void SetDragPanelDelth(int depth)
	{
		_dragPanel.panel.depth = depth;
	}

	/// <summary>
	/// 0 shows "no minimon"; a maxed minimon shows the max message; a missing evolution entry or no
	/// next minimon shows "cannot evolve"; otherwise the required slots are filled.
	/// </summary>
	public void SetRequiredIngredients(int minimonId)
	{
		if (minimonId == 0)
		{
			_updateMessage("lb_Ingredient_nohave");
		}
		else
		{
			LPGameData.MinimonInfo minimon = LPGameData.instance.GetMinimon(minimonId);
			if (minimon.bMax)	
			{
				_updateMessage("lb_Ingredient_max_text");
			}
			else
			{
				LPGameData.EvolutionInfo evoInfo = LPGameData.instance.GetEvolutionInfo(minimonId);
				int nextMinimonID = LPGameData.instance.GetNextMinimon(minimonId);
				if (evoInfo == null || nextMinimonID == 0)
				{
					_updateMessage("lb_Ingredient_notevole");
				}
				else
				{
					_updateIngredientUIs(evoInfo);
				}
			}
		}
		_updateAllIngredientList();
	}

	private void _updateMessage(string message)
	{
		_message.gameObject.SetActive(true);
		_ingredientList.SetActive(false);
		_message.text = Localization.Get(message);
	}

	private void _updateIngredientUIs(LPGameData.EvolutionInfo evoInfo)
	{
		_message.gameObject.SetActive(false);
		_ingredientList.SetActive(true);
		foreach (var iter in _ingredients)
		{
			iter.gameObject.SetActive(false);
		}

		// Slots are filled in dictionary enumeration order; entries beyond the slot array are
		// ignored by the bounds check in _updateRequiredIngredient.
		int i = 0;
		foreach (var iter in evoInfo.dictIngredient)
		{
			LPGameData.IngredientInfo ingredientInfo = LPGameData.instance.GetIngredientInfo(iter.Key);
			_updateRequiredIngredient(i++, iter.Key, ingredientInfo.count, iter.Value);
		}
	}

	private void _updateAllIngredientList()
	{
		List<LPGameData.IngredientInfo> allIngredients = new List<LPGameData.IngredientInfo>();
		foreach (var iter in LPGameData.instance._dicIngredientInfo)
		{
			allIngredients.Add(iter.Value);
		}

		// Grade descending, then ID descending: (grade 3, id 5), (3, 9), (1, 2) sorts to ids 9, 5,
		// 2.
		allIngredients.Sort(
			(LPGameData.IngredientInfo i, LPGameData.IngredientInfo j) =>
			{
				if (i.grade == j.grade)
				{
					return j.IngredientID.CompareTo(i.IngredientID);
				}
				return j.grade - i.grade;
			});

		_dragPanel.ResetPosition();
		_dragPanel.Init(allIngredients.Count,
			(LPUIListItem item, int index) =>
			{
				IngredientListItem iItem = item as IngredientListItem;
				if (iItem != null)
				{
					iItem.SetInfo(allIngredients[index],
						(int ingredientId) =>
						{
							// Tapping a row opens the ingredient detail popup for that id.
							LobbyUIControl.instance._popupMgr.ShowEvolutionIngredientDetailPopup(ingredientId, null);
						});
				}
			}
			, null);
	}

	private void _updateRequiredIngredient(int index, int ingredientId, int hasCount, int needCount)
	{
		if (0 <= index && index < _ingredients.Length && _ingredients[index] != null)
		{
			_ingredients[index].gameObject.SetActive(true);
			_ingredients[index].SetIngredientNoListPopup(ingredientId, needCount, _onButtonIngredient);
		}
	}

	/// <summary>
	/// Slot clicks in this panel only log the id.
	/// </summary>
	private static void _onButtonIngredient(int ingredientID)
	{
		Logger.Log("OnButtonIngredient = " + ingredientID);
	}
}
