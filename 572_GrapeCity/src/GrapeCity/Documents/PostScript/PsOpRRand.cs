/*
 * Implements rrand by pushing the context's current random seed, as returned by GetRandomSeed;
 * nothing is popped.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpRRand : PsOperator
    {
        private PsOpRRand() : base(PsOperatorType.RRand, "rrand")
        {
        }

        public override void Execute(PsContext ctx)
        {
            ctx.Stack.Push(new PsToken(ctx.GetRandomSeed()));
        }

        public static readonly PsOpRRand Instance =
            new PsOpRRand();
    }
}
