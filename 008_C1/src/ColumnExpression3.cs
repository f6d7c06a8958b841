/*
 * Evaluates a generated column expression for one view row. The row, the column and the proposed
 * new value are written onto the implementation object, and then the base evaluator runs. The
 * boolean wrapper treats null or DBNull results as false.
 */
using System;
using C1.C1DataExtender;

internal class ColumnExpression3 : DataExpressionCodeGenerator
{
  #region Constructor

  public ColumnExpression3()
    : base()
  {
  }

  #endregion

  #region Methods

  public object GetColumnExpressionValue(C1ViewRow row, C1ViewColumn column, object newValue)
  {
    // The cast expects Impl to be a C1ViewColumnExpressionImplBase, the type that
    // GetImplementationType returns, so the two must stay in step.
    C1ViewColumnExpressionImplBase impl = (C1ViewColumnExpressionImplBase)base.Impl;
    impl.row = row;
    impl.column = column;
    impl.newValue = newValue;
    return base.Evaluate();
  }

  public bool IsColumnExpressionTrue(C1ViewRow row, C1ViewColumn column, object newValue)
  {
    object result = this.GetColumnExpressionValue(row, column, newValue);
    // A non-null, non-DBNull result that is not a bool throws InvalidCastException at the cast
    // below.
    if (result == null || result == DBNull.Value)
      return false;
    return (bool)result;
  }

  #endregion

  #region Overrides

  protected override Type GetImplementationType()
  {
    return typeof(C1ViewColumnExpressionImplBase);
  }

  #endregion
}
