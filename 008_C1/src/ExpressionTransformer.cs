/*
 * Binds a DataColumn to an expression whose builder is a SqlExpressionTransformer. That
 * transformer lets the parse tree be read and replaced, reports whether TryBuildElements succeeds,
 * and resolves column nodes through ViewSelectQuery.BuildColumn.
 */
using System.Data;
using Expression = antlr.collections.AST;
//---
using C1.C1DataExtender;

internal class ColumnExpression2 : ExpressionBase
{
	private DataColumn _column;

	public DataColumn GetColumn()
	{
		return this._column;
	}

	public void SetColumn(DataColumn column)
	{
		this._column = column;
	}

	public SqlExpressionTransformer ExpressionTransformer
	{
		// The cast holds because CreateExpression below supplies a SqlExpressionTransformer.
		get { return (SqlExpressionTransformer)this.GetExpression(); }
	}
	
	protected override ExpressionBuilder CreateExpression()
	{
		return new SqlExpressionTransformer();
	}
} // class ColumnExpression2


internal class SqlExpressionTransformer : ExpressionBuilder
{
	public Expression GetTree()
	{
		return this.ParseRoot;
	}

	public void SetTree(Expression tree)
	{
		this.ParseRoot = tree;
	}

	public bool IsMatched()
	{
		return this.TryBuildElements();
	}

	protected override EomColumnRef ResolveColumnRef(Expression Node)
	{
		SqlColumnOperandResolver eomColumnRef = new SqlColumnOperandResolver();
		eomColumnRef.SqlColumnRef = ViewSelectQuery.BuildColumn(Node, this.ExpressionText);
		// When BuildColumn gives null, this method returns null instead of an empty wrapper.
		if (eomColumnRef.SqlColumnRef != null)
			return eomColumnRef;

		return null;
	}
} // class SqlExpressionTransformer
