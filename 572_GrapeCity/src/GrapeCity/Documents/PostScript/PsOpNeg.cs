/*
 * Implements neg: replaces a number with its negation. Integers stay integers except for the one
 * value whose negation would overflow.
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    // /neg
    internal class PsOpNeg : PsOperator
    {
        private PsOpNeg() : base(PsOperatorType.Neg, "neg")
        {
        }
        public override void Execute(PsContext ctx)
        {
            var st = ctx.Stack;
            var tk = st.Peek();
            if (tk.ObjType == PsObjectType.Integer)
            {
                var n = tk.AsInt();
                // -int.MinValue cannot be represented as an int, so that single value goes through
                // float and yields the real 2147483648.0.
                if (n != int.MinValue)
                {
                    st.Set(new PsToken(-n));
                }
                else
                {
                    float f = n;
                    st.Set(new PsToken(-f));
                }
            }
            else if (tk.Obj is PsReal)
            {
                // Reals are simply negated and stay real.
                st.Set(new PsToken(-tk.AsReal()));
            }
            else
            {
                Err.PostScriptError(PsError.TypeCheck);
            } 
        }
        public static readonly PsOpNeg Instance = new PsOpNeg();
    }
}
