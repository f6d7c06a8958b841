internal class ColumnRef : ExpressionBase
{
    /// <summary>
    /// Column refs have no builder, so GetElements and GetOperand return null and GetKind never
    /// reports VarExpressionBased.
    /// </summary>
    protected override ExpressionBuilder CreateExpression()
    {
        return null;
    }
}
