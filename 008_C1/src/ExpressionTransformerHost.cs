/// <summary>
/// Supplies a new SqlExpressionTransformer as its context, which the property reads back by casting
/// GetContext.
/// </summary>
internal class ExpressionTransformerHost : EomExpressionBase
{
	public SqlExpressionTransformer ExpressionTransformer
	{
		get { return (SqlExpressionTransformer)this.GetContext(); }
	}

	protected override ExpressionBuilder CreateContext()
	{
		return new SqlExpressionTransformer();
	}
} // class ExpressionTransformerHost
