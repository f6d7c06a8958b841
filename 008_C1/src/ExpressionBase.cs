/*
 * Models one expression or column reference in a query: name, qualifier, alias, table name, table
 * source and an optional expression builder that a subclass supplies during construction. GetKind
 * sorts a reference by checking, in order, for a builder element list, a blank name, and "*" in
 * the name and qualifier. Clone copies every field shallowly and then gives the copy its own
 * builder.
 */
using C1.C1DataExtender;

internal abstract class ExpressionBase : EomBase
{
    #region Protected methods
    // Creates the expression builder for this reference.
    protected abstract ExpressionBuilder CreateExpression();
    #endregion

    #region Construction

    /// <summary>
    /// Constructor.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public ExpressionBase()
    {
        // The subclass override runs before the subclass constructor body. It may return null, as
        // ColumnRef does, and then GetElements and GetOperand return null.
        _expression = CreateExpression();
    }

    /// <summary>
    /// Returns a copy of this object with its own copy of the expression.
    /// </summary>
    public virtual ExpressionBase Clone()
    {
        ExpressionBase copy = (ExpressionBase)MemberwiseClone();

        // MemberwiseClone copies only the builder reference, so without this step the copy and the
        // original would share and change one builder.
        if (_expression != null)
        {
            copy._expression = _expression.CloneBuilder();
        }

        // Return result assignment.
        return copy;
    }
    #endregion

    #region Public methods

    public string GetName()
    {
        return _name;
    }

    public void SetName(string value)
    {
        _name = value;
    }

    public string GetQualifier()
    {
        return _qualifier;
    }

    public void SetQualifier(string value)
    {
        _qualifier = value;
    }

    public string GetAlias()
    {
        return _alias;
    }

    public void SetAlias(string value)
    {
        _alias = value;
    }

    /// <summary>
    /// Gets the alias if it is not empty, otherwise the name.
    /// </summary>
    public string GetDisplayName()
    {
        // An alias of only whitespace counts as missing: with alias " " and name "Price" the
        // result is "Price".
        if (!StringHelper.IsNullOrWhiteSpace(GetAlias()))
        {
            return GetAlias();
        }
        return GetName();
    }

    #region Valid column types

    public ColumnKind GetKind()
    {
        // The checks run in order, so an element list makes the reference expression-based even
        // when it also has a name. Name "*" with qualifier "*" gives AllUsedTablesAllColumns, and
        // name "*" with qualifier "Orders" gives TableNameAllColumns.
        if (GetElements() != null)
        {
            return ColumnKind.VarExpressionBased;
        }
        if (StringHelper.IsNullOrWhiteSpace(GetName()))
        {
            return ColumnKind.VarAnonymousColumn;
        }
        if (GetName() == "*")
        {
            if (GetQualifier() == "*")
            {
                return ColumnKind.AllUsedTablesAllColumns;
            }
            return ColumnKind.TableNameAllColumns;
        }
        return ColumnKind.NormalColumn;
    }
    #endregion

    public ITableSource GetTableRef()
    {
        return _tableRef;
    }

    public void SetTableRef(ITableSource value)
    {
        _tableRef = value;
    }

    public string GetTable()
    {
        return _table;
    }

    public void SetTable(string value)
    {
        _table = value;
    }

    public EomElementCollection GetElements()
    {
        ExpressionBuilder expression = GetExpression();
        return expression == null ? null : expression.ElementList2;
    }

    public EomOperandElement GetOperand()
    {
        ExpressionBuilder expression = GetExpression();
        return expression == null ? null : expression.OperandTree2;
    }
    #endregion

    #region Internal methods

    internal ExpressionBuilder GetExpression()
    {
        return _expression;
    }
    #endregion

    #region Private member list

    string _name;
    string _qualifier;
    string _alias;
    ITableSource _tableRef;
    ExpressionBuilder _expression;
    string _table;
    #endregion
}
