// The enums of the expression object model, which stand in no part: written from the members that
// eomcore.cs, ExpressionBuilder.cs and ExpressionBase.cs use.
namespace C1.C1DataExtender
{
	public enum EomOperatorEnum
	{
		Or, And, Not,
		Equal, NotEqual, LessThan, LessThanOrEqual, GreaterThan, GreaterThanOrEqual,
		Plus, Minus, Multiply, Divide
	}

	public enum EomSpecialSqlFunctionEnum
	{
		None, IsNull, IsNotNull, Like, NotLike
	}

	public enum ColumnKind
	{
		NormalColumn, TableNameAllColumns, AllUsedTablesAllColumns, VarAnonymousColumn, VarExpressionBased
	}
}
