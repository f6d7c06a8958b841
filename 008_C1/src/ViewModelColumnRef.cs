/*
 * Column reference backed by two ViewModelColumn objects. ModelColumn supplies the operand type
 * through its DataColumn, and AliasColumn supplies the target name through its ColumnAlias. Clone
 * gives the copy the result of the model column's own Clone instead of the same model column
 * instance.
 */
using C1.C1DataExtender;

internal class ViewModelColumnRef : EomColumnRef
{
    // Methods
    public override EomElement Clone()
    {
        ViewModelColumnRef item = (ViewModelColumnRef)base.Clone();
        // The null check avoids calling Clone on a missing model column, so the copy keeps
        // whatever base.Clone left in that field.
        if (this.modelColumn != null)
        {
            item.modelColumn = this.modelColumn.Clone();
        }
        return item;
    }

    // Properties
    public ViewModelColumn ModelColumn
    {
        get { return this.modelColumn; }
        set { this.modelColumn = value; }
    }

    public override string ColumnNameTarget
    {
        get
        {
            if (this.AliasColumn != null)
            {
                return this.AliasColumn.ColumnAlias;
            }
            return null;
        }
    }

    internal ViewModelColumn AliasColumn
    {
        get { return this.aliasColumn; }
        set { this.aliasColumn = value; }
    }

    // Methods
    internal override bool ResolveOperandType(CompilerSettings exprHost)
    {
        // ModelColumn is dereferenced without a check, so it must be set before this runs; only a
        // missing DataColumn yields false.
        if (this.ModelColumn.DataColumn != null)
        {
            base.OperandType = this.ModelColumn.DataColumn.DataType;
            return true;
        }
        return false;
    }

    // Fields
    private ViewModelColumn modelColumn;
    private ViewModelColumn aliasColumn;
}
