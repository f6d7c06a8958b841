/*
 * Implements div by popping the divisor, reading the dividend beneath it, and replacing the
 * dividend with a real quotient even when both operands are integers.
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpDiv : PsOperator
    {
        PsOpDiv() : base(PsOperatorType.Div, "div") { }

        public static readonly PsOpDiv Instance = new PsOpDiv();

        public override void Execute(PsContext ctx)
        {
            var num2 = ctx.Stack.Pop();
            var num1 = ctx.Stack.Peek();

            var n2 = num2.AsNum();
            // A zero divisor raises undefinedresult before the dividend's type is examined.
            if (n2 == 0) Err.PostScriptError(PsError.UndefinedResult);
            float value;
            // An integer dividend is read with AsInt and a real one through PsReal. Anything else
            // raises typecheck, and the dividend slot is then not replaced.
            if (num1.ObjType == PsObjectType.Integer)
            {
                var n1 = num1.AsInt();
                value = n1 / n2;
                ctx.Stack.Set(new PsToken(value));
            }
            else if (num1.Obj is PsReal n1Real)
            {
                value = n1Real.Value / n2;
                ctx.Stack.Set(new PsToken(value));
            }
            else
                Err.PostScriptError(PsError.TypeCheck);
        }
    }
}
