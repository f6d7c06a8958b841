/*
 * Derives a string column holding a fixed slice of each value, taken from a start position for at
 * most a given length. ApplyValues reads each row's string through the source storage, cuts it,
 * appends it to the result storage and stores the new index. When null handling is on, null rows
 * map to the result's null marker. GetProperties and Deserialize round-trip the two numbers
 * through a text form that the static regex reads back.
 */
using System;
using C1.DataEngine.Metadata;
using System.Text.RegularExpressions;

namespace C1.DataEngine
{
    internal class Substring : ColumnOperation2
    {
        int _startIndex;
        int _length;
        static Regex regex;

        public Substring(ColumnImpl column, string resultColumn, int startIndex, int length)
            : base(column, resultColumn)
        {
            Initialize(startIndex, length);
        }

        public Substring(int startIndex, int length)
        {
            Initialize(startIndex, length);
        }

        static Substring()
        {
            // Only unsigned digit runs match, so a saved negative number makes Deserialize return
            // null; for example, "startIndexParam: 2, lengthParam: 3" yields the groups "2" and
            // "3".
            regex = new Regex("(.*,\\s)?startIndexParam:\\s(\\d+),\\slengthParam:\\s(\\d+)$");
        }

        void Initialize(int startIndex, int length)
        {
            // The start and length become part of the name, so 2 and 3 give "Substring2_3".
            Name = "Substring" + startIndex.ToString() + "_" + length.ToString();
            _startIndex = startIndex;
            _length = length;
        }

        /// <summary>
        /// values and res are parallel buffers of count storage indices; the loop exits early when
        /// stoping is set, leaving the later res entries unwritten.
        /// </summary>
        internal unsafe override void ApplyValues(long* values, long* res, long count)
        {
            if (EnableNull)
            {
                long srcNull = sources[0].NullValue.CompareValue;
                long resNull = result.NullValue.CompareValue;

                for (int i = 0; i < count && !stoping; i++)
                {
                    if (srcNull == values[i])
                    {
                        res[i] = resNull;
                        continue;
                    }

                    long src = values[i];

                    String str;
                    sources[0].Source.Read(src, out str);
                    // The substring is clamped to the length of the value, so a value that is too
                    // short yields a shorter or empty result.
                    str = _startIndex >= str.Length ? "" : str.Substring(_startIndex, Math.Min(_length, str.Length - _startIndex));
                    long srcc = result.Source.Write(result.Source.Count, str);
                    res[i] = srcc;
                }
            }
            else
            {
                for (int i = 0; i < count && !stoping; i++)
                {
                    long src = values[i];

                    String str;
                    sources[0].Source.Read(src, out str);

                    // With _startIndex 2 and _length 3, "abcdef" gives "cde", "abc" gives "c" and
                    // "ab" gives an empty string.
                    str = _startIndex >= str.Length ? "" : str.Substring(_startIndex, Math.Min(_length, str.Length - _startIndex));

                    long srcc = result.Source.Write(result.Source.Count, str);
                    res[i] = srcc;
                }
            }
        }


        public override string GetProperties()
        {
            string strTemp = base.GetProperties();

            if (!string.IsNullOrEmpty(strTemp))
                strTemp += ", ";
            else
                strTemp = "";

            return string.Format("{0}startIndexParam: {1}, lengthParam: {2}", strTemp, this._startIndex, this._length);
        }

        public static IOperation Deserialize(C1.DataEngine.Metadata.ColumnInfo info)
        {
            Match m = regex.Match(info.OperationProperties);
            Substring subString = null;
            if (m.Success && m.Groups.Count == 4 && m.Groups[2].Success && m.Groups[3].Success)
            {
                int startIndex;
                // A digit run too large for int fails TryParse and falls back to 0 instead of
                // throwing.
                startIndex = int.TryParse(m.Groups[2].Value, out startIndex) ? startIndex : 0;
                int length;
                length = int.TryParse(m.Groups[3].Value, out length) ? length : 0;
                subString = new Substring(info.Meta.FindByFullname(info.OperationColumns[0]), info.FullName, startIndex, length);
            }
            return subString;
        }
    }
}
