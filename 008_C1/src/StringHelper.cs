// Written for 008_C1 from its callers: the data extender's string and value helpers, which stand in no part.
// The callers name the same few rules under several names (Normalize/b, IsNullOrEmpty/IsEmpty/c, ...); each
// member below is one of them, with only the members that the built files call.
using System;
using System.Collections;
using System.Collections.Generic;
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
	// The view engine's callers (C1DataViewSet, C1DataView, C1ViewRow, ViewController, ViewSetManager, DataSetCoordinator).

	/// <summary>Whether the text is null, "" or only white space.</summary>
	public static bool IsBlank(string value)
	{
		return IsNullOrWhiteSpace(value);
	}

	/// <summary>The text as a view's definition or filter keeps it: "" for null.</summary>
	public static string ToSearchNormal(string value)
	{
		return Normalize(value);
	}

	/// <summary>Whether the value is null or DBNull.</summary>
	public static bool a(object value)
	{
		return IsNull(value);
	}

	/// <summary>The index of the first null or DBNull item, or -1 when there is none.</summary>
	public static int a(IList values)
	{
		for (int i = 0; i < values.Count; i++)
			if (IsNull(values[i]))
				return i;
		return -1;
	}

	/// <summary>The items in their order, each once.</summary>
	public static IList<T> Distinct<T>(IList<T> items)
	{
		List<T> result = new List<T>(items.Count);
		Dictionary<T, bool> seen = new Dictionary<T, bool>();
		foreach (T item in items)
		{
			if (item == null || seen.ContainsKey(item))
				continue;
			seen.Add(item, true);
			result.Add(item);
		}
		return result;
	}

	public static IList<T> RemoveDuplicates<T>(IList<T> items)
	{
		return Distinct<T>(items);
	}

	/// <summary>
	/// Converts the value in place to the type, in the culture's format; null and DBNull become DBNull.
	/// A value that does not convert throws.
	/// </summary>
	public static void AssertCanAssignValue(ref object value, Type type, CultureInfo culture)
	{
		if (IsNull(value))
		{
			value = DBNull.Value;
			return;
		}
		if (type == null || type == typeof(object) || type.IsInstanceOfType(value))
			return;
		if (type == typeof(Guid) && value is string)
			value = new Guid((string)value);
		else if (type == typeof(TimeSpan) && value is string)
			value = TimeSpan.Parse((string)value, culture);
		else
			value = Convert.ChangeType(value, type, culture);
	}

	public static void b(ref object value, Type type, CultureInfo culture)
	{
		AssertCanAssignValue(ref value, type, culture);
	}

	/// <summary>Converts each value in place to the type at its index.</summary>
	public static void EnforceValueTypes(object[] values, Type[] types, CultureInfo culture)
	{
		for (int i = 0; i < values.Length; i++)
			AssertCanAssignValue(ref values[i], types[i], culture);
	}
	public static bool IsNullValue(object value)
	{
		return IsNull(value);
	}

	public static bool IsNullOrDBNull(object value)
	{
		return IsNull(value);
	}

	public static bool IsNullOrEmptyString(string value)
	{
		return IsNullOrEmpty(value);
	}

	/// <summary>The text, or null for "".</summary>
	public static string NullIfEmpty(string value)
	{
		return IsNullOrEmpty(value) ? null : value;
	}

	public static void ConvertValue(ref object value, Type type, CultureInfo culture)
	{
		AssertCanAssignValue(ref value, type, culture);
	}

	/// <summary>Converts the value in place as AssertCanAssignValue does; returns the failure, or null on success.</summary>
	public static Exception TryConvert(ref object value, Type type, CultureInfo culture)
	{
		try
		{
			AssertCanAssignValue(ref value, type, culture);
			return null;
		}
		catch (Exception ex)
		{
			return ex;
		}
	}
}
