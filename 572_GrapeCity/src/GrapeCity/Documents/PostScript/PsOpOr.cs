/*
 * Implements or: replaces two booleans with their logical or, or two integers with their bitwise
 * or.
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    // /or
    internal class PsOpOr : PsOperator
    {
        private PsOpOr() : base(PsOperatorType.Or, "or")
        {
        }
        public override void Execute(PsContext ctx)
        {
            var tk1 = ctx.Stack.Pop();
            var tk2 = ctx.Stack.Peek();
            PsToken a;
            if (tk2.ObjType == PsObjectType.Boolean && tk1.Obj is PsBool boolB)
            {
                a = tk2.AsBool() || boolB.Value ? PsToken.True : PsToken.False; 
            }
            else if (tk2.Obj is PsInt intA && tk1.Obj is PsInt intB)
            {
                // As an example, 5 3 or yields 7, since binary 101 | 011 = 111.
                a = new PsToken(intA.Value | intB.Value);
            }
            else
            {
                // Mixed boolean and integer operands, or any other types, report typecheck.
                Err.PostScriptError(PsError.TypeCheck);
                return;
            }
            ctx.Stack.Set(a);
        }
        public static readonly PsOpOr Instance = new PsOpOr();
    }
}
