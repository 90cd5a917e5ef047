/*
 * Shows a chapter's intro popup with its unlock prices. InitPopup fills the price labels and the
 * lock state, and borrows pooled decoration objects from the lobby's flyweight pool. It also loads
 * the chapter image. The coin and ruby buttons check the player's level and balance, then send a
 * stage-open request. ShowPopup and OnClosePopupButtonClicked play the scale animations and
 * register or unregister the popup with the lobby's popup manager. On close, RemoveAll returns
 * every pooled object and unloads the image, so the same popup can be filled again by the next
 * InitPopup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChapterPopup : LPCommonPopup
{
    /// <summary>
    /// Pooled objects acquired in InitPopup; RemoveAll releases them back to the pool and empties
    /// the list.
    /// </summary>
    List<GameObject> _lstObject = new List<GameObject>();
    HorizontalStageData _stageData;

    [SerializeField] UILabel _ruby;
    [SerializeField] UILabel _coin;
    [SerializeField] Transform _anchor;
    [SerializeField] UITexture _chapterImage;
    /// <summary>
    /// Resource path of the loaded chapter image, or empty when none is held; RemoveAll unloads
    /// only when this is non-empty.
    /// </summary>
    string _path = string.Empty;

    [SerializeField] UIButton _rubyButton;
    [SerializeField] UIButton _coinButton;
    [SerializeField] GameObject _rubyObjects;
    [SerializeField] GameObject _coinObjects;
    [SerializeField] GameObject _balloon;

    bool _isLocked;
    Action _okay;

    #region property
    /// <summary>
    /// Backed by the label text, so the getter parses what was last displayed; Convert.ToInt32
    /// throws if the label holds non-numeric text.
    /// </summary>
    public int ruby
    {
        set
        {
            _ruby.text = value.ToString();
        }
        get
        {
            return Convert.ToInt32(_ruby.text);
        }
    }

    public int coin
    {
        set
        {
            _coin.text = value.ToString();
        }
        get
        {
            return Convert.ToInt32(_coin.text);
        }
    }

    /// <summary>
    /// A locked chapter enables both buy buttons and shows their price groups; an unlocked one
    /// disables and hides them.
    /// </summary>
    public bool isLocked
    {
        set
        {
            _isLocked = value;

            _rubyButton.isEnabled = _isLocked;
            _coinButton.isEnabled = _isLocked;

            _rubyObjects.SetActive(_isLocked);
            _coinObjects.SetActive(_isLocked);
                 
        }
        get
        {
            return _isLocked;
        }
    }
    #endregion

    /// <summary>
    /// Returns pooled objects and the image before dropping references, so nothing stays acquired
    /// from the shared pool.
    /// </summary>
    public void OnDestroy()
    {
        RemoveAll();

        _lstObject = null;
        _stageData = null;
        _ruby = null;
        _coin = null;
        _anchor = null;
        _rubyButton = null;
        _coinButton = null;
        _rubyObjects = null;
        _coinObjects = null;
        _balloon = null;
        _chapterImage = null;
        
        base.OnDestroy();
    }

    /// <summary>
    /// Pooled objects are released only while the lobby controller and its pool still exist, but
    /// the list is cleared either way. This keeps a second call from releasing the same objects
    /// twice.
    /// </summary>
    public void RemoveAll()
    {
        if (_lstObject != null)
        {
            if (NewLobbyControl.instance && NewLobbyControl.instance.flyweights)
            {
                foreach (var flyweight in _lstObject)
                {
                    if (flyweight)
                    {
                        NewLobbyControl.instance.flyweights.Release(flyweight);
                    }
                }
            }
            _lstObject.Clear();
        }

        if(_path != string.Empty)
        {
            _chapterImage.mainTexture = null;
            LPDownload.instance.Unload(LPDownload.eResourceType.CHAPTER, _path);
            _path = string.Empty;
        }
    }

    /// <summary>
    /// Ignored if the popup is already visible, so the popup is not registered or animated twice.
    /// </summary>
    public override void ShowPopup(Action completed = null, float completedDelay = 0f)
    {
        if (gameObject.activeSelf)
        {
            return;
        }
        if (LobbyUIControl.instance)
        {
            LobbyUIControl.instance._popupMgr.AddEnablePopup(this);
            LobbyUIControl.instance._topPanel.depth = 1;
            
            if (_panel == null)
            {
                _panel = GetComponent<UIPanel>();
            }

            // Depth is read after this popup is registered, so each open popup stacks 3 above the
            // previous; with a count of 2 the depth is 10 + 2 * 3 = 16.
            _panel.depth = 10 + LobbyUIControl.instance._popupMgr.enablePopupCnt * 3;
        }
        gameObject.SetActive(true);
        gameObject.transform.localPosition = Vector3.zero;

        // Grows from zero to full scale with a back-ease, over 0.3 seconds after a 0.2 second
        // delay, then runs the completion action through ShowAction.
        _popup.transform.localScale = Vector3.zero;
        AnimateScale.Do(_popup, EZAnimation.ANIM_MODE.By, Vector3.zero, Vector3.one,
        
        EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.BackEaseOut), 0.3f, 0.2f, null,
        end =>
        {
            StartCoroutine(ShowAction(completed, completedDelay));
        });
    }

    /// <summary>
    /// No-op while a network request is pending or the popup is already hidden, so a close cannot
    /// start mid-request or run twice.
    /// </summary>
    public override void OnClosePopupButtonClicked()
    {
        if (NetworkController.isWaitingForResponse)
        {
            return;
        }

        if (!gameObject.activeSelf)
        {
            return;
        }

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
        // Two-stage close: a quick spring squeeze to 0.98, then a back-ease shrink to zero.
        // Cleanup happens only after the second stage finishes.
        AnimateScale.Do(_popup, EZAnimation.ANIM_MODE.By, Vector3.one, new Vector3(0.98f, 0.98f, 0.98f),
        EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Spring), 0.1f, 0f, null,
        anim =>
        {
            AnimateScale.Do(_popup, EZAnimation.ANIM_MODE.By, _popup.transform.localScale, Vector3.zero, 
            EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.BackEaseIn), 0.35f, 0f, null, 
            anim2 =>
            {
                // Unregisters, releases pooled content, runs the stored delegate, then parks the
                // popup 1200 units up and deactivates it, ready for the next ShowPopup.
                LobbyUIControl.instance._popupMgr.RemoveEnablePopup(this);
                RemoveAll();

                DoDelegate();
                gameObject.transform.localPosition = new Vector3(0f, 1200f, 0f);
                gameObject.SetActive(false);
            });
        });
        
    }

    /// <summary>
    /// The delegate is set before the null check, so closing still runs next even when no stage
    /// data was given.
    /// </summary>
    public void InitPopup(HorizontalStageData stageData, Action next)
    {
        SetDelegate(next, false);
        if (stageData == null)
        {
            return;
        }

        _stageData = stageData;

        isLocked = _stageData.isLocked;

        // The balloon appears only for a locked chapter whose start level the player has already
        // reached, the same level rule the buy buttons enforce.
        if (_isLocked && _stageData.startLevel <= LPCommon.instance.lastLevel)
        {
            _balloon.SetActive(true);
        }
        else
        {
            _balloon.SetActive(false);
        }

        ruby = _stageData.rubyCost;
        coin = _stageData.coinCost;

        int lastSeenStage = Mathf.Max(LPCommon.instance.lastLevel, LPCommon.instance.lastUnlockLevel);
       
        // Each intro list fills one pooled kind of object under _anchor. Entries whose acquire
        // returns null are skipped without error.
        foreach (DecoData data in _stageData.lstIntroDeco)
        {
            var flyweight = (GameObject)NewLobbyControl.instance.flyweights.Acquire((int)NewLobbyControl.indexer.HorizontalDeco);
            if (flyweight == null)
            {
                continue;
            }
            var deco = flyweight.GetComponent<HorizontalDeco>();
            deco.Init(data, _anchor, null);
            _lstObject.Add(flyweight);
        }

        foreach (AniData data in _stageData.lstIntroAni)
        {
            var flyweight = (GameObject)NewLobbyControl.instance.flyweights.Acquire((int)NewLobbyControl.indexer.HorizontalAni);
            if (flyweight == null)
            {
                continue;
            }
            var ani = flyweight.GetComponent<HorizontalAni>();
            ani.Init(data, _anchor, null);
            _lstObject.Add(flyweight);
        }// foreach aniData

        foreach (SpriteData data in _stageData.lstIntroSprite)
        {
            var flyweight = (GameObject)NewLobbyControl.instance.flyweights.Acquire((int)NewLobbyControl.indexer.HorizontalSprite);
            if (flyweight == null)
            {
                continue;
            }
            var sprite = flyweight.GetComponent<HorizontalSprite>();
            sprite.Init(data, _anchor, null);
            _lstObject.Add(flyweight);
        }// foreach spriteData

        foreach (BalloonData data in _stageData.lstIntroBalloon)
        {
            var flyweight = (GameObject)NewLobbyControl.instance.flyweights.Acquire((int)NewLobbyControl.indexer.HorizontalBalloon);
            if (flyweight == null)
            {
                continue;
            }
            var balloon = flyweight.GetComponent<HorizontalBalloon>();
            balloon.Init(data, _anchor, null);
            // Balloons in the popup are set up with their sprite hidden.
            balloon.isSpriteShown = false;
            _lstObject.Add(flyweight);
        }// foreach balloonData

        // A missing intro image shows an error dialog whose OK and close actions both send the
        // player back to login. The image and path are then cleared, so RemoveAll has nothing to
        // unload.
        if(_stageData.intro != string.Empty)
        {
            var resource = LPDownload.instance.Load(LPDownload.eResourceType.CHAPTER, _stageData.intro) as Texture2D;
            if (resource != null)
            {
                _chapterImage.mainTexture = resource;
                _path = _stageData.intro;
                
            }
            else
            {
                LPCommonDialog.ShowOkay(Localization.Get("lb_invalid_file"), new Action(() => { LPCommon.instance.GotoLogin(); }),
                    new Action(() => { LPCommon.instance.GotoLogin(); }),
                    false);

                _chapterImage.mainTexture = null;
                _path = string.Empty;
            }
        }
        else
        {
            _chapterImage.mainTexture = null;
            _path = string.Empty;
        }
        
    }

    public void OnOkay()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
        OnClosePopupButtonClicked();
    }

    /// <summary>
    /// Blocks lobby input, then sends the open request for the next stage index (stage index + 1).
    /// Callers pass type 1 for ruby and 2 for coin, with the cost narrowed to ushort.
    /// </summary>
    public void RequestUnlockChapter(byte type, ushort cost)
    {
        LobbyUIControl.instance.SetEnableInput(false);
        var req = new REQ_StageOpen();
        req.nUserNo = LPCommon.instance.user._number;
        req.nOpenMoneyType = type;
        req.nOpenCost = cost;
        req.nUnlockStage = (ushort)(this._stageData.index + 1);
        NetworkController.instance.HttpAsyncCall(req);
    }

    public void OnButtonClickedCoin()
    {
        if (NetworkController.isWaitingForResponse)
        {
            return;
        }

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        string msg = string.Format(Localization.Get("lb_use_coin_to_open_chapter"), this._stageData.coinCost);

        // The level rule is checked before the confirmation dialog. The coin balance is checked
        // only after the player confirms.
        if (_stageData.startLevel > LPCommon.instance.lastLevel)
        {
            LPCommonDialog.ShowOkay(Localization.Get("lb_cant_open_chapter"));
        }
        else
        {
            LPCommonDialog.ShowOkay(msg, 
            new Action(() =>
            {
                if (LPCommon.instance.friendCoin < _stageData.coinCost)
                {
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_shortage_of_coin"));
                }
                else
                {
                    RequestUnlockChapter(2, (ushort)_stageData.coinCost);
                }
            }));
        }
    }

    public void OnButtonClickedRuby()
    {
        if (NetworkController.isWaitingForResponse)
        {
            return;
        }

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        string msg = string.Format(Localization.Get("lb_use_rubi_to_open_chapter"), this._stageData.rubyCost);

        if (_stageData.startLevel > LPCommon.instance.lastLevel)
        {
            LPCommonDialog.ShowOkay(Localization.Get("lb_cant_open_chapter"));
        }
        else
        {
            LPCommonDialog.ShowOkay(msg,
            new Action(() =>
            {
                // A ruby shortage offers the ruby shop instead of only showing a message.
                if (LPCommon.instance.ruby <_stageData.rubyCost)
                {
                    LPCommonDialog.ShowOkay(Localization.Get("lobby_shortage_of_ruby"), new Action(ShowRubyShop));
                }
                else
                {
                    RequestUnlockChapter(1, (ushort)_stageData.rubyCost);
                }
            }));
        }
    }

    public void ShowRubyShop()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        // Does nothing if the ruby shop is already open; otherwise locks input and requests the
        // shop's goods list.
        if (LobbyUIControl.instance._popupMgr.isRubyShopPopupShown)
        {
            return;
        }

        LobbyUIControl.instance.SetEnableInput(false);
        var req = new REQ_V280_RubyGoodsList();
        NetworkController.instance.HttpAsyncCall(req);
    }
}
