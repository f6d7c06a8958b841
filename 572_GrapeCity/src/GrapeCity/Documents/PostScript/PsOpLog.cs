/*
 * Implements log: replaces a number on top of the stack with its base-10 logarithm as a real.
 */
using System;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    // /log
    internal class PsOpLog : PsOperator
    {
        private PsOpLog() : base(PsOperatorType.Log, "log")
        {
        }
        public override void Execute(PsContext ctx)
        {
            var tk = ctx.Stack.Peek();
            double n= 0;
            if (tk.ObjType == PsObjectType.Integer)
            {
                // Integers are widened to double for Math.Log10, and the result is narrowed to
                // float. For example, 1000 log yields 3.0.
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
            ctx.Stack.Set(new PsToken((float)Math.Log10(n)));
        }
        public static readonly PsOpLog Instance = new PsOpLog();
    }
}
