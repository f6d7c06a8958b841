/*
 * Lower-cases every value of a string column. preprocess gives the result column a new
 * StringColumn as its Source. Op then reads each row's string by index, lower-cases it, appends it
 * to the result column's Source and puts the returned index in res. Null sentinels map straight to
 * the result's null sentinel.
 */
using System;
using System.Linq;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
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

        internal override void preprocess()
        {
            if (_resultColumn != null)
            {
                // The new store gets a generated name, a string display type, the result table and
                // the result column's current capacity. Nothing happens when there is no result
                // column.
                _resultColumn.Source = new StringColumn(Meta, ColumnImpl.GenerateName(), typeof(string), GetResultTable(),
                    _resultColumn.Capacity, true, false, null);
            }
        }

        internal override unsafe void Op(long* values, long* res, long count)
        {
            if (_allowNull)
            {
                long nullValFrom = _columns[0].NullValue.longValue;
                long nullValTo = _resultColumn.NullValue.longValue;

                for (int i = 0; i < count; i++)
                {
                    if (_cancelled)
                        return;
                    if (nullValFrom == values[i])
                        res[i] = nullValTo;
                    else
                    {
                        Int64 idx = values[i];
                        string s;
                        s = _columns[0].Source.Read(idx, out s);
                        // ToLower uses the current culture, so "TITLE" becomes "title" in most
                        // cultures, but Turkish casing turns "I" into a dotless i.
                        s = s.ToLower();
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
                    Int64 idx = values[i];
                    string s;
                    s = _columns[0].Source.Read(idx, out s);
                    s = s.ToLower();
                    Int64 rs = _resultColumn.Source.Write(_resultColumn.Source.Count, s);
                    res[i] = rs;
                }
            }
        }
    }
}
