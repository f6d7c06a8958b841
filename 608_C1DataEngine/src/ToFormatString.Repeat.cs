/*
 * Turns each value of a numeric column into text using a .NET format string and stores the text in
 * a string result column. Each Op overload reads the raw values of one element type and calls
 * ToString(_format) on each. It appends the text to the result column and keeps the returned index
 * in res. Input null sentinels map to the result's null sentinel. The constructor builds the
 * string result column itself, and GetProperties and Deserialize carry the format through the
 * operation's property text.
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
    internal class ToFormatString : UnaryOperation
    {
        /// <summary>
        /// The base receives null for the result name. The result is created here instead with
        /// ColumnImpl.Get, as a string column with capacity 0.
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
            // The name stays "ToFormatString" whatever the format; the format itself is kept in
            // _format.
            _name = "ToFormatString";
            _format = format;
        }

        public override string GetProperties()
        {
            string result = base.GetProperties();
            if (!string.IsNullOrEmpty(result))
                result += ", ";
            else
                result = "";
            // The format is written unquoted: "N2" gives formatParam: N2, preceded by the base
            // properties and ", " when there are any.
            return result + "formatParam: " + _format;
        }

        /// <summary>
        /// Group 2 takes everything after "formatParam: " to the end of the line, so a format
        /// containing spaces or commas is recovered whole.
        /// </summary>
        private static readonly Regex regex = new Regex(@"(.*,\s)?formatParam:\s(.*)");
        public override Type GetResultDisplayType()
        {
            return typeof(System.String);
        }

        public static IOperation Deserialize(Metadata.ColumnInfo info)
        {
            // Text without formatParam yields null. The source column is the first name in
            // OperationColumns.
            Match match = regex.Match(info.OperationProperties);
            ToFormatString result = null;
            if (match.Success && match.Groups.Count == 3 && match.Groups[2].Success)
            {
                result = new ToFormatString(info.Meta.FindByFullname(info.OperationColumns[0]), info.FullName, match.Groups[2].Value);
            }
            return result;
        }

        /// <summary>
        /// ToString(_format) uses the current culture: 1234567 with "N0" gives "1,234,567" where
        /// the group separator is a comma. The loop condition ends the pass as soon as _cancelled
        /// is set.
        /// </summary>
        internal override unsafe void Op(Int64* values, Int64* res, Int64 count)
        {
            if (_allowNull)
            {
                // nullValue is the source column's sentinel and nullValFrom is the result
                // column's. Matching rows get the result sentinel without any text being written.
                Int64 nullValue = _columns[0].NullValue.longValue;
                Int64 nullValFrom = _resultColumn.NullValue.longValue;
                // res stores the index that Write returns for each new string, not the text
                // itself.
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (nullValue == values[i]
                        ? nullValFrom
                        : _resultColumn.Write(_resultColumn.Count, values[i].ToString(_format)));
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = _resultColumn.Write(_resultColumn.Count, values[i].ToString(_format));
            }
        }
        /// <summary>
        /// Same steps as the Int64 overload for Int32 values, with the sentinel read as intValue.
        /// </summary>
        internal override unsafe void Op(Int32* values, Int64* res, Int64 count)
        {
            if (_allowNull)
            {
                Int32 nullValue = _columns[0].NullValue.intValue;
                Int64 nullValFrom = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (nullValue == values[i]
                        ? nullValFrom
                        : _resultColumn.Write(_resultColumn.Count, values[i].ToString(_format)));
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = _resultColumn.Write(_resultColumn.Count, values[i].ToString(_format));
            }
        }

        /// <summary>
        /// Same steps for Int16 values, with the sentinel read as shortValue.
        /// </summary>
        internal override unsafe void Op(Int16* values, Int64* res, Int64 count)
        {
            if (_allowNull)
            {
                Int16 nullValue = _columns[0].NullValue.shortValue;
                Int64 nullValFrom = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (nullValue == values[i]
                        ? nullValFrom
                        : _resultColumn.Write(_resultColumn.Count, values[i].ToString(_format)));
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = _resultColumn.Write(_resultColumn.Count, values[i].ToString(_format));
            }
        }

        /// <summary>
        /// Same steps for SByte values, with the sentinel read as sbyteValue.
        /// </summary>
        internal override unsafe void Op(SByte* values, Int64* res, Int64 count)
        {
            if (_allowNull)
            {
                SByte nullValue = _columns[0].NullValue.sbyteValue;
                Int64 nullValFrom = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (nullValue == values[i]
                        ? nullValFrom
                        : _resultColumn.Write(_resultColumn.Count, values[i].ToString(_format)));
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = _resultColumn.Write(_resultColumn.Count, values[i].ToString(_format));
            }
        }


        /// <summary>
        /// Same steps for Byte values, with the sentinel read as byteValue.
        /// </summary>
        internal override unsafe void Op(Byte* values, Int64* res, Int64 count)
        {
            if (_allowNull)
            {
                Byte nullValue = _columns[0].NullValue.byteValue;
                Int64 nullValFrom = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (nullValue == values[i]
                        ? nullValFrom
                        : _resultColumn.Write(_resultColumn.Count, values[i].ToString(_format)));
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = _resultColumn.Write(_resultColumn.Count, values[i].ToString(_format));
            }
        }

        internal override unsafe void Op(Char* values, Int64* res, Int64 count)
        {
        }

        /// <summary>
        /// Same steps for Double values: 3.14159 with "F2" gives "3.14" where the current culture
        /// uses a period as decimal separator.
        /// </summary>
        internal override unsafe void Op(Double* values, Int64* res, Int64 count)
        {
            if (_allowNull)
            {
                Double nullValue = _columns[0].NullValue.doubleValue;
                Int64 nullValFrom = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (nullValue == values[i]
                        ? nullValFrom
                        : _resultColumn.Write(_resultColumn.Count, values[i].ToString(_format)));
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = _resultColumn.Write(_resultColumn.Count, values[i].ToString(_format));
            }
        }

        /// <summary>
        /// Same steps for Single values, with the sentinel read as floatValue.
        /// </summary>
        internal override unsafe void Op(Single* values, Int64* res, Int64 count)
        {
            if (_allowNull)
            {
                Single nullValue = _columns[0].NullValue.floatValue;
                Int64 nullValFrom = _resultColumn.NullValue.longValue;
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = (nullValue == values[i]
                        ? nullValFrom
                        : _resultColumn.Write(_resultColumn.Count, values[i].ToString(_format)));
            }
            else
            {
                for (int i = 0; i < count && !_cancelled; i++)
                    res[i] = _resultColumn.Write(_resultColumn.Count, values[i].ToString(_format));
            }
        }
    }
}
