/*
 * Implements version: it consumes nothing and pushes a token built from the fixed text "1.0".
 */
using System;

namespace GrapeCity.Documents.PostScript
{
    class PsOpVersion : PsOperator
    {
        PsOpVersion() : base(PsOperatorType.Version, "version")
        {
        }
        public static readonly PsOpVersion Instance = new PsOpVersion();

        public override void Execute(PsContext ctx)
        {
            ctx.Stack.Push(new PsToken("1.0"));
        }
    }
}
