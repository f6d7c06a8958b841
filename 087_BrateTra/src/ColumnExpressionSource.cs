/*
 * Connects a grid's columns to an expression engine. It reports which columns are unbound and
 * editable, and it keeps the column captions registered as aliases of column names while aliasing
 * is on. It also supplies the overrides through which the engine reads expressions, stores
 * computed values and asks the owning DataBinder to repaint. Aliases are rebuilt when aliasing is
 * switched on, when the data source changes, after initialization and after an update ends.
 * Columns flagged as needing an expression update have their aliases cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.BrateTra;

internal class ColumnExpressionSource : ColumnEngineBase
{
    private DataBinder _owner;
    private bool _tableAdded;

    /// <summary>
    /// Captions already registered as aliases, created on first use by ExpressionAliases; it is
    /// what stops a caption from being added twice.
    /// </summary>
    private List<string> _expressionAliases;

    public ColumnExpressionSource(DataBinder owner)
    {
        _owner = owner;
        this.ColumnNames = new List<string>();
        ExtendedGridAccess = new ExtendedGridAccess(owner);
    }

    private List<string> ExpressionAliases
    {
        get
        {
            if (_expressionAliases == null)
            {
                _expressionAliases = new List<string>();
            }
            return _expressionAliases;
        }
    }

    /// <summary>
    /// Only a real change of value calls RebuildAliases. Turning aliasing off removes nothing
    /// already registered; it just makes AddAlias and RebuildAliases do nothing.
    /// </summary>
    public bool AliasesEnabled
    {
        get { return _tableAdded; }
        set
        {
            if (_tableAdded != value)
            {
                _tableAdded = value;
                RebuildAliases();
            }
        }
    }

    public bool CanEditExpression(int displayIndex)
    {
        // Editing needs all three: the engine is available, the column allows it, and the column
        // is unbound.
        return IsAvailable && _owner.Cols[displayIndex].AllowExpressionEditing && IsUnboundColumnIndex(displayIndex);
    }

    public bool IsUnboundColumnIndex(int displayIndex)
    {
        // Fixed columns are never treated as unbound, so they can never take an expression.
        if (displayIndex < _owner.Cols.Fixed)
            return false;
        return IsUnboundColumn(_owner.Cols[displayIndex]);
    }

    public bool IsUnboundColumn(Column column)
    {
        // Unbound means the data set has no entry under the column's name; with no DataSet the
        // lookup yields null and every column counts as unbound.
        return _owner.DataSource.DataSet?[column.Name] == null;
    }

    /// <summary>
    /// Opens Expression Editor form
    /// </summary>
    /// <param name="col">The 0-based index of the <see cref="Column"/> to be updated.</param>
    public void OpenExpressionEditorForm(int col)
    {
        if (IsAvailable)
        {
            // The editor is found by reflection on the current source, so a source without a
            // public OpenExpressionEditorForm method makes this call do nothing.
            MethodInfo mi = Source.GetType().GetMethod("OpenExpressionEditorForm");
            if (mi != null)
            {
                Column cell = _owner.Cols[col];
                string columnName = cell.Name;
                if (IsValidColumnName(columnName))
                {
                    // When the column is unknown to ExtendedGridAccess, or there is none, its
                    // alias is cleared before the editor opens.
                    if (ExtendedGridAccess == null || !ExtendedGridAccess.HasColumn(columnName))
                    {
                        ClearColumnAlias(cell);
                    }
                    string Title = string.Format("Edit Expression of the {0} column", columnName);
                    Point location = new Point(Cursor.Position.X, Cursor.Position.Y);
                    // The editor receives the column name, the title, false and the cursor
                    // position. A null or non-string result is stored as an empty expression.
                    string result = (string)mi.Invoke(Source, new object[] { columnName, Title, false, location }) as string;

                    _owner.Cols[col].Expression = result != null ? result : "";
                }
                else
                {
                    throw new ExpressionException(RuntimeStrings.Errors.InvalidExpressionColumnName);
                }
            }
        }
    }

    /// <summary>
    /// Only adds missing aliases and never clears, so captions already in the list are skipped
    /// rather than re-registered.
    /// </summary>
    public void RebuildAliases()
    {
        if (AliasesEnabled)
        {
            foreach (Column column in _owner.Cols)
                AddAlias(column);
        }
    }

    /// <summary>
    /// The engine alias is removed by column name and the caption by text, so a later AddAlias can
    /// register that caption again.
    /// </summary>
    public void ClearColumnAlias(Column a)
    {
        ClearAlias(a.Name);
        ExpressionAliases.Remove(a.Caption);
    }

    public void AddAlias(Column column)
    {
        // Keyed on caption: if two columns share a caption, only the first one seen is registered.
        if (AliasesEnabled && !ExpressionAliases.Contains(column.Caption))
        {
            ExpressionAliases.Add(column.Caption);
            AddAlias(column.Name, column.Caption);
        }
    }

    /// <summary>
    /// If the engine rename fails, false is returned and the aliases are left alone. On success the
    /// caption is dropped and re-added so it maps to the new name, which only happens while
    /// aliasing is enabled.
    /// </summary>
    public bool Rename(string oldName, Column newColumn)
    {
        if (!Rename(oldName, newColumn.Name))
        { return false; }
        ExpressionAliases.Remove(newColumn.Caption);
        AddAlias(newColumn); //update the alias-based expressions
        return true;
    }

    #region Template method overrides

    /// <summary>
    /// data source where the columns are located
    /// </summary>
    protected override object DataSource
    {
        get { return _owner.GetDataSource(); }
    }

    /// <summary>
    /// the table to be added to the data set for binding
    /// </summary>
    protected override string DataMember
    {
        get { return _owner.GetTableName(); }
    }

    protected override void SetCellValue(int dataIdx, string columnName, object value)
    {
        // The engine speaks in column names, so the name is turned back into a grid column index
        // before the unbound value is stored.
        _owner.SetUnboundValue(dataIdx, _owner.Cols.IndexOf(columnName, true), value);
    }

    protected override bool TryGetRowData(int index, out object row)
    {
        // get source row for the row (skip fixed rows)
        Row gridRow = _owner.Rows[index];
        // A DataIndex of -1 means the grid row has no source row, so the engine gets false and a
        // null row.
        if (gridRow.DataIndex > -1)
        {
            row = gridRow.DataSource;
            return true;
        }
        row = null;
        return false;
    }

    protected override string GetExpression(string columnName)
    {
        return _owner.Cols[columnName].Expression;
    }

    protected override bool IsColumnChanged(string columnName)
    {
        return _owner.Cols[columnName].NeedsExpressionUpdate;
    }

    protected override bool IsColumnUnbound(string columnName)
    {
        return IsUnboundColumn(_owner.Cols[columnName]);
    }

    /// <summary>
    /// Only the aliases of flagged columns are cleared. Re-adding them is left to a later
    /// RebuildAliases or AddAlias.
    /// </summary>
    public override void RefreshChangedAliases()
    {
        foreach (Column col in _owner.Cols)
        {
            if (col.NeedsExpressionUpdate)
            {
                ClearColumnAlias(col);
            }
        }
    }

    protected override void RepaintRange(int index, string columnName)
    {
        _owner.OnResetBindRequired(GridChangedTypeEnum.RepaintRange, index, _owner.Cols[columnName].Index);
    }

    protected override void RepaintGrid(string columnName)
    {
        _owner.OnResetBindRequired(GridChangedTypeEnum.RepaintGrid);
    }

    protected override void ValidateExpressionIndex(int numOfUnbound)
    {
        // Having no unbound columns at all is reported as an invalid expression column name.
        if (numOfUnbound == 0)
        {
            throw new ExpressionException(RuntimeStrings.Errors.InvalidExpressionColumnName);
        }
    }

    public override void SetDataSource(object dataSource)
    {
        // Passing the same source reference again does nothing. Otherwise the local caption list
        // is emptied, every alias is added again, and then flagged columns lose theirs.
        if (Source != dataSource)
        {
            base.SetDataSource(dataSource);

            _expressionAliases?.Clear();
            RebuildAliases();
            RefreshChangedAliases();
        }
    }

    protected override void OnInitialized()
    {
        base.OnInitialized();
        RebuildAliases();
    }

    protected override void OnEndUpdate()
    {
        base.OnEndUpdate();
        RebuildAliases();
    }

    #endregion
}
