/*
 * Tracks swap goals, each a set of category flags with a count of swaps still needed. Read builds
 * the sets from parsed stage data. Record is called with the two categories of a swap and lowers
 * the count of every unfinished set the pair satisfies. IsAchieved succeeds once no set has a
 * count above zero. Achieve always returns false, so progress comes only through Record.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BlockSwap : Mission
{
	/// <summary>
	/// Serialized, so the sets are visible in the editor; Read replaces the whole list.
	/// </summary>
	[SerializeField] private List<Set> _sets;

	private void Awake ()
	{
	}

	public override bool Achieve (int category, int count)
	{
		return false;
	}

	private void Start ()
	{
	}

	public List<Set> sets {
		get { return _sets; }
		private set { _sets = value; }
	}

	public override bool IsAchieved (StageControl control)
	{
		foreach (Set set in sets) {
			if (set.count > 0) {
				return false;
			}
		}

		return true;
	}

	public override void SetUI ()
	{
		_gameUI.SetGrade (_scoreboard.gradePointOne, _scoreboard.gradePointTwo, _scoreboard.gradePointThree);
	}

	public override void UpdateUI ()
	{
	}

	public override void Read (System.Collections.ICollection collection)
	{
		List<object> list = collection as List<object>;

		// The list is rebuilt from scratch. Each entry needs a "categories" list of HyperCategory
		// names and a numeric "count".
		sets = new List<Set> ();
		foreach (Dictionary<string, object> dict in list) {
			List<object> categories = (List<object>)dict ["categories"];
			Set set = new Set ();
			foreach (object category in categories) {
				set.categories.Add ((HyperCategory)EnumHelper.Parse (typeof(HyperCategory), (string)category));
			}
			set.count = Convert.ToInt32 (dict ["count"]);
			sets.Add (set);
		}

		Invoke ("InitializeUi", 0f);
	}

	public override object Write ()
	{
		List<object> rv = new List<object> ();

		foreach (Set set in sets) {
			Dictionary<string, object> dict = new Dictionary<string, object> ();
			List<object> category = new List<object> ();
			foreach (HyperCategory c in set.categories) {
				category.Add (c);
			}
			dict ["categories"] = category;	
			dict ["count"] = set.count;
			rv.Add (dict);
		}

		return rv;
	}

	/// <summary>
	/// HyperCategory values are treated as bit flags, and an entry matches a swapped category when
	/// their bits overlap. Each of lhs and rhs may consume at most one entry of a set. A set with a
	/// nonzero count is lowered by one when the two sides together consume all its entries, in
	/// either order.
	/// </summary>
	internal void Record (HyperCategory lhs, HyperCategory rhs)
	{
		// This is the same list object, not a copy, so the decrements below change the stored
		// sets.
		List<Set> sets_copy = sets;

	    for (int i = 0; i < sets_copy.Count; i++) {
			// Matched entries are removed from a copy, which leaves the set's own categories
			// intact.
			List<HyperCategory> copy = new List<HyperCategory> (sets_copy [i].categories);
			if (sets_copy [i].count == 0) {
				continue;
			}
			
	        bool lhsFree = true, rhsFree = true;
	        for (int j = 0; j < copy.Count; j++) {
	            if (lhsFree && (copy[j] & lhs) != 0) {
	                lhsFree = false;
	                copy.RemoveAt (j--);
	            } else if (rhsFree && (copy [j] & rhs) != 0) {
	                rhsFree = false;
	                copy.RemoveAt (j--);
	            }
	        }

	        // The greedy pass gives lhs first pick, which can fail where the reverse order
	        // succeeds, so Covers retries with rhs first. Example: with categories [A|B, A], lhs A
	        // and rhs B, this pass gives A|B to lhs and leaves A unmatched. With rhs first, B
	        // takes A|B and lhs takes A, which empties the set.
	        if (copy.Count == 0 || Covers (sets_copy [i].categories, rhs, lhs)) {
				--sets_copy [i].count;
	        }
	    }
	}

	private void InitializeUi ()
	{
	}

	/// <summary>
	/// Runs the same matching as the loop in Record, with first given the first pick. It returns
	/// true only when every entry was consumed, so a set with more than two entries never passes
	/// and an empty set always does.
	/// </summary>
	private static bool Covers (List<HyperCategory> categories, HyperCategory first, HyperCategory second)
	{
		List<HyperCategory> copy = new List<HyperCategory> (categories);
		bool firstFree = true, secondFree = true;
		for (int j = 0; j < copy.Count; j++) {
			if (firstFree && (copy [j] & first) != 0) {
				firstFree = false;
				copy.RemoveAt (j--);
			} else if (secondFree && (copy [j] & second) != 0) {
				secondFree = false;
				copy.RemoveAt (j--);
			}
		}
		return copy.Count == 0;
	}


	/// <summary>
	/// Serializable holder for one goal: the categories a swap must cover and how many such swaps
	/// remain.
	/// </summary>
	[Serializable]
	public class Set
	{
		public int count;
		public List<HyperCategory> categories = new List<HyperCategory> ();
	}
}
