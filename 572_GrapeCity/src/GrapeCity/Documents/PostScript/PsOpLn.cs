/*
 * Implements ln: replaces a number on top of the stack with its natural logarithm as a real.
 */
using System;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    // /ln
    internal class PsOpLn : PsOperator
    {
        private PsOpLn() : base(PsOperatorType.Ln, "ln")
        {
        }
        public override void Execute(PsContext ctx)
        {
            var tk = ctx.Stack.Peek();
            double n= 0;
            if (tk.ObjType == PsObjectType.Integer)
            {
                // Integers are widened to double before Math.Log, and the result is narrowed to
                // float. For example, 10 ln gives about 2.302585.
                n = tk.AsInt();
            }
            else if (tk.Obj is PsReal real)
            {
                n = real.Value;
            }
            else
            {
                Err.PostScriptError(PsError.TypeCheck);
            }
            ctx.Stack.Set(new PsToken((float)Math.Log(n)));
        }
        public static readonly PsOpLn Instance = new PsOpLn();
    }
}
