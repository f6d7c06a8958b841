/*
 * Contract for a control with a bindable item source, expression editors, and cell writes by row
 * and column name.
 */
using System.Collections;

namespace C1.Xaml.ExpressionEditor
{
  public interface ISupportExpressions
  {
    #region Properties
    IEnumerable ItemsSource { get; set; }
    ExpressionEditorCollection ExpressionEditors { get; }
    #endregion

    #region Methods
    void SetCellValue(int row, string colName, object value);
    #endregion
  }
}
