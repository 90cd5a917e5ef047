// The shop's part of the tables: the ruby, heart, subscription and coupon popups with the rows their
// lists are made of, and what the shop needs of other parts' popups and lobby (the sale popup's and
// the gift box friend list's rows, the level start's item toggles, the seasonal package's button).
using System;
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterShop()
	{
		// The ruby shop makes its rows from the ruby row prefab.
		Runtime.RegisterPrefab("Prefabs/Popup/RubyShopPopup", () =>
		{
			RubyShopPopup popup = (RubyShopPopup)ShopPopup(typeof(RubyShopPopup));
			popup._rubyListItem = (GameObject)Resources.Load("Prefabs/Popup/RubyListItem");
			return popup.gameObject;
		});

		// The heart shop's time-limited list: a row for normal hearts and one for time-based hearts.
		Runtime.RegisterPrefab("Prefabs/Popup/HeartShopPopup", () =>
		{
			HeartShopPopup popup = (HeartShopPopup)ShopPopup(typeof(HeartShopPopup));
			popup._heartNormalObj = (GameObject)Resources.Load("Prefabs/Popup/HeartShopListItem");
			popup._heartUnLimitedObj = popup._heartNormalObj;
			return popup.gameObject;
		});

		// The subscription and gift box popup: a list of one content row, which the code keeps.
		Runtime.KeepEmpty(typeof(ContentsScrollPopup), "_content");
		Runtime.RegisterPrefab("Prefabs/Popup/ContentsScrollPopup", () =>
		{
			ContentsScrollPopup popup = (ContentsScrollPopup)ShopPopup(typeof(ContentsScrollPopup));
			popup._dragPanel = List(popup.gameObject, "_dragPanel", "Prefabs/Popup/ContentsScrollItem", typeof(ContentsScrollItem));
			return popup.gameObject;
		});
		// The row places its texts per language: five places for the gift box, five for the subscription.
		Runtime.RegisterPrefab("Prefabs/Popup/ContentsScrollItem", () =>
		{
			ContentsScrollItem item = new GameObject("ContentsScrollItem").AddComponent<ContentsScrollItem>();
			Set(item, "_labelPostion", new Vector3[10]);
			Set(item, "_imagePostion", new Vector3[10]);
			return item.gameObject;
		});

		// The coupon input's OK button, which the popup turns off while the server answers.
		Runtime.RegisterPrefab("Prefabs/Popup/CouponInputPopup", () =>
		{
			CouponInputPopup popup = (CouponInputPopup)ShopPopup(typeof(CouponInputPopup));
			popup._okButton = Button(popup.gameObject, "_okButton", popup, "CouponOkButtonClicked").GetComponent<UIButton>();
			return popup.gameObject;
		});

		// The sale popup, the gift box's friend list and the lobby come from other parts' tables; what
		// the shop needs of them is set on whichever prefab or scene makes them.
		Action<Component> fill = Runtime.beforeFill;
		Runtime.beforeFill = c =>
		{
			fill(c);
			if (c is RubySalePopup && ((RubySalePopup)c)._rubyListItem == null)
				((RubySalePopup)c)._rubyListItem = (GameObject)Resources.Load("Prefabs/Popup/RubyListItem");
			// The friend list (wired in Friends.cs) also lists the friends to give a gift box.
			FriendListPopup friends = c as FriendListPopup;
			if (friends != null && friends._jamesListItem == null)
				friends._jamesListItem = (GameObject)Resources.Load("Prefabs/Popup/JamesListItem");
		};
	}

	// A popup as the prefab rule makes it: its script on a root with a panel of its own.
	static LPCommonPopup ShopPopup(Type type)
	{
		GameObject go = new GameObject(type.Name);
		go.AddComponent<UIPanel>();
		return (LPCommonPopup)go.AddComponent(type);
	}
}
