/*
 * Implements rlineto. It pops a dx/dy offset, maps it through the current transformation with the
 * translation removed, adds the current point, and draws a line to the result with the renderer's
 * LineTo.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpRLineTo : PsOperator
    {
        private PsOpRLineTo() : base(PsOperatorType.RLineTo, "rlineto")
        {
        }

        public override void Execute(PsContext ctx)
        {
            if (ctx.Renderer == null)
                Err.PostScriptError(PsError.NoPsRenderer);
            if (ctx.CurrentPoint == null)
                Err.PostScriptError(PsError.NoCurrentPoint);

            PsToken token1;
            PsToken token2;
            ctx.Stack.Pop2(out token1, out token2);

            var p = new Vector2(
                token2.AsNum(), token1.AsNum());

            // The copy of the CTM has its translation cleared so the offset is scaled and rotated
            // only. Scale 2 maps (3,4) to (6,8) before the current point is added.
            var mt = ctx.CTM;
            mt.M31 = 0;
            mt.M32 = 0;
            var pd = Vector2.Transform(p, mt);

            var cp = ctx.CurrentPoint.Value;
            pd.X += cp.X;
            pd.Y += cp.Y;

            ctx.Renderer.LineTo(pd.X, pd.Y);
            // The end of the line becomes the current point for the next path operator.
            ctx.CurrentPoint = pd;
        }

        public static readonly PsOpRLineTo Instance =
            new PsOpRLineTo();
    }
}
