/*
 * Shows a popup offering to buy a continue item for rubies when a stage fails. InitPopup reads the
 * server's goods for one item type, sets the itemType property to pick the icon and lay out one to
 * three item slots, shows the normal or sale price (kept in _demandPrice), and enables both
 * buttons. SetMissionItem separately fills the objective area under _anchor. Continue checks
 * rubies against _demandPrice and, through a yes/no dialog, sends the purchase and raises the
 * local instant-item count; stop either requests a ruby promotion or closes with the stage's
 * MissionFail as delegate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ContinuePopup : LPCommonPopup
{
	#region Variables
	[SerializeField]
	private GameObject _sale;
	[SerializeField]
	private GameObject _normal;
	[SerializeField]
	private Transform _transformItems;
	[SerializeField]
	private Transform _transformPrice;
	[SerializeField]
	private UIButton _buttonContinue;
	[SerializeField]
	private UIButton _buttonStop;
	[SerializeField]
	private UISprite _spriteContinue;
	[SerializeField]
	private BoxCollider _colliderContinue;
	[SerializeField]
	private GameObject _missionItem;
	[SerializeField]
	private UILabel _labelMessage;
	[SerializeField]
	private UILabel _labelScore;
	[SerializeField]
	private UILabel _labelDest;
	[SerializeField]
	private UILabel _rubyCnt;
	[SerializeField]
	private Transform _anchor;
	[SerializeField]
	private UILabel _itemPrice;
	[SerializeField]
	private UILabel _prevItemPrice;
	[SerializeField]
	private UILabel _newItemPrice;
	[SerializeField]
	private GameObject _goBrown;
	[SerializeField]
	private GameObject _goThief;
	[SerializeField]
	private GameObject _goThiefEvent;
	[SerializeField]
	private UILabel _labelThief;
	[SerializeField]
	private UILabel _labelThiefEvent;
	/// <summary>
	/// Amount checked against the player's rubies before buying: the discounted price when
	/// SetItemPrice got one, otherwise the list price.
	/// </summary>
	private int _demandPrice;
	/// <summary>
	/// Number of continues taken: OnContinue adds one and OnButtonClickedStop resets it to zero.
	/// </summary>
	public int _continueCnt;

	/// <summary>
	/// Mission item instances spawned by SetMissionItem; RemoveMissionItem destroys their
	/// GameObjects and empties the list.
	/// </summary>
	private List<MissionItem> _lstMission = new List<MissionItem>();
	private ItemType _itemType = ItemType.IT_FAILMOVE;

	[SerializeField]
	private UISprite _itemImage;
	[SerializeField]
	private GameObject[] _items;
	[SerializeField]
	private GameObject _rainbowSingle;
	[SerializeField]
	private GameObject _rainbowDouble;

	/// <summary>
	/// Goods number and the two event ids are copied from the server response in InitPopup and sent
	/// back unchanged in RequestBuyGameGoodsInGame.
	/// </summary>
	public int _goodsNo;

	private string _discountEventId = string.Empty;
	private string _bonusEventId = string.Empty;
	#endregion

	public string rubyCnt
	{
		get { return _rubyCnt.text; }
		set { _rubyCnt.text = value; }
	}

	/// <summary>
	/// A discountedPrice of zero means no sale and shows the normal panel. Otherwise the sale panel
	/// shows both prices, e.g. price 10 and discountedPrice 7 show 10 as the old price and 7 as the
	/// new one, and _demandPrice becomes 7.
	/// </summary>
	public void SetItemPrice(uint price, uint discountedPrice = 0)
	{
		if (discountedPrice != 0)
		{
			_sale.SetActive(true);
			_normal.SetActive(false);

			_newItemPrice.text = discountedPrice.ToString();
			_prevItemPrice.text = price.ToString();
			_demandPrice = (int)discountedPrice;
		}
		else
		{
			_sale.SetActive(false);
			_normal.SetActive(true);

			_itemPrice.text = price.ToString();
			_demandPrice = (int)price;
		}
	}

	/// <summary>
	/// The setter first picks the icon by item family, then uses the raw numeric value to choose
	/// the slot layout and button width.
	/// </summary>
	public int itemType
	{
		get { return (int)_itemType; }
		set {
			Logger.Log(string.Format("ItemType = {0}", (ItemType)value));
				
			_itemType = (ItemType)value;
			// Each base type shares its icon with three package types; any value not listed keeps
			// the previous sprite name.
			switch (_itemType)
			{
				case ItemType.IT_FAILMOVE:
				case ItemType.IT_FAILMOVE_PKG_01:
				case ItemType.IT_FAILMOVE_PKG_04:
				case ItemType.IT_FAILMOVE_PKG_07:
					_itemImage.spriteName = "item_move_5";
					break;
				case ItemType.IT_FAILBOMB:
				case ItemType.IT_FAILMOVE_PKG_02:
				case ItemType.IT_FAILMOVE_PKG_05:
				case ItemType.IT_FAILMOVE_PKG_08:
					_itemImage.spriteName = "item_bomb_5";
					break;
				case ItemType.IT_FAILMOVE_BOMB:
				case ItemType.IT_FAILMOVE_PKG_03:
				case ItemType.IT_FAILMOVE_PKG_06:
				case ItemType.IT_FAILMOVE_PKG_09:
					_itemImage.spriteName = "item_movebomb_5";
					break;
			}

			_itemImage.MakePixelPerfect();

			// Only the first slot's scale is set here; the other slots keep whatever scale they
			// already have.
			_items[0].transform.localScale = Vector3.one * 0.7f;

			// The getter returns the value just stored. Values above 22 show three slots at x -80,
			// 0 and 80, with the double rainbow above 25 and the single one otherwise. Values 20
			// to 22 show two slots at ±40, and lower values show one slot centred.
			if(itemType > 22)
			{
				_items[0].SetActive(true);
				_items[1].SetActive(true);
				_items[2].SetActive(true);

				_items[0].transform.localPosition = new Vector3(-80.0f, 0.0f, 0.0f);
				_items[1].transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				_items[2].transform.localPosition = new Vector3(80.0f, 0.0f, 0.0f);
				
				if(itemType > 25)
				{
					_rainbowSingle.SetActive(false);
					_rainbowDouble.SetActive(true);
				}
				else
				{
					_rainbowSingle.SetActive(true);
					_rainbowDouble.SetActive(false);
				}
			}
			else if(itemType >= 20)
			{
				_items[0].SetActive(true);
				_items[1].SetActive(true);
				_items[2].SetActive(false);
				
				_items[0].transform.localPosition = new Vector3(-40.0f, 0.0f, 0.0f);
				_items[1].transform.localPosition = new Vector3(40.0f, 0.0f, 0.0f);
			}
			else
			{
				_items[0].SetActive(true);
				_items[1].SetActive(false);
				_items[2].SetActive(false);

				_items[0].transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			}

			// The three-slot layout widens the continue sprite from 340 to 440 and moves the items
			// and the price further apart to fit.
			if(itemType > 22)
			{
				_spriteContinue.width = 440;
				_transformItems.localPosition = new Vector3(-70.0f, 0.0f, 0.0f);
				_transformPrice.localPosition = new Vector3(120.0f, 0.0f, 0.0f);
			}
			else
			{
				_spriteContinue.width = 340;
				_transformItems.localPosition = new Vector3(-67.0f, 0.0f, 0.0f);
				_transformPrice.localPosition = new Vector3(70.0f, 0.0f, 0.0f);
			}
		}
	}

	/// <summary>
	/// The ruby label is refreshed before the empty check. An empty goods list therefore leaves the
	/// price, buttons and message as they were, and only the first goods entry is ever used.
	/// </summary>
	public void InitPopup(RES_V130_GetGameGoodsListByItemType msg)
	{
		_rubyCnt.text = LPCommon.instance.ruby.ToString();

		if (msg.goods.Count == 0)
		{
			Logger.LogError("ContinuePopup.InitPopup : goods.count is 0!!!");
			return;
		}

		GAMEGOODS_V120 goods = msg.goods[0];
		// Must be set before the switch below, which reads the type back through the getter.
		itemType = (int)msg.itemType;
		_goodsNo = (int)goods.no;
		_discountEventId = msg.discountEventId;
		_bonusEventId = msg.bonusEventId;

		// 가격표시
		SetItemPrice(goods.price, goods.discountedPrice);
		
		// 버튼 활성화
		SetButtonEnable(true);

		// The bomb family gets the bombed message. Every other value, including ones not listed,
		// falls through to the no-move message.
		switch ((ItemType)itemType)
		{
			case ItemType.IT_FAILMOVE_PKG_02:
			case ItemType.IT_FAILMOVE_PKG_05:
			case ItemType.IT_FAILBOMB:
			case ItemType.IT_FAILMOVE_PKG_08:
				_labelMessage.text = Localization.Get("game_result_bombed");
				break;

			case ItemType.IT_FAILMOVE:
			case ItemType.IT_FAILMOVE_BOMB:
			case ItemType.IT_FAILMOVE_PKG_01:
			case ItemType.IT_FAILMOVE_PKG_03:
			case ItemType.IT_FAILMOVE_PKG_04:
			case ItemType.IT_FAILMOVE_PKG_06:
			case ItemType.IT_FAILMOVE_PKG_07:
			case ItemType.IT_FAILMOVE_PKG_09:
			default:
				_labelMessage.text = Localization.Get("game_result_nomove");
				break;
		}

		SetDelegate(null, false);
	}

	/// <summary>
	/// Spawned mission items are destroyed before the references are dropped, because
	/// RemoveMissionItem needs _lstMission. The list is nulled last, so any later RemoveMissionItem
	/// call returns at once.
	/// </summary>
	public override void OnDestroy()
	{
		base.OnDestroy();

		RemoveMissionItem();

		if (_items != null)
		{
			for (int i = 0; i < _items.Length; i++)
			{
				_items[i] = null;
			}

			_items = null;
		}

		_itemImage = null;
		_rainbowSingle = null;
		_rainbowDouble = null;
		_transformItems = null;
		_transformPrice = null;
		_sale = null;
		_normal = null;
		_rubyCnt = null;
		_missionItem = null;
		_labelScore = null;
		_labelDest = null;
		_anchor = null;
		_itemPrice  = null;
		_buttonContinue = null;
		_buttonStop = null;
		_spriteContinue = null;
		_colliderContinue = null;
		_labelMessage = null;
		_prevItemPrice = null;
		_newItemPrice = null;
		_goBrown = null;
		_goThief = null;
		_goThiefEvent = null;
		_labelThief  = null;
		_labelThiefEvent = null;

		_lstMission.Clear();
		_lstMission = null;
	}
	#region Override

	/// <summary>
	/// Entries whose objects were already destroyed compare equal to null under Unity's equality
	/// and are skipped.
	/// </summary>
	public void RemoveMissionItem()
	{
		if (_lstMission == null)
			return;

		foreach (MissionItem item in _lstMission)
		{
			if (item != null)
				Destroy(item.gameObject);
		}

		_lstMission.Clear();
	}

	/// <summary>
	/// Clears old items and shows the brown panel first. JellyClear spawns one item with no
	/// objective. With a list, ThiefClear shows a counter and other types spawn up to four items.
	/// With no list and a type value of 0, it shows the score against gradePointOne. Any other case
	/// keeps the labels' previous visibility.
	/// </summary>
	public void SetMissionItem(MissionType type, List<Mission.Objective> list)
	{
		RemoveMissionItem();

		_goBrown.SetActive(true);
		_goThief.SetActive(false);
		_goThiefEvent.SetActive(false);

		if (type == MissionType.JellyClear)
		{
			{
				_labelScore.gameObject.SetActive(false);
				_labelDest.gameObject.SetActive(false);
				// Created under the popup, then reparented to _anchor so the position and scale
				// below are relative to the anchor.
				GameObject obj = NGUITools.AddChild(_popup.gameObject, _missionItem);
				obj.transform.parent = _anchor;
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localScale = Vector3.one;

				MissionItem missionItem = obj.GetComponent<MissionItem>();
				missionItem.SetMissionInfo(type, null);
				_lstMission.Add(missionItem);
			}
		}
		else	if(list != null)
		{
			_labelScore.gameObject.SetActive(false);
			_labelDest.gameObject.SetActive(false);

			if(type == MissionType.ThiefClear)
			{
				_goBrown.SetActive(false);
				_goThief.SetActive(false);
				_goThiefEvent.SetActive(false);
				
				// Totals come from every objective, and the label shows initCnt - totalCnt over
				// initCnt. For example, counts 2 and 1 with initial counts 5 and 3 give "5/8".
				int totalCnt = 0;
				int initCnt = 0;
				foreach (Mission.Objective objective in list)
				{
					totalCnt += objective.count;
					initCnt += objective.initCount;
				}

				// The loop ends after its first pass, so only the first objective's category picks
				// the thief or event panel; other categories leave both hidden.
				foreach (Mission.Objective objective in list)
				{
					switch((ThiefCategory)objective.category)
					{
						case ThiefCategory.ThiefA:
						case ThiefCategory.ThiefB:
						case ThiefCategory.ThiefC:
							_goThief.SetActive(true);
							_labelThief.text = (initCnt - totalCnt) + "/" + initCnt;
							break;
						case ThiefCategory.ThiefD:
						case ThiefCategory.ThiefE:
						case ThiefCategory.ThiefF:
							_goThiefEvent.SetActive(true);
							_labelThiefEvent.text = (initCnt - totalCnt) + "/" + initCnt;
							break;
					}
					break;
				}
			}
			else
			{
				int dist = 0;
				int gap = 0;

				// gap is the x of the first item and dist the step between items. For example,
				// three objectives go to x -110, 0 and 110. Any other count leaves both at 0, so
				// the items stack at the anchor.
				int itemCount = list.Count;
				switch(itemCount)
				{
					case 1:
						gap = 0;
						dist = 0;
						break;
					case 2:
						gap = -60;
						dist = 120;
						break;
					case 3:
						gap = -110;
						dist = 110;
						break;
					case 4:
						gap = -135;
						dist = 90;
						break;
				}
				
				Vector3 pos = new Vector3(gap, 0.0f, 0.0f);

				int i = 0;
				foreach (Mission.Objective objective in list)
				{
					GameObject obj = NGUITools.AddChild(_popup.gameObject, _missionItem);
					obj.transform.parent = _anchor;
					obj.transform.localPosition = pos;
					obj.transform.localScale = Vector3.one;
					pos.x += dist;

					MissionItem missionItem = obj.GetComponent<MissionItem>();
					missionItem.SetMissionInfo(type, objective);

					_lstMission.Add(missionItem);
					i++;

					// 안전장치
					if (i == 4)
						break;
				}
			}
		}
		else if ((int)type == 0)
		{
			_labelScore.gameObject.SetActive(true);
			_labelDest.gameObject.SetActive(true);
	
			// Shows the live score next to the first grade threshold.
			_labelScore.text = Scoreboard.instance.score.ToString();
			_labelDest.text = "/" + Scoreboard.instance.gradePointOne.ToString();
		}
	}

	/// <summary>
	/// Having exactly _demandPrice rubies is enough. A shortage opens an OK dialog wired to
	/// OnRubyShopButtonClicked. Otherwise the price is inserted into the confirm text and
	/// RequestBuyGameGoodsInGame is passed as the dialog callback.
	/// </summary>
	public void OnButtonClickedPurchaseMove()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		if (LPCommon.instance.ruby < _demandPrice)
		{
			LPCommonDialog.ShowOkay(Localization.Get("lobby_shortage_of_ruby"), OnRubyShopButtonClicked);
			return;
		}

		LPCommonDialog.ShowYesNo(string.Format(Localization.Get("game_result_addmove"), _demandPrice.ToString()), RequestBuyGameGoodsInGame);
	}

	/// <summary>
	/// Does nothing once either button reference is null, as after OnDestroy.
	/// </summary>
	public void SetButtonEnable(bool enable)
	{
		if (_buttonContinue == null || _buttonStop == null)
			return;

		_buttonContinue.isEnabled = enable;
		_buttonStop.isEnabled = enable;
	}

	/// <summary>
	/// Coroutine used by OnRubyShopButtonClicked to turn the buttons back on after a delay.
	/// </summary>
	private IEnumerator _setButtonEnable(bool enable, float delay)
	{
		yield return new WaitForSeconds(delay);
		SetButtonEnable(enable);
	}

	/// <summary>
	/// If StageControl exists and has not shown the ruby promotion, only a promotion request is
	/// sent and the popup stays open. Otherwise MissionFail is set as the delegate and the popup
	/// closes.
	/// </summary>
	public void OnButtonClickedStop()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
		_continueCnt = 0;

		if (StageControl.instance && StageControl.instance.isShowRubyPromotionPopup == false)	// 다이얼리팝업 프로모션을 안 띄웠다면
		{
			REQ_RubyPromotionPopup msg = new REQ_RubyPromotionPopup();
			msg.userNo = LPCommon.instance.user._number;
			msg.promotionPopupType = 0;
			msg.messageSequence = 0;

			NetworkController.instance.HttpAsyncCall(msg, false, false, false, false);
		}
		else
		{
			SetDelegate(StageControl.instance._stage.MissionFail, false);
			OnClosePopupButtonClicked();
		}
	}

	public void OnContinue()
	{
		// Counted before closing, so the count already includes this continue.
		_continueCnt++;
		OnClosePopupButtonClicked();
	}

	/// <summary>
	/// Buttons stay disabled after closing until InitPopup enables them again.
	/// </summary>
	public override void OnClosePopupButtonClicked()
	{
		base.OnClosePopupButtonClicked();
		SetButtonEnable(false);
	}


	private void RequestBuyGameGoodsInGame()
	{
		// Disabled before sending so a second tap during the request cannot send another purchase.
		SetButtonEnable(false);

		REQ_V130_BuyGameItemGoods msg = new REQ_V130_BuyGameItemGoods();
		msg.userNo = LPCommon.instance.user._number;
		msg.goodsNo = (uint)_goodsNo;
		msg.discountEventId = _discountEventId;
		msg.bonusEventId = _bonusEventId;

		NetworkController.instance.HttpAsyncCall(msg, false, false, false, false);

		// The local count for this item type rises as soon as the request is sent, without waiting
		// for a reply. A missing entry is created with a count of 1, and the assignment below
		// stores both new and existing entries.
		USER_ITEM info = null;
		if (LPCommon.instance.dicInstantItems.TryGetValue((ushort)itemType, out info))
		{
			info.nRemainCount++;
		}
		else
		{
			info = new USER_ITEM();
			info.nItemType = (ushort)itemType;
			info.nRemainCount = 1;
		}

		LPCommon.instance.dicInstantItems[(ushort)itemType] = info;
	}

	public void OnRubyShopButtonClicked()
	{
		// 일단 버튼 비활성화 
		SetButtonEnable(false);
		StartCoroutine(_setButtonEnable(true, 2.0f));	// 어두운 씬을 나가면서 버튼이 눌릴 수 있으니, 2초 뒤에 다시 활성화

		LobbyUIControl.instance.OnRubyShopButtonClicked();
	}
	#endregion
}
