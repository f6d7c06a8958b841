/*
 * Pairs a DataRelation with parent and child TableSource values through plain getters and setters,
 * and makes its expression a SqlExpressionTransformer.
 */
using System.Data;

class RelationMapping : RelationBase
{
	private DataRelation _relation;
	private TableSource _parentColumn;
	private TableSource _childColumn;

	public new SqlExpressionTransformer GetExpression()
	{
		// Hides the base GetExpression. The cast holds because CreateExpression below supplies a
		// SqlExpressionTransformer.
		return (SqlExpressionTransformer)base.GetExpression();
	}
	
	public DataRelation GetRelation()
	{
		return this._relation;
	}

	public void SetRelation(DataRelation relation)
	{
		this._relation = relation;
	}

	public TableSource GetParentColumn()
	{
		return this._parentColumn;
	}

	public void SetParentColumn(TableSource parentColumn)
	{
		this._parentColumn = parentColumn;
	}

	public TableSource GetChildColumn()
	{
		return this._childColumn;
	}

	public void SetChildColumn(TableSource childColumn)
	{
		this._childColumn = childColumn;
	}

	protected override ExpressionBuilder CreateExpression()
	{
		return new SqlExpressionTransformer();
	}
} // class RelationMapping
