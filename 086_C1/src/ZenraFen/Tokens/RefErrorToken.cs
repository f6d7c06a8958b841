/*
 * Single-cell reference token reporting Kind RefErr. It keeps CellRefToken's stored position and
 * binary handling but renders as "?".
 */
namespace C1.ZenraFen.Tokens {
    internal class RefErrorToken : CellRefToken {
        public RefErrorToken(Workbook workbook) : base(workbook) { }

        public RefErrorToken(Workbook workbook, string sheetName, string cellRef) : base(workbook, sheetName, cellRef) { }

        public override TokenKind Kind() {
            return TokenKind.RefErr;
        }

        public override string ToFormula() {
            return "?";
        }
    }
}
