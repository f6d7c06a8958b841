/*
 * Implements rcurveto, which draws a cubic Bézier segment given relative to the current point. It
 * pops six numbers as three offsets and maps each through the current transformation with the
 * translation removed. It then adds the current point to each one, sends the three absolute points
 * to the renderer's CurveTo, and makes the last one the new current point.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpRCurveTo : PsOperator
    {
        private PsOpRCurveTo() : base(PsOperatorType.RCurveTo, "rcurveto")
        {
        }

        public override void Execute(PsContext ctx)
        {
            // Both a renderer and a current point must exist, and they are checked before any
            // operand is popped.
            if (ctx.Renderer == null)
                Err.PostScriptError(PsError.NoPsRenderer);
            if (ctx.CurrentPoint == null)
                Err.PostScriptError(PsError.NoCurrentPoint);

            PsToken token1;
            PsToken token2;
            PsToken token3;
            PsToken token4;
            PsToken token5;
            PsToken token6;

            ctx.Stack.Pop3(out token1, out token2, out token3);
            ctx.Stack.Pop3(out token4, out token5, out token6);

            // The pairing makes token6/token5 the first control offset, token4/token3 the second,
            // and token2/token1 the end offset.
            var v = new Vector2(
                token6.AsNum(), token5.AsNum());
            var v2 = new Vector2(
                token4.AsNum(), token3.AsNum());
            var v3 = new Vector2(
                token2.AsNum(), token1.AsNum());

            // Matrix3x2 is a struct, so mt is a copy and zeroing M31/M32 leaves ctx.CTM untouched.
            // Clearing the translation transforms the offsets as directions, not as positions.
            var mt = ctx.CTM;
            mt.M31 = 0;
            mt.M32 = 0;
            var p1 = Vector2.Transform(v, mt);
            var p2 = Vector2.Transform(v2, mt);
            var p3 = Vector2.Transform(v3, mt);

            // The current point is held in already-transformed space, so it is added after the
            // transform. With a CTM scaled by 2 and current point (10,10), offset (1,1) gives
            // (12,12).
            var cp = ctx.CurrentPoint.Value;
            p1.X += cp.X;
            p1.Y += cp.Y;
            p2.X += cp.X;
            p2.Y += cp.Y;
            p3.X += cp.X;
            p3.Y += cp.Y;

            ctx.Renderer.CurveTo(p1.X, p1.Y, p2.X, p2.Y, p3.X, p3.Y);
            ctx.CurrentPoint = p3;
        }

        public static readonly PsOpRCurveTo Instance =
            new PsOpRCurveTo();
    }
}
