// Written for 008_C1 from its callers: the data extender's string and value helpers, which stand in no part.
// The callers name the same few rules under several names (Normalize/b, IsNullOrEmpty/IsEmpty/c, ...); each
// member below is one of them, with only the members that the built files call.
using System;
using System.Globalization;

internal static class StringHelper
{
	/// <summary>The text, or "" for null.</summary>
	public static string Normalize(string value)
	{
		return value ?? "";
	}

	public static string b(string value)
	{
		return Normalize(value);
	}

	/// <summary>Whether the text is null or "".</summary>
	public static bool IsNullOrEmpty(string value)
	{
		return string.IsNullOrEmpty(value);
	}

	public static bool IsEmpty(string value)
	{
		return IsNullOrEmpty(value);
	}

	public static bool c(string value)
	{
		return IsNullOrEmpty(value);
	}

	/// <summary>Whether the text is null, "" or white space only.</summary>
	public static bool IsNullOrWhiteSpace(string value)
	{
		return value == null || value.Trim().Length == 0;
	}

	/// <summary>Whether the value is null or DBNull.</summary>
	public static bool IsNull(object value)
	{
		return value == null || value is DBNull;
	}

	/// <summary>Whether the value is null, DBNull or an empty text.</summary>
	public static bool IsDBNullOrEmpty(object value)
	{
		return IsNull(value) || (value is string && ((string)value).Length == 0);
	}

	/// <summary>Whether a column's expression text holds an expression (is not blank).</summary>
	public static bool IsExpression(string expression)
	{
		return !IsNullOrWhiteSpace(expression);
	}
}
