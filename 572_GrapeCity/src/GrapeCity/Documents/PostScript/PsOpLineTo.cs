/*
 * Implements lineto: converts a user-space point through the CTM to device space, sends a line
 * segment to it to the renderer, and makes it the current point.
 */
using System.Numerics;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    // /lineto
    internal class PsOpLineTo : PsOperator
    {
        private PsOpLineTo() : base(PsOperatorType.LineTo, "lineto")
        {
        }
        public override void Execute(PsContext ctx)
        {
            if (ctx.Renderer == null) Err.PostScriptError(PsError.NoPsRenderer);
            // lineto needs an existing current point, set earlier by moveto; after newpath it
            // reports nocurrentpoint.
            if (ctx.CurrentPoint == null) Err.PostScriptError(PsError.NoCurrentPoint);
            ctx.Stack.Pop2(out var tkY2, out var tkX2);
            var v2 = Vector2.Transform(new Vector2(tkX2.AsNum(), tkY2.AsNum()), ctx.CTM);
            ctx.Renderer.LineTo(v2.X, v2.Y);
            // The stored current point is in device space, the same space passed to the renderer.
            ctx.CurrentPoint = v2;
        }
        public static readonly PsOpLineTo Instance = new PsOpLineTo();
    }
}
