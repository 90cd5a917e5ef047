/*
 * Shows a scrollable friend ranking that can be switched between medal and level types. InitPopup
 * takes a ranking response and clears the previous rows. It then records which row indices still
 * have a give cooldown in _lstDisable, syncs the toggle buttons and passes the list to SetInfo.
 * SetInfo binds rows through the drag panel callback. The medal and level buttons flip the toggle
 * and send a new REQ_FriendRanking at offset 0, while UpdateDisableList adds an index to the same
 * list and passes it to every live row.
 */
using UnityEngine;
using System.Collections.Generic;


public class RankingPopup : LPCommonPopup 
{
    public UIDraggablePanel2    _dragPanel;
    public GameObject           _rankingList;
    public GameObject           _noFriends;
    public GameObject           _checkMedal;
    public GameObject           _uncheckMedal;
    public GameObject           _checkLevel;
    public GameObject           _uncheckLevel;

    [HideInInspector]
    public byte _rankType;
	
	/// <summary>
	/// Zero-based positions in the current ranking list whose rows are drawn disabled. DestroyItem
	/// clears it and InitPopup refills it.
	/// </summary>
	private List<int> _lstDisable = new List<int>();
    
    #region Getter / Setter
    
    #endregion Getter / Setter
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        
        _dragPanel      = null;
        _rankingList    = null;
        _noFriends      = null;
        _checkMedal     = null;
        _uncheckMedal   = null;
        _checkLevel     = null;
        _uncheckLevel   = null;
        
        _lstDisable.Clear();
        _lstDisable = null;
    }

    
    public void InitPopup(RES_FriendRanking info)
    {
        Logger.Log(" RES_FriendRanking InitPopup type = " + info.nRankingType);
        // DestroyItem must run first because it clears _lstDisable; filling the list before this
        // call would lose the new entries.
        DestroyItem();
		
		for( int i=0; i<info.lstFriendRanking.Count; i++ )
		{
			// A nonzero remainGiveHPSec marks the row disabled. For example, if entries 0 and 2
			// have remaining seconds, _lstDisable becomes {0, 2}.
			if( info.lstFriendRanking[i].remainGiveHPSec != 0 )
			{
				_lstDisable.Add(i);
			}
		}
        // When the type already matches _rankType, SetRankingButton returns early and leaves the
        // toggle objects as they are.
        SetRankingButton( (RankingType)info.nRankingType );
        _rankType = info.nRankingType;
        SetInfo(info.lstFriendRanking);
    }
    
    public void SetInfo(List<FRIEND_RANKINGINFO> lstFriendLevelRanking)
    {
        Logger.Log("lstFriendLevelRanking count = " + lstFriendLevelRanking.Count);
        if( lstFriendLevelRanking.Count == 0 )
        {
            _noFriends.SetActive(true);
        }
        else
        {
            _noFriends.SetActive(false);
            
            _dragPanel.transform.localPosition = new Vector3(2f, -33f, 0f);
            // One above the popup's own panel depth, so the list is layered over the popup body.
            _dragPanel.panel.depth = _panel.depth + 1;
            _dragPanel.panel.clipOffset = new Vector2(0f, 0f);
            
            // The callback receives a row object and its data index. The bounds check skips
            // indices outside the captured list, and the disabled flag is looked up by index in
            // _lstDisable.
            _dragPanel.Init( lstFriendLevelRanking.Count, ( LPUIListItem item, int index ) => 
            {
                if( index >= 0 && lstFriendLevelRanking.Count > index )
                {
                    RankingListItem listItem = (RankingListItem)item;
                    listItem.SetInfo( lstFriendLevelRanking[index], _rankType, _lstDisable.Contains(index) );
                }
            } );
            
            _dragPanel.ResetPosition();
        }
    }
    
    public void DestroyItem()
    {
        _lstDisable.Clear();
        _dragPanel.RemoveAll();

        // Lets Unity free assets that are no longer referenced once the rows are removed.
        Resources.UnloadUnusedAssets();
    }
    
    public void OnCloseButtonClicked()
    {
        OnClosePopupButtonClicked();
    }
	
	/// <summary>
	/// Marks one more row disabled, then passes the index to SetSendHeart on every row in mList,
	/// not just the matching one.
	/// </summary>
	public void UpdateDisableList( int friendIndex )
	{
		_lstDisable.Add(friendIndex);
        
        for( int i=0; i<_dragPanel.mList.Count; ++i )
        {
            RankingListItem item = (RankingListItem)_dragPanel.mList[i];
            item.SetSendHeart( friendIndex );
        }

	}
    
    public void OnMedalRankingClicked()
    {
        // Clicking the tab that is already active does nothing, so no duplicate request is sent.
        if( _rankType == (byte)RankingType.RT_MEDAL )
            return;
            
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        // The toggle and _rankType change before any response arrives, so a second click on the
        // same tab is ignored while the request is outstanding.
        SetRankingButton(RankingType.RT_MEDAL);

        REQ_FriendRanking req = new REQ_FriendRanking();
        req.nUserNo = LPCommon.instance.user._number;
        req.rankingOffset = 0;
        req.nRankingType = (byte)RankingType.RT_MEDAL;
        NetworkController.instance.HttpAsyncCall( req, false );
    }
    
    public void OnLevelRankingClicked()
    {
        if( _rankType == (byte)RankingType.RT_LEVEL )
            return;
            
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        SetRankingButton(RankingType.RT_LEVEL);

        REQ_FriendRanking req = new REQ_FriendRanking();
        req.nUserNo = LPCommon.instance.user._number;
        req.rankingOffset = 0;
        req.nRankingType = (byte)RankingType.RT_LEVEL;
        NetworkController.instance.HttpAsyncCall( req, false );
    }
    
    private void SetRankingButton( RankingType type )
    {
        if( (byte)type == _rankType )
            return;

        if( type == RankingType.RT_MEDAL )
        {
            _checkMedal.SetActive(true);
            _checkLevel.SetActive(false);
            
            _uncheckMedal.SetActive(false);
            _uncheckLevel.SetActive(true);
        }
        else
        {
            _checkMedal.SetActive(false);
            _checkLevel.SetActive(true);

            _uncheckMedal.SetActive(true);
            _uncheckLevel.SetActive(false);
        }
        
        _rankType = (byte)type;
    }
}
