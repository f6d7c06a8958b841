using C1.C1DataExtender;

/// <summary>
/// Where clause of a query, holding the condition operand.
/// </summary>
internal class SqlWhereClause : EomExpressionBase
{
    #region Private member list

    /// <summary>
    /// Null means the query has no WHERE condition.
    /// </summary>
    EomOperandElement _operand;
    #endregion

    #region Protected methods
    protected override ExpressionBuilder CreateContext()
    {
        return null;
    }
    #endregion

    #region Public methods
    /// <summary>
    /// Runs the base reset, then drops the condition so the next command is built without a WHERE.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        _operand = null;
    }

    /// <summary>
    /// Gets the condition operand.
    /// </summary>
    public EomOperandElement GetOperand2()
    {
        return _operand;
    }

    /// <summary>
    /// Sets the condition operand.
    /// </summary>
    public void SetOperand(EomOperandElement operand)
    {
        _operand = operand;
    }
    #endregion
}
