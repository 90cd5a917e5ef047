/*
 * A line of board holds; CheckCategory tests whether giving every jewel in it one category would
 * make no match on the stage, and returns false if any hold is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaseHoldSequence : LinkedList<BaseHold>
{
	public BaseHoldSequence() : base()
	{
	}
	
	public bool CheckCategory(Stage s, Category category)
	{
		var result = true;
		
		foreach(BaseHold bh in this)
		{
			if(bh.jewel == null)
				return false;
		}
		
		var list = new List<Category>();
		
		foreach(BaseHold bh in this)
		{
			list.Add(bh.jewel.category);
			bh.jewel.category = category;
			
			if(s.HasMatch(bh.jewel, category) == true)
				result = false;
		}
		
		var index = 0;
		
		// Restores each jewel's category in the same order it was saved, so the board ends
		// unchanged.
		foreach(BaseHold bh in this)
		{
			bh.jewel.category = list[index++];
		}			
		
		list.Clear();
		
		Logger.Log("CheckCategory = " + category + ", " + result);
		return result;
	}
}
