/*
 * Runs the minimon collection popup. It shows the equipped minimon and an event tag, plus a scroll
 * view of collection sets. SetInfo lays out the panel, then calls UpdateEvent and UpdateInfo.
 * UpdateInfo rebuilds the sorted _lstCollection from the game data and re-initialises the panel,
 * while UpdateCollection re-sorts the list and refreshes the existing rows. Reward claims go out
 * as a REQ_MinimonCompleteReward request. The RES_MinimonCompleteReward handler shows the reward
 * and then requests fresh atlas info.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MinimonCollectionPopup : LPCommonPopup
{
    [SerializeField]
    private UIDraggablePanel2 _dragPanel;
    [SerializeField]
    private UISprite _imageEvent;
    [SerializeField]
    private UITexture _textureBG;
    [SerializeField]
    private UITexture _curMinimon;
    [SerializeField]
    private GameObject _minimonEmpty;
    private List<LPGameData.CollectionInfo> _lstCollection = new List<LPGameData.CollectionInfo>();

    public void Start()
    {
        // The background is downloaded only if no texture is already assigned.
        if (_textureBG.mainTexture == null)
        {
            _textureBG.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.IMAGEDATA, "New_Minimon_Bg_Collection") as Texture2D;
        }        
    }

    public void OnDestroy()
    {
        DestroyItem();
        _lstCollection = null;
        _dragPanel = null;
        _imageEvent = null;
        _textureBG = null;
        _curMinimon = null;
        _minimonEmpty = null;
        base.OnDestroy();
    }

    private void DestroyItem()
    {
        _dragPanel.RemoveAll();
    }

    /// <summary>
    /// Double, discounted and chance-up all show the same "event_tag" sprite. The tag is hidden
    /// only when none of the three is set.
    /// </summary>
    public void UpdateEvent()
    {
        Logger.Log("MinimonCollectionPopup.UpdateEvent");
        _imageEvent.gameObject.SetActive(false);
        LPGameData.MinimonSaleMaster master = LPGameData.instance._minimonSaleMaster;
        double curTime = LPCommon.instance.curTime;

        Logger.Log("master.isDouble = " + master.isDouble +
                    ", master.isDiscounted = " + master.isDiscounted + 
                    ", master.isChanceup = " + master.isChanceup);

        // 이벤트 우선순위: 더블(최우선) -> 할인 -> 오른쪽끝
        if (master.isDouble)
        {
            _imageEvent.gameObject.SetActive(true);
            _imageEvent.spriteName = "event_tag";
        }
        else if (master.isDiscounted)
        {
            _imageEvent.gameObject.SetActive(true);
            _imageEvent.spriteName = "event_tag";
        }
        else if (master.isChanceup)
        {
            _imageEvent.gameObject.SetActive(true);
            _imageEvent.spriteName = "event_tag";
        }
        else
        {
            _imageEvent.gameObject.SetActive(false);
        }

        LPGameData.instance.UpdateMinimonSaleInfo();
    }
    
    /// <summary>
    /// Order matters: the old rows are removed before the list is rebuilt, and the row count passed
    /// to Init comes from the rebuilt list.
    /// </summary>
    public void UpdateInfo()
    {
        DestroyItem();

        UpdateMinimonList();
        
        _dragPanel.Init(_lstCollection.Count,
            (LPUIListItem item, int index) => {
                if (index >= 0 && index < _lstCollection.Count)
                {
                    var m = item as MinimonCollectionSet;
                    m.SetInfo(_lstCollection[index], this);
                }
            });
    }

    public void SetInfo()
    {
        LPGameData.MinimonInfo info = LPGameData.instance.GetEquippedMinimon();
        if (info != null)
        {
            _minimonEmpty.SetActive(false);
            // The id is zero-padded to three digits, so id 7 loads "m_007_Normal".
            _curMinimon.mainTexture = LPGameData.instance.GetMinimonTexture(string.Format("m_{0:000}_Normal", info.id));
			_curMinimon.MakePixelPerfect();
        }
        else
        {
            _minimonEmpty.SetActive(true);
            _curMinimon.mainTexture = null;
        }

        _dragPanel.panel.depth = _panel.depth + 1;
        // Fixes the clip height at 810 and sets the panel position and clip offset each time, so
        // the layout does not depend on earlier scrolling.
        Vector4 clipRegion = _dragPanel.panel.baseClipRegion;
        clipRegion.w = 810f;
        _dragPanel.panel.baseClipRegion = clipRegion;
        _dragPanel.transform.localPosition = new Vector3(0f, -265f, 0f);
        _dragPanel.panel.clipOffset = new Vector2(0f, 3f);

        UpdateEvent();
        UpdateInfo();
    }

    /// <summary>
    /// Copies every collection from the game data dictionary and sorts the copy. A null or empty
    /// dictionary leaves the list empty.
    /// </summary>
    public void UpdateMinimonList()
    {
        _lstCollection.Clear();

        if (LPGameData.instance._dicCollectionInfo == null || LPGameData.instance._dicCollectionInfo.Count == 0)
        {
            return;
        }

        foreach (int key in LPGameData.instance._dicCollectionInfo.Keys)
        {
            _lstCollection.Add(LPGameData.instance._dicCollectionInfo[key]);
        }
        _lstCollection.Sort(CompareFunc);
    }

    /// <summary>
    /// Sort order: unrewarded sets come first, then cleared sets before uncleared ones, then higher
    /// _setid first. For example, a set that is unrewarded, cleared and has id 3 sorts before one
    /// that is unrewarded, uncleared and has id 5 (the method returns -1). Equal references or a
    /// null argument return 0.
    /// </summary>
    public int CompareFunc(LPGameData.CollectionInfo a, LPGameData.CollectionInfo b)
    {
        if (object.ReferenceEquals(a, b) == false && a != null && b != null)
        {
            if (a.isRewarded && !b.isRewarded)
            {
                return 1;
            }
            else if (!a.isRewarded && b.isRewarded)
            {
                return -1;
            }

            if (a.isCleared && !b.isCleared)
            {
                return -1;
            }
            else if (!a.isCleared && b.isCleared)
            {
                return 1;
            }

            if (a._setid > b._setid)
            {
                return -1;
            }
            else if (a._setid < b._setid)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        return 0;
    }

    public void OnButtonGachaClicked()
    {
        Logger.Log("OnButtonGachaClicked");
        LobbyUIControl.instance.RequestMinimonGatchaReady();
    }

    public void OnButtonPlaySound()
    {
        Logger.Log("OnButtonPlaySound");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
    }

    public void UpdateCollection()
    {
        // 스크롤 뷰의 머셋안에 있는 각 미니몬들 상태 갱신 필요
        UpdateMinimonList();
        _dragPanel.UpdateItem();
    }

    public void OnMinimonCompleteReward()
    {
        UpdateCollection();
    }
    
    /// <summary>
    /// Disables input, then sends the reward request. The int passed in is the slot's minimon id
    /// and is cast to uint.
    /// </summary>
    public void OnButtonRewardClicked(int index)
    {
        LobbyUIControl.instance.SetEnableInput(false);
        REQ_MinimonCompleteReward req = new REQ_MinimonCompleteReward();
        req.minimonId = (uint)index;
        NetworkController.instance.HttpAsyncCall(req, false, false, false, false);
    }

    public void OnMinimonCompleteReward(RES_MinimonCompleteReward msg)
    {
        // Both dialog callbacks do the same thing: they lock input and request atlas info, so the
        // collection is refreshed however the dialog is dismissed.
        LPCommonDialog.ShowOkay(
            string.Format(Localization.Get("lb_admin_reward"), LPGameData.instance.GetRewardName((uint)msg.reward.type), msg.reward.amount),
            () =>
            {
                LobbyUIControl.instance.SetEnableInput(false);
                LPPopupController.instance.RequestMinimonAtlasInfo();
            },
            () =>
            {
                LobbyUIControl.instance.SetEnableInput(false);
                LPPopupController.instance.RequestMinimonAtlasInfo();
            }, false);
    }

    public void OnButtonHelp()
    {
        LineSDKController.instance.ShowBoardWithTermId("LGLP2_gacha_help", Localization.Get("lobby_help"));
    }
}
