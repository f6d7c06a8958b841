/*
 * Wraps a C1ViewColumn as a column reference. Both the target column name and the operand type
 * come from ViewColumn, and both report nothing while ViewColumn is unset.
 */
using C1.C1DataExtender;

internal class DataColumnRef : EomColumnRef
{
    // Properties
    internal C1ViewColumn ViewColumn
    {
        get { return this.viewColumn; }
        set { this.viewColumn = value; }
    }

    public string Alias
    {
        get { return this.columnAlias; }
        set { this.columnAlias = value; }
    }

    public override string ColumnNameTarget
    {
        get
        {
            if (this.ViewColumn != null)
            {
                return this.ViewColumn.ColumnName;
            }
            return null;
        }
    }

    // Methods
    internal override bool ResolveOperandType(CompilerSettings exprHost)
    {
        // Returns false and leaves OperandType untouched when no view column is attached, so the
        // caller sees the operand type as unresolved.
        if (this.ViewColumn != null)
        {
            base.OperandType = this.ViewColumn.DataType;
            return true;
        }
        return false;
    }

    // Fields
    internal C1ViewColumn viewColumn;
    public string columnAlias;
}
