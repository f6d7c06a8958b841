/*
 * Holds two separate column-reference collections, primary and secondary, created with each
 * instance and returned directly so callers edit them in place.
 */
using C1.C1DataExtender.SqlDOM;

internal class SqlElementSet : RelationBase
{
	/// <summary>
	/// Returns null, so no expression builder backs this relation.
	/// </summary>
	protected override ExpressionBuilder CreateExpression()
	{
		return null;
	}

	public SqlElementCollection<ColumnRef> GetPrimary()
	{
		return this.m_primary;
	}

	public SqlElementCollection<ColumnRef> GetSecondary()
	{
		return this.m_secondary;
	}

	private SqlElementCollection<ColumnRef> m_primary = new SqlElementCollection<ColumnRef>();

	private SqlElementCollection<ColumnRef> m_secondary = new SqlElementCollection<ColumnRef>();
}
