// Written for 008_C1 from its callers (DataColumnExtender, ViewRowSet.ReadValue, TableExtenderTracker): it
// stands in no part. A schema column's calculation or constraint expression, compiled as the other data row
// evaluators are (RowExpressionEvaluator2), over the row, the column and the value given to it.
using System;
using System.Data;
using C1.C1DataExtender;

internal class ColumnExpressionEvaluator : DataExpressionCodeGenerator
{
	public ColumnExpressionEvaluator() : base()
	{
	}

	/// <summary>The expression's value for the column of the row, given the column's value.</summary>
	public object Evaluate(DataRow row, DataColumn column, object value)
	{
		DataColumnExpressionImplBase impl = (DataColumnExpressionImplBase)this.GetInstance();
		impl.CurrentRow = row;
		impl.column = column;
		impl.newValue = value;
		return this.Evaluate();
	}

	/// <summary>Whether the value may go into the column: a null or DBNull result counts as false.</summary>
	public bool IsValid(DataRow row, DataColumn column, object value)
	{
		object result = this.Evaluate(row, column, value);
		if (result == null || result == DBNull.Value)
			return false;
		return (bool)result;
	}

	protected override Type GetImplementationType()
	{
		return typeof(DataColumnExpressionImplBase);
	}
}
