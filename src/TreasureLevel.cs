/*
 * Drives one level button on the treasure map. Init reads a LevelData for the medal, level number
 * and mission flags, and SetEnable unlocks levels up to the last treasure level and picks the
 * number label by medal. A tap starts OnPlayLevel, which asks the main popup to play the level and
 * records the current medal as prevGrade. When the button is set up again after returning to the
 * lobby, SetEnable compares that value with the new medal to choose between a medal reveal and a
 * light flash. Effects and rewards use objects taken from NewLobbyControl's flyweights pool and
 * returned to it.
 */
using System.Collections;
using UnityEngine;

public class TreasureLevel : HorizontalButton
{
	[SerializeField] private TreasureMainPopup _main;
	[SerializeField] private UILabel _brownLabel;
	[SerializeField] private UILabel _goldLabel;
	[SerializeField] private UILabel _silverLabel;
	[SerializeField] private UILabel _bronzeLabel;
	/// <summary>
	/// The number label currently shown; it is one of the four labels above, chosen by medal.
	/// </summary>
	private UILabel _currentLabel;
		
	private HorizontalReward _reward;
	private int _index;
    [SerializeField] public UISprite _grade;
    [SerializeField] public UISprite _light;
    private int _medal = 0;
    public GameObject _friend;
    public GameObject _weeklyMission;
    public GameObject _rouletteMission;
    public GameObject _current;
    public Transform _anchor;

    /// <summary>
    /// Cleared in Init.
    /// </summary>
    public System.Collections.Generic.List<string> _lstFriends;

    public UILabel currentLabel
    {
        get
        {
            return _currentLabel;
        }
        set
        {
            // Only one number label is visible at a time, so the previous one is hidden first.
            if (_currentLabel != null)
            {
                _currentLabel.gameObject.SetActive(false);
            }
            _currentLabel = value;
            if (_currentLabel != null)
            {
                _currentLabel.depth = depth + 2;
                // The shown number is relative to the map's first level, e.g. index 205 with
                // minLevel 201 reads 5.
                currentLabel.text = ((int)(_index - _main.minLevel + 1)).ToString();
                _currentLabel.gameObject.SetActive(true);
            }
        }
    }

	public int index
	{
		get
		{
			return _index;
		}
		set
		{
			_index = value;
            if (_currentLabel != null)
            {
                // Keeps the visible label in step with a new index.
                _currentLabel.text = ((int)(_index - _main.minLevel + 1)).ToString();
                _currentLabel.gameObject.SetActive(true);
            }
		}
	}

    public override void UpdateSpriteTexture()
    {
        // A disabled button uses the base sprite and hides the current marker; an enabled one
        // shows the "stage_disable" sprite and the marker.
        if (!btn.isEnabled)
        {
            base.UpdateSpriteTexture();
            _current.SetActive(false);
        }
        else
        {
            SetSpriteTexture("stage_disable");
            _current.SetActive(true);
        }
    }

    public string grade
    {
        get
        {
            return _grade.spriteName;
        }
        set
        {
            // Skips MakePixelPerfect when the sprite is unchanged.
            if (_grade.spriteName == value)
                return;

            _grade.spriteName = value;
            _grade.MakePixelPerfect();
        }
    }

    public UISprite light
    {
        get
        {
            return _light;
        }
    }

    public override int depth
    {
        get
        {
            return base.depth;
        }
        set
        {
            base.depth = value;
            // Layers the grade above the button, and the light and the number label above the
            // grade.
            _grade.depth = value + 1;
			_light.depth = value + 2;
            if (currentLabel != null)
            {
                currentLabel.depth = value + 2;
            }
        }
    }

    public int medal
    {
        get
        {
            return _medal;
        }
        set
        {
            _medal = value;
            // Medal 1 maps to map_num_bg_medal3 and medal 3 to map_num_bg_medal1; any other value,
            // including 0, leaves the grade sprite as it was.
            switch (_medal)
            {
                case 1:
                    grade = "map_num_bg_medal3";
                    break;
                case 2:
                    grade = "map_num_bg_medal2";
                    break;
                case 3:
                    grade = "map_num_bg_medal1";
                    break;
            }         
        }
    }

	#region Inherited

    public override void OnDestroy()
    {
        base.OnDestroy();
        _rouletteMission = null;
        _grade = null;
        _currentLabel = null;
        _brownLabel = null;
        _goldLabel = null;
        _silverLabel = null;
        _bronzeLabel = null;
        _light = null;
        _reward = null;
        _anchor = null;
        _friend = null;
        _weeklyMission = null;
        _current = null;
    }

	#endregion


    public void Init(LobbyData data, Transform anchor, TreasureMainPopup main)
    {
        base.Init(data, anchor, null);
        _main = main;
        // Null data leaves the button without a grade.
        if (data != null)
        {
            LevelData levelData = (LevelData)data;
            medal = levelData.medal;
            index = levelData.level;
            _weeklyMission.SetActive(levelData.isDestMission);
            _rouletteMission.SetActive(levelData.isRouletteMission);
            _lstFriends.Clear();
            // The photo flag is set on the last treasure level, or on the stage's last map level
            // once lastTreasure has reached it.
            SetPhoto(index, ((index == LPCommon.instance.lastTreasure) || ((index == LPCommon.instance.stageInfo.lastMapID) && !(LPCommon.instance.lastTreasure < LPCommon.instance.stageInfo.lastMapID))));
            // Levels up to lastTreasure are playable, e.g. with lastTreasure 12, level 12 is
            // enabled and 13 is not.
            SetEnable(LPCommon.instance.lastTreasure >= index);
            ShowButton(); 
        }
        else
        {
            _grade.gameObject.SetActive(false);
        }
    }


	public override void SetEnable (bool enable)
	{
        Logger.Log("SetEnable : " + enable);

		base.SetEnable( enable );
        // Refreshes the sprite for the new enabled state before the medal logic below may change
        // it again.
        UpdateSpriteTexture();

        // The roulette flag follows the roulette list, replacing the value Init set from the level
        // data.
        _rouletteMission.SetActive(LPGameData.instance._lstRoulette.Contains((uint)index));

        #region NewGradeEffect

        LPCommon.PlayInfo playInfo = LPCommon.instance.playInfo[GameMode.Treasure];

        // Medal effects apply only to playable levels with a medal; other levels get the brown
        // label and no grade or light.
        if ((btn.isEnabled) && (medal > 0))
        {
            switch (medal)
            {
                case 1:
                    currentLabel = _bronzeLabel;
                    break;
                case 2:
                    currentLabel = _silverLabel;
                    break;
                case 3:
                    currentLabel = _goldLabel;
                    break;
            }
            // The effect branches below run only when the level tool is absent; the light starts
            // hidden.
            if (NewStageLevelTool.instance == null)
            {
                _light.gameObject.SetActive(false);
                if (LPCommon.instance.hasCameBackLobby)
                {
                    // Only the level just played gets an effect. A completed play that raised the
                    // medal above prevGrade hides the grade so _showGradeEffect can reveal it;
                    // otherwise the grade is shown and the light flashes.
                    if ((playInfo != null) && (playInfo.selectLevel == index))
                    {
                        if (playInfo.isCompleteLevel && (playInfo.prevGrade < medal))
                        {
                            _grade.gameObject.SetActive(false);
                            sprite.gameObject.SetActive(true);
                            ShowGradeEffect();
                        }
                        else
                        {
                            _grade.gameObject.SetActive(true);
                            sprite.gameObject.SetActive(true);
                            _current.SetActive(false);
                            SetSpriteTexture("stage_disable");
                            ShowLightEffect();
                        }
                    }
                    else
                    {
                        _grade.gameObject.SetActive(true);
                        sprite.gameObject.SetActive(true);
                        _current.SetActive(false);
                        SetSpriteTexture("stage_disable");
                    }
                }
                else
                {
                    _grade.gameObject.SetActive(true);
                    sprite.gameObject.SetActive(true);
                    _current.SetActive(false);
                    SetSpriteTexture("stage_disable");
                }
            }
            else
            {
                // With the level tool present, the grade is shown without effects.
                _grade.gameObject.SetActive(true);
            }
        }
        else
        {
            sprite.gameObject.SetActive(true);
            _grade.gameObject.SetActive(false);
            _light.gameObject.SetActive(false);
            currentLabel = _brownLabel;
        }

        #endregion
	}

	public override void ShowOpenEffect ()
	{
		StartCoroutine("_showOpenEffect");
	}

	IEnumerator _showOpenEffect()
	{
		// Waits a frame before the sound and the effect.
		yield return null;
		Speaker.instance.Play(SoundTags.IG_FX_MEDAL);

		if (NewLobbyControl.instance && NewLobbyControl.instance.flyweights)
		{
			// The pooled effect is placed on this button and its sprite animation restarted. The
			// coroutine waits until the animation stops, then returns the object to the pool.
			GameObject go = (GameObject)NewLobbyControl.instance.flyweights.Acquire(10);
			if(go != null)
			{
				go.transform.parent = this.transform;
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = Vector3.one;
				
				UISprite sp = go.GetComponent<UISprite>();
				sp.ParentHasChanged();
				
				UISpriteAnimation sa = go.GetComponent<UISpriteAnimation>();
				sa.Reset();
				while(sa.isPlaying)
				{
					yield return null;
				}
				
				sa.StopAnimation();
			}
			else
			{
				Logger.Log ("HorizontalMedalEffect is null !!!!!!!!!!!!!!!!!!!!");
			}
			
			if(NewLobbyControl.instance.flyweights) NewLobbyControl.instance.flyweights.Release(go);
		}
	}

	#region NewEffect

    public void ShowGradeEffect()
    {
        StartCoroutine("_showGradeEffect");
    }
	
	System.Collections.IEnumerator _showGradeEffect()
	{
        // Waits until the lobby reports all ready, then 2 seconds more, before the medal animation
        // plays.
        if (!NewLobbyControl.instance.isAllReady)
        {
            while (!NewLobbyControl.instance.isAllReady)
            {
                yield return null;
            }
        }

        yield return new WaitForSeconds(2f);

        _grade.gameObject.SetActive(true);
        Animation ani = _grade.GetComponent<Animation>();
        if (ani)
        {
            ani.Play("medal");
        }
        // After 0.3 seconds the open effect starts and the button sprite takes its enabled look.
        yield return new WaitForSeconds(0.3f);
        ShowOpenEffect();
        sprite.gameObject.SetActive(true);
        _current.SetActive(false);
        SetSpriteTexture("stage_disable");
	}

    public void ShowLightEffect()
    {
        StartCoroutine("_showLightEffect");
    }

    System.Collections.IEnumerator _showLightEffect()
    {
        if (!NewLobbyControl.instance.isAllReady)
        {
            while (!NewLobbyControl.instance.isAllReady)
            {
                yield return null;
            }
        }

        yield return new WaitForSeconds(2f);
        
        _light.gameObject.SetActive(true);
        Animation ani = _light.GetComponent<Animation>();
        if (ani != null)
        {	
            ani.Play("medal_light");
            // Stays visible for the clip's length, then hides; without an Animation component it
            // hides at once.
            yield return new WaitForSeconds(ani["medal_light"].length);
        }
        _light.gameObject.SetActive(false);
    }


    #endregion
	
	public override LobbyData MakeNewData ()
	{
		// Level buttons create LevelData, which Init and GetData cast to.
		return new LevelData();
	}
	
	public override LobbyData GetData ()
	{
		LevelData data = (LevelData)base.GetData();
		// Writes the current index back into the data.
		data.level = index;
		return data;
	}
	
	public override void RemoveAll()
	{
		base.RemoveAll();
		// Also returns any reward object to the pool.
		RemoveReward();
	}

	#region Public

	public void RemoveReward()
	{
		if (_reward != null)
		{
            // The reference is cleared even when the pool is gone and nothing is released.
            if (NewLobbyControl.instance && NewLobbyControl.instance.flyweights)
            {
                NewLobbyControl.instance.flyweights.Release(_reward);
            }
            _reward = null; 
		}		              
	}

    #endregion

    #region ButtonAction

    public void OnButtonClickedLevel()
    {
        Logger.Log("OnButtonClickedLevel");

        #region PlayScene
        // Taps do nothing while the level tool exists or lobby input is blocked.
        if ((NewStageLevelTool.instance == null) && !NewLobbyControl.instance.blockInput)
        {
            StartCoroutine(OnPlayLevel());
            return;
        }
        #endregion
    }

    IEnumerator OnPlayLevel()
    {
        // Input stays disabled after a successful request; it is turned back on only when _main is
        // missing.
        LobbyUIControl.instance.SetEnableInput(false);
        Speaker.instance.Play(SoundTags.IG_FX_LEVEL_CLICK);

        Animation ani = GetComponent<Animation>();

        if (ani)
        {
            ani.Play();
        }

        if (_main != null)
        {
            _main.RequestPlayLevelMain(index);
            // Stores the medal before play, so SetEnable can detect an improvement on return.
            LPCommon.instance.playInfo[GameMode.Treasure].prevGrade = medal;
        }
        else
        {
            LobbyUIControl.instance.SetEnableInput(true);
            Logger.LogError("TreasureMain is null.");
        }    

        yield return null;
    }

    #endregion

    #region Inherited
    public override void OnMouseMove()
    {
        // Overridden empty, so the base mouse-move handling does not run for treasure levels.
        return;
    }

    /// <summary>
    /// Overridden empty, so the base delete handling does not run for treasure levels.
    /// </summary>
    public override void OnButtonDelete()
    {
        return;
    }

    #endregion

    #region SetReward


    public void SetLevelReward(XDRFixedReward info, GameMode mod = GameMode.Normal, bool isLeft = false)
    {
        // Each overload replaces any previous reward: the old one is released, and a new pooled
        // reward is parented under the button with reset position and scale, then filled from the
        // argument.
        RemoveReward();
        GameObject go = (GameObject)NewLobbyControl.instance.flyweights.Acquire(12);
        go.transform.parent = btn.gameObject.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        _reward = go.GetComponent<HorizontalReward>();

        // Type and amount are cast to uint for HorizontalReward.
        _reward.SetLevelReward((uint)info.type, (uint)info.amount, mod, isLeft);
    }

    public void SetLevelReward(LEVEL_CLEAR_REWARD_INFO info, GameMode mod = GameMode.Normal, bool isLeft = false)
    {
        RemoveReward();
        GameObject go = (GameObject)NewLobbyControl.instance.flyweights.Acquire(12);
        go.transform.parent = btn.gameObject.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        _reward = go.GetComponent<HorizontalReward>();

        // This overload passes the type and amount fields unchanged.
        _reward.SetLevelReward(info.nCommonRewardType, info.nRewardAmount, mod, isLeft);
    }

    public void SetLevelReward(LPGameData.CollectEventObjectInfo info, bool isLeft = false)
    {
        RemoveReward();
        GameObject go = (GameObject)NewLobbyControl.instance.flyweights.Acquire(12);
        go.transform.parent = btn.gameObject.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        _reward = go.GetComponent<HorizontalReward>();

        // Passes the collect-event object info as a whole.
        _reward.SetLevelReward(info, isLeft);
    }

	#endregion
    
}
