/*
 * Applies a caller-supplied callback to a range of one or more source columns in a single call,
 * then sets the result count to the range length. The constructors accept a single column or a
 * MultiColumn. `process` wraps the sources and the result as Values and passes the range start,
 * range length and an optional filter pointer. `Deserialize` rebuilds an instance by reflection
 * from stored metadata.
 */
namespace C1.DataEngine
{
	using System;
	using System.Linq;

	internal partial class CustomOperation : BaseOperation
	{
		#region internal

		public CustomOperation(string name, Type resultType, OpCallback callback)
		{
			Init(name, resultType, callback);
		}

		public CustomOperation(string name, IColumn column, string resultColumn, Type resultType, OpCallback callback)
		{
			Init(name, resultType, callback);

			MultiColumn col = column as MultiColumn != null ? column as MultiColumn : new MultiColumn((ColumnImpl)(column as ColumnImpl));
			_columns = col.Columns;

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
			// Falls back to the base display type when no result type was given.
			if (_resultColumnType != null)
				return _resultColumnType;
			return base.GetResultDisplayType();
		}

		internal unsafe override void process()
		{
			// prefetch columns' pointers and result column's pointer
			Values[] cols = new Values[_columns.Length];
			Values res = new Values(_resultColumn);
			for (int i = 0; i < cols.Length; ++i)
			{
				cols[i] = new Values(_columns[i]);
			}
			// call callback function
			_callback(cols, _range.StartPosition, _range.Length, res, _filterOids == null ? (long*)0 : (long*)_filterOids.PtrRead);
			// The count is set to the range length whatever the callback actually wrote.
			_resultColumn.Count = _range.Length;
		}

		/// <summary>
		/// Recreates an operation from column info
		/// </summary>
		/// <param name="info">column info</param>
		/// <returns>Operation instance</returns>
		public static IOperation Deserialize(Metadata.ColumnInfo info)
		{
			object[] pars = new object[2];
			pars[0] = new MultiColumn(Utils.GetColumns(info.Meta, info.OperationColumns)).Columns;
			pars[1] = info.FullName;
			Type[] types = new Type[pars.Length];
			types[0] = typeof(ColumnImpl[]);
			types[1] = typeof(string);

			// Looks up the type named in the stored info and invokes its (ColumnImpl[], string)
			// constructor.
			return Type.GetType(info.Operation).GetConstructor(types).Invoke(pars) as IOperation;
		}

		#endregion
	}
}
