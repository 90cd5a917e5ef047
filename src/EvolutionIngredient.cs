/*
 * Shows one required evolution ingredient slot: its icon, grade stars and a have/need count. A
 * click goes to an EvolutionListPopup when one was given, or otherwise to a callback set through
 * SetIngredientNoListPopup.
 */
using System;
using UnityEngine;

public class EvolutionIngredient : MonoBehaviour
{
	[SerializeField]
	private EvolutionListPopup _evolutionListPopup;
	
	[SerializeField]
	private GameObject _goAnchor;
	[SerializeField]
	private UISprite _imageStars;
	[SerializeField]
	private UITexture _imageIngredient;
	[SerializeField]
	private UILabel _labelCount;
	[SerializeField]
	private GameObject _goCheck;

	//< 수정作
	private Action<int> _onClick;
	private int _ingredientId;
	//> 수정作

	private void OnDestroy()
	{
		_evolutionListPopup = null;

		_goAnchor = null;
		_imageStars = null;
		_imageIngredient = null;
		_labelCount = null;
		_goCheck = null;
	}

	//< 수정作
	public void SetIngredientNoListPopup(int index, int count, Action<int> onClick)
	{
		// The callback is stored before SetIngredient so it is in place once the slot is shown.
		_onClick = onClick;
		SetIngredient(index, count);
	}
	//> 수정作

	public void SetIngredient(int index, int count, EvolutionListPopup popup = null)
	{
		LPGameData.IngredientInfo info = LPGameData.instance.GetIngredientInfo(index);
		if (info != null)
		{
			_ingredientId = index;	//수정作
			_evolutionListPopup = popup;
			_goAnchor.SetActive(true);
			_imageIngredient.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, info.strImage + "_S") as Texture2D;
			_imageIngredient.MakePixelPerfect();
			LPGameData.instance.SetIngredientGrade(index, _imageStars, LPGameData.GradeSize.Small);
			// NGUI colour tags: having 1 of 3 shows "[ff5a00]1[fef8d2]/3" with the check hidden;
			// having 3 or more shows it in one colour with the check shown.
			if(info.count < count)		//갯수가 모자라면 붉그레하게
			{
				_labelCount.text = string.Format("[ff5a00]{0}[fef8d2]/{1}", info.count, count);
				_goCheck.SetActive(false);
			}
			else
			{
				_labelCount.text = string.Format("[fef8d2]{0}/{1}", info.count, count);
				_goCheck.SetActive(true);
			}
		}
		else
		{
			// An unknown id hides the slot and drops the popup, so a click can reach only
			// _onClick.
			_evolutionListPopup = null;
			_goAnchor.SetActive(false);
		}
	}

	public void OnButtonIngredientClicked()
	{
		// The popup takes priority only while the slot is visible; otherwise the stored callback
		// is used.
		if (_goAnchor.activeSelf && _evolutionListPopup != null)
		{
			_evolutionListPopup.OnButtonIngredient(_ingredientId);
		}
		else if (_onClick != null)
		{
			_onClick(_ingredientId);
		}
	}
}
