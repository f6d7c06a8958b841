/*
 * Upper-cases every value of a string column. preprocess replaces the result column's Source with
 * a new StringColumn. Op then reads each row's string by index, upper-cases it, appends it to the
 * result column's Source and stores the returned index in res. Rows holding the source null
 * sentinel get the result's null sentinel instead.
 */
using System;
using System.Linq;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal class ToUpperCase : UnaryOperation
    {
        public ToUpperCase(ColumnImpl column, string resultColumn)
            : base(column, resultColumn)
        {
            Initialize();
        }

        public ToUpperCase()
        {
            Initialize();
        }

        private void Initialize()
        {
            _name = "ToUpperCase";
        }

        internal override void preprocess()
        {
            if (_resultColumn != null)
            {
                // The replacement store gets a generated name, a string display type, the result
                // table and the result column's current capacity. Nothing happens when there is no
                // result column.
                _resultColumn.Source = new StringColumn(Meta, ColumnImpl.GenerateName(), typeof(string),
                    GetResultTable(), _resultColumn.Capacity, true, false, null);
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
                        // ToUpper uses the current culture, so "title" becomes "TITLE" in most
                        // cultures, while Turkish casing turns "i" into a dotted capital İ.
                        s = s.ToUpper();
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
                    s = s.ToUpper();
                    Int64 rs = _resultColumn.Source.Write(_resultColumn.Source.Count, s);
                    res[i] = rs;
                }
            }
        }
    }
}
