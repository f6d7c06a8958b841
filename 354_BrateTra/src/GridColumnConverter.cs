/*
 * Exposes a grid's columns as component-model properties of Row objects, so each row can be read
 * column by column. BuildProperties must run first; GetProperties returns the one shared
 * collection it fills and ignores context, value and attributes. Each descriptor reads a cell by
 * resolving its column, then its row's position in the grid. Writing through a descriptor is not
 * supported.
 */
using System;
using C1.Win.BrateTra;

internal class GridColumnConverter : System.ComponentModel.TypeConverter
{
    private BrateTraBase _grid;
    private System.ComponentModel.PropertyDescriptorCollection _props;

    public GridColumnConverter(BrateTraBase g)
    {
        _grid = g;
        _props = new System.ComponentModel.PropertyDescriptorCollection(null);
    }

    /// <summary>
    /// refill property descriptors from column collection
    /// </summary>
    /// <param name="cols">columns</param>
    public void BuildProperties(ColumnCollection cols)
    {
        _props.Clear();
        int index = 0;
        foreach (Column col in cols)
        {
            // Unnamed columns get generated names from a counter that advances only for them, e.g.
            // columns "A", "", "" become A, col0, col1.
            string name = string.IsNullOrEmpty(col.Name) ? "col" + (index++).ToString() : col.Name;
            var prop = new ColumnValueDescriptor(_grid, name, col.DataType, null);
            // This is the column's position at build time, kept as a fallback for name lookup.
            prop.ColIndex = _props.Count;
            _props.Add(prop);
        }
    }

    public override System.ComponentModel.PropertyDescriptorCollection GetProperties(System.ComponentModel.ITypeDescriptorContext context, object value, System.Attribute[] attributes)
    {
        return _props;
    }

    private class ColumnValueDescriptor : System.ComponentModel.TypeConverter.SimplePropertyDescriptor
    {
        private BrateTraBase _grid;
        internal int ColIndex = -1;

        public ColumnValueDescriptor(BrateTraBase grid, string name, Type type, Attribute[] attributes) : base(typeof(Row), name, type, attributes)
        {
            _grid = grid;
        }

        public override object GetValue(object instance)
        {
            if (instance is Row)
            {
                var row = (Row)instance;
                int col = _grid.Cols.IndexOf(this.Name);
                // A negative index from the name lookup falls back to the stored position.
                if (col < 0)
                {
                    col = ColIndex;
                }
                // The row index is the row's position in the collection's items list.
                int r = ((RowColCollection)_grid.Rows).items.IndexOf(row);
                return _grid.GetData(r, col);
            }

            return null;
        }

        public override void SetValue(object instance, object value)
        {
            // Descriptors are read-only; any write throws.
            throw new NotSupportedException();
        }
    }
}
