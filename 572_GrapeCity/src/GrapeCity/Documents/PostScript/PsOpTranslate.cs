/*
 * Implements translate in two forms. With a matrix operand, [1 0 0 1 tx ty] is written into the
 * array and returned. Otherwise, a translation is pre-multiplied onto the current transformation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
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

                // Arrays must hold at least six entries. Only the first six, counted from Index,
                // are overwritten; the rest are kept.
                if (pa.Length < 6)
                    Err.PostScriptError(PsError.RangeCheck);

                // ty is popped and tx peeked.
                var ty = stack.Pop().AsNum();
                var tx = stack.Peek().AsNum();

                var toks = pa.Tokens;
                var idx = pa.Index;

                // The identity part uses shared real constants, and only the two translation slots
                // get new tokens.
                toks[idx] = PsToken.OneReal;
                toks[idx + 1] = PsToken.ZeroReal;
                toks[idx + 2] = PsToken.ZeroReal;
                toks[idx + 3] = PsToken.OneReal;
                toks[idx + 4] = new PsToken(tx);
                toks[idx + 5] = new PsToken(ty);

                stack.Set(objArray);
            }
            else
            {
                // Both operands are consumed in this form. For example, translate 10 20 on a CTM
                // that scales by 2 moves the user origin to device (20,40).
                var ty = objArray.AsNum();
                var tx = stack.Pop().AsNum();
                // Here objArray is ty. The translation is
                // pre-multiplied in user space.
                ctx.CTM = Matrix3x2.Multiply(Matrix3x2.CreateTranslation(tx, ty), ctx.CTM);
            }
        }

        public static readonly PsOpTranslate Instance =
            new PsOpTranslate();
    }
}
