/*
 * Holds the stage's score, combo, bonus tallies and three grade thresholds, and owns the active
 * Mission component on the same GameObject. Awake registers the singleton and creates the value
 * holders, so anything that reads instance or the score fields must run after it. Mission data
 * round-trips through a dictionary: WriteMission saves the thresholds, the mission's class name
 * and the mission's own data, and ReadMission parses the name back to a MissionType, rebuilds the
 * component with AddMission and passes it that data. Match, Record and the score setter drive
 * scoring, and each score change is forwarded to the mission for display.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


[ExecuteInEditMode]
public class Scoreboard : MonoBehaviour
{
	public static Scoreboard instance { get; private set; }

	private Lpp.SecInt _gradePointOne;
    private Lpp.SecInt _gradePointTwo;
    private Lpp.SecInt _gradePointThree;

    private int _clearTurn;
	[SerializeField]
	private Mission _mission;

	public MissionType missionType {	get {	return _missionType;	}	}
	[SerializeField]
	private MissionType _missionType = MissionType.None;

	public int gradePointOne
    {
        get
        {
            return _gradePointOne;
        }
        set
        {
            _gradePointOne = (Lpp.SecInt)value;
        }
    }
    public int gradePointTwo
    {
        get
        {
            return _gradePointTwo;
        }
        set
        {
            _gradePointTwo = (Lpp.SecInt)value;
        }
    }
    public int gradePointThree
    {
        get
        {
            return _gradePointThree;
        }
        set
        {
            _gradePointThree = (Lpp.SecInt)value;
        }
    }
    public int clearTurn
    {
        get
        {
            return _clearTurn;
        }
        set
        {
            _clearTurn = value;
        }
    }
	
    /// <summary>
    /// Creates the holders that the properties convert to and from; until Awake runs, these fields
    /// are null.
    /// </summary>
    void Awake()
    {
        instance = this;

		_score = new Lpp.SecInt(0);
		_bonus = new Lpp.SecInt(0);
		_combo = new Lpp.SecInt(0);
		_minimonBonus = new Lpp.SecInt(0);
		_minimonBonusRatio = new Lpp.SecInt(0);

        _gradePointOne = new Lpp.SecInt( 0 );
        _gradePointTwo = new Lpp.SecInt( 0 );
        _gradePointThree = new Lpp.SecInt( 0 );
    }
	
	private void Start()
	{
		
	}
	
    /// <summary>
    /// Setting the value through the score property also pushes 0 to the mission's UI.
    /// </summary>
    public void Reset()
    {
        score = 0;
    }

    private void OnDestroy()
    {
        instance = null;

        _gradePointOne = null;
        _gradePointTwo = null;
        _gradePointThree = null;

        _mission = null;

        _score = null;
        _combo = null;
        _bonus = null;
        _minimonBonus = null;
        _minimonBonusRatio = null;

        _stage = null;
	}

    /// <summary>
    /// Clamps the values so that one &lt;= two &lt;= three, always by lowering them, never raising.
    /// two is clamped first, so one is compared with the already-clamped two. For example, (9000,
    /// 8000, 7000) becomes (7000, 7000, 7000), and (1000, 3000, 2000) becomes (1000, 2000, 2000).
    /// </summary>
    public void SetGradePoint( int one, int two, int three )
    {
        if (two > three)    two = three;
        if (one > two)    one = two;

        gradePointOne = one;
        gradePointTwo = two;
        gradePointThree = three;
    }
    
    /// <summary>
    /// Uses the same clamping, but also writes the clamped values back into the caller's variables.
    /// </summary>
    public void SetGradePoint( ref int one, ref int two, ref int three )
    {
        if (two > three)    two = three;
        if (one > two)    one = two;

        gradePointOne = one;
        gradePointTwo = two;
        gradePointThree = three;
    }

	public Mission mission
	{
		get
		{
			return _mission;
		}
	}

	/// <summary>
	/// Builds the dictionary that ReadMission expects: scores as a three-item list, condition as
	/// the mission's class name, and the mission's own Write result stored under that name. The
	/// name parses back only when the class is named like its MissionType member, as every class
	/// listed in AddMission is.
	/// </summary>
	public object WriteMission()
	{
		var ret = new Dictionary<string, object>();
		if (_mission == null)
		{
			// Falls back to a Mission component already on this GameObject when the field is
			// unset.
			_mission = gameObject.GetComponent<Mission>();
		}

		if (_mission == null)
		{
			Logger.LogError("empty condition");
			return null;
		}

		var scroes = new List<object>();
		Logger.Log("WriteMission");
		scroes.Add(gradePointOne);
		scroes.Add(gradePointTwo);
		scroes.Add(gradePointThree);
		ret["scores"] = scroes;

		var cond = _mission.GetType().Name;
		ret["condition"] = cond;
		ret[cond] = _mission.Write();

		return ret;
	}

    public void Initialize()
    {
        SetGradePoint(5000, 5000, 5000);
		
		AddMission( MissionType.GoalScore );

        _clearTurn = 0;
    }

    /// <summary>
    /// Object.Destroy removes the component at the end of the frame, not immediately.
    /// </summary>
    public void RemoveMission()
    {
		_missionType = MissionType.None;
		if (_mission)
		{
			UnityEngine.Object.Destroy(_mission);
			_mission = null;
		}
	}
    
    /// <summary>
    /// Each call replaces the previous mission, so at most one is tracked. An unknown type logs an
    /// error and returns null, with _missionType still holding the requested value.
    /// </summary>
    public Mission AddMission( MissionType type )
    {
		RemoveMission();
		
		Type missionType = null;
		_missionType = type;
		switch (_missionType)
		{
			case MissionType.GoalScore 		:	missionType = typeof(GoalScore);	break;
            case MissionType.BlockClear 	:	missionType = typeof(BlockClear);	break;
            case MissionType.JellyClear		:	missionType = typeof(JellyClear);	break;
            case MissionType.CakeMove		:	missionType = typeof(CakeMove);		break;
            case MissionType.EggClear		:	missionType = typeof(EggClear);		break;
            case MissionType.HyperClear		:	missionType = typeof(HyperClear);	break;
            case MissionType.ThiefClear		:	missionType = typeof(ThiefClear);	break;
            case MissionType.BossClear		:	missionType = typeof(BossClear);	break;
            case MissionType.ChainmanClear	:	missionType = typeof(ChainmanClear);	break;
		}
		
		if (missionType == null)
		{
			Logger.LogError("Condition is wrong : " + _missionType);
			return null;
		}
		
		_mission = gameObject.AddComponent(missionType) as Mission;
		if (_mission == null)
		{
			Logger.LogError("AddComponent is Failed  : " + missionType);
			return null;
		}

        return _mission;
	}

    public void SetMission( System.Collections.ICollection dict )
    {
		if (_mission)
		{
			_mission.Read(dict);
		}
    }

	public void ReadMission(Dictionary<string, object> dict)
	{
		var scores = (List<object>)dict["scores"];

		string cond = (string)dict["condition"];
		_missionType = (MissionType)(int)EnumHelper.Parse( typeof(MissionType), cond );

        // Grade points are applied before SetMission because the missions' Read calls SetUI, which
        // shows the scoreboard's thresholds.
        if (AddMission(missionType))
        {
            SetGradePoint(Convert.ToInt32(scores[0]), Convert.ToInt32(scores[1]), Convert.ToInt32(scores[2]));
            SetMission((System.Collections.ICollection)dict[cond]);
		}

    }

	/// <summary>
	/// Returns false when there is no mission; otherwise the mission decides, so this same call
	/// lowers HyperClear or ThiefClear objectives.
	/// </summary>
	public bool Achieve(int category, int count = 0)
	{
		return (mission != null) ? mission.Achieve(category, count) : false;
	}

	public float GetAchivedRatio(int category)
	{
		return mission.GetAchivedRatio(category);
	}

	/// <summary>
	/// The turn is read from the stage's controls, so _stage must be assigned whenever a mission is
	/// present.
	/// </summary>
	public bool IsAchieved()
	{
		if (_mission)
		{
			bool isAchieved = _mission.IsAchieved(_stage.controls);
			if (isAchieved)
			{
                // Max keeps the largest turn seen at a successful check when IsAchieved is called
                // more than once.
                _clearTurn = Mathf.Max(_clearTurn, _stage.controls.turn); //Save clear turn.
			}
			return isAchieved;
		}
		return false;
	}

    #region Score

	Lpp.SecInt _score;

	Lpp.SecInt _bonus;
	
	Lpp.SecInt _minimonBonus;

	Lpp.SecInt _minimonBonusRatio;

    Lpp.SecInt _combo;
    float _matchTime;
	
	[SerializeField]
	private Stage _stage	= null;

    /// <summary>
    /// Every assignment, including the += in Record, forwards the new total to the mission for
    /// display.
    /// </summary>
    public int score
    {
        get
        {
            return _score;
        }
        set
        {
			_score = (Lpp.SecInt) value;
            if (mission)
            {       
                mission.UpdateScore(_score);
            }
        }
    }

	public int minimonBonus
	{
		get {	return _minimonBonus;	}
		set {	_minimonBonus = (Lpp.SecInt)value;	}
	}

	public int minimonBonusRatio
	{
		get {	return _minimonBonusRatio;	}
		set {	_minimonBonusRatio = (Lpp.SecInt)value;	}
	}

    /// <summary>
    /// Shows the accumulated golden-time bonus once if it is positive, then resets it to zero in
    /// every case.
    /// </summary>
    public void ShowBonusScore()
    {
        if (_bonus > 0)
        {
			Logger.Log("_bonus = " + _bonus);
            GameUIControl.instance.SetBonusScore(_bonus);
        }

        _bonus = (Lpp.SecInt)0;
    }

    /// <summary>
    /// Returns the highest threshold the score meets. With thresholds of 1000/2000/3000, a score of
    /// 2500 gives 2 and a score under 1000 gives 0.
    /// </summary>
    public byte grade
    {
        get
        {
            byte ret = 0;
            if (score >= gradePointThree)  ret = 3;
            else if (score >= gradePointTwo)   ret = 2;
            else if (score >= gradePointOne)  ret = 1;

            return ret;
        }
    }
    
    public int combo
    {
        get
        {
            return _combo;
        }
        set
        {
            _combo = (Lpp.SecInt) value;
        }
    }


    public void Match()
    {
        // Each match raises the combo, which Record(Sequence) then uses as a multiplier on
        // sequence points.
        combo++;
        _matchTime = Time.time;

		// Integer Random.Range excludes its maximum, so this picks one of 11 consecutive sound
		// tags starting at Combo1.
		int rand = UnityEngine.Random.Range(0, 11);
        Speaker.instance.Play((SoundTags)((int)SoundTags.Combo1 + rand));
    }

    /// <summary>
    /// Computes points per block times the block count. Merged sequences pay 40 per block; plain
    /// runs of 3, 4 and 5 pay 20, 30 and 40; any other length pays 0. For example, a run of 4 gives
    /// 30 × 4 = 120.
    /// </summary>
    int SeedPoint(Sequence seq)
    {
        var ret = 0;
        if (seq.merged)			ret = 40;
        else if (seq.Count == 3)  ret = 20;
        else if (seq.Count == 4)  ret = 30;
        else if (seq.Count == 5)  ret = 40;
        return ret * seq.Count;
    }
    
    public void Record( Sequence seq )
    {
        int point = SeedPoint(seq);
        // Scaling by the current combo means a combo of 0 earns nothing, while a run of 4 at combo
        // 2 gives 240.
        point *= _combo;
        
        Record(point);
    }

    /// <summary>
    /// Adds the golden-time and minimon percentages on top of the base points, and each share is
    /// truncated to an int.
    /// </summary>
    public void Record( int point )
    {
        if (LPCommon.instance.goldenTimeBonus > 0)
        {
            int budget = (int)(point * LPCommon.instance.goldenTimeBonus / 100.0f);

            // Example with 1000 points, a golden bonus of 50 and a ratio of 10: budget is 500 and
            // m_budget is 50, so _bonus grows by 550. m_budget then adds 100 to reach 150,
            // _minimonBonus grows by 150, and the score gains 1000 + 500 + 150 = 1650.
            int m_budget = 0;
            if (_minimonBonusRatio > 0)
            {
                m_budget = (int)(budget * _minimonBonusRatio / 100.0f);
                _bonus += budget + m_budget;

                m_budget += (int)(point * _minimonBonusRatio / 100.0f);
                _minimonBonus += m_budget;
            }
            else
            {
                _bonus += budget;
            }

            point = point + budget + m_budget;
        }
        else
        {
            // Without golden time only the minimon share is added, so 1000 points at a ratio of 10
            // add 1100 to the score.
            int m_budget = 0;
            if (_minimonBonusRatio > 0)
            {
                m_budget = (int)(point * _minimonBonusRatio / 100.0f);
                _minimonBonus += m_budget;
            }
            point = point + m_budget;
        }

        score += point;
    }
	
	/// <summary>
	/// Requires an active mission, because the call goes straight to it.
	/// </summary>
	public int GetMissionInfo(int category)
	{
		return mission.GetMissionInfo( category );
	}

	public void UpdateUI()
	{
		mission.UpdateUI();
	}

    #endregion
}
