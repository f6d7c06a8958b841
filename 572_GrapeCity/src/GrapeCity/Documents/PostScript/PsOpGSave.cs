/*
 * Implements gsave by calling the context's SaveGState. It reads no operands, and grestore undoes
 * it through RestoreGState.
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpGSave : PsOperator
    {
        PsOpGSave() : base(PsOperatorType.GSave, "gsave") { }

        public static readonly PsOpGSave Instance = new PsOpGSave();

        public override void Execute(PsContext ctx)
        {
            ctx.SaveGState();
        }
    }
}
