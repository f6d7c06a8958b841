/*
 * Converts a numeric column into text by formatting each value with a stored .NET format string.
 * The constructor makes a string-typed result column. The ApplyValues overloads for long, int,
 * short, sbyte, byte, double and float read the raw values, check them against that type's null
 * marker, write the formatted text straight into the result and store the returned index.
 * GetProperties saves the format unquoted after "formatParam: ", and Deserialize reads everything
 * after that label back as the format.
 */
using System;
using C1.DataEngine.Metadata;
using System.Text.RegularExpressions;

namespace C1.DataEngine
{
    internal class ToFormatString : ColumnOperation2
    {
        string _format;
        static Regex regex;

        /// <summary>
        /// The base gets no result name; instead the result is created here as a String column
        /// named resultColumn with capacity 0, because the output type differs from the numeric
        /// input.
        /// </summary>
        public ToFormatString(ColumnImpl column, string resultColumn, string format)
            : base(column, null)
        {
            result = ColumnImpl.Get(column.Meta, resultColumn, typeof(String), 0, null);
            Initialize(format);
        }

        public ToFormatString(string format)
        {
            Initialize(format);
        }

        static ToFormatString()
        {
            // Group 2 takes the rest of the text after "formatParam: ", so a format may contain
            // spaces; for example, "formatParam: 0.00" yields "0.00".
            regex = new Regex("(.*,\\s)?formatParam:\\s(.*)");
        }

        /// <summary>
        /// Reports String, so callers see a text column whatever the numeric type of the source.
        /// </summary>
        public override System.Type GetResultDisplayType()
        {
            return typeof(String);
        }

        void Initialize(string format)
        {
            Name = "ToFormatString";
            _format = format;
        }

        public override string GetProperties()
        {
            string strTemp = base.GetProperties();

            if (!string.IsNullOrEmpty(strTemp))
                strTemp += ", ";
            else
                strTemp = "";

            // With an empty base part and the format "N2", this returns "formatParam: N2".
            return strTemp + "formatParam: " + _format;
        }

        public static IOperation Deserialize(Metadata.ColumnInfo info)
        {
            Match m = regex.Match(info.OperationProperties);
            ToFormatString toFormatColumn = null;
            // Returns null when the label is absent. Groups.Count is 3 because group 1 is counted
            // even when its optional prefix does not match.
            if (m.Success && m.Groups.Count == 3 && m.Groups[2].Success)
            {
                toFormatColumn = new ToFormatString(info.Meta.FindByFullname(info.OperationColumns[0]), info.FullName, m.Groups[2].Value);
            }
            return toFormatColumn;
        }

        /// <summary>
        /// Each formatted value goes through result.Write at result.Count, where the other string
        /// operations write through result.Source; res[i] gets the returned index or the result
        /// null marker.
        /// </summary>
        internal unsafe override void ApplyValues(long* values, long* res, long count)
        {
            if (EnableNull)
            {
                long nullValue = sources[0].NullValue.CompareValue;
                long nullResult = result.NullValue.CompareValue;

                for (int i = 0; i < count && !stoping; i++)
                {
                    // Formatting uses the current culture, so 1234 with the format "N0" may give
                    // "1,234" or "1.234" depending on the thread's culture.
                    res[i] = nullValue == values[i] ? nullResult : result.Write(result.Count, ((long)values[i]).ToString(_format));
                }
            }
            else
            {
                for (int i = 0; i < count && !stoping; i++)
                {
                    res[i] = result.Write(result.Count, ((long)values[i]).ToString(_format));
                }
            }
        }

        internal unsafe override void ApplyValues(int* values, long* res, long count)
        {
            if (EnableNull)
            {
                // Each overload compares against the null marker field for its own width, here the
                // int one, while the result marker stays the long CompareValue.
                int nullValue = sources[0].NullValue.intNullValue;
                long nullResult = result.NullValue.CompareValue;


                for (int i = 0; i < count && !stoping; i++)
                {
                    res[i] = nullValue == values[i] ? nullResult : result.Write(result.Count, ((int)values[i]).ToString(_format));
                }
            }
            else
            {
                for (int i = 0; i < count && !stoping; i++)
                {
                    res[i] = result.Write(result.Count, ((int)values[i]).ToString(_format));
                }
            }
        }

        internal unsafe override void ApplyValues(short* values, long* res, long count)
        {
            if (EnableNull)
            {
                short nullValue = sources[0].NullValue.shortNullValue;
                long nullResult = result.NullValue.CompareValue;


                for (int i = 0; i < count && !stoping; i++)
                {
                    res[i] = nullValue == values[i] ? nullResult : result.Write(result.Count, ((short)values[i]).ToString(_format));
                }
            }
            else
            {
                for (int i = 0; i < count && !stoping; i++)
                {
                    res[i] = result.Write(result.Count, ((short)values[i]).ToString(_format));
                }
            }
        }

        /// <summary>
        /// sbyte and byte values are checked against their own null markers in the same way; for
        /// example, the byte 200 with the format "X" gives "C8".
        /// </summary>
        internal unsafe override void ApplyValues(sbyte* values, long* res, long count)
        {
            if (EnableNull)
            {
                sbyte nullValue = sources[0].NullValue.sbyteNullValue;
                long nullResult = result.NullValue.CompareValue;


                for (int i = 0; i < count && !stoping; i++)
                {
                    res[i] = nullValue == values[i] ? nullResult : result.Write(result.Count, ((sbyte)values[i]).ToString(_format));
                }
            }
            else
            {
                for (int i = 0; i < count && !stoping; i++)
                {
                    res[i] = result.Write(result.Count, ((sbyte)values[i]).ToString(_format));
                }
            }
        }

        internal unsafe override void ApplyValues(byte* values, long* res, long count)
        {
            if (EnableNull)
            {
                byte nullValue = sources[0].NullValue.byteNullValue;
                long nullResult = result.NullValue.CompareValue;


                for (int i = 0; i < count && !stoping; i++)
                {
                    res[i] = nullValue == values[i] ? nullResult : result.Write(result.Count, ((byte)values[i]).ToString(_format));
                }
            }
            else
            {
                for (int i = 0; i < count && !stoping; i++)
                {
                    res[i] = result.Write(result.Count, ((byte)values[i]).ToString(_format));
                }
            }
        }

        internal unsafe override void ApplyValues(char* values, long* res, long count)
        {
        }

        internal unsafe override void ApplyValues(double* values, long* res, long count)
        {
            if (EnableNull)
            {
                // The test is exact equality, so only a value equal to the double null marker maps
                // to null; every other value is formatted.
                double nullValue = sources[0].NullValue.doubleNullValue;
                long nullResult = result.NullValue.CompareValue;


                for (int i = 0; i < count && !stoping; i++)
                {
                    res[i] = nullValue == values[i] ? nullResult : result.Write(result.Count, ((double)values[i]).ToString(_format));
                }
            }
            else
            {
                for (int i = 0; i < count && !stoping; i++)
                {
                    res[i] = result.Write(result.Count, ((double)values[i]).ToString(_format));
                }
            }
        }

        /// <summary>
        /// Formatting as float, without widening to double, keeps the float's own shortest text, so
        /// 0.1f with "G" gives "0.1".
        /// </summary>
        internal unsafe override void ApplyValues(float* values, long* res, long count)
        {
            if (EnableNull)
            {
                float nullValue = sources[0].NullValue.floatNullValue;
                long nullResult = result.NullValue.CompareValue;


                for (int i = 0; i < count && !stoping; i++)
                {
                    res[i] = nullValue == values[i] ? nullResult : result.Write(result.Count, ((float)values[i]).ToString(_format));
                }
            }
            else
            {
                for (int i = 0; i < count && !stoping; i++)
                {
                    res[i] = result.Write(result.Count, ((float)values[i]).ToString(_format));
                }
            }
        }
    }
}
