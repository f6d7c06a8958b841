/*
 * Implements idtransform, which maps a distance vector (x, y) through the inverse of a matrix's
 * linear part. Operands are handled as in dtransform: either a matrix array or the CTM with its
 * translation zeroed. A matrix that cannot be inverted raises undefinedresult.
 */
using GrapeCity.Documents.Text;
using System;
using System.Numerics;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpIDTransform : PsOperator
    {
        PsOpIDTransform() : base(PsOperatorType.IDTransform, "idtransform") { }

        public static readonly PsOpIDTransform Instance = new PsOpIDTransform();

        public override void Execute(PsContext ctx)
        {
            var stack = ctx.Stack;
            var arg3 = stack.Pop();

            float y, x;
            Matrix3x2 matrix;
            if (arg3.ObjType == PsObjectType.Array)
            {
                PsArray array = (PsArray)arg3.Obj;
                // Six elements are required although only the first four enter the matrix, since
                // translation has no effect on a distance.
                if (array.Length < 6) Err.PostScriptError(PsError.RangeCheck);
                y = stack.Pop().AsNum();
                x = stack.Peek().AsNum();

                var tokens = array.Tokens;
                int i = array.Index;
                matrix = new Matrix3x2(tokens[i].AsNum(), tokens[i + 1].AsNum(), tokens[i + 2].AsNum(), tokens[i + 3].AsNum(), 0, 0);
            }
            else
            {
                y = arg3.AsNum();
                x = stack.Peek().AsNum();
                matrix = ctx.CTM;
                matrix.M31 = 0;
                matrix.M32 = 0;
            }

            // For [2 0 0 4 ...], the inverse is [0.5 0 0 0.25], so (2, 4) becomes (1, 1). A matrix
            // such as [1 2 2 4] has determinant zero, so Invert returns false.
            if (!Matrix3x2.Invert(matrix, out matrix))
            {
                Err.PostScriptError(PsError.UndefinedResult);
            }
            var p = Vector2.Transform(new Vector2(x, y), matrix);
            // Set overwrites the peeked x slot and Push adds y, so the two inputs are replaced by
            // the two results.
            stack.Set(new PsToken(p.X));
            stack.Push(new PsToken(p.Y));
        }
    }
}
