/*
 * Implements the abs and add arithmetic operators over the operand stack. Both leave their result
 * in the slot of the deepest operand through Peek and Set rather than popping it and pushing a new
 * token. Integer results that do not fit an int become reals; wrong operand types raise TypeCheck.
 */
using System;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpAbs : PsOperator
    {
        public static readonly PsOpAbs Instance = new PsOpAbs();

        private PsOpAbs()
            : base(PsOperatorType.Abs, "abs")
        {
        }

        /// <summary>
        /// Replaces the top operand in place; integers stay integers (except int.MinValue, whose magnitude becomes a real) and reals stay reals.
        /// </summary>
        public override void Execute(PsContext ctx)
        {
            var num = ctx.Stack.Peek();
            if (num.ObjType == PsObjectType.Integer)
            {
                // Math.Abs on int.MinValue throws an OverflowException, since its magnitude does
                // not fit in an int, so that value becomes a real.
                int i = num.AsInt();
                if (i == int.MinValue)
                {
                    // Casting to float before negating avoids int negation, which would give
                    // int.MinValue back; the result is 2147483648.0.
                    ctx.Stack.Set(new PsToken(-(float)i));
                }
                else
                {
                    ctx.Stack.Set(new PsToken(Math.Abs(i)));
                }
            }
            else if (num.Obj is PsReal r)
            {
                ctx.Stack.Set(new PsToken(Math.Abs(r.Value)));
            }
            else
            {
                GrapeCity.Documents.Text.Err.PostScriptError(PsError.TypeCheck);
            }
        }
    }

    internal class PsOpAdd : PsOperator
    {
        public static readonly PsOpAdd Instance = new PsOpAdd();

        private PsOpAdd()
            : base(PsOperatorType.Add, "add")
        {
        }

        public override void Execute(PsContext ctx)
        {
            // op1 is the top operand, the second addend; op2 stays on the stack and its slot
            // receives the sum.
            PsToken op1 = ctx.Stack.Pop();
            PsToken op2 = ctx.Stack.Peek();
            PsToken result;
            if (op2.ObjType == PsObjectType.Integer)
            {
                if(op1.ObjType == PsObjectType.Integer)
                {
                    // Summing in a long cannot overflow; int.MaxValue + 1 gives 2147483648, which
                    // fails the range test and becomes a real.
                    long l = op2.AsInt();
                    l += op1.AsInt();
                    if (l >= int.MinValue && l <= int.MaxValue)
                    {
                        result = new PsToken((int)l);
                    }
                    else
                    {
                        result = new PsToken((float)l);
                    }
                }
                else if (op1.Obj is PsReal r1)
                {
                    result = new PsToken(r1.Value + op2.AsInt());
                }
                else
                {
                    GrapeCity.Documents.Text.Err.PostScriptError(PsError.TypeCheck);
                    // null only makes result definitely assigned for the compiler before Set.
                    result = null;
                }
            }
            else if (op2.Obj is PsReal r2)
            {
                // Here op1 is read through AsNum, so it is not tested against Integer or Real as
                // in the branch above.
                result = new PsToken(r2.Value + op1.AsNum());
            }
            else
            {
                GrapeCity.Documents.Text.Err.PostScriptError(PsError.TypeCheck);
                result = null;
            }
            ctx.Stack.Set(result);
        }
    }
}
