/*
 * Implements exit only by calling the context's SetExitMode. The operator itself reads and writes
 * no operands.
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpExit : PsOperator
    {
        PsOpExit() : base(PsOperatorType.Exit, "exit") { }

        public static readonly PsOpExit Instance = new PsOpExit();

        public override void Execute(PsContext ctx)
        {
            ctx.SetExitMode();
        }
    }
}
