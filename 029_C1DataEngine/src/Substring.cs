/*
 * Takes a fixed slice of each string in a column and stores it as a new row of the result column.
 * The start index and length are fixed at construction and become part of the operation name.
 * GetProperties writes them out as text, and Deserialize parses that text back to rebuild the
 * operation from stored column metadata, resolving the source column by its full name.
 */
using System;
using System.Text.RegularExpressions;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    [DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class Substring : UnaryOperation
    {
        private int _startIndex;
        private int _length;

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
            // The name embeds both parameters, so start 2 and length 3 give "Substring2_3".
            _name = "Substring" + startIndex.ToString() + "_" + length.ToString();
            _startIndex = startIndex;
            _length = length;
        }

        /// <summary>
        /// Each non-null input row appends one new string to the result, and res receives that row
        /// index. When startIndex plus length runs past the end of the input text, the slice is
        /// cut short at the end of the text.
        /// </summary>
        internal unsafe override void Op(long* values, long* res, long count)
        {
            if (_allowNull)
            {
                long nullValueIn = _columns[0].NullValue.longValue;
                long nullValueOut = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count; i++)
                {
                    if (nullValueIn == values[i])
                    {
                        res[i] = nullValueOut;
                    }
                    else
                    {
                        long val = values[i];
                        string sval;
                        sval = _columns[0].Source.Read(val, out sval);
                        // Example: "hello" with start 3 and length 5 takes min(5, 5 - 3) = 2
                        // chars, giving "lo". With start 5 or more, the result is an empty string
                        // instead of a Substring call.
                        sval = sval.Length <= _startIndex ? "" : sval.Substring(_startIndex, Math.Min(_length, sval.Length - _startIndex));
                        long outVal = _resultColumn.Source.Write(_resultColumn.Source.Count, sval);
                        res[i] = outVal;
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    long val = values[i];
                    string sval;
                    sval = _columns[0].Source.Read(val, out sval);
                    sval = sval.Length <= _startIndex ? "" : sval.Substring(_startIndex, Math.Min(_length, sval.Length - _startIndex));
                    long outVal = _resultColumn.Source.Write(_resultColumn.Source.Count, sval);
                    res[i] = outVal;
                }
            }
        }

        public override string GetProperties()
        {
            string properties = base.GetProperties();

            // Base properties, when present, come first and end with a comma and space. The
            // optional first group of the regex below absorbs them.
            if (!string.IsNullOrEmpty(properties))
                properties += ", ";
            else
                properties = "";

            // Example output with no base properties and start 2, length 3: "startIndexParam: 2,
            // lengthParam: 3".
            return string.Format("{0}startIndexParam: {1}, lengthParam: {2}", properties, _startIndex, _length);
        }

        /// <summary>
        /// The pattern is anchored at the end and accepts only digit runs, so both parameters must
        /// come last and be non-negative.
        /// </summary>
        static Regex regex = new Regex(@"(.*,\s)?startIndexParam:\s(\d+),\slengthParam:\s(\d+)$");
        public static IOperation Deserialize(Metadata.ColumnInfo info)
        {
            var m = regex.Match(info.OperationProperties);
            Substring op = null;

            if (m.Success && m.Groups.Count == 4 && m.Groups[2].Success && m.Groups[3].Success)
            {
                int startIndex;
                // A digit run too long for int fails TryParse and falls back to 0. The same holds
                // for the length below.
                startIndex = int.TryParse(m.Groups[2].Value, out startIndex) ? startIndex : 0;
                int length;
                length = int.TryParse(m.Groups[3].Value, out length) ? length : 0;
                op = new Substring(info.Meta.FindByFullname(info.OperationColumns[0]), info.FullName, startIndex, length);
            }
            // Null is returned when the properties do not match the pattern.
            return op;
        }
    }
}
