/*
 * Offers to unlock a stage for either rubies or friend coins. SetInfo takes the price for each
 * currency from the server's open info, shows it in the matching label, and keeps the stage number
 * to unlock; entries of other money types are ignored. Each button asks for confirmation, then
 * checks the player's balance. It either reports a shortage, with the ruby case also opening the
 * ruby shop after OK, or sends REQ_StageOpen.
 */
using System;

using XDR;

public class OpenStagePopup : LPCommonPopup
{
	public UILabel _friendCoin;
	public UILabel _ruby;
	private int priceRuby;
	private int priceFriendCoin;
	private int openGateIndex;
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		_friendCoin = null;
		_ruby = null;
	}
	
	public void SetInfo(RES_StageOpenEnableInfo openInfo)
	{
		foreach(STAGE_OPEN_PRICEINFO info in openInfo.lstStageOpenPriceInfo) {
			switch((MoneyType)info.nMoneyType) {
			case MoneyType.MT_RUBY			:
				priceRuby = info.nPrice;
				_ruby.text = priceRuby.ToString();
				break;
			case MoneyType.MT_FRIENDSCOIN	:
				priceFriendCoin = info.nPrice;
				_friendCoin.text = priceFriendCoin.ToString();
				break;
			}
		}
		openGateIndex = openInfo.nUnlockStage;
	}
	
	public void OnRubyButtonClicked()
	{
		string message = string.Format(Localization.Get("lobby_open_stage_byruby"), priceRuby.ToString());
		LPCommonDialog.ShowOkay(message, () => {
			if(LPCommon.instance.ruby < priceRuby) {
				LPCommonDialog.ShowOkay(Localization.Get("lobby_shortage_of_ruby"), () => {
					LobbyUIControl.instance.OnRubyShopButtonClicked();
				});
			} else {
				RequestStageOpen(MoneyType.MT_RUBY, priceRuby);
			}
		});
	}
	
	public void OnFriendCoinButtonClicked()
	{
		string message = string.Format(Localization.Get("lobby_open_stage_bycoin"), priceFriendCoin.ToString());
		LPCommonDialog.ShowOkay(message, () => {
			if(LPCommon.instance.friendCoin < priceFriendCoin) {
				LPCommonDialog.ShowOkay(Localization.Get("lobby_shortage_of_coin"));
			} else {
				RequestStageOpen(MoneyType.MT_FRIENDSCOIN, priceFriendCoin);
			}
		});
	}
	
	/// <summary>
	/// The stage number and price are narrowed to UInt16 fields and the money type to a byte for
	/// the request.
	/// </summary>
	private void RequestStageOpen(MoneyType type, int price)
	{
		REQ_StageOpen request = new REQ_StageOpen();
		request.nUserNo = LPCommon.instance.user._number;
		request.nOpenMoneyType = (byte)type;
		request.nOpenCost = (UInt16)price;
		request.nUnlockStage = (UInt16)openGateIndex;
		NetworkController.instance.HttpAsyncCall(request, false, false, false, false);
	}
}
