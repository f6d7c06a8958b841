/*
 * Range holds an inclusive pair of long positions, optionally tied to a BaseIndex or BaseIndex2,
 * and caches a display name of the form "prefix[start..end]". The name is rebuilt whenever a
 * position or index changes, and Parse reads that text back. The static GetRange overloads turn
 * value bounds into positions. Each one converts its value type (bool to byte, DateTime to ticks,
 * Guid to decimal through Utils.GuidToDecimal) and ends in Utils.FindRange against an index's
 * Values or a Column. The object-typed overloads dispatch on the column's DisplayType, and the
 * BaseIndex2 overload resolves a composite key one column at a time.
 */
using C1.DataEngine.ExcelAddIn;
using System;
using System.Text.RegularExpressions;

namespace C1.DataEngine
{
    internal class Range
    {
        private long _startPosition;
        /// <summary>
        /// Defaults to -1, so a Range made with the parameterless constructor has start 0 and end
        /// -1; IsEmpty is then true and Length is 0.
        /// </summary>
        private long _endPosition = -1;
        private BaseIndex _index;
        private BaseIndex2 _index2;
        /// <summary>
        /// Cached text returned by ToString. RefreshName rewrites it after each constructor and
        /// property change; the Name setter replaces it directly.
        /// </summary>
        private string _name;
        /// <summary>
        /// Group 1 greedily takes everything before the last "[digits..digits]" block, and groups 2
        /// and 3 accept digits only, so a negative bound such as -1 never matches. Example:
        /// "Sales[3..10]" gives "Sales", "3" and "10".
        /// </summary>
        private static Regex regex = new Regex(@"(.*)\[(\d+)\.\.(\d+)\]");

        public Range() { }

        /// <summary>
        /// With no index attached, RefreshName produces an empty prefix, e.g. 3 and 10 give
        /// "[3..10]".
        /// </summary>
        public Range(long startPosition, long endPosition)
        {
            _startPosition = startPosition;
            _endPosition = endPosition;

            RefreshName();
        }

        /// <summary>
        /// The chained constructor already built the name with an empty prefix; refreshing again
        /// after _index is set puts the index's name in front.
        /// </summary>
        public Range(BaseIndex index, long startPosition, long endPosition)
            : this(startPosition, endPosition)
        {
            _index = index;

            RefreshName();
        }

        /// <summary>
        /// Same as the BaseIndex constructor, but the prefix comes from the BaseIndex2 name.
        /// </summary>
        public Range(BaseIndex2 index, long startPosition, long endPosition)
            : this(startPosition, endPosition)
        {
            _index2 = index;

            RefreshName();
        }

        /// <summary>
        /// Each setter below calls RefreshName, so the cached name follows the current index and
        /// positions.
        /// </summary>
        public BaseIndex Index
        {
            get { return _index; }
            set
            {
                _index = value;

                RefreshName();
            }
        }

        public BaseIndex2 Index2
        {
            get { return _index2; }
            set
            {
                _index2 = value;

                RefreshName();
            }
        }

        /// <summary>
        /// Changing either position does not reorder them; a start above the end simply makes the
        /// range empty.
        /// </summary>
        public long StartPosition
        {
            get { return _startPosition; }
            set
            {
                _startPosition = value;

                RefreshName();
            }
        }

        public long EndPosition
        {
            get { return _endPosition; }
            set
            {
                _endPosition = value;

                RefreshName();
            }
        }

        /// <summary>
        /// Both ends count: start 3 and end 10 give 8. Start 0 and end -1 give 0, and a larger gap
        /// below the start gives a negative value.
        /// </summary>
        public long Length
        {
            get
            {
                return EndPosition - StartPosition + 1;
            }
        }

        /// <summary>
        /// The setter stores the text verbatim with no formatting. A Range from Parse keeps only
        /// the prefix here until a later position or index change calls RefreshName, which drops
        /// that prefix because no index is attached.
        /// </summary>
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

        /// <summary>
        /// True only when the end lies strictly below the start; equal positions form a one-row
        /// range.
        /// </summary>
        public bool IsEmpty
        {
            get 
            {
                return EndPosition < StartPosition;
            }
        }

        /// <summary>
        /// Returns null for null or empty text and for text the regex does not match. Numbers are
        /// read as int, so a bound too large for int fails TryParse and becomes 0.
        /// </summary>
        public static Range Parse(string properties)
        {
            if (string.IsNullOrEmpty(properties))
                return null;

            Range range = null;

            Match match = regex.Match(properties);
            // A successful match of this pattern always has four groups: the whole match plus the
            // three captures.
            if (match.Success && match.Groups.Count == 4)
            {
                int start = -1;
                int end = -1;

                int.TryParse(match.Groups[2].Value, out start);
                int.TryParse(match.Groups[3].Value, out end);

                range = new Range(start, end);
                // Only the prefix is stored, so ToString on the parsed "Sales[3..10]" returns
                // "Sales", not the original text.
                range.Name = match.Groups[1].Value;
            }

            return range;
        }

        public override string ToString()
        {
            return _name;
        }

        /// <summary>
        /// The BaseIndex name wins if both indexes are set, then the BaseIndex2 name, else an empty
        /// prefix. Example: an index named "Region" with positions 5 and 9 gives "Region[5..9]".
        /// </summary>
        void RefreshName()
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

        /// <summary>
        /// Convert.ToByte maps false to 0 and true to 1, so true..true searches the byte values
        /// 1..1.
        /// </summary>
        public static Range GetRange(BaseIndex index, bool startValue, bool endValue)
        {
            return GetRange(index, Convert.ToByte(startValue), Convert.ToByte(endValue));
        }

        public static Range GetRange(Column column, bool startValue, bool endValue)
        {
            return GetRange(column, Convert.ToByte(startValue), Convert.ToByte(endValue));
        }

        /// <summary>
        /// Dates are compared by their Ticks, using the long overload.
        /// </summary>
        public static Range GetRange(BaseIndex index, DateTime startValue, DateTime endValue)
        {
            return GetRange(index, startValue.Ticks, endValue.Ticks);
        }

        public static Range GetRange(Column column, DateTime startValue, DateTime endValue)
        {
            return GetRange(column, startValue.Ticks, endValue.Ticks);
        }

        /// <summary>
        /// Guids are turned into decimals by Utils.GuidToDecimal and searched through the decimal
        /// overload.
        /// </summary>
        public static Range GetRange(BaseIndex index, Guid startValue, Guid endValue)
        {
            return GetRange(index, Utils.GuidToDecimal(startValue), Utils.GuidToDecimal(endValue));
        }

        public static Range GetRange(Column column, Guid startValue, Guid endValue)
        {
            return GetRange(column, Utils.GuidToDecimal(startValue), Utils.GuidToDecimal(endValue));
        }


        /// <summary>
        /// The index source must be a StringColumn; otherwise sc is null and the Unique check
        /// throws. For non-unique columns the strings are searched directly in index.Values.
        /// </summary>
        public static Range GetRange(BaseIndex index, string startValue, string endValue)
        {
            StringColumn sc = index.Values.Source as StringColumn;

            if (!sc.Unique)
            {
                long start;
                long end; 
                Utils.FindRange(startValue, endValue, index.Values, out start, out end);
                Range range = new Range(index, start, end);
                return range;
            }

            // For a unique column, Find turns each string into a long. Those longs then go to the
            // long overload as value bounds, so a second FindRange runs on index.Values.
            long startPosition = sc.Find(startValue);
            long endPosition = sc.Find(endValue);
            return GetRange(index, startPosition, endPosition);
        }

        /// <summary>
        /// Same two paths as the index version, but the result carries no index, so its name has an
        /// empty prefix.
        /// </summary>
        public static Range GetRange(Column column, string startValue, string endValue)
        {
            StringColumn sc = column.Source as StringColumn;
            if (!sc.Unique)
            {
                long start;
                long end;
                Utils.FindRange(startValue, endValue, column, out start, out end);
                Range range = new Range(start, end);
                return range;
            }

            long startPosition = sc.Find(startValue);
            long endPosition = sc.Find(endValue);

            return GetRange(column, startPosition, endPosition);
        }

        /// <summary>
        /// Every typed index overload follows this shape: FindRange maps the value bounds to
        /// positions in index.Values, and the Range keeps the index so its name uses that index's
        /// prefix.
        /// </summary>
        public static Range GetRange(BaseIndex index, long startValue, long endValue)
        {
            long start;
            long end; 
            Utils.FindRange(startValue, endValue, index.Values, out start, out end);
            Range range = new Range(index, start, end);
            return range;
        }

        /// <summary>
        /// Every typed column overload follows this shape, but no index is attached, so the name is
        /// just "[start..end]".
        /// </summary>
        public static Range GetRange(Column column, long startValue, long endValue)
        {
            long start;
            long end;
            Utils.FindRange(startValue, endValue, column, out start, out end);
            Range range = new Range(start, end);
            return range;
        }

        /// <summary>
        /// Same pattern as the long overloads, with int bounds passed straight to FindRange.
        /// </summary>
        public static Range GetRange(BaseIndex index, int startValue, int endValue)
        {
            long start;
            long end; 
            Utils.FindRange(startValue, endValue, index.Values, out start, out end);
            Range range = new Range(index, start, end);
            return range;
        }

        public static Range GetRange(Column column, int startValue, int endValue)
        {
            long start;
            long end;
            Utils.FindRange(startValue, endValue, column, out start, out end);
            Range range = new Range(start, end);
            return range;
        }

        /// <summary>
        /// Same pattern with short bounds.
        /// </summary>
        public static Range GetRange(BaseIndex index, short startValue, short endValue)
        {
            long start;
            long end; 
            Utils.FindRange(startValue, endValue, index.Values, out start, out end);
            Range range = new Range(index, start, end);
            return range;
        }

        public static Range GetRange(Column column, short startValue, short endValue)
        {
            long start;
            long end;
            Utils.FindRange(startValue, endValue, column, out start, out end);
            Range range = new Range(start, end);
            return range;
        }

        /// <summary>
        /// Same pattern with byte bounds; the bool overloads also end here after their 0 or 1
        /// conversion.
        /// </summary>
        public static Range GetRange(BaseIndex index, byte startValue, byte endValue)
        {
            long start;
            long end; 
            Utils.FindRange(startValue, endValue, index.Values, out start, out end);
            Range range = new Range(index, start, end);
            return range;
        }

        public static Range GetRange(Column column, byte startValue, byte endValue)
        {
            long start;
            long end;
            Utils.FindRange(startValue, endValue, column, out start, out end);
            Range range = new Range(start, end);
            return range;
        }

        /// <summary>
        /// Same pattern with char bounds.
        /// </summary>
        public static Range GetRange(BaseIndex index, char startValue, char endValue)
        {
            long start;
            long end; 
            Utils.FindRange(startValue, endValue, index.Values, out start, out end);
            Range range = new Range(index, start, end);
            return range;
        }

        public static Range GetRange(Column column, char startValue, char endValue)
        {
            long start;
            long end;
            Utils.FindRange(startValue, endValue, column, out start, out end);
            Range range = new Range(start, end);
            return range;
        }

        /// <summary>
        /// Same pattern with double bounds, and with float bounds in the next pair.
        /// </summary>
        public static Range GetRange(BaseIndex index, double startValue, double endValue)
        {
            long start;
            long end; 
            Utils.FindRange(startValue, endValue, index.Values, out start, out end);
            Range range = new Range(index, start, end);
            return range;
        }

        public static Range GetRange(Column column, double startValue, double endValue)
        {
            long start;
            long end;
            Utils.FindRange(startValue, endValue, column, out start, out end);
            Range range = new Range(start, end);
            return range;
        }

        public static Range GetRange(BaseIndex index, float startValue, float endValue)
        {
            long start;
            long end; 
            Utils.FindRange(startValue, endValue, index.Values, out start, out end);
            Range range = new Range(index, start, end);
            return range;
        }

        public static Range GetRange(Column column, float startValue, float endValue)
        {
            long start;
            long end;
            Utils.FindRange(startValue, endValue, column, out start, out end);
            Range range = new Range(start, end);
            return range;
        }

        /// <summary>
        /// Same pattern with decimal bounds; the Guid overloads end here after GuidToDecimal.
        /// </summary>
        public static Range GetRange(BaseIndex index, decimal startValue, decimal endValue)
        {
            long start;
            long end; 
            Utils.FindRange(startValue, endValue, index.Values, out start, out end);
            Range range = new Range(index, start, end);
            return range;
        }

        public static Range GetRange(Column column, decimal startValue, decimal endValue)
        {
            long start;
            long end;
            Utils.FindRange(startValue, endValue, column, out start, out end);
            Range range = new Range(start, end);
            return range;
        }

        /// <summary>
        /// Passes index.Values to the column overload, so the result has no index attached and its
        /// name carries no index prefix.
        /// </summary>
        public static Range GetRange(BaseIndex index, object startValue, object endValue)
        {
            return GetRange(index.Values, startValue, endValue);
        }

        /// <summary>
        /// Chooses an overload by DisplayType and converts both bounds with Convert, which throws
        /// for values it cannot convert. Boolean goes through byte, DateTime through ticks, and
        /// Guid is parsed from the bound's string form before GuidToDecimal.
        /// </summary>
        public static Range GetRange(Column column, object startValue, object endValue)
        {
            if (column.DisplayType == typeof(Int64))
                return GetRange(column, Convert.ToInt64(startValue), Convert.ToInt64(endValue));
            else if (column.DisplayType == typeof(Int32))
                return GetRange(column, Convert.ToInt32(startValue), Convert.ToInt32(endValue));
            else if (column.DisplayType == typeof(Int16))
                return GetRange(column, Convert.ToInt16(startValue), Convert.ToInt16(endValue));
            else if (column.DisplayType == typeof(Byte))
                return GetRange(column, Convert.ToByte(startValue), Convert.ToByte(endValue));
            else if (column.DisplayType == typeof(Char))
                return GetRange(column, Convert.ToChar(startValue), Convert.ToChar(endValue));
            else if (column.DisplayType == typeof(Double))
                return GetRange(column, Convert.ToDouble(startValue), Convert.ToDouble(endValue));
            else if (column.DisplayType == typeof(Single))
                return GetRange(column, Convert.ToSingle(startValue), Convert.ToSingle(endValue));
            else if (column.DisplayType == typeof(Decimal))
                return GetRange(column, Convert.ToDecimal(startValue), Convert.ToDecimal(endValue));
            else if (column.DisplayType == typeof(string))
                return GetRange(column, Convert.ToString(startValue), Convert.ToString(endValue));
            else if (column.DisplayType == typeof(Boolean))
                return GetRange(column, Convert.ToByte(startValue), Convert.ToByte(endValue));
            else if (column.DisplayType == typeof(DateTime))
                return GetRange(column, Convert.ToDateTime(startValue).Ticks, Convert.ToDateTime(endValue).Ticks);
            else if (column.DisplayType == typeof(Guid))
                return GetRange(column, Utils.GuidToDecimal(Guid.Parse(Convert.ToString(startValue))), Utils.GuidToDecimal(Guid.Parse(Convert.ToString(endValue))));

            // Reached for any DisplayType not listed above; callers receive null rather than a
            // Range.
            return null;
        }

        /// <summary>
        /// Resolves a multi-column key column by column. The start key is tracked in start/end and
        /// the end key in startPosition/endPosition. Each column does a point lookup (s..s or e..e)
        /// and passes the pair found so far as the extra FindRange arguments. Both arrays need at
        /// least as many items as index.Values.Columns.
        /// </summary>
        public static Range GetRange(BaseIndex2 index, object[] startValue, object[] endValue)
        {
            // -1 marks a pair not yet searched, so the first column always runs its lookups and
            // receives -1, -1 as the prior pair.
            long start = -1;
            long end = -1;
            long startPosition = -1;
            long endPosition = -1;

            // Columns whose DisplayType matches no branch are skipped without changing either
            // pair.
            for (int i = 0; i < index.Values.Columns.Length; i++)
            {
                if (index.Values.Columns[i].DisplayType == typeof(Int64))
                {
                    Int64 s = Convert.ToInt64(startValue[i]);
                    Int64 e = Convert.ToInt64(endValue[i]);

                    // After the first column, the start-key lookup runs only while its pair still
                    // spans more than one position. Example: if the first column leaves start 4
                    // and end 4, later columns do not search the start key again.
                    if (start == -1 || end > start)
                        Utils.FindRange(s, s, index.Values.Columns[i], out start, out end, start, end);

                    // The same rule applies on its own to the end-key pair, so one key can stop
                    // narrowing while the other continues.
                    if (startPosition == -1 || endPosition > startPosition)
                        Utils.FindRange(e, e, index.Values.Columns[i], out startPosition, out endPosition, startPosition, endPosition);
                }
                else if (index.Values.Columns[i].DisplayType == typeof(Int32))
                {
                    Int32 s = Convert.ToInt32(startValue[i]);
                    Int32 e = Convert.ToInt32(endValue[i]);

                    if (start == -1 || end > start)
                        Utils.FindRange(s, s, index.Values.Columns[i], out start, out end, start, end);

                    if (startPosition == -1 || endPosition > startPosition)
                        Utils.FindRange(e, e, index.Values.Columns[i], out startPosition, out endPosition, startPosition, endPosition);
                }
                else if (index.Values.Columns[i].DisplayType == typeof(Int16))
                {
                    Int16 s = Convert.ToInt16(startValue[i]);
                    Int16 e = Convert.ToInt16(endValue[i]);

                    if (start == -1 || end > start)
                        Utils.FindRange(s, s, index.Values.Columns[i], out start, out end, start, end);

                    if (startPosition == -1 || endPosition > startPosition)
                        Utils.FindRange(e, e, index.Values.Columns[i], out startPosition, out endPosition, startPosition, endPosition);
                }
                else if (index.Values.Columns[i].DisplayType == typeof(Byte))
                {
                    Byte s = Convert.ToByte(startValue[i]);
                    Byte e = Convert.ToByte(endValue[i]);

                    if (start == -1 || end > start)
                        Utils.FindRange(s, s, index.Values.Columns[i], out start, out end, start, end);

                    if (startPosition == -1 || endPosition > startPosition)
                        Utils.FindRange(e, e, index.Values.Columns[i], out startPosition, out endPosition, startPosition, endPosition);
                }
                else if (index.Values.Columns[i].DisplayType == typeof(Char))
                {
                    Char s = Convert.ToChar(startValue[i]);
                    Char e = Convert.ToChar(endValue[i]);

                    if (start == -1 || end > start)
                        Utils.FindRange(s, s, index.Values.Columns[i], out start, out end, start, end);

                    if (startPosition == -1 || endPosition > startPosition)
                        Utils.FindRange(e, e, index.Values.Columns[i], out startPosition, out endPosition, startPosition, endPosition);
                }
                else if (index.Values.Columns[i].DisplayType == typeof(Double))
                {
                    Double s = Convert.ToDouble(startValue[i]);
                    Double e = Convert.ToDouble(endValue[i]);

                    if (start == -1 || end > start)
                        Utils.FindRange(s, s, index.Values.Columns[i], out start, out end, start, end);

                    if (startPosition == -1 || endPosition > startPosition)
                        Utils.FindRange(e, e, index.Values.Columns[i], out startPosition, out endPosition, startPosition, endPosition);
                }
                else if (index.Values.Columns[i].DisplayType == typeof(Single))
                {
                    Single s = Convert.ToSingle(startValue[i]);
                    Single e = Convert.ToSingle(endValue[i]);

                    if (start == -1 || end > start)
                        Utils.FindRange(s, s, index.Values.Columns[i], out start, out end, start, end);

                    if (startPosition == -1 || endPosition > startPosition)
                        Utils.FindRange(e, e, index.Values.Columns[i], out startPosition, out endPosition, startPosition, endPosition);
                }
                else if (index.Values.Columns[i].DisplayType == typeof(Decimal))
                {
                    Decimal s = Convert.ToDecimal(startValue[i]);
                    Decimal e = Convert.ToDecimal(endValue[i]);

                    if (start == -1 || end > start)
                        Utils.FindRange(s, s, index.Values.Columns[i], out start, out end, start, end);

                    if (startPosition == -1 || endPosition > startPosition)
                        Utils.FindRange(e, e, index.Values.Columns[i], out startPosition, out endPosition, startPosition, endPosition);
                }
                else if (index.Values.Columns[i].DisplayType == typeof(string))
                {
                    string s = Convert.ToString(startValue[i]);
                    string e = Convert.ToString(endValue[i]);

                    if (start == -1 || end > start)
                        Utils.FindRange(s, s, index.Values.Columns[i], out start, out end, start, end);

                    if (startPosition == -1 || endPosition > startPosition)
                        Utils.FindRange(e, e, index.Values.Columns[i], out startPosition, out endPosition, startPosition, endPosition);
                }
                else if (index.Values.Columns[i].DisplayType == typeof(Boolean))
                {
                    // Boolean key parts go through Convert.ToByte, matching the 0 or 1 encoding
                    // used by the single-column overloads.
                    Byte s = Convert.ToByte(startValue[i]);
                    Byte e = Convert.ToByte(endValue[i]);

                    if (start == -1 || end > start)
                        Utils.FindRange(s, s, index.Values.Columns[i], out start, out end, start, end);

                    if (startPosition == -1 || endPosition > startPosition)
                        Utils.FindRange(e, e, index.Values.Columns[i], out startPosition, out endPosition, startPosition, endPosition);
                }
                else if (index.Values.Columns[i].DisplayType == typeof(DateTime))
                {
                    // DateTime key parts are searched by Ticks, as in the single-column overloads.
                    DateTime dt = Convert.ToDateTime(startValue[i]);
                    Int64 s = dt.Ticks;
                    Int64 e = Convert.ToDateTime(endValue[i]).Ticks;

                    if (start == -1 || end > start)
                        Utils.FindRange(s, s, index.Values.Columns[i], out start, out end, start, end);

                    if (startPosition == -1 || endPosition > startPosition)
                        Utils.FindRange(e, e, index.Values.Columns[i], out startPosition, out endPosition, startPosition, endPosition);
                }
                else if (index.Values.Columns[i].DisplayType == typeof(Guid))
                {
                    // Guid key parts are parsed from their string form, so each bound must format
                    // as a Guid string or Guid.Parse throws.
                    Guid guid = Guid.Parse(Convert.ToString(startValue[i]));
                    decimal s = Utils.GuidToDecimal(guid);
                    decimal e = Utils.GuidToDecimal(Guid.Parse(Convert.ToString(endValue[i])));

                    if (start == -1 || end > start)
                        Utils.FindRange(s, s, index.Values.Columns[i], out start, out end, start, end);

                    if (startPosition == -1 || endPosition > startPosition)
                        Utils.FindRange(e, e, index.Values.Columns[i], out startPosition, out endPosition, startPosition, endPosition);
                }
            }

            // Takes the first position from the start-key search and the last position from the
            // end-key search; end and startPosition are discarded. If no column matched any
            // branch, both stay -1, so the Range is -1..-1 with Length 1 and IsEmpty false.
            Range range = new Range(index, start, endPosition);

            return range;
        }
    }
}
