/*
 * Implements rotate in two forms. With a matrix operand, a rotation matrix is written into the
 * array. Otherwise, a rotation is pre-multiplied onto the current transformation. Angles are in
 * degrees and are converted to radians.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpRotate : PsOperator
    {
        private PsOpRotate() : base(PsOperatorType.Rotate, "rotate")
        {
        }

        public override void Execute(PsContext ctx)
        {
            var stack = ctx.Stack;
            var objArray = stack.Pop();
            // In the matrix form the array is popped, the angle beneath it is peeked, and that
            // angle's slot finally receives the array.
            if (objArray.ObjType == PsObjectType.Array)
            {
                var pa = (PsArray)objArray.Obj;

                // The array needs at least six entries; only the first six, from its Index, are
                // overwritten.
                if (pa.Length < 6)
                    Err.PostScriptError(PsError.RangeCheck);

                var ang = stack.Peek().AsNum()*(Math.PI / 180);
                var sinAng = (float)Math.Sin(ang);
                var cosAng = (float)Math.Cos(ang);

                var toks = pa.Tokens;
                var idx = pa.Index;

                // Layout is [cos sin -sin cos 0 0]; 90 degrees gives approximately [0 1 -1 0 0 0].
                // Slot 3 reuses the cosine token instead of building a new one.
                toks[idx] = new PsToken(cosAng);
                toks[idx + 1] = new PsToken(sinAng);
                toks[idx + 2] = new PsToken(-sinAng);
                toks[idx + 3] = toks[idx];
                toks[idx + 4] = PsToken.ZeroReal;
                toks[idx + 5] = PsToken.ZeroReal;

                stack.Set(objArray);
            }
            else
            {
                // Here the popped token is the angle itself. Multiplying rotation by CTM applies
                // the rotation in user space before the existing transform.
                var ang = objArray.AsNum() * (Math.PI / 180);
                var rm = Matrix3x2.CreateRotation((float)ang);
                ctx.CTM = Matrix3x2.Multiply(rm, ctx.CTM);
            }
        }

        public static readonly PsOpRotate Instance =
            new PsOpRotate();
    }
}
