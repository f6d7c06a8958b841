internal class ColumnRef : ExpressionBase
{
    private System.Data.DataColumn _column;

    /// <summary>
    /// The data column that the selected column reads (set by the filter query builder), whose type an
    /// operand over this reference takes.
    /// </summary>
    public System.Data.DataColumn GetColumn()
    {
        return this._column;
    }

    public void SetColumn(System.Data.DataColumn column)
    {
        this._column = column;
    }

    /// <summary>
    /// Column refs have no builder, so GetElements and GetOperand return null and GetKind never
    /// reports VarExpressionBased.
    /// </summary>
    protected override ExpressionBuilder CreateExpression()
    {
        return null;
    }
}
