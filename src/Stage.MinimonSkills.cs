/*
 * Most Activate methods filter the jewels from CollectJewels or the tiles from CollectBaseHold
 * into a candidate list. They then pick targets at random without repeats and hand each one to a
 * Show method. A Show method flies a firefly trail from the minimon position to the tile and
 * applies the change when it lands. The static Jewel.readyCount is raised once when a flight or
 * the turn coroutine starts and lowered once when its change is applied, so it counts minimon work
 * still in progress. SetFreeItem equips hypers directly without a flight, and the file ends with
 * grid setup and teardown for the stage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class Stage : MonoBehaviour{

	/// <summary>
	/// Flies a trail to dest, then on arrival plays the equip effect and applies the equipment.
	/// Only Equipment.Mistery changes the jewel; any other value shows the effect and changes
	/// nothing. readyCount is lowered right on arrival, not after an effect callback.
	/// </summary>
	public void ShowMinimonEquipEquipment(BaseHold dest, float dur, Equipment equipment)
	{
		// Raised here and lowered once in the completion callback. Every Show method keeps this
		// one-up, one-down pairing, so a return added between the two would leave the count
		// raised.
		Jewel.readyCount++;
		// The start point is the minimon position in the background, lifted 50 units. The end
		// point is the tile itself, and both ends get the same -200 shift in z.
		Vector3 from = GameUIControl.instance.background.posMinimon;
		//	z 에 200을 때린다... 보일러플레이트코드ㄷㄷ.... 
		from.y += 50f;
		from.z -= 200f;

		var to = dest.transform.position;
		to.z -= 200f;

		// The trail comes from the tile's own object slot and is then detached from its parent, so
		// it moves in world space apart from the tile while flying. The callback frees the slot
		// with RemoveObject.
		var trail = dest.GetObject<TrailAnimation>(Fly.Indexer.FireflyTrail);
		trail.transform.parent = null;
		trail.transform.position = from;
		trail.Clear();
		trail.Play();
		// Moves the trail to the target over dur seconds with ExpoInOut easing and no delay. The
		// lambda runs when the move completes, so every board change below is deferred until
		// arrival.
		AnimatePosition.Do(
			trail.gameObject,
			EZAnimation.ANIM_MODE.To,
			to,
			EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.ExpoInOut),
			dur,
			0.0f,
			null,
			anim => {
				dest.ShowMinimonEquipEffect();
				// A missing jewel skips the equip, but the effect above has already been played on
				// the tile.
				if (dest.jewel) {
					switch (equipment) {
						case Equipment.Mistery:
							dest.jewel.EquipMistery();
							break;
					}
				}
					 
				Jewel.readyCount--;
				// The trail may have been destroyed during the flight, so it is tested before use.
				// RemoveObject and the null assignment run either way.
				if (trail) {
					trail.Clear();			
					trail.ResetPosition();
				}
				dest.RemoveObject(Fly.Indexer.FireflyTrail);
				trail = null;
			});
	}
	/// <summary>
	/// Sets the jewel's colour on arrival. If the target tile no longer holds a jewel when the
	/// flight lands, no colour is changed.
	/// </summary>
	public void ShowMinimonEquipCategory(BaseHold dest, float dur, Category category)
	{
		Jewel.readyCount++;
		Vector3 from = GameUIControl.instance.background.posMinimon;
		//	z 에 200을 때린다... 보일러플레이트코드ㄷㄷ.... 
		from.y += 50f;
		from.z -= 200f;
		
		var to = dest.transform.position;
		to.z -= 200f;
		
		var trail = dest.GetObject<TrailAnimation>(Fly.Indexer.FireflyTrail);
		trail.transform.parent = null;
		trail.transform.position = from;
		trail.Clear();
		trail.Play();
		AnimatePosition.Do(
			trail.gameObject,
			EZAnimation.ANIM_MODE.To,
			to,
			EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.ExpoInOut),
			dur,
			0.0f,
			null,
			anim => {
				// An empty tile skips the colour change, yet the change-block effect and its
				// readyCount release below still run.
				if (dest.HasJewel()) {
					dest.jewel.category = category;
				}
				// readyCount is lowered only when the change-block effect calls back, so the count
				// stays raised through that effect, unlike in ShowMinimonEquipEquipment.
				dest.ShowMinimonChangeBlockEffect(() => Jewel.readyCount--);
				if (trail) {
					trail.Clear();			
					trail.ResetPosition();
				}
				dest.RemoveObject(Fly.Indexer.FireflyTrail);
				trail = null;
			});
	}
	/// <summary>
	/// Flies a trail to dest and, once the break effect calls back, removes the given fixture from
	/// the tile. The default None, and any fixture not named in the switch, ends in NormalBang.
	/// </summary>
	public void ShowMinimonBreakBasehold(BaseHold dest, float dur, FixtureCategory fixture = FixtureCategory.None)
	{
		Jewel.readyCount++;
		Vector3 from = GameUIControl.instance.background.posMinimon;
		//	z 에 200을 때린다... 보일러플레이트코드ㄷㄷ.... 
		from.y += 50f;
		from.z -= 200f;
		
		var to = dest.transform.position;
		to.z -= 200f;
		
		var trail = dest.GetObject<TrailAnimation>(Fly.Indexer.FireflyTrail);
		trail.transform.parent = null;
		trail.transform.position = from;
		trail.Clear();
		trail.Play();
		AnimatePosition.Do(
			trail.gameObject,
			EZAnimation.ANIM_MODE.To,
			to,
			EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.ExpoInOut),
			dur,
			0.0f,
			null,
			anim => {
				// Both the removal and the readyCount release wait for the break effect's
				// callback. The trail cleanup below does not wait for it.
				dest.ShowMinimonBlockBreakEffect(() => {
					switch(fixture) {
						case FixtureCategory.Honey:
							dest.RemoveHoney();
							break;
						case FixtureCategory.Stone:
							dest.RemoveStone(true);
							break;
						case FixtureCategory.Egg:
							dest.RemoveEgg(true);
							break;
						case FixtureCategory.SnowFlake:
							dest.RemoveSnowFlake(true);
							break;
						default:
							// Reached by plain jewel breaks, jelly breaks and equipment removal,
							// which all pass no fixture.
							dest.NormalBang(true, false);
							break;
					}
					Jewel.readyCount--;
				});
				if (trail) {
					trail.Clear();			
					trail.ResetPosition();
				}
				dest.RemoveObject(Fly.Indexer.FireflyTrail);
				trail = null;
			});
	}
	
	/// <summary>
	/// On arrival, sets the jewel's hyperMultiLine to count and releases readyCount at once,
	/// without waiting for an effect.
	/// </summary>
	public void ShowMinimonEquipHyperMultiLine(BaseHold dest, float dur, int count)
	{
		Jewel.readyCount++;
		Vector3 from = GameUIControl.instance.background.posMinimon;
		//	z 에 200을 때린다... 보일러플레이트코드ㄷㄷ.... 
		from.y += 50f;
		from.z -= 200f;
		
		var to = dest.transform.position;
		to.z -= 200f;
		
		var trail = dest.GetObject<TrailAnimation>(Fly.Indexer.FireflyTrail);
		trail.transform.parent = null;
		trail.transform.position = from;
		trail.Clear();
		trail.Play();
		AnimatePosition.Do(
			trail.gameObject,
			EZAnimation.ANIM_MODE.To,
			to,
			EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.ExpoInOut),
			dur,
			0.0f,
			null,
			anim => {
				dest.ShowMinimonEquipEffect();
				if (dest.HasJewel()) {
					var hyper = dest.jewel;
					hyper.hyperMultiLine = count;
				}
				Jewel.readyCount--;
				if (trail) {
					trail.Clear();			
					trail.ResetPosition();
				}
				dest.RemoveObject(Fly.Indexer.FireflyTrail);
				trail = null;
			});
	}
	
	public void ShowMinimonEquipHyperXLine(BaseHold dest, float dur, int count)
	{
		Jewel.readyCount++;
		Vector3 from = GameUIControl.instance.background.posMinimon;
		//	z 에 200을 때린다... 보일러플레이트코드ㄷㄷ.... 
		from.y += 50f;
		from.z -= 200f;
		
		var to = dest.transform.position;
		to.z -= 200f;
		
		var trail = dest.GetObject<TrailAnimation>(Fly.Indexer.FireflyTrail);
		trail.transform.parent = null;
		trail.transform.position = from;
		trail.Clear();
		trail.Play();
		AnimatePosition.Do(
			trail.gameObject,
			EZAnimation.ANIM_MODE.To,
			to,
			EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.ExpoInOut),
			dur,
			0.0f,
			null,
			anim => {
				// Unlike the multi-line version, the value is set and the idle effect shown only
				// inside the apply effect's callback, and readyCount is held until then.
				dest.ShowMinimonApplyEffect(() => {
					if (dest.HasJewel()) {
						var hyper = dest.jewel;
						hyper.hyperXLine = count;
						hyper.ShowSkillIdleEffect();
					}
					Jewel.readyCount--;
				});
				if (trail) {
					trail.Clear();			
					trail.ResetPosition();
				}
				dest.RemoveObject(Fly.Indexer.FireflyTrail);
				trail = null;
			});
	}
	
	public void ShowMinimonEquipHyperMultiBang(BaseHold dest, float dur, int count)
	{
		Jewel.readyCount++;
		Vector3 from = GameUIControl.instance.background.posMinimon;
		//	z 에 200을 때린다... 보일러플레이트코드ㄷㄷ.... 
		from.y += 50f;
		from.z -= 200f;
		
		var to = dest.transform.position;
		to.z -= 200f;
		
		var trail = dest.GetObject<TrailAnimation>(Fly.Indexer.FireflyTrail);
		trail.transform.parent = null;
		trail.transform.position = from;
		trail.Clear();
		trail.Play();
		AnimatePosition.Do(
			trail.gameObject,
			EZAnimation.ANIM_MODE.To,
			to,
			EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.ExpoInOut),
			dur,
			0.0f,
			null,
			anim => {
				dest.ShowMinimonApplyEffect(() => {
					if (dest.HasJewel()) {
						var hyper = dest.jewel;
						// The started flag is cleared along with the remaining count. For example,
						// count 3 leaves remainHyperMultiBang at 3 and startHyperMultiBang false,
						// whatever the jewel held before.
						hyper.startHyperMultiBang = false;
						hyper.remainHyperMultiBang = count;
						hyper.ShowSkillIdleEffect();
					}
					Jewel.readyCount--;
				});
				if (trail) {
					trail.Clear();			
					trail.ResetPosition();
				}
				dest.RemoveObject(Fly.Indexer.FireflyTrail);
				trail = null;
			});
	}
	
	/// <summary>
	/// Coroutine that shows a pooled plus-move sprite by the turn display, then adds count turns
	/// one at a time, 0.3 s apart. For count 3 the turn rises three times and readyCount stays
	/// raised about 0.9 s, because a wait follows every increment including the last. With count 0
	/// or less no turn is added, and readyCount drops before the first yield.
	/// </summary>
	IEnumerator _addTurnByMinimon(int count) {
		Jewel.readyCount++;
		// A null from the pool only skips the visual; the turns are still added below.
		var go = (GameObject)_flyweights.Acquire(97);
		if (go != null) {
			Speaker.instance.Play(SoundTags.IG_FX_MINIMON_PLUS_MOVE);
			var pos = GameUIControl.instance.GetTurnPosition();
			pos.x += 28f;
			pos.z = -200f;
			go.transform.position = pos;
			go.transform.localScale = Vector3.one * 1.0f;
			var sprite = go.GetComponent<PackedSprite>();
			sprite.PlayAnim(0);
			// The delegate unhooks itself before the object goes back to the pool, so the next
			// user of that sprite does not inherit this callback.
			sprite.SetAnimCompleteDelegate(anim => {
				sprite.SetAnimCompleteDelegate(null);
				_flyweights.Release(go);
			});
		}
		for (int i = 0; i < count; i++) {
			_controls.turn++;
			yield return new WaitForSeconds(0.3f);		
		}
		Jewel.readyCount--;
		yield return null;
	}
	
	/// <summary>
	/// Always returns true. The turns arrive over time through the coroutine, not before this
	/// returns.
	/// </summary>
	public bool ActivatePlusTurn(int count) {
		StartCoroutine(_addTurnByMinimon(count));
		return true;
	}
	
	/// <summary>
	/// Sends flights that equip the given hyper to up to count distinct jewels. Candidates are
	/// non-hyper jewels with no equipment, on movable tiles first.
	/// </summary>
	public bool ActivateMakingHyper(HyperCategory hyper, int count) {
		// A zero count returns false before any search. A negative count gets past this test,
		// plays the sound and returns true with no flight.
		if (count == 0) {
			return false;
		}
		
		var jewels = CollectJewels();
		if(jewels != null && jewels.Count > 0) {
			var findJewels = new List<Jewel>();
			
			for(int i = 0; i < jewels.Count; ++i) {
				if (jewels[i].basehold.isMovable == true &&
				    false == jewels[i].IsHyper &&
				    Equipment.None == jewels[i].equipment) {
					findJewels.Add(jewels[i]);
				}
			}
			
			// The second pass drops only the movable test, and it runs only when no movable
			// candidate was found.
			if (findJewels.Count == 0) {
				for(int i = 0; i < jewels.Count; ++i) {
					if ( false == jewels[i].IsHyper &&
					    Equipment.None == jewels[i].equipment) {
						findJewels.Add(jewels[i]);
					}
				}
			}
			
			if(findJewels.Count == 0) {
				Logger.Log("can not find normal Jewel. ");
				return false;
			}
			
			int index = 0;
			Speaker.instance.Play(SoundTags.IG_FX_MINIMON_EQUIP_ITEM);
			// Each pick is removed from the list, so no jewel gets two flights. With count 3 and
			// two candidates, two flights start, an error is logged and the method still returns
			// true.
			for(int i = 0; i < count; ++i) {
				
				if(findJewels.Count == 0) {
					Logger.LogError("can not find jewel");
					return true;
				}
				
				index = UnityEngine.Random.Range(0, findJewels.Count);
				
				// Every flight lasts 0.3 s and all start in the same frame, so they land together.
				ShowMinimonEquipHyper(findJewels[index].basehold, 0.3f, hyper);
				findJewels.RemoveAt(index);
			}
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Uses the same selection as ActivateMakingHyper, but each chosen tile gets
	/// ShowMinimonEquipEquipment, which changes the jewel only for Mistery.
	/// </summary>
	public bool ActivateMakingEquipment(Equipment equipment, int count) {
		if (count == 0) {
			return false;
		}
		
		var jewels = CollectJewels();
		if(jewels != null && jewels.Count > 0) {
			var findJewels = new List<Jewel>();
			
			for(int i = 0; i < jewels.Count; ++i) {
				if (jewels[i].basehold.isMovable == true &&
				    jewels[i].IsHyper == false &&
				    jewels[i].equipment == Equipment.None) {
					findJewels.Add(jewels[i]);
				}
			}
			
			if (findJewels.Count == 0) {
				for(int i = 0; i < jewels.Count; ++i) {
					if (false == jewels[i].IsHyper &&
					    jewels[i].equipment == Equipment.None) {
						
						findJewels.Add(jewels[i]);
					}
				}
			}
			
			if(findJewels.Count == 0) {
				Logger.Log("can not find normal Jewel. ");
				return false;
			}
			
			int index = 0;
			Speaker.instance.Play(SoundTags.IG_FX_MINIMON_EQUIP_ITEM);
			for(int i = 0; i < count; ++i) {
				
				if(findJewels.Count == 0) {
					Logger.LogError("can not find jewel");
					return true;
				}
				
				index = UnityEngine.Random.Range(0, findJewels.Count);

				ShowMinimonEquipEquipment(findJewels[index].basehold, 0.3f, equipment);
				findJewels.RemoveAt(index);
			}
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Both passes also exclude jewels already of the target category, so every flight changes a
	/// colour. If every otherwise eligible jewel already has that colour, the method returns false.
	/// </summary>
	public bool ActivateMakingCategory(Category category, int count) {
		if (count == 0) {
			return false;
		}
		
		var jewels = CollectJewels();
		if(jewels != null && jewels.Count > 0) {
			var findJewels = new List<Jewel>();
			
			for(int i = 0; i < jewels.Count; ++i) {
				if (jewels[i].basehold.isMovable == true &&
				    jewels[i].IsHyper == false &&
				    jewels[i].equipment == Equipment.None &&
				    jewels[i].category != category) {

					findJewels.Add(jewels[i]);
				}
			}
			   
			if (findJewels.Count == 0) {
				for(int i = 0; i < jewels.Count; ++i) {
					if (false == jewels[i].IsHyper &&
					    jewels[i].equipment == Equipment.None &&
					    jewels[i].category != category) {
						
						findJewels.Add(jewels[i]);
					}
				}
			}
			
			if(findJewels.Count == 0) {
				Logger.Log("can not find normal Jewel. ");
				return false;
			}
			
			int index = 0;
			Speaker.instance.Play(SoundTags.IG_FX_MINIMON_EQUIP_ITEM);
			for(int i = 0; i < count; ++i) {
				
				if(findJewels.Count == 0) {
					Logger.LogError("can not find jewel");
					return true;
				}
				
				index = UnityEngine.Random.Range(0, findJewels.Count);
				
				ShowMinimonEquipCategory(findJewels[index].basehold, 0.3f, category);
				findJewels.RemoveAt(index);
			}
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Targets jewels that carry the given equipment, on movable tiles first. Each chosen tile is
	/// broken with no fixture, which means a NormalBang.
	/// </summary>
	public bool ActivateRemoveEquipment(Equipment equipment, int count) {
		if (count == 0) {
			return false;
		}
		
		var jewels = CollectJewels();
		if(jewels != null && jewels.Count > 0) {
			var findJewels = new List<Jewel>();
			
			for(int i = 0; i < jewels.Count; ++i) {
				if (true == jewels[i].basehold.isMovable &&
				    jewels[i].equipment == equipment) {
					
					findJewels.Add(jewels[i]);
				}
			}
			
			if (findJewels.Count == 0) {
				for(int i = 0; i < jewels.Count; ++i) {
					if (jewels[i].equipment == equipment) {
						
						findJewels.Add(jewels[i]);
					}
				}
			}
			
			if(findJewels.Count == 0) {
				Logger.Log("can not find normal Jewel. ");
				return false;
			}
			
			Speaker.instance.Play(SoundTags.IG_FX_MINIMON_EQUIP_ITEM);
			int index = 0;
			for(int i = 0; i < count; ++i) {
				
				if(findJewels.Count == 0) {
					Logger.LogError("can not find jewel");
					return true;
				}
				
				index = UnityEngine.Random.Range(0, findJewels.Count);
				
				ShowMinimonBreakBasehold(findJewels[index].basehold, 0.3f);
				findJewels.RemoveAt(index);
			}
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Every jewel with Equipment.None is a candidate. There is no movable preference, no hyper
	/// test and no fallback pass, and each chosen tile is broken by NormalBang.
	/// </summary>
	public bool ActivateRemovingNormal(int count) {
		if ( count == 0 ) {
			return false;
		}
		var jewels = CollectJewels();
		if ( jewels != null && jewels.Count > 0 ) {
			var findJewels = new List<Jewel>();
			for ( int i = 0; i < jewels.Count; ++i ) {
				if ( jewels[i].equipment == Equipment.None ) {
					findJewels.Add( jewels[i] );
				}
			}
			if ( findJewels.Count == 0 ) {
				Logger.Log( "can not find normal Jewel. " );
				return false;
			}
			Speaker.instance.Play( SoundTags.IG_FX_MINIMON_EQUIP_ITEM );
			int index = 0;
			for ( int i = 0; i < count; ++i ) {
				if ( findJewels.Count == 0 ) {
					Logger.LogError( "can not find jewel" );
					return true;
				}
				index = UnityEngine.Random.Range( 0, findJewels.Count );
				ShowMinimonBreakBasehold( findJewels[index].basehold, 0.3f );
				findJewels.RemoveAt( index );
			}
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Searches tiles, not jewels, for the given fixture category and passes that category on, so
	/// the break callback calls the matching Remove method.
	/// </summary>
	public bool ActivateRemovingFixture(FixtureCategory fixture, int count) {
		if ( count == 0 ) {
			return false;
		}
		var baseholds = CollectBaseHold();
		if ( baseholds != null && baseholds.Count > 0 ) {
			var findBaseholds = new List<BaseHold>();
			for ( int i = 0; i < baseholds.Count; ++i ) {
				if ( baseholds[i].fixtureCategory == fixture ) {
					findBaseholds.Add( baseholds[i] );
				}
			}
			if ( findBaseholds.Count == 0 ) {
				Logger.Log( "can not find fixture. " );
				return false;
			}
			int index = 0;
			Speaker.instance.Play( SoundTags.IG_FX_MINIMON_EQUIP_ITEM );
			for ( int i = 0; i < count; ++i ) {
				if ( findBaseholds.Count == 0 ) {
					Logger.LogError( "can not find basehold" );
					return true;
				}
				index = UnityEngine.Random.Range( 0, findBaseholds.Count );
				ShowMinimonBreakBasehold( findBaseholds[index], 0.3f, fixture );
				findBaseholds.RemoveAt( index );
			}
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Chooses tiles that hold a Jelly object and breaks each one with NormalBang.
	/// </summary>
	public bool ActivateRemovingJelly(int count) {
		if ( count == 0 ) {
			return false;
		}
		var baseholds = CollectBaseHold();
		if ( baseholds != null && baseholds.Count > 0 ) {
			var findBaseholds = new List<BaseHold>();
			for ( int i = 0; i < baseholds.Count; ++i ) {
				if ( baseholds[i].ContainObject( Fly.Indexer.Jelly ) ) {
					findBaseholds.Add( baseholds[i] );
				}
			}
			if ( findBaseholds.Count == 0 ) {
				Logger.Log( "can not find fixture. " );
				return false;
			}
			int index = 0;
			Speaker.instance.Play( SoundTags.IG_FX_MINIMON_EQUIP_ITEM );
			for ( int i = 0; i < count; ++i ) {
				if ( findBaseholds.Count == 0 ) {
					Logger.LogError( "can not find basehold" );
					return true;
				}
				// Random resolves to UnityEngine.Random here, since the System namespace itself is
				// not imported.
				index = Random.Range( 0, findBaseholds.Count );
				ShowMinimonBreakBasehold( findBaseholds[index], 0.3f );
				findBaseholds.RemoveAt( index );
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Adds count to the bomb timer of every bomb jewel at once, with no random pick, no flight and
	/// no readyCount change. For example, count 2 on timers of 5 and 3 gives 7 and 5.
	/// </summary>
	public bool ActivateAddingBombCount(int count)
	{
		if (count == 0) {
			return false;
		}
		
		var jewels = CollectJewels();
		if(jewels != null && jewels.Count > 0) {
			var findJewels = new List<Jewel>();
			
			for(int i = 0; i < jewels.Count; ++i) {
				if(jewels[i].equipment == Equipment.Bomb) {
					findJewels.Add(jewels[i]);
				}
			}
			
			if(findJewels.Count == 0) {
				Logger.Log("can not find bomb Jewel. ");
				return false;
			}
			
			Speaker.instance.Play(SoundTags.IG_FX_MINIMON_EQUIP_ITEM);
			
			for(int i = 0; i < findJewels.Count; ++i) {
				findJewels[i].bombTimer += count;
				findJewels[i].ShowAddBombTurn();
			}
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Only hyper jewels of FourAsc, FourDsc or FourVrt whose hyperMultiLine is still 0 qualify.
	/// Exactly one is chosen whatever count is, and count becomes its hyperMultiLine value.
	/// </summary>
	public bool ActivateHyperMultiLine(int count) {
		if (count == 0) {
			return false;
		}
		
		var jewels = CollectJewels();
		if(jewels != null && jewels.Count > 0) {
			var findJewels = new List<Jewel>();
			
			for(int i = 0; i < jewels.Count; ++i) {
				if (jewels[i].equipment == Equipment.Hyper) {
					if (jewels[i].hyperCategory == HyperCategory.FourAsc ||
					    jewels[i].hyperCategory == HyperCategory.FourDsc ||
					    jewels[i].hyperCategory == HyperCategory.FourVrt) {
						
						if (jewels[i].hyperMultiLine == 0) {
							findJewels.Add(jewels[i]);
						}
					}
				}
			}
			
			if(findJewels.Count == 0) {
				Logger.Log("can not find stripe Jewel. ");
				return false;
			}
			
			Speaker.instance.Play(SoundTags.IG_FX_MINIMON_EQUIP_ITEM);
			int index = 0;
			if(findJewels.Count == 0) {
				Logger.LogError("can not find jewel");
				return true;
			}
			index = UnityEngine.Random.Range(0, findJewels.Count);
			
			ShowMinimonEquipHyperMultiLine(findJewels[index].basehold, 0.3f, count);
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Uses the same selection as ActivateHyperMultiLine but keyed on hyperXLine, and it plays the
	/// special sound.
	/// </summary>
	public bool ActivateHyperXLine(int count) {
		Logger.Log("ActivateHyperXLine");
		
		if (count == 0) {
			Logger.Log("Count is zero!!!");
			return false;
		}
		
		var jewels = CollectJewels();
		if(jewels != null && jewels.Count > 0) {
			var findJewels = new List<Jewel>();
			
			for(int i = 0; i < jewels.Count; ++i) {
				if (jewels[i].equipment == Equipment.Hyper) {
					if (jewels[i].hyperCategory == HyperCategory.FourAsc ||
					    jewels[i].hyperCategory == HyperCategory.FourDsc ||
						jewels[i].hyperCategory == HyperCategory.FourVrt) {
						
						if (jewels[i].hyperXLine == 0) {
							findJewels.Add(jewels[i]);
						}
					}
				}
			}
			
			if(findJewels.Count == 0) {
				Logger.Log("can not find stripe Jewel. ");
				return false;
			}
			
			Speaker.instance.Play(SoundTags.IG_FX_MINIMON_EQUIP_ITEM_SPECIAL);
			int index = 0;
			if(findJewels.Count == 0) {
				Logger.LogError("can not find jewel");
				return true;
			}
			index = UnityEngine.Random.Range(0, findJewels.Count);
			
			ShowMinimonEquipHyperXLine(findJewels[index].basehold, 0.3f, count);
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Hyper categories are mapped through HyperClear.GetCategory before they are matched against
	/// hyperList, and jewels with a remaining multi-bang are skipped. One jewel is chosen, and
	/// count becomes its remaining bang count.
	/// </summary>
	public bool ActivateHyperMultiBang(List<HyperCategory> hyperList, int count) {
		if (count == 0) {
			return false;
		}
		
		var jewels = CollectJewels();
		if(jewels != null && jewels.Count > 0) {
			var findJewels = new List<Jewel>();
			
			for(int i = 0; i < jewels.Count; ++i) {
				if (jewels[i].equipment == Equipment.Hyper &&
				    hyperList.Contains(HyperClear.GetCategory(jewels[i].hyperCategory)) &&
				    jewels[i].remainHyperMultiBang == 0) {

					findJewels.Add(jewels[i]);
				}
			}
			
			if(findJewels.Count == 0) {
				Logger.Log("can not find hyper Jewel. ");
				return false;
			}
			
			Speaker.instance.Play(SoundTags.IG_FX_MINIMON_EQUIP_ITEM_SPECIAL);
			int index = 0;
			if(findJewels.Count == 0) {
				Logger.LogError("can not find jewel");
				return true;
			}
			index = UnityEngine.Random.Range(0, findJewels.Count);
			
			ShowMinimonEquipHyperMultiBang(findJewels[index].basehold, 0.3f, count);
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Pairs a random hyper jewel whose mapped category is in lstHyper with a random jewel that has
	/// no equipment, and flies a copy from the first to the second. Both lists lose their picks, so
	/// no jewel is used twice.
	/// </summary>
	public bool ActivateHyperCopy(List<HyperCategory> lstHyper, int count) {
		Logger.Log("ActivateHyperCopy");
		
		if (count == 0) {
			Logger.Log("Count is zero!!!");
			return false;
		}
		
		var jewels = CollectJewels();
		if(jewels != null && jewels.Count > 0) {
			var hyperJewels = new List<Jewel>();
			var normalJewel = new List<Jewel>();
			
			for(int i = 0; i < jewels.Count; ++i) {
				// Null entries in the collected list are skipped.
				Jewel prevHyper = jewels[i] as Jewel;
				if (prevHyper == null) {
					continue;
				}
				
				if (jewels[i].equipment == Equipment.None) {
					normalJewel.Add(jewels[i]);
				}
				else if(jewels[i].equipment == Equipment.Hyper &&
				   lstHyper.Contains(HyperClear.GetCategory(jewels[i].hyperCategory))) {

					hyperJewels.Add(jewels[i]);
				}
			}
			
			// The collected list is emptied once it has been split into the two lists.
			jewels.Clear();
			
			if(normalJewel.Count == 0 || hyperJewels.Count == 0) {
				Logger.Log("can not find hyper jewel. ");
				normalJewel.Clear();
				hyperJewels.Clear();
				return false;
			}
			
			Speaker.instance.Play(SoundTags.IG_FX_MINIMON_EQUIP_ITEM_SPECIAL);
			while(count > 0) {
				int normalIndex = 0;
				int hyperIndex = 0;
				
				normalIndex = UnityEngine.Random.Range(0, normalJewel.Count);
				hyperIndex = UnityEngine.Random.Range(0, hyperJewels.Count);
		
				var hyperCategory = HyperClear.GetCategory(hyperJewels[hyperIndex].hyperCategory);
				// A mapped T category is copied as Five.
				if (hyperCategory == HyperCategory.T) {
					hyperCategory = HyperCategory.Five;
				}
				ShowMinimonCopyHyper(hyperJewels[hyperIndex].basehold, normalJewel[normalIndex].basehold, 0.3f, hyperCategory);
				normalJewel.RemoveAt(normalIndex);
				hyperJewels.RemoveAt(hyperIndex);
				
				// count drops only while both lists still hold jewels, so at most the smallest of
				// count, normals and hypers is copied. For example, count 2 with 3 normals and 1
				// hyper makes one copy, which empties the hyper list and breaks the loop.
				if (normalJewel.Count > 0 && hyperJewels.Count > 0) {
					count--;
				}
				else {
					break;
				}
			}
			
			normalJewel.Clear();
			hyperJewels.Clear();
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Casts the integer to ItemType. Add-move shows a three-turn trail, while rainbow and mixball
	/// equip hypers at once with no flight and no readyCount change. Any other type does nothing.
	/// </summary>
	public void SetFreeItem(int type) {
		Logger.Log("SetFreeItem type = " + type);
		
		switch((ItemType)type) {
			case ItemType.IT_ADDMOVE:
				ShowTurnTrail(3, true);
				break;
				
			case ItemType.IT_RAINBOW: {
				var jewels = CollectJewels();
				if(jewels != null && jewels.Count > 0) {
					var findJewels = new List<Jewel>();
					
					for(int i = 0; i < jewels.Count; ++i) {
						if (jewels[i].basehold.isMovable == true &&
						    false == jewels[i].IsHyper &&
						    Equipment.None == jewels[i].equipment) {
							findJewels.Add(jewels[i]);
						}
					}
					
					// The fallback accepts any non-hyper jewel whose category is not None, whether
					// equipped or not and on any tile.
					if(findJewels.Count == 0) {
						Logger.Log("can not find normal Jewel. ");
						for(int i = 0; i < jewels.Count; ++i) {
							if ( Category.None != jewels[i].category && 
							     false == jewels[i].IsHyper) {
								findJewels.Add(jewels[i]);
							}
						}
					}
					
					if(findJewels.Count == 0) {
						Logger.LogError("can not find jewel");
						return;
					}
					
					int index = UnityEngine.Random.Range(0, findJewels.Count);
					findJewels[index].EquipHyper(HyperCategory.I, true);
					
					findJewels[index].basehold.ShowHyperEquipEffect();
					// Each equipped hyper is recorded once in the history.
					_history.AddEquipHyperCount();
				}
				else {
					Logger.LogError("equip rainbow item Error");
				}
			}
				break;
				
			case ItemType.IT_MIXBALL: {
				var jewels = CollectJewels();
				if(jewels != null && jewels.Count > 0) {
					List<Jewel> findJewels = new List<Jewel>();
					
					for(int i = 0; i < jewels.Count; ++i) {
						if (jewels[i].basehold.isMovable == true &&
						    false == jewels[i].IsHyper &&
						    Equipment.None == jewels[i].equipment) {
							findJewels.Add(jewels[i]);
						}
					}
					
					if(findJewels.Count == 0) {
						Logger.Log("can not find normal Jewel. ");
						for(int i = 0; i < jewels.Count; ++i) {
							if ( Category.None != jewels[i].category && 
							     false == jewels[i].IsHyper) {
								findJewels.Add(jewels[i]);
							}
						}
					}
					
					if(findJewels.Count == 0) {
						Logger.LogError("can not find jewel");
						return;
					}
					
					
					int index = UnityEngine.Random.Range(0, findJewels.Count);
					// Mixball equips two distinct jewels: the first pick, removed from the list
					// afterwards, gets Four, and a second pick gets Five. With a single candidate
					// only the Four is applied, then the error log returns.
					findJewels[index].EquipHyper(HyperCategory.Four, true);
					
					findJewels[index].basehold.ShowHyperEquipEffect();
					findJewels.RemoveAt(index);
					_history.AddEquipHyperCount();

					if(findJewels.Count == 0) {
						Logger.LogError("can not find jewel");
						return;
					}
					index = UnityEngine.Random.Range(0, findJewels.Count);
					findJewels[index].EquipHyper(HyperCategory.Five, true);
					
					findJewels[index].basehold.ShowHyperEquipEffect();
					findJewels.Clear();
					_history.AddEquipHyperCount();
				}
				else {
					Logger.LogError("equip mixball item Error");
				}
			}
				break;
		}
	}
	
	/// <summary>
	/// Adds the TutorialControl component only when none is held, but calls
	/// TutorialControl.NewStage on every call.
	/// </summary>
	void AddTutorialControl() {
		if (_tutorialControl == null) {
			_tutorialControl = gameObject.AddComponent<TutorialControl>();
		}
		
		TutorialControl.NewStage(this);
	}

	/// <summary>
	/// Builds one empty parent per _line entry under _anchor, then 9 columns of MAX_BASE_HEIDHT
	/// tiles from the prefab, each parented to its column. _line needs at least 9 entries for that
	/// parenting.
	/// </summary>
	void InitBaseHold() {
		Logger.Log("InitBaseHold");
		for(int i = 0; i < _line.Length; ++i) {
			_line[i] = new GameObject();
			_line[i].transform.parent = _anchor;
			_line[i].transform.localPosition = Vector3.one;
			_line[i].name = string.Format("line[{0}]", i);
		}
		
		_baseholds = new BaseHold[9][];
		for(int i = 0; i < _baseholds.Length; ++i) {
			_baseholds[i] = new BaseHold[MAX_BASE_HEIDHT];
			for(int j = 0; j < _baseholds[i].Length; ++j) {
				_baseholds[i][j] = Instantiate(_baseholdPrefab) as BaseHold;
				_baseholds[i][j].name = string.Format("Base[{0}][{1}]", i, j);
				_baseholds[i][j].transform.parent = _line[i].transform;
				
				_baseholds[i][j].SetXY(i, j);
				
				bool isOdd = false;
				// Odd columns sit half a row lower, so the columns are staggered. For example,
				// tile [1][2] lands at (BASE_DIS_X, 2*BASE_DIS_Y - BASE_DIS_Y_HALF), while [2][2]
				// lands at (2*BASE_DIS_X, 2*BASE_DIS_Y).
				if (i % 2 == 1) {
					isOdd = true;
				}
				
				if (isOdd) {
					_baseholds[i][j].transform.localPosition = new Vector3( (i) * BASE_DIS_X, (j) * BASE_DIS_Y - BASE_DIS_Y_HALF);
					_baseholds[i][j].isOdd = true;
				}
				else {
					_baseholds[i][j].transform.localPosition = new Vector3( (i) * BASE_DIS_X, (j) * BASE_DIS_Y);
					_baseholds[i][j].isOdd = false;
				}
			}
		}
	}
	
	public void RemoveEvent() {
		if (_events != null) {
			_events.Clear();
		}
	}
	
	/// <summary>
	/// Resets the stage by clearing counters, the item delegate, the boss and the working lists. It
	/// then removes events, boundary and bujang, and finally unloads every tile.
	/// </summary>
	public void RemoveAll() {
		chainCount = 0;
		
		useItemDelegate = null;
		
		_boss = null;
		
		// These counts are static, so they outlive this stage object unless reset here.
		Shild.shildCount = 0;
		Armor.armorCount = 0;
		
		if (_multiBaseObjects != null) {
			_multiBaseObjects.Clear();
		}
		
		if (_breakHypers != null) {
			_breakHypers.Clear();
		}
		
		if (_breakJewels != null) {
			_breakJewels.Clear();
		}
		
		if (_breakBaseHolds != null) {
			_breakBaseHolds.Clear();
		}
		
		if (_chainLocks != null) {
			_chainLocks.Clear();
		}
		
		if (_impacted != null) {
			_impacted.Clear();
		}
		
		if (_pared != null) {
			_pared.Clear();
		}
		
		RemoveEvent();
		
		RemoveBoundary();
		RemoveBujang();
		
		// Without a built grid the method stops here, skipping both the unload and
		// UpdateBaseHoldInfo.
		if (_baseholds == null) {
			return;
		}
		
		for(int i = 0; i < _baseholds.Length; ++i) {
			for(int j = 0; j < _baseholds[i].Length; ++j) {
				var baseHold = _baseholds[i][j] as BaseHold;
				// Each tile is unloaded but left in the array; the grid array itself is kept.
				baseHold.Unload();
			}
		}
		
		UpdateBaseHoldInfo();
	}
}
