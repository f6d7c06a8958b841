/*
 * Describes a span of row positions, from a start position to an end position inclusive, taken
 * over an index, a two-level index or a plain column, and names it in the form "name[start..end]".
 * RefreshName rebuilds that name after each constructor and each position or index setter. Parse
 * reads the same text form back into positions and a name. The static GetRange overloads turn a
 * pair of start and end values into positions through Utils.FindRange: typed overloads convert
 * bool, DateTime and Guid first, object overloads choose a type from DisplayType, and the array
 * overload walks a two-level index column by column, carrying positions from each column to the
 * next.
 */
using System;
using System.Text.RegularExpressions;

namespace C1.DataEngine
{
    internal partial class Range
    {
        #region Constructors

        /// <summary>
        /// Runs once, before Range is first used, so every Parse call shares one compiled pattern
        /// and no instance needs its own.
        /// </summary>
        static Range()
        {
            // Group 1 is greedy, so for "a[1..2]b[3..4]" it captures "a[1..2]b" with 3 and 4. The
            // match is not anchored, so text after the closing bracket is ignored. Only plain
            // digit runs match, so "x[-1..5]" has no match and Parse returns null.
            regex = new Regex("(.*)\\[(\\d+)\\.\\.(\\d+)\\]");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Range"/> class.
        /// </summary>
        public Range()
        {
            // RefreshName is not called here, so Name keeps whatever the field already holds until
            // a setter runs. An end of -1 makes IsEmpty true whenever the start position is 0 or
            // more.
            _endPosition = -1;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Range"/> class.
        /// </summary>
        /// <param name="startPosition">The start position.</param>
        /// <param name="endPosition">The end position.</param>
        public Range(long startPosition, long endPosition)
        {
            _endPosition = -1;

            // Both fields are written before RefreshName so the name shows the final pair. For
            // example, (3, 16) gives the name "[3..16]", because no index is attached yet.
            _startPosition = startPosition;
            _endPosition = endPosition;
            RefreshName();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Range"/> class.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="startPosition">The start position.</param>
        /// <param name="endPosition">The end position.</param>
        public Range(BaseIndex index, long startPosition, long endPosition)
            : this(startPosition, endPosition)
        {
            // The chained constructor has already built the name with no prefix. Calling
            // RefreshName again after storing the index puts the index name in front, so an index
            // named "age" with 3 and 16 gives "age[3..16]".
            _index = index;
            RefreshName();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Range"/> class.
        /// </summary>
        /// <param name="index">The index2.</param>
        /// <param name="startPosition">The start position.</param>
        /// <param name="endPosition">The end position.</param>
        public Range(BaseIndex2 index, long startPosition, long endPosition)
            : this(startPosition, endPosition)
        {
            // Same two-step naming as the BaseIndex constructor. RefreshName checks Index first,
            // and this constructor never sets it, so the BaseIndex2 name is the one used.
            _index2 = index;
            RefreshName();
        }

        #endregion

        #region Object Model

        /// <summary>
        /// Index which is used by this range instance. <br/>
        /// This field can be set to NULL
        /// </summary>
        public BaseIndex Index
        {
            get
            {
                return _index;
            }
            // Setting this to null is allowed. RefreshName then falls back to Index2's name, or to
            // an empty prefix if Index2 is also null.
            set
            {
                _index = value;
                RefreshName();
            }
        }

        /// <summary>
        /// Index which is used by this range instance. <br/>
        /// This field can be set to NULL
        /// </summary>
        public BaseIndex2 Index2
        {
            get
            {
                return _index2;
            }
            set
            {
                // Index takes priority in RefreshName, so assigning Index2 changes the name only
                // while Index is null.
                _index2 = value;
                RefreshName();
            }
        }

        /// <summary>
        /// Start position
        /// </summary>
        public long StartPosition
        {
            get
            {
                return _startPosition;
            }
            // Each position setter re-runs RefreshName, which replaces any name stored through
            // Name. For example, after Parse("mix[3..16]") the name is "mix"; setting
            // StartPosition to 4 then gives "[4..16]", because no index is attached to supply a
            // prefix.
            set
            {
                _startPosition = value;
                RefreshName();
            }
        }

        /// <summary>
        /// End position
        /// </summary>
        public long EndPosition
        {
            get
            {
                return _endPosition;
            }
            // Nothing checks the new end against the start. Setting it below the start makes
            // IsEmpty true and Length zero or less.
            set
            {
                _endPosition = value;
                RefreshName();
            }
        }

        /// <summary>
        /// Returns negative value if range is empty
        /// </summary>
        public long Length
        {
            get
            {
                // Both ends are inclusive: 3..16 gives 14. An empty range of 5..4 gives 0 and 5..3
                // gives -1, so an empty range can report 0 as well as a negative value.
                return _endPosition - _startPosition + 1;
            }
        }

        /// <summary>
        /// Returns name of the range
        /// </summary>
        internal string Name
        {
            get
            {
                return _name;
            }
            // Stores the text as given, without RefreshName. Parse relies on this to keep the
            // parsed prefix. Any later change to a position or an index overwrites it with the
            // built form.
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Returns TRUE if the end position is before the start position, FALSE otherwise
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // 5..4 is empty, but 5..5 is not: it covers exactly one row.
                return _endPosition < _startPosition;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Parses range from the string representation of the range. <br/>
        /// Example: mix_count_age[3..16]
        /// </summary>
        /// <param name="properties">Text that represents the range</param>
        /// <returns>Parsed range, or null if the text does not match</returns>
        public static Range Parse(string properties)
        {
            // Returns before the regex runs, because Regex.Match throws on a null input.
            if (String.IsNullOrEmpty(properties))
            {
                return null;
            }

            Range result = null;

            Match match = regex.Match(properties);

            // On a successful match Groups.Count counts the whole match plus the three captures.
            if (match.Success && match.Groups.Count == 4)
            {
                // -1 is the starting value, but a failed TryParse writes 0 into its out argument,
                // so -1 never reaches the constructor.
                int startPosition = -1;
                int endPosition = -1;

                // A digit run too large for Int32 fails to parse and leaves 0. For example,
                // "x[3..99999999999]" yields start 3 and end 0, which is an empty range.
                Int32.TryParse(match.Groups[2].Value, out startPosition);
                Int32.TryParse(match.Groups[3].Value, out endPosition);

                // The constructor first builds "[3..16]". The next line replaces that with group 1
                // alone, so after Parse("mix_count_age[3..16]") Name and ToString return
                // "mix_count_age", not the bracketed form.
                result = new Range(startPosition, endPosition);
                result.Name = match.Groups[1].Value;
            }
            // Null means the text had no "[digits..digits]" part. No index is attached to a parsed
            // range.
            return result;
        }

        #endregion

        #region Object Overrides

        /// <summary>
        /// Returns ranges signature. It can be used to distinguish ranges from each other.
        /// </summary>
        /// <returns>Text string which represents signature of the range</returns>
        public override string ToString()
        {
            // Returns the stored name as it was last written: either the built
            // "prefix[start..end]" form or a prefix stored by Parse or Name. Parameterless
            // construction leaves it unbuilt until a setter runs.
            return _name;
        }

        #endregion

        #region Range implementation methods

        /// <summary>
        /// Index wins over Index2 when both are set, and an empty prefix is used when neither is.
        /// The result is always followed by the bracketed positions.
        /// </summary>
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

            // For example, an index named "age" with positions 3 and 16 gives "age[3..16]"; no
            // index gives "[3..16]"; the defaults of the parameterless constructor followed by one
            // setter give "[0..-1]" if the start is 0.
            _name = String.Format("{0}[{1}..{2}]", _name, _startPosition, _endPosition);
        }

        #endregion

        #region Static GetRange methods

        /// <summary>
        /// Convert.ToByte maps false to 0 and true to 1, so the byte overload searches the index
        /// for those values. For example, (false, true) looks up 0 through 1.
        /// </summary>
        public static Range GetRange(BaseIndex index, bool startValue, bool endValue)
        {
            return GetRange(index, Convert.ToByte(startValue), Convert.ToByte(endValue));
        }

        /// <summary>
        /// Same bool-to-byte mapping as the index version, but the search runs over the column, and
        /// the result has no index attached.
        /// </summary>
        public static Range GetRange(ColumnImpl column, bool startValue, bool endValue)
        {
            return GetRange(column, Convert.ToByte(startValue), Convert.ToByte(endValue));
        }

        /// <summary>
        /// Ticks turns each DateTime into a long count of 100-nanosecond intervals, and the long
        /// overload does the search. Kind is not part of Ticks, so two values that differ only in
        /// Kind look the same here.
        /// </summary>
        public static Range GetRange(BaseIndex index, DateTime startValue, DateTime endValue)
        {
            return GetRange(index, startValue.Ticks, endValue.Ticks);
        }

        /// <summary>
        /// Column form of the DateTime lookup. The result carries positions only and is named
        /// "[start..end]".
        /// </summary>
        public static Range GetRange(ColumnImpl column, DateTime startValue, DateTime endValue)
        {
            return GetRange(column, startValue.Ticks, endValue.Ticks);
        }

        /// <summary>
        /// Utils.GuidToDecimal turns each Guid into a decimal, and the decimal overload performs
        /// the search on the index's Values.
        /// </summary>
        public static Range GetRange(BaseIndex index, Guid startValue, Guid endValue)
        {
            return GetRange(index, Utils.GuidToDecimal(startValue), Utils.GuidToDecimal(endValue));
        }

        /// <summary>
        /// Column form of the Guid lookup, reusing the decimal column overload.
        /// </summary>
        public static Range GetRange(ColumnImpl column, Guid startValue, Guid endValue)
        {
            return GetRange(column, Utils.GuidToDecimal(startValue), Utils.GuidToDecimal(endValue));
        }

        /// <summary>
        /// Every index overload searches index.Values and then attaches the index, so the range
        /// name starts with the index name. A null index throws when Values is read.
        /// </summary>
        public static Range GetRange(BaseIndex index, string startValue, string endValue)
        {
            long startPosition;
            long endPosition;
            // Utils.FindRange writes the two positions through its out arguments. Those positions
            // become the range as returned, with no further checks here.
            Utils.FindRange(startValue, endValue, index.Values, out startPosition, out endPosition, -1, -1);
            return new Range(index, startPosition, endPosition);
        }

        /// <summary>
        /// Returns positions of the range comprising of two values (start and end values)
        /// </summary>
        /// <param name="column"></param>
        /// <param name="startValue"></param>
        /// <param name="endValue"></param>
        /// <returns>Instance of the Range objects initialized with a range based on passed values</returns>
        public static Range GetRange(ColumnImpl column, string startValue, string endValue)
        {
            // Column overloads search the column itself and return a range with no index. Callers
            // get positions only, and the name has no prefix, such as "[2..9]".
            long startPosition;
            long endPosition;
            Utils.FindRange(startValue, endValue, column, out startPosition, out endPosition, -1, -1);
            return new Range(startPosition, endPosition);
        }

        /// <summary>
        /// The DateTime and object overloads with a DateTime DisplayType end up here with tick
        /// counts.
        /// </summary>
        public static Range GetRange(BaseIndex index, long startValue, long endValue)
        {
            long startPosition;
            long endPosition;
            Utils.FindRange(startValue, endValue, index.Values, out startPosition, out endPosition, -1, -1);
            return new Range(index, startPosition, endPosition);
        }

        /// <summary>
        /// Returns positions of the range comprising of two values (start and end values)
        /// </summary>
        /// <param name="column"></param>
        /// <param name="startValue"></param>
        /// <param name="endValue"></param>
        /// <returns>Instance of the Range objects initialized with a range based on passed values</returns>
        public static Range GetRange(ColumnImpl column, long startValue, long endValue)
        {
            // The column DateTime overload and the column object branches for Int64 and DateTime
            // reach this method.
            long startPosition;
            long endPosition;
            Utils.FindRange(startValue, endValue, column, out startPosition, out endPosition, -1, -1);
            return new Range(startPosition, endPosition);
        }

        /// <summary>
        /// Int32 lookup over the index's Values. The pattern is the same as the other typed index
        /// overloads: search, then wrap with the index.
        /// </summary>
        public static Range GetRange(BaseIndex index, int startValue, int endValue)
        {
            long startPosition;
            long endPosition;
            Utils.FindRange(startValue, endValue, index.Values, out startPosition, out endPosition, -1, -1);
            return new Range(index, startPosition, endPosition);
        }

        /// <summary>
        /// Returns positions of the range comprising of two values (start and end values)
        /// </summary>
        /// <param name="column"></param>
        /// <param name="startValue"></param>
        /// <param name="endValue"></param>
        /// <returns>Instance of the Range objects initialized with a range based on passed values</returns>
        public static Range GetRange(ColumnImpl column, int startValue, int endValue)
        {
            // Int32 lookup over the column, returning bare positions.
            long startPosition;
            long endPosition;
            Utils.FindRange(startValue, endValue, column, out startPosition, out endPosition, -1, -1);
            return new Range(startPosition, endPosition);
        }

        /// <summary>
        /// Int16 lookup over the index's Values. Only the element type differs from the Int32 form.
        /// </summary>
        public static Range GetRange(BaseIndex index, short startValue, short endValue)
        {
            long startPosition;
            long endPosition;
            Utils.FindRange(startValue, endValue, index.Values, out startPosition, out endPosition, -1, -1);
            return new Range(index, startPosition, endPosition);
        }

        /// <summary>
        /// Returns positions of the range comprising of two values (start and end values)
        /// </summary>
        /// <param name="column"></param>
        /// <param name="startValue"></param>
        /// <param name="endValue"></param>
        /// <returns>Instance of the Range objects initialized with a range based on passed values</returns>
        public static Range GetRange(ColumnImpl column, short startValue, short endValue)
        {
            // Int16 lookup over the column.
            long startPosition;
            long endPosition;
            Utils.FindRange(startValue, endValue, column, out startPosition, out endPosition, -1, -1);
            return new Range(startPosition, endPosition);
        }

        /// <summary>
        /// The object overloads route Boolean keys here after converting them to SByte.
        /// </summary>
        public static Range GetRange(BaseIndex index, sbyte startValue, sbyte endValue)
        {
            long startPosition;
            long endPosition;
            Utils.FindRange(startValue, endValue, index.Values, out startPosition, out endPosition, -1, -1);
            return new Range(index, startPosition, endPosition);
        }

        /// <summary>
        /// Returns positions of the range comprising of two values (start and end values)
        /// </summary>
        /// <param name="column"></param>
        /// <param name="startValue"></param>
        /// <param name="endValue"></param>
        /// <returns>Instance of the Range objects initialized with a range based on passed values</returns>
        public static Range GetRange(ColumnImpl column, sbyte startValue, sbyte endValue)
        {
            // Column Boolean keys from the object overload arrive here as SByte values.
            long startPosition;
            long endPosition;
            Utils.FindRange(startValue, endValue, column, out startPosition, out endPosition, -1, -1);
            return new Range(startPosition, endPosition);
        }

        /// <summary>
        /// Target of the bool index overload above, which passes 0 or 1.
        /// </summary>
        public static Range GetRange(BaseIndex index, byte startValue, byte endValue)
        {
            long startPosition;
            long endPosition;
            Utils.FindRange(startValue, endValue, index.Values, out startPosition, out endPosition, -1, -1);
            return new Range(index, startPosition, endPosition);
        }

        /// <summary>
        /// Returns positions of the range comprising of two values (start and end values)
        /// </summary>
        /// <param name="column"></param>
        /// <param name="startValue"></param>
        /// <param name="endValue"></param>
        /// <returns>Instance of the Range objects initialized with a range based on passed values</returns>
        public static Range GetRange(ColumnImpl column, byte startValue, byte endValue)
        {
            // Target of the bool column overload, which passes 0 or 1 produced by Convert.ToByte.
            long startPosition;
            long endPosition;
            Utils.FindRange(startValue, endValue, column, out startPosition, out endPosition, -1, -1);
            return new Range(startPosition, endPosition);
        }

        /// <summary>
        /// Char lookup over the index's Values.
        /// </summary>
        public static Range GetRange(BaseIndex index, char startValue, char endValue)
        {
            long startPosition;
            long endPosition;
            Utils.FindRange(startValue, endValue, index.Values, out startPosition, out endPosition, -1, -1);
            return new Range(index, startPosition, endPosition);
        }

        /// <summary>
        /// Returns positions of the range comprising of two values (start and end values)
        /// </summary>
        /// <param name="column"></param>
        /// <param name="startValue"></param>
        /// <param name="endValue"></param>
        /// <returns>Instance of the Range objects initialized with a range based on passed values</returns>
        public static Range GetRange(ColumnImpl column, char startValue, char endValue)
        {
            // Char lookup over the column.
            long startPosition;
            long endPosition;
            Utils.FindRange(startValue, endValue, column, out startPosition, out endPosition, -1, -1);
            return new Range(startPosition, endPosition);
        }

        /// <summary>
        /// Double lookup over the index's Values. The key values are passed to FindRange unchanged.
        /// </summary>
        public static Range GetRange(BaseIndex index, double startValue, double endValue)
        {
            long startPosition;
            long endPosition;
            Utils.FindRange(startValue, endValue, index.Values, out startPosition, out endPosition, -1, -1);
            return new Range(index, startPosition, endPosition);
        }

        /// <summary>
        /// Returns positions of the range comprising of two values (start and end values)
        /// </summary>
        /// <param name="column"></param>
        /// <param name="startValue"></param>
        /// <param name="endValue"></param>
        /// <returns>Instance of the Range objects initialized with a range based on passed values</returns>
        public static Range GetRange(ColumnImpl column, double startValue, double endValue)
        {
            // Double lookup over the column.
            long startPosition;
            long endPosition;
            Utils.FindRange(startValue, endValue, column, out startPosition, out endPosition, -1, -1);
            return new Range(startPosition, endPosition);
        }
        
        /// <summary>
        /// Single lookup over the index's Values. Single keys are passed as float, not widened to
        /// double here.
        /// </summary>
        public static Range GetRange(BaseIndex index, float startValue, float endValue)
        {
            long startPosition;
            long endPosition;
            Utils.FindRange(startValue, endValue, index.Values, out startPosition, out endPosition, -1, -1);
            return new Range(index, startPosition, endPosition);
        }

        /// <summary>
        /// Returns positions of the range comprising of two values (start and end values)
        /// </summary>
        /// <param name="column"></param>
        /// <param name="startValue"></param>
        /// <param name="endValue"></param>
        /// <returns>Instance of the Range objects initialized with a range based on passed values</returns>
        public static Range GetRange(ColumnImpl column, float startValue, float endValue)
        {
            // Single lookup over the column.
            long startPosition;
            long endPosition;
            Utils.FindRange(startValue, endValue, column, out startPosition, out endPosition, -1, -1);
            return new Range(startPosition, endPosition);
        }
        
        /// <summary>
        /// Both the Guid overload and the object branches for Guid reach this method with decimal
        /// keys.
        /// </summary>
        public static Range GetRange(BaseIndex index, decimal startValue, decimal endValue)
        {
            long startPosition;
            long endPosition;
            Utils.FindRange(startValue, endValue, index.Values, out startPosition, out endPosition, -1, -1);
            return new Range(index, startPosition, endPosition);
        }

        /// <summary>
        /// Returns positions of the range comprising of two values (start and end values)
        /// </summary>
        /// <param name="column"></param>
        /// <param name="startValue"></param>
        /// <param name="endValue"></param>
        /// <returns>Instance of the Range objects initialized with a range based on passed values</returns>
        public static Range GetRange(ColumnImpl column, decimal startValue, decimal endValue)
        {
            // Column decimal lookup, also used for Guid columns after conversion.
            long startPosition;
            long endPosition;
            Utils.FindRange(startValue, endValue, column, out startPosition, out endPosition, -1, -1);
            return new Range(startPosition, endPosition);
        }
        
        /// <summary>
        /// Takes untyped keys and picks the typed overload from index.Values.DisplayType. A null
        /// key stands for an open end: the start side falls back to position 0 and the end side to
        /// index.Count - 1.
        /// </summary>
        public static Range GetRange(BaseIndex index, object startValue, object endValue)
        {
            // Types are compared for exact equality, in this order. A DisplayType not listed below
            // skips every branch, and the method returns null.
            if (index.Values.DisplayType == typeof(Int64))
            {
                Int64 convertedStartValue;
                Int64 convertedEndValue;
                // Conversion runs even for a null key. Whatever it yields for null is searched but
                // then overridden by the null checks after the lookup.
                Utils.ConvertToDataType(index.Values, startValue, out convertedStartValue);
                Utils.ConvertToDataType(index.Values, endValue, out convertedEndValue);
                // Resolves to the long overload, so the range carries the index and its name
                // prefix.
                Range range = GetRange(index, convertedStartValue, convertedEndValue);
                // The null override happens after the search and goes through the setter, so
                // RefreshName runs again and the name shows the new start.
                if (startValue == null) range.StartPosition = 0;
                // For example, with index.Count 100 and endValue null, the end becomes 99. With an
                // empty index it becomes -1, so a range with both keys null is 0..-1 and IsEmpty
                // is true.
                if (endValue == null) range.EndPosition = index.Count - 1;
                return range;
            }
            else if (index.Values.DisplayType == typeof(Int32))
            {
                Int32 convertedStartValue;
                Int32 convertedEndValue;
                Utils.ConvertToDataType(index.Values, startValue, out convertedStartValue);
                Utils.ConvertToDataType(index.Values, endValue, out convertedEndValue);
                Range range = GetRange(index, convertedStartValue, convertedEndValue);
                if (startValue == null) range.StartPosition = 0;
                if (endValue == null) range.EndPosition = index.Count - 1;
                return range;
            }
            else if (index.Values.DisplayType == typeof(Int16))
            {
                Int16 convertedStartValue;
                Int16 convertedEndValue;
                Utils.ConvertToDataType(index.Values, startValue, out convertedStartValue);
                Utils.ConvertToDataType(index.Values, endValue, out convertedEndValue);
                Range range = GetRange(index, convertedStartValue, convertedEndValue);
                if (startValue == null) range.StartPosition = 0;
                if (endValue == null) range.EndPosition = index.Count - 1;
                return range;
            }
            else if (index.Values.DisplayType == typeof(SByte))
            {
                // SByte keys use the sbyte overload. Boolean columns below also use this type.
                SByte convertedStartValue;
                SByte convertedEndValue;
                Utils.ConvertToDataType(index.Values, startValue, out convertedStartValue);
                Utils.ConvertToDataType(index.Values, endValue, out convertedEndValue);
                Range range = GetRange(index, convertedStartValue, convertedEndValue);
                if (startValue == null) range.StartPosition = 0;
                if (endValue == null) range.EndPosition = index.Count - 1;
                return range;
            }
            else if (index.Values.DisplayType == typeof(Byte))
            {
                Byte convertedStartValue;
                Byte convertedEndValue;
                Utils.ConvertToDataType(index.Values, startValue, out convertedStartValue);
                Utils.ConvertToDataType(index.Values, endValue, out convertedEndValue);
                Range range = GetRange(index, convertedStartValue, convertedEndValue);
                if (startValue == null) range.StartPosition = 0;
                if (endValue == null) range.EndPosition = index.Count - 1;
                return range;
            }
            else if (index.Values.DisplayType == typeof(Char))
            {
                Char convertedStartValue;
                Char convertedEndValue;
                Utils.ConvertToDataType(index.Values, startValue, out convertedStartValue);
                Utils.ConvertToDataType(index.Values, endValue, out convertedEndValue);
                Range range = GetRange(index, convertedStartValue, convertedEndValue);
                if (startValue == null) range.StartPosition = 0;
                if (endValue == null) range.EndPosition = index.Count - 1;
                return range;
            }
            else if (index.Values.DisplayType == typeof(Double))
            {
                Double convertedStartValue;
                Double convertedEndValue;
                Utils.ConvertToDataType(index.Values, startValue, out convertedStartValue);
                Utils.ConvertToDataType(index.Values, endValue, out convertedEndValue);
                Range range = GetRange(index, convertedStartValue, convertedEndValue);
                if (startValue == null) range.StartPosition = 0;
                if (endValue == null) range.EndPosition = index.Count - 1;
                return range;
            }
            else if (index.Values.DisplayType == typeof(Single))
            {
                // Single keys stay float and use the float overload.
                Single convertedStartValue;
                Single convertedEndValue;
                Utils.ConvertToDataType(index.Values, startValue, out convertedStartValue);
                Utils.ConvertToDataType(index.Values, endValue, out convertedEndValue);
                Range range = GetRange(index, convertedStartValue, convertedEndValue);
                if (startValue == null) range.StartPosition = 0;
                if (endValue == null) range.EndPosition = index.Count - 1;
                return range;
            }
            else if (index.Values.DisplayType == typeof(Decimal))
            {
                Decimal convertedStartValue;
                Decimal convertedEndValue;
                Utils.ConvertToDataType(index.Values, startValue, out convertedStartValue);
                Utils.ConvertToDataType(index.Values, endValue, out convertedEndValue);
                Range range = GetRange(index, convertedStartValue, convertedEndValue);
                if (startValue == null) range.StartPosition = 0;
                if (endValue == null) range.EndPosition = index.Count - 1;
                return range;
            }
            else if (index.Values.DisplayType == typeof(String))
            {
                String convertedStartValue;
                String convertedEndValue;
                Utils.ConvertToDataType(index.Values, startValue, out convertedStartValue);
                Utils.ConvertToDataType(index.Values, endValue, out convertedEndValue);
                Range range = GetRange(index, convertedStartValue, convertedEndValue);
                if (startValue == null) range.StartPosition = 0;
                if (endValue == null) range.EndPosition = index.Count - 1;
                return range;
            }
            else if (index.Values.DisplayType == typeof(Boolean))
            {
                // Boolean keys are converted to SByte, not to the byte values that the typed bool
                // overload uses, and are searched with the sbyte overload.
                SByte convertedStartValue;
                SByte convertedEndValue;
                Utils.ConvertToDataType(index.Values, startValue, out convertedStartValue);
                Utils.ConvertToDataType(index.Values, endValue, out convertedEndValue);
                Range range = GetRange(index, convertedStartValue, convertedEndValue);
                if (startValue == null) range.StartPosition = 0;
                if (endValue == null) range.EndPosition = index.Count - 1;
                return range;
            }
            else if (index.Values.DisplayType == typeof(DateTime))
            {
                // DateTime keys are converted to Int64, matching the tick-based DateTime overload.
                Int64 convertedStartValue;
                Int64 convertedEndValue;
                Utils.ConvertToDataType(index.Values, startValue, out convertedStartValue);
                Utils.ConvertToDataType(index.Values, endValue, out convertedEndValue);
                Range range = GetRange(index, convertedStartValue, convertedEndValue);
                if (startValue == null) range.StartPosition = 0;
                if (endValue == null) range.EndPosition = index.Count - 1;
                return range;
            }
            else if (index.Values.DisplayType == typeof(Guid))
            {
                // Guid keys are converted to Decimal, matching the decimal form used by the Guid
                // overload.
                Decimal convertedStartValue;
                Decimal convertedEndValue;
                Utils.ConvertToDataType(index.Values, startValue, out convertedStartValue);
                Utils.ConvertToDataType(index.Values, endValue, out convertedEndValue);
                Range range = GetRange(index, convertedStartValue, convertedEndValue);
                if (startValue == null) range.StartPosition = 0;
                if (endValue == null) range.EndPosition = index.Count - 1;
                return range;
            }
            // Reached only when no branch matched the DisplayType. Callers must handle a null
            // range.
            return null;
        }

        /// <summary>
        /// Returns positions of the range comprising of two values (start and end values)
        /// </summary>
        /// <param name="column"></param>
        /// <param name="startValue"></param>
        /// <param name="endValue"></param>
        /// <returns>Instance of the Range objects initialized with a range based on passed values</returns>
        public static Range GetRange(ColumnImpl column, object startValue, object endValue)
        {
            // Same dispatch as the index version, but it reads the column's own DisplayType and
            // falls back to column.Count - 1 for a null end key. The result never has an index
            // attached.
            if (column.DisplayType == typeof(Int64))
            {
                Int64 convertedStartValue;
                Int64 convertedEndValue;
                // As with the index version, conversion happens before the null checks, and a null
                // key's converted value is searched and then discarded.
                Utils.ConvertToDataType(column, startValue, out convertedStartValue);
                Utils.ConvertToDataType(column, endValue, out convertedEndValue);
                Range range = GetRange(column, convertedStartValue, convertedEndValue);
                // Setting StartPosition re-runs RefreshName, which gives an unprefixed name such
                // as "[0..41]".
                if (startValue == null) range.StartPosition = 0;
                // With column.Count 0 this sets the end to -1, making the range empty.
                if (endValue == null) range.EndPosition = column.Count - 1;
                return range;

            }
            else if (column.DisplayType == typeof(Int32))
            {
                Int32 convertedStartValue;
                Int32 convertedEndValue;
                Utils.ConvertToDataType(column, startValue, out convertedStartValue);
                Utils.ConvertToDataType(column, endValue, out convertedEndValue);
                Range range = GetRange(column, convertedStartValue, convertedEndValue);
                if (startValue == null) range.StartPosition = 0;
                if (endValue == null) range.EndPosition = column.Count - 1;
                return range;

            }
            else if (column.DisplayType == typeof(Int16))
            {
                Int16 convertedStartValue;
                Int16 convertedEndValue;
                Utils.ConvertToDataType(column, startValue, out convertedStartValue);
                Utils.ConvertToDataType(column, endValue, out convertedEndValue);
                Range range = GetRange(column, convertedStartValue, convertedEndValue);
                if (startValue == null) range.StartPosition = 0;
                if (endValue == null) range.EndPosition = column.Count - 1;
                return range;

            }
            else if (column.DisplayType == typeof(SByte))
            {
                // SByte keys use the sbyte column overload, as Boolean keys also do further down.
                SByte convertedStartValue;
                SByte convertedEndValue;
                Utils.ConvertToDataType(column, startValue, out convertedStartValue);
                Utils.ConvertToDataType(column, endValue, out convertedEndValue);
                Range range = GetRange(column, convertedStartValue, convertedEndValue);
                if (startValue == null) range.StartPosition = 0;
                if (endValue == null) range.EndPosition = column.Count - 1;
                return range;

            }
            else if (column.DisplayType == typeof(Byte))
            {
                Byte convertedStartValue;
                Byte convertedEndValue;
                Utils.ConvertToDataType(column, startValue, out convertedStartValue);
                Utils.ConvertToDataType(column, endValue, out convertedEndValue);
                Range range = GetRange(column, convertedStartValue, convertedEndValue);
                if (startValue == null) range.StartPosition = 0;
                if (endValue == null) range.EndPosition = column.Count - 1;
                return range;

            }
            else if (column.DisplayType == typeof(Char))
            {
                Char convertedStartValue;
                Char convertedEndValue;
                Utils.ConvertToDataType(column, startValue, out convertedStartValue);
                Utils.ConvertToDataType(column, endValue, out convertedEndValue);
                Range range = GetRange(column, convertedStartValue, convertedEndValue);
                if (startValue == null) range.StartPosition = 0;
                if (endValue == null) range.EndPosition = column.Count - 1;
                return range;

            }
            else if (column.DisplayType == typeof(Double))
            {
                Double convertedStartValue;
                Double convertedEndValue;
                Utils.ConvertToDataType(column, startValue, out convertedStartValue);
                Utils.ConvertToDataType(column, endValue, out convertedEndValue);
                Range range = GetRange(column, convertedStartValue, convertedEndValue);
                if (startValue == null) range.StartPosition = 0;
                if (endValue == null) range.EndPosition = column.Count - 1;
                return range;

            }
            else if (column.DisplayType == typeof(Single))
            {
                Single convertedStartValue;
                Single convertedEndValue;
                Utils.ConvertToDataType(column, startValue, out convertedStartValue);
                Utils.ConvertToDataType(column, endValue, out convertedEndValue);
                Range range = GetRange(column, convertedStartValue, convertedEndValue);
                if (startValue == null) range.StartPosition = 0;
                if (endValue == null) range.EndPosition = column.Count - 1;
                return range;

            }
            else if (column.DisplayType == typeof(Decimal))
            {
                Decimal convertedStartValue;
                Decimal convertedEndValue;
                Utils.ConvertToDataType(column, startValue, out convertedStartValue);
                Utils.ConvertToDataType(column, endValue, out convertedEndValue);
                Range range = GetRange(column, convertedStartValue, convertedEndValue);
                if (startValue == null) range.StartPosition = 0;
                if (endValue == null) range.EndPosition = column.Count - 1;
                return range;

            }
            else if (column.DisplayType == typeof(String))
            {
                String convertedStartValue;
                String convertedEndValue;
                Utils.ConvertToDataType(column, startValue, out convertedStartValue);
                Utils.ConvertToDataType(column, endValue, out convertedEndValue);
                Range range = GetRange(column, convertedStartValue, convertedEndValue);
                if (startValue == null) range.StartPosition = 0;
                if (endValue == null) range.EndPosition = column.Count - 1;
                return range;

            }
            else if (column.DisplayType == typeof(Boolean))
            {
                // Boolean column keys go through SByte, like the index version.
                SByte convertedStartValue;
                SByte convertedEndValue;
                Utils.ConvertToDataType(column, startValue, out convertedStartValue);
                Utils.ConvertToDataType(column, endValue, out convertedEndValue);
                Range range = GetRange(column, convertedStartValue, convertedEndValue);
                if (startValue == null) range.StartPosition = 0;
                if (endValue == null) range.EndPosition = column.Count - 1;
                return range;
            }
            else if (column.DisplayType == typeof(DateTime))
            {
                // DateTime column keys become Int64 tick values for the long column overload.
                Int64 convertedStartValue;
                Int64 convertedEndValue;
                Utils.ConvertToDataType(column, startValue, out convertedStartValue);
                Utils.ConvertToDataType(column, endValue, out convertedEndValue);
                Range range = GetRange(column, convertedStartValue, convertedEndValue);
                if (startValue == null) range.StartPosition = 0;
                if (endValue == null) range.EndPosition = column.Count - 1;
                return range;

            }
            else if (column.DisplayType == typeof(Guid))
            {
                // Guid column keys become Decimal for the decimal column overload.
                Decimal convertedStartValue;
                Decimal convertedEndValue;
                Utils.ConvertToDataType(column, startValue, out convertedStartValue);
                Utils.ConvertToDataType(column, endValue, out convertedEndValue);
                Range range = GetRange(column, convertedStartValue, convertedEndValue);
                if (startValue == null) range.StartPosition = 0;
                if (endValue == null) range.EndPosition = column.Count - 1;
                return range;
            }
            // Null for any column DisplayType not matched above.
            return null;
        }

        /// <summary>
        /// Builds a range over a multi-column index from a start key and an end key, one element
        /// per column. Each key is searched column by column, and each column's search receives the
        /// positions found for the previous column. The range runs from the start key's first
        /// position to the end key's last position.
        /// </summary>
        public static Range GetRange(BaseIndex2 index, object[] startValue, object[] endValue)
        {
            // This pair holds the positions found so far for the start key. -1 marks that no
            // search has produced them yet.
            long startPosition = -1;
            long endPosition = -1;
            // This pair plays the same role for the end key. Only endBorder survives into the
            // result.
            long startBorder = -1;
            long endBorder = -1;

            // Columns are visited in index order. Both key arrays must have at least
            // Columns.Length entries, or indexing them throws. A null array throws on the first
            // access.
            for (int i = 0; i < index.Values.Columns.Length; i++)
            {
                // A column whose DisplayType matches no branch is skipped and leaves both pairs
                // unchanged.
                ColumnImpl column = index.Values.Columns[i];
                if (column.DisplayType == typeof(Int64))
                {
                    Int64 convertedStartValue;
                    Int64 convertedEndValue;

                    // Each key element is converted to the column's storage type first, even if it
                    // is null.
                    Utils.ConvertToDataType(column, startValue[i], out convertedStartValue);
                    Utils.ConvertToDataType(column, endValue[i], out convertedEndValue);
                    // A null element means the key does not constrain this column.
                    if (startValue[i] == null)
                    {
                        // A null only resets the pair on the first column, where it selects all
                        // rows, 0 to index.Count - 1. On a later column the pair carries over
                        // unchanged, so the key stays bound by the earlier columns.
                        if (i == 0)
                        {
                            startPosition = 0;
                            endPosition = index.Count - 1;
                        }
                    }
                    else
                        if (startPosition == -1 || endPosition > startPosition)
                        {
                            // The same value is given as both ends, so the search is for the rows
                            // equal to this one key element, and its out positions replace the
                            // pair.
                            Utils.FindRange(convertedStartValue, convertedStartValue, column, out startPosition, out endPosition, startPosition, endPosition);
                        }
                    // The end key is handled separately from the start key, with the same null and
                    // narrowing rules applied to startBorder and endBorder.
                    if (endValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startBorder = 0;
                            endBorder = index.Count - 1;
                        }
                    }
                    else
                        if (startBorder == -1 || endBorder > startBorder)
                        {
                            // For example, if column 0 gives the end key positions 500..599 and
                            // column 1's element is null, this line is not reached for column 1,
                            // so 500..599 stands.
                            Utils.FindRange(convertedEndValue, convertedEndValue, column, out startBorder, out endBorder, startBorder, endBorder);
                        }

                }
                else if (column.DisplayType == typeof(Int32))
                {
                    // Every type branch repeats the same steps; only the conversion type changes.
                    // A change to the narrowing rules must be made in each branch.
                    Int32 convertedStartValue;
                    Int32 convertedEndValue;

                    Utils.ConvertToDataType(column, startValue[i], out convertedStartValue);
                    Utils.ConvertToDataType(column, endValue[i], out convertedEndValue);
                    if (startValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startPosition = 0;
                            endPosition = index.Count - 1;
                        }
                    }
                    else
                        if (startPosition == -1 || endPosition > startPosition)
                        {
                            Utils.FindRange(convertedStartValue, convertedStartValue, column, out startPosition, out endPosition, startPosition, endPosition);
                        }
                    if (endValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startBorder = 0;
                            endBorder = index.Count - 1;
                        }
                    }
                    else
                        if (startBorder == -1 || endBorder > startBorder)
                        {
                            Utils.FindRange(convertedEndValue, convertedEndValue, column, out startBorder, out endBorder, startBorder, endBorder);
                        }

                }
                else if (column.DisplayType == typeof(Int16))
                {
                    // Int16 branch: same start-side and end-side narrowing as the Int64 branch.
                    Int16 convertedStartValue;
                    Int16 convertedEndValue;

                    Utils.ConvertToDataType(column, startValue[i], out convertedStartValue);
                    Utils.ConvertToDataType(column, endValue[i], out convertedEndValue);
                    if (startValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startPosition = 0;
                            endPosition = index.Count - 1;
                        }
                    }
                    else
                        if (startPosition == -1 || endPosition > startPosition)
                        {
                            Utils.FindRange(convertedStartValue, convertedStartValue, column, out startPosition, out endPosition, startPosition, endPosition);
                        }
                    if (endValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startBorder = 0;
                            endBorder = index.Count - 1;
                        }
                    }
                    else
                        if (startBorder == -1 || endBorder > startBorder)
                        {
                            Utils.FindRange(convertedEndValue, convertedEndValue, column, out startBorder, out endBorder, startBorder, endBorder);
                        }

                }
                else if (column.DisplayType == typeof(SByte))
                {
                    // SByte branch. Boolean columns further down use the same conversion type.
                    SByte convertedStartValue;
                    SByte convertedEndValue;

                    Utils.ConvertToDataType(column, startValue[i], out convertedStartValue);
                    Utils.ConvertToDataType(column, endValue[i], out convertedEndValue);
                    if (startValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startPosition = 0;
                            endPosition = index.Count - 1;
                        }
                    }
                    else
                        if (startPosition == -1 || endPosition > startPosition)
                        {
                            Utils.FindRange(convertedStartValue, convertedStartValue, column, out startPosition, out endPosition, startPosition, endPosition);
                        }
                    if (endValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startBorder = 0;
                            endBorder = index.Count - 1;
                        }
                    }
                    else
                        if (startBorder == -1 || endBorder > startBorder)
                        {
                            Utils.FindRange(convertedEndValue, convertedEndValue, column, out startBorder, out endBorder, startBorder, endBorder);
                        }

                }
                else if (column.DisplayType == typeof(Byte))
                {
                    Byte convertedStartValue;
                    Byte convertedEndValue;

                    Utils.ConvertToDataType(column, startValue[i], out convertedStartValue);
                    Utils.ConvertToDataType(column, endValue[i], out convertedEndValue);
                    if (startValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startPosition = 0;
                            endPosition = index.Count - 1;
                        }
                    }
                    else
                        if (startPosition == -1 || endPosition > startPosition)
                        {
                            Utils.FindRange(convertedStartValue, convertedStartValue, column, out startPosition, out endPosition, startPosition, endPosition);
                        }
                    if (endValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startBorder = 0;
                            endBorder = index.Count - 1;
                        }
                    }
                    else
                        if (startBorder == -1 || endBorder > startBorder)
                        {
                            Utils.FindRange(convertedEndValue, convertedEndValue, column, out startBorder, out endBorder, startBorder, endBorder);
                        }

                }
                else if (column.DisplayType == typeof(Char))
                {
                    Char convertedStartValue;
                    Char convertedEndValue;

                    Utils.ConvertToDataType(column, startValue[i], out convertedStartValue);
                    Utils.ConvertToDataType(column, endValue[i], out convertedEndValue);
                    if (startValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startPosition = 0;
                            endPosition = index.Count - 1;
                        }
                    }
                    else
                        if (startPosition == -1 || endPosition > startPosition)
                        {
                            Utils.FindRange(convertedStartValue, convertedStartValue, column, out startPosition, out endPosition, startPosition, endPosition);
                        }
                    if (endValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startBorder = 0;
                            endBorder = index.Count - 1;
                        }
                    }
                    else
                        if (startBorder == -1 || endBorder > startBorder)
                        {
                            Utils.FindRange(convertedEndValue, convertedEndValue, column, out startBorder, out endBorder, startBorder, endBorder);
                        }

                }
                else if (column.DisplayType == typeof(Double))
                {
                    // Double branch. Conversion and narrowing follow the same order as the other
                    // branches.
                    Double convertedStartValue;
                    Double convertedEndValue;

                    Utils.ConvertToDataType(column, startValue[i], out convertedStartValue);
                    Utils.ConvertToDataType(column, endValue[i], out convertedEndValue);
                    if (startValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startPosition = 0;
                            endPosition = index.Count - 1;
                        }
                    }
                    else
                        if (startPosition == -1 || endPosition > startPosition)
                        {
                            Utils.FindRange(convertedStartValue, convertedStartValue, column, out startPosition, out endPosition, startPosition, endPosition);
                        }
                    if (endValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startBorder = 0;
                            endBorder = index.Count - 1;
                        }
                    }
                    else
                        if (startBorder == -1 || endBorder > startBorder)
                        {
                            Utils.FindRange(convertedEndValue, convertedEndValue, column, out startBorder, out endBorder, startBorder, endBorder);
                        }

                }
                else if (column.DisplayType == typeof(Single))
                {
                    Single convertedStartValue;
                    Single convertedEndValue;

                    Utils.ConvertToDataType(column, startValue[i], out convertedStartValue);
                    Utils.ConvertToDataType(column, endValue[i], out convertedEndValue);
                    if (startValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startPosition = 0;
                            endPosition = index.Count - 1;
                        }
                    }
                    else
                        if (startPosition == -1 || endPosition > startPosition)
                        {
                            Utils.FindRange(convertedStartValue, convertedStartValue, column, out startPosition, out endPosition, startPosition, endPosition);
                        }
                    if (endValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startBorder = 0;
                            endBorder = index.Count - 1;
                        }
                    }
                    else
                        if (startBorder == -1 || endBorder > startBorder)
                        {
                            Utils.FindRange(convertedEndValue, convertedEndValue, column, out startBorder, out endBorder, startBorder, endBorder);
                        }

                }
                else if (column.DisplayType == typeof(Decimal))
                {
                    Decimal convertedStartValue;
                    Decimal convertedEndValue;

                    Utils.ConvertToDataType(column, startValue[i], out convertedStartValue);
                    Utils.ConvertToDataType(column, endValue[i], out convertedEndValue);
                    if (startValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startPosition = 0;
                            endPosition = index.Count - 1;
                        }
                    }
                    else
                        if (startPosition == -1 || endPosition > startPosition)
                        {
                            Utils.FindRange(convertedStartValue, convertedStartValue, column, out startPosition, out endPosition, startPosition, endPosition);
                        }
                    if (endValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startBorder = 0;
                            endBorder = index.Count - 1;
                        }
                    }
                    else
                        if (startBorder == -1 || endBorder > startBorder)
                        {
                            Utils.FindRange(convertedEndValue, convertedEndValue, column, out startBorder, out endBorder, startBorder, endBorder);
                        }

                }
                else if (column.DisplayType == typeof(String))
                {
                    // String branch. A null element still selects all rows only on column 0.
                    String convertedStartValue;
                    String convertedEndValue;

                    Utils.ConvertToDataType(column, startValue[i], out convertedStartValue);
                    Utils.ConvertToDataType(column, endValue[i], out convertedEndValue);
                    if (startValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startPosition = 0;
                            endPosition = index.Count - 1;
                        }
                    }
                    else
                        if (startPosition == -1 || endPosition > startPosition)
                        {
                            Utils.FindRange(convertedStartValue, convertedStartValue, column, out startPosition, out endPosition, startPosition, endPosition);
                        }
                    if (endValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startBorder = 0;
                            endBorder = index.Count - 1;
                        }
                    }
                    else
                        if (startBorder == -1 || endBorder > startBorder)
                        {
                            Utils.FindRange(convertedEndValue, convertedEndValue, column, out startBorder, out endBorder, startBorder, endBorder);
                        }

                }
                else if (column.DisplayType == typeof(Boolean))
                {
                    // Boolean columns are converted to SByte, matching the object overloads'
                    // Boolean handling.
                    SByte convertedStartValue;
                    SByte convertedEndValue;

                    Utils.ConvertToDataType(column, startValue[i], out convertedStartValue);
                    Utils.ConvertToDataType(column, endValue[i], out convertedEndValue);
                    if (startValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startPosition = 0;
                            endPosition = index.Count - 1;
                        }
                    }
                    else
                        if (startPosition == -1 || endPosition > startPosition)
                        {
                            Utils.FindRange(convertedStartValue, convertedStartValue, column, out startPosition, out endPosition, startPosition, endPosition);
                        }
                    if (endValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startBorder = 0;
                            endBorder = index.Count - 1;
                        }
                    }
                    else
                        if (startBorder == -1 || endBorder > startBorder)
                        {
                            Utils.FindRange(convertedEndValue, convertedEndValue, column, out startBorder, out endBorder, startBorder, endBorder);
                        }

                }
                else if (column.DisplayType == typeof(DateTime))
                {
                    // DateTime columns are converted to Int64, like the single-column DateTime
                    // handling.
                    Int64 convertedStartValue;
                    Int64 convertedEndValue;

                    Utils.ConvertToDataType(column, startValue[i], out convertedStartValue);
                    Utils.ConvertToDataType(column, endValue[i], out convertedEndValue);
                    if (startValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startPosition = 0;
                            endPosition = index.Count - 1;
                        }
                    }
                    else
                        if (startPosition == -1 || endPosition > startPosition)
                        {
                            Utils.FindRange(convertedStartValue, convertedStartValue, column, out startPosition, out endPosition, startPosition, endPosition);
                        }
                    if (endValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startBorder = 0;
                            endBorder = index.Count - 1;
                        }
                    }
                    else
                        if (startBorder == -1 || endBorder > startBorder)
                        {
                            Utils.FindRange(convertedEndValue, convertedEndValue, column, out startBorder, out endBorder, startBorder, endBorder);
                        }

                }
                else if (column.DisplayType == typeof(Guid))
                {
                    // Guid columns are converted to Decimal, like the single-column Guid handling.
                    Decimal convertedStartValue;
                    Decimal convertedEndValue;

                    Utils.ConvertToDataType(column, startValue[i], out convertedStartValue);
                    Utils.ConvertToDataType(column, endValue[i], out convertedEndValue);
                    if (startValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startPosition = 0;
                            endPosition = index.Count - 1;
                        }
                    }
                    else
                        if (startPosition == -1 || endPosition > startPosition)
                        {
                            Utils.FindRange(convertedStartValue, convertedStartValue, column, out startPosition, out endPosition, startPosition, endPosition);
                        }
                    if (endValue[i] == null)
                    {
                        if (i == 0)
                        {
                            startBorder = 0;
                            endBorder = index.Count - 1;
                        }
                    }
                    else
                        if (startBorder == -1 || endBorder > startBorder)
                        {
                            Utils.FindRange(convertedEndValue, convertedEndValue, column, out startBorder, out endBorder, startBorder, endBorder);
                        }

                }
            }
            // Only startPosition and endBorder are kept. For example, with 1000 rows, start key
            // {5, 7} and end key {9, null}: if column 0 yields 100..199 for 5 and 500..599 for 9,
            // and column 1 yields 120..130 for 7 within that, the result is [120..599] and is
            // named after the index. With no columns the result is -1..-1.
            return new Range(index, startPosition, endBorder);
        }

        #endregion
    }
}
