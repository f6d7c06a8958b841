/*
 * Implements exp by popping the exponent, reading the base under it, and widening each integer or
 * real to double. Any other type raises typecheck. The base slot is replaced with Math.Pow of the
 * two, narrowed to a float real.
 */
using System;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpExp : PsOperator
    {
        PsOpExp() : base(PsOperatorType.Exp, "exp") { }

        public static readonly PsOpExp Instance = new PsOpExp();

        public override void Execute(PsContext ctx)
        {
            var exponent = ctx.Stack.Pop();
            var basisToken = ctx.Stack.Peek();

            double exp = 0;
            if (exponent.ObjType == PsObjectType.Integer)
            {
                exp = (int)exponent.AsInt();
            }
            else if (exponent.Obj is PsReal r)
            {
                exp = r.Value;
            }
            else
                Err.PostScriptError(PsError.TypeCheck);

            double basis = 0;
            if (basisToken.ObjType == PsObjectType.Integer)
            {
                basis = (int)basisToken.AsInt();
            }
            else if (basisToken.Obj is PsReal r)
            {
                basis = r.Value;
            }
            else
                Err.PostScriptError(PsError.TypeCheck);

            // The result is always a real, so 2 3 exp gives 8.0 rather than the integer 8. A
            // negative base with a fractional exponent gives NaN from Math.Pow.
            ctx.Stack.Set(new PsToken((float)Math.Pow(basis, exp)));
        }
    }
}
