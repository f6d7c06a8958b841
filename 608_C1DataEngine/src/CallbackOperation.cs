/*
 * Applies a caller-supplied OpCallback to whole columns. process wraps each source column and the
 * result column in Values, then passes the range start and length plus a pointer to the filter
 * oids, or null when there is no filter. It finally sets the result count to the range length.
 */
using System;
using C1.DataEngine;

internal partial class CallbackOperation : OperationBase
{
    public CallbackOperation(string op, Type type, OpCallback callback)
    {
        this.ConstructColumnOperation(op, type, callback);
    }

    public CallbackOperation(string op, IColumn column, string resultColumn, Type type, OpCallback callback)
    {
        this.ConstructColumnOperation(op, type, callback);
        // A single column is wrapped in a MultiColumn so that _columns is always an array.
        var c = column is MultiColumn ? column as MultiColumn : new MultiColumn(column as ColumnImpl);
        _columns = c.Columns;
        _resultColumnName = resultColumn;
    }

    void ConstructColumnOperation(string op, Type type, OpCallback callback)
    {
        _name = op;
        _resultDisplayType = type;
        _op = callback;
    }

    public override Type GetResultDisplayType()
    {
        if (_resultDisplayType != null)
            return _resultDisplayType;
        return base.GetResultDisplayType();
    }

    internal override unsafe void process()
    {
        Values[] cols = new Values[_columns.Length];
        Values res = new Values(_resultColumn);
        for (int i = 0; i < cols.Length; i++)
        {
            cols[i] = new Values(_columns[i]);
        }
        _op(cols, this._range.StartPosition, this._range.Length, res, _filterOids != null ? (long*)_filterOids.PtrRead : null);
        _resultColumn.Count = _range.Length;
    }

    /// <summary>
    /// Builds the operation by reflection. The type named in Operation must resolve through
    /// Type.GetType and offer a public constructor taking (ColumnImpl[], string), which receives
    /// the resolved columns and the full column name.
    /// </summary>
    public static IOperation CreateCustomOperation(Metadata.ColumnInfo colInfo)
    {
        Type[] types = new Type[2];
        object[] args = new object[types.Length];
        var ms = new MultiColumn(Utils.GetColumns(colInfo.Meta, colInfo.OperationColumns));
        args[0] = ms.Columns;
        args[1] = colInfo.FullName;
        types[0] = typeof(ColumnImpl[]);
        types[1] = typeof(string);
        return Type.GetType(colInfo.Operation).GetConstructor(types).Invoke(args) as IOperation;
    }
}
