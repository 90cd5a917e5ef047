/*
 * Fills one ruby shop row from a ruby product entry and starts the purchase flow when the row is
 * pressed. SetInfo chooses between an event layout showing a bonus reward and a normal layout that
 * may show a previous count. It stores the product id, amount and price texts, and returns the
 * product's discount flag. The click handler uses those stored values for the cap check, the
 * confirmation dialog, the purchase call and an analytics report.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RubyListItem : UIDragScrollView
{
	public UISprite		_rubyIcon;
	public UILabel		_bonus;
	public UILabel		_preCount;
	public UILabel[]	_curCount;
	public UILabel		_price;

	/// <summary>
	/// Price text for the confirmation dialog, prefixed by the localized currency mark. strPrice
	/// keeps the plain number, which is converted to double for analytics.
	/// </summary>
	private	string	_strPrice;
	
	private string productID;
	private string strPrice;
	private uint goodsNo;
	private uint goodsAmount;
	private byte goodsType;

	[SerializeField]
	private UITexture _textureReward;
	[SerializeField]
	private UISprite _stars;
	[SerializeField]
	private UILabel _rewardAmount;

	[SerializeField]
	private GameObject _goReward;
	[SerializeField]
	private GameObject _goNormal;
	[SerializeField]
	private GameObject _goEvent;
	[SerializeField]
	private GameObject _goContents;
	[SerializeField]
	private GameObject _goDetail;

	void OnDestroy()
	{
		_rubyIcon = null;
		_bonus = null;
		_preCount = null;
		_curCount = null;
		_price = null;
		_textureReward = null;
		_stars = null;
		_rewardAmount = null;
		_goReward = null;
		_goNormal = null;
		_goEvent = null;
		_goContents = null;
		_goDetail = null;
	}

	public bool SetInfo( LPGameData.RubyInfo info, int index, byte rubyType = 0 )
	{
		bool isProductDiscount = false;
		if (info != null) {
			isProductDiscount = info.isGoodsDiscount;

			_goContents.SetActive (true);
			_goDetail.SetActive (false);

			string infoLog = string.Format("info.productId = {0}, info.nGoodsNo = {1} , price = {2}, ratio = {3}, iscashback = {4}"
				, info.strProductID, info.goodsID, info.price, info.ratio, isProductDiscount);
			Logger.Log(infoLog);

			productID = info.strProductID;
			goodsNo = (uint)info.goodsID;
			// The stored amount includes the bonus, so 100 rubies plus 20 bonus gives 120. This
			// total is what the count labels and the cap check use.
			goodsAmount = (uint)(info.ruby + info.bonus);
			goodsType = rubyType;

			// Clamping keeps the icon name between ruby_shop_001 and ruby_shop_006, so index 7
			// still gets ruby_shop_006.
			index = Mathf.Clamp(index, 0, 5);
			_rubyIcon.spriteName = "ruby_shop_00" + (index + 1).ToString ();
			_rubyIcon.MakePixelPerfect ();

			// The event layout needs both a reward type and a positive amount. Centring the icon
			// and amount waits for UpdateReward.
			if (info.reward > 0 && info.rewardAmount > 0) {
				_goNormal.SetActive (false);
				_goEvent.SetActive (true);

				LPGameData.instance.SetRewardTexture( info.reward, _textureReward, true );
				LPGameData.instance.SetRewardGrade( info.reward, _stars, LPGameData.GradeSize.Small );
				_rewardAmount.text = string.Format (" x {0}", info.rewardAmount);

				StartCoroutine ("UpdateReward");
			} else {
				_goNormal.SetActive (true);
				_goEvent.SetActive (false);

				// A nonzero type arrives from the sale popup, which passes its promotion type.
				// That hides the previous count and moves the current count left.
				if( goodsType != 0 ) {
					_preCount.gameObject.SetActive( false );
					_curCount[0].transform.localPosition = new Vector3( -40, -2, 0.0f );

					int count = (int)goodsAmount / 2;
					_curCount[0].text = count.ToString() + "+" + count.ToString();
				} else if (info.isGoodsDiscount) {
					_preCount.gameObject.SetActive (true);										
					_preCount.text = info.ruby.ToString();
					_curCount[0].transform.localPosition = new Vector3( 61, -2, 0.0f );
				} else {
					_preCount.gameObject.SetActive (false);
					_curCount[0].transform.localPosition = new Vector3( -40, -2, 0.0f );
				}
			}

			_curCount [0].text = goodsAmount.ToString ();
			_curCount [1].text = goodsAmount.ToString ();

			// A ratio of 0 hides the bonus badge. A ratio of 15 shows "15%".
			if (info.ratio == 0) {
				_bonus.gameObject.SetActive (false);
			} else {
				_bonus.gameObject.SetActive (true);
				_bonus.text = info.ratio.ToString () + "%";
			}			

			// Yen is shown without decimals (1200 becomes "1,200"). Other languages get two
			// decimals (9.99 stays "9.99").
			// "#,##0.00" keeps the units digit below one dollar (0.99 shows as "$0.99").
			_strPrice = LPLocalization.LPLanguage == SystemLanguage.Japanese ? info.price.ToString("N0") : info.price.ToString("#,##0.00");
			_price.text = LPLocalization.LPLanguage == SystemLanguage.Japanese ? "&" + info.price.ToString ("N0") : "$" + info.price.ToString ("#,##0.00");

			_strPrice	= Localization.Get( "lb_purchase_language_mark" ) + _strPrice;

			strPrice = info.price.ToString ();
		}
		else
		{
			_goNormal.SetActive (false);
			_goEvent.SetActive (false);

			_goContents.SetActive (false);
			_goDetail.SetActive (true);
		}

		return isProductDiscount;
	}

	IEnumerator UpdateReward()
	{
		// Measurement happens one frame after SetInfo wrote the amount text.
		yield return null;

		_rewardAmount.AssumeNaturalSize ();

		// Icon and label are centred as a pair using integer division. With an icon 40 wide and a
		// label 60 wide the total is 100, so the icon goes to (40-100)/2+3 = -27 and the label to
		// (100-60)/2+3 = 23.
		int totalwidth = _textureReward.width + _rewardAmount.width;
		_textureReward.transform.localPosition = new Vector2 ((_textureReward.width - totalwidth) / 2 + 3, 0);
		_rewardAmount.transform.localPosition = new Vector2 ((totalwidth - _rewardAmount.width) / 2 + 3, 1);
	}

	void RubyItemButtonClickedSound()
	{
		Logger.Log ("buy ruby item button clicked");
		
		Speaker.instance.Play (SoundTags.LB_FX_COMMON_OK);
		
		// ルビー所持数が上限以上の場合はポップアップを表示し課金処理へ移行しない
		if( (LPCommon.instance.ruby + goodsAmount) >  99999 )
		{
			LPCommonDialog.ShowOkay( Localization.Get ("lb_rubyshop_exceed"), null, null, false );
			return;
		}
		
		string purchaseInfoMessage = string.Format( Localization.Get ("lb_rubyshop_purchase"), _curCount[ 0 ].text, _strPrice );

		string currencycode = LPLocalization.LPLanguage == SystemLanguage.Japanese ? "JPY" : "USD";
		// Only the dialog's OK callback reserves the purchase. The analytics report below is sent
		// as soon as the dialog opens.
		LPCommonDialog.ShowOkay( purchaseInfoMessage, delegate() {
			LineSDKController.instance.PurchaseReserve (productID);
		}, null, false );
		
		string contentname = "Ruby_";
		// The single and double sale types get their own content prefixes. Any other type keeps
		// the default prefix.
		if (goodsType == (byte)XDef2.RubyShopType.SINGLE)
			contentname = "ComeonLeonard_";
		else if  (goodsType == (byte)XDef2.RubyShopType.DOUBLE)
			contentname = "HelloSally_";
		
		MATController.instance.MATPurchaseRubyShopInfo (contentname, (int)goodsAmount, Convert.ToDouble (strPrice), currencycode);
	}

	public void OnDetailButtonClicked()
	{
		LineSDKController.instance.ShowBoardWithTermId("LGLP2_happy2016", Localization.Get("lb_luckybag_title"));
	}
}
