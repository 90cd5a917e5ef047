/*
 * Shows a ruby purchase offer popup in one of two variants, and the isBoss setter picks the
 * artwork and the three localized texts for the variant. Each response-specific SetInfo sets the
 * variant first, then passes its RUBYGOODS record to SetInfo(RUBYGOODS), which fills the count and
 * cost labels and stores the product id, amount and price strings. The buy handler reads those
 * stored values to check the ruby cap and build the confirmation text, and on OK reserves the
 * purchase through LineSDKController. Closing runs two chained scale animations and then removes,
 * unloads and hides the popup.
 */
using UnityEngine;


public class ProposalPopup : LPCommonPopup
{
    public UITexture _image;
    public UIButton _buttonBuy;
    public UILabel _labelTitle;
    public UILabel _labelDescA;
    public UILabel _labelDescB;
    public UILabel _labelCount;
    public UILabel _labelCost;

    /// <summary>
    /// Holds the texture from LPDownload; UnloadTexture only drops this reference.
    /// </summary>
    Texture2D _imageTexture = null;
    /// <summary>
    /// Display price with the localized currency mark in front, used only in the purchase
    /// confirmation message.
    /// </summary>
    string _strPrice;
    /// <summary>
    /// 구매 상품 아이디
    /// </summary>
    string productID;
    string priceJP;
    string priceUSD;
    uint goodsNo;
    uint goodsAmount;

    /// <summary>
    /// Serialized so the inspector can hold a value, but only assigning through isBoss loads the
    /// matching art and texts.
    /// </summary>
    [SerializeField]
    bool _isBoss = false;
    public bool isBoss
    {
        get
        {
            return _isBoss;
        }
        // Every assignment reloads the texture and overwrites all three labels, even when the
        // value has not changed.
        set
        {
            _isBoss = value;
            if (_isBoss)
            {
                LoadTexture("Event_Proposal_Boss");
                _labelTitle.text = Localization.Get("lb_mail_Bosschoice_name");
                _labelDescA.text = Localization.Get("lb_mail_Bosschoice_text1");
                _labelDescB.text = Localization.Get("lb_mail_Bosschoice_text2");
            }
            else
            {
                LoadTexture("Event_Proposal_Sally");
                _labelTitle.text = Localization.Get("lb_mail_HappyLetter_name");
                _labelDescA.text = Localization.Get("lb_mail_HappyLetter_text1");
                _labelDescB.text = Localization.Get("lb_mail_HappyLetter_text2");
            }
        }
    }

    void Start()
    {

    }

    void UnloadTexture()
    {
        _imageTexture = null;
    }
    /// <summary>
    /// Drops the old reference first; on success the widget is resized to the texture's pixel size,
    /// and on failure the image is cleared after the error dialog is queued.
    /// </summary>
    void LoadTexture(string textureName)
    {
        UnloadTexture();
        _imageTexture = LPDownload.instance.Load(LPDownload.eResourceType.IMAGEDATA, textureName) as Texture2D;
        if (_imageTexture != null)
        {
            _image.mainTexture = _imageTexture;
            _image.MakePixelPerfect();
        }
        else
        {
            // Both the confirm and the dismiss callback lead to GotoLogin, so a missing image
            // always ends at the login screen.
            LPCommonDialog.ShowOkay(Localization.Get("lb_invalid_file"),
                                    () =>
                                    {
                                        LPCommon.instance.GotoLogin();
                                    },
                                    () =>
                                    {
                                        LPCommon.instance.GotoLogin();
                                    },
                                    false);
            _image.mainTexture = null;
        }
    }

    void OnDestroy()
    {
        UnloadTexture();

        _image = null;
        _buttonBuy = null;
        _labelTitle = null;
        _labelDescA = null;
        _labelDescB = null;
        _labelCount = null;
        _labelCost = null;
        base.OnDestroy();
    }

    /// <summary>
    /// The variant must be set before the goods are applied so the art and title are in place when
    /// the labels are filled.
    /// </summary>
    public void SetInfo(RES_V210_BossSuggestion msg)
    {
        isBoss = true;
        SetInfo(msg.rubyGoods);
    }

    public void SetInfo(RES_V210_LuckyChainMail msg)
    {
        isBoss = false;
        SetInfo(msg.rubyGoods);
    }
    void Update()
    {

    }
    public override void OnClosePopupButtonClicked()
    {
        // Ignores the close while a network response is pending, and when the popup is already
        // inactive so a second close does not replay the animation.
        if (NetworkController.isWaitingForResponse)
        {
            return;
        }
        if (!gameObject.activeSelf) return;

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);

        // First a 0.1 s linear shrink to 0.98, then from whatever scale that left a 0.35 s quad
        // ease-in down to zero, and only then the teardown.
        AnimateScale.Do(_popup, EZAnimation.ANIM_MODE.FromTo, Vector3.one, new Vector3(0.98f, 0.98f, 0.98f), EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), 0.1f, 0.0f, null,
                delegate (EZAnimation anim)
                {
                    AnimateScale.Do(_popup, EZAnimation.ANIM_MODE.FromTo, _popup.transform.localScale, Vector3.zero, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.QuadEaseIn), 0.35f, 0.0f, null,
                    delegate (EZAnimation anim2)
                    {
                        LobbyUIControl.instance._popupMgr.RemoveEnablePopup(this);
                        UnloadTexture();
                        DoDelegate();
                        // Unity's object check skips the move and deactivation if the GameObject
                        // was destroyed while the animation ran.
                        if (gameObject)
                        {
                            gameObject.transform.localPosition = new Vector3(0f, 1200f, 0f);
                            gameObject.SetActive(false);
                        }
                    }
                    );
                }
                );

    }
    public void SetInfo(RUBYGOODS info)
    {
        string strInfo = string.Format("info.productId = {0}, info.nGoodsNo = {1} , nGoodsPriceUSD = {2}, nGoodsPriceJPY = {3}, nGoodsDiscountRatio = {4}, isGoodsDiscount = {5}",
                                        info.productId, info.nGoodsNo, info.nGoodsPriceUSD, info.nGoodsPriceJPY, info.nGoodsDiscountRatio, info.isGoodsDiscount);
        Logger.Log(strInfo);

        productID = info.productId;
        goodsNo = info.nGoodsNo;
        goodsAmount = info.nGoodsAmount;
        // The label splits the total into base plus bonus, e.g. nGoodsAmount 110 with
        // nBonusItemCount 10 shows "100+10".
        _labelCount.text = (info.nGoodsAmount - info.nBonusItemCount).ToString() + "+" + info.nBonusItemCount.ToString();
        // For example, a USD price of 1234 becomes "1,234.00" with the USD pattern, and a JPY
        // price of 1200 becomes "1,200" with N0.
        _strPrice = LPLocalization.LPLanguage == SystemLanguage.Japanese ? info.nGoodsPriceJPY.ToString("N0") : info.nGoodsPriceUSD.ToString("#,###.00");
        _labelCost.text = LPLocalization.LPLanguage == SystemLanguage.Japanese ? "&" + info.nGoodsPriceJPY.ToString("N0") : "$" + info.nGoodsPriceUSD.ToString("#,###.00");
        // The confirmation text gets the localized mark, while the cost label above uses fixed
        // symbols.
        _strPrice = Localization.Get("lb_purchase_language_mark") + _strPrice;
        priceJP = info.nGoodsPriceJPY.ToString();
        priceUSD = info.nGoodsPriceUSD.ToString();

        // The aggregated-info request is made only when a LineSDKController instance exists.
        if (LineSDKController.instance)
        {
            LineSDKController.instance.RequestAggregatedInfo(true);
        }
    }
    /// <summary>
    /// Besides the sound, this runs the whole buy flow, and it relies on SetInfo having filled
    /// goodsAmount, _strPrice and productID.
    /// </summary>
    void RubyItemButtonClickedSound()
    {
        Logger.Log("buy ruby item button clicked");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        // Cap check on the total after purchase: holding 99950 and buying 100 gives 100050, which
        // is over 99999, so the purchase is refused.
        if (LPCommon.instance.ruby + goodsAmount > 99999)
        {
            LPCommonDialog.ShowOkay(Localization.Get("lb_rubyshop_exceed"), null, null, false);
            return;
        }

        string messaage = string.Format(Localization.Get("lb_rubyshop_purchase"), _labelCount.text, _strPrice);
        string language = LPLocalization.LPLanguage == SystemLanguage.Japanese ? "JPY" : "USD";

        // The reservation is sent only on OK; the null dismiss callback means closing the dialog
        // does nothing.
        LPCommonDialog.ShowOkay(messaage, () =>
        {
            LineSDKController.instance.PurchaseReserve(productID);
        },
        null
        ,
        false);

        string priceBuy = language == "JPY" ? priceJP : priceUSD;
    }
}
