/*
 * Implements ge by popping the second operand, reading the first beneath it, and replacing the
 * first with true when first >= second. Integer and real operands may be mixed in either order.
 * Strings compare only with strings, through PsUtil.CompareBytes over each string's Index and
 * Length window of its byte buffer. Every other pairing raises typecheck and returns without
 * reaching Set.
 */
using GrapeCity.Documents.Text;
using System;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpGe : PsOperator
    {
        PsOpGe() : base(PsOperatorType.Ge, "ge") { }

        public static readonly PsOpGe Instance = new PsOpGe();

        public override void Execute(PsContext ctx)
        {
            var num2 = ctx.Stack.Pop();
            var num1 = ctx.Stack.Peek();

            PsToken result;
            if (num1.ObjType == PsObjectType.Integer)
            {
                if (num2.ObjType == PsObjectType.Integer)
                {
                    var n1 = num1.AsInt();
                    var n2 = num2.AsInt();
                    // Both integers are compared directly: 3 2 ge and 2 2 ge both give true, and 1
                    // 2 ge gives false.
                    result = n1 >= n2 ? PsToken.True : PsToken.False;
                }
                else if (num2.Obj is PsReal n2Real)
                {
                    var n1 = num1.AsInt();
                    // An integer is compared against a real value, so 2 2.5 ge gives false and 3
                    // 2.5 ge gives true.
                    result = n1 >= n2Real.Value ? PsToken.True : PsToken.False;
                }
                else
                { 
                    Err.PostScriptError(PsError.TypeCheck);
                    // The early return is needed because result is unassigned on this path and Set
                    // must not run.
                    return;
                }
            }
            else if (num1.ObjType == PsObjectType.Real)
            {
                var n1 = num1.AsReal();
                if (num2.ObjType == PsObjectType.Integer)
                {
                    var n2 = num2.AsInt();
                    result = n1 >= n2 ? PsToken.True : PsToken.False;
                }
                else if (num2.Obj is PsReal n2Real)
                {
                    result = n1 >= n2Real.Value ? PsToken.True : PsToken.False;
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
                    // The comparison covers only each string's window, not the whole byte buffers
                    // behind them.
                    int cmp = PsUtil.CompareBytes(str1.Bytes, str1.Index, str1.Length, str2.Bytes, str2.Index, str2.Length);
                    // A cmp of zero or more counts as true, so equal strings satisfy ge.
                    result = cmp >= 0 ? PsToken.True : PsToken.False;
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
