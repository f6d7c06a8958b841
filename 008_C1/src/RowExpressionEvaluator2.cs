/*
 * Evaluates a compiled expression against one DataRow by setting CurrentRow on the generated
 * DataRowExpressionImplBase instance before calling Evaluate, so each evaluation uses the row
 * passed in. IsTrue turns a null or DBNull result into false.
 */
using System.Data;
using System;

internal class RowExpressionEvaluator2 : DataExpressionCodeGenerator {
  public RowExpressionEvaluator2() : base() {
  }
 
  public object EvaluateValue(System.Data.DataRow row) {
    C1.C1DataExtender.DataRowExpressionImplBase impl = ((C1.C1DataExtender.DataRowExpressionImplBase)(this.GetInstance()));
    impl.CurrentRow = row;
    return this.Evaluate();
  }
 
  public bool IsTrue(System.Data.DataRow row) {
    object value = this.EvaluateValue(row);
    if (((value == null) || (value == System.DBNull.Value))) {
      return false;
    }
 
    // Any other non-boolean result throws InvalidCastException here.
    return ((bool)(value));
  }
 
  protected override System.Type GetImplementationType() {
    return typeof(C1.C1DataExtender.DataRowExpressionImplBase);
  }
}
