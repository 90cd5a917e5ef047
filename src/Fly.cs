/*
 * Wraps one pooled GameObject in a value type so pool lists can hold, compare and destroy
 * instances. It also defines Indexer, a list of named effect and board-piece kinds. Because Fly is
 * a struct, each copy holds its own reference, so clearing one copy through Destroy leaves other
 * copies, such as those kept in lists, pointing at the destroyed object.
 */
using System;
using UnityEngine;

public struct Fly : IEquatable<Fly>
{
	private GameObject _go;

	public Fly( Fly other )
	{
		_go = other._go;
	}

	public Fly( GameObject go )
	{
		_go = go;
	}

	public GameObject go
	{
		get { return _go; }
		set { _go = value; }
	}

	/// <summary>
	/// Destroys the object at once with DestroyImmediate rather than at the end of the frame. The
	/// null check uses Unity's overloaded comparison, so an object that is already destroyed is
	/// skipped.
	/// </summary>
	public void Destroy()
	{
		if( _go != null )
		{
			UnityEngine.Object.DestroyImmediate( _go );
			_go = null;
		}
	}

	/// <summary>
	/// A Fly with no object never equals anything, not even another empty Fly, so empty values
	/// never match each other in searches.
	/// </summary>
	public bool Equals( Fly other )
	{
		if( _go == null )
			return false;

		return go.Equals( other.go );
	}

	public bool Equals( GameObject go )
	{
		if( _go == null )
			return false;

		return this.go.Equals( go );
	}

	/// <summary>
	/// Lets a Fly be passed wherever a GameObject is expected; an empty Fly converts to null.
	/// </summary>
	public static implicit operator GameObject( Fly fly )
	{
		return fly.go;
	}

	#region DeclareEnumFly

	/// <summary>
	/// Members take consecutive integer values from zero in declaration order, with Jewel as 0, so
	/// inserting or removing a member shifts the value of every later one.
	/// </summary>
	public enum Indexer
	{
		Jewel,
		
		#region SpecialBangEffect
		
		NormalBangCover,
		BurstNormalS,
		GravityLight,
		
		#endregion
		
		#region MinimonEffect
		
		Aura,
		TimeBomb,
		Explosion,
		Honey,
		Bujang,
		
		#endregion
		
		#region BurstEffect

		BurstHyper,
		RainbowTrail,
		SuperRainbowTrail,

		// move
		FlowerTrail,
		StarTrail,
		TriangleTrail,
		VrtTrail,
		AscTrail,
		DscTrail,

		// move wide
		ThreeVrtTrail,
		ThreeAscTrail,
		ThreeDscTrail,

		BurstRainbow,
		BurstSuperRainbow,

		// mix effect
		HyperXCombination,
		HyperXCombiEff,
		HyperXCombiEff2,
		HyperXCombiEff3,
		
		#endregion
		
		#region EmblemEnergyEffect
		
		BreakStoneA,
		BreakStoneB,
		BreakStoneC,
		BreakStoneD,
		BreakStoneE,
		BreakHoney,
		BreakFortune,
		BreakIce,
		BreakPak,
		BreakChain,
		BreakBigChain,
		BreakArmor,
		BurstPartyTimeCover,
		BreakEgg,
		BreakSmoke,
		Escape,
		ChangeChamelColor,

		Hint,
		Hammer,
		HammerBurst,
		MagicWand,
		MagicWandBurst,
		HyperXCombiEff4,

		AscBoundary,
		DotBoundary,
		DscBoundary,
		VrtBoundary,
		
		PlusMove, 
		
		FireWork,
		
		MagicGloveArround,
		MagicGloveSelect,

		SnowFlakeTrail,

		BonusScore,
		
		EquipHyperEffect,
		
		BreakShuriken,
		
		BigHammerEffect,

		Jelly,
		Chain,
		Stone,
		BlockPak,
		
		HoneyPot,
		CakeArrow,
		CakeArrowDeco,
		EntranceHole,
		ExitHole,
		Generator,

		Egg,

		DamagePoint,
		BigHammer,
		SnowFlake,
		ChainLock,
		BigChain,

		Wall_EN,
		Wall_ES,
		Wall_N,
		Wall_S,
		Wall_WN,
		Wall_WS,
		Wing,
		ThiefWall,
		ThiefA,
		ThiefB,
		ThiefC,
		ThiefD,
		ThiefE,
		ThiefF,
		breakThiefWallA,
		breakThiefWallB,
		FoundThief,

		MinimonEquip,
		MinimonMovePlus, 

		FireflyTrail, 
		
		Conveyor, 
		
		Coin,

		MagicPot,

		CoinTrail, 

		MagicPotOverflow,

		PlusBombTurn,
		
		#endregion

		#region ItemSkill
		
		SkillEffectApply,
		SkillBlockBreak,
		SkillChangeBlock,
		SkillEffectIdle,
		SkillEffectMultiBreak,
		#endregion
		
		#region SpecialEmblePuzzle
		ChainMan,
	    BreakChainMan,
		ChainTrail,
	    EquipChain,
		DamageChainMan,
		#endregion

		#region SpecialEmblePuzzle

		Gatpa,
		GatpaEffect,
		GatpaColor,
		GatpaSmallEffect,
		#endregion

		#region CopyEffect

		CopyLightEffect,
		CopyChangeEffect,

		#endregion
	}

	#endregion
}
