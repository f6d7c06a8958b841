/*
 * Starts double accumulators at zero. When nulls are allowed, a group whose rows are all null,
 * including an empty group where both counts are zero, yields the result column's NullValue.
 */
namespace C1.DataEngine
{
	partial class GroupOperation
	{
		#region DoubleColumn
		internal virtual void InitAccumulator(out double acc)
		{
			acc = 0;
		}
		internal virtual double ResultAccumulator(double acc)
		{
			if (_allowNull && _curGroupNullsCount == _curGroupLen) return _resultColumn.NullValue.doubleValue;
			return acc;
		}
		#endregion
	}
}
