/*
 * Joins two string columns row by row. Each input row holds a long index into its source's string
 * storage, and Op reads both strings, writes their concatenation into the result's storage and
 * records the returned index. When null handling is on, a null on either side yields the result's
 * null marker. The loop halts early once stoping is set.
 */
using System;
using C1.DataEngine.Metadata;

namespace C1.DataEngine
{
    internal class Concatenate : BinaryOperation
    {
        public Concatenate(ColumnImpl column1, ColumnImpl column2, string resultColumn) : base(column1, column2, resultColumn)
        {
            Initialize();
        }

        public Concatenate()
        {
            Initialize();
        }

        void Initialize()
        {
            this.Name = "Concatenate";
        }

        /// <summary>
        /// col1, col2 and res are parallel arrays of count entries, and res[i] receives the storage
        /// index of the joined text; for example, rows holding "ab" and "cd" produce a new entry
        /// holding "abcd".
        /// </summary>
        internal override void Op(long[] col1, long[] col2, long[] res, int count)
        {
            if (EnableNull)
            {
                bool b1 = sources[0].AllowNull, b2 = sources[1].AllowNull;
                // A side that disallows null gets 0 here, but that 0 is never compared, because b1
                // and b2 guard the null test below.
                long srcNull1 = b1 ? sources[0].NullValue.CompareValue : 0, srcNull2 = b2 ? sources[1].NullValue.CompareValue : 0;
                long resNull = result.NullValue.CompareValue;

                for (int i = 0; i < count && !stoping; i++)
                {
                    if (b1 && srcNull1 == col1[i] || b2 && srcNull2 == col2[i])
                    {
                        res[i] = resNull;
                        continue;
                    }

                    long src1 = col1[i];
                    String str1;
                    sources[0].Source.Read(src1, out str1);

                    long src2 = col2[i];

                    String str2;
                    sources[1].Source.Read(src2, out str2);

                    string str = str1 + str2;
                    long srcc = result.Source.Write(result.Source.Count, str);
                    res[i] = srcc;
                }
            }
            else
            {
                for (int i = 0; i < count && !stoping; i++)
                {
                    long src1 = col1[i];
                    String str1;
                    sources[0].Source.Read(src1, out str1);

                    long src2 = col2[i];

                    String str2;
                    sources[1].Source.Read(src2, out str2);

                    string str = str1 + str2;

                    long srcc = result.Source.Write(result.Source.Count, str);
                    res[i] = srcc;
                }
            }
        }
    }
}
