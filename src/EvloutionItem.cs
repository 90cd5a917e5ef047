/*
 * Tracks one evolution entry's owned stack and how many copies are equipped, keeping the equipped
 * count between 0 and the stack size.
 */
using UnityEngine;

public class EvloutionItem
{
	private int _id;
	private int _grade;
	private bool _isSuper;
	private int _stackCount;
	
	private int _equippedCount;
	
	public EvloutionItem(int minimonID, int grade, int isSuper, int stackCount)
	{
		_id = minimonID;
		_grade = grade;
		_isSuper = isSuper > 0 ? true : false;
		_stackCount = stackCount;
		_equippedCount = 0;
	}

	public int id
	{
		get
		{
			return _id;
		}
	}

	public int grade
	{
		get
		{
			return _grade;
		}
	}

	public bool isSuper
	{
		get
		{
			return _isSuper;
		}
	}

	public bool isEquipped
	{
		get
		{
			return _equippedCount > 0;
		}
	}

	/// <summary>
	/// With a stack of 2, two calls return true (1, then 2); the third returns false and leaves the
	/// count clamped at 2.
	/// </summary>
	public bool Equip()
	{
		Logger.Log("Equip");
		if (_stackCount > _equippedCount)
		{
			_equippedCount++;
			return true;
		}
		else
		{
			_equippedCount = _stackCount;
			return false;
		}
	}

	public bool Unequip()
	{
		Logger.Log("Unequip");
		if (_equippedCount > 0)
		{
			_equippedCount--;
			return true;
		}
		else
		{
			_equippedCount = 0;
			return false;
		}		
	}

	public int remainCount
	{
		get
		{
			// Max keeps the result at zero or above even if the equipped count exceeds the stack.
			return Mathf.Max(_stackCount - _equippedCount, 0);
		}
	}
}
