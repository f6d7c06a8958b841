/*
 * Lower-cases each string of a column into a new row of the result column. Op reads the string at
 * each input row index through the source column's Source, lowers it, appends it to the result
 * column's Source and stores the returned row index in res. When nulls are allowed, inputs equal
 * to the source null value become the result column's null value.
 */
using System;
using SmartAssembly.Attributes;
using System.Reflection;

namespace C1.DataEngine
{
    [DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class ToLowerCase : UnaryOperation
    {
        public ToLowerCase(ColumnImpl column, string resultColumn)
            : base(column, resultColumn)
        {
            Initialize();
        }

        public ToLowerCase()
        {
            Initialize();
        }

        private void Initialize()
        {
            _name = "ToLowerCase";
        }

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
                        // ToLower with no arguments follows the current culture. The same text can
                        // therefore lower differently under different culture settings; under
                        // Turkish rules, for example, "I" becomes a dotless i.
                        sval = sval.ToLower();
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
                    sval = sval.ToLower();
                    long outVal = _resultColumn.Source.Write(_resultColumn.Source.Count, sval);
                    res[i] = outVal;
                }
            }
        }
    }
}
