/*
 * Implements revision by always pushing the integer 1.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpRevision : PsOperator
    {
        private PsOpRevision() : base(PsOperatorType.Revision, "revision")
        {
        }

        public override void Execute(PsContext ctx)
        {
            ctx.Stack.Push(new PsToken(1));
        }

        public static readonly PsOpRevision Instance =
            new PsOpRevision();
    }
}
