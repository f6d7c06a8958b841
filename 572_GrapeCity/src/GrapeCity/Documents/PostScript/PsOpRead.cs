/*
 * Implements read on a file operand. One character is taken through PsParser.ReadChar using the
 * context, not the file object.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpRead : PsOperator
    {
        private PsOpRead() : base(PsOperatorType.Read, "read")
        {
        }

        public override void Execute(PsContext ctx)
        {
            var stack = ctx.Stack;
            if (stack.Peek().ObjType == PsObjectType.File)
            {
                var c = PsParser.ReadChar(ctx);
                // At end of input the file is replaced by false. Otherwise the file is replaced by
                // the character and true is pushed above it.
                if (c == null)
                {
                    stack.Set(PsToken.False);
                }
                else
                {
                    stack.Set(c);
                    stack.Push(PsToken.True);
                }
            }
            else
            {
                Err.PostScriptError(PsError.TypeCheck);
            }
        }

        public static readonly PsOpRead Instance =
            new PsOpRead();
    }
}
