/*
 * A run of same-category jewels found by the judge, with a joint jewel and a hyper category
 * derived from the run's length, direction and merges. Judge.SaveSequence builds and merges runs,
 * and Judge.Apply calls MakeHyper on each one.
 */
using UnityEngine;
using System.Collections.Generic;

public class Sequence : LinkedList<Jewel>
{
	public Sequence(HyperCategory c, Jewel j)
	{
		category = c;
		joint = j;
	}
	
	public Sequence()
	{
	}

	Jewel _joint;

	/// <summary>
	/// Unless set explicitly, picks the jewel with the greatest landingTime, keeping the earlier
	/// one on ties, and caches it. An empty run gives null.
	/// </summary>
	public Jewel joint
	{
		get
		{
			if(_joint)
				return _joint;
			
			Jewel j = null;
			var iter = GetEnumerator();
			
			if(iter.MoveNext())
			{
				j = iter.Current;
				
				while(iter.MoveNext())
				{
					if(j.landingTime < iter.Current.landingTime)
						j = iter.Current;
				}
			}
			
			_joint = j;
			
			return j;
		}
		
		private set
		{
			_joint = value;
		}
	}

	/// <summary>
	/// Removing the joint also resets merged and the category, so a Four category can be derived
	/// again later.
	/// </summary>
	public new void Remove(Jewel j)
	{
		if(joint == j)
		{
			_joint = null;
			merged = false;
			category = HyperCategory.Normal;
		}
		
		base.Remove(j);
	}

	public void Merge(Jewel j, Sequence sequence)
	{
		joint = j;
		merged = true;
		var e1 = IsTerminal(j);
		var e2 = sequence.IsTerminal(j);
		
		if(category != HyperCategory.I)
		{
			if(e1 && e2)
				category = HyperCategory.L;
			else if(e1 || e2)
				category = HyperCategory.T;
			else
				category = HyperCategory.X;
		}
		
		var iter = sequence.GetEnumerator();
		
		while(iter.MoveNext())
		{
			if(Contains(iter.Current) == false)
				AddLast(iter.Current);
		}
		
		merged = true;
	}
	
	bool IsTerminal(Jewel j)
	{
		return (First.Value == j || Last.Value == j);	
	}

	/// <summary>
	/// Returns null for Normal. If the joint is already hyper or mistery, the first ordinary jewel
	/// is hyperized instead; if every jewel is special, nothing is.
	/// </summary>
	public Jewel MakeHyper()
	{
		if(category == HyperCategory.Normal)
			return null;
		
		var j = joint;
		var flag = true;

		if(j && (j.IsHyper == true || j.IsMistery == true))
		{
			var e = GetEnumerator();

			while(e.MoveNext())
			{
				j = e.Current;
				
				if(j.IsHyper == false && j.IsMistery == false)
				{
					flag = false;
					break;
				}
			}
		}
		else
		{
			flag = false;
		}

		if(j && flag == false)
		{
			Logger.Log(category);
			j.Hyperize(this);
			
			return j;
		}
		else
		{
			Logger.LogError("j == null");
		}
		
		return null;
	}
	
	HyperCategory _category;

	public HyperCategory category
	{
		get
		{
			// A run of exactly four with no category takes one from the joint's moveDirection,
			// e.g. NorthEast gives FourAsc, and caches it.
			if(_category == HyperCategory.Normal && Count == 4)
			{
				switch(joint.moveDirection)
				{
					case LPDirection.North: _category = HyperCategory.FourVrt; break;
					case LPDirection.NorthEast: _category = HyperCategory.FourAsc; break;
					case LPDirection.NorthWest: _category = HyperCategory.FourDsc; break;
					case LPDirection.South: _category = HyperCategory.FourVrt; break;
					case LPDirection.SouthEast: _category = HyperCategory.FourDsc; break;
					case LPDirection.SouthWest: _category = HyperCategory.FourAsc; break;
					default: _category = HyperCategory.FourVrt; break;
				}
			}
			
			return _category;
		}
		
		set
		{
			_category = value;
		}
	}

	public static LPDirection[] GetDirections(HyperCategory c)
	{
		switch(c)
		{
			case HyperCategory.FourAsc: return new LPDirection[] {LPDirection.NorthEast, LPDirection.SouthWest};
			case HyperCategory.FourDsc: return new LPDirection[] {LPDirection.NorthWest, LPDirection.SouthEast};
			case HyperCategory.FourVrt: return new LPDirection[] {LPDirection.North, LPDirection.South};
		}
		
		Logger.LogError("invalid category : " + c);
		
		var colors = new HyperCategory[]{HyperCategory.FourAsc, HyperCategory.FourDsc, HyperCategory.FourVrt};
		
		return GetDirections(colors[Random.Range(0, colors.Length)]);
	}
	
	private bool _merged;

	public bool merged
	{
		get
		{
			return _merged;
		}
		
		private set
		{
			_merged = value;
		}
	}
	
	new public void Clear()
	{
		base.Clear();
		_joint = null;
		_merged = false;
		_category = HyperCategory.Normal;
	}
}
