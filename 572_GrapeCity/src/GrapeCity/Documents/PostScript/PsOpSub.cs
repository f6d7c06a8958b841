/*
 * Implements sub. It pops the subtrahend and replaces the minuend below it with the difference.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpSub : PsOperator
    {
        private PsOpSub() : base(PsOperatorType.Sub, "sub")
        {
        }

        public override void Execute(PsContext ctx)
        {
            var stack = ctx.Stack;
            var t2 = stack.Pop();
            var t1 = stack.Peek();
            PsToken res;

            // When both operands are integers, the subtraction is done in long so it cannot
            // overflow.
            if (t1.ObjType == PsObjectType.Integer)
            {
                if (t2.ObjType == PsObjectType.Integer)
                {
                    long num = t1.AsInt();
                    num -= t2.AsInt();

                    // A difference outside int range falls back to a real. For example,
                    // int.MinValue - 1 = -2147483649 becomes a float instead of wrapping.
                    if (int.MinValue <= num && num <= int.MaxValue)
                    {
                        res = new PsToken((int)num);
                    }
                    else
                    {
                        res = new PsToken((float)num);
                    }
                }
                else
                {
                    // An integer minus a real is computed in float and gives a real.
                    var r2 = t2.Obj as PsReal;
                    if (r2 != null)
                    {
                        res = new PsToken((float)t1.AsInt() - r2.Value);
                    }
                    else
                    {
                        Err.PostScriptError(PsError.TypeCheck);
                        // The null assignments only satisfy definite assignment after the
                        // type-check call.
                        res = null;
                    }
                }
            }
            else
            {
                var r1 = t1.Obj as PsReal;
                if (r1 != null)
                {
                    // A real minuend always gives a real; the subtrahend is read with AsNum
                    // whatever its numeric type.
                    res = new PsToken(r1.Value - t2.AsNum());
                }
                else
                {
                    Err.PostScriptError(PsError.TypeCheck);
                    res = null;
                }
            }

            stack.Set(res);
        }

        public static readonly PsOpSub Instance =
            new PsOpSub();
    }
}
