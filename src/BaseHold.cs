/*
 * Represents one cell of a board whose cells have six neighbours. A cell holds at most one jewel
 * plus the fixtures, walls, entrances, exits and effects placed on it. A flag state in _baseState,
 * refined by _fixtureCategory, decides what the cell does: the Equip methods set a piece up, the
 * Remove methods take a hit and count durability down, and the Destroy methods tear a piece down
 * and return the cell to Normal. updateMove, given a time step, spawns jewels at entrances and
 * moves jewels by falling, sliding and passage, magic-pot or wormhole transfers, using CanFall,
 * CanSlide and Arrived to decide each step. Bang, NormalBang, ParePeripheral and Impact carry
 * match damage into jewels and fixtures and fill lists shared on _stage, while Write and Read turn
 * an edited cell into a dictionary and back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Lpp;

/// <summary>
/// Child pieces live in the base class's slots keyed by Fly.Indexer. ContainObject tells whether a
/// slot is filled. The code calls GetObject expecting either the existing piece or a newly supplied
/// one, which is why most Equip methods test ContainObject first: it tells them whether to place
/// and initialise the piece or only adjust it.
/// </summary>
public class BaseHold : StageObject
{
	/// <summary>
	/// Grid coordinates of the cell. GetDirection accepts neighbour coordinates only within 0 to 8
	/// for x and 0 to 10 for y, and jewels are loaded with these values.
	/// </summary>
	[SerializeField]
	private int _posX;
	[SerializeField]
	private int _posY;
	/// <summary>
	/// Chooses how many bottom rows InitBaseHoldState marks NotUsed (only row 0 when false, rows 0
	/// and 1 when true) and the depth at which a shield is placed.
	/// </summary>
	private bool _isOdd;
	/// <summary>
	/// Cleared by Unload and at the end of every Bang.
	/// </summary>
	public Category _savedTrigger = Category.None;

	/// <summary>
	/// Bit flags. Entrance bits (EntranceFilter) and exit bits (ExitFilter) can be combined on one
	/// cell, while states such as Fixture, Passage, MagicPot, Empty and NotUsed are compared as
	/// whole values throughout the class.
	/// </summary>
	[SerializeField]
	private BaseHoldState _baseState = BaseHoldState.None;

	//for Prefab
	public PackedSprite _floor;
	/// <summary>
	/// Parent transform for most pieces placed on the cell; the highlighted setter moves it in z to
	/// change draw order.
	/// </summary>
	public Transform _platform;

	/// <summary>
	/// Bit set of the sides that carry a wall. A wall between two cells may be stored on either of
	/// them, which is why hasWall checks both cells and MurgeWalls can move a bit from one to the
	/// other.
	/// </summary>
	[SerializeField]
	public BaseHoldWall _wall;

	[SerializeField]
	private Jewel _jewel;

	private Boss _boss;
	private Shild _shild;

	[SerializeField]
	private Transform _topAnchor;
	private PackedSprite _cakeArrow;
	[SerializeField]
	private PackedSprite _crack;

	/// <summary>
	/// Wormhole pair links. UpdateBaseHoldInfo fills oppositeEntrance for an exit by looking up the
	/// entrance with the same index, and sets the entrance's oppositeExit back to this cell.
	/// </summary>
	[SerializeField]
	private BaseHold _oppositeEntrance;
	[SerializeField]
	private BaseHold _oppositeExit;

	[SerializeField]
	private FixtureCategory _fixtureCategory = FixtureCategory.None;

	[SerializeField]
	private EntranceCategory _entranceCategory = EntranceCategory.None;
	[SerializeField]
	private ExitCategory _exitCategory = ExitCategory.None;
	/// <summary>
	/// Wormhole indices; -1 means the cell has no wormhole entrance or exit. The Equip and Init
	/// methods reset them to -1 whenever the cell stops being a wormhole.
	/// </summary>
	[SerializeField]
	private int _entranceIndex = -1;
	[SerializeField]
	private int _exitIndex = -1;

	[SerializeField]
	private UnityEngine.GameObject _ninjaPrefab;
	[SerializeField]
	private UnityEngine.GameObject _shildPrefab;

	/// <summary>
	/// Speed of the last jewel that passed through this cell on its way down. A jewel spawned or
	/// started into the cell takes it over so motion looks continuous, and it is set to 0 once a
	/// jewel comes to rest here.
	/// </summary>
	private float _beforeSpeed;

	private bool _highlighted;
	/// <summary>
	/// Width and height used by UpdateBaseHoldInfo to build the world-space clipping rectangle for
	/// jewels moving through this cell.
	/// </summary>
	public Vector2 _baseHoldSize;
	public Rect3D _baseHoldClippingRect3D;
	/// <summary>
	/// Chosen by UpdateBaseHoldInfo and applied to the jewel by UpdateClippingInfo: Hiding hides
	/// it, Clipping cuts a moving jewel to the rectangle, None draws it whole.
	/// </summary>
	public ClippingState _clippingState;
	public UnityEngine.GameObject _star;

	/// <summary>
	/// True when the cell carries edited content; Write returns nothing for a cell whose flag is
	/// false.
	/// </summary>
	[SerializeField]
	private bool _isFixed;
	/// <summary>
	/// Cells with this flag are picked last when chain men multiply or a gatpa chooses where to
	/// jump.
	/// </summary>
	[SerializeField]
	private bool _isPriorityLow;

	public int posX{ get{ return _posX; } }
	public int posY{ get{ return _posY; } }
	public bool isOdd{ get{ return _isOdd; } set{ _isOdd = value; } }
	public Jewel jewel{ get{ return _jewel; } set{ _jewel = value; } }
	public Boss boss{ get{ return _boss; } set{ _boss = value; } }
	public Shild shild{ get{ return _shild; } set{ _shild = value; } }
	public PackedSprite cakeArrow{ get{ return _cakeArrow; } }
	public BaseHoldState baseState{ get{ return _baseState; } set{ _baseState = value; } }
	public PackedSprite crack{ get{ return _crack; } }
	public EntranceCategory entranceCategory{ get{ return _entranceCategory; } set{ _entranceCategory = value; } }
	public ExitCategory exitCategory{ get{ return _exitCategory; } set{ _exitCategory = value; } }
	public int entranceIndex{ get{ return _entranceIndex; } set{ _entranceIndex = value; } }
	public int exitIndex{ get{ return _exitIndex; } set{ _exitIndex = value; } }
	public BaseHold oppositeEntrance{ get{ return _oppositeEntrance; } set{ _oppositeEntrance = value; } }
	public BaseHold oppositeExit{ get{ return _oppositeExit; } set{ _oppositeExit = value; } }
	public FixtureCategory fixtureCategory{ get{ return _fixtureCategory; } }
	public float beforeSpeed {
		get {
			return _beforeSpeed;
		}
		set {
			_beforeSpeed = value;
		}
	}
	

	/// <summary>
	/// While highlighted, the platform is pulled to z -100, in front of unlit cells at -5. The
	/// early return keeps repeated sets from touching the transform or the damage point again.
	/// </summary>
	public bool highlighted { 
		get { 
			return _highlighted; 
		} 

		set { 
			if( _highlighted == value ) {
				return;
			}
			
			_highlighted = value; 
			
			if( _highlighted ) {
				LPUtilities.SetLocalZPosition( _platform, -100.0f ); 
			}
			else {
				LPUtilities.SetLocalZPosition( _platform, -5.0f ); 
			}
			
			// A damage point on this cell mirrors the cell's highlight state.
			if( ContainObject( Fly.Indexer.DamagePoint ) ) {
				DamagePoint damagePoint = GetObject<DamagePoint>( Fly.Indexer.DamagePoint );
				if( damagePoint ) {
					damagePoint.Highlight( _highlighted );
				}
			}
		} 
	}

	/// <summary>
	/// Clearing the flag calls Unload, so assigning false wipes the cell's content and resets its
	/// state. Unload writes the field directly, because going through this setter would call Unload
	/// again.
	/// </summary>
	public bool isFixed{ 
		get{ 
			return _isFixed; 
		} 
		set { 
			_isFixed = value; 
			if( !_isFixed ) {
				Unload();
			}
		}
	}

	public bool isPriorityLow{ 
		get{ 
			return _isPriorityLow; 
		} 
		set {
			_isPriorityLow = value;
		}
	}

	private static SecInt _jellyCount;
	/// <summary>
	/// Static, so it is the total number of jelly layers over every cell on the board; it reads as
	/// 0 until the first assignment creates the backing value.
	/// </summary>
	public static int jellyCount { 
		get{ 
			return (_jellyCount!=null) ? ((int)_jellyCount) : 0;
		}

		set {
			if( _jellyCount==null ) {
				_jellyCount = new SecInt( 0 );
			}
			
			// Any decrease, whatever its size, adds exactly one to the history's iceBreakCount;
			// for example, going from 5 to 3 layers counts one break. Because this static setter
			// reaches _stage, that member is static and shared by all cells.
			if( ((int)_jellyCount) > value ) {
				_stage._history.iceBreakCount++;
			}

			_jellyCount = (SecInt)value;
			// Keeps the highest total seen so far; nothing in this class ever lowers it.
			maxJellyCount = Mathf.Max( (int)_jellyCount, maxJellyCount );
		}
	}

	public static int maxJellyCount;

	public bool momentAgoMakeHoney = false;

	/// <summary>
	/// Marks the cell fixed when it has any non-default state or fixture, a conveyor, jelly, a
	/// thief wall, or a jewel with a set category or equipment. Otherwise assigning false to
	/// isFixed runs Unload, and the cell falls back to its default layout.
	/// </summary>
	public void CheckWhetherEditedOrNot() {
		if( _baseState != BaseHoldState.None || _fixtureCategory != FixtureCategory.None ) {
			isFixed = true;
			return;
		}

		if( ContainObject( Fly.Indexer.Conveyor ) ) {
			isFixed = true;
			return;
		}

		if( ContainObject( Fly.Indexer.Jelly ) ) {
			isFixed = true;
			return;
		}

		if( ContainObject( Fly.Indexer.ThiefWall ) ) {
			isFixed = true;
			return;
		}

		if( jewel!=null ) {
			if( jewel.category != Category.None || jewel.equipment != Equipment.None ) {
				isFixed = true;
				return;
			}
		}
		
		isFixed = false;
	}


	/// <summary>
	/// Tears down the jewel, conveyor, hyper effect, thieves, every peripheral and any remaining
	/// child pieces before resetting the flags, so no piece outlives the reset. InitBaseHoldState
	/// then restores the default state for this cell's row and clears the walls and wormhole links.
	/// </summary>
	public void Unload() {
		UnloadJewel();
		DestroyConveyor();
		DestroyEquipEffect();
		RemoveAllThief();
		RemoveAllPeripherals();
		RemoveAllObject();

		_fixtureCategory = FixtureCategory.None;
		_clippingState = ClippingState.None;
		highlighted = false;
		_burstPartyTime = false;
		
		_isFixed = false;
		_isPriorityLow = false;
		
		_savedTrigger = Category.None;
		
		InitBaseHoldState();
	}

	/// <summary>
	/// A jewel on a pared fixture cell has its hyper combination effect turned off; on any other
	/// cell it is turned on.
	/// </summary>
	public void SetCombiEffectEnable() {
		if( !HasJewel() ) {
			return;
		}

		jewel.hyperXCombiEffEnable = !IsPared;
	}

	/// <summary>
	/// Applies _clippingState to the jewel; a cell without a jewel is left untouched.
	/// </summary>
	public void UpdateClippingInfo() {
		if( _jewel != null ) {
			switch( _clippingState ) {
			case ClippingState.Hiding :
				_jewel.Hide( true );
				_jewel.Unclip();
				break;
				
			case ClippingState.Clipping :
				_jewel.Hide( false );
				// While clipping, only a moving jewel is cut to the cell rectangle, so a jewel
				// travelling into or out of a passage or exit is trimmed at the edge, and a
				// resting one is drawn whole.
				if( jewel.isMoving ) {
					_jewel.Clip( _baseHoldClippingRect3D );
				}
				else {
					_jewel.Unclip();
				}
				break;
				
			case ClippingState.None :
				_jewel.Hide( false );
				_jewel.Unclip();
				break;

			default:
				_jewel.Hide( false );
				_jewel.Unclip();
				break;
			}
		}
	}

	public void MakeMagicGloveSelect() {
		// Only a cell holding a jewel and not in Fixture state can be picked with the glove.
		if( !isMovable ) {
			return;
		}
		
		// Select Rock
		
		highlighted = true;
		
		UnityEngine.GameObject o = (UnityEngine.GameObject)flyweights.Acquire( 57 );
		o.transform.position = transform.position + new Vector3( 0.0f, 0.0f, -145.0f );
		_stage.magicgloveArround.Add( o );
		
		// Select Arrounds
		
		BaseHold north = GetDirection( LPDirection.North );	//12시
		BaseHold south = GetDirection( LPDirection.South );	//6시
		BaseHold northeast = GetDirection( LPDirection.NorthEast ); //2시
		BaseHold northwest = GetDirection( LPDirection.NorthWest );	//10시
		BaseHold southeast = GetDirection( LPDirection.SouthEast ); //4시
		BaseHold southwest = GetDirection( LPDirection.SouthWest );	//8시
		
		// Each neighbour is highlighted and marked only when it is movable and no wall separates
		// it from this cell. The markers go into _stage.magicgloveArround alongside the centre
		// marker.
		if( north!=null && north.isMovable && !hasWall( north ) ) {
			north.highlighted = true;
			
			UnityEngine.GameObject obj = (UnityEngine.GameObject)flyweights.Acquire( 56 );
			// Each direction's marker gets its own z rotation: North -60, South 120, NorthEast
			// -120, NorthWest 0, SouthEast 180 and SouthWest 60 degrees.
			obj.transform.localEulerAngles = new Vector3( 0.0f, 0.0f, -60.0f );
			Vector3 p = north.transform.position;
			p.z = -140.0f;
			obj.transform.position = p;
			_stage.magicgloveArround.Add( obj );
			
			if( obj.GetComponent<Animation>() ) {
				obj.GetComponent<Animation>().Play();
			}
		}
		
		if( south!=null && south.isMovable && !hasWall( south ) ) {
			south.highlighted = true;
			
			UnityEngine.GameObject obj = (UnityEngine.GameObject)flyweights.Acquire( 56 );
			obj.transform.localEulerAngles = new Vector3( 0.0f, 0.0f, +120.0f );
			Vector3 p = south.transform.position;
			p.z = -140.0f;
			obj.transform.position = p;
			_stage.magicgloveArround.Add( obj );
			
			if( obj.GetComponent<Animation>() ) {
				obj.GetComponent<Animation>().Play();
			}
		}
		
		if( northeast!=null && northeast.isMovable && !hasWall( northeast ) ) {
			northeast.highlighted = true;
			
			UnityEngine.GameObject obj = (UnityEngine.GameObject)flyweights.Acquire( 56 );
			obj.transform.localEulerAngles = new Vector3( 0.0f, 0.0f, -120.0f );
			Vector3 p = northeast.transform.position;
			p.z = -140.0f;
			obj.transform.position = p;
			_stage.magicgloveArround.Add( obj );
			
			if( obj.GetComponent<Animation>() ) {
				obj.GetComponent<Animation>().Play();
			}
		}
		
		if( northwest!=null && northwest.isMovable && !hasWall( northwest ) ) {
			northwest.highlighted = true;
			
			UnityEngine.GameObject obj = (UnityEngine.GameObject)flyweights.Acquire( 56 );
			obj.transform.localEulerAngles = new Vector3( 0.0f, 0.0f, 0.0f );
			Vector3 p = northwest.transform.position;
			p.z = -140.0f;
			obj.transform.position = p;
			_stage.magicgloveArround.Add( obj );
			
			if( obj.GetComponent<Animation>() ) {
				obj.GetComponent<Animation>().Play();
			}
		}
		
		if( southeast!=null && southeast.isMovable && !hasWall( southeast ) ) {
			southeast.highlighted = true;
			
			UnityEngine.GameObject obj = (UnityEngine.GameObject)flyweights.Acquire( 56 );
			obj.transform.localEulerAngles = new Vector3( 0.0f, 0.0f, 180.0f );
			Vector3 p = southeast.transform.position;
			p.z = -140.0f;
			obj.transform.position = p;
			_stage.magicgloveArround.Add( obj );
			
			if( obj.GetComponent<Animation>() ) {
				obj.GetComponent<Animation>().Play();
			}
		}
		
		if( southwest!=null && southwest.isMovable && !hasWall( southwest ) ) {
			southwest.highlighted = true;
			
			UnityEngine.GameObject obj = (UnityEngine.GameObject)flyweights.Acquire( 56 );
			obj.transform.localEulerAngles = new Vector3( 0.0f, 0.0f, 60.0f );
			Vector3 p = southwest.transform.position;
			p.z = -140.0f;
			obj.transform.position = p;
			_stage.magicgloveArround.Add( obj );
			
			if( obj.GetComponent<Animation>() ) {
				obj.GetComponent<Animation>().Play();
			}
		}
	}

	public void MakeBoundary() {
		// Outlines the region of breakable cells. An edge piece is placed on every side whose
		// neighbour is off the board or not breakable, so a side shared by two breakable cells
		// gets none. All pieces are collected in _stage.boundary.
		if( !isBreakable ) {
			return;
		}
		
		BaseHold north = GetDirection( LPDirection.North );
		BaseHold south = GetDirection( LPDirection.South );
		BaseHold northeast = GetDirection( LPDirection.NorthEast );
		BaseHold northwest = GetDirection( LPDirection.NorthWest );
		BaseHold southeast = GetDirection( LPDirection.SouthEast );
		BaseHold southwest = GetDirection( LPDirection.SouthWest );
		
		if( north==null || !north.isBreakable ) {
			UnityEngine.GameObject obj = (UnityEngine.GameObject)flyweights.Acquire( 53 );
			obj.transform.localEulerAngles = new Vector3( 0.0f, 0.0f, 0.0f );
			// Offsets from the cell centre differ by side. North and South use one pooled piece
			// turned 0 or 180 degrees, NorthWest and SouthEast share another and NorthEast and
			// SouthWest a third, placed without rotation.
			obj.transform.position = transform.position + new Vector3( 0.0f, 32.0f, -145.0f );
			_stage.boundary.Add( obj );
		}
		
		if( northwest==null || !northwest.isBreakable ) {
			UnityEngine.GameObject obj = (UnityEngine.GameObject)flyweights.Acquire( 50 );
			obj.transform.position = transform.position + new Vector3( -38.0f, 32.0f, -145.0f );
			_stage.boundary.Add( obj );
		}
		
		if( northeast==null || !northeast.isBreakable ) {
			UnityEngine.GameObject obj = (UnityEngine.GameObject)flyweights.Acquire( 52 );
			obj.transform.position = transform.position + new Vector3( 42.0f, 28.0f, -145.0f );
			_stage.boundary.Add( obj );
		}
		
		if( southeast==null || !southeast.isBreakable ) {
			UnityEngine.GameObject obj = (UnityEngine.GameObject)flyweights.Acquire( 50 );
			obj.transform.position = transform.position + new Vector3( 42.0f, -26.0f, -145.0f );
			_stage.boundary.Add( obj );
		}
		
		if( southwest==null || !southwest.isBreakable ) {
			UnityEngine.GameObject obj = (UnityEngine.GameObject)flyweights.Acquire( 52 );
			obj.transform.position = transform.position + new Vector3( -39.0f, -31.0f, -145.0f );
			_stage.boundary.Add( obj );
		}
		
		if( south==null || !south.isBreakable ) {
			UnityEngine.GameObject obj = (UnityEngine.GameObject)flyweights.Acquire( 53 );
			obj.transform.localEulerAngles = new Vector3( 0.0f, 0.0f, 180.0f );
			obj.transform.position = transform.position + new Vector3( 0.0f, -32.0f, -145.0f );
			_stage.boundary.Add( obj );
		}
	}

	public void MurgeWalls( LPDirection dir ) {
		// Moves a wall that the neighbour in dir holds on its facing side onto this cell's side.
		// For example, for North: if the north neighbour has S set, S is cleared there and N is
		// set here. hasWall gives the same answer either way; only which cell draws the wall in
		// UpdateWall changes.
		BaseHold other = GetDirection( dir );

		BaseHoldWall a,b;
		switch( dir ) {
		case LPDirection.North :
			a = BaseHoldWall.N;
			b = BaseHoldWall.S;
			break;
			
		case LPDirection.NorthEast :
			a = BaseHoldWall.EN;
			b = BaseHoldWall.WS;
			break;
			
		case LPDirection.NorthWest :
			a = BaseHoldWall.WN;
			b = BaseHoldWall.ES;
			break;
			
		case LPDirection.South :
			a = BaseHoldWall.S;
			b = BaseHoldWall.N;
			break;
			
		case LPDirection.SouthEast :
			a = BaseHoldWall.ES;
			b = BaseHoldWall.WN;
			break;
			
		case LPDirection.SouthWest :
			a = BaseHoldWall.WS;
			b = BaseHoldWall.EN;
			break;
			
		// Any direction outside the six falls back to the North pair.
		default:
			a = BaseHoldWall.N;
			b = BaseHoldWall.S;
			break;
		}

		if( other != null && (other._wall & b) == b ) {
			// Subtracting the flag clears exactly that bit, because the guard has just proved it
			// is set.
			other._wall -= b;
			_wall |= a;
		}
	}

	public void UpdateWall() {
		// For each of the six wall bits, a set bit fetches the wall piece and pins it to the
		// platform origin, and a clear bit removes it. After the call the drawn walls match _wall.
		if( (_wall & BaseHoldWall.S) == BaseHoldWall.S ) {
			UnityEngine.GameObject o = GetObject( Fly.Indexer.Wall_S );
			o.transform.parent = _platform;
			o.transform.localPosition = Vector3.zero;
		}
		else {
			RemoveObject( Fly.Indexer.Wall_S );
		}

		if( (_wall & BaseHoldWall.N) == BaseHoldWall.N ) {
			UnityEngine.GameObject o = GetObject( Fly.Indexer.Wall_N );
			o.transform.parent = _platform;
			o.transform.localPosition = Vector3.zero;
		}
		else {
			RemoveObject( Fly.Indexer.Wall_N );
		}
		
		if( (_wall & BaseHoldWall.ES) == BaseHoldWall.ES ) {
			UnityEngine.GameObject o = GetObject( Fly.Indexer.Wall_ES );
			o.transform.parent = _platform;
			o.transform.localPosition = Vector3.zero;
		}
		else {
			RemoveObject( Fly.Indexer.Wall_ES );
		}
		
		if( (_wall & BaseHoldWall.EN) == BaseHoldWall.EN ) {
			UnityEngine.GameObject o = GetObject( Fly.Indexer.Wall_EN );
			o.transform.parent = _platform;
			o.transform.localPosition = Vector3.zero;
		}
		else {
			RemoveObject( Fly.Indexer.Wall_EN );
		}
		
		if( (_wall & BaseHoldWall.WS) == BaseHoldWall.WS ) {
			UnityEngine.GameObject o = GetObject( Fly.Indexer.Wall_WS );
			o.transform.parent = _platform;
			o.transform.localPosition = Vector3.zero;
		}
		else {
			RemoveObject( Fly.Indexer.Wall_WS );
		}
		
		if( (_wall & BaseHoldWall.WN) == BaseHoldWall.WN ) {
			UnityEngine.GameObject o = GetObject( Fly.Indexer.Wall_WN );
			o.transform.parent = _platform;
			o.transform.localPosition = Vector3.zero;
		}
		else {
			RemoveObject( Fly.Indexer.Wall_WN );
		}
	}

	public void UpdateBaseHoldInfo() {
		// Rebuilds the cell's visuals from its state. It removes entrance, exit, arrow and
		// generator pieces, redraws walls, picks a clipping mode and floor visibility, re-equips
		// entrance and exit pieces, builds the clipping rectangle and, for chain fixtures,
		// recomputes link directions. It reads the north neighbour's state, so results depend on
		// that cell already holding its final state.
		Vector2 size = _baseHoldSize;
		// Captured before any temporary shift. The passage and exit cases replace it with the
		// matrix taken while the cell is raised by 85.
		Matrix4x4 localToWorldMatrix = transform.localToWorldMatrix;

		DestroyEntranceHole();
		DestroyExitHole();
		DestroyCakeArrow();
		DestroyGenerator();

		UpdateWall();

		// Conveyor가 가장 우선된다

		if( ContainObject( Fly.Indexer.Conveyor ) ) {
			Conveyor conveyor = GetObject<Conveyor>( Fly.Indexer.Conveyor );
			conveyor.UpdateConveyor();

			// A conveyor cell is clipped when the cell above is an entrance, a passage or a magic
			// pot, since jewels drop in from there; otherwise it is drawn normally.
			BaseHold north = GetDirection( LPDirection.North );
			BaseHoldState baseState = north.baseState;

			if( (baseState & BaseHoldState.EntranceFilter) != BaseHoldState.None
			    || baseState == BaseHoldState.Passage
			    || baseState == BaseHoldState.MagicPot ) {
				_clippingState = ClippingState.Clipping;
			}
			else {
				_clippingState = ClippingState.None;
			}

			_floor.gameObject.SetActive( true );
		}
		else {	// Conveyor가 아닌 경우
			switch( _baseState ) {
			// Every entrance kind and NotUsed hide the jewel and the floor.
			case BaseHoldState.Entrance:
				_clippingState = ClippingState.Hiding;
				_floor.gameObject.SetActive( false );
				break;

			case BaseHoldState.BombEntrance:
				_clippingState = ClippingState.Hiding;
				_floor.gameObject.SetActive( false );
				break;

			case BaseHoldState.BaramEntrance:
				_clippingState = ClippingState.Hiding;
				_floor.gameObject.SetActive( false );
				break;

			case BaseHoldState.MisteryEntrance:
				_clippingState = ClippingState.Hiding;
				_floor.gameObject.SetActive( false );
				break;

			case BaseHoldState.ChameleonEntrance:
				_clippingState = ClippingState.Hiding;
				_floor.gameObject.SetActive( false );
				break;

			case BaseHoldState.NotUsed:
				_clippingState = ClippingState.Hiding;
				_floor.gameObject.SetActive( false );
				break;

			case BaseHoldState.WormholeEntrance:
				_clippingState = ClippingState.Hiding;
				_floor.gameObject.SetActive( false );
				break;

			case BaseHoldState.Normal:
			case BaseHoldState.Fixture:
			case BaseHoldState.MagicPot:
			case BaseHoldState.Empty:
			{
				// Ordinary cells clip when the cell above feeds jewels down into them (any
				// entrance, a passage or a magic pot). With no north neighbour, the clipping state
				// and floor are left as they were.
				BaseHold north = GetDirection( LPDirection.North );
				if( north != null ) {
					BaseHoldState baseState = north.baseState;

					if( (baseState & BaseHoldState.EntranceFilter) != BaseHoldState.None
					   || baseState == BaseHoldState.Passage
					   || baseState == BaseHoldState.MagicPot ) {
						_clippingState = ClippingState.Clipping;
					}
					else {
						_clippingState = ClippingState.None;
					}

					_floor.gameObject.SetActive( true );
				}
			}
				break;
				
			case BaseHoldState.Passage:
			{
				// A passage under another feeder hides its jewel. Otherwise the clip rectangle is
				// taken with the cell raised by 85, so jewels dropping into the passage are cut
				// one step above it. The transform is moved up and straight back only to sample
				// the matrix, leaving the cell where it was.
				BaseHold north = GetDirection( LPDirection.North );
				if( north != null ) {
					BaseHoldState baseState = north.baseState;
					
					if( (baseState & BaseHoldState.EntranceFilter) != BaseHoldState.None
					   || baseState == BaseHoldState.Passage
					   || baseState == BaseHoldState.MagicPot ) {
						_clippingState = ClippingState.Hiding;
					}
					else {
						transform.localPosition += new Vector3( 0.0f, +85.0f, 0.0f );
						localToWorldMatrix = transform.localToWorldMatrix;
						transform.localPosition += new Vector3( 0.0f, -85.0f, 0.0f );
						_clippingState = ClippingState.Clipping;
					}

					_floor.gameObject.SetActive( false );
				}
			}
				break;

			case BaseHoldState.CakeExit:
			case BaseHoldState.CombEC:
			case BaseHoldState.CombBC:
			case BaseHoldState.CombWC:
			case BaseHoldState.CombRC:
			case BaseHoldState.CombMC:
			case BaseHoldState.CombCC:
				// Cupcake exits and every combined state with a cupcake exit clip against the
				// raised rectangle and hide the floor.
				transform.localPosition += new Vector3( 0.0f, +85.0f, 0.0f );
				localToWorldMatrix = transform.localToWorldMatrix;
				transform.localPosition += new Vector3( 0.0f, -85.0f, 0.0f );
				_clippingState = ClippingState.Clipping;
				_floor.gameObject.SetActive( false );
				break;
				
			case BaseHoldState.WormholeExit:
			case BaseHoldState.CombEW:
			case BaseHoldState.CombBW:
			case BaseHoldState.CombWW:
			case BaseHoldState.CombRW:
			case BaseHoldState.CombMW:
			case BaseHoldState.CombCW:
				transform.localPosition += new Vector3( 0.0f, +85.0f, 0.0f );
				localToWorldMatrix = transform.localToWorldMatrix;
				transform.localPosition += new Vector3( 0.0f, -85.0f, 0.0f );
				_clippingState = ClippingState.Clipping;
				_floor.gameObject.SetActive( false );
				
				// Wormhole exits also link with the entrance that has the same index, setting
				// oppositeEntrance here and oppositeExit on the entrance.
				if( _exitIndex!=-1 ) {
					oppositeEntrance = _stage.GetWormHoleEntrance( _exitIndex );
					if( oppositeEntrance ) {
						oppositeEntrance.oppositeExit = this;
					}
				}
				break;
			}

			// Entrance
			switch( (_baseState & BaseHoldState.EntranceFilter) ) {
			case BaseHoldState.BombEntrance :
				EquipGenerator( Equipment.Bomb );
				break;
				
			case BaseHoldState.BaramEntrance :
				EquipGenerator( Equipment.Baram );
				break;
				
			case BaseHoldState.MisteryEntrance :
				EquipGenerator( Equipment.Mistery );
				break;
				
			case BaseHoldState.ChameleonEntrance :
				EquipGenerator( Equipment.Chameleon );
				break;
				
			case BaseHoldState.WormholeEntrance:
				EquipEntranceHole( _entranceIndex );
				break;
			}

			// Exit
			switch( (_baseState & BaseHoldState.ExitFilter) ) {
			case BaseHoldState.CakeExit :
				EquipCakeArrow();
				break;
				
			case BaseHoldState.WormholeExit :
				EquipExitHole( _exitIndex );
				break;
			}
		}
		
		if( _clippingState == ClippingState.Clipping ) {
			// The corners are the upper-left, upper-right and lower-left of a box of the cell's
			// size centred on it, in local units, and are then moved into world space. For
			// example, size (80, 70) gives (-40, 35), (40, 35) and (-40, -35) before the
			// transform.
			_baseHoldClippingRect3D.FromPoints(
				new Vector3( -size.x * 0.5f, +size.y * 0.5f ),
				new Vector3( +size.x * 0.5f, +size.y * 0.5f ),
				new Vector3( -size.x * 0.5f, -size.y * 0.5f )
			);
			
			_baseHoldClippingRect3D.MultFast( localToWorldMatrix );
		}

		// Extra

		if( _baseState == BaseHoldState.Fixture ) {

			// 체인락
			if( fixtureCategory == FixtureCategory.ChainLock ) {
				if( ContainObject( Fly.Indexer.ChainLock ) ) {
					// direction gets one bit for each neighbour holding a chain lock or big chain:
					// North 1, South 2, NorthWest 4, NorthEast 8, SouthWest 16, SouthEast 32. For
					// example, chains to the north and south-east give 1 | 32 = 33.
					int direction = 0;
					for( int i = (int)LPDirection.North; i <= (int)LPDirection.SouthWest; ++i ) {
						LPDirection d = (LPDirection)i;
						BaseHold neighbor = GetDirection( d );
						
						if( neighbor == null ) {
							continue;
						}

						if( neighbor.ContainObject( Fly.Indexer.ChainLock ) || neighbor.ContainObject( Fly.Indexer.BigChain ) ) {
							switch( d ) {
							case LPDirection.North:
								direction |= 1;
								break;
								
							case LPDirection.NorthEast:
								direction |= 8;
								break;
								
							case LPDirection.NorthWest:
								direction |= 4;
								break;
								
							case LPDirection.South:
								direction |= 2;
								break;
								
							case LPDirection.SouthEast:
								direction |= 32;
								break;
								
							case LPDirection.SouthWest:
								direction |= 16;
								break;
							}
						}
						
						// Written after each existing neighbour is checked, so the last write
						// carries the full mask.
						ChainLock chainLock = GetObject<ChainLock>( Fly.Indexer.ChainLock );
						
						if( chainLock ) {
							chainLock.direction = direction;
						}
					}
				}
			}
			// 빅 체인락
			else if( fixtureCategory == FixtureCategory.BigChain ) {
				if( ContainObject( Fly.Indexer.BigChain ) ) {
					// Same bit layout as for the chain lock; a big chain links to neighbouring
					// chain locks as well as other big chains.
					int direction = 0;
					for( int i = (int)LPDirection.North; i <= (int)LPDirection.SouthWest; ++i ) {
						LPDirection d = (LPDirection)i;
						BaseHold neighbor = GetDirection( d );
						
						if( neighbor == null ) {
							continue;
						}

						if( neighbor.ContainObject( Fly.Indexer.ChainLock ) || neighbor.ContainObject( Fly.Indexer.BigChain ) ) {
							switch( d ) {
							case LPDirection.North:
								direction |= 1;
								break;
								
							case LPDirection.NorthEast:
								direction |= 8;
								break;
								
							case LPDirection.NorthWest:
								direction |= 4;
								break;
								
							case LPDirection.South:
								direction |= 2;
								break;
								
							case LPDirection.SouthEast:
								direction |= 32;
								break;
								
							case LPDirection.SouthWest:
								direction |= 16;
								break;
							}
						}
						
						BigChain bigChain = GetObject<BigChain>( Fly.Indexer.BigChain );
						
						if( bigChain ) {
							bigChain.direction = direction;
						}
					}
				}
			}
		}

	}

	public void EquipCakeArrow() { 
		// Places the cake arrow at the top anchor and starts its animation.
		Animation cakearrow = GetObject<Animation>( Fly.Indexer.CakeArrow );
		if( cakearrow ) {
			cakearrow.transform.parent = _topAnchor;
			cakearrow.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
			
			cakearrow.Play( "Arrow" );
		}
	}
	
	public void DestroyCakeArrow() {
		RemoveObject( Fly.Indexer.CakeArrow );
	}

	public void EquipCakeArrowDeco() { 
		// The decoration is only added when the arrow itself is present.
		if( ContainObject( Fly.Indexer.CakeArrow ) ) {
			Animation cakearrowDeco = GetObject<Animation>( Fly.Indexer.CakeArrowDeco );
			if( cakearrowDeco ) {
				cakearrowDeco.transform.parent = _topAnchor;
				cakearrowDeco.transform.localPosition = new Vector3( 0.0f, 0.0f, 1.0f );
				
				cakearrowDeco.Play( "ef_rotate_01" );
			}
		}
	}
	
	public void DestroyCakeArrowDeco() {
		RemoveObject( Fly.Indexer.CakeArrowDeco );
	}

	public void EquipEntranceHole( int index ) {
		// The hole shows the wormhole index through its key and sits 43 units below the platform
		// centre.
		FrameSwitch entranceHole = GetObject<FrameSwitch>( Fly.Indexer.EntranceHole );
		if( entranceHole ) {
			entranceHole.transform.parent = _platform;
			entranceHole.transform.localPosition = new Vector3( 0.0f, -43.0f, 0.0f );
			entranceHole.key = index;
		}
	}
	
	public void DestroyEntranceHole() {
		RemoveObject( Fly.Indexer.EntranceHole );
	}

	public void EquipExitHole( int index ) {
		// The exit hole sits 39 units above the platform centre and shows the same index as its
		// paired entrance.
		FrameSwitch exitHole = GetObject<FrameSwitch>( Fly.Indexer.ExitHole );
		if( exitHole ) {
			exitHole.transform.parent = _platform;
			exitHole.transform.localPosition = new Vector3( 0.0f, 39.0f, 0.0f );
			exitHole.key = index;
		}
	}
	
	public void DestroyExitHole() {
		RemoveObject( Fly.Indexer.ExitHole );
	}

	public void EquipGenerator( Equipment equip ) {
		FrameSwitch generator = GetObject<FrameSwitch>( Fly.Indexer.Generator );
		if( generator ) {
			generator.transform.parent = _platform;
			generator.transform.localPosition = new Vector3( 0.0f, 0.0f, -26.0f );
			// The generator's key is chosen by equipment: Bomb 0, Chameleon 1, Mistery 2, Baram 3;
			// any other value shows 0.
			switch( equip ) {
			case Equipment.Bomb :
				generator.key = 0;
				break;
				
			case Equipment.Chameleon :
				generator.key = 1;
				break;
				
			case Equipment.Mistery :
				generator.key = 2;
				break;
				
			case Equipment.Baram :
				generator.key = 3;
				break;
				
			default:
				generator.key = 0;
				break;
			}
		}
	}

	public void DestroyGenerator() {
		RemoveObject( Fly.Indexer.Generator );
	}

	public BaseHold GetNextBottom() {
		// Finds the first cell below that can actually hold a jewel. Passages and magic pots are
		// skipped straight down, and a linked wormhole exit jumps to the cell south of its paired
		// entrance. An unlinked exit or any other cell ends the walk and is returned; null means
		// the walk left the board.
		BaseHold p = GetDirection( LPDirection.South );
		while( p ) {
			if( p.isWormHoldExit && p.oppositeEntrance ) {
				p = p.oppositeEntrance.GetDirection( LPDirection.South );
			}
			else if( p.isPassage || p.isMagicPot ) {
				p = p.GetDirection( LPDirection.South );
			}
			else {
				break;
			}
		}

		return p;
	}

	public BaseHold GetNextTop() {
		// Mirror of GetNextBottom going up: passages and pots are skipped and a linked wormhole
		// entrance jumps to the cell north of its paired exit.
		BaseHold p = GetDirection( LPDirection.North );
		while( p ) {
			if( p.isWormHoleEntrance && p.oppositeExit ) {
				p = p.oppositeExit.GetDirection( LPDirection.North );
			}
			else if( p.isPassage || p.isMagicPot ) {
				p = p.GetDirection( LPDirection.North );
			}
			else {
				break;
			}
		}

		return p;
	}

	public bool CanFall( Jewel j ) {
		// Asked of the cell below a jewel: whether j may move into it. A plane (NotUsed or
		// Fixture) never accepts, and an empty None-state cell open to the north always does. With
		// no wall on top, a cupcake exit takes only cupcakes and only while empty. Passages, pots
		// and linked wormhole exits defer to the cell they finally deliver into, which must be
		// enterable, or be a cake exit for a cupcake.
		bool result = false;

		if( isPlane ) {
			result = false;
		}
		else if( isEnterable( LPDirection.North ) ) {
			result = true;
		}
		else if( !hasWall( LPDirection.North ) ) {
			if( isCupCakeExit ) {
				if( j.IsCupCake && !HasJewel() ) {
					result = true;
				}
			}
			else if( isPassage || isMagicPot ) {
				BaseHold own = GetNextBottom();

				if( own ) {
					if( own.isEnterable( LPDirection.North ) || ( j.IsCupCake && (own.baseState & BaseHoldState.CakeExit) == BaseHoldState.CakeExit ) ) {
						result = true;
					}
				}
			}
			else if( isWormHoldExit && oppositeEntrance ) {
				BaseHold own = oppositeEntrance.GetNextBottom();
				
				if( own ) {
					if( own.isEnterable( LPDirection.North ) || ( j.IsCupCake && (own.baseState & BaseHoldState.CakeExit) == BaseHoldState.CakeExit ) ) {
						result = true;
					}
				}
			}
		}

		return result;
	}

	public LPDirection CanSlide() {
		// Picks a diagonal direction for a resting jewel, or None.
		LPDirection result = LPDirection.None;

		if( isEntrance ) {
			result = CheckCanSlide();
		}
		else {
			BaseHold north = GetDirection( LPDirection.North );
			if( north == null ) {
				return LPDirection.None;	// Random Jewel Entrance에 대해서만 None처리
			}

			// With nothing above to refill this cell, either diagonal may be tried in random
			// order.
			if( north.isEntrance || !north.HasJewel() ) {
				result = CheckCanSlide();
			}
			else {
				// With a jewel above, a diagonal is tried only on a side whose upper neighbour
				// cannot refill the target: it is empty and walled on its three upper sides,
				// closed to the south, a wormhole entrance, or a passage or pot walled on top. A
				// north cell closed to the south allows both sides. South-east is tried first
				// here, so it wins when both qualify.
				BaseHold ne = GetDirection( LPDirection.NorthEast );
				BaseHold nw = GetDirection( LPDirection.NorthWest );

				if( (ne!=null && ((!ne.HasJewel() && ne.hasWall( LPDirection.North ) && ne.hasWall( LPDirection.NorthEast ) && ne.hasWall( LPDirection.NorthWest )) || ne.isClosed( LPDirection.South ) || ne.isWormHoleEntrance
				                 || ((ne.isPassage || ne.isMagicPot) && ne.hasWall( LPDirection.North )))) || north.isClosed( LPDirection.South ) ) {
					if( CheckCanSlide( LPDirection.SouthEast ) ) {
						result = LPDirection.SouthEast;
					}
				}

				if( result == LPDirection.None
				   && ((nw!=null && ((!nw.HasJewel() && nw.hasWall( LPDirection.North ) && nw.hasWall( LPDirection.NorthEast ) && nw.hasWall( LPDirection.NorthWest )) || nw.isClosed( LPDirection.South ) || nw.isWormHoleEntrance
				                 || ((nw.isPassage || nw.isMagicPot) && nw.hasWall( LPDirection.North )))) || north.isClosed( LPDirection.South )) ) {
					if( CheckCanSlide( LPDirection.SouthWest ) ) {
						result = LPDirection.SouthWest;
					}
				}
			}
		}

		return result;
	}

	public bool Arrived( Jewel j ) {
		// Called when a jewel reaches this cell's centre. Returns true when the jewel stays here
		// or is consumed by a cupcake exit, passage, pot or wormhole exit, and false when it was
		// handed on to the cell below and keeps falling.
		bool result = true;

		BaseHold south = GetDirection( LPDirection.South );
		
		if( j.IsCupCake && isCupCakeExit  ) {
			j.EnterCupCake( this );
			result = true;
		}
		else if( isPassage || isMagicPot || isWormHoldExit ) {
			// A jewel falling into a passage, pot or wormhole exit is only the visible half of a
			// transfer: its copy was created at the destination when it entered, so the original
			// is unloaded here.
			j.Unload();
			result = true;
		}
		else {
			// Hands the jewel to the cell below only when that cell can hold it; the cases below
			// handle exits, passages, pots and wormholes under this cell.
			if( south.isEnterable( LPDirection.North ) ) {
				south.PushJewel( j );
				j.Falling();

				result = false;
			}
			else if( !south.hasWall( LPDirection.North ) ) {
				if( j.IsCupCake && south.isCupCakeExit && !south.HasJewel() ) {
					south.PushJewel( j );
					j.Falling();
					
					result = false;
				}
				else if( south.isPassage ) {
					// The jewel is pushed into the passage to fall out of sight, and at once a
					// copy is created at the cell the passage delivers into. It copies j's state
					// so both move together.
					BaseHold own = south.GetNextBottom();
					
					if( own ) {
						if( own.isEnterable( LPDirection.North )
						   || ( j.IsCupCake && (own.baseState & BaseHoldState.CakeExit) == BaseHoldState.CakeExit )) {

							south.PushJewel( j );
							j.Falling();
							
							own.AddRandomJewel();
							
							Jewel newJewel = own.jewel;
							newJewel.CopyJewelState( j );
							newJewel.Falling();
							own.UpdateClippingInfo();
							
							result = false;
						}
					}
				}
				else if( south.isMagicPot ) {
					// Works like the passage case, but the jewel sinks with HoleIn and the copy
					// rises with HoleOut. Outside party time, the pot first applies SoakInMagicPot
					// to the copy.
					BaseHold own = south.GetNextBottom();
					
					if( own ) {
						if( own.isEnterable( LPDirection.North )
						   || ( j.IsCupCake && (own.baseState & BaseHoldState.CakeExit) == BaseHoldState.CakeExit )) {
							south.PushJewel( j );
							j.HoleIn();
							
							own.AddRandomJewel();
							
							Jewel newJewel = own.jewel;
							newJewel.CopyJewelState( j );
							if( !_stage.isPartyTime ) {
								south.SoakInMagicPot( newJewel );
							}
							newJewel.HoleOut();
							own.UpdateClippingInfo();
							
							result = false;
						}
					}
				}
				else if( south.isWormHoldExit ) {
					// The copy appears under the paired entrance rather than straight below. It is
					// created with Category.None and then copies j's state.
					BaseHold own = south.oppositeEntrance;
					
					if( own ) {
						BaseHold ownBottom = own.GetNextBottom();

						if( ownBottom ) {
							if( ownBottom.isEnterable( LPDirection.North )
							   || ( j.IsCupCake && (ownBottom.baseState & BaseHoldState.CakeExit) == BaseHoldState.CakeExit )) {

								south.PushJewel( j );
								j.HoleIn();
								
								ownBottom.AddJewel( Category.None );
								
								Jewel newJewel = ownBottom.jewel;
								newJewel.CopyJewelState( j );
								newJewel.HoleOut();
								ownBottom.UpdateClippingInfo();
								
								result = false;
							}
						}
					}
				}
				else {
					// A jewel that cannot move on is snapped to this cell's centre.
					j.transform.localPosition = Vector3.zero;
				}
			}
			else {
				j.transform.localPosition = Vector3.zero;
			}
		}

		return result;
	}

	public bool CheckCanSlide( LPDirection direct ) {
		// A slide toward direct needs the neighbour there to accept from the opposite side. The
		// column above that neighbour must also be unable to refill it first. The walk climbs with
		// GetNextTop: a cell closed to the south or leaving the board means no refill (true), a
		// jewel on the way means one will drop in (false), and reaching a spawning entrance also
		// means false.
		BaseHold neighbor = GetDirection( direct );
		if( neighbor && neighbor.isEnterable( Jewel.GetOpponent( direct ) ) ) {
			while( !neighbor.isNormalEntrance ) {
				if( neighbor.isClosed( LPDirection.South ) ) {
					return true;
				}
				
				if( neighbor.HasJewel() ) {
					return false;
				}
				
				neighbor = neighbor.GetNextTop();
				if( !neighbor ) {
					return true;
				}
			}
		}

		return false;
	}

	public LPDirection CheckCanSlide() {
		LPDirection ld = LPDirection.None;
		LPDirection rd = LPDirection.None;

		// Random.Range with ints never returns the upper bound, so the result is 0 or 1 and each
		// diagonal is tried first half the time.
		if( Random.Range( 0, 2 ) == 0 ) {
			ld = LPDirection.SouthEast;
			rd = LPDirection.SouthWest;
		}
		else {
			rd = LPDirection.SouthEast;
			ld = LPDirection.SouthWest;
		}
		
		if( CheckCanSlide( ld ) ) {
			return ld;
		}
		else if( CheckCanSlide( rd ) ) {
			return rd;
		}

		return LPDirection.None;
	}

	public int updateMove( float tick ) {
		// Advances this cell by one time step. Returns 1 while something here is moving or was
		// just spawned, and 0 when the cell has settled or its jewel left the board.
		int c = 0;

		if( isNormalEntrance ) {
			// A spawning entrance feeds the first real cell below it, reached through passages and
			// wormholes, whenever that cell is empty.
			BaseHold bothold = GetNextBottom();

			if( bothold && bothold.isEnterable( LPDirection.North ) ) {
				// Walks back up from the target through linked wormholes and passages to find what
				// sits directly over it. A magic pot there makes the new jewel rise out of the pot
				// instead of falling.
				BaseHold northHold = bothold.GetDirection( LPDirection.North );
				while( northHold && northHold != this ) {
					if( northHold.isWormHoleEntrance && northHold.oppositeExit ) {
						northHold = northHold.oppositeExit.GetDirection( LPDirection.North );
					}
					else if( northHold.isPassage ) {
						northHold = northHold.GetDirection( LPDirection.North );
					}
					else {
						break;
					}
				}

				bothold.AddRandomJewel();
				bothold.jewel.EquipRandom( this );

				// Starts the jewel at the entrance's position, expressed as an offset from its new
				// cell, so it visibly travels the gap.
				bothold.jewel.transform.localPosition = transform.position - bothold.transform.position;
				if( northHold && northHold.isMagicPot ) {
					if( !_stage.isPartyTime ) {
						northHold.SoakInMagicPot( bothold.jewel );
					}
					bothold.jewel.HoleOut();
				}
				else {
					bothold.jewel.Falling();
				}
				// The new jewel keeps the speed of the jewel that last passed through its cell.
				bothold.jewel.speed = bothold.beforeSpeed;

				c = 1;
				bothold.UpdateClippingInfo();
			}
		}

		if( jewel!=null ) {
			// A jewel already set to explode is left alone but still counts as activity.
			if( jewel.isAlreadyBang ) {
				return 1;
			}

			Jewel j = jewel;
			
			switch( j.movement ) {
			case Movement.None:
				j.Stop();
				
				BaseHold south = GetDirection( LPDirection.South );
				
				// This path reads south without a null check, so it relies on the cell having a
				// neighbour below.
				if( south.CanFall( j ) ) {
					if( isEntrance ) {
						// A jewel leaving an entrance takes the speed recorded on the cell it
						// enters.
						j.speed = south.beforeSpeed;
					}

					j.Falling();
					c = 1;
				}
				else {
					LPDirection dir = CanSlide();
					
					if( dir != LPDirection.None ) {
						if( isEntrance ) {
							j.speed = south.beforeSpeed;
						}

						j.Sliding( dir );
						c = 1;
					}
				}

				break;
				
			case Movement.Falling:
			case Movement.HoleIn:
			case Movement.HoleOut:
				float speed = j.UpdateSpeed( tick );

				// d is the distance travelled this step; GetDelta returns the jewel's new offset
				// from its cell after moving d.
				float d = speed * tick;
				Vector3 delta = j.GetDelta( d );

				if( j.movement == Movement.HoleIn ) {
					// The scale follows height: sinking into a hole shrinks from 1 toward 0.5, and
					// rising out grows back. For example, HoleIn at y 79 gives scale 1, and at y
					// 20 gives 20/79 ≈ 0.25, which is clamped to 0.5.
					float hi = j.transform.localPosition.y / 79.0f;
					hi = Mathf.Clamp( hi, 0.5f, 1.0f );
					j.transform.localScale = Vector3.one * hi;
				}
				else if( j.movement == Movement.HoleOut ) {
					float ho = 1.0f - j.transform.localPosition.y / 79.0f;
					ho = Mathf.Clamp( ho, 0.5f, 1.0f );
					j.transform.localScale = Vector3.one * ho;
				}

				c = 1;

				// At 0.1 or less the jewel has reached the centre. Scale is reset and Arrived
				// decides whether it goes on down, slides, or stops.
				if( delta.y <= 0.1 ) {
					j.transform.localScale = Vector3.one;

					bool arrived = Arrived( j );
					
					if( j.basehold == null ) {
						//update에서 jewel.unload를 호출해서 null 될 수 있음 참조해야함

						return 0;
					}

					// Handed on: the offset is recomputed against the new cell, and this cell
					// remembers the speed for the next arrival.
					if( !arrived ) {
						beforeSpeed = j.speed;
						delta = j.GetDelta( d );
					}
					else {
						// Stayed: a diagonal slide is tried from here. Failing that, the jewel
						// rests, the speed memory drops to 0 and this cell reports 0.
						LPDirection dir = CheckCanSlide();
						
						if( dir != LPDirection.None ) {
							beforeSpeed = j.speed;
							
							BaseHold southern = GetDirection( dir );
							southern.PushJewel( j );
							j.Sliding( dir );
							delta = j.GetDelta( d );
						}
						else {
							beforeSpeed = 0.0f;

							j.Arrived();
							delta = Vector3.zero;
							c = 0;
						}
					}
				}

				j.transform.localPosition = delta;

				// j.basehold is used rather than this, because Arrived may have moved the jewel to
				// another cell.
				if( j.moveDirection == LPDirection.South ) {
					j.basehold.UpdateClippingInfo();
				}
				else {
					j.Unclip();
				}
				
				break;
			}
		}

		return c;
	}

	public void SetXY( int x, int y ) {
		_posX = x;
		_posY = y;
	}

	public bool IsHyper {
		get {
			// Falls back to false, Normal or None when the cell has no jewel.
			return jewel?jewel.IsHyper:false;
		}
	}

	public bool IsNormal {
		get {
			return jewel != null && jewel.equipment == Equipment.None;
		}
	}

	public bool IsBaram {
		get {
			return jewel != null && jewel.equipment == Equipment.Baram;
		}
	}

	public Category category {
		get {
			return jewel?jewel.category:Category.None;
		}
	}

	public HyperCategory hyperCategory {
		get {
			return jewel?jewel.hyperCategory:HyperCategory.Normal;
		}
	}

	public bool isMap {
		get {
			// Cells that line collection picks up: plain cells and fixtures, not entrances, exits,
			// passages, pots, Empty or NotUsed.
			return _baseState == BaseHoldState.None || _baseState == BaseHoldState.Fixture;
		}
	}
	
	public bool isNotFullFrozen {
		get {
			// True only for a snowflake fixture whose piece is present and not yet fully frozen.
			if( _fixtureCategory != FixtureCategory.SnowFlake ) {
				return false;
			}
			
			if( !ContainObject( Fly.Indexer.SnowFlake ) ) {
				return false;
			}
			
			SnowFlake snowFlake = GetObject<SnowFlake>( Fly.Indexer.SnowFlake );
			return snowFlake != null ? !snowFlake.isFullFrozen : false;
		}
	}
	


	public bool isMatchable {
		get {
			// Plain cells, plus fixtures a match can still reach through: chains, normal paks and
			// snowflakes that are not fully frozen.
			return _baseState == BaseHoldState.None || ( _baseState == BaseHoldState.Fixture && (_fixtureCategory == FixtureCategory.Chain || _fixtureCategory == FixtureCategory.NormalPak ||  isNotFullFrozen ));
		}
	}

	public bool isPlane {
		get {
			// Cells a jewel can never fall into.
			return _baseState == BaseHoldState.NotUsed || _baseState == BaseHoldState.Fixture;
		}
	}

	public bool hasWall( LPDirection direction ) {
		// A wall between two cells counts whether it is stored on this cell's side or on the
		// neighbour's facing side. Directions outside the six report no wall.
		bool r = false;

		BaseHold neighbor = GetDirection( direction );

		switch( direction ) {
			case LPDirection.North :
				r = (_wall & BaseHoldWall.N) == BaseHoldWall.N || (neighbor != null && (neighbor._wall & BaseHoldWall.S) == BaseHoldWall.S);
			break;
			
			case LPDirection.NorthEast :
				r = (_wall & BaseHoldWall.EN) == BaseHoldWall.EN || (neighbor != null && (neighbor._wall & BaseHoldWall.WS) == BaseHoldWall.WS);
			break;
			
			case LPDirection.NorthWest :
				r = (_wall & BaseHoldWall.WN) == BaseHoldWall.WN || (neighbor != null && (neighbor._wall & BaseHoldWall.ES) == BaseHoldWall.ES);
			break;
			
			case LPDirection.South :
				r = (_wall & BaseHoldWall.S) == BaseHoldWall.S || (neighbor != null && (neighbor._wall & BaseHoldWall.N) == BaseHoldWall.N);
			break;
			
			case LPDirection.SouthEast :
				r = (_wall & BaseHoldWall.ES) == BaseHoldWall.ES || (neighbor != null && (neighbor._wall & BaseHoldWall.WN) == BaseHoldWall.WN);
			break;
			
			case LPDirection.SouthWest :
				r = (_wall & BaseHoldWall.WS) == BaseHoldWall.WS || (neighbor != null && (neighbor._wall & BaseHoldWall.EN) == BaseHoldWall.EN);
			break;
		}

		return r;
	}

	public bool hasWall( BaseHold other ) {
		// Finds the direction that leads to other by trying all six; the last match wins, and a
		// cell that is not a neighbour gives false.
		LPDirection d = LPDirection.None;
		for( LPDirection i = LPDirection.North; i <= LPDirection.SouthWest; ++i ) {
			if( GetDirection( i ) == other ) {
				d = i;
			}
		}

		return ( d != LPDirection.None ) ? hasWall( d ) : false;
	}

	public bool isClosed( LPDirection direction ) {
		// Closed means nothing comes through on that side: NotUsed, Fixture, a pure cake or
		// wormhole exit, or a wall. Combined entrance-and-exit states are compared as whole
		// values, so they count as open unless walled.
		return _baseState == BaseHoldState.NotUsed 
				|| _baseState == BaseHoldState.Fixture
				|| _baseState == BaseHoldState.CakeExit
				|| _baseState == BaseHoldState.WormholeExit
				|| hasWall( direction );
	}
	
	public bool isCupCakeExit {
		get {
			return (_baseState & BaseHoldState.CakeExit) == BaseHoldState.CakeExit;
		}

	}

	public bool isEnterable( LPDirection direction ) {
		// Only an empty plain (None) cell with no wall on that side accepts a jewel; entrances,
		// exits, passages and fixtures never do.
		return _baseState == BaseHoldState.None && jewel == null && !hasWall( direction );
	}
	
	public bool isSwapable {
		get {
			return _baseState == BaseHoldState.None && jewel != null;
		}
	}
	
	public bool isPassage {
		get {
			return _baseState == BaseHoldState.Passage;
		}
	}
	
	public bool isMagicPot {
		get {
			return _baseState == BaseHoldState.MagicPot;
		}
	}
	
	public bool isEntrance {
		get {
			return (_baseState & BaseHoldState.EntranceFilter) != BaseHoldState.None;
		}
	}
	
	public bool isNormalEntrance {
		// Entrances that spawn jewels: plain, bomb, baram, mistery and chameleon. Wormhole
		// entrances are not included, since they only pass jewels through.
		get {
			return (_baseState & BaseHoldState.Entrance) == BaseHoldState.Entrance
			|| (_baseState & BaseHoldState.BombEntrance) == BaseHoldState.BombEntrance
			|| (_baseState & BaseHoldState.BaramEntrance) == BaseHoldState.BaramEntrance
			|| (_baseState & BaseHoldState.MisteryEntrance) == BaseHoldState.MisteryEntrance
			|| (_baseState & BaseHoldState.ChameleonEntrance) == BaseHoldState.ChameleonEntrance;
		}
	}

	public bool isWormHoleEntrance {
		get {
			return (_baseState & BaseHoldState.WormholeEntrance) == BaseHoldState.WormholeEntrance;
		}
	}

	public bool isWormHoldExit {
		get {
			return (_baseState & BaseHoldState.WormholeExit) == BaseHoldState.WormholeExit;
		}
	}

	public bool isConveyor {
		get {
			// A conveyor with both ends set is a middle segment. prev None marks the start of a
			// belt, next None its end, and isConveyorEnd is true for either.
			if( !ContainObject( Fly.Indexer.Conveyor ) ) {
				return false;
			}

			Conveyor cov = GetObject<Conveyor>( Fly.Indexer.Conveyor );
			if( cov != null ) {
				if( cov.prev!=LPDirection.None && cov.next!=LPDirection.None ) {
					return true;
				}
				else {
					return false;
				}
			}
			else {
				return false;
			}
		}
	}

	public bool isConveyorEntrance {
		get {
			if( !ContainObject( Fly.Indexer.Conveyor ) ) {
				return false;
			}

			Conveyor cov = GetObject<Conveyor>( Fly.Indexer.Conveyor );
			if( cov != null ) {
				if( cov.prev==LPDirection.None ) {
					return true;
				}
				else {
					return false;
				}
			}
			else {
				return false;
			}
		}
	}

	public bool isConveyorExit {
		get {
			if( !ContainObject( Fly.Indexer.Conveyor ) ) {
				return false;
			}


			Conveyor cov = GetObject<Conveyor>( Fly.Indexer.Conveyor );
			if( cov != null ) {
				if( cov.next==LPDirection.None ) {
					return true;
				}
				else {
					return false;
				}
			}
			else {
				return false;
			}
		}
	}

	public bool isConveyorEnd {
		get {
			if( !ContainObject( Fly.Indexer.Conveyor ) ) {
				return false;
			}
			
			
			Conveyor cov = GetObject<Conveyor>( Fly.Indexer.Conveyor );
			if( cov != null ) {
				if( cov.prev==LPDirection.None || cov.next==LPDirection.None ) {
					return true;
				}
				else {
					return false;
				}
			}
			else {
				return false;
			}
		}
	}

	public bool isMovable {
		get {
			// Any non-fixture cell holding a jewel, including entrances and exits in their
			// combined flag states.
			return _baseState != BaseHoldState.Fixture && jewel != null;
		}
	}

	public bool isBreakable {
		get {
			// True for most fixtures (not honey pots, chain locks or big chains), for any
			// non-cupcake jewel, and for cells under jelly or a thief wall. MakeBoundary outlines
			// the cells this returns true for.
			return (_baseState == BaseHoldState.Fixture && _fixtureCategory != FixtureCategory.HoneyPot && _fixtureCategory != FixtureCategory.ChainLock && _fixtureCategory != FixtureCategory.BigChain )
				|| (jewel!=null && !jewel.IsCupCake) || ContainObject( Fly.Indexer.Jelly ) || ContainObject( Fly.Indexer.ThiefWall );
		}
	}

	public bool isChangeable {
		get {
			return isMovable && jewel != null && jewel.isChangeable;
		}
	}

	public bool isRainbow {
		get {
			return jewel != null && jewel.hyperCategory == HyperCategory.I;
		}
	}
	
	public bool isSnowFlakeTarget { 
		get { 
			return _baseState == BaseHoldState.None && jewel != null && !jewel.IsCupCake; 
		} 
	}

	/// STONE ///
	public Stone EquipStone() {
		// The first call places a stone with durability 1, drops any jewel and makes the cell a
		// Stone fixture; each later call only adds one to durability. Returns null when no stone
		// piece is supplied.
		bool contained = ContainObject( Fly.Indexer.Stone );

		Stone stone = GetObject<Stone>( Fly.Indexer.Stone );
		if( stone ) {
			if( !contained ) {
				stone.transform.parent = _platform;
				stone.transform.localPosition = new Vector3( 0.0f, 0.0f, -25.0f );

				stone.durability = 1;

				if( HasJewel() ) {
					UnloadJewel();
				}

				baseState = BaseHoldState.Fixture;
				_fixtureCategory = FixtureCategory.Stone;
			}
			else {
				stone.durability++;
			}

			return stone;
		}

		return null;
	}

	public void RemoveStone( bool isimmediately = false ) {
		// Takes one durability, or all of it with isimmediately, and plays the break animation for
		// what is left. At zero it records the fixture in history and destroys the stone.
		if( !ContainObject( Fly.Indexer.Stone ) ) {
			return;
		}

		Stone stone = GetObject<Stone>( Fly.Indexer.Stone );

		if( stone ) {
			if( !isimmediately ) {
				if( stone.durability > 0 ) {
					--stone.durability;
				}
			}
			else {
				stone.durability = 0;
			}

			Fly.Indexer index = Fly.Indexer.BreakStoneA;
			// Remaining durability 0 to 4 picks animations A to E; any other value keeps A.
			switch( stone.durability ) {
			case 0:
				index = Fly.Indexer.BreakStoneA;
				break;
				
			case 1:
				index = Fly.Indexer.BreakStoneB;
				break;
				
			case 2:
				index = Fly.Indexer.BreakStoneC;
				break;
				
			case 3:
				index = Fly.Indexer.BreakStoneD;
				break;
				
			case 4:
				index = Fly.Indexer.BreakStoneE;
				break;
			}
			
			PackedSprite breakStone = GetObject<PackedSprite>( index );

			if( breakStone ) {
				Vector3 p = transform.position;
				p.z -= 50.0f; // 마법장갑이 날아다니는것보다 위로
				breakStone.transform.position = p;
				((AutoSpriteBase)breakStone).PlayAnim( 0 );
				// The completion callback removes its own sprite and clears the delegate, so a
				// reused sprite is not called back again.
				breakStone.SetAnimCompleteDelegate( (anim)=>{
					breakStone.SetAnimCompleteDelegate( null );
					RemoveObject( index );
					breakStone = null;
				} );
			}

			if( stone.durability != 0 ) {
				return;
			}

			_stage._history.AddHistory( _fixtureCategory );

			DestroyStone();
		}
	}

	public void DestroyStone() {
		// Returns the cell to a Normal, fixture-free state; nothing happens when no stone is
		// present.
		if( !ContainObject( Fly.Indexer.Stone ) ) {
			return;
		}

		RemoveObject( Fly.Indexer.Stone );
		baseState = BaseHoldState.Normal;
		_fixtureCategory = FixtureCategory.None;
	}



	/// EGG ///
	public void EquipEgg( Egg.EGG_CATEGORY category ) {
		// Eggs always displace the jewel. The egg is drawn at depth -25 on the platform and its
		// look is set by category.
		if( HasJewel() ) {
			UnloadJewel();
		}

		Egg egg = GetObject<Egg>( Fly.Indexer.Egg );
		if( egg ) {
			egg.transform.parent = _platform;
			egg.transform.localPosition = new Vector3( 0.0f, 0.0f, -25.0f );

			egg.SetEgg( category );

			baseState = BaseHoldState.Fixture;
			_fixtureCategory = FixtureCategory.Egg;
		}
	}

	public void RemoveEgg( bool isimmediately = false  ) {
		// Takes one durability, or all with isimmediately. It plays a crack sound and animation
		// chosen by the durability left; at zero it sends the escape animation, credits the
		// scoreboard and destroys the egg.
		if( !ContainObject( Fly.Indexer.Egg ) ) {
			return;
		}
		
		Egg egg = GetObject<Egg>( Fly.Indexer.Egg );

		if( !isimmediately ) {
			if( egg.durability > 0 ) {
				--egg.durability;
			}
		}
		else {
			egg.durability = 0;
		}

		PackedSprite breakEgg = GetObject<PackedSprite>( Fly.Indexer.BreakEgg );
		
		if( breakEgg ) {
			Vector3 p = transform.position;
			p.z -= 50.0f; // 마법장갑이 날아다니는것보다 위로
			breakEgg.transform.position = p;
			
			// Durability left picks the sound: 2 uses sound A, 1 sound B, 0 sound C; the final
			// break is also turned 180 degrees, and the completion callback turns it back.
			switch( egg.durability ) {
			case 0:
				Speaker.instance.Play( SoundTags.IG_FX_EGG_BREAK_C );
				breakEgg.transform.localEulerAngles = new Vector3( 0.0f, 0.0f, 180.0f );
				break;
				
			case 1:
				Speaker.instance.Play( SoundTags.IG_FX_EGG_BREAK_B );
				break;
				
			case 2:
				Speaker.instance.Play( SoundTags.IG_FX_EGG_BREAK_A );
				break;
			}

			breakEgg.PlayAnim( (int)egg.category );

			breakEgg.SetAnimCompleteDelegate( (anim)=>{
				breakEgg.transform.localEulerAngles = Vector3.zero;
				breakEgg.SetAnimCompleteDelegate( null );
				breakEgg = null;

				RemoveObject( Fly.Indexer.BreakEgg );
			} );
		}

		if( egg.durability != 0 ) {
			// A damaged egg only plays its break animation and stays.
			egg.AnimBreak();
			return;
		}

		_stage._history.AddHistory( _fixtureCategory );

		// An escape flight already running keeps its slot, so only one escape animation plays per
		// cell at a time.
		if( !ContainObject( Fly.Indexer.Escape ) ) {
			StartCoroutine( _animEscape( (int)egg.category ) );
		}

		if( Scoreboard.instance ) {
			Scoreboard.instance.Achieve( (int)egg.category, 0 );
		}

		DestroyEgg();
	}

	private IEnumerator _animEscape( int index ) {
		// Plays the escape animation, then flies the egg toward the egg goal and fades it out
		// before removing it.
		Speaker.instance.Play( SoundTags.IG_FX_EGG_RELEASE );

		GameObject escapeEgg = GetObject( Fly.Indexer.Escape );

		Vector3 p = transform.position;
		p.z -= 45.0f;
		escapeEgg.transform.position = p;

		PackedSprite sprite = escapeEgg.GetComponentInChildren<PackedSprite>();
		sprite.SetFrame( index, 0 );
		sprite.color.a = 1.0f;

		Animation ani = escapeEgg.GetComponentInChildren<Animation>();
		if( ani != null ) {
			ani.Play( "EggEscape" );
			yield return new WaitForSeconds( ani[ "EggEscape" ].length );
		}

		Vector3 dest = GameUIControl.instance.background.GetGoalPosition( MissionType.EggClear, index );
		// A zero goal position means there is nowhere to fly, so the egg is removed right after
		// its escape animation.
		if( dest != Vector3.zero ) {
			Vector3 delta = dest - p;
			delta.x -= 25.0f;
			delta.z = 0.0f;
			// Flight time grows with distance. For example, a distance of 500 gives time 20, so 20
			// steps of delta/20, each waiting 0.01 × 20 / 20 = 0.01 seconds.
			float time = delta.magnitude * 0.04f;
			int nTime = (int)time;
			float deltaTime = 0.01f*time/nTime;
			Logger.Log.Invoke( "delta.sqrMagnitude = " + delta.sqrMagnitude + ", time = " + time );
			
			
			Vector3 vUnit = delta / (float)nTime;
			for( int i = 0; i < nTime; ++i ) {
				escapeEgg.transform.position += vUnit;
				yield return new WaitForSeconds( deltaTime );
			}

			float cUnit = 0.025f;
			// 40 steps of 0.025 take alpha from 1 to 0.
			for( int i = 0; i < 40; ++i ) {
				sprite.color.a -= cUnit;
				yield return new WaitForSeconds( 0.01f );
			}
		}

		RemoveObject( Fly.Indexer.Escape );
		escapeEgg = null;

		yield return 0;
	}
	

	public void DestroyEgg() {
		if( !ContainObject( Fly.Indexer.Egg ) ) {
			return;
		}

		RemoveObject( Fly.Indexer.Egg );
		baseState = BaseHoldState.Normal;
		_fixtureCategory = FixtureCategory.None;
	}

	public void AnimWing( int count ) {
		// Stopping by name first means at most one wing animation runs per cell. Unity stops by
		// name only coroutines that were started with the string overload, which is why both calls
		// use it.
		StopCoroutine( "_animWing" );
		StartCoroutine( "_animWing", count );
	}

	private IEnumerator _animWing( int count ) {
		Speaker.instance.Play( SoundTags.IG_FX_ITEM_MOVEPLUS );
		
		Wing wing = GetObject<Wing>( Fly.Indexer.Wing );
		if( wing ) {
			Vector3 p = transform.position;
			p.z -= 150.0f;
			wing.transform.position = p;
			wing.transform.localScale = Vector3.one * 1.5f;

			wing.SetCount( count );
			wing.alpha = 1.0f;
			yield return new WaitForSeconds( wing.AnimWing() );

			float cUnit = 0.025f;
			Vector3 delta = new Vector3( 0.0f, 2.0f, 0.0f );
			// Over 40 steps the wing rises 80 units while fading fully out.
			for( int i = 0; i < 40; ++i ) {
				wing.transform.position += delta;
				wing.alpha -= cUnit;
				yield return new WaitForSeconds( 0.01f );
			}

			RemoveObject( Fly.Indexer.Wing );
			wing = null;
		}

		yield return 0;
	}

	public void AnimCoin() {
		StopCoroutine( "_animCoin" );
		StartCoroutine( "_animCoin" );
	}

	private IEnumerator _animCoin() {
		// A zero coin position skips the effect. Otherwise the trail flies there and is removed
		// once the trail reports it has finished.
		Vector3 dest = GameUIControl.instance.background.GetCoinPosition();

		if( dest != Vector3.zero ) {
			Speaker.instance.Play( SoundTags.IG_FX_ITEM_MOVEPLUS );
			
			GameObject coinTrail = GetObject( Fly.Indexer.CoinTrail );
			
			Vector3 p = transform.position;
			p.z -= 45.0f;
			coinTrail.transform.position = p;
			
			dest.x -= 45.0f;
			CoinTrail ct = coinTrail.GetComponentInChildren<CoinTrail>();
			ct.AnimMove( dest );
			
			while( !ct.isFinished ) {
				yield return 0;
			}
			
			RemoveObject( Fly.Indexer.CoinTrail );
			coinTrail = null;
		}
		yield return 0;
	}

	/// PAK ///
	public void EquipPak() {
		// A pak is placed only once; a second call leaves the existing one.
		if( ContainObject( Fly.Indexer.BlockPak ) ) {
			return;
		}

		GameObject blocker = GetObject( Fly.Indexer.BlockPak );
		if( blocker ) {
			blocker.transform.parent = _platform;
			blocker.transform.localPosition = new Vector3( 0.0f, 0.0f, -25.0f );

			baseState = BaseHoldState.Fixture;
			_fixtureCategory = FixtureCategory.NormalPak;
		}
	}

	public void RemovePak() {
		// Guarded by the cell's state rather than by the piece, so only a NormalPak fixture is
		// broken and recorded.
		if( baseState != BaseHoldState.Fixture || fixtureCategory != FixtureCategory.NormalPak ) {
			return;
		}

		PackedSprite breakPak = GetObject<PackedSprite>( Fly.Indexer.BreakPak );

		if( breakPak ) {
				Speaker.instance.Play( SoundTags.IG_FX_PAK_BREAK );

				Vector3 p = transform.position;
				p.z -= 50.0f; // 마법장갑이 날아다니는것보다 위로
				breakPak.transform.position = p;
				((AutoSpriteBase)breakPak).PlayAnim( 0 );
				breakPak.SetAnimCompleteDelegate( (anim)=>{
					breakPak.SetAnimCompleteDelegate( null );
					breakPak = null;

					RemoveObject( Fly.Indexer.BreakPak );
				} );
		}

		_stage._history.AddHistory( _fixtureCategory );

		DestroyPak();
	}

	public void DestroyPak() {
		if( !ContainObject( Fly.Indexer.BlockPak ) ) {
			return;
		}
		
		RemoveObject( Fly.Indexer.BlockPak );
		baseState = BaseHoldState.Normal;
		_fixtureCategory = FixtureCategory.None;
	}

	public void BreakMistery( Category c ) {
		// The break animation frame is chosen by category, and the piece is parented to the cell
		// after being placed.
		PackedSprite breakMistery = GetObject<PackedSprite>( Fly.Indexer.BreakFortune );

		if( breakMistery ) {
			Vector3 p = transform.position;
			p.z -= 50.0f; // 마법장갑이 날아다니는것보다 위로
			breakMistery.transform.position = p;
			breakMistery.transform.parent = transform;
			((AutoSpriteBase)breakMistery).PlayAnim( (int)c );
			breakMistery.SetAnimCompleteDelegate( (anim)=>{
				breakMistery.SetAnimCompleteDelegate( null );
				RemoveObject( Fly.Indexer.BreakFortune );
				breakMistery = null;
			} );
		}
	}

	public void EquipEmpty() {
		// Empty is a distinct state: not a plain cell, so it accepts no jewel, and not a plane, so
		// the cell itself is no block to falling.
		baseState = BaseHoldState.Empty;
		_fixtureCategory = FixtureCategory.None;
		exitCategory = ExitCategory.None;

		UnloadJewel();
	}

	/// forcible chain ///
	public void EquipChain() {
		// Chains are placed once and turn the cell into a Chain fixture, which isMatchable still
		// treats as matchable.
		if( ContainObject( Fly.Indexer.Chain ) ) {
			return;
		}

		PackedSprite chain = GetObject<PackedSprite>( Fly.Indexer.Chain );
		if( chain ) {
			chain.transform.parent = _platform;
			chain.transform.localPosition = new Vector3( 0.0f, 0.0f, -25.0f );
			
			baseState = BaseHoldState.Fixture;
			_fixtureCategory = FixtureCategory.Chain;
		}
	}

	public void RemoveChain() {
		// Plays the break animation, records the fixture in history and destroys the chain in a
		// single hit.
		if( !ContainObject( Fly.Indexer.Chain ) ) {
			return;
		}

		PackedSprite breakChain = GetObject<PackedSprite>( Fly.Indexer.BreakChain );

		if( breakChain ) {
			Speaker.instance.Play( SoundTags.IG_FX_CHAIN_BREAK );
			
			Vector3 p = transform.position;
			p.z -= 50.0f; // 마법장갑이 날아다니는것보다 위로
			breakChain.transform.position = p;

			((AutoSpriteBase)breakChain).PlayAnim( 0 );
			breakChain.SetAnimCompleteDelegate( (anim)=>{
				breakChain.SetAnimCompleteDelegate( null );
				breakChain = null;

				RemoveObject( Fly.Indexer.BreakChain );
			} );
		}

		_stage._history.AddHistory( _fixtureCategory );

		DestroyChain();
	}

	public void DestroyChain() {
		if( !ContainObject( Fly.Indexer.Chain ) ) {
			return;
		}
		
		RemoveObject( Fly.Indexer.Chain );
		baseState = BaseHoldState.Normal;
		_fixtureCategory = FixtureCategory.None;
	}

	/// HONEY POT ///
	public void EquipHoneyPot() {
		// A honey pot replaces jelly and thief walls, schedules its stir animation five seconds
		// later through Invoke, and clears any jewel.
		DestroyJelly();
		DestroyThiefWall();

		GameObject honeypot = GetObject( Fly.Indexer.HoneyPot );
		if( honeypot ) {
			honeypot.transform.parent = _platform;
			honeypot.transform.localPosition = new Vector3( 0.0f, 0.0f, -25.0f );
			Speaker.instance.Play( SoundTags.IG_FX_HONEYPOT );
			Invoke( "PlayHoneyPot", 5.0f );

			if( HasJewel() ) {
				UnloadJewel();
			}
			
			baseState = BaseHoldState.Fixture;
			_fixtureCategory = FixtureCategory.HoneyPot;
		}
	}

	public void PlayHoneyPot() {
		// Runs from the delayed Invoke; does nothing when the pot was removed in the meantime.
		if( !ContainObject( Fly.Indexer.HoneyPot ) ) {
			return;
		}

		Animation hp = GetObject<Animation>( Fly.Indexer.HoneyPot );
		if( hp ) {
			Speaker.instance.Play( SoundTags.IG_FX_HONEYPOT );
			hp.Play( "stir" );
		}
	}

	public void DestroyHoneyPot() {
		if( !ContainObject( Fly.Indexer.HoneyPot ) ) {
			return;
		}

		RemoveObject( Fly.Indexer.HoneyPot );

		baseState = BaseHoldState.Normal;
		_fixtureCategory = FixtureCategory.None;
	}

	/// HONEY ///
	public void EquipHoney() {
		// Honey covers the cell and removes its jewel.
		GameObject honey = GetObject( Fly.Indexer.Honey );
		if( honey ) {
			honey.transform.parent = _platform;
			honey.transform.localPosition = new Vector3( 0.0f, 0.0f, -25.0f );

			if( HasJewel() ) {
				UnloadJewel();
			}
			
			baseState = BaseHoldState.Fixture;
			_fixtureCategory = FixtureCategory.Honey;
		}
	}

	public void IncreaseHoney( System.Action next ) {
		// Spreads honey over a cell that has a jewel and no honey yet. next is called exactly once
		// on every path: right away when nothing is spread or no honey piece is supplied, or after
		// the shrink animation ends.
		if( !ContainObject( Fly.Indexer.Honey ) && HasJewel() ) {
			baseState = BaseHoldState.Fixture;
			_fixtureCategory = FixtureCategory.Honey;

			Speaker.instance.Play( SoundTags.IG_FX_HONEY_INCREASE );

			PackedSprite honey = GetObject<PackedSprite>( Fly.Indexer.Honey );
			if( honey ) {
				honey.transform.parent = _platform;
				honey.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
				honey.SetCurFrame( 0 );

				Vector3 vChangeScaled = new Vector3( 0.5f, 0.5f, 0.5f );
				
				// Shrinks the jewel to half scale over 0.3 seconds. Only when that ends are next
				// called, the jewel unloaded, and the honey switched to its second frame and
				// pushed back to depth -25.
				AnimateScale.Do( _jewel.gameObject, EZAnimation.ANIM_MODE.To, vChangeScaled, EZAnimation.GetInterpolator( EZAnimation.EASING_TYPE.Linear )
							    	, 0.3f, 0.0f, null, (EZAnimation anim)=>{
										if( next != null ) {
											next();
										}
										
										UnloadJewel();

										if( honey != null ) {
											honey.SetCurFrame( 1 );
										}
										honey.transform.localPosition = new Vector3( 0.0f, 0.0f, -25.0f );
								} );
			}
			else {
				if( next != null ) {
					next();
				}
			}
		}
		else {
			if( next != null ) {
				next();
			}
		}
	}

	public void RemoveHoney() {
		// Guarded by state, so only a Honey fixture is broken.
		if( baseState != BaseHoldState.Fixture || _fixtureCategory != FixtureCategory.Honey ) {
			return;
		}
		
		PackedSprite breakHoney = GetObject<PackedSprite>( Fly.Indexer.BreakHoney );
		
		if( breakHoney ) {
			Speaker.instance.Play( SoundTags.IG_FX_HONEY_BREAK );
			
			Vector3 p = transform.position;
			p.z -= 50.0f;
			breakHoney.transform.position = p;
			((AutoSpriteBase)breakHoney).PlayAnim( 0 );
			breakHoney.SetAnimCompleteDelegate( (anim)=>{
				breakHoney.SetAnimCompleteDelegate( null );
				RemoveObject( Fly.Indexer.BreakHoney );
				breakHoney = null;
			} );
		}
		
		_stage._history.AddHistory( _fixtureCategory );

		DestroyHoney();

		// Breaking honey clears the stage's makeHoneyTurn flag.
		_stage.makeHoneyTurn = false;
	}

	public void DestroyHoney() {
		if( !ContainObject( Fly.Indexer.Honey ) ) {
			return;
		}
		
		RemoveObject( Fly.Indexer.Honey );
		baseState = BaseHoldState.Normal;
		_fixtureCategory = FixtureCategory.None;
	}

	/// JELLY ICE ///
	public void EquipJelly() {
		// Jelly is refused on honey-pot, magic-pot and conveyor cells and replaces a thief wall. A
		// new jelly starts at 1 layer and each later call adds one up to a maximum of 2.
		if( ContainObject( Fly.Indexer.HoneyPot ) ) {
			return;
		}
		if( ContainObject( Fly.Indexer.MagicPot ) ) {
			return;
		}
		if( ContainObject( Fly.Indexer.Conveyor ) ) {
			  return;
		}

		if( ContainObject( Fly.Indexer.ThiefWall ) ) {
			  DestroyThiefWall();
		}

		bool contained = ContainObject( Fly.Indexer.Jelly );

		Jelly flyJelly = GetObject<Jelly>( Fly.Indexer.Jelly );
		if( flyJelly ) {
			if( !contained ) {
				flyJelly.transform.parent = _platform;
				flyJelly.transform.localPosition = new Vector3( 0.0f, 0.0f, -5.0f );
				
				flyJelly.durability = 1;
				// Incrementing goes through the static setter, so the board total and its maximum
				// follow each added layer.
				++jellyCount;
			}
			else if( flyJelly.durability < 2 ) {
				++flyJelly.durability;
				++jellyCount;
			}
		}
	}

	public void EquipJelly( int durability ) {
		// Unlike the plain overload, this one removes a blocking honey pot, magic pot or thief
		// wall (only the first one found) instead of refusing. The durability is clamped to 1 or
		// 2.
		if( ContainObject( Fly.Indexer.HoneyPot ) ) {
			DestroyHoneyPot();
		}
		else if( ContainObject( Fly.Indexer.MagicPot ) ) {
			DestroyMagicPot();
		}
		else if( ContainObject( Fly.Indexer.ThiefWall ) ) {
			DestroyThiefWall();
		}
		
		bool contained = ContainObject( Fly.Indexer.Jelly );

		Jelly flyJelly = GetObject<Jelly>( Fly.Indexer.Jelly );
		if( flyJelly ) {

			durability = Mathf.Clamp( durability, 1, 2 );

			if( !contained ) {
				flyJelly.transform.parent = _platform;
				flyJelly.transform.localPosition = new Vector3( 0.0f, 0.0f, -5.0f );

				flyJelly.durability = durability;
				jellyCount+=durability;
			}
			else {
				// The board total moves by the change in layers. For example, an existing 1-layer
				// jelly set to 2 gives a gap of 1, so jellyCount rises by 1.
				int gap = durability - flyJelly.durability;
				jellyCount+=gap;
				flyJelly.durability = durability;
			}
		}
	}

	/// <summary>
	/// Takes one layer, or all layers when isimmediately is set. jellyCount drops by the layers
	/// taken in one step, which the setter records as one ice break. The scoreboard is credited
	/// only in jelly-clearing missions.
	/// </summary>
	public void RemoveJelly( bool isimmediately = false ) {
		if( !ContainObject( Fly.Indexer.Jelly ) ) {
			return;
		}
		
		Jelly flyJelly = GetObject<Jelly>( Fly.Indexer.Jelly );
		// One layer unless isimmediately takes them all.
		int layers = 1;
		
		if( flyJelly ) {
			PackedSprite breakIce = GetObject<PackedSprite>( Fly.Indexer.BreakIce );
			
			if( breakIce ) {
				Speaker.instance.Play( SoundTags.IG_FX_JELLY_BREAK );
				
				Vector3 p = transform.position;
				p.z -= 50.0f; // 마법장갑이 날아다니는것보다 위로
				breakIce.transform.position = p;
				((AutoSpriteBase)breakIce).PlayAnim( 0 );
				breakIce.SetAnimCompleteDelegate( (anim)=>{
					breakIce.SetAnimCompleteDelegate( null );
					RemoveObject( Fly.Indexer.BreakIce );
					breakIce = null;
				} );
			}
			
			if( !isimmediately ) {
				if( flyJelly.durability > 0 ) {
					--flyJelly.durability;
				}
				else {
					flyJelly.durability = 0;
				}
			}
			else {
				// For example, with durability 2 and isimmediately, layers is 2: jellyCount drops
				// by 2, and the setter counts one ice break.
				layers = flyJelly.durability;
				flyJelly.durability = 0;
			}
			
			if( flyJelly.durability == 0 ) {
				DestroyJelly();
			}

			jellyCount -= layers;
			if( Scoreboard.instance.missionType == MissionType.JellyClear ) {
				Scoreboard.instance.Achieve( 0, 0 );
			}
		}
	}

	public void DestroyJelly() {
		if( !ContainObject( Fly.Indexer.Jelly ) ) {
			return;
		}
		
		RemoveObject( Fly.Indexer.Jelly );
	}

	/// CONVEYOR ///
	public Conveyor EquipConveyor( LPDirection prev = LPDirection.None, LPDirection next = LPDirection.None ) {
		// A conveyor replaces jelly or a thief wall and registers its MoveJewel with the stage;
		// DestroyConveyor unregisters it, so the two must stay paired.
		if( ContainObject( Fly.Indexer.Jelly ) ) {
			DestroyJelly();
		}
		else if( ContainObject( Fly.Indexer.ThiefWall ) ) {
			DestroyThiefWall();
		}

		Conveyor cov = GetObject<Conveyor>( Fly.Indexer.Conveyor );
		
		if( cov != null ) {
			cov.transform.parent = _platform;
			cov.transform.localPosition = new Vector3( 0.0f, 0.0f, -5.0f );

			cov.Init( this );

			cov.prev = prev;
			cov.next = next;

			_stage.AddConveyorAction( cov.MoveJewel );

			return cov;
		}

		return null;
	}

	public Conveyor GetOppositeCoveyor() {
		// Returns null when the cell has no conveyor; otherwise the stage resolves the matching
		// conveyor.
		if( !ContainObject( Fly.Indexer.Conveyor ) ) {
			return null;
		}

		return _stage.GetOppositeCoveyor( GetObject<Conveyor>( Fly.Indexer.Conveyor ) );
	}

	public void DestroyConveyor() {
		// Removes the conveyor's jewel and stage action before the piece itself.
		if( ContainObject( Fly.Indexer.Conveyor ) ) {
			Conveyor cov = GetObject<Conveyor>( Fly.Indexer.Conveyor );
			cov.RemoveJewel();
			_stage.RemoveConveyorAction( cov.MoveJewel );
			
			RemoveObject( Fly.Indexer.Conveyor );
		}
	}

	/// DAMAGE POINT ///
	public void EquipDamagePoint( MultiBaseObject target ) {
		// A damage point clears the jewel and every peripheral except jelly, then becomes a
		// DamagePoint fixture.
		if( HasJewel() ) {
			UnloadJewel();
		}
		
		RemoveAllPeripheralsExceptJelly();
		
		DamagePoint damagePoint = GetObject<DamagePoint>( Fly.Indexer.DamagePoint );
		if( damagePoint ) {
			damagePoint.transform.parent = _platform;
			damagePoint.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
			damagePoint.transform.localEulerAngles = new Vector3( 0.0f, 0.0f, 0.0f );
			
			// Single and multi hits on this cell are forwarded to the target object, and its
			// highlight callback is wired in too.
			damagePoint.SetDamage( 1
			                      , target.TakeSingleDamage
			                      , target.TakeMultiDamage
			                     );
			
			damagePoint.SetHighlight( ((DamagePoint)target).Highlight );
			
			baseState = BaseHoldState.Fixture;
			_fixtureCategory = FixtureCategory.DamagePoint;
		}
	}
	
	public void DestroyDamagePoint() {
		if( !ContainObject( Fly.Indexer.DamagePoint ) ) {
			return;
		}
		
		RemoveObject( Fly.Indexer.DamagePoint );
		baseState = BaseHoldState.Normal;
		_fixtureCategory = FixtureCategory.None;
	}

	public void DestroyAllDamagePoints() {
		// Finds every cell of the multi-cell object anchored here (the big hammer on this cell,
		// otherwise this cell's boss) and destroys the damage points on those cells. Cells with
		// other fixtures are skipped.
		List<BaseHold> boss = null;
		
		if( ContainObject( Fly.Indexer.BigHammer ) ) {
			BigHammer bigHammer = GetObject<BigHammer>( Fly.Indexer.BigHammer );
			if( bigHammer ) {
				boss = bigHammer.GetAllBases();
			}
		}
		else if( this.boss != null ) {
			boss = this.boss.GetAllBases();
		}
		
		if( boss == null ) {
			return;
		}
		
		for( int i = 0; i < boss.Count; ++i ) {
			BaseHold b = boss[ i ];
			
			if( b != null ) {
				FixtureCategory category = b.fixtureCategory;

				if( category != FixtureCategory.DamagePoint ) {
					continue;
				}

				b.DestroyDamagePoint();
			}
		}
	}

	/// BIG HAMMER ///
	public void EquipBigHammer( bool isBisym = false ) {
		// The hammer clears the jewel and every peripheral except jelly, is registered with the
		// stage as a multi-cell object, and turns the cell into a BigHammer fixture.
		if( HasJewel() ) {
			UnloadJewel();
		}

		RemoveAllPeripheralsExceptJelly();

		BigHammer bigHammer = GetObject<BigHammer>( Fly.Indexer.BigHammer );
		if( bigHammer ) {
			bigHammer.transform.parent = _platform;
			bigHammer.transform.localPosition = new Vector3( 0.0f, 0.0f, -25.0f );

			bigHammer.Init( _stage, this, isBisym );
			_stage.AddMultiBaseObject( bigHammer );

			baseState = BaseHoldState.Fixture;
			_fixtureCategory = FixtureCategory.BigHammer;
		}
	}

	public void RemoveBigHammer() {
		// Clears the hammer's damage points before the hammer itself.
		if( !ContainObject( Fly.Indexer.BigHammer ) ) {
			return;
		}
		
		DestroyAllDamagePoints();

		DestroyBigHammer();
	}

	public void DestroyBigHammer() {
		// Unregisters the hammer from the stage before removing the piece.
		if( !ContainObject( Fly.Indexer.BigHammer ) ) {
			return;
		}

		BigHammer bigHammer = GetObject<BigHammer>( Fly.Indexer.BigHammer );
		if( bigHammer ) {
			_stage.RemoveMultiBaseObject( bigHammer );

			bigHammer = null;
		}
		
		RemoveObject( Fly.Indexer.BigHammer );
		baseState = BaseHoldState.Normal;
		_fixtureCategory = FixtureCategory.None;
	}

	/// Boss ///
	public void EquipBoss( BossCategory mbc ) {
		// Only acts when this cell has no boss; the stage's existing boss is removed first. Only
		// BossCategory.Ninja has a prefab, so any other category returns without changes to the
		// board state apart from the cleared jewel and peripherals.
		if( boss == null ) {
			if( HasJewel() ) {
				UnloadJewel();
			}
			
			RemoveAllPeripherals();

			_stage.RemoveBoss();

			GameObject obj = null;
			string txt = string.Empty;
			switch( mbc ) {
			case BossCategory.Ninja:
				obj = Instantiate(_ninjaPrefab) as GameObject;
				txt = _ninjaPrefab.name;
				break;
			}
			
			if( obj == null ) {
				return;
			}
			
			// The boss is a fresh instance rather than a slot piece, so it is tracked in _boss and
			// registered as the stage's boss.
			_boss = obj.GetComponent<Boss>();

			if( _boss != null ) {
				_boss.gameObject.name = txt;
				_boss.transform.parent = _platform;
				_boss.transform.localPosition = new Vector3( 0.0f, 0.0f, -25.0f );
				
				_boss.Init( _stage, this, false );
				_stage.boss = _boss;
				
				baseState = BaseHoldState.Fixture;
				_fixtureCategory = FixtureCategory.Boss;
			}
		}
	}
	
	public void RemoveBoss() {
		// Clears the boss's damage points before the boss.
		if( _boss != null ) {
			DestroyAllDamagePoints();
			DestroyBoss();
		}
	}
	
	public void DestroyBoss() {
		// Boss objects are instantiated, so they are destroyed with Destroy and both references
		// are cleared. The cell returns to Normal even when no boss was present.
		if( _boss ) {
			_stage.boss = null;
			
			Destroy( _boss.gameObject );
			_boss = null;
		}
		
		baseState = BaseHoldState.Normal;
		_fixtureCategory = FixtureCategory.None;
	}
	
	private IEnumerator _animShurikenEffect() {
		// Plays the shuriken break animation at the cell and removes it when the clip length has
		// passed.
		Animation shuriken = GetObject<Animation>( Fly.Indexer.BreakShuriken );
		
		if( shuriken ) {
			Vector3 p = transform.position;
			p.z -= 100.0f;
			shuriken.transform.position = p;
			shuriken.Play( "breakShuriken" );
			yield return new WaitForSeconds( shuriken[ "breakShuriken" ].length );
			RemoveObject( Fly.Indexer.BreakShuriken );
			shuriken = null;
		}
	}

	public void AnimSmokeEffect() {
		// Restarts the smoke effect by name, so at most one runs per cell.
		StopCoroutine( "_animSmokeEffect" );
		StartCoroutine( "_animSmokeEffect" );
	}
	
	private IEnumerator _animSmokeEffect() {
		Animation smoke = GetObject<Animation>( Fly.Indexer.BreakSmoke );
		
		if( smoke ) {
			Vector3 p = transform.position;
			p.z -= 100.0f;
			smoke.transform.position = p;
			smoke.Play( "breakSmoke" );
			yield return new WaitForSeconds( smoke[ "breakSmoke" ].length );
			RemoveObject( Fly.Indexer.BreakSmoke );
			smoke = null;
		}
	}
	
	/// Shild ///
	public void EquipShild(bool isBisymmetry = false) {
		// The first call creates a shield from its prefab after clearing the jewel and every
		// peripheral; later calls only add durability.
		if( _shild == null ) {
			if( HasJewel() ) {
				UnloadJewel();
			}
			
			RemoveAllPeripherals();
			
			GameObject obj = Instantiate( _shildPrefab ) as GameObject;
			
			_shild = obj.GetComponent<Shild>();
			if( _shild != null ) {
				_shild.gameObject.name = _shildPrefab.name;
				_shild.transform.parent = _platform;
				// Shields sit at depth -35 or -36 depending on isOdd.
				if( isOdd) {
					_shild.transform.localPosition = new Vector3(0.0f,0.0f,-35.0f);
				}
				else {
					_shild.transform.localPosition = new Vector3(0.0f,0.0f,-36.0f);
				}
				
				
				
				_shild.Init( _stage, this, isBisymmetry );
				
				baseState = BaseHoldState.Fixture;
				_fixtureCategory = FixtureCategory.Shild;
			}
		}
		else {
			_shild.durability++;
		}
	}
	
	public void RemoveShild(bool isimmediately = false) {
		// Guarded by state, so only a Shild fixture is hit.
		if( baseState != BaseHoldState.Fixture || _fixtureCategory != FixtureCategory.Shild ) {
			return;
		}
		
		if( !isimmediately ) {
			if( _shild.durability > 0 ) {
				--_shild.durability;
			}
			else {
				_shild.durability = 0;
			}
		}
		else {
			_shild.durability = 0;
		}
		
		if( _shild.durability == 0 ) {
			// A broken shield plays the shuriken effect and is destroyed. When the stage reports
			// no shields left, the boss weak point is shown.
			StartCoroutine( _animShurikenEffect() );
			DestroyShild();
			
			if( !_stage.hasShild ) {
				_stage.ShowBossWeakPoint();
			}
		}
		else {
			_shild.ShowBreakShild();
		}
	}
	
	public void DestroyShild() {
		if( _shild ) {
			DestroyImmediate( _shild.gameObject );
			_shild = null;
		}
		
		baseState = BaseHoldState.Normal;
		_fixtureCategory = FixtureCategory.None;
	}

	/// Chain Lock ///
	public ChainLock EquipChainLock() {
		// Placement is capped by the stage's maxCategory setting. Over the cap, nothing changes,
		// the map tool shows a message if present, and null is returned.
		Logger.Log.Invoke( "EquipChainLock Start" );
		if( _stage.chainLocks.Count >= _stage.controls.maxCategory ) {
			if( MapInfoTool.instance ) {
				string txt = string.Format( "Can place it only {0} times", _stage.controls.maxCategory );
				MapInfoTool.instance.SetSystemLabel( txt );
			}
			
			return null;
		}
		
		bool contained = ContainObject( Fly.Indexer.ChainLock );
		
		if( !contained ) {
			if( HasJewel() ) {
				UnloadJewel();
			}
			
			RemoveAllPeripheralsExceptJelly();
		}
		
		ChainLock chainLock = GetObject<ChainLock>( Fly.Indexer.ChainLock );
		
		if( chainLock ) {
			
			if( !contained ) {
				chainLock.transform.parent = _platform;
				chainLock.transform.localPosition = new Vector3( 0.0f, 0.0f, -35.0f );
				
				// A new lock starts with a Random category and durability 1 and is added to the
				// stage's chainLocks list. Each later call adds one durability.
				chainLock.category = Category.Random;
				chainLock.durability = 1;
				_stage.chainLocks.Add( this );
				
				baseState = BaseHoldState.Fixture;
				_fixtureCategory = FixtureCategory.ChainLock;
			}
			else {
				chainLock.durability++;
			}
			
			return chainLock;
		}
		
		return null;
	}
	
	public void RemoveChainLock() {
		// Breaks the lock in a single hit with an explosion. Then, 0.2 seconds later, it breaks
		// any neighbouring big chains.
		if( !ContainObject( Fly.Indexer.ChainLock ) ) {
			return;
		}
		
		PackedSprite bombExplosion = GetObject<PackedSprite>( Fly.Indexer.Explosion );

		if( bombExplosion ) {
			Speaker.instance.Play( SoundTags.IG_FX_CHAINLOCK_BREAK );
			bombExplosion.transform.parent = transform;
			bombExplosion.transform.localPosition = new Vector3( 0.0f, 0.0f, -75.0f );
			((AutoSpriteBase)bombExplosion).PlayAnim( 0 );
			bombExplosion.SetAnimCompleteDelegate( (anim)=>{
				bombExplosion.SetAnimCompleteDelegate( null );
				RemoveObject( Fly.Indexer.Explosion );
				bombExplosion = null;
			} );
		}

		DestroyChainLock();
		
		// chainCount stays raised from this call until the delayed callback runs, so a non-zero
		// count means a chain reaction is still pending.
		++_stage.chainCount;
		
		StartCoroutine( _stage._delay( 0.2f, ()=>{
			BaseHold[] neighbors = CollectNeighbors();
			for( int i = 0; i < 6; ++i ) {
				if( neighbors[ i ] != null ) {
					if( neighbors[ i ].ContainObject( Fly.Indexer.BigChain ) ) {
						neighbors[ i ].RemoveBigChain();
					}
				}
			}
			
			--_stage.chainCount;
		} ) );
	}
	
	public void DestroyChainLock() {
		if( !ContainObject( Fly.Indexer.ChainLock ) ) {
			return;
		}
		
		_stage.chainLocks.Remove( this );
		RemoveObject( Fly.Indexer.ChainLock );
		baseState = BaseHoldState.Normal;
		_fixtureCategory = FixtureCategory.None;
	}

	/// <summary>
	/// A big chain clears the jewel and every peripheral except jelly and becomes a BigChain
	/// fixture.
	/// </summary>
	public void EquipBigChain() {
		if( HasJewel() ) {
			UnloadJewel();
		}
		
		RemoveAllPeripheralsExceptJelly();
		
		BigChain bigChain = GetObject<BigChain>( Fly.Indexer.BigChain );
		if( bigChain ) {
			bigChain.transform.parent = _platform;
			bigChain.transform.localPosition = new Vector3( 0.0f, 0.0f, -35.0f );
			
			baseState = BaseHoldState.Fixture;
			_fixtureCategory = FixtureCategory.BigChain;
		}
	}
	
	public void RemoveBigChain() {
		// Breaking a big chain schedules its big-chain neighbours to break 0.2 seconds later, so
		// the break spreads through a connected group step by step. It ends because each chain is
		// destroyed before its neighbours are checked.
		if( !ContainObject( Fly.Indexer.BigChain ) ) {
			return;
		}
		
		BreakBigChain breakBigChain = GetObject<BreakBigChain>( Fly.Indexer.BreakBigChain );
		
		if( breakBigChain ) {
			Speaker.instance.Play( SoundTags.IG_FX_BIGCHAIN_BREAK );
			
			Vector3 p = transform.position;
			p.z -= 50.0f; // 마법장갑이 날아다니는것보다 위로
			breakBigChain.transform.position = p;
			BigChain bigChain = GetObject<BigChain>( Fly.Indexer.BigChain );
			if( bigChain ) {
				breakBigChain.direction = bigChain.direction;
			}
			
			// Play returns the break animation's duration; the break piece is removed once that
			// has passed.
			StartCoroutine( _stage._delay( breakBigChain.Play(), ()=>{
				
				RemoveObject( Fly.Indexer.BreakBigChain );
				
				breakBigChain = null;
				
			} ) );
		}
		
		DestroyBigChain();
		
		++_stage.chainCount;
		
		StartCoroutine( _stage._delay( 0.2f, ()=>{

			BaseHold[] neighbors = CollectNeighbors();
			for( int i = 0; i < 6; ++i ) {
				if( neighbors[ i ] != null ) {
					if( neighbors[ i ].ContainObject( Fly.Indexer.BigChain ) ) {
						neighbors[ i ].RemoveBigChain();
					}
				}
			}
			
			--_stage.chainCount;
		} ) );
	}
	
	public void DestroyBigChain() {
		if( !ContainObject( Fly.Indexer.BigChain ) ) {
			return;
		}
		
		RemoveObject( Fly.Indexer.BigChain );
		baseState = BaseHoldState.Normal;
		_fixtureCategory = FixtureCategory.None;
	}

	// Snow Flake //
	public void EquipSnowFlake( int frozen ) {
		// The jewel is only removed when the flake starts at frozen 3 or more. The flake registers
		// FreezeSnowFlake with the stage, and DestroySnowFlake unregisters it.
		if( HasJewel() && frozen >= 3 ) {
			UnloadJewel();
		}

		RemoveAllPeripheralsExceptJelly();

		SnowFlake snowFlake = GetObject<SnowFlake>( Fly.Indexer.SnowFlake );
		if( snowFlake ) {
			snowFlake.transform.parent = _platform;
			snowFlake.transform.localPosition = new Vector3( 0.0f, 0.0f, -25.0f );

			snowFlake.isDamaged = false;
			snowFlake.frozen = frozen;

			_stage.AddFreezeSnowFlake( FreezeSnowFlake );

			baseState = BaseHoldState.Fixture;
			_fixtureCategory = FixtureCategory.SnowFlake;
		}
	}

	public void AnimBreakSnowFlake() {
		// Shares the jelly break sprite slot.
		PackedSprite breakSnowFlake = GetObject<PackedSprite>( Fly.Indexer.BreakIce );

		if( breakSnowFlake ) {
			Vector3 p = transform.position;
			p.z -= 50.0f; // 마법장갑이 날아다니는것보다 위로
			breakSnowFlake.transform.position = p;
			((AutoSpriteBase)breakSnowFlake).PlayAnim( 0 );
			breakSnowFlake.SetAnimCompleteDelegate( (anim)=>{
				breakSnowFlake.SetAnimCompleteDelegate( null );
				RemoveObject( Fly.Indexer.BreakIce );
				breakSnowFlake = null;
			} );
		}
	}

	public void FreezeSnowFlake() {
		// Each call freezes the flake one step further, and the jewel is unloaded at the moment it
		// becomes fully frozen. A call on an already full flake unregisters itself from the stage.
		Logger.Log.Invoke( "FreezeSnowFlake" );
		if( !ContainObject( Fly.Indexer.SnowFlake ) ) {
			return;
		}
		
		SnowFlake snowFlake = GetObject<SnowFlake>( Fly.Indexer.SnowFlake );
		
		if( snowFlake ) {
			if( !snowFlake.isFullFrozen ) {
				Speaker.instance.Play( SoundTags.IG_FX_ICEFLAKE_BREAK_C );
				AnimBreakSnowFlake();
				++snowFlake.frozen;
				if( snowFlake.isFullFrozen && HasJewel() ) {
					UnloadJewel();
				}
			}
			else {
				_stage.RemoveFreezeSnowFlake( FreezeSnowFlake );
			}
		}
	}
	
	public void MultiplySnowFlake() {
		// Spreads the damaged flake to up to three plain cells with jewels, then destroys this
		// one. Candidates are taken by class in order: hyper first, then normal, chameleon, and
		// bomb or mistery.
		if( !ContainObject( Fly.Indexer.SnowFlake ) ) {
			return;
		}
		
		List<BaseHold> selected = new List<BaseHold>();
		List<BaseHold> hyper = new List<BaseHold>();
		List<BaseHold> normal = new List<BaseHold>();
		List<BaseHold> chameleon = new List<BaseHold>();
		List<BaseHold> bomb = new List<BaseHold>();
		
		for( int i = 0; i < _stage.baseholds.Length; ++i ) {
			for( int j = 0; j < _stage.baseholds[ i ].Length; ++j ){
				if( _stage.baseholds[ i ][ j ].baseState == BaseHoldState.None ) {
					BaseHold target = _stage.baseholds[ i ][ j ];
					
					if( target.HasJewel() ) {
						if( target.IsHyper ) {
							hyper.Add( _stage.baseholds[ i ][ j ] );
						}
						else if( target.jewel.equipment == Equipment.Chameleon ) {
							chameleon.Add( _stage.baseholds[ i ][ j ] );
						}
						else if( target.jewel.equipment == Equipment.Bomb || target.jewel.equipment == Equipment.Mistery ) {
							bomb.Add( _stage.baseholds[ i ][ j ] );
						}
						else if( target.jewel.equipment == Equipment.None || target.jewel.equipment == Equipment.None || target.jewel.equipment == Equipment.Coin || target.jewel.equipment == Equipment.BombTurn ) {
							normal.Add( _stage.baseholds[ i ][ j ] );
						}
					}
				}
			}
		}
		
		// Each pick takes a random cell from the first class that still has entries; the loop
		// stops early once every class is empty.
		while( selected.Count < 3 ) {
			int r = 0;
			
			if( hyper.Count > 0 ) {
				r = Random.Range( 0, hyper.Count );
				selected.Add( hyper[ r ] );
				hyper.RemoveAt( r );
			}
			else if( normal.Count > 0 ) {
				r = Random.Range( 0, normal.Count );
				selected.Add( normal[ r ] );
				normal.RemoveAt( r );
			}
			else if( chameleon.Count > 0 ) {
				r = Random.Range( 0, chameleon.Count );
				selected.Add( chameleon[ r ] );
				chameleon.RemoveAt( r );
			}
			else if( bomb.Count > 0 ) {
				r = Random.Range( 0, bomb.Count );
				selected.Add( bomb[ r ] );
				bomb.RemoveAt( r );
			}
			else {
				break;
			}
		}
		
		hyper.Clear();
		normal.Clear();
		chameleon.Clear();
		bomb.Clear();

		// With nowhere to spread, the flake simply breaks.
		if( selected.Count == 0 ) {
			selected.Clear();
			AnimBreakSnowFlake();
			DestroySnowFlake();
			return;
		}
		
		Speaker.instance.Play( SoundTags.IG_FX_ICEFLAKE_BREAK_B );
		
		// Trails are launched in a random order.
		while( selected.Count > 0 ) {
			int r = Random.Range( 0, selected.Count );
			SnowFlakeTrail( selected[ r ], 0.3f );
			selected.RemoveAt( r );
		}
		
		selected.Clear();
		
		AnimBreakSnowFlake();
		
		DestroySnowFlake();
	}
	
	private void SnowFlakeTrail( BaseHold dest, float dur ) {
		// Flies a flake from this cell to dest. Jewel.readyCount stays raised until it lands, so
		// _delay callers wait for it.
		++Jewel.readyCount;
		
		Vector3 s = transform.position;
		s.z -= 200.0f;
		Vector3 d = dest.transform.position;
		d.z -= 200.0f;
		
		SnowFlakeTrail trail = dest.GetObject<SnowFlakeTrail>( Fly.Indexer.SnowFlakeTrail );
		if( trail ) {
			trail.transform.parent = null;
			trail.transform.position = s;
			trail.transform.localScale = Vector3.one;
			
			Vector3 diff = d - s;
			// The angle covers the full circle: atan gives -90 to 90, and 180 is added when the
			// trail heads left. For example, diff (-1, 1) gives -45 + 180 = 135.
			float angle = 0.0f;
			if( diff.x >= 0.0f ) {
				angle = Mathf.Atan( diff.y/diff.x )*Mathf.Rad2Deg;
			}
			else {
				angle = Mathf.Atan( diff.y/diff.x )*Mathf.Rad2Deg + 180.0f;
			}
			trail.angle = angle;
			
			// dest becomes a Fixture immediately, so it stops counting as a plain cell while the
			// trail is in flight.
			dest.baseState = BaseHoldState.Fixture;
			
			AnimateScale.Do( trail.gameObject
			                , EZAnimation.ANIM_MODE.By
			                , Vector3.zero
			                , Vector3.one
			                , EZAnimation.GetInterpolator( (EZAnimation.EASING_TYPE)37 )
			                , 0.2f
			                , 0.0f
			                , null
			                , null
			               );
			
			AnimatePosition.Do( trail.gameObject
			                   , EZAnimation.ANIM_MODE.To
			                   , d
			                   , EZAnimation.GetInterpolator( (EZAnimation.EASING_TYPE)37 )
			                   , dur
			                   , 0.0f
			                   , null
			                   , (EZAnimation anim)=>{
				// On landing, dest shows a break and gets a new flake at frozen 0.
				--Jewel.readyCount;
				
				dest.AnimBreakSnowFlake();
				dest.EquipSnowFlake( 0 );
				
				dest.RemoveObject( Fly.Indexer.SnowFlakeTrail );
				
				trail = null;
			} );
		}
		else {
			--Jewel.readyCount;
		}
	}
	

	public void RemoveSnowFlake( bool doNotMultiply = false ) {
		// A flake not yet at frozen 3 breaks in one hit. A harder one only takes damage the first
		// time: it stops freezing and queues MultiplySnowFlake with the stage, or is destroyed at
		// once when doNotMultiply is set. Later hits on a damaged flake do nothing.
		if( !ContainObject( Fly.Indexer.SnowFlake ) ) {
			return;
		}

		SnowFlake snowFlake = GetObject<SnowFlake>( Fly.Indexer.SnowFlake );

		if( snowFlake ) {
			if( snowFlake.frozen < 3 ) {
				Speaker.instance.Play( SoundTags.IG_FX_ICEFLAKE_BREAK_A );

				_stage._history.AddHistory( _fixtureCategory );

				AnimBreakSnowFlake();
				DestroySnowFlake();
			}
			else if( !snowFlake.isDamaged ) {
				Speaker.instance.Play( SoundTags.IG_FX_ICEFLAKE_BREAK_A );

				_stage._history.AddHistory( _fixtureCategory );

				AnimBreakSnowFlake();
				
				snowFlake.isDamaged = true;
				_stage.RemoveFreezeSnowFlake( FreezeSnowFlake );

				if( !doNotMultiply ) {
					_stage.AddMultiplySnowFlake( MultiplySnowFlake );
				}
				else {
					DestroySnowFlake();
				}
			}
		}
	}
	
	public void DestroySnowFlake() {
		// Unregisters both stage callbacks before removing the piece.
		if( !ContainObject( Fly.Indexer.SnowFlake ) ) {
			return;
		}

		_stage.RemoveFreezeSnowFlake( FreezeSnowFlake );
		_stage.RemoveMultiplySnowFlake( MultiplySnowFlake );

		RemoveObject( Fly.Indexer.SnowFlake );
		baseState = BaseHoldState.Normal;
		_fixtureCategory = FixtureCategory.None;
	}

	public IEnumerator _delay( System.Action next ) {
		// Waits a frame at a time until no trails or effects hold Jewel.readyCount up, then calls
		// next.
		while( Jewel.readyCount > 0 ) {
			yield return 0;
		}
		
		if( next != null ) {
			next();
		}
	}

	public IEnumerator _delay( float time, System.Action next ) {
		// A time of zero or less still waits one frame before calling next.
		if( time <= 0.0f ) {
			yield return 0;
		}
		else {
			yield return new WaitForSeconds( time );
		}
		
		if( next != null ) {
			next();
		}
	}

	// Equip Bujang ///

	public void EquipBujang( int turn ) {
		// Places the piece and passes it this cell and the number of turns.
		Bujang bujang = GetObject<Bujang>( Fly.Indexer.Bujang );
		if( bujang != null ) {
			bujang.transform.parent = _platform;
			bujang.transform.localPosition = new Vector3( 0.0f, 0.0f, -35.0f );
			
			bujang.SetInfo( this, turn );
		}
	}

	public void DevourNeighbor() {
		// Acts only once its turn count has run out.
		if( ContainObject( Fly.Indexer.Bujang ) ) {
			Bujang bujang = GetObject<Bujang>( Fly.Indexer.Bujang );
			if( bujang != null && bujang.leftTurn <= 0 ) {
				bujang.DevourNeighbor();
			}
		}
	}

	public bool RemoveTurn() {
		// Returns true when a turn was taken off, and false when there is no piece or no turns
		// left.
		if( ContainObject( Fly.Indexer.Bujang ) ) {
			Bujang bujang = GetObject<Bujang>( Fly.Indexer.Bujang );
			if( bujang != null && bujang.leftTurn > 0 ) {
				bujang.RemoveTurn();
				return true;
			}
			else {
				return false;
			}
		}
		else {
			return false;
		}
	}

	public void RemoveBujang() {
		if( !ContainObject( Fly.Indexer.Bujang ) ) {
			return;
		}

		RemoveObject( Fly.Indexer.Bujang );
	}

	public void BujangTarget( System.Action next ) {
		if( ContainObject( Fly.Indexer.Bujang ) ) {
			Bujang bujang = GetObject<Bujang>( Fly.Indexer.Bujang );
			if( bujang != null ) {
				bujang.BujangTarget( next );
			}
		}
	}

	/// <summary>
	/// Every thief kind is placed the same way; kinds C to F are drawn at 0.98 scale. The callback
	/// passed to SetThief runs PlayFoundThief for this cell.
	/// </summary>
	public void EquipThiefA() {
		Thief th = GetObject<Thief>( Fly.Indexer.ThiefA );
		if( th ) {
			th.transform.parent = _platform;
			th.transform.localEulerAngles = Vector3.zero;
			th.transform.localScale = Vector3.one;
			th.transform.localPosition = new Vector3( 0.0f, 0.0f, -1f );
			th.SetThief( this, ThiefCategory.ThiefA, 0, ()=>{
				PlayFoundThief( th );
			} );
		}
	}

	public void EquipThiefB( int index ) {
		Thief th = GetObject<Thief>( Fly.Indexer.ThiefB );
		if( th ) {
			th.transform.parent = _platform;
			th.transform.localEulerAngles = Vector3.zero;
			th.transform.localScale = Vector3.one;
			th.transform.localPosition = new Vector3( 0.0f, 0.0f, -1f );
			th.SetThief( this, ThiefCategory.ThiefB, index, ()=>{
				PlayFoundThief( th );
			} );
		}
	}

	public void EquipThiefC( int index ) {
		Thief th = GetObject<Thief>( Fly.Indexer.ThiefC );
		if( th ) {
			th.transform.parent = _platform;
			th.transform.localEulerAngles = Vector3.zero;
			th.transform.localScale = Vector3.one * 0.98f;
			th.transform.localPosition = new Vector3( 0.0f, 0.0f, -1f );
			th.SetThief( this, ThiefCategory.ThiefC, index, ()=>{
				PlayFoundThief( th );
			} );
		}
	}

	public void EquipThiefD() {
		Thief th = GetObject<Thief>( Fly.Indexer.ThiefD );
		if( th ) {
			th.transform.parent = _platform;
			th.transform.localEulerAngles = Vector3.zero;
			th.transform.localScale = Vector3.one * 0.98f;
			th.transform.localPosition = new Vector3( 0.0f, 0.0f, -1f );
			th.SetThief( this, ThiefCategory.ThiefD, 0, ()=>{
				PlayFoundThief( th );
			} );
		}
	}

	public void EquipThiefE( int index ) {
		Thief th = GetObject<Thief>( Fly.Indexer.ThiefE );
		if( th ) {
			th.transform.parent = _platform;
			th.transform.localEulerAngles = Vector3.zero;
			th.transform.localScale = Vector3.one * 0.98f;
			th.transform.localPosition = new Vector3( 0.0f, 0.0f, -1f );
			th.SetThief( this, ThiefCategory.ThiefE, index, ()=>{
				PlayFoundThief( th );
			} );
		}
	}

	public void EquipThiefF( int index ) {
		Thief th = GetObject<Thief>( Fly.Indexer.ThiefF );
		if( th ) {
			th.transform.parent = _platform;
			th.transform.localEulerAngles = Vector3.zero;
			th.transform.localScale = Vector3.one * 0.98f;
			th.transform.localPosition = new Vector3( 0.0f, 0.0f, -1f );
			th.SetThief( this, ThiefCategory.ThiefF, index, ()=>{
				PlayFoundThief( th );
			} );
		}
	}

	public void RemoveAllThief() {
		// Removes only the first thief kind found, in order A to F. Kinds A, B, D and E have their
		// own RemoveAll run before the piece is removed.
		if( ContainObject( Fly.Indexer.ThiefA ) ) {
			Thief th = GetObject<Thief>( Fly.Indexer.ThiefA );
			if( th ) {
				th.RemoveAll();
			}
			RemoveObject( Fly.Indexer.ThiefA );
		}
		else if( ContainObject( Fly.Indexer.ThiefB ) ) {
			Thief th = GetObject<Thief>( Fly.Indexer.ThiefB );
			if( th ) {
				th.RemoveAll();
			}
			RemoveObject( Fly.Indexer.ThiefB );
		}
		else if( ContainObject( Fly.Indexer.ThiefC ) ) {
			RemoveObject( Fly.Indexer.ThiefC );
		}
		else if( ContainObject( Fly.Indexer.ThiefD ) ) {
			Thief th = GetObject<Thief>( Fly.Indexer.ThiefD );
			if( th ) {
				th.RemoveAll();
			}
			RemoveObject( Fly.Indexer.ThiefD );
		}
		else if( ContainObject( Fly.Indexer.ThiefE ) ) {
			Thief th = GetObject<Thief>( Fly.Indexer.ThiefE );
			if( th ) {
				th.RemoveAll();
			}
			RemoveObject( Fly.Indexer.ThiefE );
		}
		else if( ContainObject( Fly.Indexer.ThiefF ) ) {
			RemoveObject( Fly.Indexer.ThiefF );
		}
	}

	private void PlayFoundThief( Thief thief ) {
		// Credits the scoreboard with the thief's category, plays the found animation, and clears
		// thieves from this cell when it ends.
		Scoreboard.instance.Achieve( (int)thief._category, 1 );

		FoundThief foundThief = GetObject<FoundThief>( Fly.Indexer.FoundThief );
		foundThief.transform.parent = _platform;
		foundThief.transform.localScale = Vector3.one;
		Vector3 p = Vector3.zero;
		p.z -= 200.0f;
		foundThief.transform.localPosition = p;

		foundThief.Play( thief, ()=>{
			RemoveAllThief();
			RemoveObject( Fly.Indexer.FoundThief );
		} );
	}

	public void RemoveThief( ThiefCategory tc ) {
		// Only kinds A, B, D and E are handled here; other kinds are left.
		switch( tc ) {
		case ThiefCategory.ThiefA:
			if( ContainObject( Fly.Indexer.ThiefA ) ) {
				RemoveObject( Fly.Indexer.ThiefA );
			}
			break;
			
		case ThiefCategory.ThiefB:
			if( ContainObject( Fly.Indexer.ThiefB ) ) {
				RemoveObject( Fly.Indexer.ThiefB );
			}
			break;
			
		case ThiefCategory.ThiefD:
			if( ContainObject( Fly.Indexer.ThiefD ) ) {
				RemoveObject( Fly.Indexer.ThiefD );
			}
			break;
			
		case ThiefCategory.ThiefE:
			if( ContainObject( Fly.Indexer.ThiefE ) ) {
				RemoveObject( Fly.Indexer.ThiefE );
			}
			break;
		}
	}

	/// <summary>
	/// Works like the plain jelly overload without the board count: refused on honey-pot, magic-pot
	/// and conveyor cells, it replaces jelly and holds at most 2 layers.
	/// </summary>
	public void EquipThiefWall() {
		if( ContainObject( Fly.Indexer.HoneyPot ) ) {
			return;
		}
		if( ContainObject( Fly.Indexer.MagicPot ) ) {
			return;
		}
		if( ContainObject( Fly.Indexer.Conveyor ) ) {
			return;
		}

		if( ContainObject( Fly.Indexer.Jelly ) ) {
			DestroyJelly();
		}
		
		bool contained = ContainObject( Fly.Indexer.ThiefWall );
		
		ThiefWall wall = GetObject<ThiefWall>( Fly.Indexer.ThiefWall );
		if( wall ) {
			if( !contained ) {
				wall.transform.parent = _platform;
				wall.transform.localPosition = new Vector3( 0.0f, 0.0f, -5.0f );

				wall.durability = 1;
			}
			else if( wall.durability < 2 ) {
				++wall.durability;
			}
		}
	}

	public void EquipThiefWall( int durability ) {
		if( ContainObject( Fly.Indexer.HoneyPot ) ) {
			DestroyHoneyPot();
		}
		else if( ContainObject( Fly.Indexer.MagicPot ) ) {
			DestroyMagicPot();
		}
		else if( ContainObject( Fly.Indexer.Jelly ) ) {
			DestroyJelly();
		}
		
		bool contained = ContainObject( Fly.Indexer.ThiefWall );
		
		ThiefWall wall = GetObject<ThiefWall>( Fly.Indexer.ThiefWall );
		if( wall ) {
			// Durability is clamped to 1 or 2 and set directly, replacing whatever the wall had.
			durability = Mathf.Clamp( durability, 1, 2 );

			if( !contained ) {
				wall.transform.parent = _platform;
				wall.transform.localPosition = new Vector3( 0.0f, 0.0f, -5.0f );
				
				wall.durability = durability;
			}
			else {
				wall.durability = durability;
			}
		}
	}

	public void RemoveThiefWall( bool isimmediately = false ) {
		// Takes one layer, or all with isimmediately. When the wall is gone it records the cell in
		// history, completes the hidden thieves and destroys the wall.
		if( !ContainObject( Fly.Indexer.ThiefWall ) ) {
			return;
		}
		
		ThiefWall thiefWall = GetObject<ThiefWall>( Fly.Indexer.ThiefWall );
		
		if( thiefWall ) {
			Fly.Indexer targ;

			// A 2-layer wall plays break animation B and a 1-layer wall plays A.
			if( thiefWall.durability == 2 ) {
				targ = Fly.Indexer.breakThiefWallB;
			}
			else {
				targ = Fly.Indexer.breakThiefWallA;
			}

			PackedSprite breakThiefWall = GetObject<PackedSprite>( targ );
			
			if( breakThiefWall ) {
				Speaker.instance.Play( SoundTags.IG_FX_JELLY_BREAK );
				
				Vector3 p = transform.position;
				p.z -= 50.0f; // 마법장갑이 날아다니는것보다 위로
				breakThiefWall.transform.position = p;
				((AutoSpriteBase)breakThiefWall).PlayAnim( 0 );
				breakThiefWall.SetAnimCompleteDelegate( (anim)=>{
					breakThiefWall.SetAnimCompleteDelegate( null );
					RemoveObject( targ );
					breakThiefWall = null;
				} );
			}
			
			if( !isimmediately ) {
				if( thiefWall.durability > 0 ) {
					--thiefWall.durability;
				}
				else {
					thiefWall.durability = 0;
				}
			}
			else {
				thiefWall.durability = 0;
			}
			
			if( thiefWall.durability == 0 ) {
				_stage._history.AddHistory( this );

				if( ContainObject( Fly.Indexer.ThiefA ) ) {
					Thief th = GetObject<Thief>( Fly.Indexer.ThiefA );
					if( th ) {
						th.Complete();
					}
				}
				else if( ContainObject( Fly.Indexer.ThiefB ) ) {
					Thief th = GetObject<Thief>( Fly.Indexer.ThiefB );
					if( th ) {
						th.Complete();
					}
				}
				else if( ContainObject( Fly.Indexer.ThiefC ) ) {
					Thief th = GetObject<Thief>( Fly.Indexer.ThiefC );
					if( th ) {
						th.Complete();
					}
				}

				if( ContainObject( Fly.Indexer.ThiefD ) ) {
					Thief th = GetObject<Thief>( Fly.Indexer.ThiefD );
					if( th ) {
						th.Complete();
					}
				}
				else if( ContainObject( Fly.Indexer.ThiefE ) ) {
					Thief th = GetObject<Thief>( Fly.Indexer.ThiefE );
					if( th ) {
						th.Complete();
					}
				}
				else if( ContainObject( Fly.Indexer.ThiefF ) ) {
					Thief th = GetObject<Thief>( Fly.Indexer.ThiefF );
					if( th ) {
						th.Complete();
					}
				}

				DestroyThiefWall();
			}
		}
	}

	public void DestroyThiefWall() {
		if( !ContainObject( Fly.Indexer.ThiefWall ) ) {
			return;
		}
		
		RemoveObject( Fly.Indexer.ThiefWall );
	}



	/// EX ///

	public void AddJewel( Category category ) {
		// Takes a jewel from the pool only when the cell is empty, resets its transform on the
		// platform and loads it at this cell's coordinates. The category is set on every call, so
		// an existing jewel is recoloured.
		if( !HasJewel() ) {
			GameObject jObj = (GameObject)flyweights.Acquire( 0 );
			
			Jewel j = jObj.GetComponent<Jewel>();
			
			if( j ) {
				j.gameObject.SetActive( true );
				
				j.transform.parent = _platform;
				j.transform.localScale = Vector3.one;
				j.transform.localPosition = Vector3.zero;
				j.transform.localEulerAngles = Vector3.zero;
				j.Load( _posX, _posY );
				j.equipment = Equipment.None;
				
				_jewel = j;
			}
		}
		
		_jewel.category = category;
	}

	public void AddRandomJewel( bool isJustStarted = false ) {
		// A jewel still marked Random is replaced by a real random category; any other jewel is
		// kept.
		if( HasJewel() && _jewel.category != Category.Random ) {
			return;
		}

		Category category = _stage.controls.GetRandomCategory();
		AddJewel( category );
		jewel.EquipRandom( isJustStarted );
	}

	public void AddRandomJewelToConveyor() {
		// Does nothing unless the cell carries a conveyor.
		if( !ContainObject( Fly.Indexer.Conveyor ) ) {
			return;
		}

		Conveyor cov = GetObject<Conveyor>( Fly.Indexer.Conveyor );

		cov.EquipRandomJewel();
	}

	public void ShowMinimonEquipEffect() {
		// Plays the equip sprite on the platform and removes it when the animation ends.
		PackedSprite sprite = GetObject<PackedSprite>( Fly.Indexer.MinimonEquip );
		
		if( sprite ) {
			sprite.transform.parent = _platform;
			sprite.transform.localPosition = new Vector3( 0.0f, 0.0f, -6.0f );
			
			((AutoSpriteBase)sprite).PlayAnim( 0 );
			
			sprite.SetAnimCompleteDelegate( (anim)=>{
				sprite.SetAnimCompleteDelegate( null );
				sprite = null;

				RemoveObject( Fly.Indexer.MinimonEquip );
			} );
		}
	}

	public void ShowCopyChangeEffect( float angle ) {
		// Started by name, so it can be passed the angle.
		StartCoroutine( "_showCopyChangeEffect", angle );
	}

	private IEnumerator _showCopyChangeEffect( float angle ) {
		Animation anim = GetObject<Animation>( Fly.Indexer.CopyChangeEffect );

		if( anim != null ) {
			anim.transform.parent = _platform;
			anim.transform.localPosition = new Vector3( 0.0f, 0.0f, -30.0f );
			anim.transform.localEulerAngles = new Vector3( 0.0f, 0.0f, angle );
			
			anim.Play( "CopyChange" );

			yield return new WaitForSeconds( anim[ "CopyChange" ].length );
			
			RemoveObject( Fly.Indexer.CopyChangeEffect );
		}

		yield return 0;
	}

	/// <summary>
	/// Plays a skill sprite on the platform, removes it when done, and only then calls onCompleted.
	/// </summary>
	private void _showMinimonSkillEffect( Fly.Indexer index, System.Action onCompleted ) {
		PackedSprite sprite = GetObject<PackedSprite>( index );
		
		if( sprite != null ) {
			sprite.transform.parent = _platform;
			sprite.transform.localPosition = new Vector3( 0.0f, 0.0f, -30.0f );
			
			((AutoSpriteBase)sprite).PlayAnim( 0 );
			
			sprite.SetAnimCompleteDelegate( (anim)=>{
				sprite.SetAnimCompleteDelegate( null );
				sprite = null;
				
				RemoveObject( index );
				
				// 상대방의 스프라이트 모듈을 참조하기 때문에 콜백은 RemoveObject 뒤에 불러야 한다.
				if( onCompleted != null ) {
					onCompleted();
				}
			} );
		}
	}

	/// EX ///

	public void ShowMinimonApplyEffect( System.Action onCompleted ) {
		Speaker.instance.PlayLoop( SoundTags.IG_FX_BLOCKSKILL_APPLY, 3, 0.7f );
		_showMinimonSkillEffect( Fly.Indexer.SkillEffectApply, onCompleted );
	}

	/// EX ///

	public void ShowMinimonBlockBreakEffect( System.Action onCompleted ) {
		Speaker.instance.Play( SoundTags.IG_FX_BLOCKSKILL_BREAK );
		_showMinimonSkillEffect( Fly.Indexer.SkillBlockBreak, onCompleted );
	}
	
	/// EX ///
	
	public void ShowMinimonChangeBlockEffect( System.Action onCompleted ) {
		Speaker.instance.Play( SoundTags.IG_FX_BLOCKSKILL_CHANGE );
		_showMinimonSkillEffect( Fly.Indexer.SkillChangeBlock, onCompleted );
	}

	public void ShowHyperEquipEffect() {
		// Started by name so DestroyEquipEffect can stop it early.
		StartCoroutine( "_showHyperEquipEffect" );
	}
	
	private IEnumerator _showHyperEquipEffect() {
		Animation freeHyper = GetObject<Animation>( Fly.Indexer.EquipHyperEffect );

		if( freeHyper ) {
			freeHyper.transform.parent = _platform;
			freeHyper.transform.localPosition = new Vector3( 0.0f, 0.0f, -6.0f );
			freeHyper.Play( "FreeHyper" );
			yield return new WaitForSeconds( freeHyper[ "FreeHyper" ].length );
			
			DestroyEquipEffect();
		}
		else {
			yield return 0;
		}
	}

	public void DestroyEquipEffect() {
		// Stops the running effect before removing its piece, so the coroutine does not remove it
		// a second time.
		if( ContainObject( Fly.Indexer.EquipHyperEffect ) ) {
			StopCoroutine( "_showHyperEquipEffect" );

			RemoveObject( Fly.Indexer.EquipHyperEffect );
		}
	}

	public void UnloadJewel() {
		// Unloads the jewel object and forgets it; an empty cell is left alone.
		if( _jewel ) {
			_jewel.Unload();
			_jewel = null;
		}
	}

	public void ClearJewel() {
		// Forgets the jewel without unloading it, for when the same object moves to another cell.
		_jewel = null;
	}

	public void PushJewel( Jewel j ) {
		// The old cell drops its reference without unloading, so the same jewel object is reloaded
		// here.
		j.basehold.ClearJewel();
		j.Load( _posX, _posY );
	}

	public void ConveyJewel( Jewel j ){
		// A null jewel empties the cell; otherwise the jewel is moved along the belt to this cell.
		if( j != null ) {
			j.Convey( _posX, _posY );
		}
		else {
			_jewel = null;
		}
	}

	public bool HasJewel() {
		if( _jewel == null ) {
			return false;
		}		
		
		return true;
	}

	// PASSAGE //
	public void EquipPassage() {
		// A passage holds no jewel and no wormhole indices.
		baseState = BaseHoldState.Passage;
		_fixtureCategory = FixtureCategory.None;
		_entranceIndex = -1;
		_exitIndex = -1;
		UnloadJewel();
	}

	// MAGIC POT //
	public MagicPot EquipMagicPot( MagicPotCategory magicpotCategory ) {
		// Refused when a pot is already present. Otherwise it clears every peripheral and the
		// jewel, initialises the pot and sets the MagicPot state.
		if( ContainObject( Fly.Indexer.MagicPot ) ) {
			return null;
		}

		RemoveAllPeripherals();

		MagicPot magicpot = GetObject<MagicPot>( Fly.Indexer.MagicPot );
		if( magicpot != null ) {
			if( HasJewel() ) {
				UnloadJewel();
			}
			
			magicpot.transform.parent = _platform;
			magicpot.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );

			magicpot.Init( magicpotCategory, this );

			baseState = BaseHoldState.MagicPot;
			_fixtureCategory = FixtureCategory.None;
			_entranceIndex = -1;
			_exitIndex = -1;

			return magicpot;
		}

		return null;
	}
	
	public void DestroyMagicPot() {
		// Unregisters the pot's Reset from the stage before removing it.
		if( !ContainObject( Fly.Indexer.MagicPot ) ) {
			return;
		}

		MagicPot magicpot = GetObject<MagicPot>( Fly.Indexer.MagicPot );
		if( magicpot ) {
			_stage.RemoveResetMagicPot( magicpot.Reset );
		}

		RemoveObject( Fly.Indexer.MagicPot );
		baseState = BaseHoldState.Normal;
		_fixtureCategory = FixtureCategory.None;
	}

	public void SoakInMagicPot( Jewel jewel ) {
		// Lets the pot change a jewel passing through it; does nothing without a pot.
		if( !ContainObject( Fly.Indexer.MagicPot ) ) {
			return;
		}

		MagicPot magicpot = GetObject<MagicPot>( Fly.Indexer.MagicPot );
		if( magicpot ) {
			magicpot.SoakedInMagicPot( jewel );
		}
	}

	//CHAINMAN
	public ChainMan EquipChainMan() {
		// Refused when a chain man is already present. Otherwise it clears every peripheral and
		// the jewel and makes the cell a ChainMan fixture.
		if( ContainObject( Fly.Indexer.ChainMan ) ) {
			return null;
		}

		RemoveAllPeripherals();

		ChainMan chainman = GetObject<ChainMan>( Fly.Indexer.ChainMan );
		if( chainman != null ) {
			if( HasJewel() ) {
				UnloadJewel();
			}
			
			chainman.transform.parent = _platform;
			chainman.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );

			chainman.Init( _stage, this );

			baseState = BaseHoldState.Fixture;
			_fixtureCategory = FixtureCategory.ChainMan;

			return chainman;
		}

		return null;
	}

	public void RemoveChainMan( bool isimmediately = false ) {
		// Takes one durability, or all with isimmediately, and shows a damage animation. At zero
		// it plays the break effect, records history, credits the scoreboard in chain-man missions
		// and destroys the piece.
		if( !ContainObject( Fly.Indexer.ChainMan ) ) {
			return;
		}
		
		ChainMan chainman = GetObject<ChainMan>( Fly.Indexer.ChainMan );

		if( chainman ) {
			if( !isimmediately ) {
				if( chainman.durability > 0 ) {
					--chainman.durability;
				}
			}
			else {
				chainman.durability = 0;
			}

			// The first damage animation starts after 0.1 seconds. If one is already showing, it
			// restarts at once with the new durability.
			if( !ContainObject( Fly.Indexer.DamageChainMan ) ) {
				StopCoroutine( "_animDamageChainMan" );

				StartCoroutine( _delay( 0.1f, ()=>{
					StartCoroutine( "_animDamageChainMan", chainman.durability );
				} ) );
			}
			else {
				StartCoroutine( "_animDamageChainMan", chainman.durability );
			}
			
			if( chainman.durability != 0 ) {
				return;
			}
			
			StartCoroutine( "_animbreakChainEffect" );

			_stage._history.AddHistory( _fixtureCategory );

			if( Scoreboard.instance.missionType == MissionType.ChainmanClear ) {
				Scoreboard.instance.Achieve( 0, 0 );
			}

			DestroyChainMan();
		}
	}


	private IEnumerator _animDamageChainMan( int durability ) {
		Animation damageChainman = GetObject<Animation>( Fly.Indexer.DamageChainMan );

		if( damageChainman ) {
			Vector3 p = transform.position;
			p.z -= 9.0f;
			damageChainman.transform.position = p;
			
			// The rotation steps by 60 degrees per remaining durability: 0 gives 300, 1 gives 240,
			// down to 5 giving 0; other values use 300.
			switch( durability ) {
			case 0 :
				damageChainman.transform.localEulerAngles = new Vector3( 0.0f, 0.0f, 300.0f );
				break;
				
			case 1 :
				damageChainman.transform.localEulerAngles = new Vector3( 0.0f, 0.0f, 240.0f );
				break;
				
			case 2 :
				damageChainman.transform.localEulerAngles = new Vector3( 0.0f, 0.0f, 180.0f );
				break;
				
			case 3 :
				damageChainman.transform.localEulerAngles = new Vector3( 0.0f, 0.0f, 120.0f );
				break;
				
			case 4 :
				damageChainman.transform.localEulerAngles = new Vector3( 0.0f, 0.0f, 060.0f );
				break;
				
			case 5 :
				damageChainman.transform.localEulerAngles = new Vector3( 0.0f, 0.0f, 000.0f );
				break;
				
			default :
				damageChainman.transform.localEulerAngles = new Vector3( 0.0f, 0.0f, 300.0f );
				break;
			}

			damageChainman.Stop();
			damageChainman.Play( "damageChainman" );
			yield return new WaitForSeconds( damageChainman[ "damageChainman" ].length );
			RemoveObject( Fly.Indexer.DamageChainMan );
			damageChainman = null;
		}
	}
	
	private IEnumerator _animbreakChainEffect() {
		// Plays the chain-man break animation at the cell and removes it after the clip length.
		Animation breakChainman = GetObject<Animation>( Fly.Indexer.BreakChainMan );
		
		if( breakChainman ) {
			Vector3 p = transform.position;
			p.z -= 100.0f;
			breakChainman.transform.position = p;
			breakChainman.Play( "breakChainman" );
			yield return new WaitForSeconds( breakChainman[ "breakChainman" ].length );
			RemoveObject( Fly.Indexer.BreakChainMan );
			breakChainman = null;
		}
	}

	private IEnumerator _animEquipChainEffect() {
		// Plays the chain animation on a cell a chain trail has reached.
		Animation equipchain = GetObject<Animation>( Fly.Indexer.EquipChain );
		
		if( equipchain ) {
			Vector3 p = transform.position;
			p.z -= 100.0f;
			equipchain.transform.position = p;
			equipchain.Play( "equipChain" );
			yield return new WaitForSeconds( equipchain[ "equipChain" ].length );
			RemoveObject( Fly.Indexer.EquipChain );
			equipchain = null;
		}
	}

	public void DestroyChainMan() {
		// Unregisters the chain man's start- and end-of-turn actions before removing it.
		if( !ContainObject( Fly.Indexer.ChainMan ) ) {
			return;
		}

		ChainMan chainman = GetObject<ChainMan>( Fly.Indexer.ChainMan );
		if( chainman ) {
			_stage.RemoveChainmanStartAction( chainman.ChainmanStartTurn );
			_stage.RemoveChainmanEndAction( chainman.ChainmanEndTurn );
		}

		RemoveObject( Fly.Indexer.ChainMan );
		baseState = BaseHoldState.Normal;
		_fixtureCategory = FixtureCategory.None;

		Speaker.instance.Play( SoundTags.IG_FX_CHAINMAN_REMOVE );
	}

	public void MultiplyChain() {
		// Sends up to chainmanCount chains to plain cells with jewels that can be affected.
		// Candidates are taken by class in order normal, chameleon, bomb or mistery, hyper, and
		// low priority last.
		if( !ContainObject( Fly.Indexer.ChainMan ) ) {
			return;
		}

		List<BaseHold> selected = new List<BaseHold>();
		List<BaseHold> hyper = new List<BaseHold>();
		List<BaseHold> normal = new List<BaseHold>();
		List<BaseHold> chameleon = new List<BaseHold>();
		List<BaseHold> bomb = new List<BaseHold>();
		List<BaseHold> lowPriority = new List<BaseHold>();

		for( int i = 0; i < _stage.baseholds.Length; ++i ) {
			for( int j = 0; j < _stage.baseholds[ i ].Length; ++j ){
				if( _stage.baseholds[ i ][ j ].baseState == BaseHoldState.None ) {
					BaseHold target = _stage.baseholds[ i ][ j ];

					if( target.HasJewel() && !target.jewel.IsNotEffected ) {
						if( target.isPriorityLow ) {
							lowPriority.Add( _stage.baseholds[ i ][ j ] );
						}
						else if( target.IsHyper ) {
							hyper.Add( _stage.baseholds[ i ][ j ] );
						}
						else if( target.jewel.equipment == Equipment.Chameleon ) {
							chameleon.Add( _stage.baseholds[ i ][ j ] );
						}
						else if( target.jewel.equipment == Equipment.Bomb || target.jewel.equipment == Equipment.Mistery ) {
							bomb.Add( _stage.baseholds[ i ][ j ] );
						}
						else {
							normal.Add( _stage.baseholds[ i ][ j ] );
						}
					}
				}
			}
		}

		// Each pick takes a random cell from the first non-empty class; the loop stops early when
		// all are empty.
		while( selected.Count < _stage.controls.chainmanCount ) {
			int r = 0;

			if( normal.Count > 0 ) {
				r = Random.Range( 0, normal.Count );
				selected.Add( normal[ r ] );
				normal.RemoveAt( r );
			}
			else if( chameleon.Count > 0 ) {
				r = Random.Range( 0, chameleon.Count );
				selected.Add( chameleon[ r ] );
				chameleon.RemoveAt( r );
			}
			else if( bomb.Count > 0 ) {
				r = Random.Range( 0, bomb.Count );
				selected.Add( bomb[ r ] );
				bomb.RemoveAt( r );
			}
			else if( hyper.Count > 0 ) {
				r = Random.Range( 0, hyper.Count );
				selected.Add( hyper[ r ] );
				hyper.RemoveAt( r );
			}
			else if( lowPriority.Count > 0 ) {
				r = Random.Range( 0, lowPriority.Count );
				selected.Add( lowPriority[ r ] );
				lowPriority.RemoveAt( r );
			}
			else {
				break;
			}
		}
		
		hyper.Clear();
		normal.Clear();
		chameleon.Clear();
		bomb.Clear();
		lowPriority.Clear();

		if( selected.Count == 0 ) {
			selected.Clear();
			return;
		}

		Speaker.instance.Play( SoundTags.IG_FX_CHAINMAN_CREATE );
		
		while( selected.Count > 0 ) {
			int r = Random.Range( 0, selected.Count );
			SnowChainTrail( selected[ r ], 0.3f );

			selected.RemoveAt( r );
		}
		
		selected.Clear();
	}
	
	private void SnowChainTrail( BaseHold dest, float dur ) {
		// Flies a chain to dest while holding Jewel.readyCount up. dest becomes a Fixture at
		// launch and gets a chain fixture on landing.
		++Jewel.readyCount;
		
		Vector3 s = transform.position;
		s.z -= 200.0f;
		Vector3 d = dest.transform.position;
		d.z -= 200.0f;

		GameObject trail = dest.GetObject( Fly.Indexer.ChainTrail );
		if( trail ) {
			trail.transform.parent = null;
			trail.transform.position = s;
			trail.transform.localScale = Vector3.one;
			
			Vector3 diff = d - s;
			
			dest.baseState = BaseHoldState.Fixture;
			
			AnimateScale.Do( trail
			                , EZAnimation.ANIM_MODE.By
			                , Vector3.zero
			                , Vector3.one
			                , EZAnimation.GetInterpolator( (EZAnimation.EASING_TYPE)37 )
			                , 0.2f
			                , 0.0f
			                , null
			                , null
			               );
			
			AnimatePosition.Do( trail
			                   , EZAnimation.ANIM_MODE.To
			                   , d
			                   , EZAnimation.GetInterpolator( (EZAnimation.EASING_TYPE)37 )
			                   , dur
			                   , 0.0f
			                   , null
			                   , (EZAnimation anim)=>{
				--Jewel.readyCount;
				
				StartCoroutine( dest._animEquipChainEffect() );

				dest.EquipChain();
				
				dest.RemoveObject( Fly.Indexer.ChainTrail );
				
				trail = null;
			} );
		}
		else {
			--Jewel.readyCount;
		}
	}

	//GATPA
	public void EquipGatpa( Category category, bool justJumped = false ) {
		// Refused when a gatpa is already present. A newly placed gatpa removes the jewel; one
		// that has just jumped keeps it. The cell becomes a Gatpa fixture with no wormhole
		// indices.
		if( ContainObject( Fly.Indexer.Gatpa ) ) {
			return;
		}
		
		Gatpa gatpa = GetObject<Gatpa>( Fly.Indexer.Gatpa );
		if( gatpa ) {
			if( !justJumped && HasJewel() ) {
				UnloadJewel();
			}
			
			gatpa.transform.parent = _platform;
			gatpa.transform.localPosition = new Vector3( 0.0f, 0.0f, -30.0f );
			
			gatpa.Init( category, justJumped );

			// A gatpa that has just jumped cannot move again until the stage runs its activation
			// actions.
			if( justJumped ) {
				_stage.AddActivateGatpaAction( () => {
					gatpa.canMove = true;
				} );
			}
			
			baseState = BaseHoldState.Fixture;
			_fixtureCategory = FixtureCategory.Gatpa;

			_entranceIndex = -1;
			_exitIndex = -1;
		}
	}
	
	public void DestroyGatpa() {
		if( !ContainObject( Fly.Indexer.Gatpa ) ) {
			return;
		}
		
		RemoveObject( Fly.Indexer.Gatpa );
		baseState = BaseHoldState.Normal;
		_fixtureCategory = FixtureCategory.None;
	}
	
	public void JumpGatpa() {
		// Moves the gatpa to another plain cell, then bursts that cell and its neighbours. Nothing
		// happens in party time, when there is no gatpa, or before it may move.
		if( !ContainObject( Fly.Indexer.Gatpa ) ) {
			return;
		}

		if( _stage.isPartyTime ) {
			return;
		}
		
		Gatpa ownGatpa = GetObject<Gatpa>( Fly.Indexer.Gatpa );
		if( !ownGatpa.canMove ) {
			return;
		}

		Category gatpaC = ownGatpa.category;
		bool gatpaHyper = ownGatpa.isHyperGatpa;
		
		// Only the category and hyper flag are kept, since the piece on this cell is destroyed
		// when it jumps.
		ownGatpa = null;

		BaseHold target = null;
		List<BaseHold> hyper = new List<BaseHold>();
		List<BaseHold> normal = new List<BaseHold>();
		List<BaseHold> chameleon = new List<BaseHold>();
		List<BaseHold> bomb = new List<BaseHold>();
		List<BaseHold> lowPriority = new List<BaseHold>();

		for( int i = 0; i < _stage.baseholds.Length; ++i ) {
			for( int j = 0; j < _stage.baseholds[ i ].Length; ++j ){
				if( _stage.baseholds[ i ][ j ].baseState == BaseHoldState.None ) {
					BaseHold target2 = _stage.baseholds[ i ][ j ];

					// Targets are plain cells with an affectable jewel and no conveyor, taken in
					// the same class order as MultiplyChain.
					if( target2.HasJewel() && !target2.ContainObject( Fly.Indexer.Conveyor ) && !target2.jewel.IsNotEffected ) {
						if( target2.isPriorityLow ) {
							lowPriority.Add( _stage.baseholds[ i ][ j ] );
						}
						else if( target2.IsHyper ) {
							hyper.Add( _stage.baseholds[ i ][ j ] );
						}
						else if( target2.jewel.equipment == Equipment.Chameleon ) {
							chameleon.Add( _stage.baseholds[ i ][ j ] );
						}
						else if( target2.jewel.equipment == Equipment.Bomb || target2.jewel.equipment == Equipment.Mistery ) {
							bomb.Add( _stage.baseholds[ i ][ j ] );
						}
						else {
							normal.Add( _stage.baseholds[ i ][ j ] );
						}
					}
				}
			}
		}

		int r = 0;
		if( normal.Count > 0 ) {
			r = Random.Range( 0, normal.Count );
			target = normal[ r ];
		}
		else if( chameleon.Count > 0 ) {
			r = Random.Range( 0, chameleon.Count );
			target = chameleon[ r ];
		}
		else if( bomb.Count > 0 ) {
			r = Random.Range( 0, bomb.Count );
			target = bomb[ r ];
		}
		else if( hyper.Count > 0 ) {
			r = Random.Range( 0, hyper.Count );
			target = hyper[ r ];
		}
		else if( lowPriority.Count > 0 ) {
			r = Random.Range( 0, lowPriority.Count );
			target = lowPriority[ r ];
		}

		hyper.Clear();
		normal.Clear();
		chameleon.Clear();
		bomb.Clear();
		lowPriority.Clear();

		// With no target, the gatpa stays on this cell and the burst below happens here.
		if( target == null ) {
			target = this;
		}
		else {
			DestroyGatpa();
			target.EquipGatpa( gatpaC, true );
		}

		if( target == null ) {
			return;
		}
		
		Logger.Log.Invoke( "Target  : " + target.name );

		++Jewel.readyCount;
		
		if( target.ContainObject( Fly.Indexer.Gatpa ) ) {
			Gatpa gatpa = target.GetObject<Gatpa>( Fly.Indexer.Gatpa );
			gatpa.isHyperGatpa = StageControl.instance.IsGatpaHyperReady;
			
			Vector3 s = _platform.position;
			s.z -= 30.0f;
			gatpa.transform.position = s;
			
			Vector3 d = target._platform.localPosition;
			d.z -= 30.0f;

			Vector3 diff = target._platform.position - _platform.position;
			// The angle is atan of the offset turned by 90 degrees, with the sign chosen by
			// quadrant. For example, an offset of (10, 10) gives 45 − 90 = -45.
			float angle = Mathf.Atan( diff.y/diff.x )*Mathf.Rad2Deg;
			if( diff.x >= 0.0f ) {
				if( diff.y >= 0.0f ) {
					angle -= 90.0f;
				}
				else {
					angle += 90.0f;
				}
			}
			else {
				if( diff.y >= 0.0f ) {
					angle += 90.0f;
				}
				else {
					angle -= 90.0f;
				}
			}
			
			float mdur = gatpa.Move( angle, () => {
				// On landing, each neighbour with a jewel gets the small effect and a colour
				// effect. A hyper gatpa's colour effect destroys neighbour jewels; a normal one's
				// recolours them to its category.
				--Jewel.readyCount;
				
				BaseHold[] neighbors = target.CollectNeighbors();

				if( gatpa.isHyperGatpa ) {
					Speaker.instance.Play( SoundTags.IG_FX_SLINE_C );
					
					foreach( BaseHold b in neighbors ) {
						if( b != null ) {
							if( b.HasJewel() ) {
								b.AnimGatpaSmallEffect( gatpa.category, gatpa.isHyperGatpa );
								b.AnimGatpaColor( b.jewel.transform, gatpa.category, gatpa.isHyperGatpa );
							}
						}
					}
					
					if( target.HasJewel() ) {
						// The target is banged with its state set to Normal for the call, so
						// IsPared lets the jewel break, then set back to Fixture for the gatpa.
						target.baseState = BaseHoldState.Normal;
						target.Bang( gatpa.category, false, false );
						target.baseState = BaseHoldState.Fixture;
					}
				}
				else {
					Speaker.instance.Play( SoundTags.IG_FX_SLINE_B );
					
					foreach( BaseHold b in neighbors ) {
						if( b != null ) {
							if( b.HasJewel() ) {
								b.AnimGatpaSmallEffect( gatpa.category, gatpa.isHyperGatpa );
								b.AnimGatpaColor( b.jewel.transform, gatpa.category, gatpa.isHyperGatpa );
							}
						}
					}
					
					if( target.HasJewel() ) {
						target.baseState = BaseHoldState.Normal;
						target.Bang( gatpa.category, true, false );
						target.baseState = BaseHoldState.Fixture;
					}
				}
				
				target.AnimGatpaEffect( gatpa.category, gatpa.isHyperGatpa );
			} );
			
			AnimatePosition.Do( gatpa.gameObject
			                   , EZAnimation.ANIM_MODE.To
			                   , d
			                   , EZAnimation.GetInterpolator( (EZAnimation.EASING_TYPE)37 )
			                   , mdur
			                   , 0.0f
			                   , null
			                   , null
			                  );
		}
	}
	
	public void AnimGatpaEffect( Category c, bool isHyperGatpa ) {
		// A hyper gatpa plays the white second animation; otherwise the first animation is tinted
		// by category, and yellow is used for anything unlisted.
		PackedSprite gatpaEffect = GetObject<PackedSprite>( Fly.Indexer.GatpaEffect );
		
		if( gatpaEffect ) {
			Vector3 p = transform.position;
			p.z -= 150.0f; // 마법장갑이 날아다니는것보다 위로
			p.y += 60.0f;
			gatpaEffect.transform.position = p;
			gatpaEffect.transform.localScale = Vector2.one * 1.8f;
			
			if( isHyperGatpa ) { // 항상 모두 터짐
				gatpaEffect.color = new Color32( 255, 255, 255, 255 );
				gatpaEffect.spriteMesh.UpdateColors( gatpaEffect.color );
				((AutoSpriteBase)gatpaEffect).PlayAnim( 1 );
			}
			else {
				switch( c ) {
				case Category.Yellow :
					gatpaEffect.color = new Color32( 255, 239, 62, 255 );
					break;
					
				case Category.Brown :
					gatpaEffect.color = new Color32( 255, 156, 31, 255 );
					break;
					
				case Category.Blue :
					gatpaEffect.color = new Color32( 72, 236, 255, 255 );
					break;
					
				case Category.Green :
					gatpaEffect.color = new Color32( 184, 255, 72, 255 );
					break;
					
				case Category.White :
					gatpaEffect.color = new Color32( 255, 250, 240, 255 );
					break;
					
				case Category.Pink :
					gatpaEffect.color = new Color32( 255, 130, 139, 255 );
					break;
					
				case Category.Red :
					gatpaEffect.color = new Color32( 255, 129, 36, 255 );
					break;
				default :
					gatpaEffect.color = new Color32( 255, 239, 62, 255 );
					break;
					
				}
				gatpaEffect.spriteMesh.UpdateColors( gatpaEffect.color );
				((AutoSpriteBase)gatpaEffect).PlayAnim( 0 );
			}
			
			gatpaEffect.SetAnimCompleteDelegate( (anim)=>{
				gatpaEffect.SetAnimCompleteDelegate( null );
				gatpaEffect = null;
				
				RemoveObject( Fly.Indexer.GatpaEffect );
			} );
		}
	}

	public void AnimGatpaSmallEffect( Category c, bool isHyperGatpa ) {
		// Smaller version of the gatpa effect for neighbours, with the same colour choice.
		PackedSprite gatpaSmallEffect = GetObject<PackedSprite>( Fly.Indexer.GatpaSmallEffect );
		
		if( gatpaSmallEffect ) {
			Vector3 p = transform.position;
			p.z -= 150.0f; // 마법장갑이 날아다니는것보다 위로
			gatpaSmallEffect.transform.position = p;
			
			if( isHyperGatpa ) { // 항상 모두 터짐
				gatpaSmallEffect.color = new Color32( 255, 255, 255, 255 );
				gatpaSmallEffect.spriteMesh.UpdateColors( gatpaSmallEffect.color );
				((AutoSpriteBase)gatpaSmallEffect).PlayAnim( 1 );
			}
			else {
				switch( c ) {
				case Category.Yellow :
					gatpaSmallEffect.color = new Color32( 255, 239, 62, 255 );
					break;
					
				case Category.Brown :
					gatpaSmallEffect.color = new Color32( 255, 156, 31, 255 );
					break;
					
				case Category.Blue :
					gatpaSmallEffect.color = new Color32( 72, 236, 255, 255 );
					break;
					
				case Category.Green :
					gatpaSmallEffect.color = new Color32( 184, 255, 72, 255 );
					break;
					
				case Category.White :
					gatpaSmallEffect.color = new Color32( 255, 250, 240, 255 );
					break;
					
				case Category.Pink :
					gatpaSmallEffect.color = new Color32( 255, 130, 139, 255 );
					break;
					
				case Category.Red :
					gatpaSmallEffect.color = new Color32( 255, 129, 36, 255 );
					break;

				default:
					gatpaSmallEffect.color = new Color32( 255, 239, 62, 255 );
					break;
				}
				gatpaSmallEffect.spriteMesh.UpdateColors( gatpaSmallEffect.color );
				((AutoSpriteBase)gatpaSmallEffect).PlayAnim( 0 );
			}
			
			gatpaSmallEffect.SetAnimCompleteDelegate( (anim)=>{
				gatpaSmallEffect.SetAnimCompleteDelegate( null );
				gatpaSmallEffect = null;
				
				RemoveObject( Fly.Indexer.GatpaSmallEffect );
			} );
		}
	}

	
	public void AnimGatpaColor( Transform tran, Category c, bool doDestroy ) {
		// When the colour effect ends, the cell is banged if doDestroy is set, and otherwise its
		// jewel takes category c. A second call while one is running is ignored.
		if( ContainObject( Fly.Indexer.GatpaColor ) ) {
			return;
		}
		
		GatpaColor gatpaColor = GetObject<GatpaColor>( Fly.Indexer.GatpaColor );
		
		if( gatpaColor ) {
			Vector3 p = transform.position;
			p.z -= 50.0f; // 마법장갑이 날아다니는것보다 위로
			gatpaColor.transform.position = p;

			gatpaColor.Play( tran, ()=>{
				if( doDestroy ) {
					Bang( c, true, false );
				}
				else if( HasJewel() ) {
					jewel.category = c;
				}
				RemoveObject( Fly.Indexer.GatpaColor );
			} );
		}
	}
	
	//ENTRANCE
	public void EquipEntrance() {
		// Keeps any exit bits, replaces the entrance bits with the plain entrance, clears the
		// fixture and entrance index and removes the jewel. An exit cell therefore becomes a
		// combined entrance-and-exit cell.
		baseState = baseState & BaseHoldState.ExitFilter;	// entrance를 받기 전에 exit filter부터 처리해야 한다
		baseState |= BaseHoldState.Entrance;
		_fixtureCategory = FixtureCategory.None;
		_entranceIndex = -1;
		UnloadJewel();
	}

	//BOMB ENTRANCE
	public void EquipBombEntrance() {
		baseState = baseState & BaseHoldState.ExitFilter;
		baseState |= BaseHoldState.BombEntrance;
		_fixtureCategory = FixtureCategory.None;
		_entranceIndex = -1;
		UnloadJewel();
	}

	//WORMHOLE ENTRANCE
	public void EquipWormholeEntrance( int index ) {
		// Same as the other entrances but stores the wormhole index.
		baseState = baseState & BaseHoldState.ExitFilter;
		baseState |= BaseHoldState.WormholeEntrance;
		_fixtureCategory = FixtureCategory.None;
		_entranceIndex = index;
		UnloadJewel();
	}

	//BARAM ENTRANVE
	public void EquipBaramEntrance() {
		baseState = baseState & BaseHoldState.ExitFilter;
		baseState |= BaseHoldState.BaramEntrance;
		_fixtureCategory = FixtureCategory.None;
		_entranceIndex = -1;
		UnloadJewel();
	}

	//MISTERY ENTRANCE
	public void EquipMisteryEntrance() {
		baseState = baseState & BaseHoldState.ExitFilter;
		baseState |= BaseHoldState.MisteryEntrance;
		_fixtureCategory = FixtureCategory.None;
		_entranceIndex = -1;
		UnloadJewel();
	}
	
	//CHAMELEON ENTRANCE
	public void EquipChameleonEntrance() {
		baseState = baseState & BaseHoldState.ExitFilter;
		baseState |= BaseHoldState.ChameleonEntrance;
		_fixtureCategory = FixtureCategory.None;
		_entranceIndex = -1;
		UnloadJewel();
	}
	
	//EXIT
	public void EquipCupCakeExit() {
		// Keeps any entrance bits and replaces the exit bits with a cake exit, so an entrance cell
		// becomes a combined cell.
		baseState = baseState & BaseHoldState.EntranceFilter;	// exit를 받기 전에 entrance filter부터 처리해야 한다
		baseState |= BaseHoldState.CakeExit;
		_fixtureCategory = FixtureCategory.None;
		exitCategory = ExitCategory.CupCake;
		_exitIndex = -1;
		UnloadJewel();
	}
	
	//WORMHOLE EXIT
	public void EquipWormHoleExit( int index ) {
		// Same as the cake exit but records the wormhole index for pairing in UpdateBaseHoldInfo.
		baseState = baseState & BaseHoldState.EntranceFilter;
		baseState |= BaseHoldState.WormholeExit;
		_fixtureCategory = FixtureCategory.None;
		exitCategory = ExitCategory.WormHole;
		_exitIndex = index;
		UnloadJewel();
	}


	/// plane ///
	public void EquipNotUsed() {
		// Turns the cell into an unused plane with no jewel, fixture, exit or indices.
		baseState = BaseHoldState.NotUsed;
		_fixtureCategory = FixtureCategory.None;
		exitCategory = ExitCategory.None;

		_entranceIndex = -1;
		_exitIndex = -1;

		UnloadJewel();
	}

	public BaseHold ShowHintEffect() {
		// Plays the hint sprite and removes it when done; returns this cell so the call can be
		// chained.
		Speaker.instance.Play( SoundTags.IG_FX_HINT );

		PackedSprite hint = GetObject<PackedSprite>( Fly.Indexer.Hint );
		
		if( hint ) {
			hint.transform.parent = transform;
			hint.transform.localPosition = new Vector3( 0.0f, 0.0f, -27.0f );
			
			((AutoSpriteBase)hint).PlayAnim( 0 );
			
			hint.SetAnimCompleteDelegate( (anim)=>{
				hint.SetAnimCompleteDelegate( null );

				RemoveHintEffect();
			} );
		}

		return this;
	}
	
	public void RemoveHintEffect() {
		if( ContainObject( Fly.Indexer.Hint ) ) {
			RemoveObject( Fly.Indexer.Hint );
		}
	}

	public BaseHold GetDirection( LPDirection dir ) {
		// The neighbour's coordinates come from Stage.Coordinate. Anything outside the 9 by 11
		// board gives null.
		int x = _posX;
		int y = _posY;

		Stage.Coordinate( dir, ref x, ref y );

		if( x >= 0 && x < 9 && y >= 0 && y < 11 ) {
			return _stage.baseholds[ x ][ y ];
		}

		return null;
	}

	public bool isValid {
		get {
			// Checked against the stage's actual array sizes.
			return _posX >= 0 && _posX < _stage.baseholds.Length && _posY >= 0 && _posY < _stage.baseholds[ _posX ].Length;
		}
	}

	public List<BaseHold> Collect( LPDirection dir ) {
		// Walks from this cell in dir until the board ends, keeping only map cells but walking
		// past the others.
		List<BaseHold> result = new List<BaseHold>();
		
		for( BaseHold p = this; p && p.isValid; p = p.GetDirection( dir ) ) {
			if( p.isMap ) {
				result.Add( p );
			}
		}

		return result;
	}

	public List<BaseHold> CollectExceptBaram( LPDirection dir ) {
		List<BaseHold> result = new List<BaseHold>();
		
		// Same walk, but it stops after the first cell whose jewel carries Baram equipment; that
		// cell is still included when it is a map cell.
		for( BaseHold p = this; p && p.isValid; p = p.GetDirection( dir ) ) {
			if( p.isMap ) {
				result.Add( p );
			}

			if( p.jewel && p.jewel.equipment == Equipment.Baram ) {
				break;
			}
		}

		return result;
	}

	public List<BaseHold> CollectLine( LPDirection dir1, LPDirection dir2 ) {
		// Lists the dir1 side, this cell, then the dir2 side.
		List<BaseHold> result = new List<BaseHold>();

		result.AddRange( Collect( dir1 ) );
		result.Add( this );
		result.AddRange( Collect( dir2 ) );

		return result;
	}

	public List<BaseHold> CollectLine( LPDirection dir ) {
		// Uses dir and its opposite to get a full line through this cell.
		LPDirection d2 = Jewel.GetOpponent( dir );

		return CollectLine( dir, d2 );
	}

	public BaseHold[] CollectNeighbors() {
		// The array is indexed by direction value, with null where the board ends.
		BaseHold[] neighbors = new BaseHold[ 6 ];
		for( int i = 0; i < neighbors.Length; ++i ) {
			neighbors[ i ] = GetDirection( (LPDirection)i );
		}

		return neighbors;
	}
	
	public HashSet<BaseHold> CollectNeighborsForThief() {
		// Gathers every cell within two steps; the HashSet drops cells reached by more than one
		// path.
		HashSet<BaseHold> result = new HashSet<BaseHold>();
		
		for( int i = (int)LPDirection.North; i <= (int)LPDirection.SouthWest; ++i ) {
			LPDirection d = (LPDirection)i;
			BaseHold neighbor = GetDirection( d );
			
			if( neighbor != null ) {
				result.Add( neighbor );

				BaseHold[] nns = neighbor.CollectNeighbors();
				if( nns != null ) {
					for( int j = 0; j < nns.Length; ++j ) {
						if( nns[ j ] != null ) {
							result.Add( nns[ j ] );
						}
					}
				}
			}
		}

		return result;
	}

	public void CollectImpacted( bool hyper ) {
		// Fixture cells other than honey add nothing. Otherwise the neighbours go into
		// _stage.impacted (only honey neighbours for a hyper burst), followed by this cell.
		if( _baseState == BaseHoldState.Fixture && _fixtureCategory != FixtureCategory.Honey ) {
			return;
		}
		
		BaseHold[] neighbors = CollectNeighbors();
		foreach( BaseHold n in neighbors ) {
			if( n ) {
				if( hyper ) {
					if( n.fixtureCategory == FixtureCategory.Honey ) {
						_stage.impacted.Add( n );
					}
				}
				else {
					_stage.impacted.Add( n );
				}
			}
		}
		
		_stage.impacted.Add( this );
	}

	public void InitBaseHoldState() {
		// When isOdd is false, only row 0 is NotUsed; when it is true, rows 0 and 1 are. Row 10 is
		// an entrance and every other row a plain cell. Wormhole links, indices and walls are
		// cleared.
		if( !isOdd && _posY == 0 ) {
			baseState = BaseHoldState.NotUsed;
		}
		else if( isOdd && _posY <= 1 ) {
			baseState = BaseHoldState.NotUsed;
		}
		else if( _posY == 10 ) {
			baseState = BaseHoldState.Entrance;
		}
		else {
			baseState = BaseHoldState.Normal;
		}

		oppositeEntrance = null;
		oppositeExit = null;

		_entranceIndex = -1;
		_exitIndex = -1;

		_wall = BaseHoldWall.None;
	}

	/// <summary>
	/// Write / Read
	/// </summary>
	public object Write() {
		// Unedited cells write nothing. Keys are written only for what the cell carries, and Read
		// looks each one up independently.
		if( !isFixed ) {
			return null;
		}

		Dictionary<string, object> obj = new Dictionary<string, object>();
		
		// x, y
		obj[ "x" ] = _posX;
		obj[ "y" ] = _posY;
		
		// state
		if( _baseState != BaseHoldState.None ) {
			obj[ "state" ] = System.Enum.GetName( typeof( BaseHoldState ), _baseState );
		}
		
		// Wormhole bits are tested by mask, so combined states keep their indices.
		if( (_baseState & BaseHoldState.WormholeEntrance) == BaseHoldState.WormholeEntrance ) {
			obj[ "eIndex" ] = _entranceIndex;
		}
		
		if( (_baseState & BaseHoldState.WormholeExit) == BaseHoldState.WormholeExit ) {
			obj[ "xIndex" ] = _exitIndex;
		}

		if( _baseState == BaseHoldState.MagicPot ) {
			if( ContainObject( Fly.Indexer.MagicPot ) ) {
				MagicPot magicPot = GetObject<MagicPot>( Fly.Indexer.MagicPot );
				if( magicPot ) {
					obj[ "category" ] = System.Enum.GetName( typeof( MagicPotCategory ), GetObject<MagicPot>( Fly.Indexer.MagicPot ).category );
					obj[ "durability" ] = magicPot.durability;
				}
			}
		}
		
		// fixture
		if( (_baseState & BaseHoldState.Fixture) == BaseHoldState.Fixture ) {
			obj[ "fixture" ] = System.Enum.GetName( typeof( FixtureCategory ), _fixtureCategory );

			// Durability and category of the fixture piece go under keys per fixture type; the
			// others store only the fixture name.
			switch( fixtureCategory ) {
			case FixtureCategory.ChainLock :
				if( ContainObject( Fly.Indexer.ChainLock ) ) {
					ChainLock chainLock = GetObject<ChainLock>( Fly.Indexer.ChainLock );
					obj[ "category" ] = (int)chainLock.category;
					obj[ "lock" ] = chainLock.durability;
				}
				break;

			case FixtureCategory.Stone :
				if( ContainObject( Fly.Indexer.Stone ) ) {
					obj[ "stone" ] = GetObject<Stone>( Fly.Indexer.Stone ).durability;
				}
				break;
				
			case FixtureCategory.ChainMan :
				if( ContainObject( Fly.Indexer.ChainMan ) ) {
					ChainMan chainman = GetObject<ChainMan>( Fly.Indexer.ChainMan );
					obj[ "chainMan" ] = chainman.initTurn;
					obj[ "durability" ] = chainman.durability;
				}
				break;
				
			case FixtureCategory.Gatpa :
				if( ContainObject( Fly.Indexer.Gatpa ) ) {
					Gatpa gatpa = GetObject<Gatpa>( Fly.Indexer.Gatpa );
					obj[ "category" ] = (int)gatpa.category;
				}
				break;
				
			case FixtureCategory.SnowFlake :
				if( ContainObject( Fly.Indexer.SnowFlake ) ) {
					obj[ "frozen" ] = GetObject<SnowFlake>( Fly.Indexer.SnowFlake ).frozen;
				}
				break;

			case FixtureCategory.Egg :
				if( ContainObject( Fly.Indexer.Egg ) ) {
					obj[ "egg" ] = System.Enum.GetName( typeof( Egg.EGG_CATEGORY ), GetObject<Egg>( Fly.Indexer.Egg ).category );
				}
				break;

			case FixtureCategory.Boss :
				if( _boss ) {
					obj[ "boss" ] = _boss.durability;
					obj[ "category" ] = System.Enum.GetName( typeof( BossCategory ), _boss.category );
				}
				break;

			case FixtureCategory.Shild :
				if( _shild ) {
					obj[ "shild" ] = _shild.durability;
					obj[ "bisym" ] = _shild.isBisymmetry;
				}
				break;

			case FixtureCategory.BigHammer :
				if( ContainObject( Fly.Indexer.BigHammer ) ) {
					obj[ "bisym" ] = GetObject<BigHammer>( Fly.Indexer.BigHammer ).isBisymmetry;
				}
				break;
			}
		}

		// Conveyor
		if( ContainObject( Fly.Indexer.Conveyor ) ) {
			Conveyor cor = GetObject<Conveyor>( Fly.Indexer.Conveyor );
			if( cor != null ) {
				obj[ "prev" ] = System.Enum.GetName( typeof( LPDirection ), cor.prev );
				obj[ "next" ] = System.Enum.GetName( typeof( LPDirection ), cor.next );
				obj[ "index" ] = cor.index;
			}
		}

		// Jelly
		if( ContainObject( Fly.Indexer.Jelly ) ) {
			obj[ "jelly" ] = GetObject<Jelly>( Fly.Indexer.Jelly ).durability;
		}

		// ThiefWall
		if( ContainObject( Fly.Indexer.ThiefWall ) ) {
			obj[ "thiefwall" ] = GetObject<ThiefWall>( Fly.Indexer.ThiefWall ).durability;
		}

		// Wall
		obj[ "wall" ] = (int)_wall;
		
		// jewel
		if( jewel != null ) {
			Dictionary<string, object> jewelObj = jewel.Write();
			
			if( jewelObj != null ) {
				obj[ "jewel" ] = jewelObj;
			}
		}

		obj[ "lowPriority" ] = _isPriorityLow;
		
		return obj;
	}

	/// <summary>
	/// The presence of a state key marks the cell as edited. Each state is rebuilt through its
	/// Equip method, so the pieces and flags come out as if placed by hand.
	/// </summary>
	public void Read( Dictionary<string, object> dict ) {
		object value;
		
		// state
		if( dict.TryGetValue( "state", out value ) ) {
			isFixed = true;
			_baseState = (BaseHoldState)(int)EnumHelper.Parse( typeof( BaseHoldState ), (string)value );
		}
		else {
			isFixed = false;
			_baseState = BaseHoldState.None;
		}

		switch( _baseState ) {
		case BaseHoldState.Entrance :
			// WORMHOLE
			if( dict.TryGetValue( "worm", out value ) ) {
				int index = System.Convert.ToInt32( value );
				if( index >= 0 ) {
					EquipWormholeEntrance( index );
				}
				else {
					EquipEntrance();
				}
			}
			break;
			
		case BaseHoldState.BombEntrance :
			EquipBombEntrance();
			break;
			
		case BaseHoldState.BaramEntrance :
			EquipBaramEntrance();
			break;
			
		case BaseHoldState.MisteryEntrance :
			EquipMisteryEntrance();
			break;
			
		case BaseHoldState.ChameleonEntrance :
			EquipChameleonEntrance();
			break;
			
		case BaseHoldState.WormholeEntrance:
			if( dict.TryGetValue( "eIndex", out value ) ) {
				int index = System.Convert.ToInt32( value );
				if( index >= 0 ) {
					EquipWormholeEntrance( index );
				}
			}
			break;
			
		case BaseHoldState.NotUsed:
			EquipNotUsed();
			break;
			
		case BaseHoldState.Passage:
			EquipPassage();
			break;
			
		case BaseHoldState.MagicPot:
			if( dict.TryGetValue( "category", out value ) ) {
				MagicPotCategory category = (MagicPotCategory)(int)EnumHelper.Parse( typeof( MagicPotCategory ), (string)value );

				MagicPot magicPot = EquipMagicPot( category );
				if( magicPot && dict.TryGetValue( "durability", out value ) ) {
					magicPot.durability = System.Convert.ToInt32( value );
				}
			}
			else {
				EquipMagicPot( MagicPotCategory.Flower );
			}
			break;

		// Exit stores its kind under the exit key; unknown or missing kinds are logged and leave
		// the exit unset.
		case BaseHoldState.Exit :
			if( dict.TryGetValue( "exit", out value ) ) {
				_exitCategory = (ExitCategory)(int)EnumHelper.Parse( typeof( ExitCategory ), (string)value );

				switch( _exitCategory ) {
				case ExitCategory.CupCake :
					EquipCupCakeExit();
					break;

				case ExitCategory.WormHole :
					if( dict.TryGetValue( "worm", out value ) ) {
						EquipWormHoleExit( System.Convert.ToInt32( value ) );
					}
					else {
						Logger.LogError( "Worm Index is wrong. : " + gameObject.name );
					}
					break;

				default:
					Logger.LogError( "ExitCategory is wrong. : " + gameObject.name );
					break;
				}
			}
			else {
				_exitCategory = ExitCategory.None;
				Logger.LogError( "ExitCategory is wrong. : " + gameObject.name );
			}
			break;
			
		case BaseHoldState.CakeExit :
			EquipCupCakeExit();
			break;
			
		case BaseHoldState.WormholeExit :
			if( dict.TryGetValue( "xIndex", out value ) ) {
				int index = System.Convert.ToInt32( value );
				if( index >= 0 ) {
					EquipWormHoleExit( index );
				}
			}
			break;

		// fixture
		case BaseHoldState.Fixture :
			if( dict.TryGetValue( "fixture", out value ) ) {
				_fixtureCategory = (FixtureCategory)(int)EnumHelper.Parse( typeof( FixtureCategory ), (string)value );

				switch( _fixtureCategory ) {
				case FixtureCategory.ChainLock :
					if( dict.TryGetValue( "category", out value ) ) {
						ChainLock chainLock = EquipChainLock();
						if( chainLock ) {
							// Unboxing to long requires the stored object to be exactly a long.
							chainLock.category = (Category)(long)value;

							if( dict.TryGetValue( "lock", out value ) ) {
								int durability = System.Convert.ToInt32( value );
								// Durabilities of zero or less keep the value the Equip call set.
								if( durability > 0 ) {
									chainLock.durability = durability;
								}
							}
						}
					}
					break;

				case FixtureCategory.BigChain :
					EquipBigChain();
					break;

				case FixtureCategory.Stone:
					if( dict.TryGetValue( "stone", out value ) ) {
						Stone stone = EquipStone();
						if( stone ) {
							int durability = System.Convert.ToInt32( value );
							if( durability > 0 ) {
								stone.durability = durability;
							}
						}
					}
					break;
					
				case FixtureCategory.ChainMan :
					if( dict.TryGetValue( "chainMan", out value ) ) {
						ChainMan chainman = EquipChainMan();
						
						if( chainman ) {
							int initTurn = System.Convert.ToInt32( value );
							if( initTurn > 0 ) {
								chainman.initTurn = initTurn;
							}
							
							if( dict.TryGetValue( "durability", out value ) ) {
								int durability = System.Convert.ToInt32( value );
								if( durability > 0 ) {
									chainman.durability = durability;
								}
							}
						}
					}
					break;
					
				case FixtureCategory.Gatpa:
					if( dict.TryGetValue( "category", out value ) ) {
						EquipGatpa( (Category)(long)value, false );
					}
					break;
					
				case FixtureCategory.SnowFlake:
					if( dict.TryGetValue( "frozen", out value ) ) {
						EquipSnowFlake( System.Convert.ToInt32( value ) );
					}
					break;
					
				case FixtureCategory.Boss:
					if( dict.TryGetValue( "boss", out value ) ) {
						int durability = System.Convert.ToInt32( value );
						if( dict.TryGetValue( "category", out value ) ) {
							// _boss is set only when EquipBoss succeeded, which needs the category
							// key and a supported category.
							EquipBoss( (BossCategory)(int)EnumHelper.Parse( typeof( BossCategory ), (string)value ) );
						}
						if( durability > 0 ) {
							_boss.durability = durability;
						}
					}
					break;

				case FixtureCategory.BigHammer:
					bool isBisym2 = false;
					if( dict.TryGetValue( "bisym", out value ) ) {
						isBisym2 = (bool)value;
					}
					else {
						isBisym2 = false;
					}
					EquipBigHammer( isBisym2 );
					break;
					
				case FixtureCategory.Shild:
					if( dict.TryGetValue( "shild", out value ) ) {
						int durability = System.Convert.ToInt32( value );
						bool isBisymmetry = false;
						
						if( dict.TryGetValue( "bisym", out value ) ) {
							isBisymmetry = (bool)value;
						}
						else {
							isBisymmetry = false;
						}
						
						EquipShild( isBisymmetry );
						
						if( durability > 0 ) {
							_shild.durability = durability;
						}
					}
					break;

				case FixtureCategory.Egg:
					if( dict.TryGetValue( "egg", out value ) ) {
						EquipEgg( (Egg.EGG_CATEGORY)(int)EnumHelper.Parse( typeof( Egg.EGG_CATEGORY ), (string)value ) );
					}
					break;

				case FixtureCategory.Chain :
					EquipChain();
					break;

				case FixtureCategory.Honey :
					EquipHoney();
					break;

				case FixtureCategory.HoneyBee :
				case FixtureCategory.HoneyPot:
					EquipHoneyPot();
					break;

				case FixtureCategory.NormalPak:
					EquipPak();
					break;

				case FixtureCategory.DamagePoint :
					break;
				}
			}
			else {
				_fixtureCategory = FixtureCategory.None;
				Logger.LogError( "FixtureCategory is wrong. : " + gameObject.name );
			}
			break;

		case BaseHoldState.CombBC :
			// Each combined state is rebuilt by equipping its entrance and its exit; each Equip
			// keeps the other half's bits, so the result carries both.
			EquipBombEntrance();
			EquipCupCakeExit();
			break;

		case BaseHoldState.CombBW :
			EquipBombEntrance();

			if( dict.TryGetValue( "xIndex", out value ) ) {
				int index = System.Convert.ToInt32( value );
				if( index >= 0 ) {
					EquipWormHoleExit( index );
				}
			}
			break;

		case BaseHoldState.CombEC :
			EquipEntrance();
			EquipCupCakeExit();
			break;

		case BaseHoldState.CombEW :
			EquipEntrance();

			if( dict.TryGetValue( "xIndex", out value ) ) {
				int index = System.Convert.ToInt32( value );
				if( index >= 0 ) {
					EquipWormHoleExit( index );
				}
			}
			break;

		case BaseHoldState.CombWC :
			EquipCupCakeExit();

			if( dict.TryGetValue( "eIndex", out value ) ) {
				int index = System.Convert.ToInt32( value );
				if( index >= 0 ) {
					EquipWormholeEntrance( index );
				}
			}
			break;

		case BaseHoldState.CombWW :
			if( dict.TryGetValue( "eIndex", out value ) ) {
				int index = System.Convert.ToInt32( value );
				if( index >= 0 ) {
					EquipWormholeEntrance( index );
				}
			}

			if( dict.TryGetValue( "xIndex", out value ) ) {
				int index = System.Convert.ToInt32( value );
				if( index >= 0 ) {
					EquipWormHoleExit( index );
				}
			}
			break;

		case BaseHoldState.CombRC :
			EquipBaramEntrance();
			EquipCupCakeExit();
			break;

		case BaseHoldState.CombRW :
			EquipBaramEntrance();

			if( dict.TryGetValue( "xIndex", out value ) ) {
				int index = System.Convert.ToInt32( value );
				if( index >= 0 ) {
					EquipWormHoleExit( index );
				}
			}
			break;

		case BaseHoldState.CombMC :
			EquipMisteryEntrance();
			EquipCupCakeExit();
			break;

		case BaseHoldState.CombMW :
			EquipMisteryEntrance();

			if( dict.TryGetValue( "xIndex", out value ) ) {
				int index = System.Convert.ToInt32( value );
				if( index >= 0 ) {
					EquipWormHoleExit( index );
				}
			}
			break;

		case BaseHoldState.CombCC :
			EquipChameleonEntrance();
			EquipCupCakeExit();
			break;
			
		case BaseHoldState.CombCW :
			EquipChameleonEntrance();

			if( dict.TryGetValue( "xIndex", out value ) ) {
				int index = System.Convert.ToInt32( value );
				if( index >= 0 ) {
					EquipWormHoleExit( index );
				}
			}
			break;
		}

		// CONVEYOR
		if( dict.TryGetValue( "prev", out value ) ) {
			LPDirection prev = LPDirection.None;
			LPDirection next = LPDirection.None;

			prev = (LPDirection)(int)EnumHelper.Parse( typeof( LPDirection ), (string)value );
			if( dict.TryGetValue( "next", out value ) ) {
				next = (LPDirection)(int)EnumHelper.Parse( typeof( LPDirection ), (string)value );
			}

			Conveyor cov = EquipConveyor( prev, next );
			if( cov != null && dict.TryGetValue( "index", out value ) ) {
				cov.index = System.Convert.ToInt32( value );
			}
		}

		// JELLY ICE
		if( dict.TryGetValue( "jelly", out value ) ) {
			int jDurability = System.Convert.ToInt32( value );
			EquipJelly( jDurability );
			// Jelly and thief walls mark the cell edited even on a plain cell.
			isFixed = true;
		}

		// THIEF WALL
		if( dict.TryGetValue( "thiefwall", out value ) ) {
			int twDurability = System.Convert.ToInt32( value );
			EquipThiefWall( twDurability );
			isFixed = true;
		}
		
		// WALL
		if( dict.TryGetValue( "wall", out value ) ) {
			_wall = (BaseHoldWall)System.Convert.ToInt32( value );
		}
		else {
			_wall = BaseHoldWall.None;
		}

		// Jewel
		if( dict.TryGetValue( "jewel", out value ) ) {
			// The jewel is created as Random and its saved data then read into it.
			AddJewel( Category.Random );
			jewel.Read( (Dictionary<string, object>)value );
		}

		if( dict.TryGetValue( "lowPriority", out value ) ) {
			isPriorityLow = (bool)value;
		}
	}

	/// MonoBehavior ///

	// Use this for initialization
		void Start () {
	
		}

	public override void OnDestroy() {
		// Drops references so destroyed cells hold no scene objects.
		base.OnDestroy();

		_floor = null;
		_platform = null;

		_jewel = null;

		_boss = null;
		_shild = null;
		
		_topAnchor = null;
		_cakeArrow = null;
		_crack = null;
		
		_oppositeEntrance = null;
		_oppositeExit = null;

		_ninjaPrefab = null;
		_shildPrefab = null;
	}


	public bool burstPartyTime{ 
		// Cleared by Unload and at the start of ParePeripheral.
		get{ 
			return _burstPartyTime; 
		} 
		set {
			_burstPartyTime = value;
		}
	}
	private bool _burstPartyTime;

	public void ShowHyperCombiParticle() {
		// Restarts the hyper combination particle effect by name; it is removed after 2 seconds.
		StopCoroutine( "_ShowHyperCombiParticle" );
		StartCoroutine( "_ShowHyperCombiParticle" );
	}
	
	private IEnumerator _ShowHyperCombiParticle() {
		HyperXCombiEff hyperXCombiEff = GetObject<HyperXCombiEff>( Fly.Indexer.HyperXCombiEff );
		
		if( hyperXCombiEff ) {
			Vector3 p = transform.position;
			p.z -= 100.0f;
			hyperXCombiEff.transform.position = p;
			
			hyperXCombiEff.LoadParticle();
			
			yield return new WaitForSeconds( 2.0f);
			
			if( hyperXCombiEff ) {
				hyperXCombiEff.UnLoadParticle();
			}
			
			RemoveObject( Fly.Indexer.HyperXCombiEff );
			
			hyperXCombiEff = null;
		}
		
		yield return 0;
	}
	
	public void ShowHyperCombiParticle4() {
		// Restarts the four-way combination sprite by name; it is removed after 0.35 seconds.
		StopCoroutine( "_ShowHyperCombiParticle4" );
		StartCoroutine( "_ShowHyperCombiParticle4" );
	}
	
	private IEnumerator _ShowHyperCombiParticle4() {
		PackedSprite hyperXCombiEff4 = GetObject<PackedSprite>( Fly.Indexer.HyperXCombiEff4 );
		
		if( hyperXCombiEff4 ) {
			Vector3 p = transform.position;
			p.z -= 100.0f;
			hyperXCombiEff4.transform.position = p;
			((AutoSpriteBase)hyperXCombiEff4).PlayAnim( 1 );
			
			yield return new WaitForSeconds( 0.35f );
			
			RemoveObject( Fly.Indexer.HyperXCombiEff4 );
			
			hyperXCombiEff4 = null;
		}
		
		yield return 0;
	}
	
	public void ShowHyperTrailEffect( Fly.Indexer type, float delay ) {
		// Plays a trail of the given type at this cell. The stage's hyperBangCount and
		// Jewel.readyCount stay raised until the trail and the delay after it have passed.
		StopCoroutine( "_ShowHyperTrailEffect" );
		StartCoroutine( _ShowHyperTrailEffect( transform.position, type, delay ) );
	}
	
	private IEnumerator _ShowHyperTrailEffect( Vector3 dest, Fly.Indexer type, float delay ) {
		TrailAnimation trail = GetObject<TrailAnimation>( type );
		
		if( trail ) {
			++_stage.hyperBangCount;
			++Jewel.readyCount;
			
			dest.z -= 200.0f;
			trail.transform.position = dest;
			trail.Clear();
			trail.Play();

			yield return new WaitForSeconds( trail.length + delay );

			trail.Clear();
			trail.ResetPosition();

			RemoveObject( type );
			
			--Jewel.readyCount;
			--_stage.hyperBangCount;
		}
		
		yield return 0;
	}
	
	public void NormalBang( bool hyper, bool scored ) {
		// Pared cells go into _stage.pared so the fixture takes the hit. Otherwise the jewel
		// breaks and the cell goes into _stage.breakBaseHolds. Either way the neighbours are
		// collected for impact.
		highlighted = true;
		
		if( IsPared ) {
			_stage.pared.Add( this );
		}
		else {
			if( HasJewel() ) {
				if( jewel.IsCupCake ) {
					// A cupcake cannot be broken; the cell is not listed and no impact is
					// collected.
					return;
				}
				jewel.isHyperFragment = scored;
				jewel.NormalBang();
			}
			
			_stage.breakBaseHolds.Add( this );
		}

		CollectImpacted( hyper );
	}

	public void Bang( Category trigger, bool hyper, bool scored ) {
		// Works like NormalBang but passes the trigger category to the jewel; a jewel already
		// broken by a hyper is skipped entirely.
		if( jewel && jewel.breakIHyper ) {
			Logger.Log.Invoke( "Jewel is already bang." );
			return;
		}
		highlighted = true;
		
		if( IsPared ) {
			_stage.pared.Add( this );
		}
		else {
			if( HasJewel() ) {
				if( jewel.IsCupCake ) {
					return;
				}
				jewel.isHyperFragment = scored;
				jewel.Bang( trigger );
			}
			
			_stage.breakBaseHolds.Add( this );
		}
		
		CollectImpacted( hyper );
		
		_savedTrigger = Category.None;
	}

	public bool IsPared {
		// Fixtures that absorb a match instead of letting it reach a jewel. Chain locks, big
		// chains and honey pots are not in the list.
		get {
			bool result = false;
			
			if( _baseState == BaseHoldState.Fixture ) {
				switch( _fixtureCategory ) {
				case FixtureCategory.NormalPak:
				case FixtureCategory.Chain:
				case FixtureCategory.Stone:
				case FixtureCategory.Honey:
				case FixtureCategory.Egg:
				case FixtureCategory.Boss:
				case FixtureCategory.Shild:
				case FixtureCategory.DamagePoint:
				case FixtureCategory.SnowFlake:
				case FixtureCategory.Firefly:
				case FixtureCategory.FireflyLight:
				case FixtureCategory.BigHammer:
				case FixtureCategory.ChainMan:
				case FixtureCategory.Gatpa:
					result = true;
					break;
				}
			}
			
			return result;
		}
	}

	public bool ParePeripheral() {
		// Applies a match hit to the fixture and returns true when one took it. On a non-fixture
		// cell, a Mistery jewel bursts and false is returned.
		bool r = false;
		burstPartyTime = false;

		if( HasJewel() ) {
			jewel.category = jewel.category;
			jewel.animScale = null;
		}

		if( baseState == BaseHoldState.Fixture ) {
			switch( _fixtureCategory ) {
			case FixtureCategory.ChainLock:
				if( ContainObject( Fly.Indexer.ChainLock ) ) {
					RemoveChainLock();
					r = true;
				}
				break;

			case FixtureCategory.Stone:
				if( ContainObject( Fly.Indexer.Stone ) ) {
					RemoveStone();
					Scoreboard.instance.Record( 20 );
					r = true;
				}
				break;
			
			case FixtureCategory.ChainMan:
				if( ContainObject( Fly.Indexer.ChainMan ) ) {
					RemoveChainMan();
					r = true;
				}
				break;

			case FixtureCategory.Egg:
				if( ContainObject( Fly.Indexer.Egg ) ) {
					RemoveEgg();
					r = true;
				}
				break;

			case FixtureCategory.Chain:
				if( ContainObject( Fly.Indexer.Chain ) ) {
					RemoveChain();
					r = true;
				}
				break;

			case FixtureCategory.NormalPak:
				if( ContainObject( Fly.Indexer.BlockPak ) ) {
					RemovePak();
					r = true;
				}
				break;

			case FixtureCategory.SnowFlake:
				if( ContainObject( Fly.Indexer.SnowFlake ) ) {
					RemoveSnowFlake();
					r = true;
				}
				break;

			case FixtureCategory.Honey:
				if( ContainObject( Fly.Indexer.Honey ) ) {
					RemoveHoney();
					Scoreboard.instance.Record( 20 );
					r = true;
				}
				break;

			case FixtureCategory.Boss:
				if( _boss != null ) {
					// A match deals 2 damage to a boss and 1 to a big hammer through their
					// multi-damage paths.
					_boss.TakeMultiDamage( 2 );
					r = true;
				}
				break;

			case FixtureCategory.BigHammer:
				if( ContainObject( Fly.Indexer.BigHammer ) ) {
					BigHammer bigHammer = GetObject<BigHammer>( Fly.Indexer.BigHammer );
					if( bigHammer ) {
						bigHammer.TakeMultiDamage( 1 );
					}
					r = true;
				}
				break;
				
			case FixtureCategory.Shild:
				if( _shild != null ) {
					RemoveShild();
					r = true;
				}
				break;

			case FixtureCategory.DamagePoint:
				if( ContainObject( Fly.Indexer.DamagePoint ) ) {
					DamagePoint damagePoint = GetObject<DamagePoint>( Fly.Indexer.DamagePoint );
					if( damagePoint ) {
						damagePoint.MultiBang();
					}
					
					r = true;
				}

				break;

			case FixtureCategory.Gatpa:
				if( ContainObject( Fly.Indexer.Gatpa ) ) {
					// The gatpa does not jump at once; its jump is queued with the stage.
					_stage.AddMoveGatpaAction( JumpGatpa );
					
					r = true;
				}
				break;
			}
		}
		else {
			if( jewel != null ) {
				if( jewel.equipment == Equipment.Mistery ) {
					jewel.MisteryBang();
				}
			}
		}
		return r;
	}

	public void Impact() {
		// Applies splash damage from a neighbouring break. Compared with ParePeripheral, chain
		// locks, chains, bosses and gatpas are unaffected, the hammer and damage points take
		// single hits, and on non-fixture cells only a Baram jewel breaks.
		if( baseState == BaseHoldState.Fixture ) {
			switch( _fixtureCategory ) {
			case FixtureCategory.Stone:
				if( ContainObject( Fly.Indexer.Stone ) ) {
					RemoveStone();
					Scoreboard.instance.Record( 20 );
				}
				break;
			
			case FixtureCategory.ChainMan:
				if( ContainObject( Fly.Indexer.ChainMan ) ) {
					RemoveChainMan();
				}
				break;

			case FixtureCategory.Egg:
				if( ContainObject( Fly.Indexer.Egg ) ) {
					RemoveEgg();
				}
				break;

			case FixtureCategory.NormalPak:
				if( ContainObject( Fly.Indexer.BlockPak ) ) {
					RemovePak();
				}
				break;

			case FixtureCategory.SnowFlake:
				if( ContainObject( Fly.Indexer.SnowFlake ) ) {
					RemoveSnowFlake();
				}
				break;

			case FixtureCategory.Honey:
				if( ContainObject( Fly.Indexer.Honey ) ) {
					RemoveHoney();
					Scoreboard.instance.Record( 20 );
				}
				break;

			case FixtureCategory.BigHammer:
				if( ContainObject( Fly.Indexer.BigHammer ) ) {
					BigHammer bigHammer = GetObject<BigHammer>( Fly.Indexer.BigHammer );
					if( bigHammer ) {
						bigHammer.TakeSingleDamage( 1 );
					}
				}
				break;

			case FixtureCategory.Shild:
				if( _shild != null ) {
					RemoveShild();
				}
				break;

			case FixtureCategory.DamagePoint:
				Logger.Log.Invoke( "Impact" );
				if( ContainObject( Fly.Indexer.DamagePoint ) ) {
					DamagePoint damagePoint = GetObject<DamagePoint>( Fly.Indexer.DamagePoint );
					if( damagePoint ) {
						damagePoint.SingleBang();
					}
				}
				break;

			case FixtureCategory.Firefly:
				break;

			case FixtureCategory.FireflyLight:
				break;
			}
		}
		else {
			if( IsBaram ) {
				jewel.isHyperFragment = false;
				jewel.NormalBang();
				_stage.breakBaseHolds.Add( this );
			}
		}
	}

	public void RemoveAllPeripherals() {
		// Destroys every fixture kind; each Destroy does nothing when its piece is absent.
		DestroyStone();
		DestroyEgg();
		DestroyChain();
		DestroyHoney();
		DestroyJelly();
		DestroyThiefWall();
		DestroyHoneyPot();
		DestroyMagicPot();
		DestroyPak();
		DestroyBoss();
		DestroyBigHammer();
		DestroyShild();
		DestroyDamagePoint();
		DestroyChainLock();
		DestroyBigChain();
		DestroySnowFlake();
		DestroyChainMan();
	}

	public void RemoveAllPeripheralsExceptJelly() {
		// Same list without jelly and thief walls, for pieces that can sit above them.
		DestroyStone();
		DestroyEgg();
		DestroyChain();
		DestroyHoney();
		DestroyHoneyPot();
		DestroyMagicPot();
		DestroyPak();
		DestroyBoss();
		DestroyBigHammer();
		DestroyShild();
		DestroyDamagePoint();
		DestroyChainLock();
		DestroyBigChain();
		DestroySnowFlake();
		DestroyChainMan();
	}

	public void CrackMistery( int frame ) {
		// Each crack level uses four consecutive frames shown 0.05 seconds apart; for example,
		// level 2 plays frames 8 to 11, then hides the crack.
		StartCoroutine( _crackMistery( 4 * frame ) );
	}
	
	private IEnumerator _crackMistery( int frame ) {
		crack.gameObject.SetActive( true );
		crack.SetFrame( "Crack", frame );
		yield return new WaitForSeconds( 0.05f );
		crack.SetFrame( "Crack", frame+1 );
		yield return new WaitForSeconds( 0.05f );
		crack.SetFrame( "Crack", frame+2 );
		yield return new WaitForSeconds( 0.05f );
		crack.SetFrame( "Crack", frame+3 );
		yield return new WaitForSeconds( 0.05f );
		crack.gameObject.SetActive( false );
	}

}
