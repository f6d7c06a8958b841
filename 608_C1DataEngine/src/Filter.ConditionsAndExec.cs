/*
 * Evaluates one column against a list of conditions and produces a byte column holding 1 for each
 * row that passes and 0 for each row that fails. Exec first rewrites each condition parameter into
 * the column's storage form: DBNull becomes null, DateTime becomes ticks, bool becomes a byte, a
 * Guid goes through Utils.GuidToDecimal, and on unique string columns an Equals or NotEquals
 * string goes through the column's Find. Exec then stores string settings in fields and hands off
 * to base.Exec. The typed Op overloads walk the raw values, fold the active conditions with AND or
 * OR, and write one byte per row. Op(long*) reads the string and date fields that Exec sets, so
 * Exec has to run before it.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using SmartAssembly.Attributes;
using System.Reflection;

namespace C1.DataEngine
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal class Filter : UnaryOperation
    {
        /// <summary>
        /// Initialize sets this to two new FilterCondition objects, and the Conditions setter can
        /// replace it with an array of any length. Every loop in this class walks the whole array
        /// and skips entries whose IsActive is false.
        /// </summary>
        private FilterCondition[] _conditions = null;
        /// <summary>
        /// Holds each condition's Parameter as it was when the cache was built, keyed by the
        /// condition object. ConditionToString is its only reader, so this cache affects only the
        /// text output.
        /// </summary>
        private Dictionary<FilterCondition, object> _conditionValues = null;
        /// <summary>
        /// True joins the active conditions with AND and false joins them with OR. It also seeds
        /// each row's running result, so when no condition is active, AND marks every row 1 and OR
        /// marks every row 0.
        /// </summary>
        private bool _andConditions;
        /// <summary>
        /// Exec sets these flags from the column's DisplayType and its StringColumn source, and
        /// Op(long*) reads them to choose between the string path, the ticks path and the plain
        /// long path.
        /// </summary>
        private bool _isString = false;
        private bool _isDateTime = false;
        private bool _isUniqueString = false;
        /// <summary>
        /// Ordering operators on strings use this culture's CompareInfo, while Equals, NotEquals
        /// and the substring operators use _stringComparison.
        /// </summary>
        private CultureInfo _culture = CultureInfo.InvariantCulture;
        private bool _caseSensitive = false;
        private StringComparison _stringComparison;

        public Filter(ColumnImpl column)
            : base(column)
        {
            // Both constructors end in the same state, so _conditions is never null after
            // construction.
            Initialize();
        }

        public Filter()
        {
            Initialize();
        }

        private void Initialize()
        {
            _name = "Filter";
            // Starts with exactly two slots, which is why Condition1 and Condition2 both return a
            // value until the Conditions setter installs a shorter array.
            _conditions = new FilterCondition[2];
            _conditions[0] = new FilterCondition();
            _conditions[1] = new FilterCondition();
        }

        private Dictionary<FilterCondition, object> ConditionValues
        {
            get
            {
                // The cache is rebuilt when it is missing or its count differs from the array
                // length. If the same FilterCondition object appears twice in the array, the
                // dictionary has fewer keys than the array has entries, so the cache is rebuilt on
                // every access.
                if (_conditionValues == null || _conditionValues.Count != _conditions.Length)
                {
                    _conditionValues = new Dictionary<FilterCondition, object>();
                    for (int i = 0; i < _conditions.Length; i++)
                        _conditionValues[_conditions[i]] = _conditions[i].Parameter;
                }
                return _conditionValues;
            }
        }

        public FilterCondition[] Conditions
        {
            get
            {
                return _conditions;
            }
            set
            {
                // Clearing the cache makes the next ConditionValues read rebuild it from the new
                // array instead of describing the old conditions.
                _conditions = value;
                _conditionValues = null;
            }
        }

        public FilterCondition Condition1
        {
            get
            {
                // Returns null instead of throwing when the array has been replaced by an empty
                // one. Condition2 does the same for arrays with fewer than two entries.
                return _conditions.Length > 0 ? _conditions[0] : null;
            }
        }

        public FilterCondition Condition2
        {
            get
            {
                return _conditions.Length > 1 ? _conditions[1] : null;
            }
        }

        public bool AndConditions
        {
            get
            {
                return _andConditions;
            }
            set
            {
                _andConditions = value;
            }
        }

        private string ConditionToString(FilterCondition condition)
        {
            // Null or inactive conditions yield an empty string, which FilterToString then drops.
            // The doubled braces in the format produce literal braces, so Equals with parameter 5
            // gives "Equals {5}".
            if (condition == null || !condition.IsActive) return "";
            else return string.Format("{0} {{{1}}}", condition.Operator, ConditionValues[condition]);
        }

        private static bool IsFastStringOperation(FilterCondition condition)
        {
            // Equals and NotEquals on strings need only an ordinal comparison. On a unique string
            // column they need no string read at all, because Exec has already swapped their
            // parameter for the Find result.
            return condition.Operator == ConditionOperator.Equals || condition.Operator == ConditionOperator.NotEquals;
        }

        private static bool StringOperationNeedsCompare(FilterCondition condition)
        {
            // Operators whose underlying enum value is below 7 get a signed comparison result in
            // valueLong. All other operators leave valueLong at 0 and are decided from the text
            // alone.
            return (int)condition.Operator < 7;
        }

        internal string FilterToString()
        {
            List<string> conditions = new List<string>();
            // Walks every slot in order, so the text lists the active conditions in array order.
            for (int i = 0; i < _conditions.Length; i++)
            {
                string condition = ConditionToString(_conditions[i]);
                if (!string.IsNullOrEmpty(condition)) conditions.Add(condition);
            }
            // Uses one separator throughout. For a column named Price with Equals 5 and
            // GreaterThan 3 under AND, the result is "Price: Equals {5} and GreaterThan {3}". With
            // no active conditions it is "Price: ".
            string separ = string.Format(" {0} ", _andConditions ? "and" : "or");
            string conds = string.Join(separ, conditions);

            // Only the first input column is described, and this needs at least one column to be
            // present.
            string col = _columns[0].FullName;
            return string.Format("{0}: {1}", col, conds);
        }

        public override string GetProperties()
        {
            // When a range is set, it is printed before the filter text, separated by a comma.
            string filter = FilterToString();
            if (_range != null)
                return string.Format("{0}, {1}", _range.ToString(), filter);
            else
                return filter;
        }

        public override ColumnImpl Exec(Range range = null, ColumnImpl filterOids = null)
        {
            var columnImpl = _columns[0];
            // One byte per source row, sized from the first column's Count. The Op overloads fill
            // it with 1 for a pass and 0 for a fail.
            _resultColumn = ColumnImpl.Get(Meta, null, typeof(byte), null, columnImpl.Count);

            // These flags are recomputed on every Exec call, so the same Filter object can be
            // reused on a column of a different type.
            _isString = columnImpl.DisplayType == typeof(string);
            _isDateTime = columnImpl.DisplayType == typeof(DateTime);

            // Turning DBNull into null sends those conditions down the null branch of every Op
            // method instead of into Convert.ChangeType.
            for (int i = 0; i < _conditions.Length; i++)
                if (_conditions[i].Parameter == DBNull.Value) _conditions[i].Parameter = null;

            if (_isString)
            {
                // A string display type is expected to come with a StringColumn source, and the
                // lines below read its properties without a null check.
                StringColumn strCol = columnImpl.Source as StringColumn;
                _isUniqueString = strCol.Unique;
                _caseSensitive = strCol.CaseSensitive;
                _culture = strCol.Culture;
                // Case sensitivity chooses between Ordinal and OrdinalIgnoreCase. This value is
                // used for equality, Contains, DoesNotContain, BeginsWith and EndsWith.
                _stringComparison = _caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;

                // On a unique column, the string parameter is replaced by whatever strCol.Find
                // returns for it. Op then compares that value as a long against the stored values
                // without reading any text.
                if (_isUniqueString)
                {
                    // Only active Equals and NotEquals conditions whose parameter is still a
                    // string are converted. A second Exec call finds the parameter already
                    // converted and leaves it alone.
                    for (int i = 0; i < _conditions.Length; i++)
                        if (_conditions[i].IsActive && IsFastStringOperation(_conditions[i]) && _conditions[i].Parameter is string)
                            _conditions[i].Parameter = strCol.Find((string)_conditions[i].Parameter);
                }
            }
            else if (_isDateTime)
            {
                // DateTime parameters become ticks so they compare directly with the stored long
                // values. A parameter that is not a DateTime is left as it is.
                for (int i = 0; i < _conditions.Length; i++)
                    if (_conditions[i].IsActive && _conditions[i].Parameter is DateTime)
                        _conditions[i].Parameter = ((DateTime)_conditions[i].Parameter).Ticks;
            }
            else if (columnImpl.DisplayType == typeof(bool))
            {
                // A bool parameter becomes byte 1 or 0; true becomes 1, which then compares
                // directly with the stored byte in the Op overloads. Non-bool parameters are left
                // as they are.
                for (int i = 0; i < _conditions.Length; i++)
                    if (_conditions[i].IsActive && _conditions[i].Parameter is bool)
                        _conditions[i].Parameter = (bool)_conditions[i].Parameter ? (byte)1 : (byte)0;
            }
            else if (columnImpl.DisplayType == typeof(Guid))
            {
                // A Guid parameter is converted with Utils.GuidToDecimal before comparison.
                // Parameters of any other type are left as they are.
                for (int i = 0; i < _conditions.Length; i++)
                    if (_conditions[i].IsActive && _conditions[i].Parameter is Guid)
                        _conditions[i].Parameter = Utils.GuidToDecimal((Guid)_conditions[i].Parameter);
            }

            // The parameters are now in storage form. The base class takes range and filterOids,
            // and the Op overloads below write one byte per row into res.
            return base.Exec(range, filterOids);
        }

        unsafe internal override void Op(long* values, byte* res, long count)
        {
            // The null marker and the column are read once per call rather than once per row.
            bool allowNull = _columns[0].AllowNull;
            long nullValue = _columns[0].NullValue.longValue;
            var columnImpl = _columns[0];

            // Declared outside the loops, so they keep their last values between conditions and
            // rows. For date columns, now is replaced each time with the condition's date, which
            // makes the To-Date operators measure up to the parameter rather than the clock.
            string text = null;
            string cond = null;
            DateTime? valueDateTime = null;
            DateTime? valueCriteria = null;
            DateTime now = DateTime.Now;

            // Setting _cancelled stops the loop early, and any res entries past that row are not
            // written.
            for (int i = 0; i < count && !_cancelled; i++)
            {
                // The seed is true under AND and false under OR, so the first active condition
                // decides the value on its own.
                bool res1 = _andConditions;

                for (int j = 0; j < _conditions.Length; j++)
                {
                    if (!_conditions[j].IsActive)
                        continue;

                    // A value counts as null only when the column allows nulls and the raw value
                    // equals the column's null marker.
                    bool isNull = allowNull && values[i] == nullValue;
                    bool condisNull = _conditions[j].Parameter == null;
                    var oper = _conditions[j].Operator;

                    if (isNull || condisNull)
                    {
                        // With a null on either side, only two cases can be true: Equals when both
                        // sides are null, and NotEquals when exactly one side is. For example, a
                        // null row with Equals null gives true, while a null row with GreaterThan
                        // 5 gives false.
                        var compRes = ((oper == ConditionOperator.Equals) && (isNull && condisNull) || ((oper == ConditionOperator.NotEquals) && !(isNull == condisNull)));
                        res1 = _andConditions ? res1 && compRes : res1 || compRes;
                        continue;
                    }

                    long valueLong, condLong;
                    // The text path is taken for every string operator except Equals and NotEquals
                    // on unique columns, which compare the stored long against the converted
                    // parameter.
                    if (_isString && (!_isUniqueString || !IsFastStringOperation(_conditions[j])))
                    {
                        // Reads the row's string from the column source using the stored value.
                        text = columnImpl.Source.Read(values[i], out text);
                        cond = (string)_conditions[j].Parameter;
                        // The signed comparison is placed in valueLong and compared against a
                        // condLong of 0. For example, text "b" against cond "a" gives a positive
                        // result, so GreaterThan is true. Ordering operators use the culture
                        // comparer; Equals and NotEquals use the ordinal one.
                        valueLong = StringOperationNeedsCompare(_conditions[j])
                            ? IsFastStringOperation(_conditions[j])
                                ? string.Compare(text, cond, _stringComparison)
                                : _culture.CompareInfo.Compare(text, cond, _caseSensitive ? CompareOptions.None : CompareOptions.IgnoreCase)
                            : 0;
                        // Fixing condLong at 0 lets the numeric switch cases below serve the
                        // string comparisons unchanged.
                        condLong = 0;
                    }
                    else
                    {
                        valueLong = values[i];
                        // An int parameter 5 becomes 5L here, and date parameters are already
                        // ticks from Exec. A parameter that cannot be converted, such as a
                        // non-numeric string, makes Convert.ChangeType throw.
                        condLong = (long)Convert.ChangeType(_conditions[j].Parameter, typeof(long));
                        if (_isDateTime)
                        {
                            // The stored long is read as DateTime ticks so the To-Date cases can
                            // compare calendar dates.
                            valueDateTime = new DateTime(values[i]);
                            // Null parameters have already left through the branch above, so on
                            // this path now is always replaced by the parameter's date.
                            if (!condisNull) now = new DateTime(condLong);
                        }
                    }

                    // Starts as true, so operators that this switch does not handle count as a
                    // match.
                    bool isRight = true;
                    switch (oper)
                    {
                        case ConditionOperator.None:
                            break;
                        case ConditionOperator.Equals:
                            isRight = valueLong == condLong;
                            break;
                        case ConditionOperator.NotEquals:
                            isRight = valueLong != condLong;
                            break;
                        case ConditionOperator.GreaterThan:
                            isRight = valueLong > condLong;
                            break;
                        case ConditionOperator.LessThan:
                            isRight = valueLong < condLong;
                            break;
                        case ConditionOperator.GreaterThanOrEqualTo:
                            isRight = valueLong >= condLong;
                            break;
                        case ConditionOperator.LessThanOrEqualTo:
                            isRight = valueLong <= condLong;
                            break;
                        // On paths that never read a string, text stays null, so the four
                        // substring operators evaluate to false there.
                        case ConditionOperator.Contains:
                            isRight = text != null && text.IndexOf(cond, _stringComparison) != -1;
                            break;
                        case ConditionOperator.DoesNotContain:
                            isRight = text != null && text.IndexOf(cond, _stringComparison) == -1;
                            break;
                        case ConditionOperator.BeginsWith:
                            isRight = text != null && text.StartsWith(cond, _stringComparison);
                            break;
                        case ConditionOperator.EndsWith:
                            isRight = text != null && text.EndsWith(cond, _stringComparison);
                            break;
                        case ConditionOperator.YearToDate:
                            // Finds the start of the fiscal year. With a fiscal first month of 4
                            // and a reference month of 2, the year steps back by one and the lower
                            // bound is day 1 of month 4 of that earlier year.
                            int fmonth = Meta.FiscalYearFirstMonth;
                            int year = now.Month < fmonth ? now.Year - 1 : now.Year;
                            valueCriteria = new DateTime(year, fmonth, 1);
                            // The upper bound checks that the value's ticks are at or below the
                            // parameter's ticks, so the range runs from the period start up to the
                            // reference date.
                            isRight = valueDateTime >= valueCriteria && valueLong <= condLong;
                            break;
                        case ConditionOperator.MonthToDate:
                            // The lower bound is midnight on day 1 of the reference date's month.
                            valueCriteria = new DateTime(now.Year, now.Month, 1);
                            isRight = valueDateTime >= valueCriteria && valueLong <= condLong;
                            break;
                        case ConditionOperator.QuarterToDate:
                            fmonth = Meta.FiscalYearFirstMonth;
                            // Steps the reference date back by Utils.Mod(now.Month - fmonth, 3)
                            // months, then takes day 1 of the resulting month as the lower bound.
                            // This reassigns now, but the next date row overwrites it again before
                            // use.
                            now = now.AddMonths(-Utils.Mod(now.Month - fmonth, 3));
                            valueCriteria = new DateTime(now.Year, now.Month, 1);
                            isRight = valueDateTime >= valueCriteria && valueLong <= condLong;
                            break;
                        case ConditionOperator.WeekToDate:
                            // DayOfWeek is 0 for Sunday, so weeks start on Sunday. The start bound
                            // is midnight of that day.
                            valueCriteria = now.Date.AddDays(-((int)now.DayOfWeek));
                            isRight = valueDateTime >= valueCriteria && valueLong <= condLong;
                            break;
                    }

                    // Folds this condition into the row result. Under AND, one false makes the row
                    // fail; under OR, one true makes it pass.
                    res1 = _andConditions ? res1 && isRight : res1 || isRight;
                }

                // The row's final result is written as a byte, which the result column stores.
                res[i] = (byte)(res1 ? 1 : 0);
            }
        }

        /// <summary>
        /// Same flow as the long overload, without string or date handling. Null rules, seeding and
        /// AND/OR folding are identical, and only the six comparison operators and None are
        /// handled.
        /// </summary>
        unsafe internal override void Op(int* values, byte* res, long count)
        {
            bool allowNull = _columns[0].AllowNull;
            int nullValue = _columns[0].NullValue.intValue;

            for (int i = 0; i < count && !_cancelled; i++)
            {
                // Seeds with the AND/OR flag exactly as in the long overload.
                bool res1 = _andConditions;

                for (int j = 0; j < _conditions.Length; j++)
                {
                    if (!_conditions[j].IsActive)
                        continue;

                    bool isNull = allowNull && values[i] == nullValue;
                    bool isNull1 = _conditions[j].Parameter == null;
                    var oper = _conditions[j].Operator;
                    if (isNull || isNull1)
                    {
                        // The same null rules apply: Equals is true only for null against null,
                        // and NotEquals is true only when exactly one side is null.
                        var compRes = ((oper == ConditionOperator.Equals) && (isNull && isNull1) || ((oper == ConditionOperator.NotEquals) && !(isNull == isNull1)));
                        res1 = _andConditions ? res1 && compRes : res1 || compRes;
                        continue;
                    }

                    int val = values[i];
                    // Convert.ChangeType rounds to the nearest value, so a double parameter 3.7
                    // becomes 4. A value outside the int range throws OverflowException.
                    int cond = (int)Convert.ChangeType(_conditions[j].Parameter, typeof(int));

                    bool isRight = true;
                    // Operators not listed here, such as Contains, leave isRight true, so they
                    // match every non-null row.
                    switch (oper)
                    {
                        case ConditionOperator.None:
                            break;
                        case ConditionOperator.Equals:
                            isRight = val == cond;
                            break;
                        case ConditionOperator.NotEquals:
                            isRight = val != cond;
                            break;
                        case ConditionOperator.GreaterThan:
                            isRight = val > cond;
                            break;
                        case ConditionOperator.LessThan:
                            isRight = val < cond;
                            break;
                        case ConditionOperator.GreaterThanOrEqualTo:
                            isRight = val >= cond;
                            break;
                        case ConditionOperator.LessThanOrEqualTo:
                            isRight = val <= cond;
                            break;
                    }

                    // Folded with AND or OR exactly as in the long overload.
                    res1 = _andConditions ? res1 && isRight : res1 || isRight;
                }

                res[i] = (byte)(res1 ? 1 : 0);
            }
        }

        /// <summary>
        /// Same evaluation for short values, with the null marker read from NullValue.shortValue.
        /// </summary>
        unsafe internal override void Op(short* values, byte* res, long count)
        {
            bool allowNull = _columns[0].AllowNull;
            short nullValue = _columns[0].NullValue.shortValue;

            for (int i = 0; i < count && !_cancelled; i++)
            {
                bool res1 = _andConditions;

                for (int j = 0; j < _conditions.Length; j++)
                {
                    if (!_conditions[j].IsActive)
                        continue;

                    bool isNull = allowNull && values[i] == nullValue;
                    // A null parameter takes the shared null branch before any conversion is
                    // attempted.
                    bool isNull1 = _conditions[j].Parameter == null;
                    var oper = _conditions[j].Operator;
                    if (isNull || isNull1)
                    {
                        var compRes = ((oper == ConditionOperator.Equals) && (isNull && isNull1) || ((oper == ConditionOperator.NotEquals) && !(isNull == isNull1)));
                        res1 = _andConditions ? res1 && compRes : res1 || compRes;
                        continue;
                    }

                    short val = values[i];
                    // A parameter outside the short range, such as 40000, makes Convert.ChangeType
                    // throw OverflowException.
                    short cond = (short)Convert.ChangeType(_conditions[j].Parameter, typeof(short));

                    bool isRight = true;
                    switch (oper)
                    {
                        case ConditionOperator.None:
                            break;
                        case ConditionOperator.Equals:
                            isRight = val == cond;
                            break;
                        case ConditionOperator.NotEquals:
                            isRight = val != cond;
                            break;
                        case ConditionOperator.GreaterThan:
                            isRight = val > cond;
                            break;
                        case ConditionOperator.LessThan:
                            isRight = val < cond;
                            break;
                        case ConditionOperator.GreaterThanOrEqualTo:
                            isRight = val >= cond;
                            break;
                        case ConditionOperator.LessThanOrEqualTo:
                            isRight = val <= cond;
                            break;
                    }

                    // Under OR with both conditions active, a row passes when either comparison is
                    // true.
                    res1 = _andConditions ? res1 && isRight : res1 || isRight;
                }

                res[i] = (byte)(res1 ? 1 : 0);
            }
        }

        /// <summary>
        /// Same evaluation for sbyte values, whose range is -128 to 127.
        /// </summary>
        unsafe internal override void Op(sbyte* values, byte* res, long count)
        {
            bool allowNull = _columns[0].AllowNull;
            sbyte nullValue = _columns[0].NullValue.sbyteValue;

            for (int i = 0; i < count && !_cancelled; i++)
            {
                bool res1 = _andConditions;

                for (int j = 0; j < _conditions.Length; j++)
                {
                    if (!_conditions[j].IsActive)
                        continue;

                    bool isNull = allowNull && values[i] == nullValue;
                    bool isNull1 = _conditions[j].Parameter == null;
                    var oper = _conditions[j].Operator;
                    if (isNull || isNull1)
                    {
                        var compRes = ((oper == ConditionOperator.Equals) && (isNull && isNull1) || ((oper == ConditionOperator.NotEquals) && !(isNull == isNull1)));
                        res1 = _andConditions ? res1 && compRes : res1 || compRes;
                        continue;
                    }

                    sbyte val = values[i];
                    // A parameter outside the sbyte range, such as 200, throws OverflowException
                    // during conversion.
                    sbyte cond = (sbyte)Convert.ChangeType(_conditions[j].Parameter, typeof(sbyte));

                    bool isRight = true;
                    switch (oper)
                    {
                        case ConditionOperator.None:
                            break;
                        case ConditionOperator.Equals:
                            isRight = val == cond;
                            break;
                        case ConditionOperator.NotEquals:
                            isRight = val != cond;
                            break;
                        case ConditionOperator.GreaterThan:
                            isRight = val > cond;
                            break;
                        case ConditionOperator.LessThan:
                            isRight = val < cond;
                            break;
                        case ConditionOperator.GreaterThanOrEqualTo:
                            isRight = val >= cond;
                            break;
                        case ConditionOperator.LessThanOrEqualTo:
                            isRight = val <= cond;
                            break;
                    }

                    // The result of each active condition is folded into res1 one at a time, in
                    // array order.
                    res1 = _andConditions ? res1 && isRight : res1 || isRight;
                }

                res[i] = (byte)(res1 ? 1 : 0);
            }
        }

        /// <summary>
        /// Same evaluation for byte values. Bool columns reach these comparisons with the 1 and 0
        /// parameters that Exec produced.
        /// </summary>
        unsafe internal override void Op(byte* values, byte* res, long count)
        {
            bool allowNull = _columns[0].AllowNull;
            byte nullValue = _columns[0].NullValue.byteValue;

            for (int i = 0; i < count && !_cancelled; i++)
            {
                bool res1 = _andConditions;

                for (int j = 0; j < _conditions.Length; j++)
                {
                    if (!_conditions[j].IsActive)
                        continue;

                    bool isNull = allowNull && values[i] == nullValue;
                    bool isNull1 = _conditions[j].Parameter == null;
                    var oper = _conditions[j].Operator;
                    if (isNull || isNull1)
                    {
                        var compRes = ((oper == ConditionOperator.Equals) && (isNull && isNull1) || ((oper == ConditionOperator.NotEquals) && !(isNull == isNull1)));
                        res1 = _andConditions ? res1 && compRes : res1 || compRes;
                        continue;
                    }

                    byte val = values[i];
                    // A parameter of 300 or a negative number cannot become a byte, and
                    // Convert.ChangeType throws OverflowException.
                    byte cond = (byte)Convert.ChangeType(_conditions[j].Parameter, typeof(byte));

                    bool isRight = true;
                    switch (oper)
                    {
                        case ConditionOperator.None:
                            break;
                        case ConditionOperator.Equals:
                            isRight = val == cond;
                            break;
                        case ConditionOperator.NotEquals:
                            isRight = val != cond;
                            break;
                        case ConditionOperator.GreaterThan:
                            isRight = val > cond;
                            break;
                        case ConditionOperator.LessThan:
                            isRight = val < cond;
                            break;
                        case ConditionOperator.GreaterThanOrEqualTo:
                            isRight = val >= cond;
                            break;
                        case ConditionOperator.LessThanOrEqualTo:
                            isRight = val <= cond;
                            break;
                    }

                    res1 = _andConditions ? res1 && isRight : res1 || isRight;
                }

                // Stores 1 or 0 for the row.
                res[i] = (byte)(res1 ? 1 : 0);
            }
        }

        /// <summary>
        /// Same evaluation for char values. Comparisons use the UTF-16 code unit, so 'a' is greater
        /// than 'Z'.
        /// </summary>
        unsafe internal override void Op(char* values, byte* res, long count)
        {
            bool allowNull = _columns[0].AllowNull;
            char nullValue = _columns[0].NullValue.charValue;

            for (int i = 0; i < count && !_cancelled; i++)
            {
                bool res1 = _andConditions;

                for (int j = 0; j < _conditions.Length; j++)
                {
                    if (!_conditions[j].IsActive)
                        continue;

                    bool isNull = allowNull && values[i] == nullValue;
                    bool isNull1 = _conditions[j].Parameter == null;
                    var oper = _conditions[j].Operator;
                    if (isNull || isNull1)
                    {
                        var compRes = ((oper == ConditionOperator.Equals) && (isNull && isNull1) || ((oper == ConditionOperator.NotEquals) && !(isNull == isNull1)));
                        res1 = _andConditions ? res1 && compRes : res1 || compRes;
                        continue;
                    }

                    char val = values[i];
                    // Conversion to char accepts an integer code (65 becomes 'A') or a string of
                    // exactly one character. Other strings throw.
                    char cond = (char)Convert.ChangeType(_conditions[j].Parameter, typeof(char));

                    bool isRight = true;
                    switch (oper)
                    {
                        case ConditionOperator.None:
                            break;
                        case ConditionOperator.Equals:
                            isRight = val == cond;
                            break;
                        case ConditionOperator.NotEquals:
                            isRight = val != cond;
                            break;
                        case ConditionOperator.GreaterThan:
                            isRight = val > cond;
                            break;
                        case ConditionOperator.LessThan:
                            isRight = val < cond;
                            break;
                        case ConditionOperator.GreaterThanOrEqualTo:
                            isRight = val >= cond;
                            break;
                        case ConditionOperator.LessThanOrEqualTo:
                            isRight = val <= cond;
                            break;
                    }

                    // Folding works as in the other overloads.
                    res1 = _andConditions ? res1 && isRight : res1 || isRight;
                }

                res[i] = (byte)(res1 ? 1 : 0);
            }
        }

        /// <summary>
        /// Same evaluation for double values. Both equality with the null marker and the
        /// comparisons use exact floating-point equality.
        /// </summary>
        unsafe internal override void Op(double* values, byte* res, long count)
        {
            bool allowNull = _columns[0].AllowNull;
            double nullValue = _columns[0].NullValue.doubleValue;

            for (int i = 0; i < count && !_cancelled; i++)
            {
                bool res1 = _andConditions;

                for (int j = 0; j < _conditions.Length; j++)
                {
                    if (!_conditions[j].IsActive)
                        continue;

                    bool isNull = allowNull && values[i] == nullValue;
                    bool isNull1 = _conditions[j].Parameter == null;
                    var oper = _conditions[j].Operator;
                    if (isNull || isNull1)
                    {
                        var compRes = ((oper == ConditionOperator.Equals) && (isNull && isNull1) || ((oper == ConditionOperator.NotEquals) && !(isNull == isNull1)));
                        res1 = _andConditions ? res1 && compRes : res1 || compRes;
                        continue;
                    }

                    double val = values[i];
                    // A string parameter such as "1.5" is parsed through IConvertible using the
                    // current thread culture.
                    double cond = (double)Convert.ChangeType(_conditions[j].Parameter, typeof(double));

                    bool isRight = true;
                    switch (oper)
                    {
                        case ConditionOperator.None:
                            break;
                        case ConditionOperator.Equals:
                            isRight = val == cond;
                            break;
                        case ConditionOperator.NotEquals:
                            isRight = val != cond;
                            break;
                        case ConditionOperator.GreaterThan:
                            isRight = val > cond;
                            break;
                        case ConditionOperator.LessThan:
                            isRight = val < cond;
                            break;
                        case ConditionOperator.GreaterThanOrEqualTo:
                            isRight = val >= cond;
                            break;
                        case ConditionOperator.LessThanOrEqualTo:
                            isRight = val <= cond;
                            break;
                    }

                    // The row result depends only on the active conditions.
                    res1 = _andConditions ? res1 && isRight : res1 || isRight;
                }

                res[i] = (byte)(res1 ? 1 : 0);
            }
        }

        /// <summary>
        /// Same evaluation for float values. The parameter is converted to float before comparison,
        /// so a double parameter such as 0.1 is rounded to the nearest float.
        /// </summary>
        unsafe internal override void Op(float* values, byte* res, long count)
        {
            bool allowNull = _columns[0].AllowNull;
            float nullValue = _columns[0].NullValue.floatValue;

            for (int i = 0; i < count && !_cancelled; i++)
            {
                bool res1 = _andConditions;

                for (int j = 0; j < _conditions.Length; j++)
                {
                    if (!_conditions[j].IsActive)
                        continue;

                    bool isNull = allowNull && values[i] == nullValue;
                    bool isNull1 = _conditions[j].Parameter == null;
                    var oper = _conditions[j].Operator;
                    if (isNull || isNull1)
                    {
                        var compRes = ((oper == ConditionOperator.Equals) && (isNull && isNull1) || ((oper == ConditionOperator.NotEquals) && !(isNull == isNull1)));
                        res1 = _andConditions ? res1 && compRes : res1 || compRes;
                        continue;
                    }

                    float val = values[i];
                    // Comparing at float precision keeps the converted parameter consistent with
                    // the stored float values.
                    float cond = (float)Convert.ChangeType(_conditions[j].Parameter, typeof(float));

                    bool isRight = true;
                    switch (oper)
                    {
                        case ConditionOperator.None:
                            break;
                        case ConditionOperator.Equals:
                            isRight = val == cond;
                            break;
                        case ConditionOperator.NotEquals:
                            isRight = val != cond;
                            break;
                        case ConditionOperator.GreaterThan:
                            isRight = val > cond;
                            break;
                        case ConditionOperator.LessThan:
                            isRight = val < cond;
                            break;
                        case ConditionOperator.GreaterThanOrEqualTo:
                            isRight = val >= cond;
                            break;
                        case ConditionOperator.LessThanOrEqualTo:
                            isRight = val <= cond;
                            break;
                    }

                    // Folding works as in the other overloads.
                    res1 = _andConditions ? res1 && isRight : res1 || isRight;
                }

                res[i] = (byte)(res1 ? 1 : 0);
            }
        }

        /// <summary>
        /// Same evaluation for decimal values. Here values are read through pointer arithmetic,
        /// which reads the same element as indexing.
        /// </summary>
        unsafe internal override void Op(decimal* values, byte* res, long count)
        {
            bool allowNull = _columns[0].AllowNull;
            decimal nullValue = _columns[0].NullValue.decimalValue;

            for (int i = 0; i < count && !_cancelled; i++)
            {
                bool res1 = _andConditions;

                for (int j = 0; j < _conditions.Length; j++)
                {
                    if (!_conditions[j].IsActive)
                        continue;

                    // The null check uses decimal equality against NullValue.decimalValue.
                    bool isNull = allowNull && *(values + i) == nullValue;
                    bool isNull1 = _conditions[j].Parameter == null;
                    var oper = _conditions[j].Operator;
                    if (isNull || isNull1)
                    {
                        var compRes = ((oper == ConditionOperator.Equals) && (isNull && isNull1) || ((oper == ConditionOperator.NotEquals) && !(isNull == isNull1)));
                        res1 = _andConditions ? res1 && compRes : res1 || compRes;
                        continue;
                    }

                    decimal val = *(values + i);
                    // An int parameter 5 becomes 5m. Parameters that Exec converted with
                    // Utils.GuidToDecimal are passed through Convert.ChangeType to decimal.
                    decimal cond = (decimal)Convert.ChangeType(_conditions[j].Parameter, typeof(decimal));

                    bool isRight = true;
                    switch (oper)
                    {
                        case ConditionOperator.None:
                            break;
                        case ConditionOperator.Equals:
                            isRight = val == cond;
                            break;
                        case ConditionOperator.NotEquals:
                            isRight = val != cond;
                            break;
                        case ConditionOperator.GreaterThan:
                            isRight = val > cond;
                            break;
                        case ConditionOperator.LessThan:
                            isRight = val < cond;
                            break;
                        case ConditionOperator.GreaterThanOrEqualTo:
                            isRight = val >= cond;
                            break;
                        case ConditionOperator.LessThanOrEqualTo:
                            isRight = val <= cond;
                            break;
                    }

                    res1 = _andConditions ? res1 && isRight : res1 || isRight;
                }

                // Writes the final byte for the row, after which the loop moves to the next value
                // unless _cancelled is set.
                res[i] = (byte)(res1 ? 1 : 0);
            }
        }
    }
}
