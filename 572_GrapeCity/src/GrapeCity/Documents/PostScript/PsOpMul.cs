/*
 * Implements mul: replaces two numbers with their product. The result stays an integer when both
 * operands are integers and the product fits in int, and is real otherwise.
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    // /mul
    internal class PsOpMul : PsOperator
    {
        private PsOpMul() : base(PsOperatorType.Mul, "mul")
        {
        }
        public override void Execute(PsContext ctx)
        {
            var tk1 = ctx.Stack.Pop();
            var tk2 = ctx.Stack.Peek();
            PsToken res;
            long n;
            if (tk2.ObjType == PsObjectType.Integer)
            {
                if (tk1.ObjType == PsObjectType.Integer)
                {
                    // Integer products are formed in long so overflow can be detected. 65536 65536
                    // mul gives 4294967296, which exceeds int.MaxValue and is pushed as a real.
                    n = tk2.AsInt();
                    n *= tk1.AsInt();
                    if (int.MinValue <= n && int.MaxValue >= n)
                        res = new PsToken((int)n);
                    else
                        res = new PsToken(((float)n));
                }
                else if (tk1.Obj is PsReal tk1v)
                {
                    // A real right operand makes the result real.
                    res = new PsToken(tk1v.Value * tk2.AsInt());
                }
                else
                {
                    Err.PostScriptError(PsError.TypeCheck);
                    return;
                }
            }
            else if (tk2.Obj is PsReal tk2v)
            {
                // With a real left operand, the right operand is read as a number through AsNum
                // and the result is real.
                res = new PsToken(tk2v.Value * tk1.AsNum());
            }
            else
            {
                Err.PostScriptError(PsError.TypeCheck);
                return;
            }
            ctx.Stack.Set(res);
        }
        public static readonly PsOpMul Instance = new PsOpMul();
    }
}
