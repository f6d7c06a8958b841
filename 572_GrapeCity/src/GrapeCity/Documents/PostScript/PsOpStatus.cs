/*
 * Implements status for a file operand.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpStatus : PsOperator
    {
        private PsOpStatus() : base(PsOperatorType.Status, "status")
        {
        }

        public override void Execute(PsContext ctx)
        {
            var token = ctx.Stack.Peek();
            if (token.ObjType == PsObjectType.File)
            {
                // The answer comes from the context's RemainingLength, not from the file object.
                // Any remaining input gives true, and zero gives false; the answer replaces the
                // file.
                ctx.Stack.Set(ctx.RemainingLength != 0 ? PsToken.True : PsToken.False);
            }
            else
            {
                Err.PostScriptError(PsError.TypeCheck);
            }
        }

        public static readonly PsOpStatus Instance =
            new PsOpStatus();
    }
}
