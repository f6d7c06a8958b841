/*
 * Derives a string column in which every occurrence of one text is swapped for another, row by
 * row. The two texts are saved into and restored from the column's properties string.
 * GetProperties writes them in a quoted form that the static regex in Deserialize parses back, so
 * the two formats must change together.
 */
using System;
using C1.DataEngine.Metadata;
using System.Text.RegularExpressions;

namespace C1.DataEngine
{
    internal class Replace : ColumnOperation2
    {
        string _oldValue;
        string _newValue;
        static Regex regex;

        public Replace(ColumnImpl column, string resultColumn, string oldValue, string newValue)
            : base(column, resultColumn)
        {
            Initialize(oldValue, newValue);
        }

        public Replace(string oldValue, string newValue)
        {
            Initialize(oldValue, newValue);
        }

        static Replace()
        {
            // Group 1 is an optional prefix from the base properties ending in ", ", group 2 the
            // old text and group 3 the new text; for example, 'x, oldValueParam: "a",
            // newValueParam: "b"' yields "a" and "b".
            regex = new Regex("(.*,\\s)?oldValueParam:\\s\"(.*)\",\\snewValueParam:\\s\"(.*)\"$");
        }

        void Initialize(string oldValue, string newValue)
        {
            // The name embeds both texts, so replacing "a" with "b" gives the name "Replacea_b".
            Name = "Replace" + oldValue + "_" + newValue;
            _newValue = newValue;
            _oldValue = oldValue;
        }

        internal unsafe override void ApplyValues(long* values, long* res, long count)
        {
            if (this.EnableNull)
            {
                long srcNull = sources[0].NullValue.CompareValue;
                long resNull = result.NullValue.CompareValue;

                for (int i = 0; i < count && !stoping; i++)
                {
                    // A row equal to the source null marker gets the result null marker without
                    // its string being read.
                    if (srcNull == values[i])
                    {
                        res[i] = resNull;
                        continue;
                    }

                    long src = values[i];



                    String str;
                    sources[0].Source.Read(src, out str);
                    // String.Replace compares ordinally and throws when _oldValue is null or
                    // empty.
                    str = str.Replace(this._oldValue, this._newValue);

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

                    str = str.Replace(this._oldValue, this._newValue);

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

            return String.Format("{0}oldValueParam: \"{1}\", newValueParam: \"{2}\"", strTemp, this._oldValue, this._newValue);
        }

        /// <summary>
        /// Returns null when the properties do not match the pattern; otherwise the source column
        /// is looked up by the full name of the first operation column.
        /// </summary>
        public static IOperation Deserialize(Metadata.ColumnInfo info)
        {
            Match m = regex.Match(info.OperationProperties);
            Replace replace = null;
            if (m.Success && m.Groups.Count == 4 && m.Groups[2].Success && m.Groups[3].Success)
            {
                replace = new Replace(info.Meta.FindByFullname(info.OperationColumns[0]), info.FullName, m.Groups[2].Value, m.Groups[3].Value);
            }
            return replace;
        }
    }
}
