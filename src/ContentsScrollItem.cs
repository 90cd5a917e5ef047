/*
 * Shows one home contents entry in one of two layouts, a James one and a Brown one. SetContents
 * picks the layout, moves its label and image to per-language positions from the serialized
 * arrays, and stores the mode. SetPeriod and OnButtonClicked both branch on that stored mode, so
 * SetContents must run first. In James mode a click sends a friend gift query when lineLogin is
 * set, and starts login through LineSDKController otherwise. In Brown mode, which also shows the
 * sale badge and a regular/discount price pair, a click asks for confirmation before sending a
 * heart subscription purchase request.
 */
using UnityEngine;
using System;
using MiniJSON;
using XDR;

/// <summary>
/// 홈 컨텐츠 아이템.
/// </summary>
public class ContentsScrollItem : LPUIListItem
{
    /// <summary>
    /// 제임스 홈.
    /// </summary>
    [SerializeField] private GameObject _james;
    
    /// <summary>
    /// 브라운 홈.
    /// </summary>
    [SerializeField] private GameObject _brown;
    
    /// <summary>
    /// 제임스 이미지.
    /// </summary>
    [SerializeField] private GameObject _jamesImage;

    /// <summary>
    /// 제임스 택스트.
    /// </summary>
    [SerializeField] private GameObject _jamesLabel;

    /// <summary>
    /// 브라운 이미지.
    /// </summary>
    [SerializeField] private GameObject _brownImage;
    
    /// <summary>
    /// 브라운 텍스트.
    /// </summary>
    [SerializeField] private GameObject _brownLabel;

    /// <summary>
    /// 제임스 기간.
    /// </summary>
    [SerializeField] private UILabel _jamesPeriod;

    /// <summary>
    /// 브라운 기간.
    /// </summary>
    [SerializeField] private UILabel _brownPeriod;

    /// <summary>
    /// 브라운 정가.
    /// </summary>
    [SerializeField] private UILabel _prevCost;

    /// <summary>
    /// 브라운 할인가.
    /// </summary>
    [SerializeField] private UILabel _newCost;

    /// <summary>
    /// 누르기.
    /// </summary>
    [SerializeField] private GameObject _button;

    /// <summary>
    /// 할인.
    /// </summary>
    [SerializeField] private GameObject _sale;

    /// <summary>
    /// 제임스인지 알려준다.
    /// </summary>
    private bool _isJames;

    /// <summary>
    /// 각 국가별 제임스 레이블의 위치.
    /// </summary>
    [SerializeField] private Vector3[] _labelPostion;

    /// <summary>
    /// 각 국가별 제임스 이미지의 위치 위치.
    /// </summary>
    [SerializeField] private Vector3[] _imagePostion;

    /// <summary>
    /// 컨텐츠 세팅해준다.
    /// </summary>
    /// <param name="isJames">If set to <c>true</c> is james.</param>
    public void SetContents(bool isJames)
    {
        this._isJames = isJames;
        // Exactly one layout is active; the sale badge follows the Brown layout.
        this._james.SetActive(isJames);
        this._brown.SetActive(!isJames);
        this._sale.SetActive(!isJames);

        // 각 국가별 다르기 때문에 할당.
        if (_isJames)
        {
            // The button sits at a different fixed local offset in each layout.
            _button.transform.localPosition = new Vector3(0f, -175f, 0f);
            // The position arrays are read at indexes 0 to 4 for the James layout and 5 to 9 for
            // Brown, each group in the order Korean, Japanese, English, Chinese, Thai. Any other
            // language leaves the label and image where they were.
            switch (LPLocalization.LPLanguage)
            {
            case SystemLanguage.Korean:
                _jamesLabel.transform.localPosition = this._labelPostion[0];
                _jamesImage.transform.localPosition = this._imagePostion[0];
                break;
            case SystemLanguage.Japanese:
                _jamesLabel.transform.localPosition = this._labelPostion[1];
                _jamesImage.transform.localPosition = this._imagePostion[1];
                break;
            case SystemLanguage.English:
                _jamesLabel.transform.localPosition = this._labelPostion[2];
                _jamesImage.transform.localPosition = this._imagePostion[2];
                break;
            case SystemLanguage.Chinese:
                _jamesLabel.transform.localPosition = this._labelPostion[3];
                _jamesImage.transform.localPosition = this._imagePostion[3];
                break;
            case SystemLanguage.Thai:
                _jamesLabel.transform.localPosition = this._labelPostion[4];
                _jamesImage.transform.localPosition = this._imagePostion[4];
                break;
            }
        }
        else
        {
            // Brown uses the second half of the position arrays, for example Korean reads index 5
            // and Thai reads index 9.
            _button.transform.localPosition = new Vector3(22f, -146f, 0f);
            switch (LPLocalization.LPLanguage)
            {
            case SystemLanguage.Korean:
                _brownLabel.transform.localPosition = this._labelPostion[5];
                _brownImage.transform.localPosition = this._imagePostion[5];
                break;
            case SystemLanguage.Japanese:
                _brownLabel.transform.localPosition = this._labelPostion[6];
                _brownImage.transform.localPosition = this._imagePostion[6];
                break;
            case SystemLanguage.English:
                _brownLabel.transform.localPosition = this._labelPostion[7];
                _brownImage.transform.localPosition = this._imagePostion[7];
                break;
            case SystemLanguage.Chinese:
                _brownLabel.transform.localPosition = this._labelPostion[8];
                _brownImage.transform.localPosition = this._imagePostion[8];
                break;
            case SystemLanguage.Thai:
                _brownLabel.transform.localPosition = this._labelPostion[9];
                _brownImage.transform.localPosition = this._imagePostion[9];
                break;
            }
        }
    }

    /// <summary>
    /// 기간을 설정해준다.
    /// </summary>
    /// <param name="start">Start.</param>
    /// <param name="end">End.</param>
    public void SetPeriod(DateTime start, DateTime end)
    {
        // The format string gets five arguments: start year, month and day, then end month and
        // day; the end year is not passed.
        string period = string.Format(Localization.Get("lb_james_period"), start.Year, start.Month, start.Day, end.Month, end.Day);
        
        // The text goes only to the label of the stored mode, so a call made before SetContents
        // writes to the Brown label.
        if (this._isJames)
        {
            this._jamesPeriod.text = period;
        }
        else
        {
            this._brownPeriod.text = period;
        }
    }

    /// <summary>
    /// 비용을 설정해준다.
    /// </summary>
    /// <param name="prev">Previous.</param>
    /// <param name="cost">Cost.</param>
    public void SetCost(int prev, int cost)
    {
        // Both prices are written as plain integers, whatever the current mode.
        this._prevCost.text = prev.ToString();
        this._newCost.text = cost.ToString();
    }

    /// <summary>
    /// 파괴시킨다.
    /// </summary>
    private void OnDestroy()
    {
        this._james = null;
        this._brown = null;
        this._jamesImage = null;
        this._jamesLabel = null;
        this._brownImage = null;
        this._brownLabel = null;
        this._jamesPeriod = null;
        this._brownPeriod = null;
        this._prevCost = null;
        this._newCost = null;
        this._button = null;
        this._sale = null;
        this._labelPostion = null;
        this._imagePostion = null;
    }

    /// <summary>
    /// 버튼 처리.
    /// </summary>
    public void OnButtonClicked()
    {
        // The OK sound plays on every click, before either branch runs.
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        if (this._isJames)
        {            
            // With lineLogin set, lobby input is disabled while the friend gift request runs;
            // without it, no request is sent and login is started instead.
            if (LPCommon.instance.lineLogin)
            {
                LobbyUIControl.instance.SetEnableInput(false);
                REQ_V180_AlreadyGiftRecvFriends req_friend = new REQ_V180_AlreadyGiftRecvFriends();
                NetworkController.instance.HttpAsyncCall(req_friend, false);
            }
            else
            {
                LineSDKController.instance.LeadLineLogin();
            }
        }
        else
        {
            // The purchase request is sent only from the confirmation callback, and input is
            // disabled at that moment, not when the dialog opens.
            LPCommonDialog.ShowOkay(Localization.Get("lb_brown_ask_purchase"), ()=>
            {
                LobbyUIControl.instance.SetEnableInput(false);
                REQ_V180_BuyHeartSubscription req_heart = new REQ_V180_BuyHeartSubscription();
                NetworkController.instance.HttpAsyncCall(req_heart, false);
            }, null);
        }
    }
}
