/// <summary>
/// A column operand over ColumnRef whose operand-type resolution always throws.
/// </summary>
internal class SqlColumnOperand : C1.C1DataExtender.SqlDOM.EomSqlColumnRef<ColumnRef> {
    internal override bool ResolveOperandType(C1.C1DataExtender.CompilerSettings context) { throw new System.Exception("The method or operation is not implemented."); }
    public SqlColumnOperand() {}
}
