/*
 * Converts values between user-facing types, field types and database parameter types, and
 * supplies per-type default values. ConvertValue coerces an arbitrary value to a field's type by
 * trying a fixed sequence of strategies, leaving the value unchanged when none applies.
 * ConvertToDbValue adapts TimeSpan values to a parameter's DbType, using IsStringDbType and
 * IsNumericDbType to classify it. GetDefaultValue builds the value read for a field with no
 * backing column.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;

namespace C1.Data
{
	internal class DbValueHelper
	{
		/// <summary>
		/// Null, DBNull and the zero-length string count as empty; a whitespace-only string does
		/// not.
		/// </summary>
		internal static bool IsNullOrEmptyValue(object value)
		{
			if (value == null || value == DBNull.Value)
				return true;
			if (value is System.String && ((System.String)value).Length == 0)
				return true;
			return false;
		}

		internal static void ConvertValue(ref object value, Type dataType, CultureInfo ci)
		{
			// Null becomes DBNull, and DBNull itself is never converted further.
			if (value == null)
			{
				value = Convert.DBNull;
				return;
			}
			if (value.Equals(Convert.DBNull))
				return;
			Type dt = value.GetType();
			// A value already of the target type, or of a subclass of it, is left as it is.
			if (dt == dataType || dt.IsSubclassOf(dataType))
				return;

			// TimeSpan targets are special-cased: strings are parsed, anything else is read as a
			// tick count, e.g. 600000000 becomes one minute; a value that cannot become a long is
			// left unchanged.
			if (dataType == typeof(TimeSpan))
			{
				if (dt == typeof(System.String))
				{
					value = TimeSpan.Parse((string)value);
					return;
				}
				else
				{
					try
					{
						long val = Convert.ToInt64(value, CultureInfo.InvariantCulture);
						value = TimeSpan.FromTicks(val);
					}
					catch {}
					return;
				}
			}
			
			// Otherwise the source type's converter is tried first, then the target type's, then
			// IConvertible. E.g. the string "12" to int goes through Int32Converter.ConvertFrom
			// with the given culture. If none of the three applies the value is returned
			// unconverted.
			TypeConverter converter = TypeDescriptor.GetConverter(dt);
			if (converter != null && converter.CanConvertTo(dataType))
			{
				value = converter.ConvertTo(null, ci, value, dataType);
				return;
			}
			converter = TypeDescriptor.GetConverter(dataType);
			if (converter != null && converter.CanConvertFrom(dt))
			{
				value = converter.ConvertFrom(null, ci, value);
				return;
			}
			if (value is IConvertible)
			{
				value = Convert.ChangeType(value, dataType, ci);
				return;
			}
		}

		internal static void ConvertToDbValue(ref object value, DbType dbType)
		{
			// Null passes through; only TimeSpan values change, and only for string or numeric
			// DbTypes.
			if (value == null)
				return;
			
			if (value.GetType() == typeof(TimeSpan))
			{
				// String columns receive TimeSpan.ToString(), e.g. "01:30:00"; numeric columns
				// receive the tick count, e.g. 54000000000 for 90 minutes. Other DbTypes keep the
				// TimeSpan.
				if (IsStringDbType(dbType))
				{
					value = value.ToString();
					return;
				}
				else if (IsNumericDbType(dbType))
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
				case DbType.AnsiStringFixedLength:
				case DbType.String:
				case DbType.StringFixedLength:
					return true;
				default:
					return false;
			}		
		}

		internal static bool IsNumericDbType(DbType dbType)
		{
			return dbType == DbType.Decimal 
				|| dbType == DbType.Double 
				|| dbType == DbType.Int16 
				|| dbType == DbType.Int32 
				|| dbType == DbType.Int64 
				|| dbType == DbType.Single 
				|| dbType == DbType.UInt16 
				|| dbType == DbType.UInt32 
				|| dbType == DbType.UInt64
				|| dbType == DbType.VarNumeric
				;
		}

		internal static object GetDefaultValue(Type t) 
		{
			// Each call builds a new DefaultValues, so numeric, bool and char results are zero or
			// false, DateTime is today's date at the time of the call, and String is empty. Type
			// codes not listed, such as DBNull, yield null.
			switch (Type.GetTypeCode(t)) 
			{
				case TypeCode.Boolean: 
					return new DefaultValues().BooleanValue;
				case TypeCode.Byte: 
					return new DefaultValues().ByteValue;
				case TypeCode.Char: 
					return new DefaultValues().CharValue;
				case TypeCode.DateTime: 
					return new DefaultValues().DateTimeValue;
				case TypeCode.Decimal: 
					return new DefaultValues().DecimalValue;
				case TypeCode.Double: 
					return new DefaultValues().DoubleValue;
				case TypeCode.Int16: 
					return new DefaultValues().Int16Value;
				case TypeCode.Int32: 
					return new DefaultValues().Int32Value;
				case TypeCode.Int64: 
					return new DefaultValues().Int64Value;
				// Guid and TimeSpan get their empty values; other object-typed fields default to DBNull, not null.
				case TypeCode.Object: 
					if (t == typeof(Guid))
						return Guid.Empty;
					if (t == typeof(TimeSpan))
						return TimeSpan.Zero;
					return System.Convert.DBNull;
				case TypeCode.SByte: 
					return new DefaultValues().SByteValue;
				case TypeCode.Single: 
					return new DefaultValues().SingleValue;
				case TypeCode.String: 
					return new DefaultValues().StringValue;
				case TypeCode.UInt16: 
					return new DefaultValues().UInt16Value;
				case TypeCode.UInt32: 
					return new DefaultValues().UInt32Value;
				case TypeCode.UInt64: 
					return new DefaultValues().UInt64Value;

				default:
					break;
			}
			return null;
		}

		/// <summary>
		/// Uninitialized fields take the language default of zero or false.
		/// </summary>
		private class DefaultValues
		{
			internal bool BooleanValue;
			internal byte ByteValue;
			internal char CharValue;
			internal decimal DecimalValue;
			internal double DoubleValue;
			internal short Int16Value;
			internal int Int32Value;
			internal long Int64Value;
			internal sbyte SByteValue;
			internal float SingleValue;
			internal ushort UInt16Value;
			internal uint UInt32Value;
			internal ulong UInt64Value;
			internal DateTime DateTimeValue = DateTime.Today;
			internal string StringValue = "";
		}
	}
}
