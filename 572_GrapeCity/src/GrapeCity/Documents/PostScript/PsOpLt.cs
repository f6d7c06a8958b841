/*
 * Implements lt: replaces two numbers or two strings with true when the lower operand is strictly
 * less than the top one. Integer and real operands may be mixed. Strings compare by their bytes.
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    // /lt
    internal class PsOpLt : PsOperator
    {
        private PsOpLt() : base(PsOperatorType.Lt, "lt")
        {
        }
        public override void Execute(PsContext ctx)
        {
            // tk1 is the right operand (top) and tk2 the left, so 2 3 lt evaluates 2 < 3 and
            // yields true.
            var tk1 = ctx.Stack.Pop();
            var tk2 = ctx.Stack.Peek();
            PsToken tk;
            if (tk2.ObjType == PsObjectType.Integer)
            {
                if (tk1.ObjType == PsObjectType.Integer)
                {
                    int a = tk2.AsInt(), b =  tk1.AsInt();
                    tk = (a < b ? PsToken.True : PsToken.False);
                }
                else if (tk1.Obj is PsReal tk1v)
                {
                    // An integer left operand is promoted to float against a real right operand.
                    // For example, 2 2.5 lt compares 2.0 < 2.5 and yields true.
                    tk = (tk2.AsInt() < tk1v.Value ? PsToken.True : PsToken.False);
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
                    // The integer right operand becomes a float so both sides compare in the same
                    // type.
                    float b = tk1.AsInt();
                    tk = (a < b ? PsToken.True : PsToken.False);
                }
                else if (tk1.Obj is PsReal tk1v)
                {
                    tk = (a < tk1v.Value ? PsToken.True : PsToken.False);
                }
                else
                {
                    Err.PostScriptError(PsError.TypeCheck);
                    return;
                }
            }
            else if (tk2.Obj is PsString str2 && tk1.Obj is PsString str1)
            {
                // CompareBytes runs over each string's Index/Length window. Only a strictly
                // negative result yields true, so equal strings give false.
                tk = (PsUtil.CompareBytes(str2.Bytes, str2.Index, str2.Length, str1.Bytes, str1.Index, str1.Length) < 0
                    ? PsToken.True
                    : PsToken.False);
            }
            else
            {
                // Any pairing other than number with number or string with string reports
                // typecheck.
                Err.PostScriptError(PsError.TypeCheck);
                return;
            }
            ctx.Stack.Set(tk);
        }
        public static readonly PsOpLt Instance = new PsOpLt();
    }
}
