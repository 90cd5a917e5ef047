/*
 * Shows the start panel for one treasure island and starts the request that creates the island.
 * SetInfo loads the island and title images for an index, reads that island's data and fills the
 * time, coin, score and reward-box labels, then stacks the visible reward boxes. ShowPopup
 * registers the popup with the lobby popup manager, plays the scroll-map animation while the panel
 * body is hidden, and then brings the body in with one of the inherited entrance effects. The
 * play, delete and close handlers each pass a delegate to the inherited SetDelegate and then call
 * OnClosePopupButtonClicked. SetInfo has to run before the play or delete buttons are pressed,
 * because it stores the message sequence and delete callback those handlers use.
 */
using UnityEngine;
using System.Collections;
using XDR;

public class TreasureStartPopup : LPCommonPopup
{
    [SerializeField]
    private UISpriteAnimation _animScrollMap;

    [SerializeField]
    private UITexture _textureIsland;
    
    [SerializeField]
    private UITexture _textureTitle;

    [SerializeField]
    private UILabel _labelRewardCoin;

    [SerializeField]
    private GameObject[] _goRewardBox;

    [SerializeField]
    private UILabel[] _labelRewardBox;

    [SerializeField]
    private UILabel _labelLeftTime;

    [SerializeField]
    private UILabel _labelClearScore;

    /// <summary>
    /// Backing values for the three properties below; each setter also rewrites its label, so
    /// assigning through the property keeps the text in step.
    /// </summary>
    private double _rewardCoin;
    private double _leftTime;
    private double _clearScore;

    /// <summary>
    /// Callback supplied by SetInfo; it is handed to SetDelegate only when the player confirms
    /// deletion.
    /// </summary>
    private System.Action _delete;

    /// <summary>
    /// Message sequence stored by SetInfo and later sent, narrowed to uint, in the create request.
    /// </summary>
    private long _messageSeq;

    public double rewardCoin
    {
        get { return _rewardCoin; }
        set
        {
            _rewardCoin = value;
            // The "n0" format adds group separators and drops decimals, so 12500 shows as
            // "x12,500" with the current culture's separator.
            _labelRewardCoin.text = string.Format("x{0}", _rewardCoin.ToString("n0"));
        }
    }

    public double leftTime
    {
        get { return _leftTime; }
        set
        {
            _leftTime = value;
            // The stored value is read as milliseconds.
            System.TimeSpan ts = System.TimeSpan.FromMilliseconds((double)_leftTime);

            // TimeSpan.Hours holds only 0-23, so Days is checked as well; otherwise an exact whole
            // number of days such as 24 hours would fall into the minutes-only branch.
            if (ts.Hours > 0 || ts.Days > 0)
            {
                // TotalHours includes whole days, so 90,000,000 ms (25 hours) shows as 25 hours
                // and 0 minutes.
                _labelLeftTime.text = string.Format(Localization.Get("lb_timeleft_HM"), (int)ts.TotalHours, ts.Minutes);
            }
            else
            {
                // Below one hour only minutes are shown and seconds are dropped, so 59,999 ms
                // displays as 0 minutes.
                _labelLeftTime.text = string.Format(Localization.Get("lb_timeleft_M"), ts.Minutes);
            }
        }
    }

    public double clearScore
    {
        get { return _clearScore; }
        set
        {
            _clearScore = value;
            _labelClearScore.text = _clearScore.ToString("n0");
        }
    }

    /// <summary>
    /// Drops the serialized references and the stored callback, then runs the base cleanup.
    /// </summary>
    public void OnDestroy()
    {
        _animScrollMap = null;
        _textureIsland = null;
        _textureTitle = null;
        _labelRewardCoin = null;
        _goRewardBox = null;
        _labelRewardBox = null;
        _labelLeftTime = null;
        _labelClearScore = null;
        _delete = null;
        base.OnDestroy();
    }

    public void SetInfo(int index, long messageSeq, System.Action delete)
    {
        _delete = delete;
        _messageSeq = messageSeq;

        // The index is zero-padded to three digits here, e.g. index 7 loads "TreasureIsland_007".
        _textureIsland.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.IMAGEDATA, string.Format("TreasureIsland_{0:000}", index)) as Texture2D;

        // The title image uses a two-digit index and a language suffix: JP when the game language
        // is Japanese and EN for every other language, e.g. "Island_name_07_EN".
        if (LPLocalization.LPLanguage == SystemLanguage.Japanese)
        {
            _textureTitle.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.IMAGEDATA, string.Format("Island_name_{0:00}_{1}", index, "JP")) as Texture2D;
        }
        else
        {
            _textureTitle.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.IMAGEDATA, string.Format("Island_name_{0:00}_{1}", index, "EN")) as Texture2D;
        }

        // Sizes the title widget to the loaded texture, because each title image has its own
        // dimensions.
        _textureTitle.MakePixelPerfect();

        // Island data is looked up by the same index that selected the images.
        LPGameData.IslandInfo info = LPGameData.instance.GetIslandInfoByType(index);

        // Assigned through the properties so that their labels are updated.
        leftTime = info._totalTime;
        rewardCoin = info._totalCoin;
        clearScore = info._goal;

        // Box slot 0 is always hidden. Slots 1-5 (gold, silver, bronze, stone, wood) are shown
        // only when their count is above zero.
        _goRewardBox[0].SetActive(false);

        if (info.goldCount > 0)
        {
            _goRewardBox[1].SetActive(true);
            _labelRewardBox[1].text = string.Format("x{0}", info.goldCount);
        }
        else
        {
            _goRewardBox[1].SetActive(false);
        }

        if (info.silverCount > 0)
        {
            _goRewardBox[2].SetActive(true);
            _labelRewardBox[2].text = string.Format("x{0}", info.silverCount);
        }
        else
        {
            _goRewardBox[2].SetActive(false);
        }

        if (info.bronzeCount > 0)
        {
            _goRewardBox[3].SetActive(true);
            _labelRewardBox[3].text = string.Format("x{0}", info.bronzeCount);
        }
        else
        {
            _goRewardBox[3].SetActive(false);
        }

        if (info.stoneCount > 0)
        {
            _goRewardBox[4].SetActive(true);
            _labelRewardBox[4].text = string.Format("x{0}", info.stoneCount);
        }
        else
        {
            _goRewardBox[4].SetActive(false);
        }

        if (info.woodCount > 0)
        {
            _goRewardBox[5].SetActive(true);
            _labelRewardBox[5].text = string.Format("x{0}", info.woodCount);
        }
        else
        {
            _goRewardBox[5].SetActive(false);
        }

        // Shown boxes are stacked upward from this point, starting with slot 5, and each placed
        // box moves the next one up by 50. With only gold and wood shown, wood sits at y -123 and
        // gold at -73. Hidden boxes keep whatever position they had.
        Vector3 pos = new Vector3(183, -123, 0);

        for (int i = 5; i >= 0; --i)
        {
            if (_goRewardBox[i].activeSelf)
            {
                _goRewardBox[i].transform.localPosition = pos;

                pos.y += 50;
            }
        }
    }

    /// <summary>
    /// Hides the popup body, shows the scroll-map sprite animation and restarts it, then waits one
    /// frame at a time while it reports playing. When it stops, the animation object is hidden, the
    /// body is shown again and next is invoked.
    /// </summary>
    private IEnumerator _animShowScrollMap(System.Action next)
    {
        _popup.SetActive(false);
        _animScrollMap.gameObject.SetActive(true);
        _animScrollMap.StopAnimation();
        _animScrollMap.Reset();

        while (_animScrollMap.isPlaying)
        {
            yield return null;
        }

        _animScrollMap.gameObject.SetActive(false);

        _popup.SetActive(true);

        if (next != null)
        {
            next();
        }
    }

    /// <summary>
    /// Plays the scroll map first and then the entrance effect. The effect is chosen in this
    /// priority order: side slide, downward slide, scale, and otherwise the Animation component.
    /// </summary>
    public override void ShowPopup(System.Action completed = null, float completedDelay = 0.0f)
    {
        // A popup that is already active is not shown again, so it is never registered twice with
        // the popup manager.
        if (gameObject.activeSelf)
        {
            return;
        }

        close = false;

        // The popup is registered before the depth is computed, so the count used below includes
        // this popup.
        LobbyUIControl.instance._popupMgr.AddEnablePopup(this);

        // Each open popup raises the depth by 3: with two popups open this one gets 10 + 2*3 = 16.
        _panel.depth = 10 + (LobbyUIControl.instance._popupMgr.enablePopupCnt * 3);
        Logger.Log("ShowPopup depth = " + _panel.depth);

        _popupTrans.localPosition = Vector3.zero;
        gameObject.SetActive(true);

        StartCoroutine(_animShowScrollMap(delegate()
                                          {
                                              // Lobby input is re-enabled once the scroll map ends
                                              // and before the entrance effect runs.
                                              LobbyUIControl.instance.SetEnableInput(true);

                                              if (_slideSideEff)
                                              {
                                                  // Starts 800 units to the right and springs to the
                                                  // centre over 0.6 s after a 0.2 s delay; ShowAction
                                                  // runs when the slide completes.
                                                  _popup.transform.localPosition = new Vector3(800, 0, 0);
                                                  AnimatePosition.Do(_popup,
                                                                     EZAnimation.ANIM_MODE.To,
                                                                     Vector3.zero,
                                                                     EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Spring),
                                                                     0.6f, 0.2f, null,
                                                                     (end) =>
                                                                     {
                                                                         StartCoroutine(ShowAction(completed, completedDelay));
                                                                     });
                                              }
                                              else if (_slideDownEff)
                                              {
                                                  _popup.transform.localPosition = new Vector3(0, 1200, 0);
                                                  AnimatePosition.Do(_popup,
                                                                     EZAnimation.ANIM_MODE.To,
                                                                     Vector3.zero,
                                                                     EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.QuadraticOut),
                                                                     0.4f, 0.3f, null,
                                                                     (end) =>
                                                                     {
                                                                         // The position is snapped to exactly zero at the
                                                                         // end. ShowAction starts only if the popup is still
                                                                         // active, because it may have been closed during the
                                                                         // slide.
                                                                         _popup.transform.localPosition = Vector3.zero;
                                                  if (gameObject.activeSelf)
                                                  {
                                                                         StartCoroutine(ShowAction(completed, completedDelay));
                                                  }
                                                                     });
                                              }
                                              else if (_scaleEff)
                                              {
                                                  // Position is reset and scale starts at zero so that
                                                  // the scale effect grows the body from nothing to
                                                  // full size.
                                                  _popup.transform.localPosition = Vector3.zero;
                                                  _popup.transform.localScale = Vector3.zero;
                                                  AnimateScale.Do(_popup,
                                                                  EZAnimation.ANIM_MODE.FromTo,
                                                                  Vector3.zero,
                                                                  Vector3.one,
                                                                  EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.QuadraticOut),
                                                                  0.3f, 0.2f, null,
                                                                  (end) =>
                                                                  {
                                                                      StartCoroutine(ShowAction(completed, completedDelay));
                                                                  });
                                              }
                                              else
                                              {
                                                  if (_popupAni)
                                                  {
                                                      // Plays the "popup_appear" clip if the Animation has
                                                      // one, and otherwise its default clip.
                                                      AnimationClip animClip = _popupAni.GetClip("popup_appear");
                                                      if (animClip)
                                                      {
                                                          _popupAni.Play(animClip.name);
                                                      }
                                                      else
                                                      {
                                                          _popupAni.Play();
                                                      }
                                                  }

                                                  // In this branch ShowAction starts at once and does
                                                  // not wait for the clip to finish.
                                                  if (gameObject.activeSelf)
                                                  {
                                                      StartCoroutine(ShowAction(completed, completedDelay));
                                                  }
                                              }
                                          })
              );

        // The open sound plays as soon as ShowPopup runs, while the scroll map is still animating.
        Speaker.instance.Play(SoundTags.IG_FX_TREASURE_OPEN);
    }

    public void OnPlayButtonClicked()
    {
        Logger.Log("OnPlayButtonClicked");

        // OnPlaySound disables lobby input; it is re-enabled first so that every early return
        // below leaves input usable.
        LobbyUIControl.instance.SetEnableInput(true);

        // Presses are ignored while a network response is pending.
        if (NetworkController.isWaitingForResponse)
        {
            return;
        }

        // Without a LINE login, the player is sent to the login flow instead of creating an
        // island.
        if (LPCommon.instance.lineLogin == false)
        {
            LineSDKController.instance.LeadLineLogin();
            return;
        }
 
        // Only a player whose previous island is finished may start a new one; otherwise a "joined
        // already" notice is shown.
        if (LPCommon.instance.isIslandFinished == false)
        {
            LPCommonDialog.ShowOkay(Localization.Get("lb_treasure_joinedalready"));
            return;
        }

        // After the virtual-ID check, a yes/no dialog chooses the island type. The button labelled
        // lb_btn_off sends a public request (isPrivateIsland false), and the one labelled
        // lb_btn_on sends a private request.
        LobbyUIControl.instance.CheckUsingVirtualID(delegate () 
                                                    {
                                                        LPCommonDialog.ShowYesNo(Localization.Get("lb_treasure_prevent_join"),
                                                                                 delegate () 
                                                                                 {
                                                                                     RequestTreasureIslandCreate(_messageSeq, false);
                                                                                 }, 
                                                                                 delegate () 
                                                                                 {
                                                                                     RequestTreasureIslandCreate(_messageSeq, true);
                                                                                 }, 
                                                                                 "lb_btn_off", 
                                                                                 "lb_btn_on");
                                                    });
    }

    /// <summary>
    /// The request is wrapped in a delegate passed to SetDelegate, and the popup is then closed.
    /// The request is sent when that delegate runs, not when this method is called.
    /// </summary>
    public void RequestTreasureIslandCreate(long messageSeq, bool isPrivateIsland)
    {
        SetDelegate(delegate ()
                    {
                        // Lobby input stays disabled while the create request is in flight.
                        LobbyUIControl.instance.SetEnableInput(false);

                        REQ_TreasureIslandCreate req = new REQ_TreasureIslandCreate();
                        // The unchecked long-to-uint cast keeps only the low 32 bits of the
                        // sequence.
                        req.msgSeq = (uint)messageSeq;
                        req.isPrivateIsland = isPrivateIsland;
                        NetworkController.instance.HttpAsyncCall(req, false, false, true, false);
                        
                        if (isPrivateIsland)
                        {
                            // For private islands only, the returned island id is saved under the
                            // PrefsKey "PrivateIslandID". The "#" custom format writes plain
                            // digits with no separators, and a value of 0 gives an empty string.
                            LPPopupController.instance.AddNextOnRes(req, delegate (IMessage msg) 
                                                                         {
                                                                             RES_TreasureIslandCreate res = msg as RES_TreasureIslandCreate;
                                                                             PlayerPrefs.SetString("PrivateIslandID", res.islandId.ToString("#"));
                                                                             Logger.Log("islandId : " + res.islandId.ToString());
                                                                         });
                        }
                    });

        OnClosePopupButtonClicked();
    }

    /// <summary>
    /// Deletion uses the same input re-enable and pending-response guard as play. Only the Yes
    /// button acts; No passes null and just closes the dialog.
    /// </summary>
    public void OnDeleteButtonClicked()
    {
        Logger.Log("OnDeleteButtonClicked");

        LobbyUIControl.instance.SetEnableInput(true);

        if (NetworkController.isWaitingForResponse)
        {
            return;
        }

        LPCommonDialog.ShowYesNo(Localization.Get("lb_treasure_delete_b"), 
                                     delegate ()
                                     {
                                         // The delete callback from SetInfo is handed to
                                         // SetDelegate before the popup closes, and the delete
                                         // sound then plays.
                                         SetDelegate(_delete);

                                         OnClosePopupButtonClicked();

                                         Speaker.instance.Play(SoundTags.IG_FX_TREASURE_DELETE);
                                     },
                                     null,
                                     "msg_btn_yes",
                                     "msg_btn_no");
    }

    /// <summary>
    /// Closing hands SetDelegate a delegate that refreshes the lobby UI state, and only if the
    /// lobby controller still exists.
    /// </summary>
    public void OnCloseButtonClicked()
    {
        Logger.Log("OnCloseButtonClicked");

        SetDelegate(delegate ()
                    {
                        if (LobbyUIControl.instance)
                        {
                            LobbyUIControl.instance.UpdateUIState();
                        }
                    });

        OnClosePopupButtonClicked();
    }

    /// <summary>
    /// Disables lobby input and plays the OK sound. The play and delete handlers re-enable input as
    /// their first step.
    /// </summary>
    public void OnPlaySound()
    {
        Logger.Log("OnPlaySound");

        LobbyUIControl.instance.SetEnableInput(false);
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
    }
}
