/*
 * Joins two string columns row by row into a third. Each input row holds an index into its
 * column's string store. Op reads both strings, appends their concatenation to the result column's
 * store and records the returned index in res. A null sentinel in either input gives the result
 * column's null sentinel instead.
 */
using System;
using System.Linq;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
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
        /// col1, col2 and res are parallel: position i in each refers to the same row, and only the
        /// first count entries are used. Once _cancelled is set, the loop returns at once and
        /// leaves later res entries as they were.
        /// </summary>
        internal override void Op(long[] col1, long[] col2, long[] res, int count)
        {
            if (_allowNull)
            {
                bool allowNull1 = _columns[0].AllowNull;
                bool allowNull2 = _columns[1].AllowNull;
                // A column that disallows nulls gets 0 here, but allowNull1 and allowNull2 keep
                // that 0 from ever being compared.
                long nullVal1 = allowNull1 ? _columns[0].NullValue.longValue : 0;
                long nullVal2 = allowNull2 ? _columns[1].NullValue.longValue : 0;
                long nullValTo = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if (allowNull1 && nullVal1 == col1[i] || allowNull2 && nullVal2 == col2[i])
                        res[i] = nullValTo;
                    else
                    {
                        Int64 idx1 = col1[i];
                        string s1;
                        s1 = _columns[0].Source.Read(idx1, out s1);
                        Int64 idx2 = col2[i];
                        string s2;
                        s2 = _columns[1].Source.Read(idx2, out s2);
                        string s = s1 + s2;
                        // The position passed is the store's current Count, so each result is
                        // appended. For example, "ab" and "cd" store "abcd", and res[i] gets
                        // whatever index Write returns.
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
                    Int64 idx1 = col1[i];
                    string s1;
                    s1 = _columns[0].Source.Read(idx1, out s1);
                    Int64 idx2 = col2[i];
                    string s2;
                    s2 = _columns[1].Source.Read(idx2, out s2);
                    string s = s1 + s2;
                    Int64 rs = _resultColumn.Source.Write(_resultColumn.Source.Count, s);
                    res[i] = rs;
                }
            }
        }
    }
}
