using System;
using System.Text.RegularExpressions;

namespace C1.DataEngine
{
	internal partial class Range
	{
		/// <summary>
		/// Matches the "name[start..end]" form that RefreshName writes. The greedy first group
		/// keeps everything before the last bracketed pair as the name, so a name that itself holds
		/// brackets still parses.
		/// </summary>
#if REPEATED_MEMBER
		static Regex regex = new Regex(@"(.*)\[(\d+)\.\.(\d+)\]");
#endif

#if REPEATED_MEMBER
		public Range()
		{
			// An end of -1 marks the range as not yet assigned. With the default start of 0,
			// Length is then 0.
			_endPosition = -1;
		}
#endif

#if REPEATED_MEMBER
		public Range(long startPosition, long endPosition)
		{
			_endPosition = -1;
			_startPosition = startPosition;
			_endPosition = endPosition;

			RefreshName();
		}
#endif

		/// <summary>
		/// The chained constructor has already built a name with no index, so RefreshName runs
		/// again once the index is stored. Otherwise the name would lack the index prefix.
		/// </summary>
#if REPEATED_MEMBER
		public Range(BaseIndex index, long startPosition, long endPosition)
			: this(startPosition, endPosition)
		{
			_index = index;
			RefreshName();
		}
#endif

		/// <summary>
		/// Same as above for the second index kind. Setting both Index and Index2 later gives Index
		/// precedence in the name.
		/// </summary>
#if REPEATED_MEMBER
		public Range(BaseIndex2 index, long startPosition, long endPosition)
			: this(startPosition, endPosition)
		{
			_index2 = index;
			RefreshName();
		}
#endif

#if REPEATED_MEMBER
		public BaseIndex Index
		{
			get { return _index; }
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
			get { return _index2; }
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
			get { return _startPosition; }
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
			get { return _endPosition; }
			set
			{
				_endPosition = value;

				RefreshName();
			}
		}
#endif

		/// <summary>
		/// Both ends are inclusive. For example, start 3 and end 7 give a Length of 5.
		/// </summary>
#if REPEATED_MEMBER
		public long Length
		{
			get { return _endPosition - _startPosition + 1; }
		}
#endif

		/// <summary>
		/// A value set here is replaced the next time any position or index setter runs.
		/// </summary>
#if REPEATED_MEMBER
		internal string Name
		{
			get { return _name; }
			set { _name = value; }
		}
#endif

#if REPEATED_MEMBER
		public bool IsEmpty
		{
			get { return _endPosition < _startPosition; }
		}
#endif

		/// <summary>
		/// Returns null for a null or empty string or for text that does not match the pattern.
		/// </summary>
#if REPEATED_MEMBER
		public static Range Parse(string properties)
		{
			if (string.IsNullOrEmpty(properties))
			{
				return null;
			}

			Range range = null;

			Match match = regex.Match(properties);

			if (match.Success && match.Groups.Count == 4)
			{
				int startPosition = -1;
				int endPosition = -1;

				// The positions are read into int. A value that does not fit int leaves the out
				// value at 0.
				int.TryParse(match.Groups[2].Value, out startPosition);
				int.TryParse(match.Groups[3].Value, out endPosition);

				// This constructor builds a name with an empty prefix, so the parsed name is set
				// afterwards. It stays in place until a setter calls RefreshName again.
				range = new Range(startPosition, endPosition);
				range.Name = match.Groups[1].Value;
			}

			return range;
		}
#endif

#if REPEATED_MEMBER
		public override string ToString()
		{
			return _name;
		}
#endif

		/// <summary>
		/// Builds names like "Idx[3..7]". Index wins over Index2, and with neither set the prefix
		/// is empty, giving "[3..7]". Every setter calls this method so the name follows the
		/// current state.
		/// </summary>
#if REPEATED_MEMBER
		private void RefreshName()
		{
			if (_index != null)
			{
				_name = _index.Name;
			}
			else if (_index2 != null)
			{
				_name = _index2.Name;
			}
			else
			{
				_name = "";
			}

			_name = string.Format("{0}[{1}..{2}]", _name, _startPosition, _endPosition);
		}
#endif

		#region Static member

#if REPEATED_MEMBER
		public static Range GetRange(BaseIndex index, bool startValue, bool endValue)
		{
			return GetRange(index, Convert.ToByte(startValue), Convert.ToByte(endValue));
		}
#endif

#if REPEATED_MEMBER
		public static Range GetRange(ColumnImpl column, bool startValue, bool endValue)
		{
			return GetRange(column, Convert.ToByte(startValue), Convert.ToByte(endValue));
		}
#endif

		/// <summary>
		/// DateTime values are searched by their Ticks, which keep date order as longs.
		/// </summary>
#if REPEATED_MEMBER
		public static Range GetRange(BaseIndex index, DateTime startValue, DateTime endValue)
		{
			return GetRange(index, Convert.ToInt64(startValue.Ticks), Convert.ToInt64(endValue.Ticks));
		}
#endif

#if REPEATED_MEMBER
		public static Range GetRange(ColumnImpl column, DateTime startValue, DateTime endValue)
		{
			return GetRange(column, Convert.ToInt64(startValue.Ticks), Convert.ToInt64(endValue.Ticks));
		}
#endif

		/// <summary>
		/// Guids are mapped to decimal by Utils.GuidToDecimal and searched through the decimal
		/// overload.
		/// </summary>
#if REPEATED_MEMBER
		public static Range GetRange(BaseIndex index, Guid startValue, Guid endValue)
		{
			return GetRange(index, Utils.GuidToDecimal(startValue), Utils.GuidToDecimal(endValue));
		}
#endif

#if REPEATED_MEMBER
		public static Range GetRange(ColumnImpl column, Guid startValue, Guid endValue)
		{
			return GetRange(column, Utils.GuidToDecimal(startValue), Utils.GuidToDecimal(endValue));
		}
#endif

		/// <summary>
		/// Positions come back relative to the index values, starting from 0. The trailing -1, -1
		/// are the previous bounds, using the same "not assigned" value as the multi-column search,
		/// so there is no earlier narrowing.
		/// </summary>
#if REPEATED_MEMBER
		public static Range GetRange(BaseIndex index, string startValue, string endValue)
		{
			long localStart; //local start position in current storage.
			long localEnd;//local end position in current storage.

			Utils.FindRange(startValue, endValue, index.Values, out localStart, out localEnd, -1, -1);

			//queryRange postion is index-based. So start is 0 based.
			Range queryRange = new Range(
				index,
				localStart,
				localEnd);

			return queryRange;
		}
#endif

		/// <summary>
		/// The column overloads create a range with no index, so its name has an empty prefix.
		/// </summary>
#if REPEATED_MEMBER
		public static Range GetRange(ColumnImpl column, string startValue, string endValue)
		{
			long localStart; //local start position in current storage.
			long localEnd;//local end position in current storage.

			Utils.FindRange(startValue, endValue, column, out localStart, out localEnd, -1, -1);

			//queryRange postion is index-based. So start is 0 based.
			Range queryRange = new Range(localStart, localEnd);

			return queryRange;
		}
#endif

#if REPEATED_MEMBER
		public static Range GetRange(BaseIndex index, long startValue, long endValue)
		{
			long localStart; //local start position in current storage.
			long localEnd;//local end position in current storage.

			Utils.FindRange(startValue, endValue, index.Values, out localStart, out localEnd, -1, -1);

			//queryRange postion is index-based. So start is 0 based.
			Range queryRange = new Range(
				index,
				localStart,
				localEnd);

			return queryRange;
		}
#endif

#if REPEATED_MEMBER
		public static Range GetRange(ColumnImpl column, long startValue, long endValue)
		{
			long localStart; //local start position in current storage.
			long localEnd;//local end position in current storage.

			Utils.FindRange(startValue, endValue, column, out localStart, out localEnd, -1, -1);

			//queryRange postion is index-based. So start is 0 based.
			Range queryRange = new Range(localStart, localEnd);

			return queryRange;
		}
#endif

#if REPEATED_MEMBER
		public static Range GetRange(BaseIndex index, int startValue, int endValue)
		{
			long localStart; //local start position in current storage.
			long localEnd;//local end position in current storage.

			Utils.FindRange(startValue, endValue, index.Values, out localStart, out localEnd, -1, -1);

			//queryRange postion is index-based. So start is 0 based.
			Range queryRange = new Range(
				index,
				localStart,
				localEnd);

			return queryRange;
		}
#endif

#if REPEATED_MEMBER
		public static Range GetRange(ColumnImpl column, int startValue, int endValue)
		{
			long localStart; //local start position in current storage.
			long localEnd;//local end position in current storage.

			Utils.FindRange(startValue, endValue, column, out localStart, out localEnd, -1, -1);

			//queryRange postion is index-based. So start is 0 based.
			Range queryRange = new Range(localStart, localEnd);

			return queryRange;
		}
#endif

#if REPEATED_MEMBER
		public static Range GetRange(BaseIndex index, short startValue, short endValue)
		{
			long localStart; //local start position in current storage.
			long localEnd;//local end position in current storage.

			Utils.FindRange(startValue, endValue, index.Values, out localStart, out localEnd, -1, -1);

			//queryRange postion is index-based. So start is 0 based.
			Range queryRange = new Range(
				index,
				localStart,
				localEnd);

			return queryRange;
		}
#endif

#if REPEATED_MEMBER
		public static Range GetRange(ColumnImpl column, short startValue, short endValue)
		{
			long localStart; //local start position in current storage.
			long localEnd;//local end position in current storage.

			Utils.FindRange(startValue, endValue, column, out localStart, out localEnd, -1, -1);

			//queryRange postion is index-based. So start is 0 based.
			Range queryRange = new Range(localStart, localEnd);

			return queryRange;
		}
#endif

#if REPEATED_MEMBER
		public static Range GetRange(BaseIndex index, sbyte startValue, sbyte endValue)
		{
			long localStart; //local start position in current storage.
			long localEnd;//local end position in current storage.

			Utils.FindRange(startValue, endValue, index.Values, out localStart, out localEnd, -1, -1);

			//queryRange postion is index-based. So start is 0 based.
			Range queryRange = new Range(
				index,
				localStart,
				localEnd);

			return queryRange;
		}
#endif

#if REPEATED_MEMBER
		public static Range GetRange(ColumnImpl column, sbyte startValue, sbyte endValue)
		{
			long localStart; //local start position in current storage.
			long localEnd;//local end position in current storage.

			Utils.FindRange(startValue, endValue, column, out localStart, out localEnd, -1, -1);

			//queryRange postion is index-based. So start is 0 based.
			Range queryRange = new Range(localStart, localEnd);

			return queryRange;
		}
#endif

#if REPEATED_MEMBER
		public static Range GetRange(BaseIndex index, byte startValue, byte endValue)
		{
			long localStart; //local start position in current storage.
			long localEnd;//local end position in current storage.

			Utils.FindRange(startValue, endValue, index.Values, out localStart, out localEnd, -1, -1);

			//queryRange postion is index-based. So start is 0 based.
			Range queryRange = new Range(
				index,
				localStart,
				localEnd);

			return queryRange;
		}
#endif

#if REPEATED_MEMBER
		public static Range GetRange(ColumnImpl column, byte startValue, byte endValue)
		{
			long localStart; //local start position in current storage.
			long localEnd;//local end position in current storage.

			Utils.FindRange(startValue, endValue, column, out localStart, out localEnd, -1, -1);

			//queryRange postion is index-based. So start is 0 based.
			Range queryRange = new Range(localStart, localEnd);

			return queryRange;
		}
#endif

#if REPEATED_MEMBER
		public static Range GetRange(BaseIndex index, char startValue, char endValue)
		{
			long localStart; //local start position in current storage.
			long localEnd;//local end position in current storage.

			Utils.FindRange(startValue, endValue, index.Values, out localStart, out localEnd, -1, -1);

			//queryRange postion is index-based. So start is 0 based.
			Range queryRange = new Range(
				index,
				localStart,
				localEnd);

			return queryRange;
		}
#endif

#if REPEATED_MEMBER
		public static Range GetRange(ColumnImpl column, char startValue, char endValue)
		{
			long localStart; //local start position in current storage.
			long localEnd;//local end position in current storage.

			Utils.FindRange(startValue, endValue, column, out localStart, out localEnd, -1, -1);

			//queryRange postion is index-based. So start is 0 based.
			Range queryRange = new Range(localStart, localEnd);

			return queryRange;
		}
#endif

#if REPEATED_MEMBER
		public static Range GetRange(BaseIndex index, double startValue, double endValue)
		{
			long localStart; //local start position in current storage.
			long localEnd;//local end position in current storage.

			Utils.FindRange(startValue, endValue, index.Values, out localStart, out localEnd, -1, -1);

			//queryRange postion is index-based. So start is 0 based.
			Range queryRange = new Range(
				index,
				localStart,
				localEnd);

			return queryRange;
		}
#endif

#if REPEATED_MEMBER
		public static Range GetRange(ColumnImpl column, double startValue, double endValue)
		{
			long localStart; //local start position in current storage.
			long localEnd;//local end position in current storage.

			Utils.FindRange(startValue, endValue, column, out localStart, out localEnd, -1, -1);

			//queryRange postion is index-based. So start is 0 based.
			Range queryRange = new Range(localStart, localEnd);

			return queryRange;
		}
#endif

#if REPEATED_MEMBER
		public static Range GetRange(BaseIndex index, float startValue, float endValue)
		{
			long localStart; //local start position in current storage.
			long localEnd;//local end position in current storage.

			Utils.FindRange(startValue, endValue, index.Values, out localStart, out localEnd, -1, -1);

			//queryRange postion is index-based. So start is 0 based.
			Range queryRange = new Range(
				index,
				localStart,
				localEnd);

			return queryRange;
		}
#endif

#if REPEATED_MEMBER
		public static Range GetRange(ColumnImpl column, float startValue, float endValue)
		{
			long localStart; //local start position in current storage.
			long localEnd;//local end position in current storage.

			Utils.FindRange(startValue, endValue, column, out localStart, out localEnd, -1, -1);

			//queryRange postion is index-based. So start is 0 based.
			Range queryRange = new Range(localStart, localEnd);

			return queryRange;
		}
#endif

#if REPEATED_MEMBER
		public static Range GetRange(BaseIndex index, decimal startValue, decimal endValue)
		{
			long localStart; //local start position in current storage.
			long localEnd;//local end position in current storage.

			Utils.FindRange(startValue, endValue, index.Values, out localStart, out localEnd, -1, -1);

			//queryRange postion is index-based. So start is 0 based.
			Range queryRange = new Range(
				index,
				localStart,
				localEnd);

			return queryRange;
		}
#endif

#if REPEATED_MEMBER
		public static Range GetRange(ColumnImpl column, decimal startValue, decimal endValue)
		{
			long localStart; //local start position in current storage.
			long localEnd;//local end position in current storage.

			Utils.FindRange(startValue, endValue, column, out localStart, out localEnd, -1, -1);

			//queryRange postion is index-based. So start is 0 based.
			Range queryRange = new Range(localStart, localEnd);

			return queryRange;
		}
#endif

		/// <summary>
		/// Converts the boxed values to the index's DisplayType and forwards them to the typed
		/// overload. Convert throws when a value cannot be converted or is out of range for that
		/// type. Any type not listed here gives null.
		/// </summary>
#if REPEATED_MEMBER
		public static Range GetRange(BaseIndex index, object startValue, object endValue)
		{
			//handle the unnecessary type coversion here as the below. Including bool.
			if (index.Values.DisplayType == typeof(long))
			{
				return GetRange(index, Convert.ToInt64(startValue), Convert.ToInt64(endValue));
			}
			else if (index.Values.DisplayType == typeof(int))
			{
				return GetRange(index, Convert.ToInt32(startValue), Convert.ToInt32(endValue));
			}
			else if (index.Values.DisplayType == typeof(short))
			{
				return GetRange(index, Convert.ToInt16(startValue), Convert.ToInt16(endValue));
			}
			else if (index.Values.DisplayType == typeof(sbyte))
			{
				return GetRange(index, Convert.ToSByte(startValue), Convert.ToSByte(endValue));
			}
			else if (index.Values.DisplayType == typeof(byte))
			{
				return GetRange(index, Convert.ToByte(startValue), Convert.ToByte(endValue));
			}
			else if (index.Values.DisplayType == typeof(char))
			{
				return GetRange(index, Convert.ToChar(startValue), Convert.ToChar(endValue));
			}
			else if (index.Values.DisplayType == typeof(double))
			{
				return GetRange(index, Convert.ToDouble(startValue), Convert.ToDouble(endValue));
			}
			else if (index.Values.DisplayType == typeof(float))
			{
				return GetRange(index, Convert.ToSingle(startValue), Convert.ToSingle(endValue));
			}
			else if (index.Values.DisplayType == typeof(decimal))
			{
				return GetRange(index, Convert.ToDecimal(startValue), Convert.ToDecimal(endValue));
			}
			else if (index.Values.DisplayType == typeof(string))
			{
				return GetRange(index, Convert.ToString(startValue), Convert.ToString(endValue));
			}
			else if (index.Values.DisplayType == typeof(bool))
			{
				// Bool is searched as sbyte here, while the typed bool overload above forwards as
				// byte.
				return GetRange(index, Convert.ToSByte(startValue), Convert.ToSByte(endValue));
			}
			else if (index.Values.DisplayType == typeof(DateTime))
			{
				// DateTime values go through their Ticks to the long overload, so the input must
				// be convertible by Convert.ToDateTime.
				return GetRange(
					index,
					Convert.ToDateTime(startValue).Ticks,
					Convert.ToDateTime(endValue).Ticks);
			}
			else if (index.Values.DisplayType == typeof(Guid))
			{
				// Guids are taken from their string form. Guid.Parse throws on text it cannot
				// read, including null turned into an empty string.
				return GetRange(
					index,
					Utils.GuidToDecimal(Guid.Parse(Convert.ToString(startValue))),
					Utils.GuidToDecimal(Guid.Parse(Convert.ToString(endValue))));
			}

			return null;
		}
#endif

		/// <summary>
		/// Column counterpart of the dispatch above. It has the same type order, the same
		/// conversions, and the same null for unlisted types.
		/// </summary>
#if REPEATED_MEMBER
		public static Range GetRange(ColumnImpl column, object startValue, object endValue)
		{
			//handle the unnecessary type coversion here as the below. Including bool.
			if (column.DisplayType == typeof(long))
			{
				return GetRange(column, Convert.ToInt64(startValue), Convert.ToInt64(endValue));
			}
			else if (column.DisplayType == typeof(int))
			{
				return GetRange(column, Convert.ToInt32(startValue), Convert.ToInt32(endValue));
			}
			else if (column.DisplayType == typeof(short))
			{
				return GetRange(column, Convert.ToInt16(startValue), Convert.ToInt16(endValue));
			}
			else if (column.DisplayType == typeof(sbyte))
			{
				return GetRange(column, Convert.ToSByte(startValue), Convert.ToSByte(endValue));
			}
			else if (column.DisplayType == typeof(byte))
			{
				return GetRange(column, Convert.ToByte(startValue), Convert.ToByte(endValue));
			}
			else if (column.DisplayType == typeof(char))
			{
				return GetRange(column, Convert.ToChar(startValue), Convert.ToChar(endValue));
			}
			else if (column.DisplayType == typeof(double))
			{
				return GetRange(column, Convert.ToDouble(startValue), Convert.ToDouble(endValue));
			}
			else if (column.DisplayType == typeof(float))
			{
				return GetRange(column, Convert.ToSingle(startValue), Convert.ToSingle(endValue));
			}
			else if (column.DisplayType == typeof(decimal))
			{
				return GetRange(column, Convert.ToDecimal(startValue), Convert.ToDecimal(endValue));
			}
			else if (column.DisplayType == typeof(string))
			{
				return GetRange(column, Convert.ToString(startValue), Convert.ToString(endValue));
			}
			else if (column.DisplayType == typeof(bool))
			{
				return GetRange(column, Convert.ToSByte(startValue), Convert.ToSByte(endValue));
			}
			else if (column.DisplayType == typeof(DateTime))
			{
				return GetRange(
					column,
					Convert.ToDateTime(startValue).Ticks,
					Convert.ToDateTime(endValue).Ticks);
			}
			else if (column.DisplayType == typeof(Guid))
			{
				return GetRange(
					column,
					Utils.GuidToDecimal(Guid.Parse(Convert.ToString(startValue))),
					Utils.GuidToDecimal(Guid.Parse(Convert.ToString(endValue))));
			}

			return null;
		}
#endif

		/// <summary>
		/// Narrows a multi-column index one column at a time. The lower bound comes from startValue
		/// and the upper bound from endValue. The outer pair (start, end) is the result. The inner
		/// pair (middleStart, middleEnd) is the far edge of the matching run for the current
		/// column. Both arrays must hold at least as many items as the index has columns, or
		/// indexing them throws. A column whose DisplayType matches no branch is skipped and leaves
		/// the bounds as they were.
		/// </summary>
#if REPEATED_MEMBER
		public static Range GetRange(BaseIndex2 index, object[] startValue, object[] endValue)
		{
			//Inside each column, we need to check the overlaps between each pair of value.
			long start = -1;
			// -1 means "not found yet" for each of these positions. It is also passed to FindRange
			// as the prior bound for the first column.
			long middleStart = -1;
			long middleEnd = -1;
			long end = -1;

			for (int jI = 0; jI < index.Values.Columns.Length; jI++)
			{
				if (index.Values.Columns[jI].DisplayType == typeof(long))
				{
					long localStart = Convert.ToInt64(startValue[jI]);
					long localEnd = Convert.ToInt64(endValue[jI]);

					// Search again only when no lower bound exists yet, or when the previous
					// column left more than one row between start and middleStart. The previous
					// bounds are passed back in so the search stays inside that run.
					if ((start == -1) || (middleStart > start))
					{
						Utils.FindRange(localStart, localStart, index.Values.Columns[jI], out start, out middleStart, start, middleStart);
					}

					// Same rule for the upper bound: refine only while nothing has been found yet
					// or while the last column left a run wider than one row.
					if ((middleEnd == -1) || (end > middleEnd))
					{
						Utils.FindRange(localEnd, localEnd, index.Values.Columns[jI], out middleEnd, out end, middleEnd, end);
					}
				}
				else if (index.Values.Columns[jI].DisplayType == typeof(int))
				{
					int localStart = Convert.ToInt32(startValue[jI]);
					int localEnd = Convert.ToInt32(endValue[jI]);

					if ((start == -1) || (middleStart > start))
					{
						Utils.FindRange(localStart, localStart, index.Values.Columns[jI], out start, out middleStart, start, middleStart);
					}
					if ((middleEnd == -1) || (end > middleEnd))
					{
						Utils.FindRange(localEnd, localEnd, index.Values.Columns[jI], out middleEnd, out end, middleEnd, end);
					}
				}
				else if (index.Values.Columns[jI].DisplayType == typeof(short))
				{
					Int16 localStart = Convert.ToInt16(startValue[jI]);
					Int16 localEnd = Convert.ToInt16(endValue[jI]);

					if ((start == -1) || (middleStart > start))
					{
						Utils.FindRange(localStart, localStart, index.Values.Columns[jI], out start, out middleStart, start, middleStart);
					}
					if ((middleEnd == -1) || (end > middleEnd))
					{
						Utils.FindRange(localEnd, localEnd, index.Values.Columns[jI], out middleEnd, out end, middleEnd, end);
					}
				}
				else if (index.Values.Columns[jI].DisplayType == typeof(sbyte))
				{
					sbyte localStart = Convert.ToSByte(startValue[jI]);
					sbyte localEnd = Convert.ToSByte(endValue[jI]);

					if ((start == -1) || (middleStart > start))
					{
						Utils.FindRange(localStart, localStart, index.Values.Columns[jI], out start, out middleStart, start, middleStart);
					}
					if ((middleEnd == -1) || (end > middleEnd))
					{
						Utils.FindRange(localEnd, localEnd, index.Values.Columns[jI], out middleEnd, out end, middleEnd, end);
					}
				}
				else if (index.Values.Columns[jI].DisplayType == typeof(byte))
				{
					byte localStart = Convert.ToByte(startValue[jI]);
					byte localEnd = Convert.ToByte(endValue[jI]);

					if ((start == -1) || (middleStart > start))
					{
						Utils.FindRange(localStart, localStart, index.Values.Columns[jI], out start, out middleStart, start, middleStart);
					}
					if ((middleEnd == -1) || (end > middleEnd))
					{
						Utils.FindRange(localEnd, localEnd, index.Values.Columns[jI], out middleEnd, out end, middleEnd, end);
					}
				}
				else if (index.Values.Columns[jI].DisplayType == typeof(char))
				{
					char localStart = Convert.ToChar(startValue[jI]);
					char localEnd = Convert.ToChar(endValue[jI]);

					if ((start == -1) || (middleStart > start))
					{
						Utils.FindRange(localStart, localStart, index.Values.Columns[jI], out start, out middleStart, start, middleStart);
					}
					if ((middleEnd == -1) || (end > middleEnd))
					{
						Utils.FindRange(localEnd, localEnd, index.Values.Columns[jI], out middleEnd, out end, middleEnd, end);
					}
				}
				else if (index.Values.Columns[jI].DisplayType == typeof(double))
				{
					double localStart = Convert.ToDouble(startValue[jI]);
					double localEnd = Convert.ToDouble(endValue[jI]);

					if ((start == -1) || (middleStart > start))
					{
						Utils.FindRange(localStart, localStart, index.Values.Columns[jI], out start, out middleStart, start, middleStart);
					}
					if ((middleEnd == -1) || (end > middleEnd))
					{
						Utils.FindRange(localEnd, localEnd, index.Values.Columns[jI], out middleEnd, out end, middleEnd, end);
					}
				}
				else if (index.Values.Columns[jI].DisplayType == typeof(float))
				{
					float localStart = Convert.ToSingle(startValue[jI]);
					float localEnd = Convert.ToSingle(endValue[jI]);

					if ((start == -1) || (middleStart > start))
					{
						Utils.FindRange(localStart, localStart, index.Values.Columns[jI], out start, out middleStart, start, middleStart);
					}
					if ((middleEnd == -1) || (end > middleEnd))
					{
						Utils.FindRange(localEnd, localEnd, index.Values.Columns[jI], out middleEnd, out end, middleEnd, end);
					}
				}
				else if (index.Values.Columns[jI].DisplayType == typeof(decimal))
				{
					decimal localStart = Convert.ToDecimal(startValue[jI]);
					decimal localEnd = Convert.ToDecimal(endValue[jI]);

					if ((start == -1) || (middleStart > start))
					{
						Utils.FindRange(localStart, localStart, index.Values.Columns[jI], out start, out middleStart, start, middleStart);
					}
					if ((middleEnd == -1) || (end > middleEnd))
					{
						Utils.FindRange(localEnd, localEnd, index.Values.Columns[jI], out middleEnd, out end, middleEnd, end);
					}
				}
				else if (index.Values.Columns[jI].DisplayType == typeof(string))
				{
					string localStart = Convert.ToString(startValue[jI]);
					string localEnd = Convert.ToString(endValue[jI]);

					if ((start == -1) || (middleStart > start))
					{
						Utils.FindRange(localStart, localStart, index.Values.Columns[jI], out start, out middleStart, start, middleStart);
					}
					if ((middleEnd == -1) || (end > middleEnd))
					{
						Utils.FindRange(localEnd, localEnd, index.Values.Columns[jI], out middleEnd, out end, middleEnd, end);
					}
				}
				else if (index.Values.Columns[jI].DisplayType == typeof(bool))
				{
					// Bool columns are searched as sbyte values, like the single-column bool
					// branch.
					sbyte localStart = Convert.ToSByte(startValue[jI]);
					sbyte localEnd = Convert.ToSByte(endValue[jI]);

					if ((start == -1) || (middleStart > start))
					{
						Utils.FindRange(localStart, localStart, index.Values.Columns[jI], out start, out middleStart, start, middleStart);
					}
					if ((middleEnd == -1) || (end > middleEnd))
					{
						Utils.FindRange(localEnd, localEnd, index.Values.Columns[jI], out middleEnd, out end, middleEnd, end);
					}
				}
				else if (index.Values.Columns[jI].DisplayType == typeof(DateTime))
				{
					// Dates are compared by Ticks, so the search works on long values whose order
					// matches date order.
					DateTime localStart = Convert.ToDateTime(startValue[jI]);
					long longLocalStart = localStart.Ticks;
					long longLocalEnd = Convert.ToDateTime(endValue[jI]).Ticks;

					if ((start == -1) || (middleStart > start))
					{
						Utils.FindRange(longLocalStart, longLocalStart, index.Values.Columns[jI], out start, out middleStart, start, middleStart);
					}
					if ((middleEnd == -1) || (end > middleEnd))
					{
						Utils.FindRange(longLocalEnd, longLocalEnd, index.Values.Columns[jI], out middleEnd, out end, middleEnd, end);
					}
				}
				else if (index.Values.Columns[jI].DisplayType == typeof(Guid))
				{
					// The Guid values must be strings or objects whose ToString gives a form
					// Guid.Parse accepts. Otherwise a FormatException is thrown.
					decimal localStart = Utils.GuidToDecimal(Guid.Parse(Convert.ToString(startValue[jI])));
					decimal localEnd = Utils.GuidToDecimal(Guid.Parse(Convert.ToString(endValue[jI])));

					if ((start == -1) || (middleStart > start))
					{
						Utils.FindRange(localStart, localStart, index.Values.Columns[jI], out start, out middleStart, start, middleStart);
					}
					if ((middleEnd == -1) || (end > middleEnd))
					{
						Utils.FindRange(localEnd, localEnd, index.Values.Columns[jI], out middleEnd, out end, middleEnd, end);
					}
				}
			}

			// Only the outer bounds form the range. The middle positions serve only as carried
			// state between columns.
			Range queryRange = new Range(
				index,
				start,
				end);

			return queryRange;
		}
#endif

		#endregion

		#region data

		//-1 indicates it has not been assigned.
		private long _endPosition = -1;

		private long _startPosition;

		private BaseIndex _index;
		private BaseIndex2 _index2;

		#endregion

		#region Non public

		internal string _name;

		#endregion Non public
	}
}
