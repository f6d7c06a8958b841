/*
 * Implements rmoveto. It pops a dx/dy offset, transforms it with the CTM minus its translation,
 * adds the current point, and starts a new subpath at the result with the renderer's MoveTo.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpRMoveTo : PsOperator
    {
        private PsOpRMoveTo() : base(PsOperatorType.RMoveTo, "rmoveto")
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

            // mt is a struct copy, so clearing M31/M32 removes the translation for this offset
            // only and leaves ctx.CTM unchanged.
            var mt = ctx.CTM;
            mt.M31 = 0;
            mt.M32 = 0;
            var pd = Vector2.Transform(p, mt);

            var cp = ctx.CurrentPoint.Value;
            pd.X += cp.X;
            pd.Y += cp.Y;

            ctx.Renderer.MoveTo(pd.X, pd.Y);
            // Unlike the other relative operators, this draws nothing; it only repositions the
            // current point.
            ctx.CurrentPoint = pd;
        }

        public static readonly PsOpRMoveTo Instance =
            new PsOpRMoveTo();
    }
}
