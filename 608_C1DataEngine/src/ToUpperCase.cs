/*
 * Derives an upper-cased copy of a string column. preprocess swaps in a new string storage for the
 * result, and ApplyValues then reads each source row's text, upper-cases it, appends it there and
 * stores the returned index in res. When null handling is on, rows equal to the source null marker
 * get the result null marker.
 */
using System;
using C1.DataEngine.Metadata;

namespace C1.DataEngine
{
    internal class ToUpperCase : ColumnOperation2
    {
        public ToUpperCase(ColumnImpl column, string resultColumn):base(column, resultColumn)
        {
            Initialize();
        }

        public ToUpperCase()
        {
            Initialize();
        }

        void Initialize()
        {
            Name = "ToUpperCase";
        }

        /// <summary>
        /// Nothing is replaced when result is null. Otherwise the result's storage becomes a new
        /// StringColumn with a generated name and the result's capacity, which is where ApplyValues
        /// appends its output.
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
                    // ToUpper without arguments uses the current culture, so for example "i" may
                    // map to a dotted capital under a Turkish culture.
                    str = str.ToUpper();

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

                    str = str.ToUpper();

                    long srcc = result.Source.Write(result.Source.Count, str);
                    res[i] = srcc;
                }
            }
        }
    }
}
