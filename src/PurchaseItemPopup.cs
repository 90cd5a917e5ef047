/*
 * Item shop popup for one item type, offering a single and a bundle package bought with ruby.
 * SetInfo sets the icon and texts, stores the event ids, and sends each goods entry to the bundle
 * or single setters by count. Those setters switch between the prev and new anchor pairs and store
 * the effective price and count. The buy handlers check those stored values against the player's
 * ruby and the item cap, confirm, and send a buy request. Closing also counts closes in
 * PlayerPrefs and asks for a promotion popup on every 70th close.
 */
using UnityEngine;

/// <summary>
/// ■ 구매창 내 아이템 표출을 위한 GameGoods Model
/// </summary>
public class PurchaseItemPopup : LPCommonPopup
{
    public UIButton _buttonSingle;
    public UIButton _buttonBundle;
    public GameObject _rubyItem;
    public GameObject _friendCoinItem;

    public GameObject _prevSinglePriceAnchor;
    public GameObject _newSinglePriceAnchor;
    public GameObject _prevBundlePriceAnchor;
    public GameObject _newBundlePriceAnchor;

    public GameObject _prevSingleCountAnchor;
    public GameObject _newSingleCountAnchor;
    public GameObject _prevBundleCountAnchor;
    public GameObject _newBundleCountAnchor;

    public UILabel _itmeName;
    public UILabel _itmeDesc;
    public UILabel _rubyCnt;

    public UISprite _itemSingleIcon;
    public UILabel _itemSingleCount;
    public UILabel _itemPrevSingleCount;
    public UILabel _itemNewSingleCount;

    public UILabel _itemSinglePrice;
    public UILabel _itemPrevSinglePrice;
    public UILabel _itemNewSinglePrice;

    public UISprite _itemBundleIcon;
    public UILabel _itemBundleCount;
    public UILabel _itemPrevBundleCount;
    public UILabel _itemNewBundleCount;

    public UILabel _itemBundlePrice;
    public UILabel _itemPrevBundlePrice;
    public UILabel _itemNewBundlePrice;

    public GameObject _itemBundleSale;
    public UILabel _itemBundleDiscountRatio;

    /// <summary>
    /// Goods numbers sent in the buy request, taken from the last single and last bundle entry of
    /// the list.
    /// </summary>
    uint _itemSingleGoodsNo;
    uint _itemBundleGoodsNo;

    /// <summary>
    /// Effective values after SetInfo, meaning the discounted price when it applies and the count
    /// including bonus; the purchase checks and confirmation text read them.
    /// </summary>
    uint _singlePrice;
    uint _bundlePrice;
    uint _singleCount;
    uint _bundleCount;
    ushort _type;

    /// <summary>
    /// Copied from the list response and echoed back unchanged in the buy request.
    /// </summary>
    string _discountEventId = string.Empty;
    string _bonusEventId = string.Empty;

    public override void OnDestroy()
    {
        base.OnDestroy();

        _buttonSingle = null;
        _buttonBundle = null;
        _rubyItem = null;
        _friendCoinItem = null;

        _itmeName = null;
        _itmeDesc = null;
        _rubyCnt = null;

        _prevSinglePriceAnchor = null;
        _newSinglePriceAnchor = null;
        _prevBundlePriceAnchor = null;
        _newBundlePriceAnchor = null;

        _prevSingleCountAnchor = null;
        _newSingleCountAnchor = null;
        _prevBundleCountAnchor = null;
        _newBundleCountAnchor = null;

        _itemSingleIcon = null;
        _itemSingleCount = null;
        _itemPrevSingleCount = null;
        _itemNewSingleCount = null;

        _itemSinglePrice = null;
        _itemPrevSinglePrice = null;
        _itemNewSinglePrice = null;

        _itemBundleIcon = null;
        _itemBundleCount = null;
        _itemPrevBundleCount = null;
        _itemNewBundleCount = null;

        _itemBundlePrice = null;
        _itemPrevBundlePrice = null;
        _itemNewBundlePrice = null;

        _itemBundleSale = null;
        _itemBundleDiscountRatio = null;
    }

    /// <summary>
    /// A discount is shown only when newPrice is nonzero and lower: prev 30 with new 24 shows both
    /// and returns 24, while new 0 or new 30 shows plain 30 and returns 30.
    /// </summary>
    public uint SetSinglePrice(uint prevPrice, uint newPrice)
    {
        Logger.Log("Single prevPrice = " + prevPrice + " newPrice = " + newPrice);
        if (newPrice > 0 && prevPrice > newPrice)
        {
            _prevSinglePriceAnchor.SetActive(false);
            _newSinglePriceAnchor.SetActive(true);

            _itemPrevSinglePrice.text = prevPrice.ToString();
            _itemNewSinglePrice.text = newPrice.ToString();
            
            _singlePrice = newPrice;
            return newPrice;
        }
        else
        {
            _prevSinglePriceAnchor.SetActive(true);
            _newSinglePriceAnchor.SetActive(false);

            _itemSinglePrice.text = prevPrice.ToString();
            _singlePrice = prevPrice;
            return prevPrice;
        }
    }

    /// <summary>
    /// With a bonus the count shown and kept is count plus bonus, e.g. count 3 with bonus 1 shows 3
    /// and 4 and returns 4; with bonus 0 only the plain count is shown.
    /// </summary>
    public uint SetSingleCount(uint count, uint bonus)
    {
        Logger.Log("Single count = " + count + " bonus = " + bonus);
        if (bonus == 0)
        {
            _prevSingleCountAnchor.SetActive(true);
            _newSingleCountAnchor.SetActive(false);

            _itemSingleCount.text = count.ToString();
            _singleCount = count;
            return count;
        }
        else
        {
            uint bonusCount = count + bonus;
            _prevSingleCountAnchor.SetActive(false);
            _newSingleCountAnchor.SetActive(true);
            _itemPrevSingleCount.text = count.ToString();
            _itemNewSingleCount.text = bonusCount.ToString();
            _singleCount = bonusCount;
            return bonusCount;
        }
    }

    /// <summary>
    /// Same rule as the single price, applied to the bundle widgets: prev 100 with new 80 returns
    /// 80, and new 0 returns 100.
    /// </summary>
    public uint SetBundlePrice(uint prevPrice, uint newPrice)
    {
        Logger.Log("Bundle prevPrice = " + prevPrice + " newPrice = " + newPrice);
        if (newPrice > 0 && prevPrice > newPrice)
        {
            _prevBundlePriceAnchor.SetActive(false);
            _newBundlePriceAnchor.SetActive(true);

            _itemPrevBundlePrice.text = prevPrice.ToString();
            _itemNewBundlePrice.text = newPrice.ToString();
            
            _bundlePrice = newPrice;
            return newPrice;
        }
        else
        {
            _prevBundlePriceAnchor.SetActive(true);
            _newBundlePriceAnchor.SetActive(false);

            _itemBundlePrice.text = prevPrice.ToString();
            _bundlePrice = prevPrice;
            return prevPrice;
        }
    }

    /// <summary>
    /// Same rule as the single count for the bundle: count 10 with bonus 2 returns 12.
    /// </summary>
    public uint SetBundleCount(uint count, uint bonus)
    {
        Logger.Log("Bundle  count = " + count + " bonus = " + bonus);
        if (bonus == 0)
        {
            _prevBundleCountAnchor.SetActive(true);
            _newBundleCountAnchor.SetActive(false);

            _itemBundleCount.text = count.ToString();
            _bundleCount = count;
            return count;
        }
        else
        {
            uint bonusCount = count + bonus;
            _prevBundleCountAnchor.SetActive(false);
            _newBundleCountAnchor.SetActive(true);
            _itemPrevBundleCount.text = count.ToString();
            _itemNewBundleCount.text = bonusCount.ToString();
            _bundleCount = bonusCount;
            return bonusCount;
        }
    }
        
    
    
    /// <summary>
    /// Enables or disables both buttons together, and returns silently if either reference is
    /// missing, e.g. after OnDestroy cleared them.
    /// </summary>
    public void SetButtonEnable(bool enable)
    {
        if (_buttonSingle == null || _buttonBundle == null)
            return;

        _buttonSingle.isEnabled = enable;
        _buttonBundle.isEnabled = enable;
    }

    void SetItemInfo(ItemType type)
    {
        Logger.Log("type = " + type);
        // Item types without a case leave the previous icons and texts in place.
        switch (type)
        {
            case ItemType.IT_RAINBOW:
                _itemSingleIcon.spriteName = "ingame item_rainbow_popup_001";
                _itemBundleIcon.spriteName = "ingame item_rainbow_popup_001";
                _itmeName.text = Localization.Get("lobby_item_rainbow_ball");
                _itmeDesc.text = Localization.Get("lobby_desc_rainbow_ball");
                break;
            case ItemType.IT_MIXBALL:
                _itemSingleIcon.spriteName = "ingame item_mixball_popup_001";
                _itemBundleIcon.spriteName = "ingame item_mixball_popup_001";
                _itmeName.text = Localization.Get("lobby_item_mix_ball");
                _itmeDesc.text = Localization.Get("lobby_desc_mix_ball");
                break;
            case ItemType.IT_HAMMER:
                _itemSingleIcon.spriteName = "ingame_item_hammer_game";
                _itemBundleIcon.spriteName = "ingame_item_hammer_game";
                _itmeName.text = Localization.Get("lobby_item_hammer_string");
                _itmeDesc.text = Localization.Get("lobby_item_hammer_desc");
                break;
            case ItemType.IT_ADDMOVE_FIVE:
                _itemSingleIcon.spriteName = "ingame_item_move5_game";
                _itemBundleIcon.spriteName = "ingame_item_move5_game";
                _itmeName.text = Localization.Get("lobby_item_add5_string");
                _itmeDesc.text = Localization.Get("lobby_item_add5_desc");
                break;
            case ItemType.IT_MAGICWAND:
                _itemSingleIcon.spriteName = "ingame_item_magic_stick_game";
                _itemBundleIcon.spriteName = "ingame_item_magic_stick_game";
                _itmeName.text = Localization.Get("lobby_item_magicwand_string");
                _itmeDesc.text = Localization.Get("lobby_item_magicwand_desc");
                break;
            case ItemType.IT_REFRESH:
                _itemSingleIcon.spriteName = "ingame_item_refresh_game";
                _itemBundleIcon.spriteName = "ingame_item_refresh_game";
                _itmeName.text = Localization.Get("lobby_item_refresh_string");
                _itmeDesc.text = Localization.Get("lobby_item_refresh_desc");
                break;
            case ItemType.IT_MAGIC_HAND:
                _itemSingleIcon.spriteName = "ingame-item_magicglove_game";
                _itemBundleIcon.spriteName = "ingame-item_magicglove_game";
                _itmeName.text = Localization.Get("lobby_item_magicglove_string");
                _itmeDesc.text = Localization.Get("lobby_item_magicglove_desc");
                break;
            case ItemType.IT_BOMB_TRIGGER:
                _itemSingleIcon.spriteName = "ingame-item_bombswitch_game";
                _itemBundleIcon.spriteName = "ingame-item_bombswitch_game";
                _itmeName.text = Localization.Get("lobby_item_bombtrigger_string");
                _itmeDesc.text = Localization.Get("lobby_item_bombtrigger_desc");
                break;
        }

        // The icons are sized to their sprite first so the scale set next is applied on top of the
        // native size; magic hand and bomb trigger are shown at half size.
        _itemSingleIcon.MakePixelPerfect();
        _itemBundleIcon.MakePixelPerfect();
        if (type == ItemType.IT_MAGIC_HAND  || type == ItemType.IT_BOMB_TRIGGER)
        {
            _itemSingleIcon.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            _itemBundleIcon.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        }
        else
        {
            _itemSingleIcon.transform.localScale = Vector3.one;
            _itemBundleIcon.transform.localScale = Vector3.one;
        }
    }

    public void SetInfo(RES_V130_GetGameGoodsListByItemType msg)
    {
        // Switches to the ruby layout, with the description at y 8 instead of the friend-coin
        // position, and re-enables the buttons that a previous buy request disabled.
        _rubyCnt.text = LPCommon.instance.ruby.ToString();
        _rubyItem.SetActive(true);
        _friendCoinItem.SetActive(false);
        _itmeDesc.transform.localPosition = new Vector3(0f, 8f, 0f);
        SetButtonEnable(true);

        SetItemInfo((ItemType)msg.itemType);

        _discountEventId = msg.discountEventId;
        _bonusEventId = msg.bonusEventId;
        
        float discount = 0f;
        float singlePer = 0f;
        float bundlePer = 0f;
        // Set when any entry has a bonus or a real discount, and in that case the computed bundle
        // sale badge is suppressed.
        bool bloop = false;

        foreach (GAMEGOODS_V120 info in msg.goods)
        {
            if (info.bonus > 0 || (info.discountedPrice > 0 && info.price > info.discountedPrice))
                bloop = true;

            // Count above 1 means bundle, and 0 or 1 means single; when several entries share a
            // kind, the last one wins.
            if (info.count > 1)
            {
                _itemBundleGoodsNo = info.no;
                float count = SetBundleCount(info.count, info.bonus);
                float price = SetBundlePrice(info.price, info.discountedPrice);
                // Items per ruby, using the effective count and price returned by the setters.
                bundlePer = count / price;
                Logger.Log("_itemBundleGoodsNo = " + _itemBundleGoodsNo);
            }
            else
            {
                _itemSingleGoodsNo = info.no;
                float count = SetSingleCount(info.count, info.bonus);
                float price = SetSinglePrice(info.price, info.discountedPrice);
                singlePer = count / price;
                Logger.Log("_itemSingleGoodsNo = " + _itemSingleGoodsNo);
            }
        }

        // Example: a single at 1 for 10 gives 0.1 and a bundle at 5 for 40 gives 0.125, so (1 -
        // 0.8) * 100 = 20. With no bundle entry, bundlePer stays 0, the result is infinite or NaN,
        // and the badge stays hidden.
        discount = (1f - singlePer / bundlePer) * 100.0f;
        if (discount > 0 && !bloop)
        {
            _itemBundleSale.SetActive(true);
            // Rounds half up before truncating, so 19.6 shows as 20.
            _itemBundleDiscountRatio.text = ((int)((discount + 0.5f))).ToString();
        }
        else
        {
            _itemBundleSale.SetActive(false);
        }
    }

    /// <summary>
    /// Switches to the friend-coin layout with its own texts and a higher description position; the
    /// icons and buy buttons are not touched.
    /// </summary>
    public void SetFriendCoinOven()
    {
        _rubyItem.SetActive(false);
        _friendCoinItem.SetActive(true);
        _itmeName.text = Localization.Get("lobby_item_add_move");
        _itmeDesc.text = Localization.Get("lobby_desc_add_move");
        _itmeDesc.transform.localPosition = new Vector3(0f, 50f, 0f);
    }

    public void OnPurchaseItemClicked()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        // Compares against the effective single price; when ruby is short the dialog can send the
        // player to the ruby shop instead.
        if (LPCommon.instance.ruby < _singlePrice)
        {
            LPCommonDialog.ShowOkay(Localization.Get("lobby_shortage_of_ruby"),
                //여기서 인게임 전환으로 가면 JOIN_TOURNAMENT가 실패 하므로 주의 해야 한다.
                                    () =>
                                    {
                                        LobbyUIControl.instance.OnRubyShopButtonClicked();
                                    },
                                    null,
                                    false);
            return;
        }
        else if (LPGameData.instance._dicInventory.ContainsKey(_type) && LPGameData.instance._dicInventory[_type].nRemainCount + _singleCount > 999)
        {
            LPCommonDialog.ShowOkay(Localization.Get("lobby_exceed_max_item"), null, null, false);
            return;
        }
        // The confirmation shows the effective count, bonus included.
        string messaage = string.Format(Localization.Get("lobby_purchase_item"), _itmeName.text, _singleCount);

        LPCommonDialog.ShowOkay(messaage, () =>
        {
            RequestBuyGameGoodsInGame(_itemSingleGoodsNo);
        },
        null,
        false);
    }

    public void OnPurchaseItemBundleClicked()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        // Same checks as the single purchase, using the bundle's effective price and count.
        if (LPCommon.instance.ruby < _bundlePrice)
        {
            LPCommonDialog.ShowOkay(Localization.Get("lobby_shortage_of_ruby"),
                //여기서 인게임 전환으로 가면 JOIN_TOURNAMENT가 실패 하므로 주의 해야 한다.
                                    () =>
                                    {
                                        LobbyUIControl.instance.OnRubyShopButtonClicked();
                                    },
                                    null,
                                    false);
            return;
        }
        else if (LPGameData.instance._dicInventory.ContainsKey(_type) && LPGameData.instance._dicInventory[_type].nRemainCount + _bundleCount > 999)
        {
            LPCommonDialog.ShowOkay(Localization.Get("lobby_exceed_max_item"), null, null, false);
            return;
        }
        string messaage = string.Format(Localization.Get("lobby_purchase_item"), _itmeName.text, _bundleCount);

        LPCommonDialog.ShowOkay(messaage, () =>
        {
            RequestBuyGameGoodsInGame(_itemBundleGoodsNo);
        },
        null,
        false);
    }

    /// <summary>
    /// Delegates to the lobby, which opens the friend point popup.
    /// </summary>
    public void OnOpenFriendPointPopupClicked()
    {
        LobbyUIControl.instance.OnFriendPointButtonClicked();
    }

    /// <summary>
    /// 아이템 구매 리퀘스트
    /// </summary>
    void RequestBuyGameGoodsInGame(uint goodsNo)
    {
        Logger.Log("**********goodsNo = " + goodsNo);
        // Both buttons are disabled before the async call so a second request cannot be sent while
        // one is pending; SetInfo turns them back on.
        SetButtonEnable(false);
        REQ_V130_BuyGameItemGoods reqBuyGameGoodsInGame = new REQ_V130_BuyGameItemGoods();
        reqBuyGameGoodsInGame.userNo = LPCommon.instance.user._number;
        reqBuyGameGoodsInGame.goodsNo = goodsNo;
        reqBuyGameGoodsInGame.discountEventId = _discountEventId;
        reqBuyGameGoodsInGame.bonusEventId = _bonusEventId;

        NetworkController.instance.HttpAsyncCall(reqBuyGameGoodsInGame, false, false, false, false);
    }

    /// <summary>
    /// 아이템 구매하기 위해 루비샵 오픈 버튼에 대한 대응
    /// </summary>
    public void OnRubyShopButtonClicked()
    {
        LobbyUIControl.instance.OnRubyShopButtonClicked();
    }

    /// <summary>
    /// Runs the base close and then disables the buy buttons.
    /// </summary>
    public void ClosePopup()
    {
        base.OnClosePopupButtonClicked();
        SetButtonEnable(false);
    }

    public override void OnClosePopupButtonClicked()
    {
        ClosePopup();
        // The close count persists across sessions: a stored 69 becomes 70, which triggers the
        // promotion request and resets the count to 0; any other value is saved incremented.
        int count = PlayerPrefs.GetInt("itemShopClose", 0);
        count++;
        if (count % 70 == 0)
        {
            REQ_RubyPromotionPopup reqRubyPromotionPopup = new REQ_RubyPromotionPopup();
            reqRubyPromotionPopup.userNo = LPCommon.instance.user._number;
            reqRubyPromotionPopup.promotionPopupType = 2; // 루비상점페이지(0), 받은우편함(1), 아이템샵(2)
            reqRubyPromotionPopup.messageSequence = 0; // 0 첫팝업, 1~ n ...
            NetworkController.instance.HttpAsyncCall(reqRubyPromotionPopup, false, false, false, false);
            count = 0;
        }
        PlayerPrefs.SetInt("itemShopClose", count);
    }

    
}
