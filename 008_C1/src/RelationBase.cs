/// <summary>
/// Base for joins. Its expression builder is created once, during construction.
/// </summary>
internal abstract class RelationBase : EomBase
{
    #region Construction

    /// <summary>
    /// Constructor.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    internal RelationBase()
    {
        // Expression should be created when the object is created
        // so it should be impossible to have null expression reference.
        _expression = CreateExpression();
    }

    #endregion

    //--------------------------------------------------------------
    #region Public methods

    /// <summary>
    /// Gets the join type of this relation.
    /// </summary>
    /// <returns>The jointype of this relation in the join clause.</returns>
    public JoinKind GetJoinKind()
    {
        return _jointype;
    }

    /// <summary>
    /// Sets the join type to be used with this relation.
    /// </summary>
    /// <param name="jointype">The jointype.</param>
    public void SetJoinKind(JoinKind jointype)
    {
        // No check is made; until this is set, the kind is the enum's zero value.
        _jointype = jointype;
    }
    #endregion

    //--------------------------------------------------------------
    #region Protected methods
    protected abstract ExpressionBuilder CreateExpression();
    #endregion

    //--------------------------------------------------------------
    #region Internal methods

    /// <summary>
    /// Gets the expression.
    /// </summary>
    internal ExpressionBuilder GetExpression()
    {
        return _expression;
    }
    #endregion
    //--------------------------------------------------------------
    #region Private member list
    private JoinKind _jointype;
    /// <summary>
    /// Assigned from CreateExpression in the base constructor, before derived constructor bodies
    /// run.
    /// </summary>
    readonly ExpressionBuilder _expression;
    #endregion
}
