/*
 * Concatenates two string columns row by row into a third. The input arrays hold row indices into
 * the source columns' string storage. Op reads both strings through each column's Source, joins
 * them, appends the joined text to the result column's Source and stores the returned row index in
 * res. When null handling is on, a row whose input matches its column's null value gets the result
 * column's null value instead.
 */
using System;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    [DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class Concatenate : BinaryOperation
    {
        public Concatenate(ColumnImpl column1, ColumnImpl column2, string resultColumn)
            : base(column1, column2, resultColumn)
        {
            Initialize();
        }

        public Concatenate()
        {
            Initialize();
        }

        private void Initialize()
        {
            _name = "Concatenate";
        }

        /// <summary>
        /// col1, col2 and res are parallel arrays of count entries, and entry i of each refers to
        /// the same row.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool checkCol1 = _columns[0].AllowNull;
                bool checkCol2 = _columns[1].AllowNull;

                // A column that does not allow nulls gets 0 here. That 0 is never compared,
                // because its check flag is false.
                long nullValueIn1 = checkCol1 ? _columns[0].NullValue.longValue : 0;
                long nullValueIn2 = checkCol2 ? _columns[1].NullValue.longValue : 0;
                long nullValueOut = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count; i++)
                {
                    // A null on either side makes the whole row null. For example, a null first
                    // value and "x" give the result null value, not "x".
                    if ((checkCol1 && nullValueIn1 == col1[i]) || (checkCol2 && nullValueIn2 == col2[i]))
                    {
                        res[i] = nullValueOut;
                    }
                    else
                    {
                        long val1 = col1[i];
                        string sval1;
                        sval1 = _columns[0].Source.Read(val1, out sval1);

                        long val2 = col2[i];
                        string sval2;
                        sval2 = _columns[1].Source.Read(val2, out sval2);

                        string sval = sval1 + sval2;

                        // The current Count is passed as the position to append at the end. res
                        // keeps the index that Write returns, not the position that was passed.
                        long outVal = _resultColumn.Source.Write(_resultColumn.Source.Count, sval);
                        res[i] = outVal;
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    long val1 = col1[i];
                    string sval1;
                    sval1 = _columns[0].Source.Read(val1, out sval1);

                    long val2 = col2[i];
                    string sval2;
                    sval2 = _columns[1].Source.Read(val2, out sval2);
                    
                    string sval = sval1 + sval2;

                    long outVal = _resultColumn.Source.Write(_resultColumn.Source.Count, sval);
                    res[i] = outVal;
                }
            }
        }
    }
}
