/*
 * Implements quit by delegating to the context's Quit method; no operands are read.
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    // /quit 
    internal class PsOpQuit : PsOperator
    {
        private PsOpQuit() : base(PsOperatorType.Quit, "quit")
        {           
        }
        public override void Execute(PsContext ctx)
        {
            ctx.Quit();
        }
        public static readonly PsOpQuit Instance = new PsOpQuit();
    }
}
