/*
 * Replaces every occurrence of one substring with another in each value of a string column. Op
 * reads each row's string through its index and applies string.Replace with the stored old and new
 * values. It appends the outcome to the result column's store and writes the new index into res.
 * Null sentinels map straight to the result's null sentinel. GetProperties turns the two values
 * into text and Deserialize rebuilds the operation from it, so the format string and the regex
 * pattern must stay in step.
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
    internal class Replace : UnaryOperation
    {
        public Replace(ColumnImpl column, string resultColumn, string oldValue, string newValue)
            : base(column, resultColumn)
        {
            Initialize(oldValue, newValue);
        }

        public Replace(string oldValue, string newValue)
        {
            Initialize(oldValue, newValue);
        }

        private void Initialize(string oldValue, string newValue)
        {
            // The name carries both values, so Replace("a", "b") is named "Replacea_b".
            _name = "Replace" + oldValue + "_" + newValue;
            _newValue = newValue;
            _oldValue = oldValue;
        }

        internal override unsafe void Op(long* values, long* res, long count)
        {
            if (_allowNull)
            {
                long nullValFrom = _columns[0].NullValue.longValue;
                long nullValTo = _resultColumn.NullValue.longValue;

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
                        // string.Replace matches ordinally and replaces all occurrences: "banana"
                        // with "an" replaced by "o" becomes "booa".
                        s = s.Replace(_oldValue, _newValue);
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
                    s = s.Replace(_oldValue, _newValue);
                    Int64 rs = _resultColumn.Source.Write(_resultColumn.Source.Count, s);
                    res[i] = rs;
                }
            }
        }

        /// <summary>
        /// Group 1 absorbs any base properties ending in ", ". Groups 2 and 3 capture the quoted
        /// old and new values, and $ ties the match to the end of the text.
        /// </summary>
        private static readonly Regex regex = new Regex(@"(.*,\s)?oldValueParam:\s""(.*)"",\snewValueParam:\s""(.*)""$");
        public override string GetProperties()
        {
            string result = base.GetProperties();
            if (!string.IsNullOrEmpty(result))
                result += ", ";
            else
                result = "";
            // With old "a", new "b" and no base properties, this gives oldValueParam: "a",
            // newValueParam: "b".
            return string.Format("{0}oldValueParam: \"{1}\", newValueParam: \"{2}\"", result, _oldValue, _newValue);
        }
        public static IOperation Deserialize(Metadata.ColumnInfo info)
        {
            // Text that does not match yields null rather than an exception. The source column is
            // looked up by the first name in OperationColumns.
            Match match = regex.Match(info.OperationProperties);
            Replace result = null;
            if (match.Success && match.Groups.Count == 4 && match.Groups[2].Success && match.Groups[3].Success)
            {
                result = new Replace(info.Meta.FindByFullname(info.OperationColumns[0]), info.FullName, match.Groups[2].Value, match.Groups[3].Value);
            }
            return result;
        }
    }
}
