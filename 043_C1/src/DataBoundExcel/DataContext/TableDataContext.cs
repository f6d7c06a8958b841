/*
 * Serves field values of a list of records to expressions and steps through that list for the
 * detail section, using the column getters built from the sample item. Field names are matched
 * without regard to case.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace C1.DataBoundExcel.DataContext
{
    internal class TableDataContext : BaseDataContext
    {
        private readonly IDictionary<string, System.Func<object, object>> _getters = new Dictionary<string, System.Func<object, object>>(System.StringComparer.OrdinalIgnoreCase);
        private readonly IList<object> _rows;

        private int _rowPosition = -1;

        public TableDataContext(IEnumerable data, IEnumerable<DataColumnInfo> columnInfos, BaseDataContext parent = null)
            : base(data, parent)
        {
            // Rows are copied once here, so NextRow walks a fixed snapshot; null data gives no
            // rows.
            _rows = (data == null ? new List<object>() : data.Cast<object>().ToList()).AsReadOnly();
            var firstItem = _rows.FirstOrDefault();
            // With a null or DBNull first row no getters are kept, so every field lookup then
            // gives null.
            if (firstItem == null || ReferenceEquals(firstItem, System.DBNull.Value))
            {
                return;
            }

            if (columnInfos != null)
            {
                // Two column names that differ only by case make Add throw an ArgumentException.
                columnInfos.ToList().ForEach(d => _getters.Add(d.FieldName, d.Getter));
            }
        }

        public object GetItemValue(object item, string fieldName)
        {
            System.Func<object, object> getter;
            return _getters.TryGetValue(fieldName, out getter) ? getter(item) : null;
        }

        public override object GetValue(string fieldName)
        {
            System.Func<object, object> getter;
            var dataContext = Data as IEnumerable;
            if (dataContext == null || !_getters.TryGetValue(fieldName, out getter))
            {
                return null;
            }
            // Lazy: the getter runs over Data each time the returned sequence is enumerated.
            return dataContext.Cast<object>().Select(i => getter(i));
        }

        public bool NextRow(out object row)
        {
            // The cursor starts before the first row and resets to -1 after the last, so the next
            // call starts over. With two rows the calls return true, true, false, then true again.
            if (++_rowPosition >= _rows.Count)
            {
                _rowPosition = -1;
                row = null;
                return false;
            }
            row = _rows[_rowPosition];
            return true;
        }
    }
}
