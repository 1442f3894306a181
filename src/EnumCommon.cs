/*
 * Wraps Enum.Parse in generic calls that ignore case by default.
 */
using System;

public static class EnumCommon
{
	public static T Parse<T>(string value)
	{
		return Parse<T>(value, true);
	}
	public static T Parse<T>(string value, bool ignoreCase)
	{
		return (T)Enum.Parse(typeof(T), value, ignoreCase);
	}
	
	public static bool TryParse<T>(string value, out T result)
	{
		return TryParse<T>(value, true, out result);
	}
	/// <summary>
	/// Any exception, including one from a non-enum T, yields default(T) and false.
	/// </summary>
	public static bool TryParse<T>(string value, bool ignoreCase, out T result)
	{
		try
		{
			result = (T)Enum.Parse(typeof(T), value, ignoreCase);
			return true;
		}
		catch
		{
			result = default(T);
			return false;
		}
	}
}
