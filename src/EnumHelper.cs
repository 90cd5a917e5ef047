using System;

// Turns the name of an enum member into its boxed value.
public static class EnumHelper
{
	public static object Parse(Type type, string value)
	{
		return Enum.Parse(type, value);
	}
}
