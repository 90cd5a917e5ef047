/*
 * Drives an inbox popup with three tabs (gift, message and treasure), each backed by one list from
 * a RES_V310_MessageList response. OnMailList stores the three lists and refreshes the tab counts,
 * then renders whichever tab _messageType selects. Tab clicks go through SetMessageButton, which
 * sets _messageType, and then through the matching Set*Info method. Each Set*Info call clears the
 * scroll view and either shows the empty notice or rebuilds the rows through a per-row callback on
 * _dragPanel. RemoveAt and SetEnableButton find a row by mail id in the active tab's list and
 * update both the list and the panel at that index.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class MessagePopup : LPCommonPopup
{
    /// <summary>
    /// Friend mids from the rendered lists that have no entry in the friends dictionary; rows whose
    /// mid appears here are drawn with the invalid flag.
    /// </summary>
    public List<string> _lstInvalidMid = new List<string>();

    public enum MessageType
    {
        Gift,
        Message,
        Treasure,
    }

    // 수신함 팝업
    public GameObject _messageBox;              // 메세지 팝업
    public GameObject _noMessage;               // 메세지 없음
    public GameObject _checkGift;               // 선물 체크시
    public GameObject _uncheckGift;             // 선물 체크 안했을때
    public GameObject _checkMessage;            // 메세지 체크시
    public GameObject _uncheckMessage;          // 메세지 체크 안했을때
    public GameObject _checkTreasure;           // 트레져 체크시
    public GameObject _uncheckTreasure;         // 트레져 체크 안했을때
    public GameObject _countAnchor;             // 전체 카운트
    public UILabel _giftCount;                  // 선물 카운트
    public UILabel _messageCount;               // 메세지 카운트
    public UILabel _treasureCount;              // 트레져 박스 카운트
    public UIDraggablePanel2 _dragPanel;        // 스크롤 뷰
    public List<MAILINFO_V160> _listGiftInfo;   // 선물 리스트
    public List<MAILINFO_V160> _listMailInfo;   // 메세지 리스트
    public List<MAILINFO_V160> _listIslandInfo; // 트레져 박스 리스트
    [SerializeField]
    UILabel _labelTreasureBox;
    /// <summary>
    /// Drag panel position captured in Start, so every tab render can put the scroll view back
    /// where it started.
    /// </summary>
    Vector3 _dragPanelPos;

    [HideInInspector] public MessageType _messageType = MessageType.Gift;

    void Start()
    {
        _dragPanelPos = _dragPanel.transform.localPosition;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        _noMessage = null;
        _messageBox = null;
        _dragPanel = null;
        _checkGift = null;
        _uncheckGift = null;
        _checkMessage = null;
        _uncheckMessage = null;
        _checkTreasure = null;
        _uncheckTreasure = null;
        _giftCount = null;
        _messageCount = null;
        _treasureCount = null;
        _countAnchor = null;
        _labelTreasureBox = null;

        // These lists are the response's own list objects, assigned by reference in OnMailList, so
        // Clear empties them for any other holder of the response too.
        if(_listGiftInfo != null)
        {
            _listGiftInfo.Clear();
            _listGiftInfo = null;
        }
        if(_listMailInfo != null)
        {
            _listMailInfo.Clear();
            _listMailInfo = null;
        }
        if(_listIslandInfo != null)
        {
            _listIslandInfo.Clear();
            _listIslandInfo = null;
        }
        if(_lstInvalidMid != null)
        {
            _lstInvalidMid.Clear();
            _lstInvalidMid = null;
        }
    }

    public void HideAll()
    {
        DestroyItem();
        _messageBox.SetActive(false);
        _noMessage.SetActive(false);
    }

    /// <summary>
    /// Counts stay hidden after opening until UpdateCount runs once message data has arrived.
    /// </summary>
    public override void ShowPopup(Action completed = null, float completedDelay = 0f)
    {
        base.ShowPopup(completed, completedDelay);
        _countAnchor.SetActive(false);
    }

    public void InitPopup()
    {
        _countAnchor.SetActive(false);
        UpdateBanner();
    }

    /// <summary>
    /// Sums inventory counts over the grade values 10002 through 10006 inclusive, which is five
    /// grades. For example, counts 2, 0, 1, 0 and 3 give the label "x6". The uint sum starts at
    /// zero, so an empty inventory shows "x0".
    /// </summary>
    public void UpdateBanner()
    {
        // 트레져 박스 개수 파악
        uint getCount = 0;
        for (int i = 10002; i <= 10006; i++)
        {
            ushort eventItemId = LPGameData.instance.GetTreasureBoxItemId((LPGameData.TreasureBoxGrade)i);
            getCount += LPGameData.instance.GetInventoryItemCount(eventItemId);
        }
        _labelTreasureBox.text = string.Format("x{0}", getCount.ToString());
    }

    /// <summary>
    /// The three lists must already be assigned, which OnMailList does before calling this.
    /// Otherwise Count is read on null.
    /// </summary>
    public void UpdateCount()
    {
        if (!_countAnchor.activeSelf)
        {
            _countAnchor.SetActive(true);
        }
        _giftCount.text = _listGiftInfo.Count.ToString();
        _messageCount.text = _listMailInfo.Count.ToString();
        _treasureCount.text = _listIslandInfo.Count.ToString();
    }

    /// <summary>
    /// Re-enables lobby input, which is presumably disabled while the list request is pending.
    /// Stores the lists by reference, so later RemoveAt calls shrink these same response lists.
    /// </summary>
    public void OnMailList(RES_V310_MessageList msg)
    {
        LobbyUIControl.instance.SetEnableInput(true);
        _listMailInfo = msg.normalMessageList;
        _listGiftInfo = msg.giftMessageList;
        _listIslandInfo = msg.islandMessageList;
        UpdateCount();
        switch (_messageType)
        {
            case MessageType.Gift:
                SetGiftInfo();
                break;
            case MessageType.Message:
                SetMailInfo();
                break;
            case MessageType.Treasure:
                SetTreasureInfo();
                break;
        }
    }

    /// <summary>
    /// Ordering matters here: HideAll clears old rows first, and then either the empty notice or
    /// the message box is shown, so the two never appear together.
    /// </summary>
    public void SetMailInfo()
    {
        HideAll();

        if (_listMailInfo == null || _listMailInfo.Count == 0)
        {
            _noMessage.SetActive(true);
            return;
        }
        
        Logger.Log("_listMailInfo.Count = " + _listMailInfo.Count);
        for (int i = _listMailInfo.Count - 1; i >= 0; i--)
        {
            // A mail type of 4 is logged as an error and rewritten to 5 in place before any row is
            // built. Rows therefore only ever see 5 for such mails.
            if (_listMailInfo[i].nMailType == 4)
            {
                Logger.LogError(" what is invite??? ");
                _listMailInfo[i].nMailType = 5;
            }

            // Mails with a friend mid that is missing from the friends dictionary are recorded. An
            // empty or null mid is never recorded.
            if (!string.IsNullOrEmpty(_listMailInfo[i].strFriendMid) && LPGameData.instance._dicFriendsInfo.ContainsKey(_listMailInfo[i].strFriendMid) == false)
            {
                _lstInvalidMid.Add(_listMailInfo[i].strFriendMid);
                Logger.Log("invalid key : _listMailInfo[i].strFriendMid = " + _listMailInfo[i].strFriendMid);
            }
        }

        _messageBox.SetActive(true);
        // Keeps the scroll view's panel one depth above the popup's panel, and resets position and
        // clip offset so a previous tab's scrolling does not carry over.
        _dragPanel.panel.depth = _panel.depth + 1;
        _dragPanel.transform.localPosition = _dragPanelPos;
        _dragPanel.panel.clipOffset = new Vector2(0f, 0f);
        // Init is given the row count plus a callback that fills each row the panel asks for. The
        // range check skips indexes outside the current list.
        _dragPanel.Init(_listMailInfo.Count,
            (item, index) => {
                if (index >= 0 && _listMailInfo.Count > index)
                {
                    var m = item as MessageListItem;
                    m.SetInfo(_listMailInfo[index], _lstInvalidMid.Contains(_listMailInfo[index].strFriendMid));
                }
            }
        );
        _dragPanel.ResetPosition();
    }

    /// <summary>
    /// Same flow as SetMailInfo, applied to the gift list. The only difference is that invalid mids
    /// are not logged.
    /// </summary>
    public void SetGiftInfo()
    {
        HideAll();

        if (_listGiftInfo == null || _listGiftInfo.Count == 0)
        {
            _noMessage.SetActive(true);
            return;
        }

        Logger.Log("_listGiftInfo.Count = " + _listGiftInfo.Count);
        for (int i = _listGiftInfo.Count - 1; i >= 0; i--)
        {
            if (_listGiftInfo[i].nMailType == 4)
            {
                Logger.LogError(" what is invite??? ");
                _listGiftInfo[i].nMailType = 5;
            }

            if (!string.IsNullOrEmpty(_listGiftInfo[i].strFriendMid) && LPGameData.instance._dicFriendsInfo.ContainsKey(_listGiftInfo[i].strFriendMid) == false)
            {
                _lstInvalidMid.Add(_listGiftInfo[i].strFriendMid);
            }
        }

        _messageBox.SetActive(true);
        _dragPanel.panel.depth = _panel.depth + 1;
        _dragPanel.transform.localPosition = _dragPanelPos;
        _dragPanel.panel.clipOffset = new Vector2(0f, 0f);

        _dragPanel.Init(_listGiftInfo.Count,
            (item, index) => {
                if (index >= 0 && _listGiftInfo.Count > index)
                {
                    var m = item as MessageListItem;
                    m.SetInfo(_listGiftInfo[index], _lstInvalidMid.Contains(_listGiftInfo[index].strFriendMid));
                }
            }
        );
        _dragPanel.ResetPosition();
    }

    /// <summary>
    /// Same flow as SetMailInfo, applied to the treasure list.
    /// </summary>
    public void SetTreasureInfo()
    {
        HideAll();

        if (_listIslandInfo == null || _listIslandInfo.Count == 0)
        {
            _noMessage.SetActive(true);
            return;
        }

        Logger.Log("_listIslandInfo.Count = " + _listIslandInfo.Count);
        for (int i = _listIslandInfo.Count - 1; i >= 0; i--)
        {
            if (_listIslandInfo[i].nMailType == 4)
            {
                Logger.LogError(" what is invite??? ");
                _listIslandInfo[i].nMailType = 5;
            }

            if (!string.IsNullOrEmpty(_listIslandInfo[i].strFriendMid) && LPGameData.instance._dicFriendsInfo.ContainsKey(_listIslandInfo[i].strFriendMid) == false)
            {
                _lstInvalidMid.Add(_listIslandInfo[i].strFriendMid);
            }
        }

        _messageBox.SetActive(true);
        _dragPanel.panel.depth = _panel.depth + 1;
        _dragPanel.transform.localPosition = _dragPanelPos;
        _dragPanel.panel.clipOffset = new Vector2(0f, 0f);

        _dragPanel.Init(_listIslandInfo.Count,
            (item, index) => {
                if (index >= 0 && _listIslandInfo.Count > index)
                {
                    var m = item as MessageListItem;
                    m.SetInfo(_listIslandInfo[index], _lstInvalidMid.Contains(_listIslandInfo[index].strFriendMid));
                }
            }
        );
        _dragPanel.ResetPosition();
    }

    /// <summary>
    /// Looks up the row by mail id in the active tab's list and re-enables its button. When the
    /// panel returns no item for that index, nothing happens.
    /// </summary>
    public void SetEnableButton(long mailID)
    {
        if (_messageType == MessageType.Message)
        {
            var index = -1;
            for (int i = 0; i < _listMailInfo.Count; i++)
            {
                if (_listMailInfo[i].nMailID == mailID)
                {
                    index = i;
                    break;
                }
            }
            if (_listMailInfo.Count - 1 >= index)
            {
                var item = _dragPanel.GetItem(index);
                if (item != null)
                {
                    var messageList = item as MessageListItem;
                    messageList.EnableButton();
                }
            }
        }
        else if (_messageType == MessageType.Gift)
        {
            var index = -1;
            for (int i = 0; i < _listGiftInfo.Count; i++)
            {
                if (_listGiftInfo[i].nMailID == mailID)
                {
                    index = i;
                    break;
                }
            }
            if (_listGiftInfo.Count - 1 >= index)
            {
                var item = _dragPanel.GetItem(index);
                if (item != null)
                {
                    var messageList = item as MessageListItem;
                    messageList.EnableButton();
                }
            }
        }
        else if (_messageType == MessageType.Treasure)
        {
            var index = -1;
            for (int i = 0; i < _listIslandInfo.Count; i++)
            {
                if (_listIslandInfo[i].nMailID == mailID)
                {
                    index = i;
                    break;
                }
            }
            if (_listIslandInfo.Count - 1 >= index)
            {
                var item = _dragPanel.GetItem(index);
                if (item != null)
                {
                    var messageList = item as MessageListItem;
                    messageList.EnableButton();
                }
            }
        }
    }

    /// <summary>
    /// mailCnt comes from the caller and alone decides whether the empty notice replaces the list.
    /// For example, removing the last of three rows with mailCnt 2 leaves the box visible with two
    /// rows.
    /// </summary>
    public void RemoveAt(int mailCnt, long mailID)
    {
        int index = -1;
        if (_messageType == MessageType.Message)
        {
            for (int i = 0; i < _listMailInfo.Count; i++)
            {
                if (_listMailInfo[i].nMailID == mailID)
                {
                    index = i;
                    break;
                }
            }
            // An unknown mail id returns here, before UpdateCount, so the counts stay as they
            // were.
            if (index == -1)
            {
                return;
            }
            if (_listMailInfo.Count - 1 < index)
            {
                return;
            }
            // The list and the panel are trimmed at the same index, which keeps row positions
            // aligned with list entries.
            _listMailInfo.RemoveAt(index);
            _dragPanel.RemoveAt(index);
            if (mailCnt == 0)
            {
                _noMessage.SetActive(true);
                _messageBox.SetActive(false);
            }
        }
        else if (_messageType == MessageType.Gift)
        {
            for (int i = 0; i < _listGiftInfo.Count; i++)
            {
                if (_listGiftInfo[i].nMailID == mailID)
                {
                    index = i;
                    break;
                }
            }
            if (index == -1)
            {
                return;
            }
            if (_listGiftInfo.Count - 1 < index)
            {
                return;
            }
            _listGiftInfo.RemoveAt(index);
            _dragPanel.RemoveAt(index);
            if (mailCnt == 0)
            {
                _noMessage.SetActive(true);
                _messageBox.SetActive(false);
            }
        }
        else if (_messageType == MessageType.Treasure)
        {
            for (int i = 0; i < _listIslandInfo.Count; i++)
            {
                if (_listIslandInfo[i].nMailID == mailID)
                {
                    index = i;
                    break;
                }
            }
            if (index == -1)
            {
                return;
            }
            if (_listIslandInfo.Count - 1 < index)
            {
                return;
            }

            _listIslandInfo.RemoveAt(index);
            _dragPanel.RemoveAt(index);
            if (mailCnt == 0)
            {
                _noMessage.SetActive(true);
                _messageBox.SetActive(false);
            }
        }
        // Reached only after a successful removal in one of the three branches, or when
        // _messageType matches none of them.
        UpdateCount();

    }

    /// <summary>
    /// Removes every row from the scroll view, then asks Unity to unload assets that nothing
    /// references any more, such as textures used only by the removed rows.
    /// </summary>
    public void DestroyItem()
    {
        _dragPanel.RemoveAll();
        Resources.UnloadUnusedAssets();
    }

    public void OnCloseButtonClicked()
    {
        Logger.Log("OnCloseButtonClicked");

        // The callback is registered before the close call. It refreshes the lobby UI state only
        // if the lobby controller still exists, then clears the rows.
        SetDelegate(() => {
            if (LobbyUIControl.instance)
            {
                LobbyUIControl.instance.UpdateUIState();
            }
            DestroyItem();
        });

        OnClosePopupButtonClicked();
    }

    public void OnGiftBoxClicked()
    {
        // Clicking the tab that is already active does nothing: no sound and no rebuild.
        if (_messageType == MessageType.Gift)
        {
            return;
        }
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        SetMessageButton(MessageType.Gift);
        SetGiftInfo();
    }

    public void OnMessageBoxClicked()
    {
        if (_messageType == MessageType.Message)
        {
            return;
        }
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        SetMessageButton(MessageType.Message);
        SetMailInfo();
    }

    public void OnTreasureBoxClicked()
    {
        if (_messageType == MessageType.Treasure)
        {
            return;
        }
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        SetMessageButton(MessageType.Treasure);
        SetTreasureInfo();
    }

    /// <summary>
    /// Gift and Message each show their own checked state and the other's unchecked state. Treasure
    /// shows both gift and message as unchecked. _messageType is updated last, after the visuals.
    /// </summary>
    public void SetMessageButton(MessageType type)
    {
        if (type == MessageType.Gift)
        {
            _checkGift.SetActive(true);
            _checkMessage.SetActive(false);
            _uncheckGift.SetActive(false);
            _uncheckMessage.SetActive(true);
        }
        else if (type == MessageType.Message)
        {
            _checkGift.SetActive(false);
            _checkMessage.SetActive(true);
            _uncheckGift.SetActive(true);
            _uncheckMessage.SetActive(false);
        }
        else if (type == MessageType.Treasure)
        {
            _checkGift.SetActive(false);
            _checkMessage.SetActive(false);
            _uncheckGift.SetActive(true);
            _uncheckMessage.SetActive(true);
        }
        _messageType = type;
    }

    public void OnTreasureBoxButtonClicked()
    {
        Logger.Log("OnTreasureBoxButtonClicked");
        // After closing, opens the treasure box popup, resets the lobby UI state to None and
        // clears this popup's rows.
        SetDelegate(() => {
            LobbyUIControl.instance._popupMgr.ShowTreasureBoxPopup();
            LobbyUIControl.instance.uiState = UIState.None;
            DestroyItem();
        });
        OnClosePopupButtonClicked();
    }
}
