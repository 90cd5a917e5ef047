/*
 * Drives the lobby's top and bottom HUD through one scene-wide instance that other code reaches
 * via the static instance property; it is set in Awake and cleared in OnDestroy. Start picks two
 * UIRoot heights from the screen aspect ratio and sets a once-per-day new-mission badge. After
 * that, the setters and Set* methods toggle badges, event tags, heart timers and panel visibility
 * from server event flags and values held in LPCommon. Button handlers first check
 * NewLobbyControl's blockInput, play a click sound, and usually send a request through
 * NetworkController, often turning input off first with SetEnableInput(false). Show* methods hand
 * server responses to PopupManager, and CompleteBuyItem applies a purchase result to ruby,
 * inventory and any open popups.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using XDR;

public class LobbyUIControl : MonoBehaviour
{
    public UICamera            _uicamera;
    public PopupManager        _popupMgr;
    public Transform           _anchor;
    public UILabel             _heartCnt;
    public UILabel             _heartTime;
    public UILabel             _heartFull;
    public UISprite            _heartIcon;
    public GameObject          _infiniteIcon;
    public UILabel             _ruby;
    public UILabel             _ship;
    public GameObject          _goTreasureTimeLeft;
    public TimeChecker         _treasureTimeLeft;
    /// <summary>
    /// SetMailCount writes the same count into every label here and dereferences each entry, so no
    /// slot may be left empty.
    /// </summary>
    public UILabel[]           _mailCnt;
    /// <summary>
    /// Shown together when the mail count is nonzero and hidden together when it is zero.
    /// </summary>
    public GameObject[]        _mail;
    public Counter[]           _friendCoin;
    public GameObject          _heartEff;
    public GameObject          _newMission;
    public UIPanel             _topPanel;
    public UIPanel             _bottomPanel;
    public UIPanel             _bgPanel;
    /// <summary>
    /// Active only while SetBGDepth receives a positive popup count.
    /// </summary>
    public UITexture           _bgCurtain;
    public GameObject          _topUI;
    public GameObject          _shipUI;
    [SerializeField] private UISprite       _rubyEventImage;
    [SerializeField] private UISprite       _imageOvenEvent;
    [SerializeField] private GameObject     _goOvenCnt;
    [SerializeField] private GameObject     _imageOvenCnt;
    [SerializeField] private UISprite       _imageMinimonEvent;
    [SerializeField] private UITexture      _imageMinimon;
    /// <summary>
    /// Shown in place of the minimon image when no minimon is equipped; see UpdateEquippedMinimon.
    /// </summary>
    [SerializeField] private GameObject     _goEmpty;
    /// <summary>
    /// Visible while either of the two minimon flags below is true; both property setters recompute
    /// it.
    /// </summary>
    [SerializeField] private GameObject     _goHasMinimonReward;
    private bool _hasMinimonProduct = false;
    private bool _hasMinimonCollectionReward = false;
    /// <summary>
    /// Any of the three non-None values turns the minimon event tag on; None hides it.
    /// </summary>
    public enum MinimonSaleInfo {
        None = 0,
        Chanceup,    
        Double,
        Sale,
    }
    /// <summary>
    /// 0 casts to None, so the tag starts in its hidden state.
    /// </summary>
    private MinimonSaleInfo _minimonSaleInfo = 0;
    [SerializeField] private UILabel        _labelOvenCnt;
    [SerializeField] private UISprite       _heartEventImage;

    /// <summary>
    /// Both heights are computed once in Start from the screen aspect ratio; they stay 0 if Start
    /// returns early because no UIRoot was found.
    /// </summary>
    private int _fixedHeight;
    private int _defaultHeight;
    /// <summary>
    /// Starts at the enum's zero value; the uiState setter ignores any assignment equal to the
    /// current value.
    /// </summary>
    private UIState _uiState;
    private UIRoot _uiRoot;

    /// <summary>
    /// Set in Awake and reset to null in OnDestroy, so callers running outside this object's
    /// lifetime see null.
    /// </summary>
    public static LobbyUIControl instance { get; private set; }

    /// <summary>
    /// Write-only. A time after LPCommon's current time shows the countdown and registers a
    /// callback that hides it on expiry. A past or equal time hides the countdown at once and
    /// clears the callback.
    /// </summary>
    public double treasureExpiredTime { set
        {
            if (value > LPCommon.instance.curTime)
            {
                _goTreasureTimeLeft.SetActive(true);
                _treasureTimeLeft.SetDelegate(() => { _goTreasureTimeLeft.SetActive(false); });
                _treasureTimeLeft.expiredTime = value;
            }
            else
            {
                _goTreasureTimeLeft.SetActive(false);
                _treasureTimeLeft.SetDelegate(null);
            }
        }
    }

    /// <summary>
    /// Picks the layout in priority order: hidden UI beats the ship view, and the ship view beats
    /// the default top-and-bottom layout. The uiState setter then does the actual toggling.
    /// </summary>
    public void UpdateUIState()
    {
        if (_popupMgr.hasUIHidden)
        {
            uiState = UIState.None;
        }
        else if (_popupMgr.hasShipShown)
        {
            uiState = UIState.ShipUI;
        }
        else
        {
            uiState = UIState.TopNBottom;
        }
    }

    /// <summary>
    /// The tag shows with event_tag while cash-back is on and is hidden otherwise. The activeSelf
    /// checks avoid redundant SetActive calls.
    /// </summary>
    public void SetRubyEvent(bool isEnableCashBackEvent)
    {
        if (isEnableCashBackEvent)
        {
            if (!_rubyEventImage.gameObject.activeSelf)
            {
                _rubyEventImage.gameObject.SetActive(true);
            }
            _rubyEventImage.spriteName = "event_tag";
        }
        else
        {
            if (_rubyEventImage.gameObject.activeSelf)
            {
                _rubyEventImage.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The chance event outranks the discount: with both flags true the tag reads event_tag, not
    /// sale_tag. The oven count group is hidden whenever either event is on and shown when neither
    /// is, so the tag and the count never appear together.
    /// </summary>
    public void SetOvenEvent(bool isEnableOvenChanceEvent, bool isEnableOvenDiscountEvent)
    {
        if (isEnableOvenChanceEvent)
        {
            if (!_imageOvenEvent.gameObject.activeSelf)
            {
                _imageOvenEvent.gameObject.SetActive(true);
            }
            _imageOvenEvent.spriteName = "event_tag";
        }
        else if (isEnableOvenDiscountEvent)
        {
            if (!_imageOvenEvent.gameObject.activeSelf)
            {
                _imageOvenEvent.gameObject.SetActive(true);
            }
            _imageOvenEvent.spriteName = "sale_tag";
        }
        else
        {
            if (_imageOvenEvent.gameObject.activeSelf)
            {
                _imageOvenEvent.gameObject.SetActive(false);
            }
        }

        if (isEnableOvenChanceEvent || isEnableOvenDiscountEvent){
            if (_goOvenCnt.activeSelf){
                _goOvenCnt.SetActive(false);
            }
        }
        else{
            if (!_goOvenCnt.activeSelf){
                _goOvenCnt.SetActive(true);
            }
        }
    }
    
    /// <summary>
    /// Each setter stores its own flag and ORs it with the other, so the badge stays on while
    /// either flag is true. For example, clearing the product flag while a collection reward
    /// remains keeps the badge visible.
    /// </summary>
    public bool hasMinimonProduct {
        get { return _hasMinimonProduct; }
        set { 
            _hasMinimonProduct = value;
            Logger.Log.Invoke("_hasMinimonProduct : " + _hasMinimonProduct + ", _hasMinimonCollectionReward : " + _hasMinimonCollectionReward);
            _goHasMinimonReward.SetActive(_hasMinimonProduct || _hasMinimonCollectionReward);
        }
    }

    public bool hasMinimonCollectionReward {
        get { return _hasMinimonCollectionReward; }
        set { 
            _hasMinimonCollectionReward = value;
            Logger.Log.Invoke("_hasMinimonProduct : " + _hasMinimonProduct + ", _hasMinimonCollectionReward : " + _hasMinimonCollectionReward);
            _goHasMinimonReward.SetActive(_hasMinimonProduct || _hasMinimonCollectionReward);
        }
    }

    /// <summary>
    /// Chanceup, Double and Sale all activate the tag with the same sprite. None, and any cast
    /// value outside the enum, falls to default and hides it.
    /// </summary>
    public MinimonSaleInfo minimonSaleInfo {
        get { return _minimonSaleInfo; }
        set
        {
            _minimonSaleInfo = value;
            switch (_minimonSaleInfo)
            {
                case MinimonSaleInfo.Chanceup:
                case MinimonSaleInfo.Double:
                    _imageMinimonEvent.gameObject.SetActive(true);
                    _imageMinimonEvent.spriteName = "event_tag";
                    break;
                case MinimonSaleInfo.Sale:
                    _imageMinimonEvent.gameObject.SetActive(true);
                    _imageMinimonEvent.spriteName = "event_tag";
                    break;
                default:
                    _imageMinimonEvent.gameObject.SetActive(false);
                    break;
            }
        }
    }

    /// <summary>
    /// The count is stored only as label text and the getter parses it back, so setting 7 writes
    /// "07" and reading it returns 7.
    /// </summary>
    public int ovenCnt {
        get
        {
            return Convert.ToInt32(_labelOvenCnt.text);
        }
        set
        {
            // Values under ten get a leading zero: 0 becomes "00", 9 becomes "09", and 10 stays
            // "10".
            _labelOvenCnt.text = value >= 10 ? value.ToString() : "0" + value.ToString();
            // The count image shows only for positive counts; at zero it is hidden while the label
            // still reads "00".
            if (value > 0){
                if (!_imageOvenCnt.activeSelf){
                    _imageOvenCnt.SetActive(true);
                }
            }
            else{
                if (_imageOvenCnt.activeSelf){
                    _imageOvenCnt.SetActive(false);    
                }
            }
        }
    }

    /// <summary>
    /// Infinite hearts in LPCommon count the same as the time-goods flag and outrank the discount
    /// flag, so event_tag wins over sale_tag. With nothing set, the tag is hidden.
    /// </summary>
    public void SetHeartEvent(bool isEnableHeartTimeGoodsEvent, bool isEnableHeartDiscountEvent)
    {
        if (LPCommon.instance.isInfiniteHeartEnabled || isEnableHeartTimeGoodsEvent)
        {
            if (!_heartEventImage.gameObject.activeSelf)
            {
                _heartEventImage.gameObject.SetActive(true);
            }
            _heartEventImage.spriteName = "event_tag";
        }
        else if (isEnableHeartDiscountEvent)
        {
            if (!_heartEventImage.gameObject.activeSelf)
            {
                _heartEventImage.gameObject.SetActive(true);
            }
            _heartEventImage.spriteName = "sale_tag";
        }
        else
        {
            if (_heartEventImage.gameObject.activeSelf)
            {
                _heartEventImage.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Applies one event-status message to the ruby, oven and heart tags in that order, then
    /// refreshes the level-start popup only if it is open.
    /// </summary>
    public void SetLobbyEvent(RES_V160_EventStatus msg)
    {
        Logger.Log.Invoke(string.Format("SetLobbyEvent : {0} {1} {2}", msg.isEnableItemBonusEvent,  msg.isEnableCashBackEvent, msg.isEnableItemDiscountEvent));
        SetRubyEvent(msg.isEnableCashBackEvent);
        SetOvenEvent(msg.isEnableOvenChanceEvent, msg.isEnableOvenDiscountEvent);
        SetHeartEvent(msg.isEnableHeartTimeGoodsEvent, msg.isEnableHeartDiscountEvent);
        if (_popupMgr.isLevelStartPopupShown){
            _popupMgr.levelStartPopup.UpdateEvent();
        }
    }

    /// <summary>
    /// Passes straight through to the UIRoot found in Start. Reading or writing it before Start, or
    /// after Start failed to find a root, dereferences a null _uiRoot.
    /// </summary>
    public int manualHeight
    {
        get { return _uiRoot.manualHeight; }
        set { _uiRoot.manualHeight = value; }
    }

    /// <summary>
    /// Switches to the height Start computed against the fixed 1.5 ratio; SetDefaultHeight restores
    /// the aspect-based default.
    /// </summary>
    public void SetFixedHeight()
    {
        manualHeight = _fixedHeight;
    }

    public void SetDefaultHeight()
    {
        manualHeight = _defaultHeight;
    }

    /// <summary>
    /// Assigning the current value does nothing, so nothing is logged or toggled. TopUI is tested
    /// before ShipUI, so if both bits are set only the top UI shows.
    /// </summary>
    public UIState uiState{
        set{
            if (_uiState == value) return;
            _uiState = value;
            Logger.Log.Invoke("_uiState = " + _uiState);
            if ((_uiState & UIState.TopUI) == UIState.TopUI){
                _topUI.SetActive(true);
                _shipUI.SetActive(false);
            }else if ((_uiState & UIState.ShipUI) == UIState.ShipUI){
                _topUI.SetActive(false);
                _shipUI.SetActive(true);
            }else{
                _topUI.SetActive(false);
                _shipUI.SetActive(false);
            }
            // The bottom panel is hidden first and turned back on only when the bits under
            // BottomFilter equal BottomUI exactly; any other combination leaves it hidden.
            _bottomPanel.gameObject.SetActive(false);
            switch (_uiState & UIState.BottomFilter){
                case UIState.BottomUI:
                    _bottomPanel.gameObject.SetActive(true);
                    break;
            }
        }
        get { return _uiState; }
    }

    /// <summary>
    /// Setting instance here makes it reachable from the Start methods of objects loaded alongside
    /// this one.
    /// </summary>
    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // Searches this object and its parents. Without a UIRoot, Start stops here and skips the
        // height setup, the mission badge and the minimon reset below.
        _uiRoot         = NGUITools.FindInParents<UIRoot>(this.gameObject);

        if (_uiRoot == null)
        {
            Logger.LogWarning("UICameraResizer - can't find UIRoot Component.");
            return;
        }

        // This local float shadows the manualHeight property, which is why the property is reached
        // as this.manualHeight below.
        float manualHeight = _uiRoot.manualHeight;

        // Ratios are height over width. Example: a 1080x2340 screen gives devHeight 2.1667.
        // Against a ratio of 1.5 that gives normalizedHeight 1.4444, and with a root height of
        // 1280 the result is floor(1280 * 1.4444) = 1848.
        float devHeight = ((float)Screen.height) / ((float)Screen.width);
        float originalHeight = LPCommon.SCREEN_HEIGHT / LPCommon.SCREEN_WIDTH;
        float normalizedHeight = (devHeight/originalHeight);
        // Only screens taller than the reference ratio raise the height; equal or wider screens
        // keep the root's current manualHeight.
        if (originalHeight < devHeight)
        {
            _defaultHeight = Mathf.FloorToInt(manualHeight * normalizedHeight);
        }
        else
        {
            _defaultHeight = this.manualHeight;
        }

        // Same rule as above, with 1.5 in place of the reference screen ratio; the result is what
        // SetFixedHeight applies.
        float fixedHeight = 1.5f;
        normalizedHeight = (devHeight/fixedHeight);
        if (fixedHeight < devHeight)
        {
            _fixedHeight = Mathf.FloorToInt(manualHeight * normalizedHeight);
        }
        else
        {
            _fixedHeight = this.manualHeight;
        }

        // The default height is applied immediately; SetFixedHeight can replace it later.
        this.manualHeight = _defaultHeight;

        // WeeklyMission
        int latestNewMissionState = PlayerPrefs.GetInt("WeeklyMission.New", -1);
        // This is only the day of the month after shifting UTC by nine hours, so it is compared
        // with the stored day number, not a full date.
        int now = System.DateTime.UtcNow.AddHours(9).Day;
        // The stored value starts at -1, which no day matches, so the badge shows on the first
        // run. After that it shows once whenever the day number changes and stays hidden on later
        // starts that same day.
        if (latestNewMissionState != now)
        {
            // 다르면 새미션
            _newMission.SetActive(true);
            PlayerPrefs.SetInt("WeeklyMission.New", now);
        }
        else
        {
            // 같으면 이전 상태 유지
            _newMission.SetActive(false);
        }

        // reset
        hasMinimonCollectionReward = false;
        // The collection flag was set false on the line before, so after this assignment both
        // flags are false and the reward badge is hidden.
        hasMinimonProduct = false;
    }

    /// <summary>
    /// Drops the serialized references and the static instance, nulling the mail array elements
    /// before the arrays themselves. Anything that reads LobbyUIControl.instance afterwards gets
    /// null.
    /// </summary>
    private void OnDestroy()
    {
        _uiRoot = null;
        _uicamera = null;
        _popupMgr = null;
        _anchor = null;
        _heartCnt = null;
        _heartTime = null;
        _heartFull = null;
        _topPanel = null;
        _bottomPanel = null;
        _bgPanel = null;
        _bgCurtain = null;
        _topUI = null;
        _shipUI = null;
        _ruby = null;
        _ship = null;
        _friendCoin = null;
        _treasureTimeLeft = null;

        _imageOvenEvent = null;
        _goOvenCnt = null;
        _imageOvenCnt = null;
        _labelOvenCnt = null;
        _imageMinimonEvent = null;
        _imageMinimon = null;
        _goEmpty = null;
        _goHasMinimonReward = null;
        
        _heartEff = null;
        _newMission = null;
        _heartIcon = null;
        _infiniteIcon = null;
        _rubyEventImage = null;
        _heartEventImage = null;

        if (_mailCnt != null && _mailCnt.Length > 0){
            for (int i = 0; i < _mailCnt.Length; ++i){
                _mailCnt[i] = null;
            }
        }
        _mailCnt = null;

        if (_mail != null && _mail.Length > 0){
            for (int i = 0; i < _mail.Length; ++i){
                _mail[i] = null;            
            }
        }
        _mail = null;

        instance = null;
    }

    /// <summary>
    /// The curtain shows while at least one popup is open. Depth is 9 plus 3 per popup, with a
    /// floor of 10: 0 popups gives 10, 1 gives 12, 2 gives 15, and a negative count also gives 10.
    /// </summary>
    public void SetBGDepth(int popupCount)
    {
        Logger.Log.Invoke("SetBGDepth popupCount = " + popupCount);
        if (popupCount > 0){
            if (!_bgCurtain.gameObject.activeSelf){
                _bgCurtain.gameObject.SetActive(true);                
            }
        }else{
            if (_bgCurtain.gameObject.activeSelf){
                _bgCurtain.gameObject.SetActive(false);
            }
        }
        _bgPanel.depth = Mathf.Max(9 + (popupCount * 3), 10);
    }

    /// <summary>
    /// Turns the UICamera component off or on. Several handlers below turn it off before sending a
    /// request, and input stays off until SetEnableInput(true) is called.
    /// </summary>
    public void SetEnableInput(bool bEnable)
    {
        Logger.Log.Invoke("SetEnableInput : " + bEnable);
        _uicamera.enabled = bEnable;
    }

    /// <summary>
    /// Picks one of three heart displays from LPCommon. Infinite hearts show the infinite icon with
    /// no count or timer. Time-based hearts show the timer at font size 25 with a different icon.
    /// Normal counting shows the full label at five or more hearts, or else the timer at size 28.
    /// </summary>
    public void SetHeart()
    {
        if (LPCommon.instance.isInfiniteHeartEnabled)
        {
            _infiniteIcon.SetActive(true);
            _heartFull.gameObject.SetActive(false);
            _heartTime.gameObject.SetActive(false);
            _heartCnt.gameObject.SetActive(false);
            _heartIcon.spriteName = "basic_ui_top_icon_heart";
            _heartIcon.MakePixelPerfect();
            _heartEff.SetActive(true);
            
        }
        else if (LPCommon.instance.isTimeBaseHeartEnabled)
        {
            _infiniteIcon.SetActive(false);
            _heartFull.gameObject.SetActive(false);
            _heartTime.gameObject.SetActive(true);
            _heartTime.fontSize = 25;
            _heartCnt.gameObject.SetActive(false);
            _heartIcon.spriteName = "lobby_item_unlimitedheart";
            _heartIcon.MakePixelPerfect();
            _heartEff.SetActive(true);
        }
        else
        {
            _infiniteIcon.SetActive(false);
            _heartIcon.spriteName = "basic_ui_top_icon_heart";
            _heartIcon.MakePixelPerfect();
            _heartEff.SetActive(false);
            if (LPCommon.instance.heartCount >= 5)
            {
                _heartFull.gameObject.SetActive(true);
                _heartTime.gameObject.SetActive(false);
            }
            else
            {
                _heartFull.gameObject.SetActive(false);
                _heartTime.gameObject.SetActive(true);
                _heartTime.fontSize = 28;
            }
            _heartCnt.gameObject.SetActive(true);
            _heartCnt.text = LPCommon.instance.heartCount.ToString();
        }
        // With no time remaining, UpdateHeart is not called and the timer label keeps its previous
        // text.
        if (LPCommon.instance.remainingForHeart > 0)
        {
            UpdateHeart();
        }
    }

    /// <summary>
    /// Once the remainder reaches zero, the full-or-timer choice and the count label are redone
    /// first. The timer text is then always rewritten, so a zero remainder prints 00:00, or 0:00:00
    /// for time-based hearts.
    /// </summary>
    public void UpdateHeart()
    {
        if (LPCommon.instance.remainingForHeart <= 0)
        {
            if (LPCommon.instance.heartCount >= 5)
            {
                _heartFull.gameObject.SetActive(true);
                _heartTime.gameObject.SetActive(false);
            }
            else
            {
                _heartFull.gameObject.SetActive(false);
                _heartTime.gameObject.SetActive(true);
            }
            _heartCnt.text = LPCommon.instance.heartCount.ToString();
        }

        // Only the TimeSpan components are printed. Time-based hearts use hours:minutes:seconds,
        // so 3725 seconds shows 1:02:05; the normal timer prints minutes and seconds, so 125
        // seconds shows 02:05.
        TimeSpan t = TimeSpan.FromSeconds(LPCommon.instance.remainingForHeart);
        string strTime = string.Empty;
        if (LPCommon.instance.isTimeBaseHeartEnabled){
            strTime = string.Format("{0:D1}:{1:D2}:{2:D2}", t.Hours, t.Minutes, t.Seconds);
        }
        else{
            strTime = string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);
        }
        _heartTime.text = strTime;
    }

    /// <summary>
    /// Writes the same count into every mail label and hides every mail object at zero, showing
    /// them otherwise. It then passes the count to the heart shop popup if that popup is open.
    /// </summary>
    public void SetMailCount(int mailCount)
    {
        Logger.Log.Invoke("SetMailCount = " + mailCount);
        foreach (var i in _mailCnt)
        {
            i.text = mailCount.ToString();
        }
        foreach (var i in _mail)
        {
            i.SetActive(mailCount == 0 ? false : true);
        }

        if (instance._popupMgr.isHeartShopPopupShown)
        {
            instance._popupMgr.heartShopPopup.SetMailCount(mailCount);
        }
    }

    #region UI Button Event
    /// <summary>
    /// Like the other lobby buttons, this returns silently while NewLobbyControl exists with
    /// blockInput set; with no NewLobbyControl the click goes through.
    /// </summary>
    public void OnSettingButtonClicked()
    {
        if (NewLobbyControl.instance && NewLobbyControl.instance.blockInput ) return;
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        _popupMgr.ShowSettingPopup();
    }

    /// <summary>
    /// The sound plays even when the popup is already open, because the open check comes after it.
    /// </summary>
    public void OnInfoButtonClicked()
    {
        if (NewLobbyControl.instance && NewLobbyControl.instance.blockInput ) return;
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        if (_popupMgr.isEventInfoPopupShown)
        {
            return;
        }
        _popupMgr.ShowEventInfoPopup(false, null);
    }

    /// <summary>
    /// No blockInput check or sound here; it only guards against opening the popup a second time.
    /// </summary>
    public void ShowEventStageInfoPopup()
    {
        if (_popupMgr.isEventStageInfoPopupShown)
        {
            return;
        }
        _popupMgr.ShowEventStageInfoPopup();
    }
    
    /// <summary>
    /// This only sends the heart goods request for the current user; ShowHeartShopPopup takes the
    /// matching response type.
    /// </summary>
    public void OnHeartShopButtonClicked()
    {
        if (NewLobbyControl.instance && NewLobbyControl.instance.blockInput ) return;
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        if (_popupMgr.isHeartShopPopupShown)
        {
            return;
        }
        REQ_V190_HeartGoodsList msg = new REQ_V190_HeartGoodsList();
        msg.userNo = LPCommon.instance.user._number;
        NetworkController.instance.HttpAsyncCall(msg);
    }

    /// <summary>
    /// Input is turned off only after the already-open check, so clicking while the shop is open
    /// leaves input on.
    /// </summary>
    public void OnRubyShopButtonClicked()
    {
        Logger.Log.Invoke("OnRubyShopButtonClicked");
        if (NewLobbyControl.instance && NewLobbyControl.instance.blockInput ) return;
        Logger.Log.Invoke("OnRubyShopButtonClicked -- 1");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        if (_popupMgr.isRubyShopPopupShown)
        {
            return;
        }

        Logger.Log.Invoke("OnRubyShopButtonClicked -- 2");
        SetEnableInput(false);
        REQ_V280_RubyGoodsList msg = new REQ_V280_RubyGoodsList();
        NetworkController.instance.HttpAsyncCall(msg);
    }

    /// <summary>
    /// Friends are requested only when LPCommon's lineLogin flag is set; otherwise the login prompt
    /// starts and no request is sent.
    /// </summary>
    public void OnFriendButtonClicked()
    {
        if (NewLobbyControl.instance && NewLobbyControl.instance.blockInput ) return;
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        if (_popupMgr.isFriendListPopupShown)
        {
            return;
        }

        if (LPCommon.instance.lineLogin)
        {
            REQ_GetInvitedFriends msg   = new REQ_GetInvitedFriends();
            msg.nUserNo                 = LPCommon.instance.user._number;
            NetworkController.instance.HttpAsyncCall(msg);
        }
        else
        {
            LineSDKController.instance.LeadLineLogin();
        }
    }

    /// <summary>
    /// Sends the treasure-box open info request for the current user; ShowFriendPointPopup takes
    /// the matching response type.
    /// </summary>
    public void OnFriendPointButtonClicked()
    {
        if (NewLobbyControl.instance && NewLobbyControl.instance.blockInput ) return;
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        if (_popupMgr.isFriendPointPopupShown)
        {
            return;
        }
        REQ_V120_TreasureBoxOpenEnableInfo msg = new REQ_V120_TreasureBoxOpenEnableInfo();
        msg.userNo = LPCommon.instance.user._number;
        NetworkController.instance.HttpAsyncCall(msg);
    }

    /// <summary>
    /// No already-open check here: every unblocked click turns input off and requests the message
    /// list again.
    /// </summary>
    public void OnMessageButtonClicked()
    {
        if (NewLobbyControl.instance && NewLobbyControl.instance.blockInput ) return;
        Logger.Log.Invoke("OnMessageButtonClicked");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        SetEnableInput(false);
        REQ_V310_MessageList msg = new REQ_V310_MessageList();
        NetworkController.instance.HttpAsyncCall(msg);
    }

    /// <summary>
    /// Passes null as the follow-up, so the weekly mission popup receives a null delegate for this
    /// request.
    /// </summary>
    public void OnMissionButtonClicked()
    {
        if (NewLobbyControl.instance && NewLobbyControl.instance.blockInput ) return;
        Logger.Log.Invoke("OnMissionButtonClicked");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        RequestWeeklyMission(null);
    }

    public void OnMinimonButtonClicked()
    {
        if (NewLobbyControl.instance && NewLobbyControl.instance.blockInput ) return;
        Logger.Log.Invoke("OnMinimonButtonClicked");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        
        LobbyUIControl.instance.SetEnableInput(false);
        REQ_V230_MinimonPossibilityInfo minimonPossibilityInfo = new REQ_V230_MinimonPossibilityInfo();
        NetworkController.instance.HttpAsyncCall(minimonPossibilityInfo, false, false, true);
    }

    /// <summary>
    /// Three-way choice. An unfinished island fetches its detail info. A finished island that
    /// LPGameData allows to update fetches lobby info and shows the popup on response. Otherwise
    /// the popup opens at once with no request.
    /// </summary>
    public void RequestTreasureButtonClicked()
    {
        if (!LPCommon.instance.isIslandFinished)
        {
            RequestTreasureIslandDetailInfo();
        }
        else if (LPGameData.instance.canUpdateIsland)
        {
            RequestTreasureIslandLobbyInfo();
        }
        else
        {
            // 보물섬 팝업을 보여줌.
            _popupMgr.ShowTreasureIslandPopup();
        }
    }

    /// <summary>
    /// Reads the joined island id from LPCommon.islandJoinInfo, so that join info must already be
    /// present.
    /// </summary>
    public void RequestTreasureIslandDetailInfo()
    {
        instance.SetEnableInput(false);
        REQ_TreasureIslandDetailInfo msg = new REQ_TreasureIslandDetailInfo();
        msg.islandId = LPCommon.instance.islandJoinInfo.joinedIsland;
        NetworkController.instance.HttpAsyncCall(msg, false, false, true);
    }

    /// <summary>
    /// The popup callback is registered with LPPopupController for this exact message object right
    /// after sending it, so the popup opens only when that response arrives.
    /// </summary>
    public void RequestTreasureIslandLobbyInfo()
    {
        instance.SetEnableInput(false);
        REQ_TreasureIslandLobbyInfo msg = new REQ_TreasureIslandLobbyInfo();
        NetworkController.instance.HttpAsyncCall(msg, false, false, true);
        LPPopupController.instance.AddNextOnRes(msg, (XDR.IMessage _msg) => 
        {
            _popupMgr.ShowTreasureIslandPopup();
        });
    }

    /// <summary>
    /// Without the login flag, the login prompt starts and nothing else happens. With it, the
    /// virtual-id choice is checked first, and the treasure flow runs only when that check calls
    /// next.
    /// </summary>
    public void OnButtonTreasureClicked()
    {
        if (NewLobbyControl.instance && NewLobbyControl.instance.blockInput ) return;
        Logger.Log.Invoke("OnButtonTreasureClicked");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        if (!LPCommon.instance.lineLogin)
        {
            LineSDKController.instance.LeadLineLogin();
            return;
        }

        instance.CheckUsingVirtualID(()=>
        {
            RequestTreasureButtonClicked();
        });
    }

    public void OnButtonGachaClicked()
    {
        if (NewLobbyControl.instance && NewLobbyControl.instance.blockInput ) return;
        Logger.Log.Invoke("OnButtonGachaClicked");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        RequestMinimonGatchaReady();
    }

    /// <summary>
    /// Asks once, then remembers the answer in PlayerPrefs. 0 means not yet answered, 1 means the
    /// first dialog was accepted, and 2 means the first was declined but the second accepted. Any
    /// nonzero value calls next straight away. Declining both dialogs runs cancel and leaves 0
    /// stored, so the question returns next time.
    /// </summary>
    public void CheckUsingVirtualID(Action next, Action cancel = null)
    {
        int isVirtual = PlayerPrefs.GetInt("USE Virtual MID", 0);
        Logger.Log.Invoke("isVirtual : " + isVirtual);
        if (isVirtual == 0)
        {
            LPCommonDialog.ShowYesNo(Localization.Get("lb_treasure_showprofile"), () =>
            {
                REQ_TreasureIslandVirtualMid msg = new REQ_TreasureIslandVirtualMid();
                msg.useVirtualMid = true;
                NetworkController.instance.HttpAsyncCall(msg, false, false, true);
                // The answer is saved only inside the response callback, after next has run; until
                // that response arrives the stored value stays 0.
                LPPopupController.instance.AddNextOnRes(msg, (XDR.IMessage _msg) =>
                {
                    Logger.Log.Invoke("CheckUsingVirtualID 1");
                    if (next != null)
                        next();
                    PlayerPrefs.SetInt("USE Virtual MID", 1);
                });
            }, () =>
            {
                LPCommonDialog.ShowYesNo(Localization.Get("lb_event_virtualname"), () =>
                {
                    REQ_TreasureIslandVirtualMid msg = new REQ_TreasureIslandVirtualMid();
                    // Declining the first dialog and accepting this second one sends useVirtualMid
                    // false, and stores 2 when the response comes back.
                    msg.useVirtualMid = false;
                    NetworkController.instance.HttpAsyncCall(msg, false, false, true);
                    LPPopupController.instance.AddNextOnRes(msg, (XDR.IMessage _msg) =>
                    {
                        Logger.Log.Invoke("CheckUsingVirtualID 2");
                        if (next != null)
                            next();
                        PlayerPrefs.SetInt("USE Virtual MID", 2);
                    });
                }, cancel, "msg_btn_enter", "lobby_cancel");
            }, "msg_btn_agree", "msg_btn_disagree");
        }
        else
        {
            if (next != null)
                next();
        }
    }

    /// <summary>
    /// Turns input off and asks to join the given island; nothing in this method turns input back
    /// on.
    /// </summary>
    public void RequestIslandJoin(long islandId)
    {
        instance.SetEnableInput(false);
        REQ_TreasureIslandJoin msg = new REQ_TreasureIslandJoin();
        msg.islandId = islandId;
        NetworkController.instance.HttpAsyncCall(msg, false, false, true);
    }

    public void RequestRandomTreasureIslandsByType(int islandType)
    {
        instance.SetEnableInput(false);
        REQ_RandomTreasureIslandsByType msg = new REQ_RandomTreasureIslandsByType();
        msg.islandTypeId = islandType;
        NetworkController.instance.HttpAsyncCall(msg, false, false, true);
    }

    /// <summary>
    /// The completer is handed to the gacha popup before the request goes out, so it is in place
    /// when the response is handled; passing null stores null.
    /// </summary>
    public void RequestMinimonGatchaReady(Action completer = null)
    {
        instance.SetEnableInput(false);
        instance._popupMgr.minimonGachaPopup.SetGachaDelegate(completer);
        REQ_V290_MinimonGatchaReady msg = new REQ_V290_MinimonGatchaReady();
        NetworkController.instance.HttpAsyncCall(msg);
    }

    public void ShowPurchaseItemPopup(RES_V130_GetGameGoodsListByItemType msg)
    {
        _popupMgr.ShowPurchaseItemPopup(msg);
    }

    public void ShowOpenStagePopup(RES_StageOpenEnableInfo msg)
    {
        _popupMgr.ShowOpenStagePopup(msg);
    }

    public void ShowOpenStage(int curLevel)
    {

    }

    public void ShowLevelMainPopup(RES_PlayLevelMain msg)
    {
        _popupMgr.ShowLevelMainPopup((int)msg.nPlayLevel, msg.lstUserItem, msg.lstFriendLevelScoreRanking);
    }

    /// <summary>
    /// The cast gives the null a type, so overload resolution on ShowLevelMainPopup sees a
    /// friend-ranking list.
    /// </summary>
    public void ShowLevelMainPopup(RES_V120_PlayBonusLevelMain msg)
    {
        _popupMgr.ShowLevelMainPopup((int)msg.nPlayBonusLevel, msg.lstUserItem, (List<FRIEND_LEVEL_SCORE_RANKINGINFO>)null);
    }

    public void ShowLevelMainPopup(RES_V140_EventPlayLevelMain msg)
    {
        _popupMgr.ShowLevelMainPopup((int)msg.nPlayLevel, msg.lstUserItem, (List<FRIEND_LEVEL_SCORE_RANKINGINFO>)null);
    }

    public void ShowLevelMainPopup(RES_TreasureIslandPlayLevelMain msg, List<XDRTreasureIslandRankInfo> leaderBoard)
    {
        _popupMgr.ShowLevelMainPopup(msg.levelId, msg.inventory, leaderBoard);
    }

    /// <summary>
    /// Turns input back on before showing the bonus popup; the popup's close callback clears
    /// NewLobbyControl's blockInput if that object exists.
    /// </summary>
    public void ShowBonusLevelRewardPopup(RES_V120_PlayBonusLevelReward msg)
    {
        SetEnableInput(true);

        _popupMgr.ShowBonusLevelPopup((int)msg.nClearRewardAmount, ()=>{
            if (NewLobbyControl.instance){
                NewLobbyControl.instance.blockInput = false;
            }
        });
    }

    public void UpdateLevelMainInventory()
    {
        _popupMgr.UpdateLevelMainInventory();
    }

    /// <summary>
    /// A nonzero error code shows a dialog chosen by the code, logs it through SendNeloLog and
    /// re-enables the purchase popup's buttons. Success updates ruby and item state, then shows a
    /// confirmation whose close actions refresh whichever popup or stage uses the new count.
    /// </summary>
    public void CompleteBuyItem(RES_V130_BuyGameItemGoods msg)
    {
        Logger.Log.Invoke("CompleteBuyItem msg.nItemType = " + msg.nItemType + " nRemainCount = " + msg.nItemCount);
        if (msg.nErrCode != 0){
            switch ((TALRIREX_ERROR_CODE)msg.nErrCode){
                case TALRIREX_ERROR_CODE.ERR_INVALID_GOODSNO:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
                    break;
                case TALRIREX_ERROR_CODE.ERR_INVALID_EVENT_KEY:
                    // For an invalid event key, both dialog actions close the purchase popup if it
                    // is still open.
                    LPCommonDialog.ShowOkay(Localization.Get("lb_event_invalid"), () =>
                    {
                        if (_popupMgr.isPurchaseItemPopupShown)
                        {
                            _popupMgr.purchaseItemPopup.ClosePopup();
                        }
                    }, () =>
                    {
                        if (_popupMgr.isPurchaseItemPopupShown)
                        {
                            _popupMgr.purchaseItemPopup.ClosePopup();
                        }
                    }, false);
                    break;
                case TALRIREX_ERROR_CODE.ERR_EXCEED_MAX_ITEM:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_exceed_max_item"));
                    break;
                case TALRIREX_ERROR_CODE.ERR_NOT_ENOUGH_RUBY:
                    // Confirming the shortage dialog goes straight into the ruby shop flow,
                    // including its blockInput and already-open checks.
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_shortage_of_ruby"), ()=>{
                        OnRubyShopButtonClicked();
                    });
                    break;
                default:
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
                    break;
            }
            LineSDKController.instance.SendNeloLog(msg.GetName(), ((TALRIREX_ERROR_CODE)msg.nErrCode).ToString(), 2, (int)msg.nErrCode);
            // Runs for every error code, so the buttons come back whichever dialog was shown.
            _popupMgr.purchaseItemPopup.SetButtonEnable(true);
        }else{
            // Taken as the server balance minus the cached balance, before the cache is
            // overwritten below. For example, a cached 100 and a server 70 give -30.
            int consumed = (int)msg.nRuby - LPCommon.instance.ruby;
            // -1 means no level is being played, in which case the last level is reported.
            var currentLevel = LPCommon.instance.playingLevel != -1 ? LPCommon.instance.playingLevel : LPCommon.instance.lastLevel;
            GrowthyController.BuyItems(consumed.ToString(),msg.nRuby.ToString(), msg.nItemType);
            GrowthyController.ItemEvent(currentLevel, msg.nItemType, (int)msg.nBuyItemCount);
            LPCommon.instance.ruby = (int)msg.nRuby;
            string str = string.Empty;
            // Buying the add-heart item shows no confirmation: it marks the level complete and
            // sends an open level result popup back to the lobby.
            if (msg.nItemType == (int)ItemType.IT_ADD_HEART){
                LPCommon.instance.isCompleteLevel = true;
                if (_popupMgr.isLevelResultPopupShown){
                    _popupMgr.levelResultPopup.GoToLobby(true);
                }
            }else{
                string subject = string.Empty;
                // Types not listed leave subject empty, so the formatted message still shows the
                // count but no item name.
                switch((ItemType)msg.nItemType){
                    case ItemType.IT_RAINBOW:
                        subject = Localization.Get("lobby_item_rainbow_ball");
                        break;
                    case ItemType.IT_MIXBALL:
                        subject = Localization.Get("lobby_item_mix_ball");
                        break;
                    case ItemType.IT_ADDMOVE_FIVE:  
                        subject = Localization.Get("lobby_item_add5_string");
                        break;
                    case ItemType.IT_HAMMER:    
                        subject = Localization.Get("lobby_item_hammer_string");
                        break;
                    case ItemType.IT_REFRESH:        
                        subject = Localization.Get("lobby_item_refresh_string");
                        break;
                    case ItemType.IT_MAGICWAND:
                        subject = Localization.Get("lobby_item_magicwand_string");
                        break;  
                    case ItemType.IT_MAGIC_HAND:
                        subject = Localization.Get("lobby_item_magicglove_string");
                        break;
                    case ItemType.IT_BOMB_TRIGGER:
                        subject = Localization.Get("lobby_item_bombtrigger_string");
                        break;
                }

                str = string.Format(Localization.Get("lobby_fill_up_item"), subject, msg.nBuyItemCount.ToString());

                // The count is replaced with the server's total only for item types already in the
                // dictionary; new types are not added here.
                if (LPGameData.instance._dicInventory.ContainsKey(msg.nItemType)){
                    LPGameData.instance._dicInventory[msg.nItemType].nRemainCount = msg.nItemCount;
                }

                // The OK and close actions run the same switch. Ball items update the level-start
                // popup, in-stage items refresh the stage's item count, and in both cases an open
                // purchase popup is closed.
                LPCommonDialog.ShowOkay(str, ()=>{
                    switch((ItemType)msg.nItemType){
                        case ItemType.IT_RAINBOW:
                        case ItemType.IT_MIXBALL:
                            if (_popupMgr.isLevelStartPopupShown){
                                _popupMgr.levelStartPopup.CompleteBuyItem(msg);
                            }
                            if (_popupMgr.isPurchaseItemPopupShown){
                                _popupMgr.purchaseItemPopup.ClosePopup();
                            }
                            break;
                        case ItemType.IT_ADDMOVE_FIVE:  
                        case ItemType.IT_HAMMER:    
                        case ItemType.IT_REFRESH:        
                        case ItemType.IT_MAGICWAND:  
                        case ItemType.IT_MAGIC_HAND:
                        case ItemType.IT_BOMB_TRIGGER:
                        if (StageControl.instance){
                                StageControl.instance._stage.UpdateItemCount();
                            }
                            if (_popupMgr.isPurchaseItemPopupShown){
                                _popupMgr.purchaseItemPopup.ClosePopup();
                            }
                            break;
                    }
                }, ()=>{
                    switch((ItemType)msg.nItemType){
                        case ItemType.IT_RAINBOW:
                        case ItemType.IT_MIXBALL:
                            if (_popupMgr.isLevelStartPopupShown){
                                _popupMgr.levelStartPopup.CompleteBuyItem(msg);
                            }
                            if (_popupMgr.isPurchaseItemPopupShown){
                                _popupMgr.purchaseItemPopup.ClosePopup();
                            }
                            break;
                        case ItemType.IT_ADDMOVE_FIVE:  
                        case ItemType.IT_HAMMER:    
                        case ItemType.IT_REFRESH:        
                        case ItemType.IT_MAGICWAND: 
                        case ItemType.IT_MAGIC_HAND: 
                        case ItemType.IT_BOMB_TRIGGER:
                            if (StageControl.instance){
                                StageControl.instance._stage.UpdateItemCount();
                            }
                            if (_popupMgr.isPurchaseItemPopupShown){
                                _popupMgr.purchaseItemPopup.ClosePopup();
                            }
                            break;
                    }
                }, false);
            }
        }
    }
    
    public void ShowFriendCoinOven()
    {
        _popupMgr.ShowFriendCoinOvenPopup();
    }

    public void ShowFriendPointPopup(RES_V120_TreasureBoxOpenEnableInfo msg)
    {
        _popupMgr.ShowFriendPointPopup(msg);
    }

    public void ShowFriendPointGacha(RES_V120_TreasureBoxOpen info)
    {
        _popupMgr.ShowFriendPointGacha(info);
    }

    public void ShowNoticePopup(RES_NoticeList msg)
    {
        _popupMgr.ShowNoticePopup(msg);
    }

    public void ShowRubyShopPopup(RES_V280_RubyGoodsList info)
    {
        _popupMgr.ShowRubyShopPopup(info);
    }

    public void ShowLevelResultPopup(RES_V250_PlayLevelResult info)
    {
        _popupMgr.ShowLevelResultPopup(info);
    }

    public void ShowBonusLevelResultPopup(RES_V200_BonusLevelResult info)
    {
        _popupMgr.ShowBonusLevelResultPopup(info);
    }

    public void ShowEventLevelResultPopup(RES_V200_EventLevelResult info)
    {
        _popupMgr.ShowEventLevelResultPopup(info);
    } 

    public void ShowTreasureLevelResultPopup(RES_TreasureIslandLevelResult info)
    {
        _popupMgr.ShowTreasureLevelResultPopup(info);
    }

    public void ShowPlayRankingPopup()
    {
        _popupMgr.ShowPlayRankingPopup();
    }

    /// <summary>
    /// Requests the level ranking from offset 0 for the current user, and only when the login flag
    /// is set; otherwise it starts the login prompt.
    /// </summary>
    public void OnRankingButtonClicked()
    {
        if (NewLobbyControl.instance && NewLobbyControl.instance.blockInput ) return;
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        
        if (LPCommon.instance.lineLogin)
        {
            REQ_FriendRanking msg   = new REQ_FriendRanking();
            msg.nUserNo             = LPCommon.instance.user._number;
            msg.rankingOffset       = 0;
            msg.nRankingType        = (byte)RankingType.RT_LEVEL;
            NetworkController.instance.HttpAsyncCall(msg);
        }
        else
        {
            LineSDKController.instance.LeadLineLogin();
        }
    }

    public void ShowPausePopup(bool ignoreScaleAnim = false)
    {
        _popupMgr.ShowPausePopup(ignoreScaleAnim);
    }

    public void ShowMissionPopup(MissionType type, List<Mission.Objective> list, Action next)
    {
        _popupMgr.ShowMissionPopup(type, list, next);
    }

    public void ShowContinuePopup(MissionType type, List<Mission.Objective> list, RES_V130_GetGameGoodsListByItemType msg)
    {
        _popupMgr.ShowContinuePopup(type, list, msg);
    }

    public void ShowUsingHammerPopup()
    {
        _popupMgr.ShowUsingHammerPopup();
    }

    public void CloseUsingHammerPopup()
    {
        _popupMgr.CloseUsingHammerPopup();
    }

    public void ShowUsingMagicWandPopup()
    {
        _popupMgr.ShowUsingMagicWandPopup();
    }

    public void CloseUsingMagicWandPopup()
    {
        _popupMgr.CloseUsingMagicWandPopup();
    }

    public void ShowUsingMagicSwapPopup()
    {
        _popupMgr.ShowUsingMagicSwapPopup();
    }

    public void CloseUsingMagicSwapPopup()
    {
        _popupMgr.CloseUsingMagicSwapPopup();
    }
    public void ShowUsingBombTriggerPopup()
    {
        _popupMgr.ShowUsingBombTriggerPopup();
    }

    public void CloseUsingBombTriggerPopup()
    {
        _popupMgr.CloseUsingBombTriggerPopup();
    }

    public void ShowPurchaseInfoPopup(RES_GetCoinBalance info)
    {
        _popupMgr.settingPopup.ShowPurchaseInfoPopup(info);
    }

    /// <summary>
    /// Returns true unless the friend list popup is open, in which case its invite event's result
    /// is returned. The anniversary popup is updated regardless of that result.
    /// </summary>
    public bool UpdateEventAchiveInfo(COMMON_PROMOTION_ACHIVEMENT info)
    {
        bool ret = true;
        if (_popupMgr.isFriendListPopupShown)
        {
            ret = _popupMgr.friendListPopup._inviteEvent.UpdateAchiveInfo(info);
        }

        if (_popupMgr.isThirdAnniversaryPopupShown)
        {
            _popupMgr.thirdAnniversaryPopup.UpdateMissionOneAchiveInfo(info);
        }

        return ret;
    }

    /// <summary>
    /// Sets the invite count and progress on the friend list popup's invite event, and passes the
    /// same count to the anniversary popup when it is shown.
    /// </summary>
    public void UpdateEventAchiveInfo(RES_V170_SendWakeUpMsgToFriend info)
    {
        _popupMgr.friendListPopup._inviteEvent.SetCurAchiveCount((int)info.currentInviteCount);
        _popupMgr.friendListPopup._inviteEvent.UpdateProgress();   

        if (_popupMgr.isThirdAnniversaryPopupShown)
        {
            _popupMgr.thirdAnniversaryPopup.UpdateCurAchiveCountTwo((int)info.currentInviteCount);
        }
    }

    public void ShowHeartShopPopup(RES_V190_HeartGoodsList info)
    {
        _popupMgr.ShowHeartShopPopup(info);
    }

    public void ShowCollaborationPopup(Action next)
    {
        _popupMgr.ShowCollaborationPopup(next);
    }

    /// <summary>
    /// Sends one MoneyLog built from fixed text values; apart from the type and tag, each field
    /// holds its own name.
    /// </summary>
    public void TalriRexTestButton()
    {
        Logger.Log.Invoke("TalriRexTestButton");

        GrowthyController.WriteMoneyLog
        (
            new MoneyLog()
            {
                L_LOGTYPE = "MONEY", 
                L_TAG = "1", 
                L_ULV = "L_ULV",
                L_MRSN = "L_MRSN",
                L_MRSN_DTL = "L_MRSN_DTL",
                L_EVT = "L_EVT",
                L_PMONEY_C = "L_PMONEY_C",
                L_FMONEY_C = "L_FMONEY_C",
                L_PMONEY_A = "L_PMONEY_A",
                L_FMONEY_A = "L_FMONEY_A",
            }
        );
    }

    public void ShowLanguageChangePopup(LPLanguage selectLang, Action okay, Action deny)
    {
        _popupMgr.ShowLanguageChangePopup(selectLang, okay, deny);
    }

    public void ShowHeartPresentPopup()
    {
        _popupMgr.ShowHeartPresentPopup();
    }

    public void ShowRubySalePopup(RES_RubyPromotionPopup msg)
    {
        _popupMgr.ShowRubySalePopup(msg);
    }

    public void ShowWelcomeStampPopup(RES_V170_NewbieStamp msg)
    {
        _popupMgr.ShowWelcomeStampPopup(msg);
    }

    public void ShowWelcomeGiftPopup(RES_V170_NotifyWakeUpReward msg)
    {
        _popupMgr.ShowWelcomeGiftPopup(msg);
    }

    public void ShowEventRewardPopup(RES_V170_EventStageRewardNotify msg, Action next)
    {
        _popupMgr.ShowEventRewardPopup(msg, next);
    }

    public void ShowFreeEquipmentPopup(int type, Action next)
    {
        _popupMgr.ShowFreeEquipmentPopup(type, next);
    }

    /// <summary>
    /// Logs before the blockInput check, so blocked clicks are still logged; an unblocked click
    /// calls ShowEvent(false) on NewLobbyControl.
    /// </summary>
    public void OnBackButtonClicked()
    {
        Logger.Log.Invoke("OnBackButtonClicked");
        if (NewLobbyControl.instance && NewLobbyControl.instance.blockInput ) return;
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        if (NewLobbyControl.instance){
            NewLobbyControl.instance.ShowEvent(false);
        }
    }

    public void OnEventStateButtonClicked()
    {
        if (NewLobbyControl.instance && NewLobbyControl.instance.blockInput ) return;
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        LineSDKController.instance.ShowBoardWithTermId("LGLP2_event", "EVENT");
    }

    /// <summary>
    /// Plays the click sound, turns input off and requests the treasure coin exchange info.
    /// </summary>
    public void OnTreasureExchangeButtonClicked()
    {
        Logger.Log.Invoke("OnTreasureExchangeButtonClicked");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        SetEnableInput(false);
        REQ_ExchangeTreasureCoinInfo msg = new REQ_ExchangeTreasureCoinInfo();
        NetworkController.instance.HttpAsyncCall(msg);
    }

    public void ShowLevelClearRewardPopup(uint rewardType, uint rewardAmount, Action next)
    {
        _popupMgr.ShowLevelClearRewardPopup(rewardType, rewardAmount, next);
    }

    public void ShowLevelClearRewardPopup(uint npcId, uint rewardType, uint rewardAmount, Action next)
    {
        _popupMgr.ShowLevelClearRewardPopup(npcId, rewardType, rewardAmount, next);
    }

    /// <summary>
    /// Opening the weekly mission popup clears the new-mission badge that Start may have turned on.
    /// </summary>
    public void ShowWeeklyMissionPopup(RES_V200_WeeklyMissionStatus msg)
    {
        if(_newMission.activeSelf)
        {
            _newMission.SetActive(false);
        }
        _popupMgr.ShowWeeklyMissionPopup(msg);
    }

    /// <summary>
    /// The follow-up action is stored on the popup manager before the request is sent; input stays
    /// off until something re-enables it.
    /// </summary>
    public void RequestWeeklyMission(Action next)
    {
        SetEnableInput(false);
        _popupMgr.SetWeeklyMissionPopupDelegate(next);
        REQ_V200_WeeklyMissionStatus msg = new REQ_V200_WeeklyMissionStatus();
        NetworkController.instance.HttpAsyncCall(msg);
    }

    /// <summary>
    /// Shows nothing now. It stores in LPCommon an action that later shows the all-clear or
    /// single-clear dialog, passing the caller's next as both the OK and close actions.
    /// </summary>
    public void ShowWeeklyRewardNotify(RES_V200_WeeklyMissionRewardNotify msg)
    {
        Logger.Log.Invoke("RES_V200_WeeklyMissionRewardNotify");
        if (msg.isAllComplete)
        {
            LPCommon.instance.gotWeeklyReward = (Action next) =>
            {
                LPCommonDialog.ShowOkay(Localization.Get("lb_weekly_mission_all_clear"), next, next, false);
            };
        }
        else
        {
            LPCommon.instance.gotWeeklyReward = (Action next) =>
            {
                LPCommonDialog.ShowOkay(Localization.Get("lb_weekly_mission_clear"), next, next, false);
            };
        }
    }

    /// <summary>
    /// Likewise defers the reward popup: the stored action captures msg and shows the popup only
    /// when LPCommon invokes it with a next action.
    /// </summary>
    public void ShowCollectEventPieceGatherNotify(RES_V270_NotifyCollectEventObjectGather msg)
    {
        Logger.Log.Invoke("ShowCollectEventPieceGatherNotify");
        LPCommon.instance.gotZigsawReward = (Action next) =>
        {
            _popupMgr.ShowZigsawRewardPopup(msg, next);
        };
    }

    /// <summary>
    /// With an equipped minimon, hides the empty placeholder, loads the texture named after its
    /// prefab plus "_Normal", sizes the widget to it and then scales it to 0.77. With none
    /// equipped, shows the placeholder and clears the texture.
    /// </summary>
    public void UpdateEquippedMinimon()
    {
        var info = LPGameData.instance.GetEquippedMinimon();
        if (info != null)
        {
            _goEmpty.SetActive(false);
            _imageMinimon.mainTexture = LPGameData.instance.GetMinimonTexture(info.prefabName + "_Normal");
            _imageMinimon.MakePixelPerfect();
            _imageMinimon.transform.localScale = Vector2.one * 0.77f;
        }
        else
        {
            _goEmpty.SetActive(true);
            _imageMinimon.mainTexture = null;
        }
    }

    /// <summary>
    /// Opens the help board for the coin gacha term, with a localized title.
    /// </summary>
    public void OnButtonFriendPointInfoClicked()
    {
        Logger.Log.Invoke("OnButtonCoinClicked");
        if (NewLobbyControl.instance && NewLobbyControl.instance.blockInput ) return;
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        
        LineSDKController.instance.ShowBoardWithTermId("LGLP2_coin_gacha", Localization.Get("lobby_help"));
    }
    #endregion
}
