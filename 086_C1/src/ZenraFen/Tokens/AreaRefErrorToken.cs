/*
 * Area reference token that reports Kind AreaErr and renders as "?" whatever sheets, rows and
 * columns it stores. Reading, writing and index shifting come from AreaRefToken.
 */
namespace C1.ZenraFen.Tokens {
    internal class AreaRefErrorToken : AreaRefToken {
        public AreaRefErrorToken(Workbook workbook) : base(workbook) { }

        public AreaRefErrorToken(Workbook workbook, string sheetName, string cellRef) : base(workbook, sheetName, cellRef) { }

        public override TokenKind Kind() {
            return TokenKind.AreaErr;
        }

        public override string ToFormula() {
            return "?";
        }
    }
}
