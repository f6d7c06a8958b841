/*
 * Implements not: replaces a boolean with its logical negation, or an integer with its bitwise
 * complement.
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    // /not
    internal class PsOpNot : PsOperator
    {
        private PsOpNot() : base(PsOperatorType.Not, "not")
        {
        }
        public override void Execute(PsContext ctx)
        {
            var tk = ctx.Stack.Peek();
            if (tk.ObjType == PsObjectType.Boolean)
            {
                ctx.Stack.Set(tk.AsBool() ? PsToken.False : PsToken.True);
            }
            else if (tk.Obj is PsInt intA)
            {
                // ~ flips every bit of the two's-complement value, so 5 not yields -6 and 0 not
                // yields -1.
                ctx.Stack.Set(new PsToken(~intA.Value));
            }
            else
            {
                Err.PostScriptError(PsError.TypeCheck);
                return;
            }
        }
        public static readonly PsOpNot Instance = new PsOpNot();
    }
}
