/*
 * Implements stop by putting the context into stop mode with SetStopMode.
 */
using System.Diagnostics.CodeAnalysis;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpStop : PsOperator
    {
        private PsOpStop() : base(PsOperatorType.Stop, "stop")
        {
        }

        public override void Execute(PsContext ctx)
        {
            ctx.SetStopMode();
        }

        public static readonly PsOpStop Instance =
            new PsOpStop();
    }
}
