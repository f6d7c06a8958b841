using System;
using System.Text.RegularExpressions;

namespace C1.DataEngine {

    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal partial class Range
	{
		/// <summary>
		/// Default is start 0, end -1, which gives Length 0. The name stays null here, unlike the
		/// other constructors, so ToString returns null until a property setter runs.
		/// </summary>
#if REPEATED_MEMBER
		public Range()
		{
			_name = null;
			_startPosition = 0;            
            _endPosition = -1;            
            _index = null;
            _index2 = null;
		}
#endif

		/// <summary>
		/// Positions are stored as given, with no check that start &lt;= end or that either is
		/// non-negative.
		/// </summary>
#if REPEATED_MEMBER
		public Range(long startPosition, long endPosition)
		{
			_name = null;
			// Both are overwritten just below.
			_startPosition = _endPosition = -1;
			_index = null; 
            _index2 = null; 

			_startPosition = startPosition;
			_endPosition = endPosition;

			RefreshName();
		}
#endif

		/// <summary>
		/// Chains to the position constructor first, so the name is built twice; the second build
		/// adds the index name.
		/// </summary>
#if REPEATED_MEMBER
		public Range(BaseIndex index, long startPosition, long endPosition) : this(startPosition, endPosition)
		{
			_index = index; 
            RefreshName();
        }
#endif

#if REPEATED_MEMBER
        public Range(BaseIndex2 index, long startPosition, long endPosition) : this(startPosition, endPosition)
        {
            _index2 = index;
            RefreshName();
        }
#endif

#if REPEATED_MEMBER
        public BaseIndex Index
        {
            get
            {
                return _index;
            }
            set
            {
                _index = value;
                RefreshName();
            }
        }
#endif

#if REPEATED_MEMBER
        public BaseIndex2 Index2
        {
            get
            {
                return _index2;
            }
            set
            {
                _index2 = value;
                RefreshName();
            }
        }
#endif

#if REPEATED_MEMBER
        public long StartPosition
		{
			get
			{
				return _startPosition;
			}
			set
			{
				_startPosition = value;

				RefreshName();
			}
		}
#endif

#if REPEATED_MEMBER
		public long EndPosition
		{
			get
			{
				return _endPosition;
			}
			set
			{
				_endPosition = value;

				RefreshName();
			}
		}
#endif

		/// <summary>
		/// Both ends are inclusive, so start 2 and end 5 give 4; an end one below the start gives
		/// 0.
		/// </summary>
#if REPEATED_MEMBER
		public long Length
		{
			get
			{
				return _endPosition - _startPosition + 1;
			}
		}
#endif

#if REPEATED_MEMBER
		internal string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}
#endif

		/// <summary>
		/// This is true when end &lt; start, that is when the span holds no row.
		/// </summary>
#if REPEATED_MEMBER
		public bool IsEmpty
		{
			get
			{
				return _endPosition < _startPosition ;
			}
		}
#endif

		/// <summary>
		/// Reads the "name[start..end]" form that RefreshName writes. Returns null for null or
		/// empty text, or when the pattern does not match.
		/// </summary>
#if REPEATED_MEMBER
		public static Range Parse(string properties)
		{
			if (string.IsNullOrEmpty(properties))
				return null;

			Range result = null;

			Match m = regex.Match(properties);
			if (m.Success && m.Groups.Count == 4)
			{
				int startPosition = -1, endPosition = -1;

				// A failed parse, for example a number above int.MaxValue, leaves 0 through
				// TryParse, not -1, so such a value quietly becomes position 0.
				int.TryParse(m.Groups[2].Value, out startPosition);
				int.TryParse(m.Groups[3].Value, out endPosition);

				// The constructor builds the name from the positions alone, then the parsed prefix
				// replaces it as the whole name, without the bracket part.
				result = new Range(startPosition, endPosition);
				result.Name  = m.Groups[1].Value;
			}
			return result;
		}
#endif

		#region Object overrides 

		/// <summary>
		/// Returns the name only; it is null for a range made with the parameterless constructor
		/// that has not been changed since.
		/// </summary>
#if REPEATED_MEMBER
		public override string ToString()
		{
			return _name;
		}
#endif

		#endregion

		/// <summary>
		/// Rebuilt on every position or index change, which overwrites any name set through Name or
		/// Parse. _index wins over _index2 when both are set.
		/// </summary>
#if REPEATED_MEMBER
		private void RefreshName()
		{
			if (_index != null)
				_name = _index.Name;
            else if (_index2 != null)
                _name = _index2.Name;
            else
                _name = "";

			// For example, index "Sales" with positions 3 and 7 gives "Sales[3..7]"; with no index
			// it gives "[3..7]".
			_name = string.Format("{0}[{1}..{2}]", _name, _startPosition, _endPosition);
		}
#endif

        /// <summary>
        /// Booleans are searched as bytes, so the index must store them in the same byte form for
        /// the lookup to match.
        /// </summary>
#if REPEATED_MEMBER
        public static Range GetRange(BaseIndex index, Boolean startValue, Boolean endValue)
        {
            return GetRange(index, Convert.ToByte(startValue), Convert.ToByte(endValue));
        }
#endif

#if REPEATED_MEMBER
        public static Range GetRange(ColumnImpl column, Boolean startValue, Boolean endValue)
        {
            return GetRange(column, Convert.ToByte(startValue), Convert.ToByte(endValue));
        }
#endif

        /// <summary>
        /// Dates are compared by Ticks, so the index must hold tick counts; the DateTimeKind is not
        /// part of the comparison.
        /// </summary>
#if REPEATED_MEMBER
        public static Range GetRange(BaseIndex index, DateTime startValue, DateTime endValue)
        {
            return GetRange(index, startValue.Ticks, endValue.Ticks);
        }
#endif

#if REPEATED_MEMBER
        public static Range GetRange(ColumnImpl column, DateTime startValue, DateTime endValue)
        {
            return GetRange(column, startValue.Ticks, endValue.Ticks);
        }
#endif

        /// <summary>
        /// Guids are compared by their decimal form, so ordering follows Utils.GuidToDecimal and
        /// not Guid.CompareTo.
        /// </summary>
#if REPEATED_MEMBER
        public static Range GetRange(BaseIndex index, Guid startValue, Guid endValue)
        {
            return GetRange (index, Utils.GuidToDecimal(startValue), Utils.GuidToDecimal(endValue));
        }
#endif

#if REPEATED_MEMBER
        public static Range GetRange(ColumnImpl column, Guid startValue, Guid endValue)
        {
            return GetRange(column, Utils.GuidToDecimal(startValue), Utils.GuidToDecimal(endValue));
        }
#endif

        /// <summary>
        /// Searches the index's value column; the positions are positions in the index's order, and
        /// the range keeps the index so its name carries the index name.
        /// </summary>
#if REPEATED_MEMBER
        public static Range GetRange(BaseIndex index, String startValue, String endValue)
        {
            long startPosition, endPosition;

            Utils.FindRange(startValue, endValue, index.Values, out startPosition, out endPosition);

            Range range = new Range(index, startPosition, endPosition);

            return range;
        }
#endif

        /// <summary>
        /// Column overloads build a range with no index, so the name holds only the bracketed
        /// positions.
        /// </summary>
#if REPEATED_MEMBER
        public static Range GetRange(ColumnImpl column, String startValue, String endValue)
        {
            long startPosition, endPosition;

            Utils.FindRange(startValue, endValue, column, out startPosition, out endPosition);

            Range range = new Range(startPosition, endPosition);

            return range;
        }
#endif

#if REPEATED_MEMBER
        public static Range GetRange(BaseIndex index, long startValue, long endValue)
        {
            long startPosition, endPosition;

            Utils.FindRange(startValue, endValue, index.Values, out startPosition, out endPosition);

            Range range = new Range(index, startPosition, endPosition);

            return range;
        }
#endif

#if REPEATED_MEMBER
        public static Range GetRange(ColumnImpl column, long startValue, long endValue)
        {
            long startPosition, endPosition;

            Utils.FindRange(startValue, endValue, column, out startPosition, out endPosition);

            Range range = new Range(startPosition, endPosition);

            return range;
        }
#endif

#if REPEATED_MEMBER
        public static Range GetRange(BaseIndex index, int startValue, int endValue)
        {
            long startPosition, endPosition;

            Utils.FindRange(startValue, endValue, index.Values, out startPosition, out endPosition);

            Range range = new Range(index, startPosition, endPosition);

            return range;
        }
#endif

#if REPEATED_MEMBER
        public static Range GetRange(ColumnImpl column, int startValue, int endValue)
        {
            long startPosition, endPosition;

            Utils.FindRange(startValue, endValue, column, out startPosition, out endPosition);

            Range range = new Range(startPosition, endPosition);

            return range;
        }
#endif

#if REPEATED_MEMBER
        public static Range GetRange(BaseIndex index, short startValue, short endValue)
        {
            long startPosition, endPosition;

            Utils.FindRange(startValue, endValue, index.Values, out startPosition, out endPosition);

            Range range = new Range(index, startPosition, endPosition);

            return range;
        }
#endif

#if REPEATED_MEMBER
        public static Range GetRange(ColumnImpl column, short startValue, short endValue)
        {
            long startPosition, endPosition;

            Utils.FindRange(startValue, endValue, column, out startPosition, out endPosition);

            Range range = new Range(startPosition, endPosition);

            return range;
        }
#endif

#if REPEATED_MEMBER
        public static Range GetRange(BaseIndex index, sbyte startValue, sbyte endValue)
        {
            long startPosition, endPosition;

            Utils.FindRange(startValue, endValue, index.Values, out startPosition, out endPosition);

            Range range = new Range(index, startPosition, endPosition);

            return range;
        }
#endif

#if REPEATED_MEMBER
        public static Range GetRange(ColumnImpl column, sbyte startValue, sbyte endValue)
        {
            long startPosition, endPosition;

            Utils.FindRange(startValue, endValue, column, out startPosition, out endPosition);

            Range range = new Range(startPosition, endPosition);

            return range;
        }
#endif

#if REPEATED_MEMBER
        public static Range GetRange(BaseIndex index, byte startValue, byte endValue)
        {
            long startPosition, endPosition;

            Utils.FindRange(startValue, endValue, index.Values, out startPosition, out endPosition);

            Range range = new Range(index, startPosition, endPosition);

            return range;
        }
#endif

#if REPEATED_MEMBER
        public static Range GetRange(ColumnImpl column, byte startValue, byte endValue)
        {
            long startPosition, endPosition;

            Utils.FindRange(startValue, endValue, column, out startPosition, out endPosition);

            Range range = new Range(startPosition, endPosition);

            return range;
        }
#endif
        
#if REPEATED_MEMBER
        public static Range GetRange(BaseIndex index, char startValue, char endValue)
        {
            long startPosition, endPosition;

            Utils.FindRange(startValue, endValue, index.Values, out startPosition, out endPosition);

            Range range = new Range(index, startPosition, endPosition);

            return range;
        }
#endif

#if REPEATED_MEMBER
        public static Range GetRange(ColumnImpl column, char startValue, char endValue)
        {
            long startPosition, endPosition;

            Utils.FindRange(startValue, endValue, column, out startPosition, out endPosition);

            Range range = new Range(startPosition, endPosition);

            return range;
        }
#endif

#if REPEATED_MEMBER
        public static Range GetRange(BaseIndex index, Double startValue, Double endValue)
        {
            long startPosition, endPosition;

            Utils.FindRange(startValue, endValue, index.Values, out startPosition, out endPosition);

            Range range = new Range(index, startPosition, endPosition);

            return range;
        }
#endif

#if REPEATED_MEMBER
        public static Range GetRange(ColumnImpl column, Double startValue, Double endValue)
        {
            long startPosition, endPosition;

            Utils.FindRange(startValue, endValue, column, out startPosition, out endPosition);

            Range range = new Range(startPosition, endPosition);

            return range;
        }
#endif

#if REPEATED_MEMBER
        public static Range GetRange(BaseIndex index, Single startValue, Single endValue)
        {
            long startPosition, endPosition;

            Utils.FindRange(startValue, endValue, index.Values, out startPosition, out endPosition);

            Range range = new Range(index, startPosition, endPosition);

            return range;
        }
#endif

#if REPEATED_MEMBER
        public static Range GetRange(ColumnImpl column, Single startValue, Single endValue)
        {
            long startPosition, endPosition;

            Utils.FindRange(startValue, endValue, column, out startPosition, out endPosition);

            Range range = new Range(startPosition, endPosition);

            return range;
        }
#endif

#if REPEATED_MEMBER
        public static Range GetRange(BaseIndex index, Decimal startValue, Decimal endValue)
        {
            long startPosition, endPosition;

            Utils.FindRange(startValue, endValue, index.Values, out startPosition, out endPosition);

            Range range = new Range(index, startPosition, endPosition);

            return range;
        }
#endif

#if REPEATED_MEMBER
        public static Range GetRange(ColumnImpl column, Decimal startValue, Decimal endValue)
        {
            long startPosition, endPosition;

            Utils.FindRange(startValue, endValue, column, out startPosition, out endPosition);

            Range range = new Range(startPosition, endPosition);

            return range;
        }
#endif

        /// <summary>
        /// Picks the typed overload from the index's display type, after converting both bounds to
        /// that type. A null bound leaves that side open: start 0 or end Count - 1. Returns null
        /// when the display type matches none of the branches.
        /// </summary>
#if REPEATED_MEMBER
        public static Range GetRange(BaseIndex index, object startValue, object endValue)
        {
            if (index.Values.DisplayType == typeof(long))
            {
                long sValue, eValue;

                Utils.ConvertToDataType(index.Values, startValue, out sValue);
                Utils.ConvertToDataType(index.Values, endValue, out eValue);

                Range range = GetRange(index, sValue, eValue);

                // The open-bound fix-up runs after the typed search, so it overrides whatever
                // position the converted null produced; each assignment also rebuilds the name.
                if (startValue == null)
                    range.StartPosition = 0;

                if (endValue == null)
                    range.EndPosition = index.Count - 1;

                return range;
            }
            else if (index.Values.DisplayType == typeof(int))
            {
                int sValue, eValue;

                Utils.ConvertToDataType(index.Values, startValue, out sValue);
                Utils.ConvertToDataType(index.Values, endValue, out eValue);

                Range range = GetRange(index, sValue, eValue);

                if (startValue == null)
                    range.StartPosition = 0;

                if (endValue == null)
                    range.EndPosition = index.Count - 1;

                return range;
            }
            else if (index.Values.DisplayType == typeof(short))
            {
                short sValue, eValue;

                Utils.ConvertToDataType(index.Values, startValue, out sValue);
                Utils.ConvertToDataType(index.Values, endValue, out eValue);

                Range range = GetRange(index, sValue, eValue);

                if (startValue == null)
                    range.StartPosition = 0;

                if (endValue == null)
                    range.EndPosition = index.Count - 1;

                return range;
            }
            else if (index.Values.DisplayType == typeof(sbyte))
            {
                sbyte sValue, eValue;

                Utils.ConvertToDataType(index.Values, startValue, out sValue);
                Utils.ConvertToDataType(index.Values, endValue, out eValue);

                Range range = GetRange(index, sValue, eValue);

                if (startValue == null)
                    range.StartPosition = 0;

                if (endValue == null)
                    range.EndPosition = index.Count - 1;

                return range;
            }
            else if (index.Values.DisplayType == typeof(byte))
            {
                byte sValue, eValue;

                Utils.ConvertToDataType(index.Values, startValue, out sValue);
                Utils.ConvertToDataType(index.Values, endValue, out eValue);

                Range range = GetRange(index, sValue, eValue);

                if (startValue == null)
                    range.StartPosition = 0;

                if (endValue == null)
                    range.EndPosition = index.Count - 1;

                return range;
            }
            else if (index.Values.DisplayType == typeof(char))
            {
                char sValue, eValue;

                Utils.ConvertToDataType(index.Values, startValue, out sValue);
                Utils.ConvertToDataType(index.Values, endValue, out eValue);

                Range range = GetRange(index, sValue, eValue);

                if (startValue == null)
                    range.StartPosition = 0;

                if (endValue == null)
                    range.EndPosition = index.Count - 1;

                return range;
            }
            else if (index.Values.DisplayType == typeof(double))
            {
                double sValue, eValue;

                Utils.ConvertToDataType(index.Values, startValue, out sValue);
                Utils.ConvertToDataType(index.Values, endValue, out eValue);

                Range range = GetRange(index, sValue, eValue);

                if (startValue == null)
                    range.StartPosition = 0;

                if (endValue == null)
                    range.EndPosition = index.Count - 1;

                return range;
            }
            else if (index.Values.DisplayType == typeof(float))
            {
                float sValue, eValue;

                Utils.ConvertToDataType(index.Values, startValue, out sValue);
                Utils.ConvertToDataType(index.Values, endValue, out eValue);

                Range range = GetRange(index, sValue, eValue);

                if (startValue == null)
                    range.StartPosition = 0;

                if (endValue == null)
                    range.EndPosition = index.Count - 1;

                return range;
            }
            else if (index.Values.DisplayType == typeof(decimal))
            {
                decimal sValue, eValue;

                Utils.ConvertToDataType(index.Values, startValue, out sValue);
                Utils.ConvertToDataType(index.Values, endValue, out eValue);

                Range range = GetRange(index, sValue, eValue);

                if (startValue == null)
                    range.StartPosition = 0;

                if (endValue == null)
                    range.EndPosition = index.Count - 1;

                return range;
            }
            else if (index.Values.DisplayType == typeof(string))
            {
                string sValue, eValue;

                Utils.ConvertToDataType(index.Values, startValue, out sValue);
                Utils.ConvertToDataType(index.Values, endValue, out eValue);

                Range range = GetRange(index, sValue, eValue);

                if (startValue == null)
                    range.StartPosition = 0;

                if (endValue == null)
                    range.EndPosition = index.Count - 1;

                return range;
            }
            else if (index.Values.DisplayType == typeof(Boolean))
            {
                sbyte sValue, eValue;

                Utils.ConvertToDataType(index.Values, startValue, out sValue);
                Utils.ConvertToDataType(index.Values, endValue, out eValue);

                Range range = GetRange(index, sValue, eValue);

                if (startValue == null)
                    range.StartPosition = 0;

                if (endValue == null)
                    range.EndPosition = index.Count - 1;

                return range;
            }
            else if (index.Values.DisplayType == typeof(DateTime))
            {
                long sValue, eValue;

                Utils.ConvertToDataType(index.Values, startValue, out sValue);
                Utils.ConvertToDataType(index.Values, endValue, out eValue);

                Range range = GetRange(index, sValue, eValue);

                if (startValue == null)
                    range.StartPosition = 0;

                if (endValue == null)
                    range.EndPosition = index.Count - 1;

                return range;
            }
            else if (index.Values.DisplayType == typeof(Guid))
            {
                decimal sValue, eValue;

                Utils.ConvertToDataType(index.Values, startValue, out sValue);
                Utils.ConvertToDataType(index.Values, endValue, out eValue);

                Range range = GetRange(index, sValue, eValue);

                if (startValue == null)
                    range.StartPosition = 0;

                if (endValue == null)
                    range.EndPosition = index.Count - 1;

                return range;
            }

            return null;
        }
#endif

        /// <summary>
        /// Same dispatch as the index version but works on the column directly, so the result
        /// carries no index and its name has no prefix.
        /// </summary>
#if REPEATED_MEMBER
        public static Range GetRange(ColumnImpl column, object startValue, object endValue)
        {
            if (column.DisplayType == typeof(long))
            {
                long sValue, eValue;

                Utils.ConvertToDataType(column, startValue, out sValue);
                Utils.ConvertToDataType(column, endValue, out eValue);

                Range range = GetRange(column, sValue, eValue);

                if (startValue == null)
                    range.StartPosition = 0;

                if (endValue == null)
                    range.EndPosition = column.Count - 1;

                return range;
            }
            else if (column.DisplayType == typeof(int))
            {
                int sValue, eValue;

                Utils.ConvertToDataType(column, startValue, out sValue);
                Utils.ConvertToDataType(column, endValue, out eValue);

                Range range = GetRange(column, sValue, eValue);

                if (startValue == null)
                    range.StartPosition = 0;

                if (endValue == null)
                    range.EndPosition = column.Count - 1;

                return range;
            }
            else if (column.DisplayType == typeof(short))
            {
                short sValue, eValue;

                Utils.ConvertToDataType(column, startValue, out sValue);
                Utils.ConvertToDataType(column, endValue, out eValue);

                Range range = GetRange(column, sValue, eValue);

                if (startValue == null)
                    range.StartPosition = 0;

                if (endValue == null)
                    range.EndPosition = column.Count - 1;

                return range;
            }
            else if (column.DisplayType == typeof(sbyte))
            {
                sbyte sValue, eValue;

                Utils.ConvertToDataType(column, startValue, out sValue);
                Utils.ConvertToDataType(column, endValue, out eValue);

                Range range = GetRange(column, sValue, eValue);

                if (startValue == null)
                    range.StartPosition = 0;

                if (endValue == null)
                    range.EndPosition = column.Count - 1;

                return range;
            }
            else if (column.DisplayType == typeof(byte))
            {
                byte sValue, eValue;

                Utils.ConvertToDataType(column, startValue, out sValue);
                Utils.ConvertToDataType(column, endValue, out eValue);

                Range range = GetRange(column, sValue, eValue);

                if (startValue == null)
                    range.StartPosition = 0;

                if (endValue == null)
                    range.EndPosition = column.Count - 1;

                return range;
            }
            else if (column.DisplayType == typeof(char))
            {
                char sValue, eValue;

                Utils.ConvertToDataType(column, startValue, out sValue);
                Utils.ConvertToDataType(column, endValue, out eValue);

                Range range = GetRange(column, sValue, eValue);

                if (startValue == null)
                    range.StartPosition = 0;

                if (endValue == null)
                    range.EndPosition = column.Count - 1;

                return range;
            }
            else if (column.DisplayType == typeof(double))
            {
                double sValue, eValue;

                Utils.ConvertToDataType(column, startValue, out sValue);
                Utils.ConvertToDataType(column, endValue, out eValue);

                Range range = GetRange(column, sValue, eValue);

                if (startValue == null)
                    range.StartPosition = 0;

                if (endValue == null)
                    range.EndPosition = column.Count - 1;

                return range;
            }
            else if (column.DisplayType == typeof(float))
            {
                float sValue, eValue;

                Utils.ConvertToDataType(column, startValue, out sValue);
                Utils.ConvertToDataType(column, endValue, out eValue);

                Range range = GetRange(column, sValue, eValue);

                if (startValue == null)
                    range.StartPosition = 0;

                if (endValue == null)
                    range.EndPosition = column.Count - 1;

                return range;
            }
            else if (column.DisplayType == typeof(decimal))
            {
                decimal sValue, eValue;

                Utils.ConvertToDataType(column, startValue, out sValue);
                Utils.ConvertToDataType(column, endValue, out eValue);

                Range range = GetRange(column, sValue, eValue);

                if (startValue == null)
                    range.StartPosition = 0;

                if (endValue == null)
                    range.EndPosition = column.Count - 1;

                return range;
            }
            else if (column.DisplayType == typeof(string))
            {
                string sValue, eValue;

                Utils.ConvertToDataType(column, startValue, out sValue);
                Utils.ConvertToDataType(column, endValue, out eValue);

                Range range = GetRange(column, sValue, eValue);

                if (startValue == null)
                    range.StartPosition = 0;

                if (endValue == null)
                    range.EndPosition = column.Count - 1;

                return range;
            }
            else if (column.DisplayType == typeof(Boolean))
            {
                sbyte sValue, eValue;

                Utils.ConvertToDataType(column, startValue, out sValue);
                Utils.ConvertToDataType(column, endValue, out eValue);

                Range range = GetRange(column, sValue, eValue);

                if (startValue == null)
                    range.StartPosition = 0;

                if (endValue == null)
                    range.EndPosition = column.Count - 1;

                return range;
            }
            else if (column.DisplayType == typeof(DateTime))
            {
                long sValue, eValue;

                Utils.ConvertToDataType(column, startValue, out sValue);
                Utils.ConvertToDataType(column, endValue, out eValue);

                Range range = GetRange(column, sValue, eValue);

                if (startValue == null)
                    range.StartPosition = 0;

                if (endValue == null)
                    range.EndPosition = column.Count - 1;

                return range;
            }
            else if (column.DisplayType == typeof(Guid))
            {
                decimal sValue, eValue;

                Utils.ConvertToDataType(column, startValue, out sValue);
                Utils.ConvertToDataType(column, endValue, out eValue);

                Range range = GetRange(column, sValue, eValue);

                if (startValue == null)
                    range.StartPosition = 0;

                if (endValue == null)
                    range.EndPosition = column.Count - 1;

                return range;
            }

            return null;
        }
#endif

        /// <summary>
        /// Finds the span for a multi-column key by narrowing column by column, tracking the start
        /// key's span in startPosition/endPosition and the end key's span in
        /// startPosProc/endPosProc; each column's search is limited to the span left by the
        /// previous column. The result joins the first position of the start span with the last
        /// position of the end span.
        /// </summary>
#if REPEATED_MEMBER
        public static Range GetRange(BaseIndex2 index, object[] startValue, object[] endValue)
        {
            // -1 marks a span that has not been searched yet, so the first non-null column
            // searches the whole column rather than a sub-span.
            long startPosition = -1, endPosition = -1;
            long startPosProc = -1, endPosProc = -1;

            // Loops over the index's columns, so startValue and endValue must hold at least that
            // many elements; a shorter array throws IndexOutOfRangeException.
            for (int i = 0; i < index.Values.Columns.Length; i++)
            {
                ColumnImpl c = index.Values.Columns[i];

                if (c.DisplayType == typeof(long))
                {
                    long sValue, eValue;

                    Utils.ConvertToDataType(c, startValue[i], out sValue);
                    Utils.ConvertToDataType(c, endValue[i], out eValue);

                    // A null key part means "unbounded"; only a null in the first column widens
                    // the span to every row, while a null in a later column keeps the span found
                    // so far.
                    if (startValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startPosition = 0;
                            endPosition = index.Count - 1;
                        }
                    }
                    else if (startPosition == -1 || endPosition > startPosition)
                        Utils.FindRange(sValue, sValue, c, out startPosition, out endPosition, startPosition, endPosition);

                    if (endValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startPosProc = 0;
                            endPosProc = index.Count - 1;
                        }
                    }
                    else if (startPosProc == -1 || endPosProc > startPosProc)
                        Utils.FindRange(eValue, eValue, c, out startPosProc, out endPosProc, startPosProc, endPosProc);
                }
                else if (c.DisplayType == typeof(int))
                {
                    int sValue, eValue;

                    Utils.ConvertToDataType(c, startValue[i], out sValue);
                    Utils.ConvertToDataType(c, endValue[i], out eValue);

                    if (startValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startPosition = 0;
                            endPosition = index.Count - 1;
                        }
                    }
                    else if (startPosition == -1 || endPosition > startPosition)
                        Utils.FindRange(sValue, sValue, c, out startPosition, out endPosition, startPosition, endPosition);

                    if (endValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startPosProc = 0;
                            endPosProc = index.Count - 1;
                        }
                    }
                    else if (startPosProc == -1 || endPosProc > startPosProc)
                        Utils.FindRange(eValue, eValue, c, out startPosProc, out endPosProc, startPosProc, endPosProc);
                }
                else if (c.DisplayType == typeof(short))
                {
                    short sValue, eValue;

                    Utils.ConvertToDataType(c, startValue[i], out sValue);
                    Utils.ConvertToDataType(c, endValue[i], out eValue);

                    if (startValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startPosition = 0;
                            endPosition = index.Count - 1;
                        }
                    }
                    else if (startPosition == -1 || endPosition > startPosition)
                        Utils.FindRange(sValue, sValue, c, out startPosition, out endPosition, startPosition, endPosition);

                    if (endValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startPosProc = 0;
                            endPosProc = index.Count - 1;
                        }
                    }
                    else if (startPosProc == -1 || endPosProc > startPosProc)
                        Utils.FindRange(eValue, eValue, c, out startPosProc, out endPosProc, startPosProc, endPosProc);
                }
                else if (c.DisplayType == typeof(sbyte))
                {
                    sbyte sValue, eValue;

                    Utils.ConvertToDataType(c, startValue[i], out sValue);
                    Utils.ConvertToDataType(c, endValue[i], out eValue);

                    if (startValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startPosition = 0;
                            endPosition = index.Count - 1;
                        }
                    }
                    else if (startPosition == -1 || endPosition > startPosition)
                        Utils.FindRange(sValue, sValue, c, out startPosition, out endPosition, startPosition, endPosition);

                    if (endValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startPosProc = 0;
                            endPosProc = index.Count - 1;
                        }
                    }
                    else if (startPosProc == -1 || endPosProc > startPosProc)
                        Utils.FindRange(eValue, eValue, c, out startPosProc, out endPosProc, startPosProc, endPosProc);
                }
                else if (c.DisplayType == typeof(byte))
                {
                    byte sValue, eValue;

                    Utils.ConvertToDataType(c, startValue[i], out sValue);
                    Utils.ConvertToDataType(c, endValue[i], out eValue);

                    if (startValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startPosition = 0;
                            endPosition = index.Count - 1;
                        }
                    }
                    else if (startPosition == -1 || endPosition > startPosition)
                        Utils.FindRange(sValue, sValue, c, out startPosition, out endPosition, startPosition, endPosition);

                    if (endValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startPosProc = 0;
                            endPosProc = index.Count - 1;
                        }
                    }
                    else if (startPosProc == -1 || endPosProc > startPosProc)
                        Utils.FindRange(eValue, eValue, c, out startPosProc, out endPosProc, startPosProc, endPosProc);
                }
                else if (c.DisplayType == typeof(char))
                {
                    char sValue, eValue;

                    Utils.ConvertToDataType(c, startValue[i], out sValue);
                    Utils.ConvertToDataType(c, endValue[i], out eValue);

                    if (startValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startPosition = 0;
                            endPosition = index.Count - 1;
                        }
                    }
                    else if (startPosition == -1 || endPosition > startPosition)
                        Utils.FindRange(sValue, sValue, c, out startPosition, out endPosition, startPosition, endPosition);

                    if (endValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startPosProc = 0;
                            endPosProc = index.Count - 1;
                        }
                    }
                    else if (startPosProc == -1 || endPosProc > startPosProc)
                        Utils.FindRange(eValue, eValue, c, out startPosProc, out endPosProc, startPosProc, endPosProc);
                }
                else if (c.DisplayType == typeof(double))
                {
                    double sValue, eValue;

                    Utils.ConvertToDataType(c, startValue[i], out sValue);
                    Utils.ConvertToDataType(c, endValue[i], out eValue);

                    if (startValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startPosition = 0;
                            endPosition = index.Count - 1;
                        }
                    }
                    else if (startPosition == -1 || endPosition > startPosition)
                        Utils.FindRange(sValue, sValue, c, out startPosition, out endPosition, startPosition, endPosition);

                    if (endValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startPosProc = 0;
                            endPosProc = index.Count - 1;
                        }
                    }
                    else if (startPosProc == -1 || endPosProc > startPosProc)
                        Utils.FindRange(eValue, eValue, c, out startPosProc, out endPosProc, startPosProc, endPosProc);
                }
                else if (c.DisplayType == typeof(float))
                {
                    float sValue, eValue;

                    Utils.ConvertToDataType(c, startValue[i], out sValue);
                    Utils.ConvertToDataType(c, endValue[i], out eValue);

                    if (startValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startPosition = 0;
                            endPosition = index.Count - 1;
                        }
                    }
                    else if (startPosition == -1 || endPosition > startPosition)
                        Utils.FindRange(sValue, sValue, c, out startPosition, out endPosition, startPosition, endPosition);

                    if (endValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startPosProc = 0;
                            endPosProc = index.Count - 1;
                        }
                    }
                    else if (startPosProc == -1 || endPosProc > startPosProc)
                        Utils.FindRange(eValue, eValue, c, out startPosProc, out endPosProc, startPosProc, endPosProc);
                }
                else if (c.DisplayType == typeof(decimal))
                {
                    decimal sValue, eValue;

                    Utils.ConvertToDataType(c, startValue[i], out sValue);
                    Utils.ConvertToDataType(c, endValue[i], out eValue);

                    if (startValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startPosition = 0;
                            endPosition = index.Count - 1;
                        }
                    }
                    else if (startPosition == -1 || endPosition > startPosition)
                        Utils.FindRange(sValue, sValue, c, out startPosition, out endPosition, startPosition, endPosition);

                    if (endValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startPosProc = 0;
                            endPosProc = index.Count - 1;
                        }
                    }
                    else if (startPosProc == -1 || endPosProc > startPosProc)
                        Utils.FindRange(eValue, eValue, c, out startPosProc, out endPosProc, startPosProc, endPosProc);
                }
                else if (c.DisplayType == typeof(string))
                {
                    string sValue, eValue;

                    Utils.ConvertToDataType(c, startValue[i], out sValue);
                    Utils.ConvertToDataType(c, endValue[i], out eValue);

                    if (startValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startPosition = 0;
                            endPosition = index.Count - 1;
                        }
                    }
                    else if (startPosition == -1 || endPosition > startPosition)
                        Utils.FindRange(sValue, sValue, c, out startPosition, out endPosition, startPosition, endPosition);

                    if (endValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startPosProc = 0;
                            endPosProc = index.Count - 1;
                        }
                    }
                    else if (startPosProc == -1 || endPosProc > startPosProc)
                        Utils.FindRange(eValue, eValue, c, out startPosProc, out endPosProc, startPosProc, endPosProc);
                }
                else if (c.DisplayType == typeof(Boolean))
                {
                    sbyte sValue, eValue;

                    Utils.ConvertToDataType(c, startValue[i], out sValue);
                    Utils.ConvertToDataType(c, endValue[i], out eValue);

                    if (startValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startPosition = 0;
                            endPosition = index.Count - 1;
                        }
                    }
                    else if (startPosition == -1 || endPosition > startPosition)
                        Utils.FindRange(sValue, sValue, c, out startPosition, out endPosition, startPosition, endPosition);

                    if (endValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startPosProc = 0;
                            endPosProc = index.Count - 1;
                        }
                    }
                    else if (startPosProc == -1 || endPosProc > startPosProc)
                        Utils.FindRange(eValue, eValue, c, out startPosProc, out endPosProc, startPosProc, endPosProc);
                }
                else if (c.DisplayType == typeof(DateTime))
                {
                    long sValue, eValue;

                    Utils.ConvertToDataType(c, startValue[i], out sValue);
                    Utils.ConvertToDataType(c, endValue[i], out eValue);

                    if (startValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startPosition = 0;
                            endPosition = index.Count - 1;
                        }
                    }
                    else if (startPosition == -1 || endPosition > startPosition)
                        Utils.FindRange(sValue, sValue, c, out startPosition, out endPosition, startPosition, endPosition);

                    if (endValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startPosProc = 0;
                            endPosProc = index.Count - 1;
                        }
                    }
                    else if (startPosProc == -1 || endPosProc > startPosProc)
                        Utils.FindRange(eValue, eValue, c, out startPosProc, out endPosProc, startPosProc, endPosProc);
                }
                else if (c.DisplayType == typeof(Guid))
                {
                    decimal sValue, eValue;

                    Utils.ConvertToDataType(c, startValue[i], out sValue);
                    Utils.ConvertToDataType(c, endValue[i], out eValue);

                    if (startValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startPosition = 0;
                            endPosition = index.Count - 1;
                        }
                    }
                    else if (startPosition == -1 || endPosition > startPosition)
                        Utils.FindRange(sValue, sValue, c, out startPosition, out endPosition, startPosition, endPosition);

                    if (endValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startPosProc = 0;
                            endPosProc = index.Count - 1;
                        }
                    }
                    else if (startPosProc == -1 || endPosProc > startPosProc)
                        Utils.FindRange(eValue, eValue, c, out startPosProc, out endPosProc, startPosProc, endPosProc);
                }
            }

            // Start comes from the start key's span and end from the end key's span. For example,
            // if the start key matches rows 3..5 and the end key matches rows 8..9, the result
            // covers rows 3..9.
            Range range = new Range(index, startPosition, endPosProc);

            return range;
        }
#endif

        /// <summary>
        /// Group 1 is greedy, so with more than one bracket pair the last "[n..m]" supplies the
        /// positions. The digit groups accept no minus sign, so text such as "[0..-1]" does not
        /// match.
        /// </summary>
        static Regex regex = new Regex(@"(.*)\[(\d+)\.\.(\d+)\]");
	}
}
