/*
 * Runs a conveyor tile that sits on a BaseHold and links to neighbouring conveyor tiles through
 * hex directions, forming a chain that carries jewels one hold per step. AddDirection and
 * SplitLicked edit the links at both ends, UpdateConveyor picks the road frame, rotation and entry
 * or exit cover from the prev/next pair, and UpdateAlphaGap staggers the arrow blink along the
 * chain. MoveJewel asks canMove to walk the whole chain, jumping through mutually paired _opposite
 * ends. It then chooses which jewel comes in, which waits hidden and which is dropped, and runs
 * the _startMoving coroutine. Jewel.readyCount is raised while any move, stop or jam animation
 * runs and lowered when it ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Conveyor : MonoBehaviour {
	/// <summary>
	/// Direction toward the upstream neighbour; None marks this tile as the chain's entrance.
	/// </summary>
	[SerializeField]
	private LPDirection _prev = LPDirection.None;
	/// <summary>
	/// Direction toward the downstream neighbour; None marks this tile as the chain's exit.
	/// </summary>
	[SerializeField]
	private LPDirection _next = LPDirection.None;

	public LPDirection prev {
		get {
			return _prev;
		}

		// Only stores the value; nothing is redrawn, so callers that change a link must call
		// UpdateConveyor themselves.
		set {
			if (_prev == value) {
				return;
			}

			_prev = value;
		}
	}

	public LPDirection next {
		get {
			return _next;
		}
		
		set {
			if (_next == value) {
				return;
			}
			
			_next = value;
		}
	}

	/// <summary>
	/// Set by Init; most methods use it without a null check, so Init has to run before them.
	/// </summary>
	private BaseHold _basehold = null;
	/// <summary>
	/// Jewel on the upstream hold that the current move pulls onto this hold; cleared when the move
	/// finishes.
	/// </summary>
	[SerializeField]
	private Jewel _prevJewel = null;
	/// <summary>
	/// Jewel at a dead-end exit that shrinks away during a move and is unloaded when the move
	/// finishes.
	/// </summary>
	[SerializeField]
	private Jewel _abandonedJewel = null;
	/// <summary>
	/// Jewel kept hidden at an entrance; the next move makes it the incoming jewel.
	/// </summary>
	[SerializeField]
	private Jewel _hiddenJewel = null;
	/// <summary>
	/// Conveyor at the other end of the chain, from BaseHold.GetOppositeCoveyor; set only on
	/// entrance or exit tiles and used in place of the missing link when both ends point at each
	/// other.
	/// </summary>
	[SerializeField]
	private Conveyor _opposite = null;
	[SerializeField]
	private GameObject _cover;
	[SerializeField]
	private GameObject _guide;
	[SerializeField]
	private PackedSprite _road;
	[SerializeField]
	private PackedSprite _inNOut;
	[SerializeField]
	private PackedSprite _arrow;
	public int index = 0;

	/// <summary>
	/// Road frame from UpdateConveyor, replayed by _startMoving: 0 when prev and next are opposite,
	/// 1 and 2 for the two bend angles, 3 for an arrow with no road.
	/// </summary>
	public int _anim = 0;
	public bool _canMove = false;
	public bool _alphaGapSet = false;
	/// <summary>
	/// True while a move, stop or jam animation runs; MoveJewel returns at once while it is set.
	/// </summary>
	public bool _isMoving = false;
	public bool _isClosed = false;

	void OnDestroy (){
		_basehold = null;
		_prevJewel = null;
		_abandonedJewel = null;
		_hiddenJewel = null;
		_opposite = null;
		_cover = null;
		_guide = null;
		_road = null;
		_inNOut = null;
		_arrow = null;
	}

	/// <summary>
	/// Only forgets the incoming jewel, which still sits on the upstream hold, but unloads the two
	/// jewels this conveyor keeps itself.
	/// </summary>
	public void RemoveJewel() {
		_prevJewel = null;
		
		if (_abandonedJewel) {
			_abandonedJewel.Unload(); _abandonedJewel = null;
		}
		
		if (_hiddenJewel) {
			_hiddenJewel.Unload(); _hiddenJewel = null;
		}
	}

	/// <summary>
	/// Detaches from both neighbours by clearing each neighbour's link back to this tile, then
	/// clears its own links; no tile is redrawn here.
	/// </summary>
	public void SplitLicked() {
		BaseHold bh = null; Conveyor c = null;

		if (_prev != LPDirection.None) {
			bh = _basehold.GetDirection(_prev);
			if (bh != null && bh.ContainObject(Fly.Indexer.Conveyor)) {
				c = bh.GetObject<Conveyor>(Fly.Indexer.Conveyor);
				if (c) c.next = LPDirection.None;
			}
		}
		
		_prev = LPDirection.None;

		if (_next != LPDirection.None) {
			bh = _basehold.GetDirection(_next);
			if (bh != null && bh.ContainObject(Fly.Indexer.Conveyor)) {
				c = bh.GetObject<Conveyor>(Fly.Indexer.Conveyor);
				if (c) c.prev = LPDirection.None;
			}
		}
		
		_next = LPDirection.None;
	}

	//////////////////////////////////////////////

	private Vector3 GetEulerAngle(LPDirection dir) {
		// Gives the guide arrow's z rotation for a direction in 60 degree steps; None gives zero,
		// the same as South.
		Vector3 eA = Vector3.zero;

		switch(dir) {
			case LPDirection.North: 		eA = new Vector3(0, 0, 180); break;
			case LPDirection.NorthEast: 	eA = new Vector3(0, 0, 120); break;
			case LPDirection.NorthWest: 	eA = new Vector3(0, 0, 240); break;
			case LPDirection.South: 		eA = new Vector3(0, 0, 0); break;
			case LPDirection.SouthEast: 	eA = new Vector3(0, 0, 60); break;
			case LPDirection.SouthWest: 	eA = new Vector3(0, 0, 300); break;
		}

		return eA;
	}

	/// <summary>
	/// Rebinds the tile to a hold with no links and clears _alphaGapSet so the next UpdateAlphaGap
	/// recomputes the chain.
	/// </summary>
	public void Init(BaseHold basehold) {
		_basehold = basehold;

		_prev = LPDirection.None;
		_next = LPDirection.None;

		_alphaGapSet = false;
	
		RemoveJewel();
	}
	
	//////////////////////////////////////////////

	public void UpdateConveyor() {
		//Road
		float z = 0;
		
		// z starts from the prev direction, and some prev/next pairs override it so one bend
		// sprite points at both ends; for example, prev North with next NorthWest gives frame 2 at
		// z 60, while next NorthEast keeps z 0.
		switch (_prev) {
		// PREV
		case LPDirection.North:
			#region
			z = 0;
			switch (_next) {
				// NEXT
				case LPDirection.NorthEast: 
					_anim = 2; 
					break;
				case LPDirection.NorthWest: 
					_anim = 2; 
					z = 60; 
					break;
				case LPDirection.South: 
					_anim = 0; 
					break;
				case LPDirection.SouthEast:
					_anim = 1;
					break;
				case LPDirection.SouthWest:
					_anim = 1;
					z = 120;
					break;
				case LPDirection.None:
					_anim = 3;
					break;
				default: 
					_anim = 0; 
					break;
			}
			#endregion
			break;
		case LPDirection.NorthEast:
			#region
			z = -60;
			switch (_next) {
				// NEXT
				case LPDirection.North: 
					_anim = 2; 
					z = 0;
					break;
				case LPDirection.NorthWest: 
					_anim = 1; 
					z = 60; 
					break;
				case LPDirection.South: 
					_anim = 1; 
					break;
				case LPDirection.SouthEast:
					_anim = 2;
					break;
				case LPDirection.SouthWest:
					_anim = 0;
					break;
				case LPDirection.None:
					_anim = 3;
					break;
				default: 
					_anim = 0; 
					break;
			}
			#endregion
			break;
		case LPDirection.NorthWest:
			#region
			z = 60;
			switch (_next) {
				// NEXT
				case LPDirection.North: 
					_anim = 2;
					break;
				case LPDirection.NorthEast: 
					_anim = 1; 
					break;
				case LPDirection.South: 
					_anim = 1; 
					z = 180;
					break;
				case LPDirection.SouthEast:
					_anim = 0;
					break;
				case LPDirection.SouthWest:
					_anim = 2;
					z = 120;
					break;
				case LPDirection.None:
					_anim = 3;
					break;
				default: 
					_anim = 0; 
					break;
			}
			#endregion
			break;
		case LPDirection.South:
			#region
			z = 180;
			switch (_next) {
				// NEXT
				case LPDirection.North: 
					_anim = 0;
					break;
				case LPDirection.NorthEast: 
					_anim = 1; 
					z = -60;
					break;
				case LPDirection.NorthWest: 
					_anim = 1; 
					break;
				case LPDirection.SouthEast:
					_anim = 2;
					z = -120;
					break;
				case LPDirection.SouthWest:
					_anim = 2;
					break;
				case LPDirection.None:
					_anim = 3;
					break;
				default: 
					_anim = 0; 
					break;
			}
			#endregion
			break;
		case LPDirection.SouthEast:
			#region
			z = -120;
			switch (_next) {
				// NEXT
				case LPDirection.North: 
					_anim = 1;
					z = 0;
					break;
				case LPDirection.NorthEast: 
					_anim = 2; 
					z = -60;
					break;
				case LPDirection.NorthWest: 
					_anim = 0; 
					break;
				case LPDirection.South:
					_anim = 2;
					break;
				case LPDirection.SouthWest:
					_anim = 1;
					break;
				case LPDirection.None:
					_anim = 3;
					break;
				default: 
					_anim = 0; 
					break;
			}
			#endregion
			break;
		case LPDirection.SouthWest:
			#region
			z = 120;
			switch (_next) {
				// NEXT
				case LPDirection.North: 
					_anim = 1; 
					break;
				case LPDirection.NorthEast: 
					_anim = 0; 
					break;
				case LPDirection.NorthWest: 
					_anim = 2; 
					break;
				case LPDirection.South:
					_anim = 2; 
					z = 180;
					break;
				case LPDirection.SouthEast:
					_anim = 1;
					z = -120;
					break;
				case LPDirection.None:
					_anim = 3;
					break;
				default: 
					_anim = 0; 
					break;
			}
			#endregion
			break;
		// No prev link: any next gives the arrow frame 3, and with no next either, frame 0.
		default:
			#region
			
			z = 0;
			switch (_next) {
				//// anim 3번은 화살표(길 없음을) 표시
				case LPDirection.North:
				case LPDirection.NorthWest:
				case LPDirection.NorthEast:
				case LPDirection.SouthWest:
				case LPDirection.SouthEast:
				case LPDirection.South: 
					_anim = 3;
					break;
				default: 
					_anim = 0; 
					break;
			}
			#endregion
			break;
		}

		_road.SetFrame(_anim);
		_road.transform.localEulerAngles = new Vector3(0, 0, z);

		///////////////////////////
		//Cover
		if (prev == LPDirection.None && next != LPDirection.None) {
			// Entrance: the cover and the guide toward next are shown, inNOut uses frame 0, and
			// the opposite end is looked up.
			_cover.SetActive(true);
			_guide.SetActive(true);
			_guide.transform.localEulerAngles =  GetEulerAngle(_next);

			_inNOut.gameObject.SetActive(true);
			_inNOut.SetFrame(0);
			
			//Set Opposite
			_opposite = _basehold.GetOppositeCoveyor();
		}else if (prev != LPDirection.None && next == LPDirection.None) {
			// Exit: no guide arrow, and inNOut shows its second variant of frame 0.
			_cover.SetActive(true);
			_guide.SetActive(false);
			
			_inNOut.gameObject.SetActive(true);
			_inNOut.SetFrame(0, 1);
			
			//Set Opposite
			_opposite = _basehold.GetOppositeCoveyor();
		}else if (prev != LPDirection.None && next != LPDirection.None) {
			// Middle tile: no cover or inNOut, and the opposite pairing and index are cleared.
			_cover.SetActive(false);
			_guide.SetActive(true);
			_guide.transform.localEulerAngles =  GetEulerAngle(_next);
			
			_inNOut.gameObject.SetActive(false);
			
			_opposite = null;
			index = 0;
		}
		
		// With both links None no branch above runs, so the cover, guide and _opposite keep their
		// last state.
		UpdateAlphaGap();
	}

	//////////////////////////////////////////////

	public void UpdateAlphaGap() {
		// Gathers the chain into holds from entrance to exit by walking prev links back and next
		// links forward. Each walk stops at a hold already listed (a loop), a hold with no
		// conveyor, or a None link. Each arrow then gets a gap growing by 0.3 per position and a
		// shared period, and every conveyor in the chain is flagged so later calls skip the work.
		float g = 0.3f;

		if (!_alphaGapSet) {
			List<BaseHold> holds = new List<BaseHold>();
			holds.Add(_basehold);
			
			if (_prev != LPDirection.None) {
				BaseHold bh = GetDirection(_prev);
				while (bh) {
					
					if (holds.Contains(bh)) break;
					if (!bh.ContainObject(Fly.Indexer.Conveyor)) break;
					
					Conveyor c = bh.GetObject<Conveyor>(Fly.Indexer.Conveyor);
					
					holds.Insert(0, bh);

					if (c._prev != LPDirection.None) {
						bh = bh.GetDirection(c._prev);
					} else {
						break;
					}
				}
			}
			
			if (_next != LPDirection.None) {
				BaseHold bh = GetDirection(_next);
				while (bh) {
					if (holds.Contains(bh)) break;
					if (!bh.ContainObject(Fly.Indexer.Conveyor)) break;
					
					Conveyor c = bh.GetObject<Conveyor>(Fly.Indexer.Conveyor);
					
					holds.Add(bh);

					if (c._next != LPDirection.None) {
						bh = bh.GetDirection(c._next);
					} else {
						break;
					}
				}
			}

			// For 4 holds the period is 6.28 + 4 * 0.3 = 7.48, and the gaps are 0.3, 0.6, 0.9 and
			// 1.2 from entrance to exit.
			float tmpG = g;
			float tmpP = 6.28f + (holds.Count * tmpG);
			foreach(BaseHold bh in holds) {
				Conveyor c = bh.GetObject<Conveyor>(Fly.Indexer.Conveyor);
				SineAlpha sa = c._arrow.GetComponent<SineAlpha>();

				if (sa) {
					sa.gap = tmpG;
					sa.alphaStart = 0;
					sa.alphaEnd = 3.14f;
					sa.alphaPeriod = tmpP;
				}
				tmpG += g;
				c._alphaGapSet = true;
			}
			_alphaGapSet = true;
		}
	}

	//////////////////////////////////////////////

	public void Remove() {
		// Unloads this tile's jewels, clears each neighbour's link back to it and unpairs the
		// opposite end; this tile's own links stay as they are.
		RemoveJewel();
		
		BaseHold bh = GetDirection(prev);
		if (bh && bh.ContainObject(Fly.Indexer.Conveyor)) {
			Conveyor cs = bh.GetObject<Conveyor>(Fly.Indexer.Conveyor);
			cs.next = LPDirection.None;
		}
		
		bh = _basehold.GetDirection(next);
		if (bh && bh.ContainObject(Fly.Indexer.Conveyor)) {
			Conveyor cs = bh.GetObject<Conveyor>(Fly.Indexer.Conveyor);
			cs.prev = LPDirection.None;
		}

		if (_opposite != null) {
			_opposite._opposite = null;
		}
	}
	
	//////////////////////////////////////////////

	public void AddDirection(LPDirection dir) {
		// Points next at dir, reuses or equips a conveyor on the target hold, and sets that
		// conveyor's prev to the reverse direction. The call is refused when dir is already next,
		// when there is no hold, or when the hold is busy with something other than a conveyor.
		BaseHold bh = null; Conveyor c = null;

		if (_basehold == null) {Logger.LogError("Basehold is null."); return;}
		if (dir == _next) return;

		bh = _basehold.GetDirection(dir);
		if ((bh == null) || ((bh.baseState != BaseHoldState.None) && (!bh.ContainObject(Fly.Indexer.Conveyor)))) {
			Logger.Log("Can't place conveyor there."); return;
		}

		if (!bh.ContainObject(Fly.Indexer.Conveyor)) {
			c = bh.EquipConveyor(LPDirection.None, LPDirection.None);
		} else {
			c = bh.GetObject<Conveyor>(Fly.Indexer.Conveyor);
		}

		if (c == null) {Logger.Log("Failed placing conveyor."); return;}

		// The former downstream tile loses its prev link so that it no longer points back here.
		if (_next != LPDirection.None) {
			BaseHold oldBh = _basehold.GetDirection(_next);
			if (oldBh != null && oldBh.ContainObject(Fly.Indexer.Conveyor)) {
				Conveyor oldC = oldBh.GetObject<Conveyor>(Fly.Indexer.Conveyor);
				if (oldC) oldC.prev = LPDirection.None;
			}
		}

		next = dir;
		// The new neighbour's prev is the reverse of dir; for example, North pairs with South.
		switch(dir) {
			case LPDirection.North: 		c.prev = LPDirection.South; break;
			case LPDirection.NorthEast: 	c.prev = LPDirection.SouthWest; break;
			case LPDirection.NorthWest: 	c.prev = LPDirection.SouthEast; break;
			case LPDirection.South: 		c.prev = LPDirection.North; break;
			case LPDirection.SouthEast: 	c.prev = LPDirection.NorthWest; break;
			case LPDirection.SouthWest: 	c.prev = LPDirection.NorthEast; break;
		}

		bh.CheckWhetherEditedOrNot();
	}

	//////////////////////////////////////////////

	public BaseHold GetPrevBaseHold() {
		// Follows the prev link, or at an entrance jumps to the opposite end's hold, but only when
		// the two ends point at each other; this lets a closed chain wrap around. The result is
		// null unless that hold holds a conveyor.
		BaseHold p = null;
		
		if (prev != LPDirection.None) {
			p = _basehold.GetDirection(prev);
		} else if (_opposite) {
			if (_opposite._opposite == this) {
				p = _opposite._basehold;
			}
		}
		
		if (p == null || !p.ContainObject(Fly.Indexer.Conveyor)) {
			return null;
		}
		
		return p;
	}
	
	/// <summary>
	/// Mirrors GetPrevBaseHold using the next link.
	/// </summary>
	public BaseHold GetNextBaseHold() {
		BaseHold n = null;
		
		if (next != LPDirection.None) {
			n = _basehold.GetDirection(next);
		} else if (_opposite) {
			if (_opposite._opposite == this) {
				n = _opposite._basehold;
			}
		}
		
		if (n == null || !n.ContainObject(Fly.Indexer.Conveyor)) {
			return null;
		}
		
		return n;
	}
	
	/// <summary>
	/// Walks upstream, then downstream, collecting distinct holds; a repeated hold ends a walk, so
	/// a wrapped chain is visited once. The chain is jammed if this hold or any visited hold has a
	/// baseState other than None.
	/// </summary>
	public bool canMove() {
		List<BaseHold> holds = new List<BaseHold>();
		holds.Add(_basehold);
		bool jammed = false;
		
		if (_basehold.baseState != BaseHoldState.None) {
			jammed = true;
		}
		
		if (!jammed) {
			BaseHold prevBaseHold = GetPrevBaseHold();
			while (prevBaseHold != null && !holds.Contains(prevBaseHold)) {
				if (prevBaseHold.baseState != BaseHoldState.None) {
					jammed = true;
					break;
				}
				
				Conveyor c = prevBaseHold.GetObject<Conveyor>(Fly.Indexer.Conveyor);
				holds.Insert(0, prevBaseHold);
				prevBaseHold = c.GetPrevBaseHold();
			}
		}
		
		if (!jammed) {
			BaseHold nextBaseHold = GetNextBaseHold();
			while (nextBaseHold != null && !holds.Contains(nextBaseHold)) {
				if (nextBaseHold.baseState != BaseHoldState.None) {
					jammed = true;
					break;
				}
				
				Conveyor c = nextBaseHold.GetObject<Conveyor>(Fly.Indexer.Conveyor);
				holds.Insert(holds.Count, nextBaseHold);
				nextBaseHold = c.GetNextBaseHold();
			}
		}
		
		// A chain needs at least two holds; a lone tile with no links or opposite gives a count of
		// 1, so it can't move.
		bool isJammed = (holds.Count < 2) || jammed;
		holds.Clear();
		
		return !isJammed;
	}

	//////////////////////////////////////////////
	
	//랜덤 보석 생성
	public Jewel GetRandomJewel() {
		// Takes pooled object 0, resets it onto this hold's platform, and picks a random category
		// and equipment, then hides it. r falls in 1 to 9999 and is checked against running sums
		// of the ratios; with bomb 100, windmill 200 and chameleon 50, r up to 100 gives a bomb,
		// up to 300 a windmill, up to 350 a chameleon, and anything higher EquipRandom.
		GameObject jewel_go = (GameObject)StageObject.flyweights.Acquire(0);
		Jewel jewel = jewel_go.GetComponent<Jewel>();
		
		if (jewel) {
			jewel.gameObject.SetActive(true);
			
			jewel.transform.parent = _basehold._platform;
			jewel.transform.localScale = Vector3.one;
			jewel.transform.localPosition = Vector3.zero;
			jewel.transform.localEulerAngles = Vector3.zero;
			
			jewel.equipment = Equipment.None;
			
			//카테고리
			Category c = StageControl.instance.GetRandomCategory();
			jewel.category = c;
			
			//장착장치
			int r = Random.Range(1,10000);
			int bombRate = StageControl.instance.conveyorBombRatio;
			int wind1Rate = StageControl.instance.conveyorBombRatio 
				+ StageControl.instance.conveyorWindmillRatio;
			int wind2Rate = StageControl.instance.conveyorBombRatio 
				+ StageControl.instance.conveyorWindmillRatio + StageControl.instance.conveyorChamleonRatio;
			if (r <= bombRate) {
				jewel.EquipBomb(Random.Range(StageControl.instance.minBombTimer, StageControl.instance.maxBombTimer));
			} else if (r <= wind1Rate) {
				jewel.EquipBaram();
			} else if (r <= wind2Rate) {
				jewel.EquipChameleon();
			} else {
				jewel.EquipRandom(false);
			}
			
			jewel.AddRandomCount();
			jewel.Hide(true);
		}
		
		return jewel;
	}
	
	/// <summary>
	/// Prepares the hidden jewel that an entrance pushes in on its next move.
	/// </summary>
	public void EquipRandomJewel () {
		_hiddenJewel = GetRandomJewel();
	}

	//////////////////////////////////////////////

	public void MoveJewel() {
		// Entrance: the hidden jewel comes in, and the next hidden one is taken from the
		// wrapped-around hold or newly generated. Other tiles pull the upstream jewel; a dead-end
		// exit with no opposite drops its current jewel.
		if (_isMoving) return;

		if (!canMove()) {
			StartJamming();
			return;
		}

		BaseHold p = GetPrevBaseHold();

		if (prev == LPDirection.None) {
			_prevJewel = _hiddenJewel;
			_abandonedJewel = null;

			if (p != null) {
				_hiddenJewel = p.jewel;
			} else {
				_hiddenJewel = GetRandomJewel();
			}
		} else {
			_prevJewel = p.jewel;
			_hiddenJewel = null;

			if (next == LPDirection.None && _opposite == null) {
				_abandonedJewel = _basehold.jewel;
			} else {
				//뒤에 길이 있음
				_abandonedJewel = null;
			}
		}

		StartMoving();
	}
	
	/// <summary>
	/// Null-safe wrapper; returns null until Init has set the hold.
	/// </summary>
	public BaseHold GetDirection(LPDirection dir) {
		return (_basehold != null) ? _basehold.GetDirection(dir) : null;
	}
	
	//////////////////////////////////////////////

	public void StopMoving() {
		// Blocks MoveJewel and holds readyCount up for 0.9 seconds.
		StartCoroutine("_stopMoving");
	}
	
	IEnumerator _stopMoving() {
		_isMoving = true;
		Jewel.readyCount++;
		yield return new WaitForSeconds(0.9f);
		_isMoving = false;
		Jewel.readyCount--;
	}

	//////////////////////////////////////////////
	
	public void StartMoving() {
		StartCoroutine("_startMoving");
	}
	
	/// <summary>
	/// Waits one frame, plays the road animation and passes _prevJewel to the hold through
	/// ConveyJewel. The animation then runs in steps of 0.8 * 0.05 = 0.04 seconds until 0.8
	/// seconds, each step covering 5 percent. End values are set after each loop, so the result
	/// doesn't depend on how many steps ran.
	/// </summary>
	IEnumerator _startMoving() {
		_isMoving = true;
		Jewel.readyCount++;
		
		yield return null;
		
		float clippingPeriod = 0.8f;
		float updatePeriod = 0.05f;
		float deltaTime = clippingPeriod * updatePeriod;
		float time = deltaTime;
		
		_road.PlayAnim(_anim);
		
		if (_prevJewel) {
			_prevJewel.Hide(false);
		}
		
		_basehold.ConveyJewel (_prevJewel);
		
		// Entrance: the hidden jewel shrinks while the arriving jewel grows from zero at the
		// platform; the hidden one then gets full scale back and is hidden again.
		if (_basehold.isConveyorEntrance) {
			Vector3 deltaScale = updatePeriod * Vector3.one;
			
			if (_hiddenJewel) _hiddenJewel.transform.localScale = Vector3.one;
			if (_basehold.jewel) {
				_basehold.jewel.transform.position = _basehold._platform.position;
				_basehold.jewel.transform.localScale = Vector3.zero;
			}
			
			while (time < clippingPeriod) {
				yield return new WaitForSeconds(deltaTime);
				time += deltaTime;
				
				if (_hiddenJewel) _hiddenJewel.transform.localScale -= deltaScale;
				if (_basehold.jewel) _basehold.jewel.transform.localScale += deltaScale;
			}
			
			if (_hiddenJewel) {
				_hiddenJewel.transform.localScale = Vector3.one;
				_hiddenJewel.Hide(true);
			}
			if (_basehold.jewel) _basehold.jewel.transform.localScale = Vector3.one;
		}else {
			//일반 전진 구간
			Vector3 deltaPos = _basehold.jewel != null ? updatePeriod * (_basehold._platform.position - _basehold.jewel.transform.position ) : Vector3.zero;
			Vector3 deltaScale = updatePeriod * Vector3.one;
			
			// deltaPos is one twentieth of the gap to the platform, computed once before the loop,
			// so the jewel moves in a straight line at constant speed while any dropped jewel
			// shrinks.
			if (_basehold.jewel) _basehold.jewel.transform.localScale = Vector3.one;
			if (_abandonedJewel) _abandonedJewel.transform.localScale = Vector3.one;
			
			while (time < clippingPeriod){
				yield return new WaitForSeconds(deltaTime);
				time += deltaTime;
				
				if (_basehold.jewel) _basehold.jewel.transform.position += deltaPos;
				if (_abandonedJewel) _abandonedJewel.transform.localScale -= deltaScale;
			}
			
			if (_basehold.jewel) _basehold.jewel.transform.position = _basehold._platform.position;
			if (_abandonedJewel) _abandonedJewel.transform.localScale = Vector3.one;
		}

		_prevJewel = null;
		
		if (_abandonedJewel) {
			_abandonedJewel.Unload(); _abandonedJewel = null;
		}
		
		_isMoving = false;
		Jewel.readyCount--;
	}

	//////////////////////////////////////////////

	public void StartJamming() {
		// Shakes the jewel sideways when next is diagonal and vertically otherwise, for 1 second;
		// the lock and readyCount are released in the completion callback. With no jewel, nothing
		// is locked, and only the smoke effect can run.
		if (_basehold.jewel) {
			_isMoving = true;
			Jewel.readyCount++;
			
			Vector3 v = Vector3.zero;
			switch (_next) {
			case LPDirection.NorthWest: case LPDirection.NorthEast:
			case LPDirection.SouthWest: case LPDirection.SouthEast:
				v = new Vector3(1f, 0f, 0f);
				break;
			default:
				v = new Vector3(0f, 1f, 0f);
				break;
			}

			//흔들 흔들
			SmoothCrash.Do (
				_basehold.jewel.gameObject, 
				v * 5f, v * 5f, 1.0f, 0f, null, 
				(anim) => {
					Jewel.readyCount--;
					_isMoving = false;
				}
			);

		}

		if (_basehold.fixtureCategory != FixtureCategory.None) {
			_basehold.AnimSmokeEffect();
		}
	}
}
