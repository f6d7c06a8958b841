// Written from the callers (043's DataBoundExcel: DataHelper, TableDataContext, ApplyContext and the field
// expressions): the data a template's cells are evaluated against, a table or one row of it, and a column of the data.
namespace C1.DataBoundExcel.DataContext
{
    using System;

    /// <summary>One column of the exported data: its field name, value type and how to read it from an item.</summary>
    internal class DataColumnInfo
    {
        public DataColumnInfo(string fieldName, Type valueType, Func<object, object> getter)
        {
            FieldName = fieldName;
            ValueType = valueType;
            Getter = getter;
        }

        public string FieldName { get; private set; }

        public Type ValueType { get; private set; }

        public Func<object, object> Getter { get; private set; }
    }

    /// <summary>The data that a cell's expression reads its field values from.</summary>
    internal abstract class BaseDataContext
    {
        protected BaseDataContext(object data, BaseDataContext parent = null)
        {
            Data = data;
            Parent = parent;
        }

        public object Data { get; private set; }

        public BaseDataContext Parent { get; private set; }

        public abstract object GetValue(string fieldName);
    }

    /// <summary>One item of a table: its fields are read through the table's column getters.</summary>
    internal class RowDataContext : BaseDataContext
    {
        public RowDataContext(object data, TableDataContext parent)
            : base(data, parent)
        {
        }

        public override object GetValue(string fieldName)
        {
            var table = Parent as TableDataContext;
            return table == null ? null : table.GetItemValue(Data, fieldName);
        }
    }
}
