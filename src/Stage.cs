/*
 * Stage is a MonoBehaviour that owns the match board as a jagged grid of BaseHold cells, the sets
 * of holds and jewels gathered for breaking during a turn, and helpers that scan or act on the
 * whole grid. Start runs the _Prepare coroutine, which waits each frame until the Flyweights pool
 * and the Speaker report started, then builds the stage, fills the grid, installs the first input
 * handler and sets started. Begin later resets music, item labels and tutorial state, disables
 * input and queues an IdleProcess passive. Several effects raise the static Jewel.readyCount when
 * they begin and lower it when their animation ends, so the raises and lowers stay balanced.
 * OnDestroy drops references and zeroes the static shield and armor counters so the next stage
 * starts from zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class Stage : MonoBehaviour
{
    #region static
    public const float BASE_DIS_Y = 79;
    public const float BASE_DIS_X = 68;
    /// <summary>
    /// Exactly half of BASE_DIS_Y (79 / 2 = 39.5); Awake pairs it with BASE_DIS_X to build the
    /// slide direction values.
    /// </summary>
    public const float BASE_DIS_Y_HALF = 39.5f;
    /// <summary>
    /// Together with MAX_BASE_WIDTH this bounds the coordinates that GetBaseHold accepts: x in 0..8
    /// and y in 0..10.
    /// </summary>
    public const int MAX_BASE_HEIDHT = 11;
    public const int MAX_BASE_WIDTH = 9;
    /// <summary>
    /// Evaluates to 900f, the square of 30, so it matches a drag length of 30 units when compared
    /// against a squared distance.
    /// </summary>
    private const float SqrDragThreshold = 90000 / 100f;
    public const int MIN_MATCH = 3;
    #endregion static

    #region item
    [SerializeField]
    Flyweights _flyweights = null;
    [SerializeField]
    StageControl _controls = null;
    /// <summary>
    /// Lazily resolves the pool when the serialized field is empty by finding a scene object named
    /// "Flyweights" and caching its component. If none exists it logs an error and returns null,
    /// and the search runs again on the next access because nothing is cached.
    /// </summary>
    public Flyweights flyweights
    {
        get
        {
            if (_flyweights == null)
            {
                GameObject fly = GameObject.Find("Flyweights");
                if (fly)
                {
                    _flyweights = fly.GetComponent<Flyweights>();

                }
                else
                {
                    Logger.LogError("can not Find Flyweights");
                }


            }
            return _flyweights;
        }
    }
    /// <summary>
    /// Unlike flyweights there is no fallback lookup, so this is null unless the field was assigned
    /// in the inspector.
    /// </summary>
    public StageControl controls { get { return _controls; } }
    #endregion item

    #region accessor
    [SerializeField]
    HashSet<Jewel> _breakJewels = new HashSet<Jewel>();
    [SerializeField]
    HashSet<BaseHold> _breakBaseHolds = new HashSet<BaseHold>();
    HashSet<BaseHold> _breakHypers = new HashSet<BaseHold>();
    [SerializeField]
    HashSet<BaseHold> _impacted = new HashSet<BaseHold>();
    [SerializeField]
    HashSet<BaseHold> _pared = new HashSet<BaseHold>();
    [SerializeField]
    HashSet<BaseHold> _chainLocks = new HashSet<BaseHold>();
    [SerializeField]
    HashSet<GameObject> _boundary = new HashSet<GameObject>();
    [SerializeField]
    HashSet<GameObject> _magicgloveArround = new HashSet<GameObject>();
    [SerializeField]
    HashSet<BaseHold> _hints = new HashSet<BaseHold>();

    TutorialControl _tutorialControl = null;

    /// <summary>
    /// These getters hand out the stage's own set instances rather than copies, so callers add to
    /// and clear the same sets that Stage methods such as RemoveChainLock read.
    /// </summary>
    public HashSet<Jewel> breakJewels { get { return _breakJewels; } }
    public HashSet<BaseHold> breakBaseHolds { get { return _breakBaseHolds; } }
    public HashSet<BaseHold> breakHypers { get { return _breakHypers; } }
    public HashSet<BaseHold> impacted { get { return _impacted; } }
    public HashSet<BaseHold> pared { get { return _pared; } }
    public HashSet<BaseHold> chainLocks { get { return _chainLocks; } }
    public HashSet<GameObject> boundary { get { return _boundary; } }
    public HashSet<GameObject> magicgloveArround { get { return _magicgloveArround; } }
    public HashSet<BaseHold> hints { get { return _hints; } }
    #endregion accessor

    #region property
    #region public var
    public int chainCount = 0;
    public bool _warnSound;
    public BaseHold _bujang;
    public Stage.History _history = new Stage.History();
    public List<Jewel> _lstMultiBang = new List<Jewel>();
    public PackedSprite _hammer;
    public PackedSprite _hammerBurst;
    public PackedSprite _magicwand;
    public PackedSprite _magicwandBurst;
    public Action useItemDelegate;
    public bool isRemainBlockBanging;
    #endregion public var

    #region private var
    Stage.IInput _input;
    LinkedList<Stage.IPassive> _passives = new LinkedList<Stage.IPassive>();
    LinkedList<Stage.IEvent> _events = new LinkedList<Stage.IEvent>();
    [SerializeField]
    Transform _anchor = null;
    Stage.Judge _judge = null;
    [SerializeField]
    GameObject[] _line = new GameObject[9];
    [SerializeField]
    static bool _turnStart;
    [SerializeField]
    static Stage.TurnEndState _turnEndProcess = Stage.TurnEndState.NONE;
    Action _turnStartAction;
    Action _turnEndAction;
    Action _bombStartAction;
    Action _bombEndAction;
    Action _chainmanStartAction;
    Action _chainmanEndAction;
    Action _conveyorAction;
    Action _freezeSnowFlakeAction;
    Action _multiplySnowFlakeAction;
    Action _resetMagicPotAction;
    Action _equipFireflyLightAction;
    Action _moveGatpaAction;
    Action _activateGatpaAction;
    float _warningTime;
    float _warningValue;
    float _alphaTime;
    float _alphaValue;
    bool _isAlphaRising;
    bool _isPartyTime;
    bool _isFinished;
    [SerializeField]
    bool _makeHoneyTurn = true;
    bool _isRefreshed;
    [SerializeField]
    string _eventName = string.Empty;
    [SerializeField]
    int _bombTime = 2;
    [SerializeField]
    bool _inputEnabled = true;
    [SerializeField]
    Vector3 _touchBegan;
    bool _holded;
    [SerializeField]
    Stage.PickedJewels _pickedJewels;
    Stage.ItemTypeInGame _selectedItem = Stage.ItemTypeInGame.None;
    List<Jewel> _pairsForMatching = new List<Jewel>();
    List<Jewel> _sequenceForHint = new List<Jewel>();
    float _distributeTime;
    #endregion private var

    #region public property
    public BaseHold _baseholdPrefab;

    /// <summary>
    /// Indexed [x][y], where x is the column and y the row. The scans below walk the real array
    /// lengths, while GetBaseHold checks against the MAX_BASE constants.
    /// </summary>
    BaseHold[][] _baseholds;

    [SerializeField]
    float _swapDuration = 0.15f;

    public Transform anchor { get { return _anchor; } }
    public Stage.Judge judge { get { return _judge; } }
    public BaseHold[][] baseholds
    {
        get
        {
            return _baseholds;
        }
    }


    /// <summary>
    /// These three statics are recomputed in every Awake with the same constant inputs, so all
    /// instances end up with identical values.
    /// </summary>
    public static float SLIDE_DIS_X;
    public static float SLIDE_DIS_Y;
    public static float SLIDE_CORRECT;

    /// <summary>
    /// Turning preview off starts a fall only when nothing is waiting to break and no Fall event is
    /// already queued, so a Fall is never added twice. Setting it to true only stores the flag.
    /// </summary>
    public bool preView
    {
        get { return _preView; }
        set
        {
            _preView = value;
            if (!_preView && !HasJewelsToBreak() && !HasEvent(typeof(Fall)))
            {
                this.AddLast(new Fall(this));
            }
        }
    }

    public HyperCategory breakHyperTurn
    {
        get;
        set;
    }
    #endregion public property

    #region private property
    [SerializeField]
    bool _preView;
    #endregion private property
    #endregion property

    #region method
    #region public method
    /// <summary>
    /// Returns null in two cases: when the grid has not been built yet, which is also logged, and
    /// when the coordinates are out of range. For example, (9, 0) or (0, -1) return null without
    /// touching the array.
    /// </summary>
    public BaseHold GetBaseHold(int x, int y)
    {
        if (_baseholds == null)
        {
            Logger.Log("BaseHold is not Initialized.");
            return null;
        }
        if (x >= 0 && x < MAX_BASE_WIDTH && y >= 0 && y < MAX_BASE_HEIDHT)
        {
            return this._baseholds[x][y];
        }
        return null;
    }


    /// <summary>
    /// Bangs each listed jewel's hold with that jewel's own category, skipping null jewels and
    /// jewels that no longer sit on a hold. The list is not cleared here, so calling this again
    /// bangs the same entries again.
    /// </summary>
    public void MultiBang()
    {
        if (_lstMultiBang == null || _lstMultiBang.Count == 0) return;
        for (int i = 0; i < _lstMultiBang.Count; i++)
        {
            Jewel jewel = _lstMultiBang[i];
            if (jewel != null && jewel.basehold != null)
            {
                jewel.basehold.Bang(jewel.category, true, true);
            }
        }
    }

    #region Bujang
    /// <summary>
    /// Clears any previous holder first, then places the marker on one random jewel among the
    /// Normal-state holds. Jewels whose equipment fits none of the four buckets are never chosen.
    /// </summary>
    public void SetBujang()
    {
        RemoveBujang();

        List<BaseHold> hyper = new List<BaseHold>();
        List<BaseHold> normal = new List<BaseHold>();
        List<BaseHold> chameleon = new List<BaseHold>();
        List<BaseHold> remove1 = new List<BaseHold>();
        for (int i = 0; i < _baseholds.Length; i++)
        {
            for (int j = 0; j < _baseholds[i].Length; j++)
            {
                if (_baseholds[i][j].baseState == BaseHoldState.Normal)
                {
                    BaseHold bas = _baseholds[i][j];
                    if (bas.HasJewel())
                    {
                        // The hyper test comes before the equipment tests, so a hyper jewel lands
                        // in the hyper bucket whatever equipment it carries.
                        if (bas.IsHyper)
                        {
                            hyper.Add(_baseholds[i][j]);
                        }
                        else if (bas.jewel.equipment == Equipment.Chameleon)
                        {
                            chameleon.Add(_baseholds[i][j]);
                        }
                        else if (bas.jewel.equipment == Equipment.Bomb || bas.jewel.equipment == Equipment.Mistery)
                        {
                            remove1.Add(_baseholds[i][j]);
                        }
                        else if (bas.jewel.equipment == Equipment.None
                            || bas.jewel.equipment == Equipment.Gift
                            || bas.jewel.equipment == Equipment.Coin
                            || bas.jewel.equipment == Equipment.BombTurn)
                        {
                            normal.Add(_baseholds[i][j]);
                        }
                    }
                }
            }
        }
        // Priority is hyper, then plain/gift/coin/bomb-turn, then chameleon, then bomb/mistery. A
        // lower bucket is used only when every higher one is empty. Random.Range with int
        // arguments excludes the upper bound, so every index in the list can be drawn.
        if (hyper.Count > 0)
        {
            _bujang = hyper[UnityEngine.Random.Range(0, hyper.Count)];
        }
        else if (normal.Count > 0)
        {
            _bujang = normal[UnityEngine.Random.Range(0, normal.Count)];
        }
        else if (chameleon.Count > 0)
        {
            _bujang = chameleon[UnityEngine.Random.Range(0, chameleon.Count)];
        }
        else if (remove1.Count > 0)
        {
            _bujang = remove1[UnityEngine.Random.Range(0, remove1.Count)];
        }

        // If no list had a candidate, _bujang stays null after RemoveBujang, and the EquipBujang
        // call below is skipped.
        hyper.Clear();
        normal.Clear();
        chameleon.Clear();
        remove1.Clear();
        if (_bujang != null)
        {
            _bujang.EquipBujang(_controls.bujangTurn);
        }
    }
    /// <summary>
    /// Nulling the field after removal makes a second call a no-op.
    /// </summary>
    public void RemoveBujang()
    {
        if (_bujang != null)
        {
            _bujang.RemoveBujang();
            _bujang = null;
        }
    }
    #endregion Bujang

    #region Devour
    /// <summary>
    /// Uses the Unity object truth test, so a destroyed holder is treated like a missing one.
    /// </summary>
    public void DevourNeighbor()
    {
        if (_bujang)
        {
            _bujang.DevourNeighbor();
        }
    }
    #endregion Devour

    #region boss
    Boss _boss;
    public Boss boss
    {
        get
        {
            return _boss;
        }
        set
        {
            _boss = value;
        }
    }
    /// <summary>
    /// Shows the boss weak point only while no shields remain, which means Shild.shildCount is
    /// zero.
    /// </summary>
    public void InitBoss()
    {
        if (_boss != null && !this.hasShild)
        {
            _boss.ShowWeakPoint(true);
        }
    }

    public void RemoveBoss()
    {
        if (_boss && _boss.basehold)
        {
            _boss.basehold.RemoveBoss();
        }
    }
    /// <summary>
    /// Always plays the clear animation when a boss exists. Removing the boss and queueing a Fall
    /// are deferred through _delay only when Jewel.readyCount is above zero; at zero neither
    /// happens here.
    /// </summary>
    public void ClearBoss()
    {
        Logger.Log("CheckBoss");
        if (_boss != null)
        {
            _boss.AnimClear();
        }
        if (Jewel.readyCount > 0)
        {
            StartCoroutine(_delay(() =>
            {
                RemoveBoss();
                AddLast(new Fall(this));
            }));
        }
    }
    #endregion boss

    #region multibaseobject
    /// <summary>
    /// Holds the objects registered through AddMultiBaseObject. OnDestroy sets it to null, which is
    /// why every accessor checks for null first.
    /// </summary>
    List<MultiBaseObject> _multiBaseObjects = new List<MultiBaseObject>();
    public void AddMultiBaseObject(MultiBaseObject multiBaseObject)
    {
        if (_multiBaseObjects != null)
        {
            _multiBaseObjects.Add(multiBaseObject);
        }
    }
    public void RemoveMultiBaseObject(MultiBaseObject multiBaseObject)
    {
        if (_multiBaseObjects != null)
        {
            _multiBaseObjects.Remove(multiBaseObject);
        }
    }

    /// <summary>
    /// Returns true as soon as any one registered object reports CheckClear. An empty or null list
    /// gives false.
    /// </summary>
    public bool CheckMultiBaseObjects()
    {
        if (_multiBaseObjects != null && _multiBaseObjects.Count > 0)
        {
            foreach (var multiBaseObject in _multiBaseObjects)
            {
                if (multiBaseObject.CheckClear())
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Collects the holds of every multi-cell object that reports cleared. If there are any, it
    /// plays the big hammer effect and then bangs every breakable map hold with Category.None,
    /// except BigHammer and DamagePoint fixtures, before removing the hammer from the collected
    /// holds. readyCount is raised for the whole sequence, so it reads 2 during the animation,
    /// because the coroutine adds its own, and 1 while the callback runs.
    /// </summary>
    public void ClearBigHammer()
    {
        if (_multiBaseObjects != null && _multiBaseObjects.Count > 0)
        {
            List<BaseHold> bhs = new List<BaseHold>();
            foreach (var multiBaseObject in _multiBaseObjects)
            {
                if (multiBaseObject.CheckClear())
                {
                    bhs.Add(multiBaseObject.basehold);
                }
            }
            if (bhs.Count > 0)
            {
                Jewel.readyCount++;
                this.StartCoroutine(_animBigHammerEffect(() =>
                {
                    Speaker.instance.Play(SoundTags.IG_FX_BIGHAMMER4);
                    foreach (var bh in CollectBaseHold())
                    {
                        if (bh && bh.isBreakable)
                        {
                            if (bh.fixtureCategory != FixtureCategory.BigHammer && bh.fixtureCategory != FixtureCategory.DamagePoint)
                            {
                                bh.Bang(Category.None, true, true);
                            }
                        }
                    }
                    foreach (var bh in bhs)
                    {
                        if (bh)
                        {
                            bh.RemoveBigHammer();
                        }
                    }
                    bhs.Clear();
                    Jewel.readyCount--;
                }));
            }
            else
            {
                bhs.Clear();
            }
        }
    }

    /// <summary>
    /// Takes the pooled object at index 62 and places it 100 units lower in z than the stage. It
    /// then waits 40% of the clip before the second sound and the remaining 60% after it, so the
    /// total wait equals the clip length. The pooled object goes back to the pool before next runs,
    /// so next cannot use it.
    /// </summary>
    System.Collections.IEnumerator _animBigHammerEffect(Action next)
    {
        GameObject go = (GameObject)flyweights.Acquire(62);
        Animation anim = go.GetComponent<Animation>();
        Vector3 p = transform.position;
        p.z -= 100;
        anim.transform.position = p;
        // Without an Animation component the waits and the second sound are skipped, and next runs
        // in the same frame.
        if (anim != null)
        {
            anim.Play("BigHammerEffect");
            Jewel.readyCount++;
            yield return new WaitForSeconds(anim["BigHammerEffect"].length * 0.4f);
            Speaker.instance.Play(SoundTags.IG_FX_BIGHAMMER3);
            yield return new WaitForSeconds(anim["BigHammerEffect"].length * 0.6f);
            Jewel.readyCount--;
        }
        flyweights.Release(go);
        if (next != null)
        {
            next();
        }
    }
    #endregion multibaseobject

    /// <summary>
    /// Deals one hit of the given category to the chain lock on each tracked hold. Holds that are
    /// null or no longer contain a chain lock are skipped, so stale entries in chainLocks are
    /// harmless here.
    /// </summary>
    public void RemoveChainLock(Category category)
    {
        if (chainLocks == null || chainLocks.Count == 0)
            return;
        foreach (BaseHold bh in chainLocks)
        {
            if (bh == null || !bh.ContainObject(Fly.Indexer.ChainLock)) continue;
            ChainLock chain = bh.GetObject<ChainLock>(Fly.Indexer.ChainLock);
            if (chain)
            {
                chain.TakeDamage(category);
            }
        }
    }
    public void ShowBossWeakPoint()
    {
        if (_boss != null)
        {
            _boss.ShowWeakPoint(true);
        }
    }


    /// <summary>
    /// Both read static counters shared by all stages; OnDestroy sets them back to zero.
    /// </summary>
    public bool hasShild { get { return Shild.shildCount > 0; } }
    public bool hasArmor { get { return Armor.armorCount > 0; } }
    #endregion public method

    #region private method
    public bool isPartyTime
    {
        get { return _isPartyTime; }
        set { _isPartyTime = value; }
    }
    public bool isFinished
    {
        get { return _isFinished; }
        set { _isFinished = value; }
    }
    /// <summary>
    /// True while any hyper jewel is on the board, even with no turns left, or while at least one
    /// turn remains.
    /// </summary>
    public bool HasRemain()
    {
        return HasHyper() || controls.turn > 0;
    }
    public bool makeHoneyTurn
    {
        get { return _makeHoneyTurn; }
        set { _makeHoneyTurn = value; }
    }
    public bool isRefreshed
    {
        get
        {
            return _isRefreshed;
        }
    }
    /// <summary>
    /// Scans the whole grid and returns on the first hyper it finds. Every cell must be non-null,
    /// because nothing here checks for null.
    /// </summary>
    public bool HasHyper()
    {
        for (int i = 0; i < _baseholds.Length; i++)
        {
            for (int j = 0; j < _baseholds[i].Length; j++)
            {
                if (_baseholds[i][j].IsHyper)
                {
                    return true;
                }
            }
        }
        return false;
    }

    [SerializeField]
    int _hyperBangCount = 0;
    /// <summary>
    /// The setter clamps negatives to zero, so setting -1 stores 0. The effect curtain stays active
    /// exactly while the count is positive. GameUIControl.instance must exist for any assignment.
    /// </summary>
    public int hyperBangCount
    {
        get
        {
            return _hyperBangCount;
        }
        set
        {
            _hyperBangCount = Mathf.Max(value, 0);
            if (_hyperBangCount > 0)
            {
                GameUIControl.instance.effectCurtain.gameObject.SetActive(true);
            }
            else
            {
                GameUIControl.instance.effectCurtain.gameObject.SetActive(false);
            }
        }
    }
    #endregion private method

    #region public method
    /// <summary>
    /// Unlike CollectJewels, this counts jewels sitting on entrance holds too.
    /// </summary>
    public bool HasJewel()
    {
        for (int i = 0; i < _baseholds.Length; i++)
        {
            for (int j = 0; j < _baseholds[i].Length; j++)
            {
                if (_baseholds[i][j].HasJewel())
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Builds a new list on each call and leaves out jewels on entrance holds. Callers may change
    /// the list freely.
    /// </summary>
    public List<Jewel> CollectJewels()
    {
        List<Jewel> rt = new List<Jewel>(2);
        for (int i = 0; i < _baseholds.Length; i++)
        {
            for (int j = 0; j < _baseholds[i].Length; j++)
            {
                if (_baseholds[i][j].HasJewel() && !_baseholds[i][j].isEntrance)
                {
                    rt.Add(_baseholds[i][j].jewel);
                }
            }
        }
        return rt;
    }
    /// <summary>
    /// Returns a new list holding only cells flagged isMap, which is the subset that ClearBigHammer
    /// bangs.
    /// </summary>
    public List<BaseHold> CollectBaseHold()
    {
        List<BaseHold> rt = new List<BaseHold>(2);
        for (int i = 0; i < _baseholds.Length; i++)
        {
            for (int j = 0; j < _baseholds[i].Length; j++)
            {
                if (_baseholds[i][j].isMap)
                {
                    rt.Add(_baseholds[i][j]);
                }
            }
        }
        return rt;
    }

    #endregion public method
    #endregion method

    #region MonoBehaviour method
    void Awake()
    {
        // Creates the Judge here so it exists before Start and the _Prepare coroutine run.
        _judge = new Judge(this);
        // The offset (68, 39.5) has length √(4624 + 1560.25) ≈ 78.64, so SLIDE_CORRECT ≈ 78.64 /
        // 79 ≈ 0.995. SLIDE_DIS_X ≈ 0.865 and SLIDE_DIS_Y ≈ 0.502 form the unit vector along that
        // same offset, because their squares add up to 1.
        SLIDE_CORRECT = Vector2.Distance(new Vector2(0, 0), new Vector2(BASE_DIS_X, BASE_DIS_Y_HALF)) / BASE_DIS_Y;
        SLIDE_DIS_X = BASE_DIS_X / Mathf.Sqrt(BASE_DIS_X * BASE_DIS_X + BASE_DIS_Y_HALF * BASE_DIS_Y_HALF);
        SLIDE_DIS_Y = BASE_DIS_Y_HALF / Mathf.Sqrt(BASE_DIS_X * BASE_DIS_X + BASE_DIS_Y_HALF * BASE_DIS_Y_HALF);

    }

    /// <summary>
    /// False until _Prepare finishes building the grid and input, so other code can poll it the
    /// same way _Prepare polls flyweights.started.
    /// </summary>
    public bool started { get; private set; }

    private void Start()
    {
        StartCoroutine(_Prepare());
    }
    /// <summary>
    /// Empties each collection before dropping it and zeroes the static shield and armor counters.
    /// Because those counters are static, a new stage would otherwise inherit the old values.
    /// </summary>
    private void OnDestroy()
    {
        _history = null;
        _flyweights = null;
        _controls = null;
        _tutorialControl = null;
        _line = null;
        _baseholdPrefab = null;
        _baseholds = null;
        _anchor = null;
        _judge = null;
        _turnStartAction = null;
        _turnEndAction = null;
        _bombStartAction = null;
        _bombEndAction = null;
        _chainmanStartAction = null;
        _chainmanEndAction = null;
        _conveyorAction = null;
        _freezeSnowFlakeAction = null;
        _multiplySnowFlakeAction = null;
        _resetMagicPotAction = null;
        _equipFireflyLightAction = null;
        _moveGatpaAction = null;
        _activateGatpaAction = null;
        useItemDelegate = null;
        _pickedJewels = null;
        _hammer = null;
        _hammerBurst = null;
        _magicwand = null;
        _magicwandBurst = null;
        _boss = null;
        Shild.shildCount = 0;
        Armor.armorCount = 0;
        if (_lstMultiBang != null)
        {
            _lstMultiBang.Clear();
            _lstMultiBang = null;
        }
        if (_multiBaseObjects != null)
        {
            _multiBaseObjects.Clear();
            _multiBaseObjects = null;
        }

        if (_breakJewels != null)
        {
            _breakJewels.Clear();
            _breakJewels = null;
        }
        if (_breakBaseHolds != null)
        {
            _breakBaseHolds.Clear();
            _breakBaseHolds = null;
        }
        if (_breakHypers != null)
        {
            _breakHypers.Clear();
            _breakHypers = null;
        }
        if (_impacted != null)
        {
            _impacted.Clear();
            _impacted = null;
        }
        if (_pared != null)
        {
            _pared.Clear();
            _pared = null;
        }
        if (_chainLocks != null)
        {
            _chainLocks.Clear();
            _chainLocks = null;
        }
        if (_boundary != null)
        {
            _boundary.Clear();
            _boundary = null;
        }
        if (_magicgloveArround != null)
        {
            _magicgloveArround.Clear();
            _magicgloveArround = null;
        }
        if (_hints != null)
        {
            _hints.Clear();
            _hints = null;
        }
        if (_pairsForMatching != null)
        {
            _pairsForMatching.Clear();
            _pairsForMatching = null;
        }

        if (_sequenceForHint != null)
        {
            _sequenceForHint.Clear();
            _sequenceForHint = null;
        }
    }

    /// <summary>
    /// Yields one frame at a time until the pool and the Speaker are ready. After that the order
    /// matters: the tutorial control is added, the stage objects are built, the grid is filled, the
    /// first input handler is installed after the cells exist, and started is set last.
    /// </summary>
    IEnumerator _Prepare()
    {
        while (!flyweights.started)
        {
            yield return null;
        }
        while (!Speaker.instance.started)
        {
            Logger.Log("while (!Speaker.instance.started)");
            yield return null;
        }
        AddTutorialControl();

        StageObject.NewStage(this);
        StageObject.NewStage(this);
        InitBaseHold();
        NewInput(new Stage.PickLhs());
        started = true;
    }

    /// <summary>
    /// Skipped entirely when a MapInfoTool instance exists. For each of the six in-game items, the
    /// label shows the remaining inventory count when the key exists; otherwise an error is logged
    /// and the label keeps its earlier text, which Setup sets to "99".
    /// </summary>
    public void UpdateItemCount()
    {
        if (MapInfoTool.instance)
        {
            return;
        }
        if (LPGameData.instance._dicInventory.ContainsKey((ushort)ItemType.IT_HAMMER))
        {
            Logger.Log("contain IT_HAMMER");
            GameUIControl.instance._itemHammerCount.Text = LPGameData.instance._dicInventory[(ushort)ItemType.IT_HAMMER].nRemainCount.ToString();
        }
        else
        {
            Logger.LogError("not contain IT_HAMMER");
        }
        if (LPGameData.instance._dicInventory.ContainsKey((ushort)ItemType.IT_MAGICWAND))
        {
            Logger.Log("contain IT_MAGICWAND");
            GameUIControl.instance._itemRainbowCount.Text = LPGameData.instance._dicInventory[(ushort)ItemType.IT_MAGICWAND].nRemainCount.ToString();
        }
        else
        {
            Logger.LogError("not contain IT_MAGICWAND");
        }
        // The in-game move item that this logs and buys is IT_ADDMOVE_FIVE (IT_ADDMOVE is the
        // pre-game +3).
        if (LPGameData.instance._dicInventory.ContainsKey((ushort)ItemType.IT_ADDMOVE_FIVE))
        {
            Logger.Log("contain IT_ADDMOVE_FIVE");
            GameUIControl.instance._itemMovePlusCount.Text = LPGameData.instance._dicInventory[(ushort)ItemType.IT_ADDMOVE_FIVE].nRemainCount.ToString();
        }
        else
        {
            Logger.LogError("not contain IT_ADDMOVE_FIVE");
        }
        if (LPGameData.instance._dicInventory.ContainsKey((ushort)ItemType.IT_REFRESH))
        {
            Logger.Log("contain IT_REFRESH");
            GameUIControl.instance._itemRefreshCount.Text = LPGameData.instance._dicInventory[(ushort)ItemType.IT_REFRESH].nRemainCount.ToString();

        }
        else
        {
            Logger.LogError("not contain IT_REFRESH");
        }
        if (LPGameData.instance._dicInventory.ContainsKey((ushort)ItemType.IT_MAGIC_HAND))
        {
            Logger.Log("contain IT_MAGIC_HAND");
            GameUIControl.instance._itemMagicSwapCount.Text = LPGameData.instance._dicInventory[(ushort)ItemType.IT_MAGIC_HAND].nRemainCount.ToString();

        }
        else
        {
            Logger.LogError("not contain IT_MAGIC_HAND");
        }
        if (LPGameData.instance._dicInventory.ContainsKey((ushort)ItemType.IT_BOMB_TRIGGER))
        {
            Logger.Log("contain IT_BOMB_TRIGGER");
            GameUIControl.instance._itemBombTriggerCount.Text = LPGameData.instance._dicInventory[(ushort)ItemType.IT_BOMB_TRIGGER].nRemainCount.ToString();

        }
        else
        {
            Logger.LogError("not contain IT_BOMB_TRIGGER");
        }
    }

    /// <summary>
    /// Picks the island track only for Treasure mode. StopAllCoroutines cancels this behaviour's
    /// pending coroutines, including deferred boss removals and hammer effects, before the passives
    /// list is cleared. _tutorialControl is dereferenced without a check, so it must already be
    /// set.
    /// </summary>
    private void Setup()
    {
        GameMode gameMode = LPCommon.instance.GetGameMode();

        if (gameMode == GameMode.Treasure)
        {
            Speaker.instance.PlayMusic(SoundTags.BGM_IslandIngame);
        }
        else
        {
            Speaker.instance.PlayMusic(SoundTags.GameMusic);
        }
        StopAllCoroutines();
        _passives.Clear();
        if (LobbyUIControl.instance)
        {
            LobbyUIControl.instance._bgCurtain.color = new Color(0, 0, 0, 0.6f);
        }
        // The placeholder "99" stays only for items missing from the inventory, because
        // UpdateItemCount overwrites the rest.
        GameUIControl.instance._itemHammerCount.Text = "99";
        GameUIControl.instance._itemRainbowCount.Text = "99";
        GameUIControl.instance._itemMovePlusCount.Text = "99";
        GameUIControl.instance._itemRefreshCount.Text = "99";
        GameUIControl.instance._itemMagicSwapCount.Text = "99";
        GameUIControl.instance._itemBombTriggerCount.Text = "99";
        UpdateItemCount();

        _tutorialControl.tutorialStep = 0;
        _tutorialControl.tutorialCheck = true;

        _turnStart = false;
    }
    /// <summary>
    /// Setup runs first because it clears _passives; the IdleProcess added afterwards is therefore
    /// the only passive when the game begins, and it starts with input disabled.
    /// </summary>
    public void Begin()
    {
        Logger.LogWarning("Stage.Begin");

        Setup();

        inputEnabled = false;
        _passives.AddLast(new IdleProcess(this));
    }
    /// <summary>
    /// Applies each pre-game item chosen for this game. Item types without a case are ignored. Each
    /// hyper that gets equipped is also counted in _history.
    /// </summary>
    public void SetEquipItem()
    {
        Logger.Log("SetEquipItem()");
        LPCommon.StartGameInfo startGameInfo = LPCommon.instance.startGameInfo;

        foreach (ushort item in startGameInfo.lstEquipItems)
        {
            switch ((ItemType)item)
            {
                case ItemType.IT_ADDMOVE:
                    ShowTurnTrail(3, true);
                    break;
                case ItemType.IT_RAINBOW:
                    // Prefers a movable, non-hyper jewel with no equipment. If none exists, any
                    // non-hyper jewel with a real category qualifies. The chosen jewel becomes a
                    // HyperCategory.I hyper.
                    List<Jewel> jewels = CollectJewels();
                    if (jewels != null && jewels.Count > 0)
                    {
                        List<Jewel> js = new List<Jewel>();

                        for (int i = 0; i < jewels.Count; i++)
                        {
                            if (jewels[i].basehold.isMovable && !jewels[i].IsHyper && jewels[i].equipment == Equipment.None)
                            {
                                js.Add(jewels[i]);
                            }
                        }
                        if (js.Count == 0)
                        {
                            Logger.Log("can not find normal Jewel. ");
                            for (int i = 0; i < jewels.Count; i++)
                            {
                                if (jewels[i].category != Category.None && !jewels[i].IsHyper)
                                {
                                    js.Add(jewels[i]);
                                }
                            }
                        }
                        if (js.Count == 0)
                        {
                            Logger.LogError("can not find jewel");
                        }
                        else
                        {
                            int j = UnityEngine.Random.Range(0, js.Count);
                            js[j].EquipHyper(HyperCategory.I, true);
                            js[j].basehold.ShowHyperEquipEffect();
                            _history.AddEquipHyperCount();
                        }
                    }
                    else
                    {
                        Logger.LogError("equip rainbow item Error");
                    }
                    break;
                case ItemType.IT_MIXBALL:
                    List<Jewel> jewels1 = CollectJewels();
                    if (jewels1 != null && jewels1.Count > 0)
                    {
                        List<Jewel> js = new List<Jewel>();
                        for (int i = 0; i < jewels1.Count; i++)
                        {
                            if (jewels1[i].basehold.isMovable && !jewels1[i].IsHyper && jewels1[i].equipment == Equipment.None)
                            {
                                js.Add(jewels1[i]);
                            }
                        }
                        if (js.Count == 0)
                        {
                            Logger.Log("can not find normal Jewel. ");
                            for (int i = 0; i < jewels1.Count; i++)
                            {
                                if (jewels1[i].category != Category.None && !jewels1[i].IsHyper)
                                {
                                    js.Add(jewels1[i]);
                                }
                            }
                        }
                        if (js.Count == 0)
                        {
                            Logger.LogError("can not find jewel");
                            break;
                        }
                        // Draws two jewels from the same candidate pool. Removing the first pick
                        // guarantees the Five goes to a different jewel than the Four. With only
                        // one candidate, only the Four is equipped and an error is logged.
                        int j = UnityEngine.Random.Range(0, js.Count);
                        js[j].EquipHyper(HyperCategory.Four, true);
                        js[j].basehold.ShowHyperEquipEffect();
                        js.RemoveAt(j);
                        _history.AddEquipHyperCount();
                        if (js.Count == 0)
                        {
                            Logger.LogError("can not find jewel");
                            break;
                        }
                        j = UnityEngine.Random.Range(0, js.Count);
                        js[j].EquipHyper(HyperCategory.Five, true);
                        js[j].basehold.ShowHyperEquipEffect();
                        js.Clear();
                        _history.AddEquipHyperCount();
                    }
                    else
                    {
                        Logger.LogError("equip mixball item Error");
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Detaches the destination hold's firefly trail so it moves in world space. It starts from the
    /// minimon position, raised 50 in y and 200 nearer in z, and tweens to the hold with ElasticOut
    /// over dur seconds. The hold must carry a FireflyTrail object, because the result is used
    /// without a null check. On arrival the hyper is equipped only if the hold still has a jewel,
    /// and readyCount is lowered whether or not it does.
    /// </summary>
    public void ShowMinimonEquipHyper(BaseHold dest, float dur, HyperCategory category = HyperCategory.Four)
    {
        Jewel.readyCount++;
        Vector3 pos = GameUIControl.instance.background.posMinimon;
        pos.y += 50;
        pos.z -= 200;
        Vector3 posDest = dest.transform.position;
        posDest.z -= 200;
        TrailAnimation trail = dest.GetObject<TrailAnimation>(Fly.Indexer.FireflyTrail);
        trail.transform.parent = null;
        trail.transform.position = pos;
        trail.Clear();
        trail.Play();
        AnimatePosition.Do(trail.gameObject, EZAnimation.ANIM_MODE.To, posDest, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.ElasticOut), dur, 0.0f, null, (EZAnimation anim) =>
        {

            dest.ShowMinimonEquipEffect();
            if (dest.jewel)
            {
                dest.jewel.EquipHyper(category, true);
                _history.AddEquipHyperCount();
            }
            Jewel.readyCount--;
            if (trail)
            {
                trail.Clear();
                trail.ResetPosition();
            }
            dest.RemoveObject(Fly.Indexer.FireflyTrail);
            trail = null;
        });
    }
    /// <summary>
    /// Plays a copy beam from start to dest and equips the hyper on dest's jewel, if it still has
    /// one, when the beam's callback fires. readyCount stays raised until then. start must carry a
    /// CopyLightEffect object.
    /// </summary>
    public void ShowMinimonCopyHyper(BaseHold start, BaseHold dest, float dur, HyperCategory category = HyperCategory.Four)
    {
        Jewel.readyCount++;
        Vector3 posStart = start.transform.position;
        posStart.z -= 200;
        Vector3 posDest = dest.transform.position;
        posDest.z -= 200;
        CopyEffect copyEffect = start.GetObject<CopyEffect>(Fly.Indexer.CopyLightEffect);
        copyEffect.transform.parent = null;
        copyEffect.transform.position = posStart;

        Vector3 direction = posDest - posStart;
        // Gives the direction measured from the +y axis, counter-clockwise positive. Atan alone
        // covers only -90..90, so the left half-plane gets +180. For example, (1, 1) gives 45 - 90
        // = -45, (-1, 1) gives -45 - 90 + 180 = 45, and (0, 1) gives 0 because y/0 is +infinity
        // and Atan returns 90.
        float angle = Mathf.Atan(direction.y / direction.x) * Mathf.Rad2Deg - 90f;
        if (direction.x < 0f)
        {
            angle += 180f;
        }
        // This is the squared length: a direction of (30, 40) passes 2500, not 50, to the log and
        // to copyEffect.Play.
        float distance = direction.sqrMagnitude;
        Logger.Log("angle : " + angle + ", distance = " + distance);
        dest.ShowCopyChangeEffect(angle);
        copyEffect.Play(distance, angle, () =>
        {

            if (dest.jewel)
            {
                dest.jewel.EquipHyper(category, true);
                _history.AddEquipHyperCount();
            }
            start.RemoveObject(Fly.Indexer.CopyLightEffect);
            copyEffect = null;
            Jewel.readyCount--;
        });
    }
    #endregion MonoBehaviour method
}
