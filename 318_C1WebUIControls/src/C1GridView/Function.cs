/*
 * Collects small helpers for the grid. Tally accumulates aggregate statistics over cell strings.
 * Each non-empty value is counted as text, as a date while every value so far parsed as one, and
 * as a number when it parses. GetValueString reports numbers first, then dates, then strings.
 * OrderedDictionaryHelper flattens an ordered dictionary into Pair entries and back, and
 * StringArrayHelper compares arrays ordinally. StringEncoder joins strings with length prefixes,
 * so they can be split again without escaping.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Web.UI;

namespace C1.Web.UI.Controls.C1GridView
{
    using System.Globalization;


    /// <summary>
    /// Tally is a struct, so calling Add on a copy leaves the original totals unchanged.
    /// </summary>
    internal struct Tally
    {
        private double _sum;
        private double _sum2;
        private double _cntNumbers;
        private double _cntStrings;
        private double _cntDates;
        private double _max;
        private double _min;
        private string _minString;
        private string _maxString;
        private DateTime _minDate;
        private DateTime _maxDate;
        public string FormatString;
        public bool HasNumbers
        {
            get { return _cntNumbers > 0; }
        }

        public void Add(string text)
        {
            if (text == null || text.Length == 0) return;

            // Date tracking lasts only while _cntDates equals _cntStrings. The first failed parse
            // sets _cntDates to 0, and because _cntStrings then grows past it, the counts never
            // match again. For example, date, date, then text gives _cntDates 0 against
            // _cntStrings 3.
            if (_cntDates == _cntStrings) // i.e. all data are DateTime type
            {
                try
                {
                    DateTime dt = DateTime.Parse(text);
                    // _cntStrings is 0 only for the first value, which seeds both date extremes.
                    if (_cntStrings == 0 || dt < _minDate) _minDate = dt;
                    if (_cntStrings == 0 || dt > _maxDate) _maxDate = dt;
                    _cntDates++;
                }
                catch
                {
                    _cntDates = 0;
                }
            }
            _cntStrings++;
            // String.Compare uses a culture-sensitive comparison to track the textual minimum and
            // maximum.
            if (_minString == null || String.Compare(text, _minString) < 0) _minString = text;
            if (_maxString == null || String.Compare(text, _maxString) > 0) _maxString = text;

            double d = ParseValue(text);
            if (Double.IsNaN(d)) return;

            // The first parsed number seeds _min and _max, so earlier zero defaults never win.
            if (_cntNumbers == 0)
            {
                _max = _min = d;
            }
            _cntNumbers++;

            _sum += d;
            // The sum of squares feeds the variance formulas in GetValue.
            _sum2 += d * d;
            if (d < _min) _min = d;
            if (d > _max) _max = d;
        }

        /// <summary>
        /// A trailing percent sign divides the value by 100, so "25%" gives 0.25. NumberStyles.Any
        /// with a null provider uses the current culture and accepts thousands separators, currency
        /// symbols and parentheses. Text that does not parse returns NaN.
        /// </summary>
        public static double ParseValue(string s)
        {
            bool isPercent = s.EndsWith("%");
            if (isPercent) s = s.Substring(0, s.Length - 1);
            double d;
            if (!Double.TryParse(s, NumberStyles.Any, null, out d)) return Double.NaN;
            if (isPercent) d /= 100;
            return d;
        }

        public double GetValue(AggregateEnum function)
        {
            double v;
            switch (function)
            {
                case AggregateEnum.Sum:
                    return _sum;
                case AggregateEnum.Count:
                    // Count covers every non-empty value, numeric or not.
                    return _cntStrings;
                case AggregateEnum.Average:
                    return (_cntNumbers == 0) ? 0 : _sum / _cntNumbers;
                case AggregateEnum.Max:
                    // Max and Min stay 0 when no number was added.
                    return _max;
                case AggregateEnum.Min:
                    return _min;
                // Computes the mean of squares minus the squared mean. For values 2 and 4: 20/2 −
                // 3·3 = 1. Fewer than two numbers give 0.
                case AggregateEnum.VarPop:
                    if (_cntNumbers <= 1) return 0;
                    v = _sum / _cntNumbers;
                    v = _sum2 / _cntNumbers - v * v;
                    return v;
                case AggregateEnum.StdPop:
                    return (_cntNumbers <= 1) ? 0 : Math.Sqrt(GetValue(AggregateEnum.VarPop));
                case AggregateEnum.Var:
                    if (_cntNumbers <= 1) return 0;
                    // Scales population variance by n/(n−1), so values 2 and 4 give 1·2/1 = 2.
                    return GetValue(AggregateEnum.VarPop) * _cntNumbers / (_cntNumbers - 1);
                case AggregateEnum.Std:
                    return (_cntNumbers <= 1) ? 0 : Math.Sqrt(GetValue(AggregateEnum.Var));
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Numbers take priority, so a column mixing numbers and text gets numeric aggregates.
        /// Dates are used only when nothing parsed as a number; otherwise raw strings are used. For
        /// dates and strings, any function other than Max, Min or Count ends with an empty string.
        /// </summary>
        public string GetValueString(AggregateEnum function)
        {
            if (_cntNumbers > 0)
            {
                string fmt = this.FormatString;
                if (fmt == null || fmt.Length == 0)
                    fmt = "{0:#,##0.00}";
                // Count ignores FormatString and prints the plain number.
                if (function == AggregateEnum.Count)
                    fmt = "{0}";
                // FormatString is used as a composite format, such as "{0:#,##0.00}".
                return String.Format(fmt, GetValue(function));
            }

            if (_cntDates > 0)
            {
                string fmt = this.FormatString;
                if (fmt == null || fmt.Length == 0)
                    fmt = "{0:d}";
                switch (function)
                {
                    case AggregateEnum.Max:
                        return String.Format(fmt, _maxDate);
                    case AggregateEnum.Min:
                        return String.Format(fmt, _minDate);
                    case AggregateEnum.Count:
                        return _cntDates.ToString();
                }
            }

            if (_cntStrings > 0)
            {
                switch (function)
                {
                    case AggregateEnum.Max:
                        return _maxString;
                    case AggregateEnum.Min:
                        return _minString;
                    case AggregateEnum.Count:
                        return _cntStrings.ToString();
                }
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// Reports itself as empty for JSON purposes when it has no entries.
    /// </summary>
    class JsonEmptiableHashtable : Hashtable, C1.Web.UI.Interfaces.IJsonEmptiable
    {
        #region IJsonEmptiable implementation

        bool C1.Web.UI.Interfaces.IJsonEmptiable.IsEmpty
        {
            get { return Count == 0; }
        }

        #endregion

    }

    internal static class OrderedDictionaryHelper
    {
        public static void LoadFromArrayList(IOrderedDictionary dictionary, ArrayList array)
        {
            if (dictionary != null && array != null)
            {
                // Clear runs first so the dictionary ends up holding exactly the list's pairs, in
                // list order.
                dictionary.Clear();
                for (int i = 0; i < array.Count; i++)
                {
                    Pair pair = array[i] as Pair;
                    dictionary.Add(pair.First, pair.Second);
                }
            }
        }

        public static ArrayList SaveToArrayList(IOrderedDictionary dictionary)
        {
            // A null dictionary yields an empty list, never null.
            ArrayList array = new ArrayList();
            if (dictionary != null)
            {
                array = new ArrayList(dictionary.Count);
                foreach (DictionaryEntry entry in dictionary)
                {
                    array.Add(new Pair(entry.Key, entry.Value));
                }
            }
            return array;
        }
    }

    internal static class StringArrayHelper
    {
        public static bool Compare(string[] a, string[] b)
        {
            // Two nulls count as equal, while one null or a length mismatch counts as unequal.
            // Otherwise elements are compared ordinally and case-sensitively.
            if (a != null || b != null)
            {
                if (a == null || b == null || a.Length != b.Length)
                    return false;

                for (int i = a.Length - 1; i >= 0; i--)
                {
                    if (!String.Equals(a[i], b[i], StringComparison.Ordinal))
                        return false;
                }
            }
            return true;
        }
    }

    internal static class StringEncoder
    {
        /// <summary>
        /// Each value becomes its length, a comma, then the value, so ("ab","c,d") gives
        /// "2,ab3,c,d". Commas inside a value are harmless because the length says how many
        /// characters belong to it.
        /// </summary>
        public static string EncodeString(params string[] values)
        {
            string str = string.Empty;
            foreach (string value in values)
            {
                str += value.Length.ToString() + "," + value;
            }
            return str;
        }

        /// <summary>
        /// Reads the length up to the first comma, takes that many characters, then repeats on the
        /// remainder. "2,ab3,c,d" gives "ab" then "c,d", and null or empty input gives an empty
        /// array.
        /// </summary>
        public static string[] DecodeString(string value)
        {
            ArrayList list = new ArrayList();
            while (!string.IsNullOrEmpty(value))
            {
                int pos = value.IndexOf(',');
                int len = int.Parse(value.Substring(0, pos));
                list.Add(value.Substring(pos + 1, len));
                value = value.Substring(pos + 1 + len);
            }
            return (string[])list.ToArray(typeof(string));
        }
    }
}
