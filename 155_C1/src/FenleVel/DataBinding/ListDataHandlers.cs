// In no part: the data handlers 019's C1DataBinding makes for a source that is not a data set of the schema (its
// CreateDataHandler: a binding source, a list source, a list, any enumerable, and an expression whose value is
// one of these): each takes the source's items into a table (a column for each property of the items, the
// columns of a row view's table, one column "Value" for items without properties) and walks it as 015's
// DataSetHandler walks a data set's (DataHandlerBase).
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace C1.FenleVel.DataBinding
{
    /// <summary>A data handler over the items of a list-like source, taken into a table once.</summary>
    internal abstract class ListDataHandlerBase : DataHandlerBase
    {
        private const string ValueColumn = "Value";

        private DataTable _table;

        protected ListDataHandlerBase(C1DataBinding owner)
            : base(owner)
        {
        }

        /// <summary>The source's items (null for none).</summary>
        protected abstract IEnumerable GetItems();

        public override DataTable TableDefinition
        {
            get
            {
                if (_table == null)
                    _table = CreateTable(GetItems());
                return _table;
            }
        }

        protected override void InternalBeginDataEnumeration()
        {
            SetPosition(-1);
        }

        protected override void InternalFirst()
        {
            SetPosition(-1);
        }

        /// <summary>A detail binding over the same source shares the table through a chained handler.</summary>
        public override IDataHandler CopyFor(C1DataBinding binding)
        {
            return new ChainedDataHandler(binding, this);
        }

        private static DataTable CreateTable(IEnumerable items)
        {
            var table = new DataTable();
            if (items == null)
                return table;
            PropertyDescriptorCollection properties = null;
            ITypedList typed = items as ITypedList;
            if (typed != null)
                properties = typed.GetItemProperties(null);
            foreach (object item in items)
            {
                DataRowView rowView = item as DataRowView;
                if (properties == null)
                {
                    properties = rowView != null || item == null || item is string || item.GetType().IsPrimitive
                        ? new PropertyDescriptorCollection(null)
                        : TypeDescriptor.GetProperties(item);
                    AddColumns(table, rowView, properties);
                }
                else if (table.Columns.Count == 0)
                    AddColumns(table, rowView, properties);
                table.Rows.Add(RowValues(table, item, rowView, properties));
            }
            return table;
        }

        private static void AddColumns(DataTable table, DataRowView rowView, PropertyDescriptorCollection properties)
        {
            if (rowView != null)
            {
                foreach (DataColumn column in rowView.Row.Table.Columns)
                    table.Columns.Add(column.ColumnName, column.DataType);
                return;
            }
            foreach (PropertyDescriptor property in properties)
                table.Columns.Add(property.Name, Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType);
            if (table.Columns.Count == 0)
                table.Columns.Add(ValueColumn, typeof(object));
        }

        private static object[] RowValues(DataTable table, object item, DataRowView rowView, PropertyDescriptorCollection properties)
        {
            var values = new object[table.Columns.Count];
            for (int i = 0; i < values.Length; i++)
            {
                string name = table.Columns[i].ColumnName;
                object value;
                if (rowView != null)
                    value = rowView.Row.Table.Columns.Contains(name) ? rowView[name] : null;
                else if (properties.Count > 0)
                {
                    PropertyDescriptor property = properties.Find(name, false);
                    value = property == null || item == null ? null : property.GetValue(item);
                }
                else
                    value = item;
                values[i] = value ?? DBNull.Value;
            }
            return values;
        }
    }

    /// <summary>The items of a list.</summary>
    internal class DataHandlerIList : ListDataHandlerBase
    {
        public DataHandlerIList(C1DataBinding owner)
            : base(owner)
        {
        }

        protected override IEnumerable GetItems()
        {
            return Owner.ResolvedValue as IList;
        }
    }

    /// <summary>The items of any enumerable.</summary>
    internal class DataHandlerIEnumerable : ListDataHandlerBase
    {
        public DataHandlerIEnumerable(C1DataBinding owner)
            : base(owner)
        {
        }

        protected override IEnumerable GetItems()
        {
            return Owner.ResolvedValue as IEnumerable;
        }
    }

    /// <summary>The list a list source gives (a System.Data data set gives its first table's view).</summary>
    internal class DataHandlerIListSource : ListDataHandlerBase
    {
        public DataHandlerIListSource(C1DataBinding owner)
            : base(owner)
        {
        }

        protected override IEnumerable GetItems()
        {
            IListSource source = Owner.ResolvedValue as IListSource;
            return source == null ? null : source.GetList();
        }
    }

    /// <summary>The items a binding source shows (its list, filtered and sorted).</summary>
    internal class DataHandlerBindingSource : ListDataHandlerBase
    {
        public DataHandlerBindingSource(C1DataBinding owner)
            : base(owner)
        {
        }

        protected override IEnumerable GetItems()
        {
            BindingSource source = Owner.ResolvedValue as BindingSource;
            return source == null ? null : source.List;
        }
    }

    /// <summary>The items of the value of the binding's source expression (resolved when the walk needs it): a
    /// list source's list, or any enumerable's items.</summary>
    internal class DataHandlerExpression : ListDataHandlerBase
    {
        public DataHandlerExpression(C1DataBinding owner)
            : base(owner)
        {
        }

        protected override IEnumerable GetItems()
        {
            Owner.ResolveExpressionSource();
            object value = Owner.ResolvedValue;
            IListSource listSource = value as IListSource;
            if (listSource != null)
                return listSource.GetList();
            return value is string ? null : value as IEnumerable;
        }
    }
}
