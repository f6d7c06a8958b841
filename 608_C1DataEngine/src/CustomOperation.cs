using System;
using C1.DataEngine.Metadata;
using C1.DataEngine.Report;
#if !SSE
#endif


namespace C1.DataEngine
{
    internal partial class CustomOperation : BaseOperation
    {
        public CustomOperation(string name, Type resultType, OpCallback callback)
        {
            Init(name, resultType, callback);
        }

        public CustomOperation(string name, IColumn column, string resultColumn, Type resultType, OpCallback callback)
        {
            Init(name, resultType, callback);

            MultiColumn mc = column is MultiColumn ? column as MultiColumn : new MultiColumn(new ColumnImpl[] { column as ColumnImpl });
            
            _columns = mc.Columns;

            _resultColumnName = resultColumn;
        }

        void Init(string name, Type resultType, OpCallback callback)
        {
            _name = name;
            _resultColumnType = resultType;
            _callback = callback;
        }

        public override Type GetResultDisplayType()
        {
            if (_resultColumnType != null)
                return _resultColumnType;
            return base.GetResultDisplayType();
        }

        unsafe internal override void process()
        {
            Values[] columns = new Values[_columns.Length];
            for (int i = 0; i < columns.Length; i++)
                columns[i] = new Values(_columns[i]);

            Values result = new Values(_resultColumn);
            _callback(columns, _range.StartPosition, _range.Length, result, _filterOids != null ? (long*)_filterOids.PtrRead : (long*)0);

            _resultColumn.Count = _range.Length;
        }

        public static IOperation Deserialize(Metadata.ColumnInfo info)
        {
            object[] values = new object[2];
            values[0] = new MultiColumn(Utils.GetColumns(info.Meta, info.OperationColumns)).Columns;
            values[1] = info.FullName;

            Type[] types = new Type[values.Length];
            types[0] = typeof(ColumnImpl[]);
            types[1] = typeof(string);

            Type t = Type.GetType(info.Operation);
            System.Reflection.ConstructorInfo ci = t.GetConstructor(types);
            IOperation op = ci.Invoke(values) as IOperation;

            return op;
        }
    }
}
