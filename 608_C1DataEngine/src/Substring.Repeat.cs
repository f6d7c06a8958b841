/*
 * Takes a fixed slice of each value in a string column. Op reads each row's string by index, cuts
 * it with Slice, appends the piece to the result column's store and puts the returned index in
 * res. Null sentinels pass through as the result's null sentinel. GetProperties writes the start
 * index and length as text and Deserialize parses them back, so the two formats must agree.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal class Substring : UnaryOperation
    {
        public Substring(ColumnImpl column, string resultColumn, int startIndex, int length)
            : base(column, resultColumn)
        {
            Initialize(startIndex, length);
        }

        public Substring(int startIndex, int length)
        {
            Initialize(startIndex, length);
        }

        private void Initialize(int startIndex, int length)
        {
            // Substring(2, 10) is named "Substring2_10".
            _name = "Substring" + startIndex + "_" + length;
            _startIndex = startIndex;
            _length = length;
        }

        /// <summary>
        /// A start at or past the end yields an empty string; otherwise the length is cut to what
        /// remains. "hello" with start 2 and length 10 takes min(10, 3) = 3 characters, giving
        /// "llo"; with start 5 it gives "".
        /// </summary>
        private string Slice(string s)
        {
            if (s.Length <= _startIndex)
                return string.Empty;
            return s.Substring(_startIndex, Math.Min(_length, s.Length - _startIndex));
        }

        internal override unsafe void Op(long* values, long* res, long count)
        {
            if (_allowNull)
            {
                long nullValFrom = _columns[0].NullValue.longValue;
                long nullValTo = _resultColumn.NullValue.longValue;
                // Stops at the first row where it finds _cancelled set, leaving later res entries
                // untouched.
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if (nullValFrom == values[i])
                        res[i] = nullValTo;
                    else
                    {
                        Int64 idx = values[i];
                        string s;
                        s = _columns[0].Source.Read(idx, out s);
                        // A value shorter than startIndex plus length yields only the characters
                        // that exist past startIndex, or an empty string.
                        s = Slice(s);
                        Int64 rs = _resultColumn.Source.Write(_resultColumn.Source.Count, s);
                        res[i] = rs;
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    Int64 idx = values[i];
                    string s;
                    s = _columns[0].Source.Read(idx, out s);
                    s = Slice(s);
                    Int64 rs = _resultColumn.Source.Write(_resultColumn.Source.Count, s);
                    res[i] = rs;
                }
            }
        }

        public override string GetProperties()
        {
            string result = base.GetProperties();
            if (!string.IsNullOrEmpty(result))
                result += ", ";
            else
                result = "";
            // Start 2 and length 10 give startIndexParam: 2, lengthParam: 10, placed after any
            // base properties and ", ".
            return string.Format("{0}startIndexParam: {1}, lengthParam: {2}", result, _startIndex, _length);
        }

        /// <summary>
        /// The (\d+) groups accept only unsigned digits, so text carrying a minus sign fails to
        /// match and Deserialize returns null.
        /// </summary>
        private static readonly Regex regex = new Regex(@"(.*,\s)?startIndexParam:\s(\d+),\slengthParam:\s(\d+)$");
        public static IOperation Deserialize(Metadata.ColumnInfo info)
        {
            Match match = regex.Match(info.OperationProperties);
            Substring result = null;
            if (match.Success && match.Groups.Count == 4 && match.Groups[2].Success && match.Groups[3].Success)
            {
                int startIndex;
                // The groups hold only digits, so TryParse fails only on overflow, such as a value
                // above Int32.MaxValue, and 0 is used instead.
                startIndex = Int32.TryParse(match.Groups[2].Value, out startIndex) ? startIndex : 0;
                int length;
                length = Int32.TryParse(match.Groups[3].Value, out length) ? length : 0;
                result = new Substring(info.Meta.FindByFullname(info.OperationColumns[0]), info.FullName, startIndex, length);
            }
            return result;
        }
    }
}
