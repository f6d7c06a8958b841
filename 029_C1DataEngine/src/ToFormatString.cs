/*
 * Formats each numeric value of a column with a .NET format string and stores the text as a new
 * row of a string result column. The constructor builds that string result column itself, and the
 * format is kept for every call. The numeric Op overloads each compare against the source column's
 * null value when nulls are allowed, call ToString(_format) on the value, append the text to the
 * result column and keep the returned row index in res. GetProperties and Deserialize carry the
 * format through the stored column metadata.
 */
using System;
using System.Text.RegularExpressions;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    [DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class ToFormatString : UnaryOperation
    {
        private string _format;

        /// <summary>
        /// The base receives no result name. The result column is created here with string as its
        /// type, independent of the input column's type.
        /// </summary>
        public ToFormatString(ColumnImpl column, string resultColumn, string format)
            : base(column, null)
        {
            _resultColumn = ColumnImpl.Get(column.Meta, resultColumn, typeof(string), 0L, null);
            Initialize(format);
        }

        public ToFormatString(string format)
        {
            Initialize(format);
        }

        private void Initialize(string format)
        {
            _name = "ToFormatString";
            _format = format;
        }

        public override string GetProperties()
        {
            string properties = base.GetProperties();

            if (!string.IsNullOrEmpty(properties))
                properties += ", ";
            else
                properties = "";

            // The format is appended last and without escaping, so the deserializing regex takes
            // the whole remainder as the format, commas included.
            return properties + "formatParam: " + _format;
        }

        /// <summary>
        /// The optional first group swallows base properties ending in a comma and space. The
        /// second group captures everything after "formatParam: ".
        /// </summary>
        static Regex regex = new Regex(@"(.*,\s)?formatParam:\s(.*)");
        public static IOperation Deserialize(Metadata.ColumnInfo info)
        {
            var m = regex.Match(info.OperationProperties);
            ToFormatString op = null;

            // When formatParam is missing, op stays null and null is returned.
            if (m.Success && m.Groups.Count == 3 && m.Groups[2].Success)
                op = new ToFormatString(info.Meta.FindByFullname(info.OperationColumns[0]), info.FullName, m.Groups[2].Value);
 
            return op;
        }

        /// <summary>
        /// Example: with format "D5", the value 42 becomes "00042", which is written at the result
        /// column's current Count, and res keeps the returned row index.
        /// </summary>
        internal unsafe override void Op(long* values, long* res, long count)
        {
            if (_allowNull)
            {
                long nullValue = _columns[0].NullValue.longValue;
                long nullResValue = _resultColumn.NullValue.longValue;
                // Inputs equal to the source null value map to the result column's null value and
                // write nothing. Other inputs are formatted and written.
                for (int i = 0; i < count; i++)
                    res[i] = (nullValue == values[i]) ? nullResValue : _resultColumn.Write(_resultColumn.Count, values[i].ToString(_format));
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = _resultColumn.Write(_resultColumn.Count, values[i].ToString(_format));
            }
        }

        /// <summary>
        /// Same steps as the long overload, comparing against the source column's int null value.
        /// </summary>
        internal unsafe override void Op(int* values, long* res, long count)
        {
            if (_allowNull)
            {
                int nullValue = _columns[0].NullValue.intValue;
                long nullResValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                    res[i] = (nullValue == values[i]) ? nullResValue : _resultColumn.Write(_resultColumn.Count, values[i].ToString(_format));
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = _resultColumn.Write(_resultColumn.Count, values[i].ToString(_format));
            }
        }

        /// <summary>
        /// Same steps, comparing against the source column's short null value.
        /// </summary>
        internal unsafe override void Op(short* values, long* res, long count)
        {
            if (_allowNull)
            {
                short nullValue = _columns[0].NullValue.shortValue;
                long nullResValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                    res[i] = (nullValue == values[i]) ? nullResValue : _resultColumn.Write(_resultColumn.Count, values[i].ToString(_format));
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = _resultColumn.Write(_resultColumn.Count, values[i].ToString(_format));
            }
        }

        /// <summary>
        /// Same steps, comparing against the source column's sbyte null value.
        /// </summary>
        internal unsafe override void Op(sbyte* values, long* res, long count)
        {
            if (_allowNull)
            {
                sbyte nullValue = _columns[0].NullValue.sbyteValue;
                long nullResValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                    res[i] = (nullValue == values[i]) ? nullResValue : _resultColumn.Write(_resultColumn.Count, values[i].ToString(_format));
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = _resultColumn.Write(_resultColumn.Count, values[i].ToString(_format));
            }
        }

        /// <summary>
        /// Same steps, comparing against the source column's byte null value.
        /// </summary>
        internal unsafe override void Op(byte* values, long* res, long count)
        {
            if (_allowNull)
            {
                byte nullValue = _columns[0].NullValue.byteValue;
                long nullResValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                    res[i] = (nullValue == values[i]) ? nullResValue : _resultColumn.Write(_resultColumn.Count, values[i].ToString(_format));
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = _resultColumn.Write(_resultColumn.Count, values[i].ToString(_format));
            }
        }

        internal unsafe override void Op(char* values, long* res, long count)
        {
        }

        /// <summary>
        /// Uses the double null value. Integer-only formats such as "D5" make double.ToString throw
        /// a FormatException.
        /// </summary>
        internal unsafe override void Op(double* values, long* res, long count)
        {
            if (_allowNull)
            {
                double nullValue = _columns[0].NullValue.doubleValue;
                long nullResValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                    res[i] = (nullValue == values[i]) ? nullResValue : _resultColumn.Write(_resultColumn.Count, values[i].ToString(_format));
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = _resultColumn.Write(_resultColumn.Count, values[i].ToString(_format));
            }
        }

        /// <summary>
        /// Same steps as the double overload, comparing against the source column's float null
        /// value.
        /// </summary>
        internal unsafe override void Op(float* values, long* res, long count)
        {
            if (_allowNull)
            {
                float nullValue = _columns[0].NullValue.floatValue;
                long nullResValue = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count; i++)
                    res[i] = (nullValue == values[i]) ? nullResValue : _resultColumn.Write(_resultColumn.Count, values[i].ToString(_format));
            }
            else
            {
                for (int i = 0; i < count; i++)
                    res[i] = _resultColumn.Write(_resultColumn.Count, values[i].ToString(_format));
            }
        }
    }
}
