/*
 * Derives a lower-cased copy of a string column. preprocess gives the result a fresh string
 * storage. ApplyValues reads each row's text through the source storage, lowers it, appends it to
 * that storage and records the returned index. When null handling is on, null rows map to the
 * result's null marker.
 */
using System;
using C1.DataEngine.Metadata;

namespace C1.DataEngine
{
    internal class ToLowerCase : ColumnOperation2
    {
        public ToLowerCase(ColumnImpl column, string resultColumn):base(column, resultColumn)
        {
            Initialize();
        }

        public ToLowerCase()
        {
            Initialize();
        }

        void Initialize()
        {
             Name ="ToLowerCase";
        }

        /// <summary>
        /// Runs only when a result exists. The new StringColumn gets a generated name and the
        /// result's capacity, and it is the storage that ApplyValues writes into.
        /// </summary>
        internal override void preprocess()
        {
            if (result != null)
            {
                result.Source = new StringColumn(this.Meta, ColumnImpl.GenerateName(), typeof(string), GetResultTable(), result.Capacity, true, false, null);
            }
        }
        internal unsafe override void ApplyValues(long* values, long* res, long count)
        {
            if (this.EnableNull)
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
                    // ToLower without arguments follows the current culture, so the same input can
                    // lower differently on machines with different cultures.
                    str = str.ToLower();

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

                    str = str.ToLower();

                    long srcc = result.Source.Write(result.Source.Count, str);
                    res[i] = srcc;
                }
            }
        }
    }
}
