/*
 * Implements gt by popping the second operand, reading the first beneath it, and replacing the
 * first with true when first > second. Integer and real operands may be mixed in either order.
 * Strings compare only with strings, through PsUtil.CompareBytes over each string's window. Every
 * other pairing raises typecheck and returns before Set.
 */
using GrapeCity.Documents.Text;
using System;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpGt : PsOperator
    {
        PsOpGt() : base(PsOperatorType.Gt, "gt") { }

        public static readonly PsOpGt Instance = new PsOpGt();

        public override void Execute(PsContext ctx)
        {
            var num2 = ctx.Stack.Pop();
            var num1 = ctx.Stack.Peek();

            PsToken result;
            if (num1.ObjType == PsObjectType.Integer)
            {
                if (num2.ObjType == PsObjectType.Integer)
                {
                    // The test reads num2 < num1.
                    var n1 = num1.AsInt();
                    // For example, 3 2 gt gives true, while 2 2 gt and 1 2 gt give false.
                    result = num2.AsInt() < n1 ? PsToken.True : PsToken.False;
                }
                else if (num2.Obj is PsReal n2Real)
                {
                    var n1 = num1.AsInt();
                    // An integer first operand is compared with a real second: 3 2.5 gt gives
                    // true.
                    result = n2Real.Value < n1 ? PsToken.True : PsToken.False;
                }
                else
                { 
                    Err.PostScriptError(PsError.TypeCheck);
                    return;
                }
            }
            else if (num1.ObjType == PsObjectType.Real)
            {
                var n1 = num1.AsReal();
                if (num2.ObjType == PsObjectType.Integer)
                {
                    // A real first operand is compared with an integer second: 2.5 2 gt gives true
                    // and 2.0 2 gt gives false.
                    result = num2.AsInt() < n1 ? PsToken.True : PsToken.False;
                }
                else if (num2.Obj is PsReal n2Real)
                {
                    result = n2Real.Value < n1 ? PsToken.True : PsToken.False;
                }
                else
                { 
                    Err.PostScriptError(PsError.TypeCheck);
                    return;
                }
            }
            else if (num1.Obj is PsString str1)
            {
                if (num2.Obj is PsString str2)
                {
                    int cmp = PsUtil.CompareBytes(str1.Bytes, str1.Index, str1.Length, str2.Bytes, str2.Index, str2.Length);
                    // Only a strictly positive cmp counts, so equal strings give false here,
                    // unlike ge.
                    result = cmp > 0 ? PsToken.True : PsToken.False;
                }
                else
                {
                    Err.PostScriptError(PsError.TypeCheck);
                    return;
                }
            }
            else
            { 
                Err.PostScriptError(PsError.TypeCheck);
                return;
            }

            ctx.Stack.Set(result);
        }
    }
}
