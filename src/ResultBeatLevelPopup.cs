/*
 * After a level result, shows the player and up to three overtaken friends, lets the player choose
 * which of them to message, and plays the reveal animation. SetInfo fills and positions the friend
 * slots from the result and resets their selection. ShowBeatLevelAni reveals the slots one by one.
 * ShareBeatLevel reads the selected slots, asks for confirmation, sends the message through
 * LineSDKController and posts a share reward request. SetInfo has to run before the other two,
 * since it sets othersCnt and each slot's friend id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ResultBeatLevelPopup : MonoBehaviour 
{
    /// <summary>
    /// Horizontal slot positions grouped by layout: index 0 for one friend, indices 1 and 2 for two
    /// friends, and indices 3 to 5 for three friends.
    /// </summary>
    float[] _othersPos = {184f, 45f, 308f, -7f, 184f, 374f};
    public ResultBeatLevelUser _me;
    public ResultBeatLevelUser[] _others;
    public GameObject _rotateEff;
    
    /// <summary>
    /// Number of friend slots to reveal, capped at 3 by SetInfo.
    /// </summary>
    int _othersCnt = 0;
    string _curLevel = string.Empty;


    public int othersCnt
    {
        set{ _othersCnt = value; }
        get{ return _othersCnt; }
    }

    void OnDestroy()
    {
        _me = null;
        _rotateEff = null;
        
        for( int i=0; i<_others.Length; ++i )
            _others[i] = null;
    }
    
    public void SetInfo( RES_V250_PlayLevelResult result )
    {
        _rotateEff.gameObject.SetActive(false);
        
        LPUser user = LPCommon.instance.user._profile;
        _me.SetInfo( user );

        _me.transform.localPosition = new Vector3( 0f, -360f, 0f);
        _me.gameObject.SetActive(false);

        int count =  result.oLevelOvertaking.friendMidList.Count;
        // For example, 5 overtaken ids give othersCnt 3, and 2 ids give 2.
        othersCnt = count > 3 ? 3 : count;
        
        // Start offset into _othersPos. One friend gives 0, so x is 184. Two friends give 1, so x
        // values are 45 and 308. Three friends give 3, so x values are -7, 184 and 374. Zero
        // friends give 0.
        int index = othersCnt == 1 || othersCnt == 2 ? othersCnt - 1 : othersCnt == 3 ? 3 : 0;
        Logger.Log("count = " + count + " othersCnt = " + othersCnt + " index = " + index);

        for( int i=0; i<_others.Length; ++i )
        {
            // Every slot is hidden and deselected first, so slots that this result leaves unfilled
            // stay out of GetSelectFriends unless the player toggles them.
            _others[i].gameObject.SetActive(false);
            _others[i].InitValue();

            if( i < count )
            {
                string mid = result.oLevelOvertaking.friendMidList[i];
                Logger.Log("other mid = " + mid);
                if( !string.IsNullOrEmpty(mid) && LPGameData.instance._dicFriendsInfo.ContainsKey( mid ) )
                {
                    LPUser other = LPGameData.instance._dicFriendsInfo[mid];
                    _others[i].SetInfo( other );
                }
                else
                {
                    // Friend not known locally: the slot keeps the id with no name or photo but is
                    // still selected.
                    _others[i].EmptyUser( mid );
                }
                
                // The x position is written to the slot's parent transform, not to the slot
                // itself.
                Vector3 pos = _others[i].transform.parent.transform.localPosition;
                pos.x = _othersPos[index + i];
                _others[i].transform.parent.transform.localPosition = pos;
            }            
        }
    }
    
    public List<ResultBeatLevelUser> GetSelectFriends()
    {
        List<ResultBeatLevelUser> lstSelect = new List<ResultBeatLevelUser>();
        
        for( int i=0; i<_others.Length; ++i )
        {
            if( _others[i].IsSelect() )
            {
                Logger.Log("GetSelectFriends mid = " + _others[i].mid);
                lstSelect.Add( _others[i] );
            }
        }
      
        return lstSelect;
    }
    
    public void ShareBeatLevel( string curLevel, System.Action close = null, System.Action deny = null)
    {
        _curLevel = curLevel;
        List<ResultBeatLevelUser> lstSelect = GetSelectFriends();
        
        if( lstSelect.Count > 0 )
        {
            // Choosing OK sends the message and then runs close; cancelling calls deny.
            LPCommonDialog.ShowOkay( Localization.Get("game_result_level_reward"), () =>
            {
                SendLineMessage(lstSelect, close);
            }, deny);
        }
        else
        {
            // With nothing selected, a prompt to pick a friend is shown, and both of its buttons
            // call deny.
            LPCommonDialog.ShowOkay( Localization.Get("game_result_choose_friend"), deny, deny );
        }
    }
    
    private void SendLineMessage( List<ResultBeatLevelUser> lstSelect, System.Action close )
    {
        List<string> lstMid = new List<string>();
        foreach (ResultBeatLevelUser item in lstSelect) 
        {
            lstMid.Add( item.mid );
            // GrowthyController.ShereBeatLevel is called once per selected friend, whereas the
            // message below goes out as a single call carrying all ids.
            GrowthyController.ShereBeatLevel(_curLevel, item.mid);
        }

        LineSDKController.instance.SendLineMessage( "level_lglp2", LPCommon.instance.user._profile._nick, lstMid, _curLevel );

        //스코어랭킹보상용
        REQ_ShareRankingReward req = new REQ_ShareRankingReward();
        req.userNo  = LPCommon.instance.user._number;
        // Share type 2 is used here; ResultRankingUpPopup sends 1.
        req.shareMsgType= 2;
        NetworkController.instance.HttpAsyncCall( req, false );

        if( close != null )
            close();
    }
    
    public void ShowBeatLevelAni( System.Action _complete )
    {
        StartCoroutine( _animationLevel(_complete) );
    }
    
    IEnumerator _animationLevel( System.Action _complete)
    {
        Speaker.instance.Play(SoundTags.IG_FX_LEVELOVER);
        Logger.Log("_animationLevel");
        // With three friends: 0.2 s passes before the player appears, then 0.2 s per friend, then
        // the player's clip length before _complete runs.
        yield return new WaitForSeconds(0.2f);
            
        _me.gameObject.SetActive(true);
        ((Animation)_me.GetComponent<Animation>()).Play();
        _me.DownloadPhoto();


        _rotateEff.gameObject.SetActive(true);
        _rotateEff.GetComponent<Animation>().Play();

        for( int i=0; i<_others.Length; ++i )
        {
            // Only the first othersCnt slots are revealed and have their photos downloaded.
            if( i < _othersCnt)
            {
                _others[i].gameObject.SetActive(true);
                ((Animation)_others[i].GetComponent<Animation>()).Play();
                _others[i].DownloadPhoto();
                yield return new WaitForSeconds(0.2f);
            }
        }
        
        yield return new WaitForSeconds(((Animation)_me.GetComponent<Animation>()).clip.length);
        
        if( _complete != null )
            _complete();
    }

}
