/*
 * Fills the purchase label with a localized name format and shows the purchase panel while hiding
 * the completion panel. OnDestroy runs base cleanup, then drops both panel references.
 */
using UnityEngine;

public class PurchaseAvatarPopup : LPCommonPopup
{
	public GameObject _purchasePopup;
	public GameObject _purchaseCompletePopup;
	public UILabel _purchaseText;
	public UILabel _price;
	
	public override void OnDestroy() {
		base.OnDestroy();
		
		this._purchasePopup = null;
		this._purchaseCompletePopup = null;
	}
	
	public void ShowPurchaseAvatarPopup ()
	{
		var purchaseName = string.Format(Localization.Get("avatar_name"), Localization.Get("lobby_purchase_avatar"));
		_purchaseText.text = purchaseName;
		_purchasePopup.SetActive(true);
		_purchaseCompletePopup.SetActive(false);
	}
}
