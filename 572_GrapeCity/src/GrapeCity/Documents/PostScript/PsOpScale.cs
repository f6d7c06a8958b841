/*
 * Implements scale in two forms. With a matrix operand, [sx 0 0 sy 0 0] is written into the array
 * and returned. Otherwise, a scaling is pre-multiplied onto the current transformation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpScale : PsOperator
    {
        private PsOpScale() : base(PsOperatorType.Scale, "scale")
        {
        }

        public override void Execute(PsContext ctx)
        {
            var stack = ctx.Stack;
            var objArray = stack.Pop();

            if (objArray.ObjType == PsObjectType.Array)
            {
                var pa = (PsArray)objArray.Obj;

                // Arrays shorter than six entries are a range check; longer ones keep their
                // trailing entries.
                if (pa.Length < 6)
                    Err.PostScriptError(PsError.RangeCheck);

                // sy is popped and sx peeked; the sx slot is then overwritten
                // with the array.
                var sy = stack.Pop().AsNum();
                var sx = stack.Peek().AsNum();

                var toks = pa.Tokens;
                var idx = pa.Index;

                // The diagonal holds the scale factors, and the translation slots are reset to
                // zero.
                toks[idx] = new PsToken(sx);
                toks[idx + 1] = PsToken.ZeroReal;
                toks[idx + 2] = PsToken.ZeroReal;
                toks[idx + 3] = new PsToken(sy);
                toks[idx + 4] = PsToken.ZeroReal;
                toks[idx + 5] = PsToken.ZeroReal;

                stack.Set(objArray);
            }
            else
            {
                // Without a matrix, the popped token is sy and the next pop is sx, so both
                // operands are consumed. Pre-multiplying means scale 2 3 makes user (1,1) go
                // through (2,3) before the old CTM.
                var sy = objArray.AsNum();
                var sx = stack.Pop().AsNum();
                ctx.CTM = Matrix3x2.Multiply(Matrix3x2.CreateScale(sx, sy), ctx.CTM);
            }
        }

        public static readonly PsOpScale Instance =
            new PsOpScale();
    }
}
