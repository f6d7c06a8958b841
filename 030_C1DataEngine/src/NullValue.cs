/*
 * Holds the values written in place of database nulls, one for each supported type, plus optional
 * overrides keyed by column name. String, Guid and DateTime default to empty, Guid.Empty and
 * DateTime.MinValue, and every other type defaults to zero or false. GetNullValue maps a type to
 * its substitute and falls back to NullDouble for any type it does not list.
 */
using System;
using System.Collections.Generic;

namespace C1.DataEngine
{
    /// <summary>
    /// Sets null value for output column.
    /// </summary>
    public class NullValue
    {
        public long NullLong
        {
            get;
            set;
        }

        public int NullInt
        {
            get;
            set;
        }

        public short NullShort
        {
            get;
            set;
        }

        public byte NullByte
        {
            get;
            set;
        }

        public char NullChar
        {
            get;
            set;
        }

        public float NullFloat
        {
            get;
            set;
        }

        public double NullDouble
        {
            get;
            set;
        }

        public decimal NullDecimal
        {
            get;
            set;
        }

        public bool NullBool
        {
            get;
            set;
        }

        /// <summary>
        /// The empty-string default is used when no string substitute is set.
        /// </summary>
        private string _nullString = string.Empty;
        public string NullString
        {
            get
            {
                return _nullString;
            }
            set
            {
                _nullString = value;
            }
        }

        /// <summary>
        /// Guid.Empty is the default when no Guid substitute is set.
        /// </summary>
        private Guid _nullGuid = Guid.Empty;
        public Guid NullGuid
        {
            get
            {
                return _nullGuid;
            }
            set
            {
                _nullGuid = value;
            }
        }

        /// <summary>
        /// DateTime.MinValue is the default when no DateTime substitute is set.
        /// </summary>
        private DateTime _nullDateTime = DateTime.MinValue;
        public DateTime NullDateTime
        {
            get
            {
                return _nullDateTime;
            }
            set
            {
                _nullDateTime = value;
            }
        }

        /// <summary>
        /// Per-column overrides keyed by reader column name; the connector converts each value to
        /// that column's field type.
        /// </summary>
        public Dictionary<string, object> ColumnNullValues { get; set; }

        /// <summary>
        /// Returns the substitute boxed as object; for example, typeof(int) gives NullInt and an
        /// unlisted type gives NullDouble.
        /// </summary>
        public object GetNullValue(Type type)
        {
            if (type == typeof(long))
                return NullLong;
            if (type == typeof(int))
                return NullInt;
            if (type == typeof(short))
                return NullShort;
            if (type == typeof(byte))
                return NullByte;
            if (type == typeof(char))
                return NullChar;
            if (type == typeof(float))
                return NullFloat;
            if (type == typeof(double))
                return NullDouble;
            if (type == typeof(decimal))
                return NullDecimal;
            if (type == typeof(bool))
                return NullBool;
            if (type == typeof(string))
                return NullString;
            if (type == typeof(Guid))
                return NullGuid;
            if (type == typeof(DateTime))
                return NullDateTime;
            return NullDouble;
        }
    }
}
