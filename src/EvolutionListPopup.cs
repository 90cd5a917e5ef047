using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 진화 리스트 팝업
/// 미니몬을 진화 시키는 팝업이다.
/// 선택된 미니몬들(_selectedMinimons), 진화에 필요한 재료(_ingredients),
/// 보유하고 있는 미니몬 리스트를 스크롤 형식(_dragPanel)으로 보여준다.
/// </summary>
public class EvolutionListPopup : LPCommonPopup
{
	[SerializeField] //진화에 선택된 미니몬들
	EvolutionMinimon[] _selectedMinimons;
	[SerializeField] //진화에 필요한 재료들
	EvolutionIngredient[] _ingredients;
	[SerializeField] //보유하고 있는 미니몬을 보여주기 위한 리스트
	UIDraggablePanel2 _dragPanel;
	[SerializeField] //진화시킬 미니몬 이미지
	UITexture _minimon;
	[SerializeField] //진화시킬 미니몬의 별 표시 이미지
	UISprite _stars;
	[SerializeField] //선택 안내 텍스트
	UILabel _labelDesc;
	[SerializeField] //필요로 하는 재화(루비/코인)
	UISprite[] _imageCurrency;
	[SerializeField] //재화 버튼의 텍스트(평상시/부족시)
	UILabel _labelButton;
	[SerializeField] //보유 재화량
	UILabel _labelCurrent;
	[SerializeField] //필요 재화량
	UILabel _labelCost;
	[SerializeField] //배경 이미지
	UITexture _textureBG;
	[SerializeField] //다음 등급이 없음을 표시하는 게임 오브젝트
	GameObject _goNextMax;
	private int _minimonID = 0; //진화시킬 미니몬 ID
	private List<uint> _lstSelected = new List<uint>(); //선택된 미니몬 리스트
	private int _selectableCount = 0; //선택할 수 있는 남은 미니몬의 개수
	private int _cost = 0; //필요 재화량
	private bool _isRuby = false; //재화가 코인인지 루비인지 체크하는 것으로 true이면 루비
	private bool _isNextMax = false; //진화하려는 미니몬의 다음등급이 최고 등급인지 체크하는 것으로 true이면 최고등급
	private bool _byAsset = false; //진화 시 진화 재료가 아니라 금액으로 진화 했는지 체크하는 것으로 true이면 금액으로 진화
	[SerializeField] //리스트에 보여지는 미니몬 목록
	private List<EvloutionItem> _lstEvloutionItem = new List<EvloutionItem>();

	public void OnDestroy()
	{
		// RemoveAll goes through _dragPanel, so this must run before the field is cleared below.
		DestroyItem();

		_dragPanel = null;
		_minimon = null;
		_stars = null;
		_selectedMinimons = null;
		_ingredients = null;
		_imageCurrency = null;
		_labelDesc = null;
		_labelButton = null;
		_labelCurrent = null;
		_labelCost = null;
		_textureBG.mainTexture = null;
		_textureBG = null;
		_goNextMax = null;

		if (_lstSelected != null)
		{
			_lstSelected.Clear();
			_lstSelected = null;
		}

		if (_lstEvloutionItem != null)
		{
			_lstEvloutionItem.Clear();
			_lstEvloutionItem = null;
		}
		base.OnDestroy();
	}

	private void DestroyItem()
	{
		this._dragPanel.RemoveAll();
	}

	public void Start()
	{
		// The background is loaded only when the scene left the slot empty. OnDestroy clears it
		// again.
		if (_textureBG.mainTexture == null)
		{
			_textureBG.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.IMAGEDATA, "New_Minimon_Bg_full") as Texture2D;
		}

	}

	public override void OnClosePopupButtonClicked()
	{
		base.OnClosePopupButtonClicked();

		// Stage contents come back only when no minimon list popup is still showing. The stage
		// controller may not exist in this scene.
		if (!LobbyUIControl.instance._popupMgr.isMinimonListPopupShown && HorizontalStageController.instance)
		{
			HorizontalStageController.instance.ShowContents(true);
		}
	}

	/// <summary>
	/// 진화 리스트 팝업 정보 설정
	/// </summary>
	public void SetInfo(int minimonID)
	{
		// Order matters here. UpdateDestMinimon sets _selectableCount, which UpdateSelectedMinimon
		// reads. UpdateMinimonList fills the list whose Count is passed to Init below. Clearing
		// _lstSelected first makes every slot start empty.
		this._minimonID = minimonID;
		this._lstSelected.Clear();

		LPGameData.MinimonInfo info = LPGameData.instance.GetMinimon(this._minimonID);
		UpdateDestMinimon(info);
		UpdateMinimonList(info);
		UpdateCost(info);
		UpdateSelectedMinimon();
		UpdateIngredients(_minimonID);
		// Old list items are removed before Init rebuilds them for the new list.
		DestroyItem();

		// panel depth와 clip region 조정
		this._dragPanel.panel.depth = this._panel.depth + 1;
		// Only the clip height (w) is forced to 550; the clip's x, y and width keep their scene
		// values.
		Vector4 cr = this._dragPanel.panel.baseClipRegion;
		cr.w = 550f;
		this._dragPanel.panel.baseClipRegion = cr;

		// 똑같이 패널을 사용하지만 다른 것을 사용할 경우 데이터가 남아있는 경우가 있으므로 둘 위치 조절
		_dragPanel.transform.localPosition = new Vector3(5f, -277f, 0);
		_dragPanel.panel.clipOffset = new Vector2(0, 12);

		_dragPanel.Init(_lstEvloutionItem.Count, new UIDraggablePanel2.ChangeIndexDelegate((item, index) =>
		{
			// The panel may ask for an index outside the list; such calls are skipped.
			if (index >= 0 && index < _lstEvloutionItem.Count)
			{
				EvolutionListItem uiItem = item as EvolutionListItem;
				uiItem.SetInfo(_lstEvloutionItem[index], this);
			}
		}), null);
	}

	/// <summary>
	/// 진화시킬 미니몬 데이터 초기화
	/// </summary>
	public void UpdateDestMinimon(LPGameData.MinimonInfo info)
	{
		if (info != null)
		{
			//진화시킬 미니몬 선택 가능 개수 설정 (진화시킬 미니몬의 등급을 뜻한다.)
			_selectableCount = info.grade;

			//이미지 설정
			_minimon.mainTexture = LPGameData.instance.GetMinimonTexture(string.Format("m_{0:000}_Normal", info.id));
			_minimon.MakePixelPerfect();

			//별 표시 설정
			if (info.grade <= 1)
			{
				_stars.spriteName = "Minimon_GradeStar";
			}
			else
			{
				_stars.spriteName = string.Format("Minimon_GradeStar_{0}", Mathf.Min(info.grade, 5));
			}
			_stars.MakePixelPerfect();
		}
		else
		{
			_selectableCount = 0;

			_minimon.mainTexture = LPGameData.instance.GetMinimonTexture("NONE");

			_stars.spriteName = "Minimon_GradeStar";
			_stars.MakePixelPerfect();

			Logger.Log.Invoke("MinimonInfo is null!!!");
		}
	}

	/// <summary>
	/// 미니몬 리스트 초기화
	/// </summary>
	public void UpdateMinimonList(LPGameData.MinimonInfo info)
	{
		// With no minimon data this returns before the clear, so _lstEvloutionItem keeps its
		// previous contents.
		if (LPGameData.instance._dicMinimonInfo == null || LPGameData.instance._dicMinimonInfo.Count == 0)
		{
			return;
		}

		_lstEvloutionItem.Clear();

		if (info == null)
		{
			Logger.Log.Invoke("MinimonInfo is null!!!");
			return;
		}

		// When the next grade is the highest, only super minimons of the same grade plus the
		// target itself are offered, padded to 4 rows. Otherwise every owned minimon of that grade
		// is offered, padded to 8. Keys below 3 are never listed.
		_isNextMax = info.isNextMax > 0 ? true : false;

		int count = 0;
		if (info.isNextMax > 0)
		{
			_goNextMax.SetActive(true);
			foreach (var key in LPGameData.instance._dicMinimonInfo.Keys)
			{
				if (key >= 3)
				{
					LPGameData.MinimonInfo data = LPGameData.instance._dicMinimonInfo[key];
					//가지고 있는 수가 1개 이상인 미니몬만 추가
					//grade는 선택한 미니몬의 것을 사용한다.
					if (data != null && LPGameData.instance._dicMinimonInfo[key].stackCount > 0 && info.grade == data.grade)
					{
						//현재 미니몬 중 진화시킬 미니몬인 경우 재료로 쓸 수 없으므로 갯수를 1 줄인다.
						if (data.id == info.id)
						{
							// The target cannot be its own material, so one copy is held back.
							// With stackCount 1 the target is still listed, with 0 usable.
							_lstEvloutionItem.Add(new EvloutionItem(data.id, data.grade, data.isSuper, data.stackCount - 1));
						}
						else if (data.isSuper > 0)
						{
							_lstEvloutionItem.Add(new EvloutionItem(data.id, data.grade, data.isSuper, data.stackCount));
						}
					}
				}
			}
			count = 4;
		}
		else
		{
			_goNextMax.SetActive(false);
			foreach (var key in LPGameData.instance._dicMinimonInfo.Keys)
			{
				if (key >= 3)
				{
					LPGameData.MinimonInfo data = LPGameData.instance._dicMinimonInfo[key];
					//가지고 있는 수가 1개 이상인 미니몬만 추가
					//grade는 선택한 미니몬의 것을 사용한다.
					if (data != null && LPGameData.instance._dicMinimonInfo[key].stackCount > 0 && info.grade == data.grade)
					{
						if (data.id != info.id)
						{
							_lstEvloutionItem.Add(new EvloutionItem(data.id, data.grade, data.isSuper, data.stackCount));
						}
						else //현재 미니몬 중 진화시킬 미니몬인 경우 재료로 쓸 수 없으므로 갯수를 1 줄인다.
						{
							_lstEvloutionItem.Add(new EvloutionItem(data.id, data.grade, data.isSuper, data.stackCount - 1));
						}
					}
				}
			}
			count = 8;
		}

		// Example: 3 real entries with count 8 give 5 placeholders with id 0. With more entries
		// than count, nothing is added.
		int empty = count - _lstEvloutionItem.Count;
		if (empty > 0)
		{
			for (int i = 0; i < empty; i++)
			{
				_lstEvloutionItem.Add(new EvloutionItem(0, 0, 0, 0));
			}
		}

		// Super minimons sort first, and within each group higher ids come first.
		_lstEvloutionItem.Sort(CompareFunc);
	}

	/// <summary>
	/// 보유 루비량 설정
	/// </summary>
	public void SetRuby(int ruby)
	{
		// The label shows only the currency the cost is in; an update for the other currency is
		// ignored.
		if (_isRuby)
		{
			_labelCurrent.text = ruby.ToString();
		}
	}

	/// <summary>
	/// 보유 코인량 설정
	/// </summary>
	public void SetFriendCoin(int coin)
	{
		if (!_isRuby)
		{
			_labelCurrent.text = coin.ToString();
		}
	}

	/// <summary>
	/// 진화에 필요한 재화량 초기화
	/// </summary>
	public void UpdateCost(LPGameData.MinimonInfo minimonInfo)
	{
		// Reset first, so a missing minimon or cost entry leaves blank icons and "0" labels with
		// coin mode.
		_imageCurrency[0].spriteName = string.Empty;
		_imageCurrency[1].spriteName = string.Empty;

		_labelButton.text = string.Empty;
		_labelCurrent.text = "0";
		_labelCost.text = "0";
		_isRuby = false;

		if (minimonInfo != null)
		{
			LPGameData.EvolutionCostInfo costInfo = LPGameData.instance.GetEvolutionCost(minimonInfo.grade);
			if (costInfo != null)
			{
				//재화 설정
				if (costInfo.ruby > costInfo.coin)
				{
					_imageCurrency[0].spriteName = "basic_ui_board_bt_icon_ruby";
					_imageCurrency[0].MakePixelPerfect();
					_imageCurrency[0].transform.localScale = Vector3.one;

					_imageCurrency[1].spriteName = "basic_ui_board_bt_icon_ruby";
					_imageCurrency[1].MakePixelPerfect();
					_imageCurrency[1].transform.localScale = Vector3.one;

					_labelButton.text = Localization.Get("lb_evolution_ruby");
					_labelCurrent.text = LPCommon.instance.ruby.ToString();
					_labelCost.text = string.Format("x{0}", costInfo.ruby.ToString());
					_isRuby = true;
					_cost = costInfo.ruby;
				}
				else
				{
					_imageCurrency[0].spriteName = "freindcoin_bonusmessage";
					_imageCurrency[0].MakePixelPerfect();
					// The coin sprite is drawn at 0.7 scale; ruby stays at 1.
					_imageCurrency[0].transform.localScale = Vector3.one * 0.7f;

					_imageCurrency[1].spriteName = "freindcoin_bonusmessage";
					_imageCurrency[1].MakePixelPerfect();
					_imageCurrency[1].transform.localScale = Vector3.one * 0.7f;

					_labelButton.text = Localization.Get("lb_evolution_coin");
					_labelCurrent.text = LPCommon.instance.friendCoin.ToString();
					_labelCost.text = string.Format("x{0}", costInfo.coin.ToString());
					_cost = costInfo.coin;

				}
			}
		}
	}

	/// <summary>
	/// 선택된 미니몬 데이터 초기화
	/// 진화 재료들의 모습을 보여준다.
	/// 이미지, 별 표시, 보너스 등급 등. 데이터가 없으면 회색으로 표시한다.
	/// </summary>
	public void UpdateSelectedMinimon()
	{
		Logger.Log.Invoke("UpdateSelectedMinimon");
		int count = 0;

		// 개수에 맞는 메시지 보여줌.
		if (_lstSelected.Count == _selectableCount)
		{
			_labelDesc.text = Localization.Get("lb_evolution_title2");
		}
		else
		{
			_labelDesc.text = string.Format(Localization.Get("lb_evolution_title1"), _selectableCount);
		}

		foreach (var obj in _selectedMinimons)
		{
			if (count < _selectableCount)
			{
				obj.gameObject.SetActive(true);
				Logger.Log.Invoke("_lstSelected.Count : " + _lstSelected.Count);
				if (count < _lstSelected.Count)
				{
					obj.SetMinimon((int)_lstSelected[count], this, false);
				}
				else
				{
					obj.SetMinimon(0, this, false);
				}
			}
			else
			{
				obj.gameObject.SetActive(false);
			}
			count += 1;
		}
	}

	/// <summary>
	/// 진화에 필요한 재료들의 정보 설정
	/// </summary>
	public void UpdateIngredients(int minimonID)
	{
		// Every slot is cleared first, so slots the new recipe does not use show empty. The recipe
		// must not have more entries than _ingredients has slots.
		foreach (var obj in _ingredients)
		{
			obj.SetIngredient(0, 0, null);
		}

		LPGameData.EvolutionInfo evolutionInfo = LPGameData.instance.GetEvolutionInfo(minimonID);
		if (evolutionInfo != null)
		{
			int i = 0;
			foreach (var key in evolutionInfo.dictIngredient.Keys)
			{
				_ingredients[i].SetIngredient(key, evolutionInfo.dictIngredient[key], this);
				i += 1;
			}
		}
	}

	/// <summary>
	/// 미니몬 정렬 함수
	/// </summary>
	public int CompareFunc(EvloutionItem a, EvloutionItem b)
	{
		if (a != b && a != null && b != null)
		{
			if (a.isSuper && !b.isSuper)
			{
				return -1;
			}
			if (!a.isSuper && b.isSuper)
			{
				return 1;
			}
			if (a.id > b.id)
			{
				return -1;
			}
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// 미니몬 리스트 업데이트
	/// </summary>
	public void UpdateMinimon()
	{
		_dragPanel.UpdateItem();
	}

	/// <summary>
	/// 선택된 버튼을 눌렀을 때의 이벤트 처리
	/// </summary>
	public void OnButtonSelectClicked(int minmonID)
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		Logger.Log.Invoke("OnButtonSelectClicked : " + minmonID);

		//선택 완료 된 경우 추가로 작업하지 않는다.
		if (_lstSelected.Count >= _selectableCount)
		{
			Logger.Log.Invoke("Full selected.");
			return;
		}

		//보유 수량을 늘린다.
		bool result = false;
		foreach (var item in _lstEvloutionItem)
		{
			// Only the first entry with this id is tried. When Equip returns false, nothing is
			// recorded.
			if (item.id == minmonID)
			{
				result = item.Equip();
				break;
			}
		}

		if (result)
		{
			//리스트에 선택된 미니몬 ID 추가
			_lstSelected.Add((UInt32)minmonID);

			//선택된 미니몬 리스트 갱신
			UpdateSelectedMinimon();

			//미니몬 리스트 갱신
			UpdateMinimon();
		}
	}

	/// <summary>
	/// 취소 버튼을 눌렀을 때의 이벤트 처리
	/// </summary>
	public void OnButtonCancelClicked(int index)
	{
		Logger.Log.Invoke("OnButtonCancelClicked : " + index);
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);

		//잘못된 인덱스가 넘어온 경우
		if (_lstSelected.Count <= index)
		{
			return;
		}

		int minmonId = (int)_lstSelected[index];

		//보유 수량을 줄인다.
		bool result = false;
		foreach (var item in _lstEvloutionItem)
		{
			if (item.id == minmonId)
			{
				result = item.Unequip();
				break;
			}
		}

		//수량 정보 업데이트에 성공한 경우만 추가 작업을 한다.
		if (result)
		{
			//리스트에 선택된 미니몬 ID 제거
			_lstSelected.RemoveAt(index);

			//선택된 미니몬 리스트 갱신
			UpdateSelectedMinimon();

			//미니몬 리스트 갱신
			UpdateMinimon();
		}
	}

	/// <summary>
	/// 재화 버튼을 눌렀을 때의 이벤트 처리
	/// </summary>
	public void OnButtonCurrencyClicked()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		if (_isRuby)
		{
			// This guard keeps a second ruby shop request from starting while the shop is open.
			if (LobbyUIControl.instance._popupMgr.isRubyShopPopupShown)
			{
				return;
			}

			LobbyUIControl.instance.SetEnableInput(false);
			REQ_V280_RubyGoodsList req = new REQ_V280_RubyGoodsList();
			NetworkController.instance.HttpAsyncCall(req, false, false, false, false);
		}
		else
		{
			LineSDKController.instance.ShowBoardWithTermId("LGLP2_coin_gacha", Localization.Get("lobby_help"));
		}
	}

	/// <summary>
	/// 진화 버튼을 눌렀을 때의 이벤트 처리(진화 재료)
	/// </summary>
	public void OnButtonEvolutionByIngredient()
	{
		//개수에 맞는 미니몬이 선택 되어 있는지 체크
		//개수에 맞는 미니몬이 선택되어 있지 않은 경우 오케이팝업으로 메시지 출력
		if (_selectableCount != _lstSelected.Count)
		{
			LPCommonDialog.ShowOkay(string.Format(Localization.Get("lb_evolution_title1"), _selectableCount), null, null, false);
			return;
		}

		LobbyUIControl.instance.SetEnableInput(false);

		// _byAsset is remembered so OnCollectEventUserInfo logs the payment type that was actually
		// used.
		_byAsset = false;
		REQ_V300_MinimonEvolution req = new REQ_V300_MinimonEvolution();
		req.byAsset = _byAsset;
		req.targetId = (UInt32)_minimonID;
		req.ingrMinimonIds.AddRange(_lstSelected);
		NetworkController.instance.HttpAsyncCall(req, false, false, false, false);
	}

	/// <summary>
	/// 진화 버튼을 눌렀을 때의 사운드 출력
	/// </summary>
	public void OnButtonEvolutionSound()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
	}


	/// <summary>
	/// 진화 버튼을 눌렀을 때의 이벤트 처리(재화)
	/// </summary>
	public void OnButtonEvolutionByCurrency()
	{
		//개수에 맞는 미니몬이 선택 되어 있는지 체크
		//개수에 맞는 미니몬이 선택되어 있지 않은 경우 오케이팝업으로 메시지 출력
		if (_selectableCount != _lstSelected.Count)
		{
			LPCommonDialog.ShowOkay(string.Format(Localization.Get("lb_evolution_title1"), _selectableCount), null, null, false);
			return;
		}

		//재화 부족시
		if (_isRuby)
		{
			if (LPCommon.instance.ruby < _cost)
			{
				LPCommonDialog.ShowOkay(Localization.Get("lobby_shortage_of_ruby"), () =>
				{
					//씬이 다른 경우 진행 중단
					if (NewLobbyControl.instance)
					{
						NewLobbyControl.instance._chapterPopup.ShowRubyShop();
					}
				}, null, false);

				return;
			}
		}
		else
		{
			if (LPCommon.instance.friendCoin < _cost)
			{
				LPCommonDialog.ShowOkay(Localization.Get("lobby_shortage_of_coin"), null, null, false);
				return;
			}
		}

		LobbyUIControl.instance.SetEnableInput(false);

		_byAsset = true;
		REQ_V300_MinimonEvolution req = new REQ_V300_MinimonEvolution();
		req.byAsset = _byAsset;
		req.targetId = (UInt32)_minimonID;
		req.ingrMinimonIds.AddRange(_lstSelected);
		NetworkController.instance.HttpAsyncCall(req, false, false, false, false);
	}

	/// <summary>
	/// 진화에 필요한 재료를 눌렀을 때 이벤트 처리
	/// </summary>
	public void OnButtonIngredient(int ingredientID)
	{
		Logger.Log.Invoke("OnButtonIngredient = " + ingredientID);
	}

	/// <summary>
	/// 특정 재료가 있는 레벨이 어떤 것들이 있는지 얻어왔을 때의 처리
	/// (RES_SpecificIngredientContainsLevelIds 구조체)
	/// </summary>
	public void OnSpecificIngredientContainsLevelIds(RES_SpecificIngredientContainsLevelIds msg)
	{
		//레벨이 있는 경우
		if (msg.ids.Count > 0)
		{
			LPCommonDialog.ShowOkay(Localization.Get("lb_evolution_popup_notenough2"), () =>
			{
				//콜백 뒤에 RES_SpecificIngredientContainsLevelIds 구조체를 처리해줄 함수를 설정한다.
				SetDelegate(() =>
				{
					//팝업이 열려있는 경우만 처리
					if (LobbyUIControl.instance._popupMgr.isMinimonListPopupShown)
					{
						LobbyUIControl.instance._popupMgr.minimonListPopup.OnSpecificIngredientContainsLevelIds(msg);
					}
				}, false);

				OnClosePopupButtonClicked();
			}, null, false);
		}
		else
		{
			LPCommonDialog.ShowOkay(Localization.Get("lb_evolution_popup_notenough3"), null, null, false);
		}
	}

	public int GetMinimonID()
	{
		return _minimonID;
	}

	public void OnCollectEventUserInfo(RES_V300_MinimonEvolution msg)
	{
		// An unknown result id logs an empty name.
		string resultMinimonName = LPGameData.instance._dicMinimonInfo.ContainsKey((int)msg.resultMinimonId) ? LPGameData.instance._dicMinimonInfo[(int)msg.resultMinimonId].name : string.Empty;
		if (_byAsset)
		{
			// Example: ruby 30 and cost 10 log "-10" and "20".
			int remainCost = _isRuby ? LPCommon.instance.ruby - _cost : LPCommon.instance.friendCoin - _cost;

			GrowthyController.MinimonInfoEvent(_isRuby ? 7 : 8, resultMinimonName);
			GrowthyController.EvolveMinimons(_isRuby ? 1 : 3, (-_cost).ToString(), remainCost.ToString(), resultMinimonName);
		}
		else //_byAsset = false
		{
			//진화에 필요한 재료 가져오기
			LPGameData.EvolutionInfo evolutionInfo = LPGameData.instance.GetEvolutionInfo(_minimonID);
			if (evolutionInfo != null)
			{
				foreach (var ingrNo in evolutionInfo.dictIngredient.Keys)
				{
					// Ingredient amounts are logged as negatives, one event per recipe entry.
					GrowthyController.IngredientEvent(LPCommon.instance.playingLevel, ingrNo, -evolutionInfo.dictIngredient[ingrNo], string.Empty);
				}
			}
			GrowthyController.MinimonInfoEvent(9, resultMinimonName);
		}

		LobbyUIControl.instance._popupMgr.ShowEvolutionResultPopup(_minimonID, msg, null);
	}

	public void OnButtonHelp()
	{
		LineSDKController.instance.ShowBoardWithTermId("LGLP2_evolution", Localization.Get("lobby_help"));
	}
}
