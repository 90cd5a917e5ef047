/*
 * Lists the player's game friends so hearts can be requested, greying the rows of friends already
 * asked. InitPopup copies the given friend ids into _lstDisable and calls SetInfo. SetInfo
 * rebuilds the drag panel from LPGameData's _lstGameFriends and binds each row with its disabled
 * flag. UpdateDisableList later adds one id and tells every row to dim if that id is its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class RequestHeartPopup : LPCommonPopup 
{
    public UIDraggablePanel2    _dragPanel;
    public GameObject           _noFriends;

    
	/// <summary>
	/// Friend ids whose rows are shown disabled. Rows are matched by string id, not by row index.
	/// </summary>
	private List<string> _lstDisable = new List<string>();
    private Dictionary<int, string> _dicFriendIndex = new Dictionary<int, string>();
    
    #region Getter / Setter
    #endregion Getter / Setter

    public override void OnDestroy()
    {
        base.OnDestroy();

        _dragPanel  = null;
        _noFriends  = null;
        
        _lstDisable.Clear();
        _lstDisable = null;
        
        _dicFriendIndex.Clear();
        _dicFriendIndex = null;
    }

    public void SetInfo()
    {
        DestroyItem();
        
        _dragPanel.panel.depth = _panel.depth + 1;
        _dragPanel.transform.localPosition = new Vector3(5f, 0f, 0f);
        _dragPanel.panel.clipOffset = new Vector2(0f, 0f);

        // The count is captured here, but the callback re-reads the live friend list and checks
        // each index against its current size.
        int count = LPGameData.instance._lstGameFriends.Count;
        
        if( count == 0 )
        {
            _noFriends.SetActive(true);
        }
        else
        {
            _noFriends.SetActive(false);

            _dragPanel.Init( count, ( LPUIListItem item, int index ) =>
            {
                if( index >= 0 && LPGameData.instance._lstGameFriends.Count > index )
                {
                    RequestFriendListItem listItem = (RequestFriendListItem) item;
                    string mid = LPGameData.instance._lstGameFriends[index];
					Logger.Log("mid = " + mid + " _lstDisable count = " + _lstDisable.Count + "  _lstDisable.Contains(key) = " + _lstDisable.Contains(mid) );
                    listItem.SetInfo( mid, _lstDisable.Contains(mid) );
                }
            });
        }
    }

    public void InitPopup( List<string> lstFriendMidList )
    {
        // Cleared before copying, so the list holds only the ids passed in this call.
        _lstDisable.Clear();
		for( int i=0; i<lstFriendMidList.Count; i++ )
		{
			_lstDisable.Add(lstFriendMidList[i]);
		}
        Logger.Log("InitPopup _lstDisable count = " + lstFriendMidList.Count);
		SetInfo();
    }

    public void UpdateDisableList( string mid )
    {
        // Ids not found in _dicFriendsInfo are ignored entirely; they are neither recorded nor
        // sent to rows.
        if( LPGameData.instance._dicFriendsInfo.ContainsKey(mid) )
        {
            _lstDisable.Add(mid);
        
            for( int i=0; i<_dragPanel.mList.Count; ++i )
            {
                RequestFriendListItem item = (RequestFriendListItem)_dragPanel.mList[i];
                item.SetRequest( mid );
            }
        }
    }

    private void DestroyItem()
    {
        _dicFriendIndex.Clear();
        _dragPanel.RemoveAll();
        
        Resources.UnloadUnusedAssets();
    }

    public void OnCloseButtonClicked()
    {        
        // DestroyItem is passed to SetDelegate ahead of OnClosePopupButtonClicked rather than
        // being run directly here.
        SetDelegate( () => 
        {
            DestroyItem();
        }, false );
        OnClosePopupButtonClicked();
    }
    
    public void OnPlayTapButtonSound()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
    }
}
