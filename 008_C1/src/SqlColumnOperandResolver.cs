/// <summary>
/// A column operand over ColumnExpression2 that takes its operand type from the referenced column's
/// DataType.
/// </summary>
internal class SqlColumnOperandResolver : C1.C1DataExtender.SqlDOM.EomSqlColumnRef<ColumnExpression2> {
    public SqlColumnOperandResolver() {}
    internal override bool ResolveOperandType(C1.C1DataExtender.CompilerSettings context) {
        // When no column is found, it returns false and leaves OperandType unchanged.
        if (SqlColumnRef.GetColumn() != null) {
            OperandType = SqlColumnRef.GetColumn().DataType;
            return true;
        }
        return false;
    }
}
