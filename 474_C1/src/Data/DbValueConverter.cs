/*
 * Normalizes values passed to and from database columns. ConvertValue coerces an object to a
 * target CLR type. It turns null into DBNull, parses TimeSpans specially, then tries the source
 * type's TypeDescriptor converter, then the target type's converter, then IConvertible.
 * ConvertTimeSpanForDb goes the other way: it rewrites a TimeSpan as text or as a tick count,
 * depending on which DbType group IsStringDbType or IsNumericDbType reports. GetDefaultValue
 * returns a per-type default by reading the field values of a small nested class.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;

namespace C1.Data
{
	/// <summary>
	/// Converts values between .NET types and database column types.
	/// </summary>
	internal class DbValueConverter
	{
		/// <summary>
		/// Returns true for null, DBNull or a zero-length string. A string holding only spaces
		/// counts as not empty.
		/// </summary>
		internal static bool IsNullOrEmpty(object value)
		{
			if (value == null || value == Convert.DBNull)
			{
				return true;
			}
			if (value is string && ((string)value).Length == 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Converts value in place, so on return it is DBNull, unchanged, or the converted object.
		/// Exceptions from TimeSpan.Parse, the type converters or ChangeType are not caught here
		/// and reach the caller; only the tick path below catches its own.
		/// </summary>
		internal static void ConvertValue(ref object value, Type targetType, CultureInfo culture)
		{
			if (value == null)
			{
				value = Convert.DBNull;
				return;
			}
			if (value.Equals(Convert.DBNull))
			{
				return;
			}
			Type sourceType = value.GetType();
			// The value is already the target type or derives from it, so nothing is done. An
			// interface target never matches here, because IsSubclassOf only walks the base-class
			// chain.
			if (sourceType == targetType || sourceType.IsSubclassOf(targetType))
			{
				return;
			}
			if (targetType == typeof(TimeSpan))
			{
				if (sourceType == typeof(string))
				{
					value = TimeSpan.Parse((string)value);
					return;
				}
				try
				{
					// A non-string source is read as a tick count, so 600000000 becomes one
					// minute. If it can't be turned into an Int64, the exception is swallowed and
					// value keeps its original object.
					long ticks = Convert.ToInt64(value, CultureInfo.InvariantCulture);
					value = TimeSpan.FromTicks(ticks);
				}
				catch
				{
				}
				return;
			}
			// The source type's converter is asked first, so when both sides could convert, its
			// ConvertTo wins over the target's ConvertFrom.
			TypeConverter converter = TypeDescriptor.GetConverter(sourceType);
			if (converter != null && converter.CanConvertTo(targetType))
			{
				value = converter.ConvertTo(null, culture, value, targetType);
				return;
			}
			converter = TypeDescriptor.GetConverter(targetType);
			if (converter != null && converter.CanConvertFrom(sourceType))
			{
				value = converter.ConvertFrom(null, culture, value);
				return;
			}
			// This is the last resort. A value that isn't IConvertible and that no converter
			// accepted is left unchanged.
			if (value is IConvertible)
			{
				value = Convert.ChangeType(value, targetType, culture);
			}
		}

		/// <summary>
		/// For example, a TimeSpan of 1:30:00 becomes the string "01:30:00" for a string column, or
		/// 54000000000 ticks for a numeric column. Other DbTypes, such as Time, and values that
		/// aren't TimeSpans are left as they are.
		/// </summary>
		internal static void ConvertTimeSpanForDb(ref object value, DbType dbType)
		{
			if (value == null)
			{
				return;
			}
			if (value.GetType() == typeof(TimeSpan))
			{
				if (IsStringDbType(dbType))
				{
					value = value.ToString();
					return;
				}
				if (IsNumericDbType(dbType))
				{
					value = ((TimeSpan)value).Ticks;
				}
			}
		}

		internal static bool IsStringDbType(DbType dbType)
		{
			switch (dbType)
			{
				case DbType.AnsiString:
				case DbType.String:
				case DbType.AnsiStringFixedLength:
				case DbType.StringFixedLength:
					return true;
				default:
					return false;
			}
		}

		internal static bool IsNumericDbType(DbType dbType)
		{
			switch (dbType)
			{
				case DbType.Decimal:
				case DbType.Double:
				case DbType.Int16:
				case DbType.Int32:
				case DbType.Int64:
				case DbType.Single:
				case DbType.UInt16:
				case DbType.UInt32:
				case DbType.UInt64:
				case DbType.VarNumeric:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Each call creates a new DefaultValues, so the DateTime default is today's date at the
		/// moment of the call. Type codes not listed, such as DBNull or Empty, return null.
		/// </summary>
		internal static object GetDefaultValue(Type type)
		{
			switch (Type.GetTypeCode(type))
			{
				case TypeCode.Boolean:
					return new DefaultValues().BooleanDefault;
				case TypeCode.Byte:
					return new DefaultValues().ByteDefault;
				case TypeCode.Char:
					return new DefaultValues().CharDefault;
				case TypeCode.DateTime:
					return new DefaultValues().DateTimeDefault;
				case TypeCode.Decimal:
					return new DefaultValues().DecimalDefault;
				case TypeCode.Double:
					return new DefaultValues().DoubleDefault;
				case TypeCode.Int16:
					return new DefaultValues().ShortDefault;
				case TypeCode.Int32:
					return new DefaultValues().IntDefault;
				case TypeCode.Int64:
					return new DefaultValues().LongDefault;
				case TypeCode.Object:
					if (type == typeof(Guid))
					{
						return Guid.Empty;
					}
					if (type == typeof(TimeSpan))
					{
						return TimeSpan.Zero;
					}
					// Other object-typed columns default to DBNull rather than null.
					return Convert.DBNull;
				case TypeCode.SByte:
					return new DefaultValues().SByteDefault;
				case TypeCode.Single:
					return new DefaultValues().FloatDefault;
				case TypeCode.String:
					return new DefaultValues().StringDefault;
				case TypeCode.UInt16:
					return new DefaultValues().UShortDefault;
				case TypeCode.UInt32:
					return new DefaultValues().UIntDefault;
				case TypeCode.UInt64:
					return new DefaultValues().ULongDefault;
				default:
					return null;
			}
		}

		/// <summary>
		/// Defaults come from field initialization. Fields without an initializer keep the language
		/// default (false, zero or '\0'), while DateTimeDefault and StringDefault are set
		/// explicitly.
		/// </summary>
		private class DefaultValues
		{
			internal bool BooleanDefault;
			internal byte ByteDefault;
			internal char CharDefault;
			internal decimal DecimalDefault;
			internal double DoubleDefault;
			internal short ShortDefault;
			internal int IntDefault;
			internal long LongDefault;
			internal sbyte SByteDefault;
			internal float FloatDefault;
			internal ushort UShortDefault;
			internal uint UIntDefault;
			internal ulong ULongDefault;
			internal DateTime DateTimeDefault = DateTime.Today;
			internal string StringDefault = "";
		}
	}
}
