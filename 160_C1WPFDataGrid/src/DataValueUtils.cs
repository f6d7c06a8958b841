/*
 * Static helpers for handling raw data values. They cover null and empty tests that treat DBNull
 * like null, culture-aware conversion of a boxed value to a target type, adjustment of TimeSpan
 * values for a DbType, per-type default values, and removing duplicates from a list. The
 * conversion helpers work through a ref parameter, so the caller's variable is replaced in place.
 * TryConvertToType catches failures and returns them as an exception object, and ConvertToType and
 * ConvertValueArray throw that exception instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;

namespace C1.WPF.DataGrid
{
    internal static class DataValueUtils
    {
        /// <summary>
        /// Only null, DBNull and a zero-length string count as empty; a string of spaces does not.
        /// </summary>
        internal static bool EmptyValue(object val)
        {
            if (val == null || val == Convert.DBNull)
                return true;
            if (val is System.String && ((string)val).Length == 0)
                return true;
            return false;
        }

        /// <summary>
        /// Trim makes a whitespace-only string count as empty, just like null.
        /// </summary>
        internal static bool EmptyOrSpaceString(string s)
        {
            return s == null || s.Trim() == "";
        }

        /// <summary>
        /// Collapses null and whitespace-only input to "", so "  " becomes "", and returns any
        /// other string unchanged.
        /// </summary>
        internal static string GetEmptyOrValue(string s)
        {
            if (!EmptyOrSpaceString(s))
                return s;
            return "";
        }

        internal static void ConvertToType(ref object value, Type type, CultureInfo cultureInfo)
        {
            Exception ex = TryConvertToType(ref value, type, cultureInfo);
            if (ex != null)
                throw ex;
        }

        /// <summary>
        /// Uses the defaults in which null becomes DBNull and DBNull stays DBNull.
        /// </summary>
        internal static Exception TryConvertToType(ref object value, Type type, CultureInfo cultureInfo)
        {
            return TryConvertToType(ref value, type, cultureInfo, true, false);
        }

        /// <summary>
        /// The steps are tried in order and the first that applies wins: null, DBNull, an already
        /// matching type, TimeSpan, the source type's converter, the target type's converter, and
        /// finally IConvertible. If no step applies, the value is left as it was and null is
        /// returned. If a step throws, the value keeps its old content and the caught exception is
        /// returned instead of being thrown.
        /// </summary>
        internal static Exception TryConvertToType(ref object value, Type type, CultureInfo cultureInfo,
            bool nullToDbNull, bool dbNullToNull)
        {
            Exception ex = null;
            try
            {
                if (value == null)
                {
                    if (nullToDbNull)
                        value = Convert.DBNull;
                    return null;
                }
                if (value.Equals(System.Convert.DBNull))
                {
                    if (dbNullToNull)
                        value = null;
                    return null;
                }
                var sourceType = value.GetType();
                // IsSubclassOf looks only at the base-class chain. A target that is an interface
                // the value implements is not matched here and goes on to the later steps.
                if (sourceType == type || sourceType.IsSubclassOf(type))
                {
                    return null;
                }
                // A string is parsed as a TimeSpan, and a parse error reaches the outer catch. Any
                // other value is read as a count of ticks, so 600000000 becomes one minute. If
                // that read fails, the inner catch discards the error and the value stays
                // unchanged.
                if (type == typeof(System.TimeSpan))
                {
                    if (sourceType == typeof(System.String))
                    {
                        value = System.TimeSpan.Parse((string)value);
                        return null;
                    }
                    try
                    {
                        object v = System.Convert.ToInt64(value, System.Globalization.CultureInfo.InvariantCulture);
                        value = System.TimeSpan.FromTicks((long)v);
                    }
                    catch
                    { }
                    return null;
                }
                // The source type's converter is asked first, for example to turn an int into a
                // string using the culture. The target type's converter is only a second choice.
                TypeConverter converter = TypeDescriptor.GetConverter(sourceType);
                if (converter != null && converter.CanConvertTo(type))
                {
                    value = converter.ConvertTo(null, cultureInfo, value, type);
                    return null;
                }
                converter = TypeDescriptor.GetConverter(type);
                if (converter != null && converter.CanConvertFrom(sourceType))
                {
                    value = converter.ConvertFrom(null, cultureInfo, value);
                    return null;
                }
                if (value is IConvertible)
                    value = Convert.ChangeType(value, type, cultureInfo);
            }
            catch (Exception e)
            {
                ex = e;
            }
            return ex;
        }

        /// <summary>
        /// Only TimeSpan values change. With a string DbType the value becomes its ToString text,
        /// and with a numeric DbType it becomes its tick count, so one second becomes 10000000.
        /// Every other value or DbType is left alone.
        /// </summary>
        internal static void ConvertToDbType(ref object value, DbType dbType)
        {
            if (value == null)
                return;
            if (value.GetType() == typeof(System.TimeSpan))
            {
                if (IsStringDbType(dbType))
                {
                    value = value.ToString();
                }
                else if (IsNumericDbType(dbType))
                {
                    value = ((System.TimeSpan)value).Ticks;
                }
            }
        }

        internal static bool IsStringDbType(DbType dbType)
        {
            switch (dbType)
            {
                case(DbType.AnsiString):
                case(DbType.String):
                case(DbType.AnsiStringFixedLength):
                case(DbType.StringFixedLength):
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Byte, SByte, Currency and Boolean are not in this list, so a TimeSpan sent to those
        /// DbTypes is not converted to ticks.
        /// </summary>
        internal static bool IsNumericDbType(DbType dbType)
        {
            switch (dbType)
            {
                case(DbType.Decimal):
                case(DbType.Double):
                case(DbType.Int16):
                case(DbType.Int32):
                case(DbType.Int64):
                case(DbType.Single):
                case(DbType.UInt16):
                case(DbType.UInt32):
                case(DbType.UInt64):
                case(DbType.VarNumeric):
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Holds the default value returned for each primitive type code. GetNullValue reads the
        /// field initializers from a new instance on every call, so DateTimeVal gives the current
        /// day's date at the time of the call.
        /// </summary>
        class NullValues
        {
            public NullValues()
            {
            }
            private void SetBooleanVal()
            {
                BooleanVal = false;
            }
            private void SetByteVal()
            {
                ByteVal = 0;
            }
            private void SetCharVal()
            {
                CharVal = ' ';
            }
            private void SetDateTimeVal()
            {
                DateTimeVal = System.DateTime.MinValue;
            }
            private void SetDecimalVal()
            {
                DecimalVal = 0;
            }
            private void SetDoubleVal()
            {
                DoubleVal = 0;
            }
            private void SetInt16Val()
            {
                Int16Val = 0;
            }
            private void SetInt32Val()
            {
                Int32Val = 0;
            }
            private void SetInt64Val()
            {
                Int64Val = 0;
            }
            private void SetSByteVal()
            {
                SByteVal = 0;
            }
            private void SetSingleVal()
            {
                SingleVal = 0;
            }
            private void SetStringVal()
            {
                StringVal = "";
            }
            private void SetUInt16Val()
            {
                UInt16Val = 0;
            }
            private void SetUInt32Val()
            {
                UInt32Val = 0;
            }
            private void SetUInt64Val()
            {
                UInt64Val = 0;
            }

            internal bool BooleanVal = false;
            internal byte ByteVal = 0;
            internal char CharVal;
            internal System.DateTime DateTimeVal = System.DateTime.Today;
            internal decimal DecimalVal = 0;
            internal double DoubleVal = 0;
            internal short Int16Val = 0;
            internal int Int32Val = 0;
            internal long Int64Val = 0;
            internal sbyte SByteVal = 0;
            internal float SingleVal = 0;
            internal string StringVal = "";
            internal ushort UInt16Val = 0;
            internal uint UInt32Val = 0;
            internal ulong UInt64Val = 0;
        }

        /// <summary>
        /// Dispatches on the TypeCode. An enum type reports the code of its underlying type, so it
        /// gets a boxed zero of that underlying type. Object-coded types, which include nullable
        /// types and most structs and classes, get DBNull. Codes with no case, such as DBNull,
        /// reach the default branch, which returns null for anything other than Guid or TimeSpan.
        /// </summary>
        internal static object GetNullValue(Type type)
        {
            switch (Type.GetTypeCode(type))
            {
                case(TypeCode.Boolean):
                    return new NullValues().BooleanVal;
                case(TypeCode.Byte):
                    return new NullValues().ByteVal;
                case(TypeCode.Char):
                    return new NullValues().CharVal;
                case(TypeCode.DateTime):
                    return new NullValues().DateTimeVal;
                case(TypeCode.Decimal):
                    return new NullValues().DecimalVal;
                case(TypeCode.Double):
                    return new NullValues().DoubleVal;
                case(TypeCode.Int16):
                    return new NullValues().Int16Val;
                case(TypeCode.Int32):
                    return new NullValues().Int32Val;
                case(TypeCode.Int64):
                    return new NullValues().Int64Val;
                case(TypeCode.Object):
                    return Convert.DBNull;
                case(TypeCode.SByte):
                    return new NullValues().SByteVal;
                case(TypeCode.Single):
                    return new NullValues().SingleVal;
                case(TypeCode.String):
                    return new NullValues().StringVal;
                case(TypeCode.UInt16):
                    return new NullValues().UInt16Val;
                case(TypeCode.UInt32):
                    return new NullValues().UInt32Val;
                case(TypeCode.UInt64):
                    return new NullValues().UInt64Val;
                default:
                    if (type == typeof(System.Guid))
                        return System.Guid.Empty;
                    if (type == typeof(System.TimeSpan))
                        return System.TimeSpan.Zero;
                    break;
            }
            return null;
        }

        internal static bool IsAnyNull(object value)
        {
            // DBNull.Value is a singleton, so a reference comparison is enough to recognize it.
            return value == null || value == System.DBNull.Value;
        }

        /// <summary>
        /// Returns the index of the first null or DBNull element, so [1, DBNull, null] gives 1. A
        /// null list or a list without such an element gives -1.
        /// </summary>
        internal static int IndexOfAnyNull(IList list)
        {
            if (list == null)
                return -1;
            for (int i = 0; i < list.Count; i++)
            {
                if (IsAnyNull(list[i]))
                    return i;
            }
            return -1;
        }

        internal static bool IsWhiteSpaceOnly(string s)
        {
            if (s == null)
                return true;
            int len = s.Length;
            for (int i = 0; i < len; i++)
            {
                if (!char.IsWhiteSpace(s[i]))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Converts the array in place. The two arrays must have the same length, otherwise an
        /// ArgumentException is thrown. The first failed conversion throws and leaves the earlier
        /// elements already converted.
        /// </summary>
        internal static void ConvertValueArray(Object[] values, Type[] targetTypes, CultureInfo cultureInfo)
        {
            if (values.Length != targetTypes.Length)
                throw new System.ArgumentException();
            for (int i = 0; i < values.Length; i++)
            {
                ConvertToType(ref values[i], targetTypes[i], cultureInfo);
            }
        }

        /// <summary>
        /// A null list or one with fewer than two items is returned as it is. Otherwise the items
        /// are used as dictionary keys, which removes duplicates by default equality; a null item
        /// makes the indexer throw. If nothing was removed, the same list instance is returned,
        /// otherwise a new array, so [1, 2, 1] gives an array holding 1 and 2.
        /// </summary>
        internal static IList<T> GetDistinctList<T>(IList<T> sourceList)
        {
            if (sourceList == null || sourceList.Count < 2)
                return sourceList;
            var hash = new Dictionary<T, T>(sourceList.Count);
            foreach (var obj in sourceList)
            {
                hash[obj] = obj;
            }
            if (sourceList.Count == hash.Count)
                return sourceList;
            var list = new T[hash.Count];
            hash.Keys.CopyTo(list, 0);
            return list;
        }
    }
}
