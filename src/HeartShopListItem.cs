/// <summary>
/// One purchasable heart product in the heart shop's scroll list. SetInfo stores the goods id,
/// type, value and both event ids. It shows the amount with an "h" suffix for type 2 or as a plain
/// number otherwise, and shows the sale price whenever a sale event id is present.
/// OnPurchaseButtonClicked ignores clicks while a network response is pending, asks for
/// confirmation with a message that depends on the type, then sends one buy request with the goods
/// id and both event ids. OnPlayButtonSound disables lobby input as well as playing the click
/// sound.
/// </summary>
public class HeartShopListItem : LPUIListItem
{
	public UILabel _heartAmount;

	public UILabel _price;

	public UIButton _buyButton;

	private int _heartType;

	private int _heartValue;

	private int _goodsId;

	private string timebaseHeartEventId;

	private string heartSaleEventId;

	private void OnDestroy()
	{
		_heartAmount = null;
		_price = null;
		_buyButton = null;
	}

	public void SetInfo(HeartGoods_V130 info, HeartGoodsData heartData, string timebaseEventId, string saleEventId)
	{
		timebaseHeartEventId = timebaseEventId;
		heartSaleEventId = saleEventId;
		if (heartData.heartType == 2)
		{
			_heartAmount.text = heartData.value + "h";
		}
		else
		{
			_heartAmount.text = heartData.value.ToString();
		}
		_price.text = ((!string.IsNullOrEmpty(heartSaleEventId)) ? info.salePrice.ToString() : heartData.price.ToString());
		_heartType = heartData.heartType;
		_heartValue = heartData.value;
		_goodsId = info.id;
	}

	public void OnPlayButtonSound()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		LobbyUIControl.instance.SetEnableInput(false);
	}

	public void OnPurchaseButtonClicked()
	{
		if (NetworkController.isWaitingForResponse)
		{
			return;
		}
		if (_heartType == 2)
		{
			string okayMessage = string.Format(Localization.Get("lb_heart_timebase_purchase"), _heartValue);
			LPCommonDialog.ShowOkay(okayMessage, delegate
			{
				REQ_V130_BuyHeartGoods timebaseRequest = new REQ_V130_BuyHeartGoods();
				timebaseRequest.userNo = LPCommon.instance.user._number;
				timebaseRequest.nHeartGoodsId = _goodsId;
				timebaseRequest.heartSaleEventId = heartSaleEventId;
				timebaseRequest.timebaseHeartEventId = timebaseHeartEventId;
				NetworkController.instance.HttpAsyncCall(timebaseRequest);
			});
		}
		else
		{
			string confirmMessage = Localization.Get("lobby_buy_heart");
			LPCommonDialog.ShowOkay(confirmMessage, delegate
			{
				REQ_V130_BuyHeartGoods request = new REQ_V130_BuyHeartGoods();
				request.userNo = LPCommon.instance.user._number;
				request.nHeartGoodsId = _goodsId;
				request.heartSaleEventId = heartSaleEventId;
				request.timebaseHeartEventId = timebaseHeartEventId;
				NetworkController.instance.HttpAsyncCall(request);
			});
		}
	}
}
