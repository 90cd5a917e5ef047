/*
 * Shows the result screen after a treasure-mode level, for either a clear or a fail, and then
 * routes the player to the map, a restart, a help board or a paid skip. Callers set it up with
 * InitPopup, fill it through SetLevelInfo, ShowMinimon and ShowLevelRanking, and then start
 * ShowResultEff. SetLevelInfo uses InitComplete or InitFail to hide the buttons (scale zero) and
 * disable them, and the ShowClearLevelEff coroutine later scales them in and re-enables them. The
 * exit handlers all set the gotoNext flags on LPCommon.instance, which tell the next screen where
 * to go.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

//!< 보물섬 레벨 결과 팝업
public class TreasureLevelResultPopup : LPCommonPopup
{
    public UISprite _levelTitle;            //!< 레벨 타이틀
    public UILabel _curLevel;
    
    public UIButton _nextLevelButton;       //!< 다음 레벨 버튼
    public UIButton _retryLevelButton;      //!< 다시 하기 버튼
    public UIButton _OkButton;              //!< 확인 버튼

    public UIButton _restartLevelButton;    //!< 다시 하기
    public UIButton _menualButton;          //!< 도움말
    public UIButton _jumpButton;            //!< 뛰어 넘기
    
    public UIButton _closeButton;		    //!< 닫기 버튼
    
    //!< 결과 보너스들
    public Counter _labelScore;      //!< 레벨 스코어
    public Counter _labelGotPoint;   //!< 레벨 획득 점수
    public Counter _labelCurPoint;   //!< 현재 레벨 점수
    public UILabel _labelNoScore;       //!< 보너스 점수 없음
    public UILabel _labelPercentage;        //!< 목표 퍼센트

    public Animation _clearTitleAni;    //!< 성공 화면
    public Animation _clearMedalAni;
    public Animation _failTitleAni;     //!< 실패 화면
    public Animation _haloAni;

    public GameObject _anchorClear;     //!< 클리어 앵커
    public GameObject _anchorFail;      //!< 실패 앵커
    
    public GameObject[] _clearButtonAni;    //!< 성공시 버튼 에니
    public GameObject[] _failButtonAni;     //!< 실패시 버튼 에니

    public UISprite _clearMedal;        //!< 레벨 완료 메달
    public UISprite _lightFail;         //!< 실패 화면 빛
    public UISprite _heartBreak;        //!< 실패하트
    public UISpriteAnimation _heartBreakAnim;    //!< 실패하트 에니
    public GameObject _minimon;         //!< 미니몬
    public GameObject _scaleMinimon;    //!< 미니몬 크기
    public UITexture _imageMinimon;     //!< 미니몬 이미지
    public ParticleSystem _clearParicle;//!< 클리어 파티클

    //!< 레벨 랭킹
    public UIScrollView _scroll;
    public GameObject _lineLogin;       //!< 라인 로그인 보기
    public GameObject _emptyRank;       //!< 빈 랭킹
    public GameObject _rankingListItem; //!< 랭킹 아이템
    public UIGrid _grid;                //!< 랭킹 그리드

    /// <summary>
    /// Only used to pick the display level shown in the title.
    /// </summary>
    private int _level;                 //!< 레벨
    private uint _clearRewardAmount;    //!< 클리어 보상량
    /// <summary>
    /// Set by InitFail from the goods passed in (0 when none) and sent as goodsNo by
    /// RequestJumpLevel.
    /// </summary>
    private uint _goodsNo;              //!< 구매 번호

    private bool isLastLevel;           //!< 이벤트 모드의 마지막 레벨 여부

    [SerializeField] private UILabel _jumpingCostLabel;    //!< 점프하기 루비 비용 레이블

    public int jumpingCost { //!< 점프하기 루비 비용
        get { 
            // Parses the label text back to a number, so the label is the only store of the cost.
            // Convert.ToInt32 throws if the text is not an integer.
            return Convert.ToInt32(_jumpingCostLabel.text);
        }
        set {
            _jumpingCostLabel.text = value.ToString();
            // A positive cost shows the paid jump button in place of the help button. Zero or less
            // shows the help button. InitFail and ShowClearLevelEff read the cost again to choose
            // which of the two to disable and later re-enable.
            if ( value > 0 ) {
                _menualButton.gameObject.SetActive(false);
                _jumpButton.gameObject.SetActive(true);
            } else {
                _menualButton.gameObject.SetActive(true);
                _jumpButton.gameObject.SetActive(false);
            }
        }
    }

    public LinkedList<System.Action> _lstResultNext = new LinkedList<System.Action>();  //!< 화면에 처리할 작업들

    public override void OnDestroy()
    {
        base.OnDestroy();

        // Runs before _grid is nulled below, because DestroyItem needs the grid to find the
        // ranking rows.
        DestroyItem();

        _levelTitle             = null;
        _curLevel               = null;

        _nextLevelButton        = null;
        _retryLevelButton       = null;
        _OkButton               = null;

        _restartLevelButton     = null;
        _menualButton           = null;
        _jumpButton             = null;

        _closeButton            = null;

        _labelScore             = null;
        _labelGotPoint          = null;
        _labelCurPoint          = null;
        _labelNoScore           = null;
        _labelPercentage        = null;

        _jumpingCostLabel       = null;

        _clearTitleAni          = null;
        _clearMedalAni          = null;
        _failTitleAni           = null;
        _haloAni                = null;

        _anchorClear            = null;
        _anchorFail             = null;
        
        // Only the array slots are cleared; the arrays themselves stay assigned.
        if( _clearButtonAni != null ) {
            for( int i=0; i<_clearButtonAni.Length; i++ ) {
                _clearButtonAni[i] = null;
            }
        }

        if( _failButtonAni != null ) {
            for( int i=0; i<_failButtonAni.Length; i++ ) {
                _failButtonAni[i] = null;
            }
        }

        _clearMedal             = null;
        _lightFail              = null;
        _heartBreak             = null;
        _heartBreakAnim         = null;
        _clearParicle           = null;

        _minimon                = null;
        _scaleMinimon           = null;
        _imageMinimon           = null;
        
        _scroll                 = null;
        _lineLogin              = null;
        _emptyRank              = null;
        _rankingListItem        = null;
        _grid                   = null;

        if( _lstResultNext != null ) {
            _lstResultNext.Clear();
            _lstResultNext = null;
        }
    }

    private void DestroyItem()
    {
        if( _grid != null && _grid.gameObject != null ) {
            Transform parent = _grid.gameObject.transform;
            // Walks the children from last to first because DestroyImmediate detaches each child
            // at once, which would shift the indices of a forward loop.
            for( int i = parent.childCount - 1; i >= 0; i-- ) {
                Transform item = parent.GetChild(i);
                if( item != null ) {
                    DestroyImmediate(item.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Must run before SetLevelInfo and ShowResultEff. It hides every result element so that only
    /// the branch chosen later becomes visible.
    /// </summary>
    public void InitPopup(int level)
    {
        // Re-enabled only at the end of ShowClearLevelEff, so the popup cannot be closed
        // mid-animation.
        _closeButton.enabled = false;         //!< 초기화 되기 전 닫기 버튼은 비활성
        _level = level;

        RefreshTitle( (int)LPGameData.instance.GetDisplayLevel(_level) );

        _anchorClear.gameObject.SetActive(false);
        _anchorFail.gameObject.SetActive(false);

        _clearTitleAni.gameObject.SetActive(false);
        _clearMedalAni.gameObject.SetActive(false);

        _labelPercentage.gameObject.SetActive(false);
        _labelScore.gameObject.SetActive(false);
        _labelGotPoint.gameObject.SetActive(false);
        _labelCurPoint.gameObject.SetActive(false);
        _labelNoScore.gameObject.SetActive(false);
    }

    /// <summary>
    /// Centres the title sprite and the number label as a pair. For example, with a 40-wide number
    /// the title goes to x = -20. With a 110-wide title, the number then goes to -20 + 110/2.2 =
    /// 30. The y and z values are copied from the title's own position.
    /// </summary>
    public void RefreshTitle(int index)
    {
        _curLevel.text = index.ToString();
        // Resizes the label to its new text first, so the width used below matches the digits just
        // set.
        _curLevel.AssumeNaturalSize();

        Vector3 v = Vector3.zero;
        v = _levelTitle.transform.localPosition;
        v.x = -_curLevel.width / 2f;
        _levelTitle.transform.localPosition = v;

        v.x += _levelTitle.width / 2.2f;
        _curLevel.transform.localPosition = v;
    }

    //!< 미니몬 그림 표시
    public void ShowMinimon(bool isComplete)
    {
        // Puts the minimon back at a fixed spot and hides it. It reappears only on a clear with an
        // equipped minimon. ShowClearLevelEff checks activeSelf to decide whether to animate it.
        _minimon.transform.localPosition = new Vector3(96f, -94f, 0f);
        _minimon.SetActive(false);

        if( isComplete ) {
            LPGameData.MinimonInfo info = LPGameData.instance.GetEquippedMinimon();
            if( info != null ) {
                _minimon.SetActive(true);
                // The texture is looked up by the equipped prefab name with "_Normal" appended.
                _imageMinimon.mainTexture = LPGameData.instance.GetMinimonTexture( info.prefabName + "_Normal" );
                _imageMinimon.MakePixelPerfect();
            }
        }
    }

    //!< 리더보드 스크롤 초기화
    private void InitScroll()
    {
        _scroll.ResetPosition();
        // Places the list panel one depth above the popup's own panel so the rows draw over it.
        _scroll.panel.depth = _panel.depth + 1;
        _scroll.transform.localPosition = Vector3.zero;
        // Resets both position and clip offset so the list starts at its first row after any
        // earlier scroll.
        _scroll.panel.clipOffset = new Vector2(0.0f, 0.0f);
    }

    //!< 랭킹 표시
    public void ShowLevelRanking(List<XDRTreasureIslandRankInfo> leaderboard)
    {
        // Clears old rows first so repeated calls do not stack a second set.
        DestroyItem();

        if( leaderboard == null ) {
            // A null list returns here, before InitScroll, leaving the empty-rank and login
            // objects as they were.
            LineSDKController.instance.SendNeloLog("ShowLevelRanking", "lstFriendLevelScoreRanking is null ", 2, 103 );
            return;
        }

        if( LPCommon.instance.lineLogin ) {
            if( leaderboard == null || leaderboard.Count == 0 ) {
                _emptyRank.SetActive(true);
                _lineLogin.SetActive(false);
            } else {
                _emptyRank.SetActive(false);
                _lineLogin.SetActive(false);

                Logger.Log("leaderboard.Count = " + leaderboard.Count );

                // Always builds at least ten rows. For example, 3 entries give 3 filled rows and 7
                // placeholders numbered 4 to 10, while 12 entries give 12 filled rows.
                int max = leaderboard.Count > 10 ? leaderboard.Count : 10;
                for( int i = 0; i < max; i++ ) {
                    GameObject newObject = NGUITools.AddChild( _grid.gameObject, _rankingListItem );
                    // Rows are laid out horizontally, 145 units apart, by setting positions
                    // directly.
                    newObject.transform.localPosition = new Vector3(i * 145, 0f, 0f);
                    LevelRankingListItem item = newObject.GetComponent<LevelRankingListItem>();
                    if( i < leaderboard.Count ) {
                        item.SetInfo( leaderboard[i] );
                    } else {
                        item.EmptyUser(i + 1);
                    }
                }
            }
        } else {

            _emptyRank.SetActive(false);
            _lineLogin.SetActive(true);
        }
        
        InitScroll();
    }

    //!< 버튼 처리 (마지막 레벨인 경우 다음 레벨을 대신하여 about 버튼 추가)
    private void UpdateButtons()
    {
        // On the last level, the OK button replaces restart and next. Its scale is set to zero so
        // ShowClearLevelEff can scale it in, because it takes the OK path when this button is
        // active.
        if( LPCommon.instance.playInfo[GameMode.Treasure].isLastLevel ) {
            _restartLevelButton.gameObject.SetActive( false );
            _nextLevelButton.gameObject.SetActive( false );
            _OkButton.gameObject.SetActive( true );
            _OkButton.gameObject.transform.localScale = Vector3.zero;
        } else {
            _restartLevelButton.gameObject.SetActive( true );
            _nextLevelButton.gameObject.SetActive( true );
            _OkButton.gameObject.SetActive( false );
        }
    }
    
    //!< 정해진 메달 이미지 처리
    private void UpdateMedal( int medal )
    {
        // Values other than 1, 2 or 3 leave the sprite from before unchanged.
        switch( medal ) {
            case 1 : _clearMedal.spriteName = "TreasureIsland_result_bronz"; break;
            case 2 : _clearMedal.spriteName = "TreasureIsland_result_silver"; break;
            case 3 : _clearMedal.spriteName = "TreasureIsland_result_gold"; break;
        }
    }

    //!< 획득 포인트 연출
    private void SetScore(int score, int gotPoint, int currentPoint, double goalPoint)
    {
        _labelPercentage.gameObject.SetActive(true);
        _labelScore.gameObject.SetActive(true);
        _labelCurPoint.gameObject.SetActive(true);

        if( goalPoint > 0 ) {
            // The goal is cut to a whole number before dividing. For example, currentPoint 750 and
            // goal 1000 give 750*100/1000 = 75, so the text is "(75%)". The guard keeps a zero or
            // negative goal from being used as a divisor.
            _labelPercentage.text = string.Format("({0}%)", (int)( currentPoint * 100f / (long)goalPoint ));
        } else {
            _labelPercentage.text = "(0%)";
        }

        _labelScore.Count( 0, score, 0.8f, 0.6f );

        if( gotPoint > 0 ) {    //!< 이번 레벨의 점수
            _labelGotPoint.gameObject.SetActive(true);
            _labelGotPoint.Count( 0, gotPoint, 0.8f, 0.6f );
        } else {                //!< 얻은 점수가 0 점 인 경우
            // A zero or negative gain shows the no-score label in place of the gained-point
            // counter.
            _labelNoScore.gameObject.SetActive(true);
        }

        // Counts up from the total before this level to the total after it. For example,
        // currentPoint 750 and gotPoint 150 count from 600 to 750.
        _labelCurPoint.Count( currentPoint - gotPoint, currentPoint, 0.8f, 0.6f );
    }

    //!< 보물섬 레벨 정보 보여주기
    public void SetLevelInfo(RES_TreasureIslandLevelResult info)
    {
        // The goal is read before branching so both outcomes show the same percentage.
        double totalGoal = LPGameData.instance.GetTreasureGoal( info.levelId );
        if( info.isComplete ) {     //!< 보물섬 레벨에 성공한 경우  
            InitComplete();
            SetScore( info.score, info.gatherPoint, info.clearAfterTotalPoint, totalGoal );
            // Runs after InitComplete, because it decides which clear buttons are visible and
            // InitComplete has already shrunk and disabled them.
            UpdateButtons();
            UpdateMedal( info.medal );
        } else {
            InitFail();
            // On a fail, the buttons and medal are left as InitFail set them.
            SetScore( info.score, info.gatherPoint, info.clearAfterTotalPoint, totalGoal );
        }
    }

    //!< 성공한 레벨 초기화
    private void InitComplete()
    {
        Logger.Log("InitComplete");
        Speaker.instance.Play(SoundTags.LB_FX_MISSION_CLEAR_POPUP);
        
        // Shrinks the minimon holder and the clear buttons to zero so ShowClearLevelEff can grow
        // them from nothing.
        _scaleMinimon.transform.localScale = Vector3.zero;
        for( int i=0; i<_clearButtonAni.Length; i++ ) {
            _clearButtonAni[i].transform.localScale = Vector3.zero;
        }

        _anchorClear.gameObject.SetActive(true);
        _anchorFail.gameObject.SetActive(false);
        _clearTitleAni.gameObject.SetActive(false);
        _clearMedalAni.gameObject.SetActive(false);
        
        _nextLevelButton.enabled    = false;
        _restartLevelButton.enabled = false;
        _OkButton.enabled           = false;
    }

    //!< 실패한 레벨 초기화
    private void InitFail(GAMEGOODS_V120 goods = null)
    {   
        Logger.Log("InitFail");
        Speaker.instance.Play(SoundTags.LB_FX_MISSION_FAIL_POPUP);

        if( goods != null ) {
            Logger.Log("jumpingCost = " + goods.price);
            // SetLevelInfo calls this with no goods, so on that path the cost becomes 0 and the
            // help button is the one shown.
            jumpingCost = (int)goods.price;
            _goodsNo = goods.no;
        } else {
            Logger.Log("goods is null");
            jumpingCost = 0;
            _goodsNo = 0;
        }

        for( int i=0; i<_failButtonAni.Length; i++ ) {
            _failButtonAni[i].transform.localScale = Vector3.zero;
        }

        // Starts the fail light almost fully transparent.
        _lightFail.color = new Color(1f, 1f, 1f, 0.01f);

        _retryLevelButton.enabled = false;
        _retryLevelButton.GetComponent<Animation>().Stop();

        // Disables and stops only the button the jumpingCost setter just made visible. The
        // coroutine re-enables the same one.
        if( jumpingCost > 0 ) {
            _jumpButton.enabled = false;
            _jumpButton.GetComponent<Animation>().Stop();
        } else {
            _menualButton.enabled = false;
            _menualButton.GetComponent<Animation>().Stop();
        }

        _heartBreakAnim.enabled = false;
        // Resets the heart to its first frame with its animation off. ShowClearLevelEff turns it
        // on and resets it.
        _heartBreak.spriteName = "failheart00";
        _heartBreak.MakePixelPerfect();

        _anchorClear.gameObject.SetActive(false);
        _anchorFail.gameObject.SetActive(true);
        _failTitleAni.gameObject.SetActive(false);
    }

    //!< 결과 팝업 연출
    public void ShowResultEff(int nMedal, Action next)
    {
        // nMedal above zero plays the clear sequence, and anything else plays the fail sequence.
        // It should match the outcome passed to SetLevelInfo, since that chose which anchor is
        // visible.
        StartCoroutine( ShowClearLevelEff( nMedal, next ) );
    }

    //!< 보물섬 레벨 결과 팝업 이펙트
    private IEnumerator ShowClearLevelEff(int nMedal, Action next)
    {
        // Waits one frame before playing the title animations.
        yield return null;

        if( nMedal > 0 ) {
            _clearTitleAni.gameObject.SetActive( true );
            _clearTitleAni.Play();
            _clearMedalAni.gameObject.SetActive( true );
            _clearMedalAni.Play();
        } else {
            _failTitleAni.gameObject.SetActive( true );
            _failTitleAni.Play();
        }

        yield return new WaitForSeconds(0.2f);

        if( nMedal > 0 ) {              //!< 클리어
            _clearParicle.Play();

            // Each item that pops in adds 0.1 to the delay, so the items appear one after another.
            // For example, a shown minimon plus two clear buttons get 0.1, 0.2 and 0.3, and the
            // coroutine then waits 0.3 seconds.
            float delay = 0f;
 
            if( _minimon.activeSelf ) {
                delay += 0.1f;
                AnimateScale.Do(_scaleMinimon, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, Vector3.one, 
                    EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.BackOut), 0.3f, delay
                    );
            }

            if( _OkButton.gameObject.activeSelf ) {
                delay += 0.1f;
                AnimateScale.Do(_OkButton.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, Vector3.one, 
                    EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.BackOut), 0.3f, delay
                    );

                yield return new WaitForSeconds( delay );
            } else {
                for( int i=0; i<_clearButtonAni.Length; i++ ) {
                    delay += 0.1f;
                    AnimateScale.Do(_clearButtonAni[i], EZAnimation.ANIM_MODE.FromTo, Vector3.zero, Vector3.one, 
                        EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.BackOut), 0.3f, delay
                        );
                }
                yield return new WaitForSeconds( delay );
            }

            // The callback runs once the last pop-in has been started, before the buttons can be
            // pressed.
            if( next != null ) {
                next(); 
            }

            yield return new WaitForSeconds(0.5f);

            // Enables all three clear buttons. The ones hidden by UpdateButtons stay inactive
            // anyway.
            _nextLevelButton.enabled = true;
            _restartLevelButton.enabled = true;
            _OkButton.enabled = true;
        } else {       //!< 실패
            for( int i=0; i<_failButtonAni.Length; i++ ) {
                // Fail buttons are staggered by 0.1 seconds per index, starting at no delay.
                AnimateScale.Do(_failButtonAni[i], EZAnimation.ANIM_MODE.FromTo, Vector3.zero, Vector3.one, 
                    EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.BackOut), 0.3f, 0.1f * (float)i
                    );
            }

            _heartBreakAnim.enabled = true;
            _heartBreakAnim.Reset();

            yield return new WaitForSeconds(0.5f);

            if( next != null ) {
                next(); 
            }
            yield return new WaitForSeconds(0.5f);

            _retryLevelButton.enabled = true;

            // Re-enables whichever of jump or help InitFail disabled, chosen by the same cost
            // check.
            if( jumpingCost > 0 ) {
                _jumpButton.enabled = true;
            } else {
                _menualButton.enabled = true;
            }
        }

        // Reached on both paths, ending the lock set in InitPopup.
        _closeButton.enabled = true;
    }

    //!< 레벨 맵 보기
    public void GoToLobby(bool goNext)
    {
        // Set before closing, and read by the base popup's close handling.
        _doOnlyDelegate = true;
        
        _clearParicle.Clear();

        // Whether reached from next or OK, goNext is not read here. Only the treasure flag is set,
        // which sends the lobby back to the treasure map.
        LPCommon.instance.gotoNextLevel     = false;
        LPCommon.instance.gotoNextEvent     = false;
        LPCommon.instance.gotoNextTreasure  = true;

        // 팝업 닫기
        OnClosePopupButtonClicked();
    }

    //!< 다시 하기 
    public void RestartCurrentLevel()
    {
        // Without a popup controller, no restart is requested and only the flags and particles
        // below are reset.
        if( LPPopupController.instance ) {
            // Clears the popup's delegate before leaving for the level.
            SetDelegate( null, false );
            LPPopupController.instance.GotoCurrentLevel();
        }

        LPCommon.instance.gotoNextLevel     = false;
        LPCommon.instance.gotoNextEvent     = false;
        LPCommon.instance.gotoNextTreasure  = false;

        _clearParicle.Clear();
    }

    //!< 일반 모드로 이동
    public void OnLevelMainButtonClicked()	//!< □ 맵으로
    {
Logger.Log("OnLevelMainButtonClicked");
        // Clicks are ignored while a network request is pending, as in the other exit handlers.
        if( NetworkController.isWaitingForResponse ) {
            return;
        }

        GoToLobby(false);
    }

    public void OnNextLevelButtonClicked()	//!< 다음 레벨 ▷
    {
        if(NetworkController.isWaitingForResponse == false)
        {
            // Lobby input is turned off before leaving so no other lobby control reacts during the
            // transition.
            LobbyUIControl.instance.SetEnableInput(false);

            GoToLobby(true);
        }
    }

    public void OnRestartLevelButtonClicked()	//!< 다시하기 (클리어 화면)
    {
        if(NetworkController.isWaitingForResponse == false)
        {
            Speaker.instance.ResumeMusic();
            Logger.Log("OnRestartLevelButtonClicked >> enable");
            LobbyUIControl.instance.SetEnableInput(false);

            RestartCurrentLevel();
        }
    }

    //!< 실패 했을 때 OK 버튼을 누른 경우
    public void OnOKButtonClicked()
    {
Logger.Log("OnOKButtonClicked");
// The sound plays before the network check, so it is heard even when the click is ignored.
Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        if( NetworkController.isWaitingForResponse ) {
            return;
        }

        LPCommon.PlayInfo playInfo = LPCommon.instance.playInfo[GameMode.Treasure];
        // The end-of-event message is shown only when this is the last level and there was no
        // earlier grade. For example, isLastLevel with prevGrade 0 shows the dialog, and prevGrade
        // 2 goes straight to the lobby.
        bool isLast = playInfo.isLastLevel && playInfo.prevGrade <= 0;

        //!< 이벤트 모드의 마지막 레벨을 최초 클리어의 경우 메시지 띠움
        if( isLast ) {
            // Both dialog callbacks lead to the lobby, so closing the message any way still leaves
            // the popup.
            LPCommonDialog.ShowOkay(Localization.Get("lb_event_end_level"), 
                ()=>{ GoToLobby(false); }, 
                ()=>{ GoToLobby(false); }, 
                false
            );
        } else {
            GoToLobby(false);
        }
    }

    public void OnRetryLevelButtonClicked()	//!< 다시 도전하기
    {
        if(NetworkController.isWaitingForResponse == false)
        {
            Speaker.instance.ResumeMusic();
            Logger.Log("OnRetryLevelButtonClicked >> enable");
            LobbyUIControl.instance.SetEnableInput(false);

            RestartCurrentLevel();
        }
    }

    public void OnMenualButtonClicked()	//!< 클래식 모드 도움말 화면으로 이동
    {
        if(NetworkController.isWaitingForResponse == false)
        {
            Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

            // Opens a board by its term id and category. The popup itself stays open.
            LineSDKController.instance.ShowBoardWithTermId( "LGLP2_capture" , "TIP" );
        }
    }

    //!< 지불을 한후 다음 레벨로 바로 가기
    public void OnJumpLevelButtonClicked(){  
        Logger.Log("OnJumpLevelButtonClicked");

        if(NetworkController.isWaitingForResponse == false)     {
            // Not enough rubies offers the ruby shop instead of buying. For example, 5 rubies
            // against a cost of 10 shows the shortage message.
            if( LPCommon.instance.ruby < jumpingCost ) {
                LPCommonDialog.ShowOkay(Localization.Get("lobby_shortage_of_ruby"), 
                    ()=>{ LobbyUIControl.instance.OnRubyShopButtonClicked(); }, 
                    null, 
                    false
                );
            } else {
                // The cost is passed into the confirmation text's format placeholder, and only
                // confirming sends the purchase.
                string msg = string.Format( Localization.Get("game_result_confirm_skip"), jumpingCost );

                LPCommonDialog.ShowOkay(msg, (()=>{ RequestJumpLevel(); }), null, false );
            }
        }
    }

    private void RequestJumpLevel()
    {
        // Buys the goods stored by InitFail for the level currently being played, with no discount
        // or bonus event ids.
        REQ_V130_BuyGameItemGoods req = new REQ_V130_BuyGameItemGoods();
        
        req.userNo	= LPCommon.instance.user._number;
        req.goodsNo = _goodsNo;
        // The map id is cast to ushort, so only its low 16 bits are sent.
        req.nPlayLevel = (ushort)LPCommon.instance.startGameInfo.mapID;
        req.discountEventId = string.Empty;
        req.bonusEventId = string.Empty;

        // Sent asynchronously. Nothing in this class waits for or reads the response.
        NetworkController.instance.HttpAsyncCall(req, false, false, false, false);
    }

    //!< 버튼 사운드 출력
    public void OnButtonRetrySound()
    {
        Logger.Log("OnButtonRetrySound");
        Speaker.instance.Play(SoundTags.LB_FX_PLAYBUTTON);
    }

    //!< 버튼 사운드 출력
    public void OnButtonSound()
    {
        Logger.Log("OnButtonSound");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
    }
}
