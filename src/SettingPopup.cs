/*
 * Drives the lobby settings popup: it toggles music, sound effects and heart alerts, opens help
 * boards and sub-popups, and runs a language picker on a second panel. Each toggle has an On and
 * Off button pair, and only one of the pair is visible at a time. Each toggle's state is stored in
 * PlayerPrefs as 1 or 0, and PlayerPrefs is flushed on close and on disable. The settingState
 * property swaps between the main and language panels, and entering the language panel reloads the
 * saved language before showing any pick. Repeated taps on the version button open a hidden
 * version report.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SettingPopup : LPCommonPopup {

    SettingState _settingState;
    /// <summary>
    /// Setting this switches which panel is active. Choosing Language also calls InitLanguage, so a
    /// pick that was never confirmed is replaced by the saved language. Any other value only stores
    /// the field and leaves both panels as they are.
    /// </summary>
    public SettingState settingState {
        get {
            return _settingState;
        }
        set {
            _settingState = value;

            if (_settingState == SettingState.Main) {
                _settingMain.SetActive(true);
                _languageSetting.SetActive(false);
            }
            else if (_settingState == SettingState.Language) {
                _settingMain.SetActive(false);
                _languageSetting.SetActive(true);

                InitLanguage();
            }
        }
    }

    public UIButton _BGMOn;
    public UIButton _BGMOff;
    public UIButton _EFFOn;
    public UIButton _EFFOff;
    public UIButton _HeartAlertOn;
    public UIButton _HeartAlertOff;
    public UILabel _clientVersion;
    public GameObject _purchaseInfo;
    public UILabel _userNo;
    public GameObject _settingMain;
    public GameObject _languageSetting;
    public GameObject _couponButton;
    public UIButton _versionButton;

    public UISprite _flag;
    public UISprite[] _languageButtons;
    public GameObject[] _languageSelRound;

    /// <summary>
    /// selectLang is the language currently picked in the list. preSelectLang is the last language
    /// applied and saved, and it is the rollback value when a change is cancelled.
    /// </summary>
    LPLanguage selectLang, preSelectLang;

    /// <summary>
    /// Tap counter for the hidden version report: each tap adds 0.6, Update drains it by the
    /// elapsed seconds, and reaching 5 unlocks the report.
    /// </summary>
    float versionThreshold = 0f;

    public override void OnDestroy() {
        base.OnDestroy();
        _BGMOn = null;
        _BGMOff = null;
        _EFFOn = null;
        _EFFOff = null;
        _clientVersion = null;
        _purchaseInfo = null;
        _flag = null;
        _userNo = null;
        _versionButton = null;
    }

    /// <summary>
    /// Appends the server zone whenever it is anything other than REAL. If the label or the network
    /// controller is missing, the label keeps its old text.
    /// </summary>
    void OnEnable() {
        if (_clientVersion && NetworkController.instance) {
            _clientVersion.text = Localization.Get("lobby_version") + ":" + NetworkController.instance._clientVersion;
            if (LineSDKController.instance && LineSDKController.instance._serverZone != "REAL") {
                _clientVersion.text += "_" + LineSDKController.instance._serverZone;
            }
        }
    }

    /// <summary>
    /// Flushes PlayerPrefs changes made while the popup was open whenever it is deactivated.
    /// </summary>
    void OnDisable() {
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Resets the popup to the main panel and matches each switch to PlayerPrefs, treating a
    /// missing key as on (default 1, and nonzero converts to true). The user number stays hidden
    /// and the version button stays disabled until ShowUserNo runs. The purchase-info entry appears
    /// only when the game language is Japanese.
    /// </summary>
    public void InitPopup() {
        _couponButton.SetActive(LPCommon.instance.isCouponEnable);

        settingState = SettingState.Main;

        _userNo.gameObject.SetActive(false);
        _versionButton.isEnabled = false;

        bool isOn = Convert.ToBoolean(PlayerPrefs.GetInt("soundEff", 1));
        _EFFOn.gameObject.SetActive(isOn);
        _EFFOff.gameObject.SetActive(!isOn);

        isOn = Convert.ToBoolean(PlayerPrefs.GetInt("soundBGM", 1));
        _BGMOn.gameObject.SetActive(isOn);
        _BGMOff.gameObject.SetActive(!isOn);

        isOn = Convert.ToBoolean(PlayerPrefs.GetInt("heartAlert", 1));
        _HeartAlertOn.gameObject.SetActive(isOn);
        _HeartAlertOff.gameObject.SetActive(!isOn);

        _purchaseInfo.SetActive(LPLocalization.LPLanguage == SystemLanguage.Japanese);
        UpdateFlagImage();
    }

    /// <summary>
    /// Any language without its own case falls back to the Japanese flag.
    /// </summary>
    public void UpdateFlagImage() {
        switch (LPLocalization.LPLanguage) {
            case SystemLanguage.Japanese:
                _flag.spriteName = "set_Country_jp";
                break;
            case SystemLanguage.English:
                _flag.spriteName = "set_Country_en";
                break;
            case SystemLanguage.Korean:
                _flag.spriteName = "set_Country_kor";
                break;
            case SystemLanguage.ChineseTraditional:
                _flag.spriteName = "set_Country_tw";
                break;
            case SystemLanguage.Thai:
                _flag.spriteName = "set_Country_tai";
                break;
            default:
                _flag.spriteName = "set_Country_jp";
                break;
        }
    }

    /// <summary>
    /// The Off button is the one visible while music is off, so pressing it turns music on, and the
    /// On handler does the reverse. The effect and heart-alert pairs follow the same pattern.
    /// </summary>
    public void OnBGMOffButtonClicked() {
        SetBGM(true);
    }

    public void OnBGMOnButtonClicked() {
        SetBGM(false);
    }

    public void OnEFFOffButtonClicked() {
        SetEFF(true);
    }

    public void OnEFFOnButtonClicked() {
        SetEFF(false);
    }

    /// <summary>
    /// Swaps the visible button, sets the music volume to the default or to zero, and stores 1 or 0
    /// under soundBGM, the key InitPopup reads back.
    /// </summary>
    void SetBGM(bool bOn) {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        _BGMOn.gameObject.SetActive(bOn);
        _BGMOff.gameObject.SetActive(!bOn);
        Speaker.instance.MusicVolume = bOn ? Speaker.DEFAULT_VOLUME : 0;
        PlayerPrefs.SetInt("soundBGM", System.Convert.ToInt32(bOn));
    }

    /// <summary>
    /// Same steps as SetBGM, applied to the effect volume and the soundEff key.
    /// </summary>
    void SetEFF(bool bOn) {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        _EFFOn.gameObject.SetActive(bOn);
        _EFFOff.gameObject.SetActive(!bOn);
        Speaker.instance.EffectVolume = bOn ? Speaker.DEFAULT_VOLUME : 0;
        PlayerPrefs.SetInt("soundEff", System.Convert.ToInt32(bOn));
    }

    public void OnPurchaseInfoButtonClicked() {
        Logger.Log("OnPurchaseInfoButtonClicked");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        // Only sends the balance request. ShowPurchaseInfoPopup is the method that takes a balance
        // response and displays it.
        REQ_GetCoinBalance req = new REQ_GetCoinBalance();
        req.userNo = LPCommon.instance.user._number;
        NetworkController.instance.HttpAsyncCall(req, false);
    }

    // CS（お知らせ）
    public void OnNoticeButtonClicked() {
        Logger.Log("OnNoticeButtonClicked");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        LineSDKController.instance.ShowBoard("notice");
    }

    // CS（お問い合わせ）
    public void OnHelpButtonClicked() {
        Logger.Log("OnHelpButtonClicked");
        LineSDKController.instance.ShowBoard("help");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
    }

    // 遊び方LINEのCS
    public void OnHowToPlayButtonClicked() {
        Logger.Log("OnHowToPlayButtonClicked");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        LineSDKController.instance.ShowBoardWithTermId("LGLP2_play", "HOW TO PLAY");
    }

    /// <summary>
    /// Only logs and plays the confirm sound; it opens nothing.
    /// </summary>
    public void OnCSButtonClicked() {
        Logger.Log("OnCSButtonClicked");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
    }

    public void OnLanguageButtonClicked() {
        Logger.Log("OnLanguageButtonClicked");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        settingState = SettingState.Language;
    }

    /// <summary>
    /// Reparents the shared purchase-info popup under the lobby anchor before showing it, then
    /// fills it with the balance response.
    /// </summary>
    public void ShowPurchaseInfoPopup( RES_GetCoinBalance info) {
        PurchaseInfoPopup popup = LobbyUIControl.instance._popupMgr.purchaseInfoPopup;
        popup.transform.parent = LobbyUIControl.instance._anchor;
        popup.ShowPopup();
        popup.SetInfo(info);
    }

    /// <summary>
    /// Acts as a back button: on the main panel it closes the whole popup, and on the language
    /// panel it returns to main with the close sound. Prefs are saved in both cases.
    /// </summary>
    public void OnSettingCloseButtonClicked() {
        Logger.Log("OnSettingCloseButtonClicked(");
        if (_settingState == SettingState.Main) {
            OnClosePopupButtonClicked();
        }
        else {
            Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
            settingState = SettingState.Main;
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Parses the saved name (Japanese if none) into LPLanguage, so the stored string must match an
    /// enum member name or Enum.Parse throws. SelectLanguage writes back names made by ToString,
    /// which always match.
    /// </summary>
    public void InitLanguage() {
        string lang = PlayerPrefs.GetString("LPLanguage", "Japanese");
        selectLang = (LPLanguage)Enum.Parse(typeof(LPLanguage), lang);
        SelectLanguage();
    }

    /// <summary>
    /// Highlights the button whose array index equals the integer value of selectLang, so both
    /// arrays must follow the LPLanguage enum order. If their lengths differ, it logs and changes
    /// nothing. For example, if Thai had value 3, button 3 would get the On sprite and its ring
    /// while every other button gets Off. It then marks the pick as applied and saves its name.
    /// </summary>
    void SelectLanguage() {
        if (_languageButtons.Length != _languageSelRound.Length) {
            Logger.LogError("Select Language Error!!!!!");
            return;
        }

        for (int i = 0; i < _languageButtons.Length; i++) {
            if (i == (int)selectLang) {
                _languageButtons[i].spriteName = "set_SelectOn_btn";
                _languageSelRound[i].SetActive(true);
            }
            else {
                _languageButtons[i].spriteName = "set_SelectOff_btn";
                _languageSelRound[i].SetActive(false);
            }
        }
        preSelectLang = selectLang;
        PlayerPrefs.SetString("LPLanguage", selectLang.ToString());
    }

    /// <summary>
    /// Asks for confirmation only when the pick differs from the applied language. The confirm
    /// callback is SelectLanguage, which applies and saves the pick. The cancel callback restores
    /// selectLang to preSelectLang, so a declined change leaves nothing behind.
    /// </summary>
    public void OnSelectLanguageButtonClicked() {
        if (selectLang != preSelectLang && LobbyUIControl.instance) {
            LobbyUIControl.instance.ShowLanguageChangePopup(selectLang, SelectLanguage, () => { selectLang = preSelectLang; } );
        }
    }

    /// <summary>
    /// Each language handler records its language as the pending pick and routes through
    /// OnSelectLanguageButtonClicked. The list highlight only moves once the change is confirmed.
    /// </summary>
    void OnLangJapaneseButtonClicked() {
        Logger.Log("OnLangJapaneseButtonClicked(");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        selectLang = LPLanguage.Japanese;
        OnSelectLanguageButtonClicked();
    }

    void OnLangEnglishButtonClicked() {
        Logger.Log("OnLangEnglishButtonClicked(");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        selectLang = LPLanguage.English;
        OnSelectLanguageButtonClicked();
    }

    void OnLangTaiwanButtonClicked() {
        Logger.Log("OnLangTaiwanButtonClicked(");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        // The Taiwan button maps to LPLanguage.Chinese.
        selectLang = LPLanguage.Chinese;
        OnSelectLanguageButtonClicked();
    }

    void OnLangThailandButtonClicked() {
        Logger.Log("OnLangThailandButtonClicked(");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        selectLang = LPLanguage.Thai;
        OnSelectLanguageButtonClicked();
    }

    void OnLangKoreanButtonClicked() {
        Logger.Log("OnLangKoreanButtonClicked(");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        selectLang = LPLanguage.Korean;
        OnSelectLanguageButtonClicked();
    }

    public void OnCouponButtonClicked() {
        Logger.Log("OnCouponButtonClicked");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        LobbyUIControl.instance._popupMgr.ShowCouponInputPopup();
    }

    /// <summary>
    /// Shows the user number and, outside the REAL server zone, enables the version button so the
    /// hidden report can be reached.
    /// </summary>
    public void ShowUserNo() {
        _userNo.text = "userNo:" + LPCommon.instance.user._number;
        _userNo.gameObject.SetActive(true);

        if (LineSDKController.instance && LineSDKController.instance._serverZone != "REAL") {
            _versionButton.isEnabled = true;
        }
    }

    //ハートアラート
    public void OnHeartAlertOffButtonClicked() {
        SetHeartAlert(true);
    }

    public void OnHeartAlertOnButtonClicked() {
        SetHeartAlert(false);
    }

    /// <summary>
    /// Stores the choice under heartAlert and swaps the buttons; unlike the sound toggles, no
    /// volume changes.
    /// </summary>
    void SetHeartAlert(bool bOn) {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        _HeartAlertOn.gameObject.SetActive(bOn);
        _HeartAlertOff.gameObject.SetActive(!bOn);
        PlayerPrefs.SetInt("heartAlert", Convert.ToInt32(bOn));
    }

    //色覚にやさしく
    public void OnColorBlindnessButtonClicked() {
        Logger.Log("OnColorBlindnessButtonClicked");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        LobbyUIControl.instance._popupMgr.ShowColorBlindnessPopup();
    }

    // 設定画面（イベント情報）
    public void OnEventInfoButtonClicked() {
        Logger.Log("OnEventInfoButtonClicked");
        LobbyUIControl.instance.OnInfoButtonClicked();
    }

    public void OnButtonPushInfo() {
        Logger.Log("OnButtonPushInfo");
        LineSDKController.instance.ShowBoardWithTermId("LGLP2_heart", Localization.Get("lobby_help"));
    }




    // Version check
    void Update() {
        // Drains the tap counter by frame time, so taps have to come quickly. The counter can dip
        // slightly below zero, and the next tap absorbs that.
        if (versionThreshold > 0) versionThreshold -= Time.deltaTime;
    }

    /// <summary>
    /// With no decay, taps one to nine raise the counter to 5.4, and the tenth tap opens the
    /// report. Slower tapping needs more taps, because Update removes one unit per second. Opening
    /// the report resets the counter to 0.
    /// </summary>
    public void OnButtonVersionInfo() {
        if (versionThreshold < 5) versionThreshold += 0.6f;
        else {
            versionThreshold = 0;

            // Without a download manager the report is skipped, and the counter has already been
            // reset.
            if (LPDownload.instance == null) return;

            Dictionary<string, string> info = LPDownload.instance.GetCacheInfo();

            string strVersion = string.Empty;
            // Skips any key containing .png or .txt. Every other key gives one line of its name
            // without the last extension, then its value; for example, key ui.bundle with value 12
            // gives "ui : 12".
            foreach (string key in info.Keys) {
                if (key.Contains(".png") || key.Contains(".txt")) continue;

                strVersion += string.Format("{0} : {1}\n", key.Substring(0, key.LastIndexOf(".")), info[key]);
            }

            LobbyUIControl.instance._popupMgr.ShowVersionPopup(strVersion);
        }
    }
}
