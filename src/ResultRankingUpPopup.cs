/*
 * Shows the rank-up result: the player's rank card next to the user they passed, followed by a
 * four-part animation and an optional rank-up share message. One SetInfo overload reads the normal
 * level result; the other reads a treasure island result with a leaderboard. Both overloads reset
 * the card transforms, fill the rank, score, name and photo URL fields, and record the other
 * user's id. ShowRankingUpAni downloads both photos and plays the animations. ShareRankingUp asks
 * for confirmation before SendLineMessage uses the stored name and id, so SetInfo must run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ResultRankingUpPopup : MonoBehaviour 
{
    public GameObject       _me;
    public GameObject       _other;
    public GameObject       _otherLeft;
    public GameObject       _otherRight;
    
    public UISysFontLabel   _myName;
    public UISysFontLabel   _myNameShadow;
    public UILabel          _myRank;
    public UILabel          _myScore;
    public UITexture        _myPhoto;
    
    public UISysFontLabel   _otherName;
    public UISysFontLabel   _otherNameShadow;
    public UILabel          _otherRank;
    public UILabel          _otherScore;
    public UITexture        _otherPhoto;
    
    public Texture2D        _defaultTexture;

    /// <summary>
    /// Photo URLs chosen by SetInfo; an empty URL makes DownloadPhoto skip that photo.
    /// </summary>
    private string _otherPhotoUrl = string.Empty;
    private string _myPhotoUrl = string.Empty;
    /// <summary>
    /// Id of the passed user, sent as the only recipient in SendLineMessage. It can be empty or
    /// null when the user was not resolved.
    /// </summary>
    private string _otherMid;
    private string _myMid;
    /// <summary>
    /// Level text stored by ShareRankingUp and read by SendLineMessage.
    /// </summary>
    private string _curLevel  = string.Empty;

    void OnDestroy()
    {
        _me = null;
        _other = null;
        _otherLeft = null;
        _otherRight = null;
        
        _myName = null;
        _myNameShadow = null;
        _myRank = null;
        _myScore = null;
        _myPhoto = null;
        
        _otherName = null;
        _otherNameShadow = null;
        _otherRank = null;
        _otherScore = null;
        _otherPhoto = null;
    }
    
    public void SetInfo( RES_V250_PlayLevelResult result )
    {

        Logger.Log("result.oPlayRanking.score = " + result.oPlayRanking.score + " result.oPlayRanking.rank = " + result.oPlayRanking.rank);
        Logger.Log("result.oPlayRanking.otherUserScore = " + result.oPlayRanking.otherUserScore + " result.oPlayRanking.otherUserRank = " + result.oPlayRanking.otherUserRank);
        
        // Cards are reset to their start pose on every call, so the animation replays from the
        // same place each time.
        _me.transform.localPosition = new Vector3( 0f, -90f, -5f );
        
        _other.transform.localRotation = Quaternion.identity;
        _other.transform.localPosition = new Vector3( 0f, -90f, 0f );

        _otherLeft.transform.localRotation = Quaternion.identity;
        _otherLeft.transform.localPosition = new Vector3( -200f, -57f, 0f );

        _otherRight.transform.localRotation = Quaternion.identity;
        _otherRight.transform.localPosition = new Vector3( 171f, 54f, 0f );

        // The N0 format adds group separators and drops decimals; for example, 1234567 shows as
        // 1,234,567 under an English culture.
        _myScore.text = result.oPlayRanking.score.ToString("N0");
        _myRank.text = result.oPlayRanking.rank.ToString();
        _otherScore.text = result.oPlayRanking.otherUserScore.ToString("N0");
        _otherRank.text = result.oPlayRanking.otherUserRank.ToString();
        
        LPUser user = LPCommon.instance.user._profile;
        LPCommon.EllipsisLabel( ref _myName, user._nick, 190);
        _myNameShadow.text = _myName.text;
        
        _myPhotoUrl = user._photo;
        _myMid = user._mid;

        Logger.Log("result.oPlayRanking.otherUserMid = " + result.oPlayRanking.otherUserMid);
        // The passed user is shown only when the id is non-empty and known locally. Otherwise the
        // name and photo are blank, but the id from the result is kept, even if it is empty.
        if( !string.IsNullOrEmpty(result.oPlayRanking.otherUserMid) && LPGameData.instance._dicFriendsInfo.ContainsKey( result.oPlayRanking.otherUserMid ) )
        {
            LPUser other = LPGameData.instance._dicFriendsInfo[result.oPlayRanking.otherUserMid];
            LPCommon.EllipsisLabel( ref _otherName, other._nick, 190);
            _otherNameShadow.text = _otherName.text;
            _otherPhotoUrl = other._photo;
            _otherMid = other._mid;
        }
        else
        {
            _otherName.text = string.Empty;
            _otherNameShadow.text = string.Empty;
            _otherPhotoUrl = string.Empty;
            
            _otherMid = result.oPlayRanking.otherUserMid;
        }
    }
    
    public void SetInfo( RES_TreasureIslandLevelResult result )
    {
        // Ranks are 1-based and index the leaderboard at rank - 1, so afterMyRank 3 reads
        // leaderBoard[2]. A rank of 0 or past the end of the list leaves myInfo null and its texts
        // empty.
        XDRTreasureIslandRankInfo myInfo = ( result.afterMyRank > 0 && result.afterMyRank <= result.leaderBoard.Count ) ? result.leaderBoard[result.afterMyRank - 1] : null;
        // The other card shows whoever sits at the rank the player held before this run; for
        // example, beforeMyRank 5 reads leaderBoard[4].
        XDRTreasureIslandRankInfo otherInfo = ( result.beforeMyRank > 0 && result.beforeMyRank <= result.leaderBoard.Count ) ? result.leaderBoard[result.beforeMyRank - 1] : null;
        
        if( myInfo != null )
            Logger.Log("myInfo point = " + myInfo.point + " myInfo.rank = " + myInfo.rank);
        if( otherInfo != null )
            Logger.Log("otherInfo point = " + otherInfo.point + " otherInfo.rank = " + otherInfo.rank);
        
        _me.transform.localPosition = new Vector3( 0f, -90f, -5f );
        
        _other.transform.localRotation = Quaternion.identity;
        _other.transform.localPosition = new Vector3( 0f, -90f, 0f );

        _otherLeft.transform.localRotation = Quaternion.identity;
        _otherLeft.transform.localPosition = new Vector3( -200f, -57f, 0f );

        _otherRight.transform.localRotation = Quaternion.identity;
        _otherRight.transform.localPosition = new Vector3( 171f, 54f, 0f );

        _myScore.text = myInfo != null ? myInfo.point.ToString("N0") : string.Empty;
        _myRank.text = myInfo != null ? myInfo.rank.ToString() : string.Empty;
        _otherScore.text = otherInfo != null ? otherInfo.point.ToString("N0") : string.Empty;
        _otherRank.text = otherInfo != null ? otherInfo.rank.ToString() : string.Empty;
        
        LPUser user = LPCommon.instance.user._profile;
        LPCommon.EllipsisLabel( ref _myName, user._nick, 190);
        _myNameShadow.text = _myName.text;
        
        _myPhotoUrl = user._photo;
        _myMid = user._mid;

        if( otherInfo != null )
            Logger.Log("otherInfo.mid = " + otherInfo.mid);
        // The user is resolved through LPGameData.GetUser. If that returns null, the card is blank
        // and _otherMid is set to empty, unlike the other overload, which keeps the result's id.
        LPUser other = otherInfo != null ? LPGameData.instance.GetUser(otherInfo) : null;
        if( other != null )
        {
            LPCommon.EllipsisLabel( ref _otherName, other._nick, 190);
            _otherNameShadow.text = _otherName.text;
            _otherPhotoUrl = other._photo;
            _otherMid = other._mid;
        }
        else
        {
            _otherName.text = string.Empty;
            _otherNameShadow.text = string.Empty;
            _otherPhotoUrl = string.Empty;
            _otherMid = string.Empty;
        }
    }
    
    public void DownloadPhoto()
    {
        Logger.Log("DownloadPhoto");
        // Default textures go back on first, then each photo downloads only if it has a URL.
        SetDefaultTexture();
        
        if( _myPhotoUrl != string.Empty )
            DownLoadUrl.instance.Download( _myPhoto, _myPhotoUrl, _myMid );
        
        if( _otherPhotoUrl != string.Empty )
            DownLoadUrl.instance.Download( _otherPhoto, _otherPhotoUrl, _otherMid );
    }
    
    private void SetDefaultTexture()
    {
        if( _myPhoto )
        {
            Texture mainTexture = _myPhoto.mainTexture;
            // An unnamed texture is destroyed and replaced with _defaultTexture, while named ones
            // stay. The same check runs below for the other photo.
            if( mainTexture && mainTexture.name.Length == 0 )
            {
                Destroy( mainTexture );
                if( _defaultTexture )
                {
                    _myPhoto.mainTexture = _defaultTexture;
                }
            }
        }

        if( _otherPhoto )
        {
            Texture mainTexture = _otherPhoto.mainTexture;
            if( mainTexture && mainTexture.name.Length == 0 )
            {
                Destroy( mainTexture );
                if( _defaultTexture )
                {
                    _otherPhoto.mainTexture = _defaultTexture;
                }
            }
        }
    }
    
    public void ShareRankingUp( string curLevel, System.Action okay = null, System.Action deny = null )
    {
        _curLevel = curLevel;
        // OK sends the message and then runs okay; cancel runs deny.
        LPCommonDialog.ShowOkay( Localization.Get("game_result_rank_reward"), () => 
        {
            SendLineMessage( curLevel, okay  );
        }, deny );
    }
    
    private void SendLineMessage( string curLevel, System.Action close  )
    {
        string otherNick = string.Empty;
        if( !string.IsNullOrEmpty(_otherMid) && LPGameData.instance._dicFriendsInfo.ContainsKey(_otherMid) )
        {
            otherNick = LPGameData.instance._dicFriendsInfo[_otherMid]._nick;
        }
            
        // The sender name is the possibly shortened text already in _myName, and the recipient
        // list holds only _otherMid.
        LineSDKController.instance.SendLineMessage( "rank2_lglp2", _myName.text, new List<string>() { _otherMid }, _curLevel );
        
        GrowthyController.ShereRankingUp(_curLevel, _otherMid);
        
        //스코어랭킹보상용
        REQ_ShareRankingReward req = new REQ_ShareRankingReward();
        req.userNo  = LPCommon.instance.user._number;
        // Share type 1 is used here; ResultBeatLevelPopup sends 2.
        req.shareMsgType= 1;
        NetworkController.instance.HttpAsyncCall( req, false );

        if( close != null)
            close();
        
    }
    
    public void ShowRankingUpAni( System.Action _complete )
    {
        StartCoroutine( _animationRank(_complete) );
    }
    
    IEnumerator _animationRank( System.Action _complete ) 
    {
        Speaker.instance.Play(SoundTags.IG_FX_RANKUP);
        Logger.Log("_animationRank");
        // Photos start downloading before the 0.3 s pause, ahead of the animations.
        DownloadPhoto();
        yield return new WaitForSeconds(0.3f);
        
        // All four animations start together. The wait below uses only _me's clip length, so
        // _complete runs when that clip ends even if another clip is longer.
        _me.GetComponent<Animation>().Play();
        _other.GetComponent<Animation>().Play();
        _otherLeft.GetComponent<Animation>().Play();
        _otherRight.GetComponent<Animation>().Play();
        
        Logger.Log("_me.animation.clip.length =  " + _me.GetComponent<Animation>().clip.length);
        yield return new WaitForSeconds(_me.GetComponent<Animation>().clip.length);
        
        if( _complete  != null)
            _complete ();
        else
            Logger.Log("_complete is null");
    }
}
