using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    /// <summary>
    /// Implements translate: tx ty translate, or tx ty matrix translate, which fills the matrix
    /// with [1 0 0 1 tx ty].
    /// </summary>
    internal class PsOpTranslate : PsOperator
    {
        private PsOpTranslate() : base(PsOperatorType.Translate, "translate")
        {
        }

        public override void Execute(PsContext ctx)
        {
            var stack = ctx.Stack;
            var objArray = stack.Pop();
            if (objArray.ObjType == PsObjectType.Array)
            {
                var pa = (PsArray)objArray.Obj;

                if (pa.Length < 6)
                    Err.PostScriptError(PsError.RangeCheck);

                // num1 is ty (popped) and num2 is tx (peeked).
                var num1 = stack.Pop().AsNum();
                var num2 = stack.Peek().AsNum();

                var toks = pa.Tokens;
                var idx = pa.Index;

                toks[idx] = PsToken.OneReal;
                toks[idx + 1] = PsToken.ZeroReal;
                toks[idx + 2] = PsToken.ZeroReal;
                toks[idx + 3] = PsToken.OneReal;
                toks[idx + 4] = new PsToken(num2);
                toks[idx + 5] = new PsToken(num1);

                stack.Set(objArray);
            }
            else
            {
                var num2 = objArray.AsNum();
                var num1 = stack.Pop().AsNum();
                // Here objArray is ty, so num2 is ty and num1 is tx. The translation is
                // pre-multiplied in user space.
                ctx.CTM = Matrix3x2.Multiply(Matrix3x2.CreateTranslation(num1, num2), ctx.CTM);
            }
        }

        public static readonly PsOpTranslate Instance =
            new PsOpTranslate();
    }
}
