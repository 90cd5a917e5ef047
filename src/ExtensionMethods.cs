/*
 * Bit tests on int-backed flag enums: IsOneOf is true when any bit of value is set, HasFlag when
 * all of them are. A failed cast is logged and gives false.
 */
using System;
using UnityEngine;

public static class ExtensionMethods
{
	public static bool IsOneOf<T>(this System.Enum type, T value)
	{
		try
		{
			var og = (int)(object)value;
			return (((int)(object)type & og) != 0);		
		}
		catch(Exception ex)
		{
			Logger.LogWarning(ex.StackTrace);
			Logger.LogError(ex.Message);
		}
		
		return false;
	}
	
	public static bool HasFlag<T>(this System.Enum type, T value)
	{
		try
		{
			var og = (int)(object)value;
			return (((int)(object)type & og) == og);			
		}
		catch(Exception ex)
		{
			Logger.LogWarning(ex.StackTrace);
			Logger.LogError(ex.Message);
		}
		
		return false;
	}
}
