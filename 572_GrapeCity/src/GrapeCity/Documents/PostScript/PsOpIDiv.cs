/*
 * Implements idiv by popping the divisor, reading the dividend, and replacing the dividend with
 * the integer quotient. Both operands must be integers or typecheck is raised. A zero divisor
 * raises undefinedresult.
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpIDiv : PsOperator
    {
        PsOpIDiv() : base(PsOperatorType.IDiv, "idiv") { }

        public static readonly PsOpIDiv Instance = new PsOpIDiv();

        public override void Execute(PsContext ctx)
        {
            var divisor = ctx.Stack.Pop();
            var dividend = ctx.Stack.Peek();

            if (dividend.Obj is PsInt n1)
            {
                if (divisor.Obj is PsInt n2)
                {
                    if (n2.Value == 0)
                        Err.PostScriptError(PsError.UndefinedResult);
                    // C# integer division truncates toward zero, so 7 2 idiv gives 3 and -7 2 idiv
                    // gives -3.
                    ctx.Stack.Set(new PsToken(n1.Value / n2.Value));
                }
                else
                    Err.PostScriptError(PsError.TypeCheck);
            }
            else
                Err.PostScriptError(PsError.TypeCheck);
        }
    }
}
