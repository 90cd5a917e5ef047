/*
 * Drives a popup offering a paid item after a stage ends without moves or by a bomb. InitPopup
 * must run first: it sets the item type, goods number and price, which the buy flow later reads
 * back. SetMissionItem rebuilds the mission display from instantiated children. The buy button
 * either routes to the ruby shop or asks for confirmation; on yes, it sends REQ_BuyGameGoodsInGame
 * and raises the local instant-item count. Stop sets MissionFail as the delegate and then closes
 * the popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PurchaseMovePopup : LPCommonPopup
{
	public UIButton _buttonContinue;
	public UIButton _buttonStop;
	public GameObject _missionItem;
	public UILabel _labelMessage;
	public UILabel _labelScore;
	public UILabel _labelDest;
	public UILabel _rubyCnt;
	public UIButton _purchaseBtn;
	public Transform _anchor;

	[SerializeField] private UILabel _itemPrice;
	[SerializeField] private UISprite _itemImage;
	public int _goodsNo;
	private List<MissionItem> _lstMission = new List<MissionItem>();
	private ItemType _itemType = ItemType.IT_FAILMOVE;
	
	/// <summary>
	/// The price has no backing field and lives only in the label text. The getter parses it with
	/// Convert.ToInt32, which throws FormatException if the label holds non-numeric text.
	/// </summary>
	public int itemPrice
	{
		get {
			return System.Convert.ToInt32(this._itemPrice.text);
		}
		
		set {
			this._itemPrice.text = value.ToString();
		}
	}
	
	/// <summary>
	/// Only the three listed types change the sprite. Any other value keeps the previous sprite but
	/// is still stored, and MakePixelPerfect then resizes the sprite to its native size.
	/// </summary>
	public int itemType
	{
		get {
			return (int)this._itemType;
		}
		
		set {
			this._itemType = (ItemType)value;
			switch (this._itemType) {
			case ItemType.IT_FAILMOVE:
				this._itemImage.spriteName = "item_move_5";
				break;
			case ItemType.IT_FAILBOMB:
				this._itemImage.spriteName = "item_bomb_5";
				break;
			case ItemType.IT_FAILMOVE_BOMB:
				this._itemImage.spriteName = "item_movebomb_5";
				break;
			default:
				break;
			}
			this._itemImage.MakePixelPerfect();			
		}
	}
	
	public void InitPopup(int type, int goodsNo, int price)
	{
		this._rubyCnt.text = LPCommon.instance.ruby.ToString();
		
		// This must precede the message choice below, which reads _itemType. IT_FAILBOMB picks the
		// bombed text, and every other type gets the no-move text.
		this.itemType = type;
		this._goodsNo = goodsNo;
		this.itemPrice = price;

		this.SetButtonEnable(true);
		
		if (this._itemType == ItemType.IT_FAILBOMB) {
			this._labelMessage.text = Localization.Get("game_result_bombed");
		} else {
			this._labelMessage.text = Localization.Get("game_result_nomove");
		}
		SetDelegate(null);
	}
	
	public override void OnDestroy() {
		base.OnDestroy();
		
		this.RemoveMissionItem();
		
		this._rubyCnt = null;
		this._missionItem = null;
		this._labelScore = null;
		this._labelDest = null;
		this._anchor = null;
		this._itemPrice = null;
		this._buttonContinue = null;
		this._buttonStop = null;
	}
	
	/// <summary>
	/// Entries already destroyed elsewhere compare equal to null and are skipped. The list is then
	/// cleared so the next SetMissionItem starts empty.
	/// </summary>
	public void RemoveMissionItem()
	{
		if(this._lstMission == null)
			return;
		
		foreach (MissionItem item in this._lstMission) {
			if(item != null) {
				Destroy(item.gameObject);
			}			
		}
		this._lstMission.Clear();
	}
	
	/// <summary>
	/// The previous children are removed first. JellyClear gets one centred item. Otherwise the
	/// objectives are laid out from startPos in steps of interval; for example, three objectives
	/// sit at -110, 0 and 110.
	/// </summary>
	public void SetMissionItem(MissionType type, List<Mission.Objective> list)
	{
		this.RemoveMissionItem();
		if(type == MissionType.JellyClear) {
			this._labelScore.gameObject.SetActive(false);
			this._labelDest.gameObject.SetActive(false);
			var obj = NGUITools.AddChild(this._popup.gameObject, this._missionItem);
			obj.transform.parent = this._anchor;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			MissionItem m = obj.GetComponent<MissionItem>();
			m.SetMissionInfo(type, null);
			this._lstMission.Add(m);
		} else {
			if(list != null) {
				this._labelScore.gameObject.SetActive(false);
				this._labelDest.gameObject.SetActive(false);
				
				int interval = 0;
				int startPos = 0;
				var mcnt = list.Count;
				switch (mcnt) {
				case 1:
					startPos = 0; interval = 0; break;
				case 2:
					startPos = -60; interval = 120; break;
				case 3:
					startPos = -110; interval = 110; break;
				case 4:
					startPos = -135; interval = 90; break;
				default:
					break;
				}
				var newPos = new Vector3(startPos, 0f, 0f);
				int cnt = 0;
				
				foreach (Mission.Objective object_ in list) {
					var obj = NGUITools.AddChild(this._popup.gameObject, this._missionItem);
					obj.transform.parent = this._anchor;
					obj.transform.localPosition = newPos;
					obj.transform.localScale = Vector3.one;
					newPos.x += interval;
					MissionItem m = obj.GetComponent<MissionItem>();
					m.SetMissionInfo(type, object_);
					this._lstMission.Add(m);
					cnt++;
					// At most three items are placed. With four objectives only the first three
					// appear, at -135, -45 and 45, and a list longer than four uses 0 and 0,
					// stacking the items at the centre.
					if(cnt == 3)
						break;
				}
			} else if(type == MissionType.GoalScore) {
				this._labelScore.gameObject.SetActive(true);
				this._labelDest.gameObject.SetActive(true);
				this._labelScore.text = Scoreboard.instance.score.ToString();
				this._labelDest.text = "/"+Scoreboard.instance.gradePointOne.ToString();
			}
		}
	}
	
	public void OnButtonClickedPurchaseMove ()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		// The price is read back from the label, so the comparison uses whatever InitPopup last
		// displayed.
		if(LPCommon.instance.ruby < this.itemPrice) {
			System.Action dokay = delegate() {
				this.OnRubyShopButtonClicked();	
			};
			LPCommonDialog.ShowOkay(Localization.Get("lobby_shortage_of_ruby"), dokay, null);
		} else {
			string contents = string.Format(Localization.Get("game_result_addmove"), this.itemPrice.ToString());
			LPCommonDialog.ShowYesNo(contents, RequestBuyGameGoodsInGame, null);
		}
	}
	
	public void SetButtonEnable (bool enable)
	{
		this._buttonContinue.isEnabled = enable;
		this._buttonStop.isEnabled = enable;
	}
	
	/// <summary>
	/// This coroutine waits the given number of seconds of scaled game time and then applies the
	/// enable state.
	/// </summary>
	private IEnumerator _setButtonEnable (bool enable, float delay)
	{	
		yield return new WaitForSeconds(delay);
		this.SetButtonEnable(enable);
	}
	
	public void OnButtonClickedStop ()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
		SetDelegate(StageControl.instance._stage.MissionFail);
		this.OnClosePopupButtonClicked();
	}

	/// <summary>
	/// This disables both buttons after the base close; InitPopup re-enables them the next time the
	/// popup is set up.
	/// </summary>
	public override void OnClosePopupButtonClicked ()
	{
		base.OnClosePopupButtonClicked();
		this.SetButtonEnable(false);
	}

	/// <summary>
	/// The buttons are disabled first, so a second confirm cannot send a duplicate request.
	/// </summary>
	private void RequestBuyGameGoodsInGame ()
	{
		this.SetButtonEnable(false);
		
		// The type is cast to ushort to match both the USER_ITEM.nItemType field and the
		// dictionary key.
		var itemType = (ushort)this.itemType;
		var req = new REQ_BuyGameGoodsInGame();
		req.userNo = LPCommon.instance.user._number;
		req.nGoodsNo = (uint)this._goodsNo;
		req.isInvenItem = false;		
		NetworkController.instance.HttpAsyncCall(req);
		
		USER_ITEM item = null;
		// The local count changes in this method, apart from any server reply. An existing count
		// of 2 becomes 3, and a missing type gets a new entry with a count of 1.
		if(LPCommon.instance.dicInstantItems.TryGetValue(itemType, out item)) {
			item.nRemainCount++;
		} else {
			item = new USER_ITEM();
			item.nItemType = itemType;
			item.nRemainCount = 1;
		}
		LPCommon.instance.dicInstantItems[itemType] = item;
	}

	/// <summary>
	/// The buttons are disabled, then re-enabled two seconds later by the coroutine while the ruby
	/// shop opens.
	/// </summary>
	public void OnRubyShopButtonClicked()
	{
		this.SetButtonEnable(false);
		base.StartCoroutine(this._setButtonEnable(true, 2));
		
		LobbyUIControl.instance.OnRubyShopButtonClicked();
	}
}
