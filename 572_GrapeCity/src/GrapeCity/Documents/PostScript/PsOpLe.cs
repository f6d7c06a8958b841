/*
 * Implements le: replaces two numbers or two strings with true when the lower operand is less than
 * or equal to the top one. Integer and real operands may be mixed. Strings compare by their bytes.
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    // /le
    internal class PsOpLe : PsOperator
    {
        private PsOpLe() : base(PsOperatorType.Le, "le")
        {
        }
        public override void Execute(PsContext ctx)
        {
            // tk1 is the right operand (top) and tk2 the left. The test a le b is evaluated as b
            // >= a, so 2 3 le tests 3 >= 2 and yields true.
            var tk1 = ctx.Stack.Pop();
            var tk2 = ctx.Stack.Peek();
            PsToken res;
            if (tk2.ObjType == PsObjectType.Integer)
            {
                if (tk1.ObjType == PsObjectType.Integer)
                {
                    var a = tk2.AsInt();
                    res = (tk1.AsInt() >= a ? PsToken.True : PsToken.False);
                }
                else if (tk1.Obj is PsReal tk1v)
                {
                    // Mixed integer and real operands are compared as floats. For 3 3.5 le, the
                    // integer 3 becomes 3.0, and 3.5 >= 3.0 gives true.
                    float a = tk2.AsInt();
                    res = (tk1v.Value >= a ? PsToken.True : PsToken.False);
                }
                else
                {
                    Err.PostScriptError(PsError.TypeCheck);
                    return;
                }
            }
            else if (tk2.ObjType == PsObjectType.Real)
            {
                float a = tk2.AsReal();
                if (tk1.ObjType == PsObjectType.Integer)
                {
                    res = (tk1.AsInt() >= a ? PsToken.True : PsToken.False);
                }
                else if (tk1.Obj is PsReal tk1v)
                {
                    res = (tk1v.Value >= a ? PsToken.True : PsToken.False);
                }
                else
                {
                    Err.PostScriptError(PsError.TypeCheck);
                    return;
                }
            }
            else if (tk2.Obj is PsString str2 && tk1.Obj is PsString str1)
            {
                // Strings are compared byte by byte over each string's Index/Length window. A
                // non-positive result means the left string sorts at or before the right, so equal
                // strings yield true.
                var d = PsUtil.CompareBytes(str2.Bytes, str2.Index, str2.Length, str1.Bytes, str1.Index, str1.Length);
                res = (d <= 0 ? PsToken.True : PsToken.False);
            }
            else
            {
                // Any pairing other than number with number or string with string reports
                // typecheck.
                Err.PostScriptError(PsError.TypeCheck);
                return;
            }
            ctx.Stack.Set(res);
        }
        public static readonly PsOpLe Instance = new PsOpLe();
    }
}
