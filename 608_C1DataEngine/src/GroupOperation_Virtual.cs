/*
 * Default accumulator hooks: the accumulator starts at zero, and the result is the column's null
 * value when every row of the current group is null.
 */
using System;

#pragma warning disable
namespace C1.DataEngine
{
  partial class GroupOperation : BaseGroupOperation
  {
    internal virtual void InitAccumulator(out Int64 acc)
    {
      acc = 0;
    }

    internal virtual Int64 ResultAccumulator(Int64 acc)
    {
      if (_allowNull && _curGroupNullsCount == _curGroupLen)
        return _resultColumn.NullValue.longValue;
      return acc;
    }
  }
}
