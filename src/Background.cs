/*
 * Runs the in-game HUD backdrop: turn and coin counters that count toward a target value frame by
 * frame, the score pack, a mission panel that shows one of several mission widgets, and a minimon
 * character loaded at runtime and parented under an idle animation. Initialize hides everything,
 * zeroes the counters and moves the boards back to their start positions, which the Show methods
 * need before they will play their intros. SetMinimon sets _isSkillProgressShown, and
 * _showMissionBoard later reads it to reveal either the progress ring or the skill-disabled
 * marker.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Background : MonoBehaviour
{
	[SerializeField]
	private GameObject			_missionBoard;
	[SerializeField]
	private GameObject			_turnBoard;
	[SerializeField]
	private GameObject			_missionLight;
	[SerializeField]
	private ScorePack			_scorePack;
	[SerializeField]
	private SpriteText			_turn;
	[SerializeField]
	private GameObject			_minimonBG;
	[SerializeField]
	private GameObject			_coinBG;
	[SerializeField]
	private SpriteText			_coin;
	[SerializeField]
	private PackedSprite		_minimon;
	[SerializeField]
	private MissionScore		_missionScore;
	[SerializeField]
	private MissionChoco		_missionChoco;
	[SerializeField]
	private MissionBlock		_missionBlock;
	[SerializeField]
	private MissionThief		_missionThief;
	[SerializeField]
	private MissionBoss			_missionBoss;
	[SerializeField]
	private MissionChainman		_missionChainman;
	[SerializeField]
	private EZUIButton			_howToClearButton;
	[SerializeField]
	private CircleProgressBar 	_progressBar;
	[SerializeField]
	private GameObject			_missionAnchor;
	[SerializeField]
	private Animation			_animMinimon;
	[SerializeField]
	private PackedSprite		_animStar;
	[SerializeField]
	private PackedSprite		_imageGrade;	
	[SerializeField]
	private GameObject			_goAura;
	[SerializeField]
	private GameObject			_goSkillDisable;
	
	/// <summary>
	/// Holds the applied highlight state so the setter can skip assignments that change nothing.
	/// </summary>
	private bool	_isHighlightMission = false;
	[SerializeField]
	private Vector3	_initPosMission;
	[SerializeField]
	private Vector3	_initPosTurn;

	/// <summary>
	/// Turn counter state: _turnDest is the target, _turnCur the shown value and _turnSum the
	/// running total that Update scales by 0.08 to get _turnCur.
	/// </summary>
	float _turnDest = 0;
	float _turnCur = 0;
	float _turnSum = 0;
	
	/// <summary>
	/// Same roles as the turn fields, for the coin counter, which only moves while _coinBG is
	/// active.
	/// </summary>
	float _coinDest = 0;
	float _coinCur = 0;
	float _coinSum = 0;
	
	/// <summary>
	/// Set by SetMinimon and cleared by Initialize; chooses which skill indicator _showMissionBoard
	/// reveals.
	/// </summary>
	bool _isSkillProgressShown = false;
	
	public bool isHowToClearActive
	{
		get{return _howToClearButton.controlIsEnabled;}
		set{_howToClearButton.controlIsEnabled = value;}
	}
	
	public bool isHighlightMission
	{
		get{return _isHighlightMission;}
		set
		{
			if(_isHighlightMission == value)
				return;
			
			_isHighlightMission = value;
			Vector3 pos = _missionAnchor.transform.localPosition;
			// Only z changes, so the anchor keeps its x and y.
			pos.z = _isHighlightMission ? -300 : 0;
			_missionAnchor.transform.localPosition  = pos;
		}
	}
	
	public float skillProgress
	{
		set
		{
			if(_progressBar)
			{
				// The star effect plays only when progress rises and no star is already showing;
				// its completion callback clears itself and hides the star, so the next rise can
				// play it again.
				if(_progressBar.process < value && !_animStar.gameObject.activeSelf)
				{
					_animStar.gameObject.SetActive(true);
					_animStar.StopAnim();
					_animStar.PlayAnim(0);
					_animStar.SetAnimCompleteDelegate( (SpriteBase anim)=>
					{
						_animStar.SetAnimCompleteDelegate(null);
						_animStar.gameObject.SetActive(false);
					});
				}
				// The clamped value is used only for the full-skill check: the sound plays when a
				// value at or above 1 arrives while the bar is below 1, e.g. 0.9 to 1.3 plays it,
				// 1.0 to 1.0 does not. The bar itself receives the unclamped value.
				float progress = Mathf.Clamp01(value);
				if(progress > _progressBar.process && progress == 1.0f)
					Speaker.instance.Play(SoundTags.IG_FX_MINIMON_SKILL_FULL);
				_progressBar.process = value;
				// The aura shows only while the bar reads exactly 1.
				_goAura.SetActive(_progressBar.process == 1.0f);
			}
		}
	}
	
	public Vector3 posMinimon
	{
		get{return _minimon != null ? _minimon.transform.position : Vector3.zero;}
	}
	
	void Start() 
	{
		_missionLight.SetActive(false);
	}

	void OnDestroy()
	{
		_missionBoard = null;
		_missionLight = null;
		_turnBoard = null;
		_scorePack = null;
		_turn = null;
		_coin = null;
		_minimonBG = null;
		_coinBG = null;
		
		_missionScore = null;
		_missionChoco = null;
		_missionBlock = null;
		_missionThief = null;
		_missionBoss = null;
		_howToClearButton = null;
		_missionAnchor = null;
		
		_animMinimon = null;
		_animStar = null;
		_goAura = null;
		_goSkillDisable = null;
		_progressBar = null;
		
		_imageGrade = null;
		
		// The minimon is created at runtime by SetMinimon, so it is destroyed here along with the
		// references.
		if(_minimon != null)
		{
			DestroyImmediate(_minimon.gameObject);
			_minimon = null;
		}
	}
	
	public void SetMinimon(LPGameData.MinimonInfo info, bool isSkillProgressShown)
	{
		Logger.Log("SetMinimon");
						
		// Any previous instance is destroyed first so at most one minimon sits under _animMinimon.
		if(_minimon != null)
		{
			DestroyImmediate(_minimon.gameObject);
			_minimon = null;
		}
		if(info != null)
		{
			Logger.Log("name : " + info.prefabName + ", isSkillProgressShown = " + isSkillProgressShown);
			var assetObj = LPDownload.instance.Load(LPDownload.eResourceType.MINIMON_PREFABDATA, info.prefabName);
			// On a failed load the old minimon is already gone, so _minimon stays null while the
			// grade frame and skill flag keep their previous values.
			if(assetObj == null)
			{
				Logger.Log("SetMinimon : Can't find " + info.prefabName);
				return;
			}
			var minimonObj = Instantiate(assetObj) as GameObject;
			// Parenting under _animMinimon lets the idle animation move the character, with a
			// local z of 4 relative to that parent.
			minimonObj.transform.parent = _animMinimon.transform;
			minimonObj.transform.localPosition = new Vector3(0.0f, 0.0f, 4.0f);
			minimonObj.transform.localScale = Vector3.one;
			minimonObj.transform.localEulerAngles = Vector3.zero;
			
			var meshRenderer = minimonObj.GetComponent<MeshRenderer>();
			foreach(var mtrl in meshRenderer.materials)			
			{
				Shader shader = null;
				// The shader choice depends on whether MapInfoTool.instance exists; if Shader.Find
				// returns null the material keeps its shader.
				if((MapInfoTool.instance == null))
				{
					shader = Shader.Find("Unlit/Transparent (Alpha Mapped) CG");
				}
				else
				{
					shader = Shader.Find("Unlit/Transparent Colored");
				}
				if(shader != null)
					mtrl.shader = shader;
			}
						
			_minimon = minimonObj.GetComponent<PackedSprite>();
			// info.grade is used as the frame index of the grade image; with no minimon, frame 0
			// is shown.
			_imageGrade.SetFrame(0, info.grade);
			AnimIdle();
			_isSkillProgressShown = isSkillProgressShown;
		}
		else
		{
			_imageGrade.SetFrame(0, 0);
			_isSkillProgressShown = false;
		}
	}
	
	public void ShowMinimon()
	{
		var minimon = LPGameData.instance.GetEquippedMinimon();
		SetMinimon(minimon, StageControl.instance.isSkillProgressShown());
	}
	
	/// <summary>
	/// Playing resets the transform and then starts the animation, stopping halts it and then
	/// resets, so either way the parent starts from its rest pose.
	/// </summary>
	void AnimIdle(bool play = true)
	{
		if(_animMinimon == null)
		{
			Logger.Log("animMinimon is null!!!");
			return;
		}
		
		if(play)
		{
			_animMinimon.transform.localPosition = new Vector3(0f, 0f, 0f);
			_animMinimon.transform.localScale = new Vector3(1f, 1f, 1f);
			_animMinimon.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			_animMinimon.Play();
		}
		else
		{
			_animMinimon.Stop();
			_animMinimon.transform.localPosition = new Vector3(0f, 0f, 0f);
			_animMinimon.transform.localScale = new Vector3(1f, 1f, 1f);
			_animMinimon.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		}
	}
	
	/// <summary>
	/// Without a minimon, next runs at once; otherwise it runs from the completion callback after
	/// skill animation 1 ends, once the sprite is back on frame 0 and idle has resumed.
	/// </summary>
	public void ShowMInimonSkill(Action next)
	{
		Logger.Log("ShowMInimonSkill");
		if(_minimon == null)
		{
			Logger.Log("ShowMInimonSkill : Minimon is null.");
			if(next != null)
				next();
			return;
		}
		
		// Idle is stopped so its transform changes don't move the character during the skill
		// animation.
		AnimIdle(false);
		_minimon.StopAnim();
		Logger.Log("ShowMInimonSkill Anim Start");
		_minimon.SetAnimCompleteDelegate( (SpriteBase anim)=>
		{
			Logger.Log("ShowMInimonSkill Anim End");
			_minimon.SetAnimCompleteDelegate(null);
			_minimon.SetFrame(0,0);
			AnimIdle();
			if(next != null)
				next();
		});
		_minimon.PlayAnim(1);
		
		// The execute sound plays only when the skill animation has more than one frame.
		var curAnim = _minimon.GetCurAnim();
		if(curAnim != null && curAnim.GetFrameCount() > 1)
			Speaker.instance.Play(SoundTags.IG_FX_MINIMON_SKILL_EXECUTE);
	}
	
	public void Initialize()
	{
		HideMissionBoard();
		HideTurnBoard();
		HideScorePak();
		
		_scorePack.Initialize();
		_turn.Text = "0";
		_turnDest = 0f;
		_turnCur = 0f;
		_turnSum = 0f;
		_coin.Text = "0";
		_coinDest = 0f;
		_coinCur = 0f;
		_coinSum = 0f;
		_isSkillProgressShown = false;
		// Goes through the setter, so the bar and aura are reset too; a zero value is not above
		// the current process, so no star plays.
		skillProgress = 0f;
		
		var gameMode = MapInfoTool.instance != null ? MapInfoTool.instance.modeToggle : LPCommon.instance.GetGameMode();
		
		// Visibility defaults: minimon backdrop on, coin counter off (so SetCoin ignores calls),
		// and both skill indicators hidden until _showMissionBoard reveals one.
		_minimonBG.SetActive(true);
		_coinBG.SetActive(false);
		_progressBar.gameObject.SetActive(false);
		_goSkillDisable.SetActive(false);
		_animStar.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Each frame adds the remaining gap to _turnSum and shows 0.08 of the sum, so the value closes
	/// in on the target. From 0 toward 10 with a sum of 0: a gap of 10 gives sum 10 and shown 0.8,
	/// then a gap of 9.2 gives sum 19.2 and shown 1.536. A gap of 0.2 or less, including any
	/// negative gap, snaps straight to the target.
	/// </summary>
	void Update()
	{
		if(_turnDest != _turnCur)
		{

			float dt = _turnDest - _turnCur;
			_turnSum += dt;
			_turnCur = _turnSum * 0.08f;
			if(dt <= 0.2f)
			{
				_turnCur = _turnDest;
			}
			// Adding 0.9 before truncating rounds up any fraction above 0.1, e.g. 1.536 shows as
			// 2.
			_turn.Text = ((int)(_turnCur + 0.9f)).ToString();
		}
		
		// The coin counter updates only while its background is active.
		if(_coinBG.activeSelf && _coinDest != _coinCur)
		{
			float dt = _coinDest - _coinCur;
			_coinSum += dt;
			_coinCur = _coinSum * 0.08f;
			if(dt <= 0.2f)
			{
				_coinCur = _coinDest;
			}
			_coin.Text = ((int)(_coinCur + 0.9f)).ToString();
		}
	}
	
	public Vector3 GetTurnPosition()
	{
		return _turn.transform.position;
	}

	public Vector3 GetCoinPosition()
	{
		return _coin.transform.position;
	}

	public void HighlightTurn(bool highlight)
	{
		Vector3 posTurn = _turn.gameObject.transform.localPosition;
		if(highlight)
		{
			posTurn.z = -200f;
		}
		else
		{
			posTurn.z = 3f;
		}
		_turn.gameObject.transform.localPosition = posTurn;
	}

	public void SetScore(int score)
	{
		if(_scorePack == null)
		{
			Logger.LogError("ScorePack is null.");
		}

		_scorePack.SetScore(score);
	}

	public void SetBonusScore(int bonus)
	{
		if(_scorePack == null)
		{
			Logger.LogError("ScorePack is null.");
		}

		_scorePack.SetBonusScore(bonus);
	}
	
	public void SetGrade(int gradeA, int gradeB, int gradeC)
	{
		if(_scorePack == null)
		{
			Logger.LogError("ScorePack is null.");
		}
		
		_scorePack.SetGrade(gradeA, gradeB, gradeC);
	}
	
	public void SetTurn(int turn, bool immediately)
	{
		// Without immediately, only the target changes and Update animates toward it.
		_turnDest = turn;
		if(immediately)
		{
			_turnCur = _turnDest;
			_turn.Text = ((int)_turnCur).ToString();
		}
		
		// The comparison runs before Update moves _turnCur, so it catches a lower target; with
		// immediately set both values are equal and the animation is skipped. It plays only for
		// targets 1 to 3.
		if(_turnCur > _turnDest)			//if turn is decreased
		{
			if(_turnDest <= 3 && _turnDest > 0)
			{
				//hurry up animation
				_turn.GetComponent<Animation>().Play();
			}
		}
	}
	
	public void SetCoin(int coin)
	{
		// Calls are dropped while the coin background is hidden, so a later Update does not catch
		// up to values sent during that time.
		if(!_coinBG.activeSelf)
		{
			return;
		}
		_coinDest = coin;
		if(_coinCur > _coinDest)
		{
			if(_coinDest <= 3 && _coinDest > 0)
			{
				//hurry up animation
				_coin.GetComponent<Animation>().Play();
			}
		}
	}
	
	/// <summary>
	/// Plays the alert three times, at 0.2, 0.9 and 1.6 seconds after the coroutine starts.
	/// </summary>
	IEnumerator _playAlertSound()
	{
		yield return new WaitForSeconds(0.2f);
		Speaker.instance.Play(SoundTags.IG_FX_MOVE_ALERT);
		yield return new WaitForSeconds(0.7f);
		Speaker.instance.Play(SoundTags.IG_FX_MOVE_ALERT);
		yield return new WaitForSeconds(0.7f);
		Speaker.instance.Play(SoundTags.IG_FX_MOVE_ALERT);
	}

	public void SetMissionType(MissionType type)
	{
		// Every widget is hidden first so exactly one is visible; types not listed, such as
		// EggClear, fall through to the block widget.
		_missionBlock.gameObject.SetActive(false);
		_missionScore.gameObject.SetActive(false);
		_missionChoco.gameObject.SetActive(false);
		_missionBoss.gameObject.SetActive(false);
		_missionThief.gameObject.SetActive(false);
		_missionChainman.gameObject.SetActive(false);
		
		switch(type)
		{
			case MissionType.GoalScore:
				_missionScore.gameObject.SetActive(true);
				break;
			case MissionType.JellyClear:
				_missionChoco.gameObject.SetActive(true);
				break;
			case MissionType.BossClear:
				_missionBoss.gameObject.SetActive(true);
				break;
			case MissionType.ThiefClear:
				_missionThief.gameObject.SetActive(true);
				break;
			case MissionType.ChainmanClear:
				_missionChainman.gameObject.SetActive(true);
				break;
			default:
				_missionBlock.gameObject.SetActive(true);
				break;
		}
	}

	public void SetMissionBlock(MissionType type, List<Mission.Objective> list)
	{
		_missionBlock.SetMissionBlock(type, list);
	}
	
	public void SetMissionChoco(int count)
	{
		_missionChoco.SetMissionChoco(count);
	}
	
	public void SetMissionScore(int score, int destScore)
	{
		_missionScore.SetMissionScore(score, destScore);
	}
	
	public void SetMissionThief(List<Mission.Objective> list)
	{
		_missionThief.SetMissionThief(list);
	}
	
	public void SetMissionBoss(BossCategory category, int cur, int total)
	{
		_missionBoss.SetMissionBoss(category, cur, total);
	}
	
	public void SetMissionChainman(int remain, int total)
	{
		_missionChainman.SetMissionChainman(remain, total);
	}
	
	public void ShowMissionBoard()
	{
		// Runs only when the board sits at its start position, which HideMissionBoard restores;
		// while the board is anywhere else the call is ignored.
		if(_missionBoard.transform.localPosition != _initPosMission)
		{
			return;
		}

		StartCoroutine(_showMissionBoard());
	}
	
	/// <summary>
	/// Plays the board's Cookie clip and waits its length, shows the light, waits one frame, plays
	/// the light clip, and halfway through reveals the progress ring or the skill-disabled marker,
	/// then waits the other half and hides the light. A missing Animation component skips its
	/// waits.
	/// </summary>
	IEnumerator _showMissionBoard()
	{
		var ani = (Animation)_missionBoard.GetComponent(typeof(Animation));
		if(ani)
		{
			ani.Play("Cookie");
			yield return new WaitForSeconds(ani["Cookie"].length);
		}
		_missionLight.SetActive(true);
		yield return null;
		ani = (Animation)_missionLight.GetComponent(typeof(Animation));
		if(ani)
		{
			ani.Play("mission_light");
			yield return new WaitForSeconds(ani["mission_light"].length / 2f);
		}
		
		if(_isSkillProgressShown)
		{
			_progressBar.gameObject.SetActive(true);
		}
		else
		{
			_goSkillDisable.SetActive(true);
		}		
		if(ani)
		{
			yield return new WaitForSeconds(ani["mission_light"].length / 2f);
		}
		_missionLight.SetActive(false);
	}

	void HideMissionBoard()
	{
		var ani = (Animation)_missionBoard.GetComponent(typeof(Animation));
		if(ani && ani.isPlaying)
		{
			ani.Stop();
		}

		// Snapping back to _initPosMission lets ShowMissionBoard run again.
		_missionBoard.transform.localPosition = _initPosMission;
		_missionLight.SetActive(false);
	}
	
	public void ShowTurnBoard()
	{
		if(_turnBoard.transform.localPosition != _initPosTurn)
		{
			return;
		}
		var ani = (Animation)_turnBoard.GetComponent(typeof(Animation));
		if(ani)
		{
			ani.Play();
		}
	}
	
	public void ShowScorePak()
	{
		// HideScorePak deactivates the pack, so the intro plays once per Initialize.
		if(_scorePack.gameObject.activeSelf)
			return;
		_scorePack.gameObject.SetActive(true);
		var ani = (Animation)_scorePack.GetComponent(typeof(Animation));
		if(ani)
		{
			ani.Play();
		}
	}

	void HideTurnBoard()
	{
		var ani = (Animation)_turnBoard.GetComponent(typeof(Animation));
		if(ani && ani.isPlaying)
		{
			ani.Stop();
		}

		_turnBoard.transform.localPosition = _initPosTurn;
	}

	void HideScorePak()
	{
		var ani = (Animation)_scorePack.GetComponent(typeof(Animation));
		if(ani && ani.isPlaying)
		{
			ani.Stop();
		}

		_scorePack.gameObject.SetActive(false);
	}
	
	public void OnButtonClickedHowToClear()
	{
		Logger.Log("HowToClear");
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		LineSDKController.instance.ShowBoardWithTermId("LGLP2_mission", "MISSION");
	}
	
	/// <summary>
	/// Types other than BossClear, EggClear and ThiefClear return Vector3.zero; index is handed to
	/// the widget unchanged.
	/// </summary>
	public Vector3 GetGoalPosition(MissionType type, int index = 0)
	{
		Vector3 ret = Vector3.zero;
		switch (type)
		{
		case MissionType.BossClear:
		{
			ret = _missionBoss.GetGoalPosition(type, index);
			break;
		}
		case MissionType.EggClear:
		{
			ret = _missionBlock.GetGoalPosition(type, index);
			break;
		}
		case MissionType.ThiefClear:
		{
			ret = _missionThief.GetGoalPosition(type, index);
			break;
		}
		default:
			break;
		}
		return ret;
	}
}
