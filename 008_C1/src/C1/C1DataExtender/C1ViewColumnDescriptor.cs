/*
 * Exposes one C1ViewColumn as a bindable property of C1ViewRow objects. Name, type and read-only
 * state come from the column. Get and set go through the row's indexer, keyed by the column.
 * Values are never reported as needing serialization. C1DataGetColumnInfo builds a
 * ColumnPropertyDictionary for the column on first use and caches it.
 */
using System;
using System.ComponentModel;

namespace C1.C1DataExtender
{
    internal class C1ViewColumnDescriptor : PropertyDescriptor
    {
        private readonly C1ViewColumn _viewColumn;
        private ColumnPropertyDictionary _columnStyleInfo;

        internal C1ViewColumnDescriptor(C1ViewColumn viewColumn)
            : base(viewColumn.ColumnName, null)
        {
            if (viewColumn == null)
                throw new ArgumentNullException();
            _viewColumn = viewColumn;
        }
        
        public override Type ComponentType
        {
            get { return typeof(C1ViewRow); }
        }

        public override bool IsReadOnly
        {
            get { return this.ViewColumn.ReadOnly; }
        }

        public override Type PropertyType
        {
            get { return this.ViewColumn.DataType; }
        }

        public override bool CanResetValue(object component)
        {
            return true;
        }

        public override object GetValue(object component)
        {
            // The component must be a C1ViewRow; any other object throws InvalidCastException here
            // and in SetValue.
            C1ViewRow viewRow = (C1ViewRow)component;
            return viewRow[ViewColumn];
        }

        public override void SetValue(object component, object value)
        {
            C1ViewRow viewRow = (C1ViewRow)component;
            viewRow[ViewColumn] = value;
        }

        public override void ResetValue(object component)
        {
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        public System.Collections.IDictionary C1DataGetColumnInfo()
        {
            // The dictionary is created on the first call, and the same instance is returned on
            // every later call.
            if (_columnStyleInfo == null)
            {
                _columnStyleInfo = new ColumnPropertyDictionary(this.ViewColumn);
            }
            return _columnStyleInfo;
        }

        private C1ViewColumn ViewColumn
        {
            get { return _viewColumn; }
        }
    }
}
