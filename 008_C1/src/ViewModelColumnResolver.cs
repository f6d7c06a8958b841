/// <summary>
/// Turns a parsed expression node into a reference to a view model column. ResolveColumnRef gathers
/// a column name and an optional table alias from the node's children. FindColumn then looks
/// through the view model's nodes for a table holding that column. It returns the effective model
/// column that pairs that data column with that same view node. The view model must be set before
/// resolving, through the constructor or SetViewModel.
/// </summary>
internal class ViewModelColumnResolver: ExpressionBuilder {
  private C1.C1DataExtender.C1ViewModel viewModel;
  public ViewModelColumnResolver() : this((C1.C1DataExtender.C1ViewModel) (null)) {
  }
  public ViewModelColumnResolver(C1.C1DataExtender.C1ViewModel viewModel) {
    this.viewModel = viewModel;
  }
  public C1.C1DataExtender.C1ViewModel GetViewModel() {
    return this.viewModel;
  }
  public bool IsConfigured() {
    // The checks short-circuit, so each step runs only if every earlier one succeeded.
    return this.TryParse() && this.TryBuildElements() && this.TryBuildTree();
  }
  internal void SetViewModel(C1.C1DataExtender.C1ViewModel viewModel) {
    this.viewModel = viewModel;
  }
  protected override C1.C1DataExtender.EomColumnRef ResolveColumnRef(antlr.collections.AST node) {
    // A missing view model is a usage error, not a failed lookup.
    if (this.GetViewModel() == null) {
      throw new System.InvalidOperationException();
    }
    if (node == null || node.Type != 6) {
      return null;
    }
    string columnName = null;
    string tableAlias = null;
    // If a child type repeats, its last occurrence wins.
    for (antlr.collections.AST child = node.getFirstChild(); child != null; child = child.getNextSibling()) {
      switch (child.Type) {
        case 10:
          columnName = child.getText();
          continue;
        case 11:
          tableAlias = child.getText();
          continue;
        default:
          continue;
      }
    }
    if (StringHelper.c(columnName)) {
      return null;
    }
    C1.C1DataExtender.ViewModelColumn column = this.FindColumn(columnName, tableAlias);
    if (column != null) {
      ViewModelColumnRef operand = new ViewModelColumnRef();
      // The caller gets a new instance built from the found column's node, data column and alias.
      operand.ModelColumn = new C1.C1DataExtender.ViewModelColumn(column.ViewNode, column.DataColumn, column.ColumnAlias);
      return operand;
    }
    return null;
  }
  private C1.C1DataExtender.ViewModelColumn FindColumn(string columnName, string tableAlias) {
    if (StringHelper.c(columnName) || this.GetViewModel() == null) {
      return null;
    }
    foreach (C1.C1DataExtender.ViewNode viewNode in this.GetViewModel().AllViewNodes) {
      // A null alias matches any node with a table; otherwise aliases compare case-insensitively.
      bool matches = viewNode.Table != null && (tableAlias == null || string.Compare(viewNode.TableAlias, tableAlias, true) == 0);
      if (matches) {
        System.Data.DataColumn dataColumn = viewNode.Table.Columns[columnName];
        if (dataColumn != null) {
          foreach (C1.C1DataExtender.ViewModelColumn column in this.GetViewModel().ColumnsEffectiveInternal) {
            // Both comparisons are by reference, so a same-named column on another node never
            // matches.
            if ((object) column.DataColumn == (object) dataColumn && (object) column.ViewNode == (object) viewNode) {
              return column;
            }
          }
        }
        // With an alias, only the first matching node is searched. Without one, a node lacking the
        // column lets the search go on to the next node.
        if (tableAlias != null) {
          return null;
        }
      }
    }
    return null;
  }
}
