/*
 * Evaluates a generated row expression for a single view row. The row is stored on the
 * implementation object and then the base evaluator is called. IsRowExpressionTrue maps null or
 * DBNull to false.
 */
using System;
using C1.C1DataExtender;

internal class RowExpression : DataExpressionCodeGenerator
{
  #region Constructor

  public RowExpression() : base()
  {
  }

  #endregion

  #region Methods

  public object GetRowExpressionValue(C1ViewRow row)
  {
    C1ViewRowExpressionImplBase impl = (C1ViewRowExpressionImplBase)base.Impl;
    // The row is assigned before Evaluate so that this call's row, not one left from an earlier
    // call, sits on the implementation object.
    impl.row = row;
    return base.Evaluate();
  }

  public bool IsRowExpressionTrue(C1ViewRow row)
  {
    object result = this.GetRowExpressionValue(row);
    if (result == null || result == DBNull.Value)
      return false;
    return (bool) result;
  }

  #endregion

  #region Overrides

  protected override Type GetImplementationType()
  {
    return typeof(C1ViewRowExpressionImplBase);
  }

  #endregion
}
