/*
 * Implements dtransform, which transforms a distance vector (x, y) through only the linear part of
 * a matrix. It pops either y or a matrix array. With an array operand, only the first four
 * elements are read. Otherwise the context's current transformation matrix is used with its
 * translation zeroed. The two numeric operands are replaced by the transformed x and y.
 */
using System;
using System.Numerics;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpDTransform : PsOperator
    {
        PsOpDTransform() : base(PsOperatorType.DTransform, "dtransform") { }

        public static readonly PsOpDTransform Instance = new PsOpDTransform();

        public override void Execute(PsContext ctx)
        {
            var stack = ctx.Stack;
            var arg3 = stack.Pop();

            float y, x;
            Matrix3x2 matrix;
            if (arg3.ObjType == PsObjectType.Array)
            {
                PsArray array = (PsArray)arg3.Obj;
                // Six elements are required even though only the first four are read, because the
                // last two (translation) play no part in a distance.
                if (array.Length < 6) Err.PostScriptError(PsError.RangeCheck);
                y = stack.Pop().AsNum();
                x = stack.Peek().AsNum();

                var tokens = array.Tokens;
                int i = array.Index;
                // Matrix3x2 maps [a b c d] to x' = a*x + c*y and y' = b*x + d*y. For example, [2 0
                // 0 3 tx ty] turns (1, 1) into (2, 3) whatever tx and ty are.
                matrix = new Matrix3x2(tokens[i].AsNum(), tokens[i + 1].AsNum(), tokens[i + 2].AsNum(), tokens[i + 3].AsNum(), 0, 0);
            }
            else
            {
                y = arg3.AsNum();
                x = stack.Peek().AsNum();
                matrix = ctx.CTM;
                // Dropping the translation makes this a distance transform. With a CTM that only
                // shifts by (100, 50), the vector (1, 0) stays (1, 0).
                matrix.M31 = 0;
                matrix.M32 = 0;
            }

            var p = Vector2.Transform(new Vector2(x, y), matrix);
            // x was only peeked, so Set overwrites its slot in place and Push adds y above it.
            stack.Set(new PsToken(p.X));
            stack.Push(new PsToken(p.Y));
        }
    }
}
