/*
 * Implements transform. It maps a point (x, y) through either a given six-entry matrix or the
 * current transformation. The transformed x and y then take the place of the inputs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpTransform : PsOperator
    {
        private PsOpTransform() : base(PsOperatorType.Transform, "transform")
        {
        }

        public override void Execute(PsContext ctx)
        {
            Matrix3x2 mt;

            var stack = ctx.Stack;
            var token1 = stack.Pop();
            float y;
            float x;
            // In the matrix form, y is popped and x is peeked, so x's slot is reused for the
            // result.
            if (token1.ObjType == PsObjectType.Array)
            {
                var pa = (PsArray)token1.Obj;
                if (pa.Length < 6)
                    Err.PostScriptError(PsError.RangeCheck);

                y = stack.Pop().AsNum();
                x = stack.Peek().AsNum();
                var toks = pa.Tokens;
                int index = pa.Index;
                // Array entries [a b c d tx ty] fill M11 through M32 in order, so tx and ty act as
                // the translation.
                mt = new Matrix3x2(
                    toks[index].AsNum(), toks[index + 1].AsNum(),
                    toks[index + 2].AsNum(), toks[index + 3].AsNum(), 
                    toks[index + 4].AsNum(), toks[index + 5].AsNum());
            }
            else
            {
                y = token1.AsNum();
                x = stack.Peek().AsNum();
                mt = ctx.CTM;
            }

            // Vector2.Transform treats (x, y) as a row vector: x' = a*x + c*y + tx and y' = b*x +
            // d*y + ty. With a scale of 2 and translation (5,0), (1,1) maps to (7,2).
            var v = Vector2.Transform(new Vector2(x, y), mt);

            // The transformed x overwrites the remaining operand, and the transformed y is pushed
            // above it.
            stack.Set(new PsToken(v.X));
            stack.Push(new PsToken(v.Y));
        }

        public static readonly PsOpTransform Instance =
            new PsOpTransform();
    }
}
