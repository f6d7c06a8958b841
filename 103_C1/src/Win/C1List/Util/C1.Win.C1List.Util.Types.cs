/*
 * Conversion and comparison helpers for values passed between strings, data-source objects and
 * typed properties, plus an encoder and reader for quoted values inside "name:value;" style
 * strings. Numeric text goes through IsNumeric and ParseDouble. Both allow one trailing percent
 * sign and parse with the current culture. Coerce and CoerceDouble fall back on them after
 * TypeConverter attempts fail. Several helpers catch exceptions and return null, NaN or -2 instead
 * of throwing.
 */
namespace C1.Win.C1List.Util
{
  internal class Types
  {
    /// <summary>
    /// A quote inside an encoded value is written as QUOTEQUOTE, so a lone QUOTE can only open or
    /// close a value.
    /// </summary>
    internal const string QUOTE = "\"";
    internal const string QUOTEQUOTE = "\"\"";
    /// <summary>
    /// Works like Convert.ChangeType but also handles Nullable&lt;T&gt;: null or an empty string
    /// becomes null, and anything else is converted to the underlying type, so "42" for int? gives
    /// a boxed 42.
    /// </summary>
    internal static object ChangeType(object value, System.Type conversionType, System.IFormatProvider provider)
    {
      if (conversionType == null)
      {
        throw new System.ArgumentNullException("conversionType");
      }
      if (conversionType.IsGenericType && conversionType.GetGenericTypeDefinition().Equals(typeof(System.Nullable<>)))
      {
        if (value == null || (value is string && string.IsNullOrEmpty((string)value)))
        {
          return null;
        }
        System.ComponentModel.NullableConverter nullableConverter = new System.ComponentModel.NullableConverter(conversionType);
        conversionType = nullableConverter.UnderlyingType;
      }
      return System.Convert.ChangeType(value, conversionType, provider);
    }
    internal static bool IsNumeric(string s)
    {
      if (s == null || s.Length == 0)
      {
        return false;
      }
      // Only one trailing percent sign is removed, so "12%" counts as numeric; "%" alone leaves an
      // empty string and returns false.
      if (s.EndsWith("%"))
      {
        s = s.Substring(0, s.Length - 1);
      }
      double result;
      // NumberStyles.Any also admits currency symbols, group separators, parentheses and
      // exponents.
      return double.TryParse(s, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture, out result);
    }
    internal static bool IsNumeric(System.Type type)
    {
      // Nullable<T> is judged by its T; char and bool are not counted as numeric.
      if (IsNullable(type))
      {
        type = type.GetGenericArguments()[0];
      }
      return type == typeof(double) || type == typeof(float) || type == typeof(int) || type == typeof(uint) || type == typeof(long) || type == typeof(ulong) || type == typeof(short) || type == typeof(ushort) || type == typeof(sbyte) || type == typeof(byte) || type == typeof(decimal);
    }
    internal static bool IsNullable(System.Type type)
    {
      return type != null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(System.Nullable<>);
    }
    internal static double ParseDouble(string s)
    {
      // A trailing percent sign divides the result by 100, so "12.5%" returns 0.125.
      bool isPercent = s.EndsWith("%");
      if (isPercent)
      {
        s = s.Substring(0, s.Length - 1);
      }
      double result;
      if (!double.TryParse(s, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture, out result))
      {
        throw new System.InvalidCastException(C1.Util.Localization.C1Localizer.GetString("Not a number"));
      }
      if (isPercent)
      {
        result /= 100d;
      }
      return result;
    }
    /// <summary>
    /// DBNull is treated as null and sorts before any non-null value. Results are folded to -1, 0
    /// or 1, and -2 means the pair could not be compared: for example, Compare(5, "a") throws
    /// inside Int32.CompareTo and returns -2.
    /// </summary>
    internal static int Compare(object o1, object o2)
    {
      if (o1 == System.DBNull.Value)
      {
        o1 = null;
      }
      if (o2 == System.DBNull.Value)
      {
        o2 = null;
      }
      if (o1 == null && o2 != null)
      {
        return -1;
      }
      if (o1 != null && o2 == null)
      {
        return 1;
      }
      if (o1 == null && o2 == null)
      {
        return 0;
      }
      // Checked before IComparable so that equal objects give 0 even when they cannot be compared.
      if (o1.Equals(o2))
      {
        return 0;
      }
      try
      {
        if (o1 is System.IComparable)
        {
          int result = ((System.IComparable)o1).CompareTo(o2);
          return result < 0 ? -1 : result > 0 ? 1 : 0;
        }
      }
      catch
      {
      }
      return -2;
    }
    internal static object Coerce(object data, System.Type type)
    {
      // Null data, a missing or object target, or an exact type match needs no conversion.
      if (data == null || type == null || type == typeof(object) || data.GetType() == type)
      {
        return data;
      }
      // The source type's converter is tried first, then the target type's converter, then the
      // numeric-text fallback below.
      System.ComponentModel.TypeConverter converter = System.ComponentModel.TypeDescriptor.GetConverter(data.GetType());
      if (converter.CanConvertTo(type))
      {
        try
        {
          return converter.ConvertTo(data, type);
        }
        catch
        {
        }
      }
      converter = System.ComponentModel.TypeDescriptor.GetConverter(type);
      if (converter.CanConvertFrom(data.GetType()))
      {
        try
        {
          return converter.ConvertFrom(data);
        }
        catch
        {
        }
      }
      // The fallback goes through text, so "50%" parses to 0.5, which becomes 0 as Int32 because
      // the cast truncates toward zero, and true as Boolean because it is nonzero.
      string text = data.ToString();
      if (!IsNumeric(text))
      {
        return null;
      }
      double number = ParseDouble(text);
      try
      {
        // Targets outside this switch, such as String, DateTime or Char, drop through and return
        // null.
        switch (System.Type.GetTypeCode(type))
        {
          case System.TypeCode.Boolean:
            return number != 0d;
          case System.TypeCode.Byte:
            return (byte)number;
          case System.TypeCode.Decimal:
            return (decimal)number;
          case System.TypeCode.Double:
            return number;
          case System.TypeCode.Int16:
            return (short)number;
          case System.TypeCode.Int32:
            return (int)number;
          case System.TypeCode.Int64:
            return (long)number;
          case System.TypeCode.SByte:
            return (sbyte)number;
          case System.TypeCode.Single:
            return (float)number;
          case System.TypeCode.UInt16:
            return (ushort)number;
          case System.TypeCode.UInt32:
            return (uint)number;
          case System.TypeCode.UInt64:
            return (ulong)number;
        }
      }
      catch
      {
      }
      return null;
    }
    /// <summary>
    /// Strings are parsed with percent support; boxed numbers are unboxed by their exact TypeCode,
    /// since unboxing needs the exact type. Boolean, Char, DateTime and other types give NaN, and
    /// so does null, because the GetType call throws inside the try.
    /// </summary>
    internal static double CoerceDouble(object data)
    {
      if (data is string)
      {
        string text = data.ToString();
        if (!IsNumeric(text))
        {
          return double.NaN;
        }
        return ParseDouble(text);
      }
      try
      {
        switch (System.Type.GetTypeCode(data.GetType()))
        {
          case System.TypeCode.Byte:
            return (byte)data;
          case System.TypeCode.Decimal:
            return (double)(decimal)data;
          case System.TypeCode.Double:
            return (double)data;
          case System.TypeCode.Int16:
            return (short)data;
          case System.TypeCode.Int32:
            return (int)data;
          case System.TypeCode.Int64:
            return (long)data;
          case System.TypeCode.SByte:
            return (sbyte)data;
          case System.TypeCode.Single:
            return (float)data;
          case System.TypeCode.UInt16:
            return (ushort)data;
          case System.TypeCode.UInt32:
            return (uint)data;
          case System.TypeCode.UInt64:
            return (ulong)data;
        }
      }
      catch
      {
      }
      return double.NaN;
    }
    // Given a string and a type, attempts to convert using a TypeConverter.
    internal static object FromString(string data, System.Type type)
    {
      try
      {
        // A Type target is looked up by name, which gives null when no type of that name is found.
        if (type == typeof(System.Type))
        {
          return System.Type.GetType(data);
        }
        System.ComponentModel.TypeConverter converter = System.ComponentModel.TypeDescriptor.GetConverter(type);
        // The invariant culture lets saved strings read back the same way under any user culture.
        return converter.ConvertFromInvariantString(data);
      }
      catch
      {
      }
      return null;
    }
    /// <summary>
    /// The matching writer for FromString: the invariant-culture text of data, or null if the
    /// converter throws.
    /// </summary>
    internal static string ToString(object data)
    {
      System.ComponentModel.TypeConverter converter = System.ComponentModel.TypeDescriptor.GetConverter(data.GetType());
      try
      {
        return converter.ConvertToInvariantString(data);
      }
      catch
      {
      }
      return null;
    }
    // encode/decode value as string ("value") so it can be saved and loaded in style properties
    internal static string EncodeCSSValue(string value)
    {
      // Tabs become spaces. One surrounding pair of quotes is stripped so that already-quoted
      // input is not wrapped twice. Inner quotes are then doubled: a"b becomes "a""b".
      value = value.Replace('\t', ' ');
      if (value.Length > 1 && value.StartsWith(QUOTE) && value.EndsWith(QUOTE))
      {
        value = value.Substring(1, value.Length - 2);
      }
      return QUOTE + value.Replace(QUOTE, QUOTEQUOTE) + QUOTE;
    }
    internal static string GetCSSValue(string str, string propName)
    {
      // Finds "propName:" outside quotes, then the next unquoted ";" after it. For
      // font:"a;b";size:3; with propName "font", start is 4 (the colon) and end is 10, because the
      // ";" at 7 lies inside quotes. The slice is "a;b" with its quotes, which unwraps to a;b.
      int start = IndexOfUnquoted(str, propName + ":");
      if (start < 0)
      {
        return null;
      }
      start += propName.Length;
      int end = IndexOfUnquoted(str, ";", start);
      // Without a closing semicolon the value is not returned, even when the property name is
      // present.
      if (end < 0)
      {
        return null;
      }
      str = str.Substring(start + 1, end - start - 1);
      if (str.Length > 1 && str.StartsWith(QUOTE) && str.EndsWith(QUOTE))
      {
        str = str.Substring(1, str.Length - 2);
        str = str.Replace(QUOTEQUOTE, QUOTE);
      }
      return str;
    }
    private static int IndexOfUnquoted(string str, string strFind)
    {
      return IndexOfUnquoted(str, strFind, 0);
    }
    /// <summary>
    /// Each match is tested by counting the quote characters before it; an odd count means the
    /// match sits inside a quoted value, so the next match is tried. A doubled quote toggles twice
    /// and so leaves the state unchanged. Returns -1 when no match is outside quotes.
    /// </summary>
    private static int IndexOfUnquoted(string str, string strFind, int start)
    {
      int index = str.IndexOf(strFind, start);
      for (; index > -1; index = str.IndexOf(strFind, index + 1))
      {
        bool inQuotes = false;
        for (int i = 0; i < index; i++)
        {
          if (str[i] == '"')
          {
            inQuotes = !inQuotes;
          }
        }
        if (!inQuotes)
        {
          break;
        }
      }
      return index;
    }
  }
}
