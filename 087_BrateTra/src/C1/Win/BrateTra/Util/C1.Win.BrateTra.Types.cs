/*
 * Static helpers that convert, compare and parse loosely typed values in the current culture, plus
 * string utilities for a semicolon-separated, double-quote-aware property format. Numeric text may
 * carry a trailing percent sign, and every occurrence of the culture's currency symbol is
 * stripped. IsNumeric checks text, and ParseDouble and ParseDecimal parse it, by these same rules,
 * with a percent dividing the result by 100. Coerce tries in turn: identity, numeric pre-parsing,
 * IConvertible, the source type's converter, the target type's converter and a final double round
 * trip, and returns null when all fail. FromString and ToString pair invariant-string
 * TypeDescriptor conversion with special cases for Type and Image.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using C1.Win.Util;

  namespace C1.Win.BrateTra.Util
  {
    internal class Types
    {
      /// <summary>
      /// In quoted values a literal quote is written doubled; EncodeCSSValue and GetCSSValue use
      /// this pair to escape and unescape it.
      /// </summary>
      internal const string QUOTE = "\"";
      internal const string QUOTEQUOTE = "\"\"";

      private static readonly decimal _dec100 = new decimal(100);

      /// <summary>
      /// Null or empty text is never numeric. A trailing '%' and every occurrence of the currency
      /// symbol are removed, then parsing is tried with NumberStyles.Number and then with the
      /// looser NumberStyles.Any. Example, in a culture whose currency symbol is $: "$1,250%"
      /// becomes "1,250", which is numeric.
      /// </summary>
      internal static bool IsNumeric(string s)
      {
        if (string.IsNullOrEmpty(s))
        {
          return false;
        }
        CultureInfo culture = CultureInfo.CurrentCulture;
        if (s.EndsWith("%"))
        {
          s = s.Substring(0, s.Length - 1);
        }
        string currencySymbol = culture.NumberFormat.CurrencySymbol;
        if (!string.IsNullOrEmpty(currencySymbol))
        {
          s = s.Replace(currencySymbol, string.Empty);
        }
        double result;
        return double.TryParse(s, NumberStyles.Number, culture, out result)
          || double.TryParse(s, NumberStyles.Any, culture, out result);
      }

      internal static bool IsNumeric(Type type)
      {
        // Nullable<T> is unwrapped first, so int? counts as numeric. Only the eleven listed types
        // qualify: ten built-in integer and floating types plus decimal. Char and bool do not.
        if (IsNullable(type))
        {
          type = type.GetGenericArguments()[0];
        }
        return type == typeof(double) || type == typeof(float) || type == typeof(int) || type == typeof(uint)
          || type == typeof(long) || type == typeof(ulong) || type == typeof(short) || type == typeof(ushort)
          || type == typeof(sbyte) || type == typeof(byte) || type == typeof(decimal);
      }

      internal static bool IsNullable(Type type)
      {
        return type != null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);
      }

      internal static double ParseDouble(string s)
      {
        // Prepares the text as IsNumeric does, but throws InvalidCastException instead of
        // returning false, and divides by 100 when a percent sign was removed, so "25%" yields
        // 0.25. A null string throws at EndsWith.
        bool isPercent = s.EndsWith("%");
        if (isPercent)
        {
          s = s.Substring(0, s.Length - 1);
        }
        CultureInfo culture = CultureInfo.CurrentCulture;
        string currencySymbol = culture.NumberFormat.CurrencySymbol;
        if (!string.IsNullOrEmpty(currencySymbol))
        {
          s = s.Replace(currencySymbol, string.Empty);
        }
        double result;
        if (!double.TryParse(s, NumberStyles.Number, culture, out result)
          && !double.TryParse(s, NumberStyles.Any, culture, out result))
        {
          throw new InvalidCastException("Not a number.");
        }
        if (isPercent)
        {
          result /= 100d;
        }
        return result;
      }

      internal static decimal ParseDecimal(string s, out bool parsed, bool throwInvalidCastException = true)
      {
        // Decimal counterpart of ParseDouble. On failure with throwInvalidCastException false,
        // parsed becomes false and the result is 0, the value TryParse leaves. The second attempt
        // passes a null provider, which means the current culture's formats.
        bool isPercent = s.EndsWith("%");
        if (isPercent)
        {
          s = s.Substring(0, s.Length - 1);
        }
        string currencySymbol = CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol;
        if (!string.IsNullOrEmpty(currencySymbol))
        {
          s = s.Replace(currencySymbol, string.Empty);
        }
        parsed = true;
        decimal result;
        if (!decimal.TryParse(s, NumberStyles.Number, CultureInfo.CurrentCulture, out result)
          && !decimal.TryParse(s, NumberStyles.Any, null, out result))
        {
          if (throwInvalidCastException)
          {
            throw new InvalidCastException("Not a number.");
          }
          parsed = false;
        }
        if (isPercent)
        {
          result /= _dec100;
        }
        return result;
      }

      internal static int Compare(object o1, object o2)
      {
        // Returns only -1, 0, 1 or -2. DBNull counts as null, and null sorts before any value.
        // Equal objects give 0, two strings compare ordinally, and otherwise o1's CompareTo result
        // is clamped to -1 or 1. -2 means no ordering was found: o1 is not IComparable, or
        // CompareTo threw, as an int compared with a string does.
        if (o1 == DBNull.Value)
        {
          o1 = null;
        }
        if (o2 == DBNull.Value)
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
        if (o1.Equals(o2))
        {
          return 0;
        }
        try
        {
          if (o1 is string && o2 is string)
          {
            int stringComparison = string.Compare(o1.ToString(), o2.ToString(), StringComparison.Ordinal);
            return stringComparison < 0 ? -1 : stringComparison > 0 ? 1 : 0;
          }
          if (o1 is IComparable)
          {
            int comparison = ((IComparable)o1).CompareTo(o2);
            return comparison < 0 ? -1 : comparison > 0 ? 1 : 0;
          }
        }
        catch
        {
        }
        return -2;
      }

      internal static object Coerce(object value, Type targetType, bool throwInvalidCastException = true)
      {
        // A DBNull bound for a string becomes null. Null, DBNull, a null target or an object
        // target return the value unchanged. A Nullable<T> target returns null for null, otherwise
        // it is unwrapped to T.
        if (value == DBNull.Value && targetType == typeof(string))
        {
          return null;
        }
        if (CheckNull(value, targetType))
        {
          return value;
        }
        if (IsNullable(targetType))
        {
          if (value == null)
          {
            return null;
          }
          targetType = targetType.GetGenericArguments()[0];
        }
        Type sourceType = value.GetType();
        // No conversion is needed when the value already is the target type or derives from it.
        if (sourceType == targetType || sourceType.IsSubclassOf(targetType))
        {
          return value;
        }
        string text = value as string;
        // Empty text for a numeric target gives null rather than zero.
        if (text != null && text.Length == 0 && IsNumeric(targetType))
        {
          return null;
        }
        // Numeric text is pre-parsed with the percent and currency rules. Decimal, long and ulong
        // go through ParseDecimal to keep precision, other numeric targets through ParseDouble,
        // and bool becomes true for any nonzero number. Example: "50%" bound for int becomes 0.5
        // here, which Convert.ChangeType then rounds to 0.
        if (text != null && IsNumeric(text))
        {
          if (IsNumeric(targetType))
          {
            if (targetType == typeof(decimal) || targetType == typeof(long) || targetType == typeof(ulong))
            {
              bool parsed = false;
              value = ParseDecimal(text, out parsed, throwInvalidCastException);
              if (!parsed)
              {
                return null;
              }
            }
            else
            {
              value = ParseDouble(text);
            }
          }
          else if (targetType == typeof(bool))
          {
            value = ParseDouble(text) != 0d;
          }
        }
        // Each conversion attempt below swallows its own exception and falls through to the next
        // one.
        if (value is IConvertible)
        {
          try
          {
            return Convert.ChangeType(value, targetType, CultureInfo.CurrentCulture);
          }
          catch
          {
          }
        }
        TypeConverter converter = TypeDescriptor.GetConverter(sourceType);
        if (converter.CanConvertTo(targetType) && converter.IsValid(value))
        {
          try
          {
            return converter.ConvertTo(value, targetType);
          }
          catch
          {
          }
        }
        converter = TypeDescriptor.GetConverter(targetType);
        if (converter.CanConvertFrom(sourceType))
        {
          try
          {
            return converter.ConvertFrom(value);
          }
          catch
          {
          }
        }
        // Last resort: the value's ToString is parsed as a double and converted, with a bool
        // target again meaning nonzero.
        text = value.ToString();
        if (IsNumeric(text))
        {
          try
          {
            double number = ParseDouble(text);
            return targetType == typeof(bool) ? (object)(number != 0d) : Convert.ChangeType(number, targetType);
          }
          catch
          {
          }
        }
        return null;
      }

      internal static object Coerce(object value, PropertyDescriptor pd)
      {
        return Coerce(value, null, pd);
      }

      internal static object Coerce(object value, object instance, PropertyDescriptor pd)
      {
        // After the null and identity checks, a numeric property goes through the type-based
        // Coerce first, and a non-null result wins. Otherwise the property's own converter
        // converts from the value, receiving instance as context only if it implements
        // ITypeDescriptorContext. As a last step the type-based Coerce runs again, outside any
        // try, so its InvalidCastException can escape.
        if (CheckNull(value, pd.PropertyType))
        {
          return value;
        }
        Type sourceType = value.GetType();
        if (sourceType == pd.PropertyType || sourceType.IsSubclassOf(pd.PropertyType))
        {
          return value;
        }
        if (IsNumeric(pd.PropertyType))
        {
          try
          {
            object result = Coerce(value, pd.PropertyType, true);
            if (result != null)
            {
              return result;
            }
          }
          catch
          {
          }
        }
        try
        {
          return pd.Converter.ConvertFrom(instance as ITypeDescriptorContext, CultureInfo.CurrentCulture, value);
        }
        catch
        {
        }
        return Coerce(value, pd.PropertyType, true);
      }

      private static bool CheckNull(object value, Type type)
      {
        // True when there is nothing to convert (null or DBNull) or no specific type to convert
        // to.
        return value == null || value == DBNull.Value || type == null || type == typeof(object);
      }

      /// <summary>
      /// NaN means no numeric value: null, DBNull, non-numeric strings, DateTime and anything whose
      /// conversion throws. Boxed numbers are unboxed by their exact type code, because casting a
      /// boxed int straight to double would throw. Strings follow ParseDouble's rules, so "12%"
      /// gives 0.12.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
      internal static double CoerceDouble(object data)
      {
        if (data == null || data == DBNull.Value)
        {
          return double.NaN;
        }
        if (data is string)
        {
          string text = (string)data;
          if (!IsNumeric(text))
          {
            return double.NaN;
          }
          return ParseDouble(text);
        }
        try
        {
          switch (Type.GetTypeCode(data.GetType()))
          {
            case TypeCode.Byte:
              return (byte)data;
            case TypeCode.Decimal:
              return (double)(decimal)data;
            case TypeCode.Double:
              return (double)data;
            case TypeCode.Int16:
              return (short)data;
            case TypeCode.Int32:
              return (int)data;
            case TypeCode.Int64:
              return (long)data;
            case TypeCode.SByte:
              return (sbyte)data;
            case TypeCode.Single:
              return (float)data;
            case TypeCode.UInt16:
              return (ushort)data;
            case TypeCode.UInt32:
              return (uint)data;
            case TypeCode.UInt64:
              return (ulong)data;
            case TypeCode.DateTime:
              return double.NaN;
            default:
              IConvertible convertible = data as IConvertible;
              if (convertible != null)
              {
                return convertible.ToDouble(CultureInfo.InvariantCulture);
              }
              break;
          }
        }
        catch
        {
        }
        return double.NaN;
      }

      internal static object FromString(string data, Type type)
      {
        // Type names are looked up with Type.GetType, then in the entry assembly, then in each
        // loaded assembly until one matches. Images come from Base64 text through
        // BinarySerializer, and every other type uses its converter on invariant text. Any
        // exception yields null.
        try
        {
          if (type == typeof(Type))
          {
            object result = Type.GetType(data);
            if (result == null)
            {
              Assembly entryAssembly = Assembly.GetEntryAssembly();
              if (entryAssembly != null)
              {
                result = entryAssembly.GetType(data);
              }
            }
            if (result == null)
            {
              foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
              {
                result = assembly.GetType(data);
                if (result != null)
                {
                  break;
                }
              }
            }
            return result;
          }
          if (type == typeof(Image))
          {
            return BinarySerializer.ImageFromBase64String(data);
          }
          return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(data);
        }
        catch
        {
        }
        return null;
      }

      internal static string ToString(object data)
      {
        // Images become Base64 text and other values use their converter's invariant string; null
        // is returned if conversion throws. A null data throws at GetType, which is outside the
        // try.
        if (data is Image)
        {
          return BinarySerializer.ImageToBase64String((Image)data);
        }
        TypeConverter converter = TypeDescriptor.GetConverter(data.GetType());
        try
        {
          return converter.ConvertToInvariantString(data);
        }
        catch
        {
        }
        return null;
      }

      internal static string EncodeCSSValue(string value)
      {
        // Tabs become spaces, one pair of surrounding quotes is removed, inner quotes are doubled
        // and the whole value is quoted. Example: ab"c becomes "ab""c".
        value = value.Replace('\t', ' ');
        if (value.Length > 1 && value.StartsWith("\"") && value.EndsWith("\""))
        {
          value = value.Substring(1, value.Length - 2);
        }
        return "\"" + value.Replace("\"", QUOTEQUOTE) + "\"";
      }

      internal static string GetCSSValue(string str, string propName)
      {
        // A match counts only outside quotes and at the start of the string or right after ';', so
        // "b" does not match the end of "ab:". Example: in w:1;b:"x;y"; the name b is found at 4,
        // end skips the quoted ';' at 8 and lands on 11, and the quoted text "x;y" is unwrapped to
        // x;y. A missing property, or a last one with no trailing ';', returns null.
        int start = IndexOfUnquoted(str, propName + ":");
        while (start > 0 && str[start - 1] != ';')
        {
          start = IndexOfUnquoted(str, propName + ":", start + 1);
        }
        if (start < 0 || (start > 0 && str[start - 1] != ';'))
        {
          return null;
        }
        // start now points at the colon; the value begins one character after it.
        start += propName.Length;
        int end = IndexOfUnquoted(str, ";", start);
        if (end < 0)
        {
          return null;
        }
        str = str.Substring(start + 1, end - start - 1);
        if (str.Length > 1 && str.StartsWith("\"") && str.EndsWith("\""))
        {
          str = str.Substring(1, str.Length - 2);
          str = str.Replace(QUOTEQUOTE, "\"");
        }
        return str;
      }

      internal static int IndexOfUnquoted(string str, string strFind)
      {
        return IndexOfUnquoted(str, strFind, 0);
      }

      internal static int IndexOfUnquoted(string str, string strFind, int start)
      {
        // Returns the first occurrence of strFind that lies outside double quotes, or -1 if there
        // is none. Quote parity is recounted from the start of the string for each candidate,
        // whatever start is.
        int index = str.IndexOf(strFind, start, StringComparison.InvariantCulture);
        while (index > -1)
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
          index = str.IndexOf(strFind, index + 1);
        }
        return index;
      }

      internal static void CopyObjectProperties<T1, T2>(T1 sourceObject, T2 destinationObject)
      {
        // Copies each readable public property of T1 to the writable public property of T2 with
        // the same name. It uses the static types T1 and T2, not the runtime types. Values are
        // assigned as they are, so a type mismatch makes SetValue throw.
        List<PropertyInfo> sourceProperties = typeof(T1).GetProperties().Where(x => x.CanRead).ToList();
        List<PropertyInfo> targetProperties = typeof(T2).GetProperties().Where(x => x.CanWrite).ToList();
        foreach (PropertyInfo sourceProperty in sourceProperties)
        {
          if (targetProperties.Any(x => x.Name == sourceProperty.Name))
          {
            PropertyInfo targetProperty = targetProperties.First(x => x.Name == sourceProperty.Name);
            if (targetProperty.CanWrite)
            {
              targetProperty.SetValue(destinationObject, sourceProperty.GetValue(sourceObject, null), null);
            }
          }
        }
      }
    }
  }
