/*
 * Shows the details of one minimon, looked up by id in LPGameData: its name, grade stars, badges,
 * description, set members, evolution ingredients and a production timer. SetInfo clears the
 * widgets through Init and then fills them from the game data entry through UpdateMinimonInfo.
 * While a production time is set, Update refreshes the timer display once per second. The equip,
 * production and evolution buttons either send network requests or show dialogs, and
 * OnMinimonProductionSkillUse reloads the popup from the server response and plays a reward
 * animation. The button handlers read the ownership, equip, super and production fields that
 * UpdateMinimonInfo caches.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class MinimonMoreDetailPopup : LPCommonPopup
{
	[SerializeField]
	private EvolutionMinimon[] _minimonSet;

	[SerializeField]
	private EvolutionIngredient[] _ingredients;

	[SerializeField]
	private GameObject _goProgress;

	[SerializeField]
	private GameObject _goIngredients;

	[SerializeField]
	private GameObject _goCantEvolve;

	[SerializeField]
	private UISysFontLabel _labelName;

	[SerializeField]
	private UISprite _stars;

	[SerializeField]
	private UITexture _spriteMinimon;

	[SerializeField]
	private GameObject _goLimited;

	[SerializeField]
	private GameObject _goNew;

	[SerializeField]
	private GameObject _goMax;

	[SerializeField]
	private GameObject _goExpired;

	[SerializeField]
	private GameObject _goCount;

	[SerializeField]
	private UILabel _labelCount;

	[SerializeField]
	private UILabel _labelDesc;

	[SerializeField]
	private UILabel _labelEquipButton;

	[SerializeField]
	private UIProgressBar _progress;

	[SerializeField]
	private UITexture _spriteProduct;
	[SerializeField]
	private UISprite _spriteProgress;

	[SerializeField]
	private UILabel _labelTime;

	[SerializeField]
	private GameObject _touch;

	[SerializeField]
	private GameObject _light;

	[SerializeField]
	private SineScaler _scaleProduct;

	[SerializeField]
	private Animation _animProductEffect;

	[SerializeField]
	private UITexture _spriteProductEffect;

	[SerializeField]
	private UILabel _labelProductEffect;

	[SerializeField]
	private UIButton _buttonEvolutionButton;

	/// <summary>
	/// UpdateProductTime formats the remaining part of these values as milliseconds. A zero
	/// _productTime means no production and stops the ticking in Update.
	/// </summary>
	private double _productTime = 0f;
	private double _lastProductTime = 0f;
	/// <summary>
	/// _clock accumulates frame time so that Update refreshes the timer only once per _period
	/// seconds. Init does not reset it.
	/// </summary>
	private float _period = 1f;
	private float _clock = 0f;
	
	private int _minimonId;

	private int _productIndex = 0;
	private bool _isGot = false;
	private bool _isEquiped = false;
	private bool _isSuper = false;

	private void OnDestroy()
	{
		_minimonSet = null;
		_ingredients = null;
		_goProgress = null;
		_goIngredients = null;
		_goCantEvolve = null;
		_labelName = null;
		_stars = null;
		_spriteMinimon = null;
		_goLimited = null;
		_goNew = null;
		_goMax = null;
		_goExpired = null;
		_labelCount = null;
		_labelDesc = null;
		_labelEquipButton = null;
		_progress = null;
		_spriteProduct = null;
		_spriteProgress = null;
		_labelTime = null;
		_touch = null;
		_light = null;
		_scaleProduct = null;
		_animProductEffect = null;
		_spriteProductEffect = null;
		_labelProductEffect = null;
		_buttonEvolutionButton = null;
		base.OnDestroy();
	}

	/// <summary>
	/// With isClip, the name is cut to fit a width of 450; otherwise it is passed through
	/// GetValidString. The label is then moved by half its text size, so a 300x40 text lands at
	/// (-150, 20).
	/// </summary>
	private void SetName(string name, bool isClip)
	{
		if (isClip)
		{
			LPCommon.EllipsisLabel(ref _labelName, name, 450);
		}
		else
		{
			name = LPCommon.GetValidString(name);
			_labelName.Text = name;
			_labelName.TextUpdate();
		}

		// This updates the text again so that textWidth and textHeight match the new string before
		// the position is computed. In the clip path it is the only update.
		_labelName.TextUpdate();

		Vector3 localPos = _labelName.transform.localPosition;
		localPos.x = -_labelName.textWidth / 2f;
		localPos.y = _labelName.textHeight / 2f;
		_labelName.transform.localPosition = localPos;
	}

	/// <summary>
	/// Returns the cached state and most widgets to an empty look. The timer label, touch prompt
	/// and light are not touched here; UpdateProductTime sets them.
	/// </summary>
	public void Init()
	{
		_minimonId = 0;
		_productIndex = 0;
		_productTime = 0;
		_lastProductTime = 0;
		_isGot = false;
		_isEquiped = false;
		_isSuper = false;
		_goProgress.SetActive(false);
		_animProductEffect.gameObject.SetActive(false);
		_scaleProduct.Stop();

		_stars.spriteName = "Minimon_GradeStar";
		_stars.MakePixelPerfect();
		_goLimited.SetActive(false);
		_goNew.SetActive(false);
		_goMax.SetActive(false);
		_goExpired.SetActive(false);
		// The dark translucent tint makes the minimon appear as a silhouette. UpdateMinimonInfo
		// changes it to full white only when the minimon is owned.
		_spriteMinimon.color = new Color(0, 0, 0, 0.27f);
		_spriteMinimon.mainTexture = null;
		_labelDesc.text = string.Empty;
		_goCount.SetActive(false);
		_labelName.text = string.Empty;

		// Every set slot and ingredient slot is blanked, so slots beyond the number of entries
		// filled later stay empty.
		foreach (EvolutionMinimon minimon in _minimonSet)
		{
			minimon.SetMinimon(0, null, false);
		}

		foreach (EvolutionIngredient ingredient in _ingredients)
		{
			ingredient.SetIngredient(0, 0, null);
		}
	}

	public void SetInfo(int index)
	{
		Init();
		SetMinimonInfo(index);
	}

	/// <summary>
	/// Grades outside 1 to 5 leave the sprite that Init set, which is the single-star sprite.
	/// </summary>
	private void SetGrade(int grade)
	{
		switch (grade)
		{
			case 1:
				_stars.spriteName = "Minimon_GradeStar";
				_stars.MakePixelPerfect();
				break;
			case 2:
				_stars.spriteName = "Minimon_GradeStar_2";
				_stars.MakePixelPerfect();
				break;
			case 3:
				_stars.spriteName = "Minimon_GradeStar_3";
				_stars.MakePixelPerfect();
				break;
			case 4:
				_stars.spriteName = "Minimon_GradeStar_4";
				_stars.MakePixelPerfect();
				break;
			case 5:
				_stars.spriteName = "Minimon_GradeStar_5";
				_stars.MakePixelPerfect();
				break;
		}
	}

	/// <summary>
	/// SetInfo runs Init before this. Called on its own, it keeps earlier widget state for the
	/// parts UpdateMinimonInfo only switches on, such as the count and new badges.
	/// </summary>
	public void SetMinimonInfo(int index)
	{
		Logger.Log("SetMinimonInfo : " + index);

		_minimonId = index;
		UpdateMinimonInfo();
	}

	public void UpdateMinimonInfo()
	{
		LPGameData.MinimonInfo info = null;

		// If the id is unknown, an error is logged and the widgets stay as they were.
		if (LPGameData.instance._dicMinimonInfo.TryGetValue(_minimonId, out info))
		{
			_isGot = info.bGet;
			_isEquiped = info.bEquip;
			_isSuper = info.isSuper > 0;

			if (_isGot)
			{
				_productIndex = info.productIndex;
				_productTime = info.productTime;
				_lastProductTime = info.lastProductTime;

				// The progress display is built only for a positive production time. An owned
				// minimon with zero production keeps the progress object hidden, as Init left it.
				if (_productTime > 0)
				{
					SetProgress(_productIndex);
					UpdateProductTime();
				}

				// An unowned minimon gets an OK label, which matches OnButtonEquipClicked closing
				// the popup in that case.
				_labelEquipButton.text = _isEquiped ? Localization.Get("lobby_minimon_unequip") : Localization.Get("lobby_minimon_equip");
			}
			else
			{
				_productIndex = 0;
				_productTime = 0;
				_lastProductTime = 0;
				_labelEquipButton.text = Localization.Get("lobby_ok");
			}

			SetName(Localization.Get(info.name), false);
			SetGrade(info.grade);

			if (info.stackCount > 0)
			{
				_goCount.SetActive(true);
				_labelCount.text = info.stackCount.ToString();
			}

			// A limited minimon never shows the new badge. Its expired badge shows when the
			// minimon can no longer be obtained.
			if (info.isLimited > 0)
			{
				_goLimited.SetActive(true);
				_goExpired.SetActive(!info.bCanGet);
			}
			else
			{
				if (info.isNew > 0)
				{
					_goNew.SetActive(true);
				}
			}

			if (info.bMax)
			{
				_goMax.SetActive(true);
			}
			else
			{
				_goMax.SetActive(false);
			}

			// The texture is loaded whether or not the minimon is owned; only the tint depends on
			// ownership.
			if (info.bGet)
				_spriteMinimon.color = new Color(1, 1, 1, 1);
			_spriteMinimon.mainTexture = LPGameData.instance.GetMinimonTexture(info.prefabName + "_Normal");
	
			_spriteMinimon.MakePixelPerfect();

			string bonusDesc = info.GetBonusDesc();
			string skillDesc = info.GetFirstSkillDesc(LPGameData.MinimonDescType.Gacha);

			_labelDesc.text = string.Format("{0}\n{1}", bonusDesc, skillDesc);

			int i = 0;

			// Set members are sorted highest grade first, and the shown minimon's slot is flagged.
			// Members beyond the slot count are logged and dropped. A minimon without a set fills
			// slot 0 alone.
			if (info.setId > 0)
			{
				List<LPGameData.MinimonInfo> listSet = LPGameData.instance.GetMinimonSet(info.setId);
				if (listSet.Count > 0)
				{
					listSet.Sort(CompareFuncByGrade);

					i = 0;
					foreach (LPGameData.MinimonInfo set in listSet)
					{
						if (_minimonSet.Length > i)
						{
							_minimonSet[i].SetMinimon(set.id, null, _minimonId == set.id);
						}
						else
						{
							Logger.Log("_minimonSet.Length is wrong : " + info.setId);
							break;
						}

						i++;
					}
				}
			}
			else
			{
				_minimonSet[0].SetMinimon(info.id, null, true);
			}

			i = 0;
			LPGameData.EvolutionInfo evolveInfo = LPGameData.instance.GetEvolutionInfo(info.id);
			if (evolveInfo != null && evolveInfo.dictIngredient.Count > 0)
			{
				_goIngredients.SetActive(true);
				_goCantEvolve.SetActive(false);

				// Ingredient slots are filled in the dictionary's key order, with each value as
				// the amount. Keys beyond the slot count are logged and skipped.
				foreach (int itemId in evolveInfo.dictIngredient.Keys)
				{
					if (_ingredients.Length > i)
					{
						_ingredients[i].SetIngredient(itemId, evolveInfo.dictIngredient[itemId], null);
					}
					else
					{
						Logger.Log("_minimonSet.Length is wrong : " + info.setId);
						break;
					}

					i++;
				}
			}
			else
			{
				_goIngredients.SetActive(false);
				_goCantEvolve.SetActive(true);
			}
		}
		else
		{
			Logger.LogError("MinimonDetailPopup SetMinimonInfo : Can't find minimon " + _minimonId);
		}
	}

	/// <summary>
	/// Sorts by grade descending, with ties by id descending: two grade 3 entries with ids 10 and
	/// 12 put 12 first. The same reference, or a null, returns 0.
	/// </summary>
	public int CompareFuncByGrade(LPGameData.MinimonInfo a, LPGameData.MinimonInfo b)
	{
		if (a != b && a != null && b != null)
		{
			if (a.grade < b.grade)
			{
				return 1;
			}
			else if (a.grade > b.grade)
			{
				return -1;
			}
			else
			{
				return a.id > b.id ? -1 : 1;
			}
		}
		else
		{
			return 0;
		}
	}

	/// <summary>
	/// Index 2 selects the heart bar and any other value selects the coin bar. The icon comes from
	/// _productIndex, which is the value UpdateMinimonInfo passes as index.
	/// </summary>
	public void SetProgress(int index)
	{
		_progress.gameObject.SetActive(true);
		LPGameData.instance.SetRewardTexture(_productIndex, _spriteProduct);

		if (index == 2)
		{
			_spriteProgress.spriteName = "Minimon_ListBar_Heart";
		}
		else
		{
			_spriteProgress.spriteName = "Minimon_ListBar_Coin";
		}

		_spriteProduct.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
	}

	/// <summary>
	/// elapsed is now minus the last production time. With a productTime of 3600000, a last time of
	/// 1000000 and a now of 1900000, the fill is 0.25 and the countdown reads 00:45:00. Only hours,
	/// minutes and seconds are printed, so a span of a day or more loses its days.
	/// </summary>
	public void UpdateProductTime()
	{
		_goProgress.SetActive(true);

		LPGameData.instance.SetRewardTexture(_productIndex, _spriteProduct);
		_spriteProduct.transform.localScale = new Vector3(0.5f, 0.5f, 1f);

		double curTime = LPCommon.instance.curTime;

		double xTime = curTime - _lastProductTime;

		if (xTime < _productTime)
		{
			float progress = (float)xTime / (float)_productTime;
			_progress.value = Mathf.Clamp01(progress);

			if (_labelTime.gameObject.activeSelf == false)
			{
				_labelTime.gameObject.SetActive(true);
			}

			TimeSpan timespan = TimeSpan.FromMilliseconds(_productTime - xTime);
			_labelTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", timespan.Hours, timespan.Minutes, timespan.Seconds);

			// The activeSelf checks mean each widget is toggled only when its state changes.
			if (_touch.activeSelf == true)
				_touch.SetActive(false);

			if (_light.activeSelf == true)
				_light.SetActive(false);

			if (_scaleProduct.isPlaying == true)
				_scaleProduct.Stop();
		}
		else
		{
			_progress.value = 1.0f;
			if (_labelTime.gameObject.activeSelf == true)
			{
				_labelTime.gameObject.SetActive(false);
			}

			if (_touch.activeSelf == false)
				_touch.SetActive(true);

			if (_light.activeSelf == false)
				_light.SetActive(true);

			if (_scaleProduct.isPlaying == false)
				_scaleProduct.Play();
		}
	}

	/// <summary>
	/// The period is subtracted instead of resetting the clock, so any overshoot carries over: with
	/// a period of 1, a clock of 1.02 leaves 0.02.
	/// </summary>
	public void Update()
	{
		if (_productTime > 0)
		{
			_clock += Time.deltaTime;

			if (_clock > _period)
			{
				_clock -= _period;
				UpdateProductTime();
			}
		}
	}

	/// <summary>
	/// These requests do not change the popup's cached state.
	/// </summary>
	public void RequeastEquipMinimon()
	{
		REQ_V230_EquipMinimon req = new REQ_V230_EquipMinimon();
		req.minimonDescId = _minimonId;
		NetworkController.instance.HttpAsyncCall(req);
	}

	public void RequestUnequipMinimon()
	{
		REQ_V230_UnequipMinimon req = new REQ_V230_UnequipMinimon();
		req.minimonDescId = _minimonId;
		NetworkController.instance.HttpAsyncCall(req);
	}

	/// <summary>
	/// Owned and equipped sends unequip. Owned and unequipped sends equip, unless the minimon is
	/// super, which shows a dialog instead. Not owned closes the popup.
	/// </summary>
	public void OnButtonEquipClicked()
	{
		if (_isGot)
		{
			if (_isEquiped)
			{
				RequestUnequipMinimon();
			}
			else
			{
				if (_isSuper == false)
				{
					RequeastEquipMinimon();
				}
				else
				{
					LPCommonDialog.ShowOkay(Localization.Get("lb_evolution_popup_superbrown"));
					return;
				}
			}
		}
		else
		{
			OnClosePopupButtonClicked();
		}
	}

	/// <summary>
	/// Taps are ignored while a network response is pending, which avoids sending duplicate claims.
	/// The sound plays before the ready check.
	/// </summary>
	public void OnButtonProductClicked()
	{
		if( NetworkController.isWaitingForResponse )
			return;
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		
		// This uses the same ready threshold as the ready branch of UpdateProductTime. A heart
		// product is refused while the heart count is 5 or more.
		if (_productTime != 0 && LPCommon.instance.curTime >= _lastProductTime + _productTime)
		{
			if (_productIndex == 2)
			{
				if (LPCommon.instance.heartCount < 5)
				{
					OnMinimonProduct(_minimonId);
				}
				else
				{
					LPCommonDialog.ShowOkay(Localization.Get("lb_hearts_already_full"));
					return;
				}
			}
			else
			{
				OnMinimonProduct(_minimonId);
			}
		}
	}

	public void OnButtonEvolutionClicked()
	{
		Logger.Log("OnButtonEvolutionClicked");

		// Ids below 3 get the not-found dialog. When the evolution list is available, its opener
		// is registered before the close call. Otherwise a dialog explains why, checking max, then
		// super, then next-max, then grade. A null entry shows nothing.
		if (_minimonId >= 3)
		{
			LPGameData.MinimonInfo info = LPGameData.instance.GetMinimon(_minimonId);

			if (info != null)
			{
				if (info.bCanEvolve == true)
				{
					SetDelegate(() =>
					{
						LobbyUIControl.instance._popupMgr.ShowEvolutionListPopup(_minimonId);
					});

					OnClosePopupButtonClicked();
				}
				else
				{
					LPGameData.MinimonInfo info2 = LPGameData.instance.GetMinimon(_minimonId);

					if (info2 != null)
					{
						if (info2.bMax == true)
						{
							LPCommonDialog.ShowOkay(Localization.Get("lb_evolution_popup_maxequip"));
						}
						else
						{
							if (info2.isSuper > 0)
							{
								LPCommonDialog.ShowOkay(Localization.Get("lb_evolution_popup_superbrown"));
							}
							else
							{
								if (info2.isNextMax > 0)
								{
									LPCommonDialog.ShowOkay(string.Format(Localization.Get("lb_evolution_popup_maxthing"), info.grade.ToString()));
								}
								else
								{
									LPCommonDialog.ShowOkay(string.Format(Localization.Get("lb_evolution_popup_grade"), info.grade.ToString()));
								}
							}
						}
					}
				}
			}
		}
		else
		{
			LPCommonDialog.ShowOkay(Localization.Get("lb_minimon_not_found"), null, null);
		}
	}

	public void OnMinimonProduct(int index)
	{
		REQ_V220_MinimonProductionSkillUse msg = new REQ_V220_MinimonProductionSkillUse();
		msg.minimonDescId = index;
		NetworkController.instance.HttpAsyncCall(msg);
	}

	/// <summary>
	/// SetInfo runs first so that the reloaded production time and product index apply before the
	/// effect reads _productIndex and the product texture.
	/// </summary>
	public void OnMinimonProductionSkillUse(RES_V220_MinimonProductionSkillUse msg)
	{
		SetInfo(msg.minimonDescId);
		ShowProductEffect(msg.rewardAmount);
	}

	/// <summary>
	/// The amount label is filled only for non-heart products. The coroutine is stopped and
	/// restarted by name, so a repeated claim restarts the animation from the beginning.
	/// </summary>
	public void ShowProductEffect(int count)
	{
		_animProductEffect.gameObject.SetActive(true);
		_spriteProductEffect.mainTexture = _spriteProduct.mainTexture;
		
		_spriteProductEffect.MakePixelPerfect();
		_spriteProductEffect.transform.localScale = new Vector2(0.5f, 0.5f);

		if (_productIndex != 2)
			_labelProductEffect.text = string.Format("+{0}", count);
		else
			_labelProductEffect.text = string.Empty;

		StopCoroutine("_showProductEffect");
		StartCoroutine("_showProductEffect");
	}

	/// <summary>
	/// One frame passes before the layout is worked out. With an amount shown, an icon 100 wide
	/// moves to x -25 and the label moves right by half its width, so the two sit side by side. The
	/// object is hidden once the clip's length has elapsed.
	/// </summary>
	IEnumerator _showProductEffect()
	{
		yield return null;

		if (_labelProductEffect.text != string.Empty)
		{
			_labelProductEffect.AssumeNaturalSize();
			_spriteProductEffect.transform.localPosition = new Vector2(-_spriteProductEffect.width / 4f, 0);
			_labelProductEffect.transform.localPosition = new Vector2(_labelProductEffect.width / 2f, 0);
		}
		else
		{
			_spriteProductEffect.transform.localPosition = new Vector2(0, 0);
		}

		_animProductEffect.Play("minimon_product_once");

		yield return new WaitForSeconds(_animProductEffect["minimon_product_once"].length);

		_animProductEffect.gameObject.SetActive(false);
	}
}
