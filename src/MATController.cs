/*
 * Reports session, login, purchase and level-clear events to the MAT tracking SDK from one
 * component that persists across scenes. Awake registers the static instance, keeps the object
 * across scene loads, initialises the SDK and measures a session. A purchase is reported in two
 * calls. MATPurchaseRubyShopInfo stores the item, revenue and currency in fields, and
 * MATSuccessPurchaseEvent later builds the purchase event from them, so the second call must
 * follow the first.
 */
using UnityEngine;
using System;
using MATSDK;
using MiniJSON;

public class MATController : MonoBehaviour {
	// MAT SDK Configuration
	private string MAT_PACKAGE_NAME;
	private string MAT_ADVERTISER_ID = "YOUR_ADVERTISER_ID";
	private string MAT_CONVERSION_KEY = "YOUR_CONVERSION_KEY";

	// Measure Event Data Member
	MATSDK.MATItem item = new MATSDK.MATItem();
	private double _totalRevenue;
	private string _currency = string.Empty;

	private static MATController _instance = null;
	public static MATController instance
	{
		get
		{
			return _instance;
		}
	}

	void Awake()
	{
		_instance = this;

		DontDestroyOnLoad(gameObject);

		Logger.Log("MATBinding.Init");
		MATSDK.MATBinding.Init(MAT_ADVERTISER_ID, MAT_CONVERSION_KEY);
		MATSDK.MATBinding.MeasureSession();
	}

	public void MATSuccessLoginEvent()
	{
		MATSDK.MATBinding.MeasureEvent("registration");
	}

    public void MATPurchaseRubyShopInfo(string goodsType, int quantity, double revenue, string currency)
    {
        // The name joins type and quantity, so "ruby" and 10 give "ruby10". The item's quantity
        // stays 1, and the revenue replaces any earlier total instead of adding to it.
        item.name = goodsType+quantity.ToString();
        item.unitPrice = revenue;
        item.quantity = 1;
        item.revenue = revenue;
        _totalRevenue = revenue;
        _currency = currency;
    }

    public void MATSuccessPurchaseEvent()
    {
        // Sends whatever the last MATPurchaseRubyShopInfo call stored. Without such a call, the
        // item is a default MATItem, the revenue is 0 and the currency is empty.
        MATSDK.MATItem[] items = new MATSDK.MATItem[]{ item };

        MATSDK.MATEvent ev = new MATSDK.MATEvent("purchase");
        ev.revenue = _totalRevenue;
        ev.currencyCode = _currency;

        ev.advertiserRefId = System.String.Empty;
        ev.attribute1 = System.String.Empty;
        ev.attribute2 = System.String.Empty;
        ev.attribute3 = System.String.Empty;
        ev.attribute4 = System.String.Empty;
        ev.attribute5 = System.String.Empty;
        ev.contentType = System.String.Empty;
        ev.contentId = System.String.Empty; 
        ev.date1 = DateTime.UtcNow;
        // DateTime(2, 1, 1).Ticks is 365 days of ticks, so date2 is one year after the current UTC
        // time.
        ev.date2 = DateTime.UtcNow.Add(new System.TimeSpan(new System.DateTime(2, 1, 1).Ticks));
        ev.level = 1;
        ev.quantity = 1;
        ev.rating = 1.0;
        ev.searchString = System.String.Empty;
        ev.eventItems = items;
        ev.transactionState = 1;      
       
        MATSDK.MATBinding.MeasureEvent(ev);
        // A second event, sent by name only, follows every purchase event.
        MATSDK.MATBinding.MeasureEvent("Pay_User");
    }
    
    public void CheckLevelClear(uint level)
    {
		Logger.Log(string.Format ("CheckMATEvent : userLevel:{0}, currentLevel:{1}", GrowthyController.userLevel, level));

        // Fires only when the cleared level equals the player's level. Clearing level 5 at user
        // level 5 sends "level5_clear", but replaying it at user level 8 sends nothing, and levels
        // not listed below send nothing either.
        if (GrowthyController.userLevel == (long)level)
        {
            switch(level)
            {
                case (uint)1:
                    MATSDK.MATBinding.MeasureEvent("level1_clear");
                    break;
                case (uint)5:
                    MATSDK.MATBinding.MeasureEvent("level5_clear");
                    break;
                case (uint)10:
                    MATSDK.MATBinding.MeasureEvent("level10_clear");
                    break;
                case (uint)15:
                    MATSDK.MATBinding.MeasureEvent("level15_clear");
                    break;
                case (uint)20:
                    MATSDK.MATBinding.MeasureEvent("level20_clear");
                    break;
                case (uint)21:
                    MATSDK.MATBinding.MeasureEvent("level21_clear");
                    break;
                case (uint)36:
                    MATSDK.MATBinding.MeasureEvent("level36_clear");
                    break;
                case (uint)51:
                    MATSDK.MATBinding.MeasureEvent("level51_clear");
                    break;
                case (uint)66:
                    MATSDK.MATBinding.MeasureEvent("level66_clear");
                    break;
            }
        }
    }
}
