/*
 * Shows the offer to exchange friend coins for a treasure ship count, using the amounts from the
 * server's exchange info. After a coin check, a confirmation dialog sends the exchange request.
 * The description label is centred one frame after Start.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 보물구슬 구입 팝업
/// TreasureIslandPopup 에서 호출됨
/// </summary>
public class TreasureExchangePopup : LPCommonPopup
{
	[SerializeField]
	private UILabel _labelDesc;
	[SerializeField]
	private UILabel _labelShip;
	/// <summary>
	/// Backing values for the ship and coin properties; each setter also updates its label.
	/// </summary>
	private int _ship;
	[SerializeField]
	private UILabel _labelCoin;
	private int _coin;


	public void OnDestroy ()
	{
		this._labelDesc = null;
		this._labelShip = null;
		this._labelCoin = null;
		base.OnDestroy();
	}

	private void Start ()
	{
		this._labelDesc.text = Localization.Get("lb_treasure_shipdesc");

		// Started as a coroutine so the label is measured one frame after its text is set.
		StartCoroutine("_updatePos");
	}

	private IEnumerator _updatePos()
	{
		yield return null;
		UpdatePos();
	}

	public int ship
	{
		get { return _ship; }
		set { _ship = value; _labelShip.text = _ship.ToString(); }
	}

	public int coin
	{
		get { return _coin; }
		set { _coin = value; _labelCoin.text = _coin.ToString(); }
	}

	/// <summary>
	/// Resizes the description to its text and moves it left by half its width; a 400-wide label
	/// ends up at x = -200.
	/// </summary>
	public void UpdatePos()
	{
		this._labelDesc.AssumeNaturalSize();
		Vector3 pos = this._labelDesc.transform.localPosition;
		pos.x = -this._labelDesc.width/2f;
		this._labelDesc.transform.localPosition = pos;
	}

	public void SetInfo(RES_ExchangeTreasureCoinInfo msg)
	{
		ship = msg.buyTreasureCoin;
		coin = msg.needFriendsCoin;
	}

	#region button action.
	public void OnExchangeButtonClicked()
	{
		Logger.Log("OnExchangeButtonClicked");
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

		// Asks for confirmation only when the player has at least the needed friend coins;
		// otherwise a shortage message is shown.
		if (coin <= LPCommon.instance.friendCoin)
		{
			string msg = string.Format (Localization.Get ("lb_treasure_reqexchange"), ship.ToString ());
			LPCommonDialog.ShowOkay(msg,
			() =>
			{
				// Turns off lobby input before sending the exchange request from the confirm
				// callback.
				LobbyUIControl.instance.SetEnableInput(false);

				REQ_ExchangeTreasureCoin req = new REQ_ExchangeTreasureCoin();
				NetworkController.instance.HttpAsyncCall (req, false, false, false, false);
			},
				null, false); 
		}
		else
		{
			LPCommonDialog.ShowOkay (Localization.Get ("lobby_shortage_of_coin"), null, null, false); 
		}
	}

	public void OnInfoButtonClicked()
	{
		Logger.Log("OnInfoButtonClicked");
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

		LineSDKController.instance.ShowBoardWithTermId("LGLP2_coin_gacha", Localization.Get("lobby_help"));
	}

	public void OnCloseButtonClicked()
	{
		Logger.Log("OnCloseButtonClicked");
		SetDelegate(delegate() {
			if (LobbyUIControl.instance)
				LobbyUIControl.instance.UpdateUIState();
		});
		OnClosePopupButtonClicked();
	}

	public void OnPlaySound()
	{
		Logger.Log("OnPlaySound");
		LobbyUIControl.instance.SetEnableInput(false);
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
	}
	#endregion
}
